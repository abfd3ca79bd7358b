/*
 * Holds the data shapes for a raid boss summon reply: the player's decks, the summoned boss's
 * RaidInfo and a reward list. Each deck is built from deck details that pair unit and weapon
 * lists. RaidInfo resembles RaidBossStartEntity.RaidInfo but lacks battle_id and battle_bg_id, and
 * it takes its materials from MaterialListEntity. As in the other replies, every scalar is a
 * string.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class RaidBossSummonEntity
	{
		[Serializable]
		public class RaidBossSummon
		{
			public string api_name;
			public string user_id;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<UseItemEntity.UseItem> use_item;
			public List<RaidBossSummonEntity.DeckList> deck_list;
			public RaidBossSummonEntity.RaidInfo raid_info;
			public List<RaidBossSummonEntity.RewardList> reward_list;
			public List<ContentsEntity.Contents> contents_list;
		}
		[Serializable]
		public class DeckList
		{
			public string user_id;
			public string deck_id;
			public string leader_unit_id;
			public string main_deck_flag;
			/// <summary>
			/// max_cost and sum_cost are both strings, so a cost comparison has to parse them
			/// first. For example, as strings "8" sorts after "12".
			/// </summary>
			public string max_cost;
			public string sum_cost;
			public List<RaidBossSummonEntity.DeckDetail> deck_detail;
			public string image_id;
		}
		[Serializable]
		public class DeckDetail
		{
			public string deck_id;
			public string deck_detail_id;
			public string leader_flag;
			/// <summary>
			/// Slot contents come as lists, so readers must handle empty or null lists rather than
			/// assume exactly one entry.
			/// </summary>
			public List<RaidBossSummonEntity.UnitInfo> unit_info;
			public List<RaidBossSummonEntity.WeaponInfo> weapon_info;
		}
		/// <summary>
		/// Holds a weapon's stats plus its passive skill. The effect type, target type and range
		/// are id strings whose meanings are not defined here.
		/// </summary>
		[Serializable]
		public class WeaponInfo
		{
			public string weapon_id;
			public string weapon_name;
			public string weapon_lv;
			public string weapon_hp;
			public string weapon_sp;
			public string weapon_atk;
			public string weapon_def;
			public string weapon_agi;
			public string passive_skill_id;
			public string passive_skill_name;
			public string passive_skill_effect_type_id;
			public string passive_skill_effect_param;
			public string passive_skill_target_type_id;
			public string passive_skill_target_range_id;
		}
		/// <summary>
		/// This has the same fields as UnitInfoEntity.DeckUnitInfo except attribute_name and
		/// style_type_name. Like that type, it uses awake_rank and rarity without the unit_ prefix
		/// that UnitInfoEntity.UnitInfo uses.
		/// </summary>
		[Serializable]
		public class UnitInfo
		{
			public string unit_id;
			public string unit_name;
			public string awake_rank;
			public string unit_lv;
			public string cost;
			public string rarity;
			public string attribute_id;
			public string style_type_id;
			public string unit_hp;
			public string unit_sp;
			public string unit_atk;
			public string unit_def;
			public string unit_agi;
			public string leader_skill_name;
			public string leader_skill_description;
			public string active_skill_id;
			public string active_skill_sp;
			public string active_skill_name;
			public string active_skill_description;
			public string active_skill_lv;
			public string active_sub_skill_sp;
			public string active_sub_skill_id;
			public string active_sub_skill_name;
			public string active_sub_skill_description;
			public string active_sub_skill_lv;
			public string active_sub_skill_open_flag;
			public string active_sub_skill_open_lv;
			public string voice_actor;
			public string unit_description;
			public string comment;
			public string image_id;
		}
		[Serializable]
		public class RaidInfo
		{
			public string raid_id;
			public string monster_id;
			public string monster_name;
			public string monster_max_hp;
			public string monster_hp;
			public string minute;
			public string rank;
			public string battle_flag;
			public string last_time;
			public string event_last_date;
			public string next_battle_flag;
			public string next_battle_time;
			public string description;
			public string ticket_only_flag;
			public string join_count;
			public List<MaterialListEntity.MaterialList> material_list;
		}
		[Serializable]
		public class RewardList
		{
			public string reward_id;
			public string item_name;
			public string reward_type_id;
			public string reward_value;
		}
	}
}

/*
 * Holds the data shapes for raid boss rankings: the user's own standing, an overall ranking, and
 * rankings split by level group. Each ranking entry names a player and gives their lv, their
 * battle_max_damage value and the units they used. MyRanking nests its own total and level
 * rankings, while LevelRanking wraps a user_list for each level_group. TotalRanking,
 * MYLevelRanking and UserList declare identical fields under different type names, so a change to
 * one of these shapes does not carry over to the others.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class RaidBossRankingEntity
	{
		[Serializable]
		public class RaidBossRanking
		{
			public string api_name;
			public string user_id;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<UseItemEntity.UseItem> use_item;
			/// <summary>
			/// This is declared as a list even though it describes one user. A reader who wants the
			/// single entry has to take an element and handle an empty or null list.
			/// </summary>
			public List<RaidBossRankingEntity.MyRanking> my_ranking;
			public List<RaidBossRankingEntity.TotalRanking> total_ranking;
			public List<RaidBossRankingEntity.LevelRanking> level_ranking;
			public List<ContentsEntity.Contents> contents_list;
		}
		[Serializable]
		public class MyRanking
		{
			public string user_id;
			public string user_name;
			public List<RaidBossRankingEntity.TotalRanking> total_ranking;
			/// <summary>
			/// This uses MYLevelRanking rather than LevelRanking, so it holds flat ranked entries,
			/// not a user_list grouped by level_group.
			/// </summary>
			public List<RaidBossRankingEntity.MYLevelRanking> level_ranking;
			public string lv;
			/// <summary>
			/// Like every numeric field here, this is a string. Sorting by it needs numeric
			/// parsing, since ordinal string order ranks "900" above "1200".
			/// </summary>
			public string battle_max_damage;
			public List<RaidBossRankingEntity.UnitList> unit_list;
		}
		/// <summary>
		/// This unit snapshot carries weapon, skill and next-level cost fields. Names such as
		/// need_active_skil_gold differ from need_active_skill_gold in UnitInfoEntity.UnitInfo, and
		/// fields bind by name, so the two types are not interchangeable.
		/// </summary>
		[Serializable]
		public class UnitList
		{
			public string user_id;
			public string unit_id;
			public string unit_name;
			public string unit_description;
			public string unit_rarity;
			public string unit_awake_rank;
			public string attribute_id;
			public string unit_style_type_id;
			public string unit_lv;
			public string unit_max_lv;
			public string leader_skill_id;
			public string leader_skill_name;
			public string leader_skill_description;
			public string active_skill_id;
			public string active_skill_name;
			public string active_skill_description;
			public string active_skill_lv;
			public string active_skill_sp;
			public string active_skill_param;
			public string active_sub_skill_id;
			public string active_sub_skill_name;
			public string active_sub_skill_description;
			public string active_sub_skill_lv;
			public string active_sub_skill_sp;
			public string active_sub_skill_param;
			public string active_sub_skill_open_flag;
			public string active_sub_skill_open_lv;
			public string cost;
			public string unit_exp;
			public string unit_hp;
			public string unit_sp;
			public string unit_atk;
			public string unit_def;
			public string unit_agi;
			public string weapon_id;
			public string weapon_name;
			public string weapon_description;
			public string weapon_rarity;
			public string weapon_awake_rank;
			public string weapon_style_type_id;
			public string weapon_lv;
			public string weapon_max_lv;
			public string passive_skill_id;
			public string passive_skill_name;
			public string passive_skill_description;
			public string passive_skill_effect_type_id;
			public string passive_skill_effect_param;
			public string passive_skill_target_type_id;
			public string passive_skill_target_range_id;
			public string weapon_hp;
			public string weapon_sp;
			public string weapon_atk;
			public string weapon_def;
			public string weapon_agi;
			public string active_skill_next_lv;
			public string active_skill_next_param;
			public string need_active_skil_gold;
			public string need_active_skil_money;
			public string active_sub_skill_next_lv;
			public string active_sub_skill_next_param;
			public string need_active_sub_skil_gold;
			public string need_active_sub_skil_money;
			public string voice_actor;
			public string comment;
			public string active_skill_lvup_flag;
			public string active_sub_skill_lvup_flag;
			public string display_flag;
			public string regist_date;
			public string image_id;
		}
		[Serializable]
		public class TotalRanking
		{
			public string rank;
			public string user_id;
			public string user_name;
			public string lv;
			public string battle_max_damage;
			public List<RaidBossRankingEntity.UnitList> unit_list;
		}
		[Serializable]
		public class MYLevelRanking
		{
			public string rank;
			public string user_id;
			public string user_name;
			public string lv;
			public string battle_max_damage;
			public List<RaidBossRankingEntity.UnitList> unit_list;
		}
		[Serializable]
		public class LevelRanking
		{
			/// <summary>
			/// Each LevelRanking is one level bracket, labelled by level_group, with its own ranked
			/// user_list.
			/// </summary>
			public List<RaidBossRankingEntity.UserList> user_list;
			public string level_group;
		}
		[Serializable]
		public class UserList
		{
			public string rank;
			public string user_id;
			public string user_name;
			public string lv;
			public string battle_max_damage;
			public List<RaidBossRankingEntity.UnitList> unit_list;
		}
	}
}

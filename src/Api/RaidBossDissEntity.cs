/*
 * Describes the RaidBossDiss payload. It has the same root shape as RaidBossBattleEntity without
 * the ranking lists, and it declares its own deck, weapon, unit, boss and reward classes. It
 * borrows RaidBossBattleEntity.CommentList and UseItemEntity.UseItem. All values are strings, and
 * no list has an initializer.
 */
using System;
using System.Collections.Generic;

namespace Api {

	public class RaidBossDissEntity {

		/// <summary>
		/// Shares the user_info and contents_list element types with RaidBossBattle but differs in
		/// use_item and has no rankings.
		/// </summary>
		[Serializable]
		public class RaidBossDiss {
			public string		api_name;
			public string		user_id;
			public List<UserInfoEntity.UserInfo>		user_info;
			public List<UseItemEntity.UseItem>		use_item;
			public List<DeckList>		deck_list;
			public RaidInfo		raid_info;
			public List<RewardList>		reward_list;
			public List<RaidBossBattleEntity.CommentList>	comment_list;
			public List<ContentsEntity.Contents>	contents_list;
		}

		/// <summary>
		/// Has the same fields as RaidBossBattleEntity.DeckList, but deck_detail holds this file's
		/// DeckDetail, so decks from the two payloads are different types.
		/// </summary>
		[Serializable]
		public class DeckList {
			public string		user_id;
			public string		deck_id;
			public string		leader_unit_id;
			public string		main_deck_flag;
			public string		max_cost;
			public string		sum_cost;
			public List<DeckDetail>		deck_detail;
			public string		image_id;
		}

		[Serializable]
		public class DeckDetail {
			public string		deck_id;
			public string		deck_detail_id;
			public string		leader_flag;
			public List<UnitInfo>		unit_info;
			public List<WeaponInfo>		weapon_info;
		}

		/// <summary>
		/// Has the same fields as RaidBossBattleEntity.WeaponInfo, again as a separate type.
		/// </summary>
		[Serializable]
		public class WeaponInfo {
			public string		weapon_id;
			public string		weapon_name;
			public string		weapon_lv;
			public string		weapon_hp;
			public string		weapon_sp;
			public string		weapon_atk;
			public string		weapon_def;
			public string		weapon_agi;
			public string		passive_skill_id;
			public string		passive_skill_name;
			public string		passive_skill_effect_type_id;
			public string		passive_skill_effect_param;
			public string		passive_skill_target_type_id;
			public string		passive_skill_target_range_id;
		}

		/// <summary>
		/// Has the same fields as RaidBossBattleEntity.UnitInfo, so code for one can be mirrored
		/// for the other but cannot share instances.
		/// </summary>
		[Serializable]
		public class UnitInfo {
			public string		unit_id;
			public string		unit_name;
			public string		awake_rank;
			public string		unit_lv;
			public string		cost;
			public string		rarity;
			public string		attribute_id;
			public string		style_type_id;
			public string		unit_hp;
			public string		unit_sp;
			public string		unit_atk;
			public string		unit_def;
			public string		unit_agi;
			public string		leader_skill_name;
			public string		leader_skill_description;
			public string		active_skill_id;
			public string		active_skill_sp;
			public string		active_skill_name;
			public string		active_skill_description;
			public string		active_skill_lv;
			public string		active_sub_skill_sp;
			public string		active_sub_skill_id;
			public string		active_sub_skill_name;
			public string		active_sub_skill_description;
			public string		active_sub_skill_lv;
			public string		active_sub_skill_open_flag;
			public string		active_sub_skill_open_lv;
			public string		voice_actor;
			public string		unit_description;
			public string		comment;
			public string		image_id;
		}

		/// <summary>
		/// Lacks the join_count, gold, orb and battle_status fields of
		/// RaidBossBattleEntity.RaidInfo. monster_hp and monster_max_hp still need parsing before
		/// any arithmetic.
		/// </summary>
		[Serializable]
		public class RaidInfo {
			public string		raid_id;
			public string		monster_id;
			public string		monster_name;
			public string		monster_max_hp;
			public string		monster_hp;
			public string		minute;
			public string		rank;
			public string		battle_flag;
			public string		last_time;
			public string		event_last_date;
			public string		next_battle_flag;
			public string		next_battle_time;
			public string		description;
			public string		ticket_only_flag;
			public List<MaterialListEntity.MaterialList>		material_list;
		}

		/// <summary>
		/// The same four text fields as RaidBossBattleEntity.RewardList, declared separately.
		/// </summary>
		[Serializable]
		public class RewardList {
			public string		reward_id;
			public string		item_name;
			public string		reward_type_id;
			public string		reward_value;
		}
	}
}

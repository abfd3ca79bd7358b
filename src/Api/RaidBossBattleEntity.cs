/*
 * Describes a raid boss battle payload. RaidBossBattle is the root and carries the player's items
 * and decks, the boss state in RaidInfo, rewards, comments and three kinds of ranking. Decks nest
 * DeckList to DeckDetail to UnitInfo and WeaponInfo, and rankings nest down to UnitList, which
 * flattens a unit and its weapon into one row. The file declares its own UseItem, DeckList,
 * WeaponInfo and UnitInfo, so values of those types cannot be assigned across containers. All
 * values are strings, and no list has an initializer.
 */
using System;
using System.Collections.Generic;

namespace Api {

	public class RaidBossBattleEntity {

		/// <summary>
		/// use_item holds this file's UseItem, while RaidBossDissEntity.RaidBossDiss uses
		/// UseItemEntity.UseItem under the same field name. Code handling both roots therefore
		/// deals with two element types.
		/// </summary>
		[Serializable]
		public class RaidBossBattle {
			public string		api_name;
			public string		user_id;
			public List<UserInfoEntity.UserInfo>		user_info;
			public List<UseItem>		use_item;
			public List<DeckList>		deck_list;
			public RaidInfo		raid_info;
			public List<RewardList>		reward_list;
			public List<CommentList>	comment_list;
			/// <summary>
			/// These three ranking lists are separate, and their entries relate only through
			/// matching user_id.
			/// </summary>
			public List<MyRanking>		my_ranking;
			public List<TotalRanking>	total_ranking;
			public List<LevelRanking>	level_ranking;
			public List<ContentsEntity.Contents>	contents_list;
		}

		/// <summary>
		/// start_date, end_date and last_date are text, so any validity-window check parses them
		/// before comparing.
		/// </summary>
		[Serializable]
		public class UseItem {
			public string		user_id;
			public string		item_group_id;
			public string		item_id;
			public string		item_type_id;
			public string		param;
			public string		start_date;
			public string		end_date;
			public string		last_date;
		}

		/// <summary>
		/// Carries image_id in addition to the fields of QuestDungeonEntity.DeckInfo, and its
		/// deck_detail is null on a new instance.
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

		/// <summary>
		/// Unlike QuestDungeonEntity.DeckDetail, it has no aura list and no list initializers.
		/// </summary>
		[Serializable]
		public class DeckDetail {
			public string		deck_id;
			public string		deck_detail_id;
			public string		leader_flag;
			public List<UnitInfo>		unit_info;
			public List<WeaponInfo>		weapon_info;
		}

		/// <summary>
		/// Keeps only the passive skill's effect and target fields. The range type, org and state
		/// fields found in QuestDungeonEntity.WeaponInfo are absent.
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
		/// A lighter unit record than QuestDungeonEntity.UnitInfo: it keeps skill names, levels and
		/// sp costs but none of the effect or target parameters, and adds active_sub_skill_open_lv.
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
		/// Boss state. Once both are parsed, monster_hp over monster_max_hp gives the remaining
		/// share; for example, "2500" of "10000" is 25 percent. join_count, gold, orb and
		/// battle_status are extra compared with RaidBossDissEntity.RaidInfo.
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
			public string		join_count;
			public string		battle_flag;
			public string		last_time;
			public string		event_last_date;
			public string		next_battle_flag;
			public string		next_battle_time;
			public string		description;
			public string		ticket_only_flag;
			public List<MaterialListEntity.MaterialList>	material_list;
			public string		gold;
			public string		orb;
			public string		battle_status;
		}

		/// <summary>
		/// Has the same four fields as RaidBossDissEntity.RewardList but is a separate type.
		/// </summary>
		[Serializable]
		public class RewardList {
			public string		reward_id;
			public string		item_name;
			public string		reward_type_id;
			public string		reward_value;
		}

		/// <summary>
		/// RaidBossDissEntity also uses this class for its comment_list, so changing these fields
		/// changes both payloads.
		/// </summary>
		[Serializable]
		public class CommentList {
			public string		user_id;
			public string		user_name;
			public string		comment;
			public string		post_date;
		}

		/// <summary>
		/// The user's own standing. total_ranking is a list of TotalRanking and level_ranking is a
		/// list of MYLevelRanking, alongside the user's lv, best damage and units.
		/// </summary>
		[Serializable]
		public class MyRanking {
			public string		user_id;
			public string		user_name;
			public List<TotalRanking>	total_ranking;
			public List<MYLevelRanking>	level_ranking;
			public string		lv;
			public string		battle_max_damage;
			public List<UnitList>		unit_list;
		}

		/// <summary>
		/// rank and battle_max_damage are text, so sorting by damage needs parsed numbers; ordinal
		/// string order puts "900" after "1000".
		/// </summary>
		[Serializable]
		public class TotalRanking {
			public string		rank;
			public string		user_id;
			public string		user_name;
			public string		lv;
			public string		battle_max_damage;
			public List<UnitList>		unit_list;
		}

		/// <summary>
		/// Has exactly the same fields as TotalRanking but is a separate type, so a TotalRanking
		/// cannot be stored where a MYLevelRanking is expected.
		/// </summary>
		[Serializable]
		public class MYLevelRanking {
			public string		rank;
			public string		user_id;
			public string		user_name;
			public string		lv;
			public string		battle_max_damage;
			public List<UnitList>		unit_list;
		}

		/// <summary>
		/// One level band. level_group identifies the band, and user_list holds its ranked users as
		/// UserList, which has the same fields as TotalRanking.
		/// </summary>
		[Serializable]
		public class LevelRanking {
			public List<UserList>		user_list;
			public string		level_group;
		}

		/// <summary>
		/// Flattens one unit and its equipped weapon into a single row: unit stats, leader, active
		/// and sub skills with current and next-level values, the gold and money needed per skill,
		/// and the weapon's stats and passive skill. Each skill's next_lv, need_ and lvup_flag
		/// fields belong together.
		/// </summary>
		[Serializable]
		public class UnitList {
			public string		user_id;
			public string		unit_id;
			public string		unit_name;
			public string		unit_description;
			public string		unit_rarity;
			public string		unit_awake_rank;
			public string		attribute_id;
			public string		unit_style_type_id;
			public string		unit_lv;
			public string		unit_max_lv;
			public string		leader_skill_id;
			public string		leader_skill_name;
			public string		leader_skill_description;
			public string		active_skill_id;
			public string		active_skill_name;
			public string		active_skill_description;
			public string		active_skill_lv;
			public string		active_skill_sp;
			public string		active_skill_param;
			public string		active_sub_skill_id;
			public string		active_sub_skill_name;
			public string		active_sub_skill_description;
			public string		active_sub_skill_lv;
			public string		active_sub_skill_sp;
			public string		active_sub_skill_param;
			public string		active_sub_skill_open_flag;
			public string		active_sub_skill_open_lv;
			public string		cost;
			public string		unit_exp;
			public string		unit_hp;
			public string		unit_sp;
			public string		unit_atk;
			public string		unit_def;
			public string		unit_agi;
			public string		weapon_id;
			public string		weapon_name;
			public string		weapon_description;
			public string		weapon_rarity;
			public string		weapon_awake_rank;
			public string		weapon_style_type_id;
			public string		weapon_lv;
			public string		weapon_max_lv;
			public string		passive_skill_id;
			public string		passive_skill_name;
			public string		passive_skill_description;
			public string		passive_skill_effect_type_id;
			public string		passive_skill_effect_param;
			public string		passive_skill_target_type_id;
			public string		passive_skill_target_range_id;
			public string		weapon_hp;
			public string		weapon_sp;
			public string		weapon_atk;
			public string		weapon_def;
			public string		weapon_agi;
			public string		active_skill_next_lv;
			public string		active_skill_next_param;
			public string		need_active_skil_gold;
			public string		need_active_skil_money;
			public string		active_sub_skill_next_lv;
			public string		active_sub_skill_next_param;
			public string		need_active_sub_skil_gold;
			public string		need_active_sub_skil_money;
			public string		voice_actor;
			public string		comment;
			public string		active_skill_lvup_flag;
			public string		active_sub_skill_lvup_flag;
			public string		display_flag;
			public string		regist_date;
			public string		image_id;
		}

		/// <summary>
		/// Same fields as TotalRanking, but used only inside LevelRanking.user_list.
		/// </summary>
		[Serializable]
		public class UserList {
			public string		rank;
			public string		user_id;
			public string		user_name;
			public string		lv;
			public string		battle_max_damage;
			public List<UnitList>		unit_list;
		}
	}
}

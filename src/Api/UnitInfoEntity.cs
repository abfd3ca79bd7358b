/*
 * Holds unit data in three shapes. UnitInfo is the full unit record, with weapon, passive skill,
 * skill level-up costs and materials, awakening steps in wakeup_info, and aura data. DeckUnitInfo
 * is a smaller view that UserFriendEntity.ItemList embeds, and WakeupInfo describes one step with
 * its gold, add_lv and materials. Every scalar is a string, and each list field is null until
 * something fills it.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class UnitInfoEntity
	{
		[Serializable]
		public class UnitInfo
		{
			public string user_id;
			public string unit_id;
			public string unit_name;
			public string unit_description;
			public string unit_rarity;
			public string unit_awake_rank;
			/// <summary>
			/// unit_max_awake_rank sits beside unit_awake_rank. WakeupInfo repeats the same pair as
			/// max_awake_rank and awake_rank, without the unit_ prefix.
			/// </summary>
			public string unit_max_awake_rank;
			public string attribute_id;
			public string attribute_name;
			public string unit_style_type_id;
			public string unit_style_type_name;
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
			public string active_skill_lvup_flag;
			public string active_sub_skill_lvup_flag;
			public string active_sub_skill_id;
			public string active_sub_skill_name;
			public string active_sub_skill_lv;
			public string active_sub_skill_sp;
			public string active_sub_skill_description;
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
			/// <summary>
			/// The cost fields here are spelled need_active_skill_gold, unlike
			/// need_active_skil_gold in RaidBossRankingEntity.UnitList. Since fields bind by name,
			/// the two shapes are not interchangeable.
			/// </summary>
			public string need_active_skill_gold;
			public string need_active_skill_money;
			public string active_sub_skill_next_lv;
			public string active_sub_skill_next_param;
			public string need_active_sub_skill_gold;
			public string need_active_sub_skill_money;
			public string regist_date;
			public string voice_actor;
			public string comment;
			public string image_type_id;
			/// <summary>
			/// Active skill materials come as MaterialListEntity lists, as do those in
			/// active_sub_skill_matrial_list below. Both names, as spelled, are the keys that data
			/// binds to.
			/// </summary>
			public List<MaterialListEntity.MaterialList> active_skill_matrial_list;
			public List<MaterialListEntity.MaterialList> active_sub_skill_matrial_list;
			public string display_flag;
			public string image_id;
			public string grow_quest_flag;
			/// <summary>
			/// Each WakeupInfo carries its own material_list, so materials nest two levels below
			/// the unit.
			/// </summary>
			public List<UnitInfoEntity.WakeupInfo> wakeup_info;
			public List<AuraEntity.AuraInfo> aura_info;
		}
		/// <summary>
		/// Unlike UnitInfo, these names drop the unit_ prefix on awake_rank, rarity and
		/// style_type_id, so code copying between the two types must map those fields explicitly.
		/// </summary>
		[Serializable]
		public class DeckUnitInfo
		{
			public string unit_id;
			public string unit_name;
			public string awake_rank;
			public string unit_lv;
			public string cost;
			public string rarity;
			public string attribute_id;
			public string attribute_name;
			public string style_type_id;
			public string style_type_name;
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
		public class WakeupInfo
		{
			public string max_awake_rank;
			public string awake_rank;
			public string gold;
			public string add_lv;
			public List<MaterialListEntity.MaterialList> material_list;
		}
	}
}

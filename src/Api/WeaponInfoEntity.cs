/*
 * Two shapes for weapons in responses. WepontList is an entry of the owned-weapon list, with
 * level, awakening rank, stats and the passive skill's name and description. WeaponInfo is the
 * weapon set on a deck, and it carries the passive skill's id and effect, target and range ids
 * instead of its text. All values are strings.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	/// <summary>
	/// 武器の型。WepontList は所持武器一覧、WeaponInfo はデッキに装備中の武器。
	/// </summary>
	public class WeaponInfoEntity
	{
		[Serializable]
		public class WepontList
		{
			public string weapon_id;
			public string unit_id;
			public string weapon_name;
			public string weapon_rarity;
			public string weapon_style_type_id;
			public string weapon_lv_type_id;
			public string weapon_lv;
			public string weapon_max_lv;
			public string weapon_awake_rank;
			public string weapon_max_awake_rank;
			public string weapon_hp;
			public string weapon_sp;
			public string weapon_atk;
			public string weapon_def;
			public string weapon_agi;
			public string passive_skill_name;
			public string passive_skill_description;
			public string special_effect;
			public string special_target_name;
			public string regist_date;
			/// <summary>
			/// Awakening data reuses the unit's element type from UnitInfoEntity, not a type of its
			/// own.
			/// </summary>
			public List<UnitInfoEntity.WakeupInfo> wakeup_info;
		}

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
	}
}

/*
 * Describes aura data with two serializable records. AuraInfo is one aura set on a unit, with its
 * level, experience and needed materials. AuraLvList is one row of a level table. Every value is
 * kept as text, so levels, rates and flags must be parsed before any arithmetic.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
    /// <summary>
    /// オーラ該当するエンティティ
    /// </summary>
    public class AuraEntity
    {
		/// <summary>
		/// 設定されているオーラ情報
		/// </summary>
		[System.Serializable]
		public class AuraInfo
		{
			public string unit_id;
			public string aura_id;
			public string user_aura_id;
			public string aura_name;
			public string aura_size;
			public string aura_size_name;
			public string rank;
			public string attribute_id;
			public string attribute_name;
			public string aura_type_id;
			public string aura_type_name;
			public string lv_type_id;
			public string aura_lv;
			public string aura_max_lv;
			public string effect_rate;
			public string effect_param;
			public string aura_exp;
			public string aura_sum_exp;
			public string description;
			public string image_id;
			public string eq_flag;
			public string eq_description;
			/// <summary>
			/// Uses the shared MaterialListEntity.MaterialList type, not the material list nested
			/// in QuestDungeonEndEntity.
			/// </summary>
			public List<MaterialListEntity.MaterialList> material_list;
		}

		[System.Serializable]
		public class AuraLvList
		{
			public string lv_type_id;
			public string lv;
			public string effect_rate;
			public string effect_param;
			public string exp;
			public string exp_sum;
		}
    }
}

/*
 * Holds the unit_info list of RecomendInfo. Each unit gives descriptive text, skill and voice
 * fields, and base and max_ values for its stats, all kept as strings.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class RecomendInfoEntity
	{
		[Serializable]
		public class RecomendInfo
		{
			public List<RecomendInfoEntity.UnitInfo> unit_info;
		}
		[Serializable]
		public class UnitInfo
		{
			public string unit_id;
			public string image_id;
			public string name;
			public string description;
			public string rarity;
			public string attribute_id;
			public string style_type_id;
			public string max_lv;
			public string cost;
			/// <summary>
			/// Each stat comes as a plain and max_ pair, for example hp with max_hp, and both
			/// halves are strings.
			/// </summary>
			public string hp;
			public string max_hp;
			public string sp;
			public string max_sp;
			public string atk;
			public string max_atk;
			public string def;
			public string max_def;
			public string agi;
			public string max_agi;
			public string leader_skill_name;
			public string leader_skill_description;
			public string active_skill_name;
			public string active_skill_description;
			public string voice_actor;
			public string voice_id;
		}
	}
}

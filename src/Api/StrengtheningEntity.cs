/*
 * Holds the data shapes for strengthening replies: the user's units, weapons, materials and items,
 * plus master tables for weapon levels, aura levels and aura material experience. Strengthening
 * and StrengtheningUser share most fields. StrengtheningUser has no mst_weapon_lv or mst_aura_lv,
 * so code that needs those tables has to read the Strengthening shape.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class StrengtheningEntity
	{
		[Serializable]
		public class Strengthening
		{
			public string api_name;
			public string user_id;
			public string scroll_strength;
			public string scroll_wakeup_weapon;
			public string scroll_wakeup_unit;
			public string scroll_unit_detail;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<UnitInfoEntity.UnitInfo> unit_list;
			/// <summary>
			/// weapon_list uses WeaponInfoEntity.WepontList, which is a different type from this
			/// file's WepontLvList level table.
			/// </summary>
			public List<WeaponInfoEntity.WepontList> weapon_list;
			public List<MaterialListEntity.MaterialList> material_list;
			public List<UseItemEntity.UseItem> use_item;
			public List<ContentsEntity.Contents> contents_list;
			public List<StrengtheningEntity.WepontLvList> mst_weapon_lv;
			public List<StrengtheningEntity.AuraMaterialList> aura_material_list;
			public List<AuraEntity.AuraLvList> mst_aura_lv;
			public List<StrengtheningEntity.AuraMaterialExpList> mst_aura_material_exp;
			public List<TutorialEntity.Introduction> introduction_list;
		}
		/// <summary>
		/// Each row pairs a lv_type_id and lv with stat values, a gold amount and three material_x
		/// fields.
		/// </summary>
		[Serializable]
		public class WepontLvList
		{
			public string lv_type_id;
			public string lv;
			public string hp;
			public string sp;
			public string atk;
			public string def;
			public string agi;
			public string gold;
			public string material_x1;
			public string material_x2;
			public string material_x3;
		}
		/// <summary>
		/// Like AuraMaterialList, this ties a material_id to exp, but it also carries aura_size and
		/// gold.
		/// </summary>
		[Serializable]
		public class AuraMaterialExpList
		{
			public string material_id;
			public string aura_size;
			public string exp;
			public string gold;
		}
		[Serializable]
		public class AuraMaterialList
		{
			public string material_id;
			public string exp;
		}
		[Serializable]
		public class StrengtheningUser
		{
			public string api_name;
			public string user_id;
			public string scroll_strength;
			public string scroll_wakeup_weapon;
			public string scroll_wakeup_unit;
			public string scroll_unit_detail;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<UnitInfoEntity.UnitInfo> unit_list;
			public List<WeaponInfoEntity.WepontList> weapon_list;
			public List<MaterialListEntity.MaterialList> material_list;
			public List<UseItemEntity.UseItem> use_item;
			public List<ContentsEntity.Contents> contents_list;
			public List<StrengtheningEntity.AuraMaterialExpList> mst_aura_material_exp;
			public List<StrengtheningEntity.AuraMaterialList> aura_material_list;
			public List<TutorialEntity.Introduction> introduction_list;
		}
	}
}

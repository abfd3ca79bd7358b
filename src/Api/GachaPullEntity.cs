/*
 * Models the reply to pulling a gacha. GachaPull echoes the gacha ID, cost and run count. It also
 * carries the updated player, the banner list, the units and weapons obtained, and GachaUsm rows
 * for playback. The unit and weapon records here are this file's own types, separate from other
 * entity classes, and all their stats are text.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
	/// <summary>
	/// ガシャプルエンティティ
	/// </summary>
	public class GachaPullEntity
	{
		[System.Serializable]
		public class GachaPull
		{
			public string api_name;
			public string user_id;
			public string gacha_id;
			public string gacha_type_id;
			public string orb;
			public string charge_type_id;
			/// <summary>
			/// Kept as text, so a count of 10 arrives as "10" and must be parsed before it is used
			/// as a number.
			/// </summary>
			public string exec_count;
			public string more_button;
			public string button_size;
			public List<UserInfoEntity.UserInfo> user_info;
			/// <summary>
			/// Reuses GachaEntity.GachaGroup directly, without the GachaInfo wrapper that
			/// GachaEntity.GachaLoad goes through.
			/// </summary>
			public List<GachaEntity.GachaGroup> gacha_info;
			public List<UnitList> unit_list;
			public List<WeaponList> weapon_list;
			public List<GachaUsm> gacha_usm;
			public List<InAppPurchaseEntity.PaymentList> payment_list;
			public List<ContentsEntity.Contents> contents_list;
		}

		/// <summary>
		/// ユニットリスト
		/// </summary>
		[System.Serializable]
		public class UnitList
		{
			public string unit_id;
			public string unit_name;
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
			public string material_id;
			public string material_name;
			public string unit_material_id;
			public string unit_material_name;
			public string image_id;
			public string voice_id;
		}

		/// <summary>
		/// ガシャUSM再生用リスト
		/// </summary>
		[System.Serializable]
		public class GachaUsm
		{
			public string file_name;
			public string cue_id;
			public string voice_id;
			public string scene_a;
			public string scene_b;
		}

		/// <summary>
		/// 武器リスト
		/// </summary>
		[System.Serializable]
		public class WeaponList
		{
			public string weapon_id;
			public string weapon_name;
			public string rarity;
			public string style_type_id;
			public string weapon_hp;
			public string weapon_sp;
			public string weapon_atk;
			public string weapon_def;
			public string weapon_agi;
			public string material_id;
			public string material_name;
		}
	}
}

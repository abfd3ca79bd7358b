/*
 * Describes a deck as a DeckList that holds DeckDetail slots. Each slot carries lists of unit,
 * weapon and aura records from the shared entity classes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
	/// <summary>
	/// Deck entity.
	/// </summary>
	public class DeckEntity
	{
		[System.Serializable]
		public class DeckList
		{
			public string user_id;
			public string deck_id;
			public string leader_unit_id;
			public string main_deck_flag;
			public string max_cost;
			public string sum_cost;
			public string image_id;
			public string attribute_flag;
			public string style_type_flag;
			public List<DeckDetail> deck_detail; //配置しているデッキにいるキャラ詳細な
		}

		/// <summary>
		/// デッキ情報-2
		/// </summary>
		[System.Serializable]
		public class DeckDetail
		{
			public string deck_id;
			public string deck_detail_id;
			public string leader_flag;
			public List<UnitInfoEntity.DeckUnitInfo> unit_info;
			public List<WeaponInfoEntity.WeaponInfo> weapon_info;
			/// <summary>
			/// Uses AuraEntity.AuraInfo, so each slot's aura record also carries its own
			/// material_list.
			/// </summary>
			public List<AuraEntity.AuraInfo> aura_info;
		}
	}
}

/*
 * Groups a player's holdings into three lists. material_list and special_list both use this file's
 * MaterialList, and item_list uses ItemList.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{	
	/// <summary>
	/// アイテム一覧取得APIで使用するリクエストボディに相当するデータをまとめました。
	/// </summary>
	public class ItemInfoEntity
	{
		/// <summary>
		/// アイテムインフォメーションエンティティ
		/// </summary>
		[System.Serializable]
		public class ItemInfo
		{
			public List<MaterialList> material_list;
			public List<ItemList> item_list;
			/// <summary>
			/// Shares the MaterialList type with material_list, so special entries carry the same
			/// fields, including sell_flag.
			/// </summary>
			public List<MaterialList> special_list;
		}

		/// <summary>
		/// マテリアルリストクラス
		/// </summary>
		[System.Serializable]
		public class MaterialList
		{
			/// <summary>
			/// This MaterialList is a separate type from MaterialListEntity.MaterialList and
			/// QuestDungeonEndEntity.MaterialList, which have other fields.
			/// </summary>
			public string user_id;
			public string material_id;
			public string material_count;
			public string name;
			public string description;
			public string gold;
			public string sell_flag;
		}

		/// <summary>
		/// アイテムリストクラス。クラス名が一緒やないと認識しないみたいやから注意してなー
		/// </summary>
		[System.Serializable]
		public class ItemList
		{
			public string user_id;
			public string item_id;
			public string item_count;
			public string regist_date;
			public string name;
			public string display_flag;
			public string hour;
			public string description;
		}
	}
}

/*
 * Models the reply that loads the gacha screen. GachaLoad bundles the player, gacha banners,
 * recommendations, items, payments, shop and convert entries, and content lists. gacha_info is a
 * list of GachaInfo wrappers, each holding a list of GachaGroup records, so a single banner is
 * reached through two list levels.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
	/// <summary>
	/// ガチャに関するエンティティ
	/// </summary>
	public class GachaEntity
	{
		/// <summary>
		/// ガチャロードのエンティティ
		/// </summary>
		[System.Serializable]
		public class GachaLoad
		{
			public string api_name;
			public string user_id;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<GachaInfo> gacha_info;
			public List<RecomendInfoEntity.RecomendInfo> recomend_info;
			public List<ItemInfoEntity.ItemInfo> item_info;
			public List<InAppPurchaseEntity.PaymentList> payment_list;
			public List<ShopEntity.ShopList> shop_list;
			public List<ConvertList> convert_list;
			public List<UseItemEntity.UseItem> use_item;
			public List<ContentsEntity.Contents> contents_list;
			/// <summary>
			/// Uses the same Contents record as contents_list, and only the field name tells the
			/// two lists apart.
			/// </summary>
			public List<ContentsEntity.Contents> contents_delete_list;
		}

		[System.Serializable]
		public class GachaInfo
		{
			public List<GachaGroup> gacha_group;		
		}

		[System.Serializable]
		public class GachaGroup
		{
			public string gacha_id;
			public string gacha_group_id;
			public string gacha_type_id;
			public string event_flag;
			public string name;
			public string orb;
			public string charge_type_id;
			public string exec_count;
			public string screen_id;
			public string description;
			public string button_name;
			public string first_flag;
			/// <summary>
			/// Kept as text like every other field, so any date comparison needs parsing first.
			/// </summary>
			public string limit_date;
			public string limit_date_position;
		}

		[System.Serializable]
		public class ConvertList
		{
			public string shop_id;
			public string buy_type_id;
			public string image_id;
			public string price;
			public string item_name;
			public string description;
		}
	
	}
}

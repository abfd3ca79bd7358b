/*
 * Reply shape for a shop purchase, holding user, item and use-item lists plus a shop_list of
 * ShopEntity.ShopList entries.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class ShopBuyEntity
	{
		[Serializable]
		public class ShopResult
		{
			public string api_name;
			public string user_id;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<ItemInfoEntity.ItemInfo> item_info;
			public List<UseItemEntity.UseItem> use_item;
			public List<ShopEntity.ShopList> shop_list;
		}
	}
}

/*
 * Holds the data shapes for a user's board. BoardInfo gives the grid size in row_count and
 * col_count, its open counts and an end_date, and lists PanelInfo entries in board_list. The reply
 * also carries payment, shop, convert and item lists.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class ScratchBoardEntity
	{
		[Serializable]
		public class UserBoardInfo
		{
			public string api_name;
			public string user_id;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<UseItemEntity.UseItem> use_item;
			public ScratchBoardEntity.BoardInfo board_info;
			public List<InAppPurchaseEntity.PaymentList> payment_list;
			public List<ShopEntity.ShopList> shop_list;
			public List<GachaEntity.ConvertList> convert_list;
			public List<ItemInfoEntity.ItemInfo> item_info;
			public List<ContentsEntity.Contents> contents_list;
		}
		[Serializable]
		public class BoardInfo
		{
			public string name;
			public string short_name;
			/// <summary>
			/// The grid dimensions arrive as strings and must be parsed before use. For example,
			/// "4" and "5" give a grid of 4 rows and 5 columns.
			/// </summary>
			public string row_count;
			public string col_count;
			public string board_count;
			public string total_open_count;
			public string today_open_count;
			public string orb;
			public string end_date;
			public List<ScratchBoardEntity.PanelInfo> board_list;
		}
		[Serializable]
		public class PanelInfo
		{
			public string user_board_id;
			public string unit_id;
			public string rarity;
			public string confirm_unit_flag;
		}
	}
}

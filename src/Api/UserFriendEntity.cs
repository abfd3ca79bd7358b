/*
 * Holds friend and search replies that page their users. Each UserList gives all_count and
 * max_page_no and holds pages, and each page holds ItemList entries that describe one user with
 * their leader unit, aura, units and weapons. UserFriend keeps separate follow and follower lists,
 * while UserSearch keeps a single search_list.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class UserFriendEntity
	{
		[Serializable]
		public class UserFriend
		{
			public string api_name;
			public string user_id;
			public string follow_max_count;
			public string follower_max_count;
			public List<UseItemEntity.UseItem> use_item;
			public List<ContentsEntity.Contents> contents_list;
			/// <summary>
			/// These initializers give a new instance empty lists, so code can iterate user_info,
			/// follow_list and follower_list without a null check. use_item and contents_list have
			/// no initializer and start null.
			/// </summary>
			public List<UserInfoEntity.UserInfo> user_info = new List<UserInfoEntity.UserInfo>();
			public List<UserFriendEntity.UserList> follow_list = new List<UserFriendEntity.UserList>();
			public List<UserFriendEntity.UserList> follower_list = new List<UserFriendEntity.UserList>();
		}
		public class UserSearch
		{
			public string api_name;
			public string user_id;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<ContentsEntity.Contents> contents_list;
			public List<UserFriendEntity.UserList> search_list = new List<UserFriendEntity.UserList>();
		}
		[Serializable]
		public class UserList
		{
			public string all_count;
			public string max_page_no;
			public List<UserFriendEntity.PageList> page_list = new List<UserFriendEntity.PageList>();
		}
		[Serializable]
		public class PageList
		{
			public string page_no;
			/// <summary>
			/// Find a page by its page_no value rather than by its position in the list, since
			/// nothing here ties an entry's index to its page_no.
			/// </summary>
			public List<UserFriendEntity.ItemList> item_list = new List<UserFriendEntity.ItemList>();
		}
		[Serializable]
		public class ItemList
		{
			public string user_id;
			public string gold;
			public string money;
			public string max_cost;
			public string follow_max_count;
			public string tutorial_id;
			public string tutorial_flag;
			public string tutorial_fin_date;
			public string invite_code;
			public string invite_count;
			public string news_flag;
			public string ac_ban_flag;
			public string name;
			public string login_date;
			public string chara_id;
			public string lv;
			public string exp;
			public string exp_sum;
			public string leader_unit_id;
			public string unit_name;
			public string awake_rank;
			public string unit_lv;
			public string cost;
			public string rarity;
			public string attribute_id;
			public string style_type_id;
			public List<AuraEntity.AuraInfo> aura_info;
			public string last_login_date;
			public string login_date_id;
			public string friend_status;
			public string regist_date;
			/// <summary>
			/// unit_info and weapon_info start empty like the other initialized lists, while
			/// aura_info has no initializer and starts null.
			/// </summary>
			public List<UnitInfoEntity.DeckUnitInfo> unit_info = new List<UnitInfoEntity.DeckUnitInfo>();
			public List<WeaponInfoEntity.WeaponInfo> weapon_info = new List<WeaponInfoEntity.WeaponInfo>();
		}
	}
}

/*
 * Describes the quest-select payload. UserQuest is the root and gathers account flags together
 * with lists for login bonuses, styles, chapters, quests, events, friends, decks, gifts, shop and
 * banners. Chapters nest ChapterInfo to NewQuest, quests nest QuestInfo to QuestList to
 * FriendList, and events nest EventInfo to EventQuestList. All values are strings. The three enums
 * at the end give integer meanings to reward_type_id, mode_id and active_sub_skill_open_flag, so
 * readers parse a field before casting it.
 */
using System;
using System.Collections.Generic;

namespace Api {

	public class QuestInfoEntity {

		/// <summary>
		/// None of its lists has an initializer, so each is null on a new instance until assigned.
		/// The many *_flag fields are text and are tested by comparing or parsing the string.
		/// Several element types come from other containers such as DeckEntity, ShopEntity and
		/// GachaEntity.
		/// </summary>
		[Serializable]
		public class UserQuest {
			public string			api_name;
			public string			user_id;
			public string			apply;
			public string			invite_flag;
			public List<UserInfoEntity.UserInfo>	user_info;
			public string			mail;
			public string			news_flag;
			public string			follower_flag;
			public string			follower_text;
			public string			invite_title;
			public string			invite_body;
			public string			accessory_orver_flag;
			public string			all_user_event_flag;
			public string			raid_help_flag;
			public string			event_page_flag;
			public string			board_id;
			public string			arena_open_flag;
			public string			arena_stamina_flag;
			public string			style_type_id;
			/// <summary>
			/// Each LoginBounus entry holds a result plus its own list of daily rewards, so an
			/// individual reward sits two lists deep.
			/// </summary>
			public List<LoginBounus>		login_bonus;
			public List<StyleList>			style_list;
			public List<ChapterInfo>		chapter_info;
			public List<QuestInfo>			quest_info;
			public List<EventInfo>			event_info;
			public List<FriendList>			friend_list;
			public List<DeckEntity.DeckList>			deck_list;
			public List<UseItemEntity.UseItem>		use_item;
			public List<GiftInfo>			gift_info;
			public List<ItemInfoEntity.ItemInfo>		item_info;
			public List<SerialInfo>			serial_info;
			public List<InAppPurchaseEntity.PaymentList>	payment_list;
			public List<ShopEntity.ShopList>		shop_list;
			public List<GachaEntity.ConvertList>	convert_list;
			public List<BannerList>			banner_list;
			public List<ContentsEntity.Contents>	contents_list;
		}

		[Serializable]
		public class LoginBounus {
			public string		result;
			public List<LoginBonusList>		login_bonus_list;
		}

		/// <summary>
		/// One day's reward. Once parsed, reward_type_id maps onto REWARD_TYPE; for example, "7"
		/// becomes ORB.
		/// </summary>
		[Serializable]
		public class LoginBonusList {
			public string		reward_id;
			public string		reward_name;
			public string		day_no;
			public string		reward_status;
			public string		reward_type_id;
			public string		reward_value;
		}

		[Serializable]
		public class StyleList {
			public string	style_id;
			public string	style_type_id;
			public string	style_name;
			public string	style_open_flag;
		}

		/// <summary>
		/// Each new_quest entry repeats chapter_id, story_id and mode_id, so it can be placed
		/// without going back to its parent chapter.
		/// </summary>
		[Serializable]
		public class ChapterInfo {
			public string		chapter_id;
			public string		chapter_title;
			public string		mode_id;
			public string		complete_normal;
			public string		complete_hard;
			public string		mode_change_flag;
			public List<NewQuest>		new_quest;
		}

		[Serializable]
		public class NewQuest {
			public string		chapter_id;
			public string		story_id;
			public string		mode_id;
			public string		quest_id;
		}

		/// <summary>
		/// One story node. x_position and y_position are text and must be parsed before use as
		/// coordinates; for example, "120" becomes 120.
		/// </summary>
		[Serializable]
		public class QuestInfo {
			public string		chapter_id;
			public string		story_id;
			public string		story_title;
			public string		x_position;
			public string		y_position;
			public string		image_id;
			public string		status;
			public List<QuestList>		quest_list;
		}

		/// <summary>
		/// mode_id here takes the values of QUEST_GROUP, so a parsed value of 1 matches MAIN_QUEST.
		/// </summary>
		[Serializable]
		public class QuestList {
			public string		mode_id;
			public string		chapter_id;
			public string		story_id;
			public string		quest_id;
			public string		quest_no;
			public string		open_quest_id;
			public string		facechat_id;
			public string		total_step_count;
			public string		title;
			public string		status;
			public string		description;
			public List<FriendList>		friend_list;
		}

		/// <summary>
		/// Has the same account and leader fields as QuestDungeonEntity.FriendInfo. Its unit,
		/// weapon and aura lists, however, use UnitInfoEntity, WeaponInfoEntity and AuraEntity
		/// types and start null, so the two classes are not interchangeable.
		/// </summary>
		[Serializable]
		public class FriendList {
			public string		user_id;
			public string		gold;
			public string		money;
			public string		max_cost;
			public string		follow_max_count;
			public string		tutorial_id;
			public string		tutorial_flag;
			public string		tutorial_fin_date;
			public string		invite_code;
			public string		invite_count;
			public string		news_flag;
			public string		ac_ban_flag;
			public string		name;
			public string		login_date;
			public string		chara_id;
			public string		lv;
			public string		exp;
			public string		exp_sum;
			public string		leader_unit_id;
			public string		unit_name;
			public string		awake_rank;
			public string		unit_lv;
			public string		cost;
			public string		rarity;
			public string		attribute_id;
			public string		style_type_id;
			public string		last_login_date;
			public string		login_date_id;
			public string		friend_status;
			public List<UnitInfoEntity.DeckUnitInfo>				unit_info;
			public List<WeaponInfoEntity.WeaponInfo>				weapon_info;
			public List<AuraEntity.AuraInfo>				aura_info;
		}

		/// <summary>
		/// Gifts are paged: all_count and max_page_no give the totals, and each page in page_list
		/// carries its own item_list, so a single gift sits two lists deep.
		/// </summary>
		[Serializable]
		public class GiftInfo {
			public string		all_count;
			public string		max_page_no;
			public List<GiftPageList>		page_list;
		}

		[Serializable]
		public class GiftPageList {
			public string		page_no;
			public List<GiftItemList>		item_list;
		}

		/// <summary>
		/// regist_date and limit_date are text, so any expiry check parses them first.
		/// reward_type_id follows REWARD_TYPE.
		/// </summary>
		[Serializable]
		public class GiftItemList {
			public string		gift_id;
			public string		user_id;
			public string		title;
			public string		item_name;
			public string		reward_type_id;
			public string		reward_value;
			public string		regist_date;
			public string		limit_date;
		}

		[Serializable]
		public class SerialInfo {
			public string		serial_id;
			public string		serial_title;
			public string		start_date;
			public string		end_date;
		}

		/// <summary>
		/// An event story with display, ticket and exchange flags. Its quest_list uses
		/// EventQuestList, which adds per-quest continue, cancel and friend-list flags plus
		/// ng_unit_list.
		/// </summary>
		[Serializable]
		public class EventInfo {
			public string		event_story_id;
			public string		event_story_title;
			public string		banner_id;
			public string		event_display_id;
			public string		display_flag;
			public string		ticket_open_flag;
			public string		item_id;
			public string		last_date;
			public string		detail_flag;
			public string		exchange_flag;
			public List<EventQuestList>		quest_list;
		}

		[Serializable]
		public class EventQuestList {
			public string		event_story_id;
			public string		quest_id;
			public string		quest_no;
			public string		open_quest_id;
			public string		facechat_id;
			public string		total_step_count;
			public string		title;
			public string		status;
			public string		last_date;
			public string		continue_flag;
			public string		pop_comment;
			public string		cancel_flag;
			public string		description;
			public string		friend_list_flag;
			public List<FriendList>		friend_list;
			public List<UnitNgInfo>		ng_unit_list;
		}

		[Serializable]
		public class BannerList {
			public string		banner_type_id;
			public string		banner_url;
			public string		event_story_id;
		}

		/// <summary>
		/// Wraps a single unit_id in an object, so ng_unit_list is a list of these objects, not a
		/// list of strings.
		/// </summary>
		[Serializable]
		public class UnitNgInfo {
			public string		unit_id;
		}

		/// <summary>
		/// reward_type_id の値（ログインボーナス・プレゼントと同じ番号）
		/// </summary>
		public enum REWARD_TYPE {
			/// <summary>
			/// These members match reward_type_id only after it is parsed. A number outside 1 to 8
			/// still casts to REWARD_TYPE without error but has no named member.
			/// </summary>
			STAMINA_POINT	= 1,	//流星石
			ALGIN_POINT		= 2,	//種石
			UNIT_STAMP		= 3,	//聖晶片
			UNIT			= 4,
			ITEM			= 5,
			SKILL_ITEM		= 6,	//カード
			ORB				= 7,
			COIN			= 8,
		}

		/// <summary>
		/// mode_id の値
		/// </summary>
		public enum QUEST_GROUP {
			/// <summary>
			/// Only 1 is named here, so any other mode_id cast to QUEST_GROUP gives an unnamed
			/// value.
			/// </summary>
			MAIN_QUEST		= 1,
		}

		/// <summary>
		/// active_sub_skill_open_flag の値
		/// </summary>
		public enum SUB_SKILL_OPEN_FLAG {
			/// <summary>
			/// NO is 0, the default for the enum type, so an unset SUB_SKILL_OPEN_FLAG reads as NO.
			/// </summary>
			NO				= 0,
			YES				= 1,
		}
	}
}

/*
 * Holds the data shapes for the reply that starts a raid boss battle. It carries battle limits
 * such as max_turn and min_damage_rate, the deck and friend info, one RaidInfo for the boss,
 * monsters, master tables for attributes and styles, and posted comments. Several of its list
 * types are borrowed from QuestDungeonEntity, so their shape is defined there.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class RaidBossStartEntity
	{
		[Serializable]
		public class RaidBossStart
		{
			public string api_name;
			public string user_id;
			public string comment_battle_flag;
			public string min_damage_rate;
			public string max_turn;
			public string all_user_event_flag;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<UseItemEntity.UseItem> use_item;
			public List<QuestDungeonEntity.DeckInfo> deck_info;
			public List<QuestDungeonEntity.FriendInfo> friend_info;
			public RaidBossStartEntity.RaidInfo raid_info;
			public List<QuestDungeonEntity.MonsterList> monster_list;
			public List<QuestDungeonEntity.mstAttributeList> mst_attribute_list;
			public List<QuestDungeonEntity.mstStyleBattleList> mst_style_battle_list;
			public List<RaidBossStartEntity.CommentList> comment_list;
			public List<ContentsEntity.Contents> contents_list;
			public List<QuestDungeonEntity.AppEffectList> app_effect_list;
		}
		[Serializable]
		public class RaidInfo
		{
			public string raid_id;
			public string monster_id;
			public string monster_name;
			public string monster_max_hp;
			public string monster_hp;
			public string minute;
			public string rank;
			public string battle_flag;
			public string last_time;
			public string event_last_date;
			public string next_battle_flag;
			public string next_battle_time;
			public string description;
			public string ticket_only_flag;
			public string join_count;
			/// <summary>
			/// This uses the file's own MaterialList, which has result_group_id, and not the
			/// MaterialListEntity.MaterialList that RaidBossSummonEntity.RaidInfo uses.
			/// </summary>
			public List<RaidBossStartEntity.MaterialList> material_list;
			/// <summary>
			/// battle_id and battle_bg_id are the fields this RaidInfo has beyond the summon
			/// variant's RaidInfo.
			/// </summary>
			public string battle_id;
			public string battle_bg_id;
		}
		[Serializable]
		public class MaterialList
		{
			public string material_id;
			public string material_count;
			public string result_group_id;
		}
		[Serializable]
		public class CommentList
		{
			public string user_id;
			public string user_name;
			public string comment;
			public string post_date;
		}
	}
}

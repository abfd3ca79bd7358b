/*
 * Holds the data shapes for a raid boss reply. RaidBossMain gathers user and item info, the raid
 * groups with the bosses each one holds, and four lists of running and finished battles, each
 * split into a per-user variant and an all_user variant. Every scalar is a string, so HP, counts,
 * ranks and flags must be parsed by whoever reads them. Every list field starts null until
 * something fills it.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class RaidBossEntity
	{
		[Serializable]
		public class RaidBossMain
		{
			public string api_name;
			public string user_id;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<UseItemEntity.UseItem> use_item;
			public List<RaidBossEntity.RaidGroupList> raid_group_list;
			public List<RaidBossEntity.BattleList> battle_list;
			public List<RaidBossEntity.FinishList> finish_list;
			public List<RaidBossEntity.AllUserBattleFinishList> all_user_battle_finish_list;
			public List<RaidBossEntity.AllUserBattleList> all_user_battle_list;
			public string all_user_event_flag;
			public string battle_attention;
			public string finish_attention;
			public List<ContentsEntity.Contents> contents_list;
			public List<TutorialEntity.Introduction> introduction_list;
		}
		[Serializable]
		public class RaidGroupList
		{
			public string raid_group_id;
			public string event_flag;
			public string last_date;
			public string file_id;
			/// <summary>
			/// Each RaidList entry repeats its group's raid_group_id, so an entry can still be
			/// matched to its group after it is taken out of this list.
			/// </summary>
			public List<RaidBossEntity.RaidList> raid_list;
		}
		[Serializable]
		public class RaidList
		{
			public string raid_group_id;
			public string monster_id;
			public string monster_name;
			public string rank;
			public string chara_lv;
		}
		[Serializable]
		public class BattleList
		{
			public string raid_id;
			public string monster_id;
			public string raid_group_id;
			/// <summary>
			/// Remaining HP and monster_max_hp are both strings, so compare them only after numeric
			/// parsing, because ordinal string order puts "9" after "10".
			/// </summary>
			public string monster_hp;
			public string monster_max_hp;
			public string rank;
			public string join_count;
			public string last_time;
		}
		[Serializable]
		public class FinishList
		{
			public string raid_id;
			public string raid_group_id;
			public string monster_id;
			public string monster_hp;
			public string rank;
			public string join_count;
			public string finish_date;
		}
		[Serializable]
		public class AllUserBattleList
		{
			public string raid_id;
			public string monster_id;
			public string raid_group_id;
			public string monster_hp;
			public string monster_max_hp;
			public string rank;
			public string join_count;
			public string last_time;
		}
		[Serializable]
		public class AllUserBattleFinishList
		{
			public string raid_id;
			public string raid_group_id;
			public string monster_id;
			public string monster_hp;
			public string rank;
			public string join_count;
			public string finish_date;
		}
	}
}

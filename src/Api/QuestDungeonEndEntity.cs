/*
 * Models the reply at the end of a quest dungeon. QuestDungeonEnd bundles the player, the deck
 * used, friend data, per-quest results with material drops and experience changes, rewards, arena
 * points and aura settings. Most nested records are this file's own types, named like types in
 * other entity classes but with different fields, so inside this class a bare UnitInfo,
 * DeckDetail, MaterialList or ArenaInfo means the local one. Every value is text, and some lists
 * start empty while the others stay null after plain construction.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
	/// <summary>
	/// クエストダンジョンイベントを終了するときに渡すデータの形式
	/// </summary>
	public class QuestDungeonEndEntity
	{
		[System.Serializable]
		public class QuestDungeonEnd
		{
			public string api_name;
			public string user_id;
			public string item_type_id;
			public string first_clear_text;
			public string follow_flag;
			public List<UserInfoEntity.UserInfo> user_info;
			/// <summary>
			/// A list of this file's DeckInfo, whereas BattleArenaEntity keeps its deck as a single
			/// DeckEntity.DeckList.
			/// </summary>
			public List<DeckInfo> deck_info;
			public List<FriendInfo> friend_info;
			public List<QuestResultData> quest_result_data;
			public List<RewardList> reward_list;
			/// <summary>
			/// A single object of the local ArenaInfo, which adds point_add to rank, point and
			/// battle_rate.
			/// </summary>
			public ArenaInfo arena_info;
			public UserAuraInfo user_aura_info;
			/// <summary>
			/// Shares the AuraLvList type from AuraEntity, so each row pairs a lv_type_id and lv
			/// with exp and exp_sum text.
			/// </summary>
			public List<AuraEntity.AuraLvList> mst_aura_lv;
			public List<ContentsEntity.Contents> contents_list;
		}
		
		/// <summary>
		/// デッキ情報
		/// </summary>
		[System.Serializable]
		public class DeckInfo
		{
			public string user_id;
			public string deck_id;
			public string leader_unit_id;
			public string main_deck_flag;
			public string max_cost;
			public string sum_cost;
			/// <summary>
			/// Initialized to an empty list, so a DeckInfo made with new never has a null
			/// deck_detail; the same holds for the lists in DeckDetail and FriendInfo.
			/// </summary>
			public List<DeckDetail> deck_detail = new List<DeckDetail>();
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
			/// <summary>
			/// Resolves to the nested QuestDungeonEndEntity.UnitInfo, not the
			/// UnitInfoEntity.DeckUnitInfo used by DeckEntity.DeckDetail.
			/// </summary>
			public List<UnitInfo> unit_info = new List<UnitInfo>();
			public List<WeaponInfo> weapon_info = new List<WeaponInfo>();
		}
		
		
		/// <summary>
		/// ユニットインフォメーション
		/// </summary>
		[System.Serializable]
		public class UnitInfo
		{
			public string unit_id;
			public string unit_name;
			public string awake_rank;
			public string unit_lv;
			public string cost;
			public string rarity;
			public string attribute_id;
			public string style_type_id;
			public string unit_hp;
			public string unit_sp;
			public string unit_atk;
			public string unit_def;
			public string unit_agi;
			public string leader_skill_id;
			public string leader_skill_name;
			public string leader_skill_description;
			public string active_skill_id;
			public string active_skill_name;
			public string active_skill_description;
			public string active_skill_lv;
			public string active_skill_effect_id;
			public string active_sub_skill_id;
			public string active_sub_skill_name;
			public string active_sub_skill_description;
			public string active_sub_skill_lv;
			public string active_sub_skill_effect_id;
			public string active_sub_skill_open_flag;
			public string voice_actor;
			public string unit_description;
			public string comment;
			public string display_falg;
			public string image_id;
		}
		
		/// <summary>
		/// 武器インフォメーション
		/// </summary>
		[System.Serializable]
		public class WeaponInfo
		{
			public string weapon_id;
			public string weapon_name;
			public string weapon_lv;
			public string weapon_hp;
			public string weapon_sp;
			public string weapon_atk;
			public string weapon_def;
			public string weapon_agi;
			public string passive_skill_id;
			public string passive_skill_name;
			public string passive_skill_effect_type_id;
			public string passive_skill_effect_param;
			public string passive_skill_target_type_id;
			public string passive_skill_target_range_id;
		}
		
		/// <summary>
		/// 報酬アイテムリスト
		/// </summary>
		[System.Serializable]
		public class QuestResultData
		{
			public string exp;
			public string gold;
			public string orb;
			public string unit_id;
			public string weapon_id;
			/// <summary>
			/// This local MaterialList has result_group_id in place of need_count, unlike
			/// MaterialListEntity.MaterialList.
			/// </summary>
			public List<MaterialList> material_list;
			/// <summary>
			/// ExpInfo rows hold a unit's before and after level, experience and percent, all as
			/// text.
			/// </summary>
			public List<ExpInfo> exp_info;
		}
		
		/// <summary>
		/// マテリアルリスト
		/// </summary>
		[System.Serializable]
		public class MaterialList
		{
			public string material_id;
			public string material_count;
			public string result_group_id;
		}
		
		/// <summary>
		/// フレンドインフォメーション
		/// </summary>
		[System.Serializable]
		public class FriendInfo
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
			public string last_login_date;
			public string login_date_id;
			public string friend_status;
			public List<UnitInfo> unit_info = new List<UnitInfo>();
			/// <summary>
			/// Named weaponInfo, while DeckDetail uses weapon_info, so code reading friend weapons
			/// must use this spelling.
			/// </summary>
			public List<WeaponInfo> weaponInfo = new List<WeaponInfo>();
		}
		
		/// <summary>
		/// 戦闘後のユニットの経験値情報
		/// </summary>
		[System.Serializable]
		public class ExpInfo
		{
			public string chara_id;
			public string unit_id;
			public string before_lv;
			public string before_exp;
			public string before_exp_percent;
			public string after_lv;
			public string after_exp;
			public string after_exp_percent;
			public string loop_count;
			public string next_exp;
			public string awake_flag;
			public string image_id;
			public string get_exp;
		}
		
		/// <summary>
		/// 報酬のリスト
		/// </summary>
		[System.Serializable]
		public class RewardList
		{
			public string reward_id;
			public string title;
			public string item_name;
			public string reward_type_id;
			public string reward_value;
		}
		
		/// <summary>
		/// バトルアリーナで使用するポイントなどの追加情報
		/// </summary>
		[System.Serializable]
		public class ArenaInfo
		{
			public string rank;
			public string point;
			public string battle_rate;
			/// <summary>
			/// This ArenaInfo lacks the quest, stamina and ng_unit_list fields of
			/// BattleArenaEntity.ArenaInfo and adds point_add.
			/// </summary>
			public string point_add;
		}
		
		/// <summary>
		/// ユーザのオーラー設定に関する情報
		/// </summary>
		[System.Serializable]
		public class UserAuraInfo
		{
			public string aura_load_id;
			/// <summary>
			/// eq_info and aura_list both hold AuraEntity.AuraInfo records, each with its own
			/// eq_flag.
			/// </summary>
			public List<AuraEntity.AuraInfo> eq_info;
			public List<AuraEntity.AuraInfo> aura_list;
		}
	}
}

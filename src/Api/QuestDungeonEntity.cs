/*
 * Describes one dungeon quest payload. QuestDungeon is the root: it holds the player, deck, friend
 * and per-step lists, and the nested classes describe each list element. Party data nests
 * QuestDungeon to DeckInfo to DeckDetail, then to UnitInfo, WeaponInfo and AuraInfo. Step data
 * nests QuestDungeon to QuestData, then to ActionTypeList, MonsterList and DropList. Every scalar
 * field is a string, so numbers and flags must be parsed by the code that reads them. The classes
 * have no methods, so the only rules they impose are their field types and which lists start
 * empty.
 */
using System;
using System.Collections.Generic;

namespace Api {

	/// <summary>
	/// Has no members of its own and only groups the nested classes. Code names them as
	/// QuestDungeonEntity.DeckDetail and so on, which keeps them apart from same-named classes such
	/// as RaidBossBattleEntity.DeckDetail.
	/// </summary>
	public class QuestDungeonEntity {

		/// <summary>
		/// Root of the payload. None of its list fields has an initializer, so on an instance built
		/// with new each list is null until assigned, and code that counts or indexes them without
		/// a check fails on such an instance. Several element types come from other containers,
		/// such as UserInfoEntity, UseItemEntity and ContentsEntity.
		/// </summary>
		[Serializable]
		public class QuestDungeon {
			public string			api_name;
			public string			user_id;
			public string			event_story_id;
			public string			quest_id;
			public string			image_id;
			public string			battle_bg_id;
			/// <summary>
			/// The flags and rates from here down are text. A test such as whether continuing is
			/// allowed compares or parses the string; there is no bool to test.
			/// </summary>
			public string			continue_flag;
			public string			auto_battle_flag;
			public string			battle_speed;
			public string			battle_id;
			public string			versus_name;
			public string			min_damage_rate;
			public string			clear_count;
			/// <summary>
			/// Declared as a list even though one user_id is given above. Reading the player's data
			/// therefore means taking an element, and an empty list has none to take.
			/// </summary>
			public List<UserInfoEntity.UserInfo>	user_info;
			public List<CharaInfo>				chara_info;
			public List<DeckInfo>				deck_info;
			public List<FriendInfo>				friend_info;
			public List<StyleStatus>			style_status;
			/// <summary>
			/// Holds one QuestData per dungeon step, and each entry carries its own step_count.
			/// Nothing here ties an entry's position in the list to its step_count, so matching a
			/// step means comparing that field.
			/// </summary>
			public List<QuestData>				quest_data;	
			/// <summary>
			/// Uses this file's own PaymentList, a different type from the
			/// InAppPurchaseEntity.PaymentList used by QuestInfoEntity.UserQuest. Values cannot be
			/// assigned between the two without converting them.
			/// </summary>
			public List<PaymentList>				payment_list;
			public List<UseItemEntity.UseItem> 		use_item;
			public List<ContentsEntity.Contents>	contents_list;
			/// <summary>
			/// These two lookup tables are keyed by attribute_id and by the pair of style_type_id
			/// and monster_type_id. No code here makes those keys unique.
			/// </summary>
			public List<mstAttributeList>			mst_attribute_list;
			public List<mstStyleBattleList>			mst_style_battle_list;
			public List<AppEffectList>				app_effect_list;
		}

		/// <summary>
		/// One slot of a deck, linked to its DeckInfo through deck_id. Unlike QuestDungeon, its
		/// three lists start as empty lists on an instance created with new, so Count reads 0
		/// instead of throwing.
		/// </summary>
		[Serializable]
		public class DeckDetail
		{
			public string				deck_id;
			public string				deck_detail_id;
			/// <summary>
			/// The leader is marked per slot by this text flag and also per deck by
			/// DeckInfo.leader_unit_id. Nothing here keeps the two consistent.
			/// </summary>
			public string				leader_flag;
			/// <summary>
			/// A slot holds lists, not single objects, so the slot's unit is an element of
			/// unit_info, and an empty list offers none.
			/// </summary>
			public List<UnitInfo>		unit_info		= new List<UnitInfo>();
			public List<WeaponInfo>		weapon_info		= new List<WeaponInfo>();
			public List<AuraInfo>		aura_info		= new List<AuraInfo>();
		}

		/// <summary>
		/// Holds the player character's stats as text. Each stat is parsed before any arithmetic;
		/// for example, atk "120" becomes 120.
		/// </summary>
		[Serializable]
		public class CharaInfo {
			public string		chara_id;
			public string		lv;
			public string		hp;
			public string		sp;
			public string		atk;
			public string		def;
			public string		agi;
			public string		mag;
		}

		/// <summary>
		/// One deck owned by user_id. Any comparison of max_cost with sum_cost has to use parsed
		/// numbers, because ordinal string comparison sorts "9" after "50".
		/// </summary>
		[Serializable]
		public class DeckInfo {
			public string					user_id;
			public string					deck_id;
			public string					leader_unit_id;
			public string					main_deck_flag;
			public string					max_cost;
			public string					sum_cost;
			/// <summary>
			/// Starts as an empty list, so a new DeckInfo has zero slots rather than a null list.
			/// </summary>
			public List<DeckDetail>			deck_detail		= new List<DeckDetail>();
		}

		/// <summary>
		/// Flattens one unit into side-by-side field groups: its stats, its leader skill, and then
		/// an active skill and a sub skill. The two skill groups repeat the same suffixes after the
		/// active_ and active_sub_ prefixes, so code for either skill reads the same set of names
		/// under a different prefix.
		/// </summary>
		[Serializable]
		public class UnitInfo {
			public string		unit_id;
			public string		unit_name;
			public string		awake_rank;
			public string		unit_lv;
			public string		cost;
			public string		rarity;
			public string		attribute_id;
			public string		style_type_id;
			public string		unit_hp;
			public string		unit_sp;
			public string		unit_atk;
			public string		unit_def;
			public string		unit_agi;
			public string		leader_skill_id;
			public string		leader_skill_name;
			public string		leader_skill_description;
			public string		leader_skill_effect_type_id;
			public string		leader_skill_sub_effect_type_id;
			public string		leader_skill_effect_param;
			public string		leader_skill_target_type_id;
			public string		leader_skill_target_range_id;
			public string		active_skill_id;
			public string		active_skill_name;
			public string		active_skill_description;
			public string		active_skill_lv;
			public string		active_skill_sp;
			public string		active_skill_effect_id;
			public string		active_skill_sound_id;
			public string		active_skill_effect_type_id;
			public string		active_skill_effect_param;
			public string		active_skill_target_type_id;
			public string		active_skill_target_range_id;
			public string		active_skill_target_range_type_id;
			public string		active_skill_target_org_id;
			public string		active_skill_state_param;
			public string		active_skill_state_rate;
			public string		active_skill_state_turn;
			public string		active_sub_skill_id;
			public string		active_sub_skill_name;
			public string		active_sub_skill_description;
			public string		active_sub_skill_lv;
			public string		active_sub_skill_sp;
			public string		active_sub_skill_effect_id;
			public string		active_sub_skill_sound_id;
			public string		active_sub_skill_effect_type_id;
			public string		active_sub_skill_effect_param;
			public string		active_sub_skill_target_type_id;
			public string		active_sub_skill_target_range_id;
			public string		active_sub_skill_target_range_type_id;
			public string		active_sub_skill_target_org_id;
			public string		active_sub_skill_state_param;
			public string		active_sub_skill_state_rate;
			public string		active_sub_skill_state_turn;
			/// <summary>
			/// Per the summary on QuestInfoEntity.SUB_SKILL_OPEN_FLAG, this field takes that enum's
			/// values. Being text, "1" must be parsed to 1 before it is compared with YES.
			/// </summary>
			public string		active_sub_skill_open_flag;
			public string		voice_actor;
			public string		unit_description;
			public string		comment;
			public string		display_falg;
			public string		image_id;
		}

		/// <summary>
		/// A weapon's own stats plus one passive skill. It includes range type, org and state
		/// fields that the WeaponInfo classes in RaidBossBattleEntity and RaidBossDissEntity lack,
		/// so the three types are not interchangeable.
		/// </summary>
		[Serializable]
		public class WeaponInfo {
			public string		weapon_id;
			public string		weapon_name;
			public string		weapon_lv;
			public string		weapon_hp;
			public string		weapon_sp;
			public string		weapon_atk;
			public string		weapon_def;
			public string		weapon_agi;
			public string		passive_skill_id;
			public string		passive_skill_name;
			public string		passive_skill_effect_type_id;
			public string		passive_skill_effect_param;
			public string		passive_skill_target_type_id;
			public string		passive_skill_target_range_id;
			public string		passive_skill_target_range_type_id;
			public string		passive_skill_target_org_id;
			public string		passive_skill_state_param;
			public string		passive_skill_state_rate;
			public string		passive_skill_state_turn;
		}

		/// <summary>
		/// One aura tied to unit_id. Levels and experience arrive in text pairs, such as aura_lv
		/// with aura_max_lv, so a level-cap comparison parses both sides; for example, "10" against
		/// "10" compares as equal numbers.
		/// </summary>
		[Serializable]
		public class AuraInfo {
			public string		unit_id;
			public string		aura_id;
			public string		user_aura_id;
			public string		aura_name;
			public string		aura_size;
			public string		aura_size_name;
			public string		rank;
			public string		attribute_id;
			public string		attribute_name;
			public string		aura_type_id;
			public string		aura_type_name;
			public string		lv_type_id;
			public string		aura_lv;
			public string		aura_max_lv;
			public string		effect_rate;
			public string		effect_param;
			public string		aura_exp;
			public string		aura_sum_exp;
			public string		description;
			public string		eq_flag;
			public string		eq_description;
			public string		image_id;
			public string		effect_id;
			public string		sound_id;
		}

		/// <summary>
		/// A friend's account fields and leader-unit summary, followed by full unit, weapon and
		/// aura lists that start empty on a new instance. Up to friend_status its fields match
		/// QuestInfoEntity.FriendList, but its lists use this file's element types, so the two
		/// classes cannot be assigned to each other.
		/// </summary>
		[Serializable]
		public class FriendInfo {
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
			public List<UnitInfo>				unit_info		= new List<UnitInfo>();
			public List<WeaponInfo>				weapon_info		= new List<WeaponInfo>();
			public List<AuraInfo>				aura_info		= new List<AuraInfo>();
			/// <summary>
			/// These four skill state fields sit at friend level, outside unit_info, whereas in
			/// UnitInfo the same names belong to each individual unit.
			/// </summary>
			public string          active_skill_state_rate;
			public string          active_skill_state_turn;
			public string          active_sub_skill_state_rate;
			public string          active_sub_skill_state_turn;
		}

		/// <summary>
		/// Stats for one style_type_id of the user. lv and max_lv are text, so both are parsed
		/// before they are compared.
		/// </summary>
		[Serializable]
		public class StyleStatus {
			public string		user_id;
			public string		style_type_id;
			public string		lv;
			public string		max_lv;
			public string		hp;
			public string		sp;
			public string		atk;
			public string		def;
			public string		agi;
			public string		mag;
		}

		/// <summary>
		/// One dungeon step: its action, its monsters, its drops and up to three face-chat scenes.
		/// The three facechat fields are single objects with no initializer, so they stay null on a
		/// new instance until set, and readers check them before use.
		/// </summary>
		[Serializable]
		public class QuestData {
			public string		step_count;
			/// <summary>
			/// Both this field and ActionTypeList.action_type_id carry an action id. Matching a
			/// step to its entry in action_type_list is left to the reader, and no match may be
			/// found.
			/// </summary>
			public string		action_type_id;
			public List<ActionTypeList>		action_type_list;
			public List<MonsterList>		monster_list;
			public List<DropList>		drop_list;
			public QuestFacechatInfo	start_facechat_info;
			public QuestFacechatInfo	boss_facechat_info;
			public QuestFacechatInfo	end_facechat_info;
		}

		/// <summary>
		/// Parameters for one action kind: burst values, a recovery amount, one material reward and
		/// gold. Every field except material_data is text.
		/// </summary>
		[Serializable]
		public class ActionTypeList {
			public string		action_type_id;
			public string		burst_rarity;
			public string		burst_type_id;
			public string		recovery_param;
			public MaterialData	material_data;
			public string		gold;
		}

		/// <summary>
		/// One monster entry in the group given by monster_group_id, with its skill, sub-skill and
		/// aura values flattened in. The aura values appear as aura_ fields instead of a nested
		/// AuraInfo, so aura code written against AuraInfo does not apply directly.
		/// </summary>
		[Serializable]
		public class MonsterList {
			public string		monster_group_id;
			public string		monster_count;
			public string		id;
			public string		monster_lv;
			public string		monster_id;
			public string		file_id;
			public string		name;
			public string		monster_type_id;
			public string		monster_type_name;
			public string		hp;
			public string		sp;
			public string		atk;
			public string		def;
			public string		agi;
			public string		exp;
			public string		gold;
			public string		attribute_id;
			public string		reward_id;
			public string		rate;
			public string		monster_size;
			public string		description;
			public string		skill_state_rate;
			public string		active_skill_id;
			public string		active_skill_param;
			public string		active_skill_effect_id;
			public string		active_skill_sound_id;
			public string		active_skill_effect_type_id;
			public string		active_skill_target_type_id;
			public string		active_skill_target_range_id;
			public string		active_skill_target_range_type_id;
			public string		active_skill_target_org_id;
			public string		active_skill_state_param;
			public string		active_skill_state_rate;
			public string		active_skill_state_turn;
			public string		active_skill_sp;
			public string		active_skill_name;
			public string		active_sub_skill_id;
			public string		active_sub_skill_param;
			public string		active_sub_skill_effect_id;
			public string		active_sub_skill_sound_id;
			public string		active_sub_skill_effect_type_id;
			public string		active_sub_skill_target_type_id;
			public string		active_sub_skill_target_range_id;
			public string		active_sub_skill_target_range_type_id;
			public string		active_sub_skill_target_org_id;
			public string		active_sub_skill_state_param;
			public string		active_sub_skill_state_rate;
			public string		active_sub_skill_state_turn;
			public string		active_sub_skill_sp;
			public string		active_sub_skill_name;
			public string		aura_id;
			public string		aura_name;
			public string		aura_size;
			public string		aura_attribute_id;
			public string		aura_type_id;
			public string		aura_effect_rate;
			public string		aura_effect_param;
			public string		aura_effect_id;
			public string		aura_sound_id;
		}

		/// <summary>
		/// Gold and materials dropped in a step. material_list starts empty on a new instance,
		/// while gold is text that must be parsed before it is added to a total.
		/// </summary>
		[Serializable]
		public class DropList {
			public string		gold;
			public List<MaterialListEntity.MaterialList>				material_list		= new List<MaterialListEntity.MaterialList>();
		}
			
		/// <summary>
		/// One conversation scene. Its contents_list has no initializer and is null on a new
		/// instance, unlike DropList.material_list.
		/// </summary>
		[Serializable]
		public class QuestFacechatInfo {
			public string		facechat_id;
			public string		bgm_id;
			public string		play_name;
			public string		play_count;
			public List<ContentsEntity.Contents>	contents_list;
		}

		/// <summary>
		/// A single material id with its count as text; for example, material_count "3" is parsed
		/// to 3.
		/// </summary>
		[Serializable]
		public class MaterialData {
			public string		material_id;
			public string		material_count;
		}

		/// <summary>
		/// One purchasable entry. price and orb are strings, so any total or comparison uses parsed
		/// values.
		/// </summary>
		[Serializable]
		public class PaymentList {
			public string		payment_id;
			public string		platform_id;
			public string		store_id;
			public string		price;
			public string		orb;
			public string		payment_name;
		}
			
		/// <summary>
		/// Each row pairs an attribute with one weaker and one stronger attribute id. The
		/// percentages are stored as text, such as "150", which must be parsed to 150 before use.
		/// </summary>
		[Serializable]
		public class mstAttributeList {
			public string		attribute_id;		//属性ID
			public string		name;				//属性名
			public string		weak_attribute_id;	//弱属性になるID
			public string		weak_param;			//弱属性時ダメージ乗算%
			public string		strength_attribute_id;	//強属性になるID
			public string		strength_param;			//強属性時ダメージ乗算%
		}

		/// <summary>
		/// A row is found only by matching both the attacker's style_type_id and the
		/// monster_type_id; each row carries a separate percentage for each direction of attack.
		/// </summary>
		[Serializable]
		public class mstStyleBattleList {
			public string		style_type_id;					//攻撃側のスタイルタイプ
			public string		monster_type_id;				//モンスターのタイプ
			public string		unit_attack_param;				//キャラ攻撃時のダメージ乗算％
			public string		monster_attack_param;			//モンスター攻撃時のダメージ乗算％
		}

		/// <summary>
		/// Each row ties an effect to a user and a unit, with friend_flag separating friend
		/// entries. Every id and parameter is text, so rows are matched by string comparison or
		/// after parsing.
		/// </summary>
		[Serializable]
		public class AppEffectList {
			public string		user_id;					//ユーザID
			public string		unit_id;					//ユニットID
			public string		friend_flag;				//フレンドフラグ
			public string		effect_type_id;				//効果種別ID
			public string		effect_param;				//効果パラメータ
			public string		param_cl_id;				//効果計算種別ID
			public string		target_type_id;				//対象タイプID
			public string		target_range_id;			//対象範囲ID
			public string		target_org_id;				//対象組織ID
			public string		range_type_id;				//範囲タイプID

		}
	}
}

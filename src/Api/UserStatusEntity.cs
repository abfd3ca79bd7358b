/*
 * Data shapes for the status screen's response and the update calls sent from it. UserStatus
 * gathers the hero, style, unit, deck, weapon, accessory, effect-master, aura-level, item,
 * contents and introduction lists, and reuses element types from the other entity classes for
 * units, decks, weapons, auras, items, materials, contents and introductions. The classes here
 * hold public fields only, with no logic. Every numeric value and flag is a string, so each reader
 * parses it. StyleInfo nests its level values (StyleStatus) and its style list, and AccessoryInfo
 * nests its parameter and added-effect lists.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	/// <summary>
	/// ステータス画面（user_status と、その画面から送る更新API）の返却値。
	/// ユニット・デッキ・武器は他の返却値と同じ型を使う。
	/// </summary>
	public class UserStatusEntity
	{
		[Serializable]
		public class UserStatus
		{
			public string scroll_unit_detail;
			public List<UserInfoEntity.UserInfo> user_info;
			public List<CharaInfo> chara_info;
			public List<StyleInfo> style_info;
			public List<UnitInfoEntity.UnitInfo> unit_list;
			public List<DeckEntity.DeckList> deck_list;
			public List<WeaponInfoEntity.WepontList> weapon_list;
			public List<AccessoryInfo> accessory_info;
			public List<MstEffectParam> mst_effect_param;
			public List<AuraEntity.AuraLvList> mst_aura_lv;
			public List<UseItemEntity.UseItem> use_item;
			public List<ContentsEntity.Contents> contents_list;
			public List<TutorialEntity.Introduction> introduction_list;
		}

		/// <summary>
		/// 主人公の基本ステータス
		/// </summary>
		[Serializable]
		public class CharaInfo
		{
			public string chara_id;
			public string hp;
			public string sp;
			public string atk;
			public string def;
			public string agi;
			public string mag;
		}

		/// <summary>
		/// スタイル（ファイター・アーチャー・メイジ）ごとの情報
		/// </summary>
		[Serializable]
		public class StyleInfo
		{
			public string style_type_id;
			public string style_type_name;
			public string style_type_skill;
			public List<StyleStatus> style_status;
			public List<StyleList> style_list;
		}

		/// <summary>
		/// スタイルの現在レベルの値。add_* はレベルアップ後の値。
		/// </summary>
		[Serializable]
		public class StyleStatus
		{
			public string style_type_id;
			public string lv;
			public string max_lv;
			public string next_lv_flag;
			public string lvup_flag;
			public string hp;
			public string sp;
			public string atk;
			public string def;
			public string agi;
			public string mag;
			public string add_hp;
			public string add_sp;
			public string add_atk;
			public string add_def;
			public string add_agi;
			public string add_mag;
			public string need_gold;
			public List<MaterialListEntity.MaterialList> material_list;
		}

		[Serializable]
		public class StyleList
		{
			public string style_type_id;
			public string style_name;
		}

		/// <summary>
		/// 所持アクセサリー
		/// </summary>
		[Serializable]
		public class AccessoryInfo
		{
			public string user_accessory_id;
			public string accessory_id;
			public string accessory_name;
			public string shape_id;
			public string image_id;
			public string gold;
			public string set_accessory_id;
			public string favorite_flag;
			/// <summary>
			/// param_list holds the accessory's own parameter values. add_effect_list counts added
			/// effects per param_type_id, the same key MstEffectParam uses, which is how an
			/// accessory's effects are matched to their master entry.
			/// </summary>
			public List<AccesaryParamList> param_list;
			public List<AddEffectList> add_effect_list;
		}

		[Serializable]
		public class AccesaryParamList
		{
			public string param_type_id;
			public string param_name;
			public string param_value;
		}

		[Serializable]
		public class AddEffectList
		{
			public string param_type_id;
			public string param_name;
			public string add_effect_count;
		}

		/// <summary>
		/// アクセサリーのセット（形ごとの装着枠）
		/// </summary>
		[Serializable]
		public class SetList
		{
			public string shape_id;
			public string user_accessory_id;
		}

		/// <summary>
		/// 追加効果マスタ。total_add_effect 個以上で param の効果になる。
		/// </summary>
		[Serializable]
		public class MstEffectParam
		{
			public string param_type_id;
			public string param_name;
			public string param_cl_id;
			/// <summary>
			/// total_add_effect and param arrive as strings, so parse them before comparing: as
			/// strings, "10" sorts before "9".
			/// </summary>
			public string total_add_effect;
			public string param;
		}
	}
}

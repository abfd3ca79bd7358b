/// <summary>
/// APIコンスト
/// </summary>
public static class ApiConstants
{
	//===============================
	//	パラメータ名
	//===============================
    public const string API_KEY_NAME = "api_key";
	/// <summary>
	/// Paired by name with API_KEY_NAME, just as API_REQUEST_FORMAT_VALUE is paired with
	/// API_REQUEST_FORMAT_NAME. Every member of this class is a const string, so the compiler
	/// copies the literal into each referencing assembly. A changed value only reaches code built
	/// after the change, and the strings can serve as switch case labels.
	/// </summary>
	public const string API_KEY_VALUE = "YOUR_API_KEY";
    public const string API_REQUEST_FORMAT_NAME = "request_format";
    /// <summary>
    /// Stored in lowercase. C# string == and switch compare ordinally, so a check against "JSON"
    /// would not match this constant.
    /// </summary>
    public const string API_REQUEST_FORMAT_VALUE = "json";
    /// <summary>
    /// version and api_name are keys with no value constant in this class, unlike api_key and
    /// request_format, so their values are not fixed here.
    /// </summary>
    public const string API_VERSION_NAME = "version";
    public const string API_NAME = "api_name";

    //	デバッグ
    public const string API_TEST = "test_api";

    //	デバイス取扱い
    public const string API_USER_DEVICE = "user_device";
	
	//	データダウンロード
	public const string API_CONTENTS_DOWNLOAD = "contents_download";

	//	チュートリアル取り扱い
	public const string API_USER_TUTORIAL_LOAD = "user_tutorial_load";
	/// <summary>
	/// This line and the three after it sit under the tutorial heading, but only
	/// API_USER_TUTORIAL_LOAD and this one name tutorials. The others name quest, gift and status
	/// actions.
	/// </summary>
	public const string API_USER_TUTORIAL_RESULT = "user_tutorial_result";
	public const string API_USER_QUEST = "user_quest";
	public const string API_USER_GIFT_GET = "user_gift_get";
	public const string API_USER_STATUS = "user_status";
	
	//	アクセサリー操作を行う
	public const string API_ACCESSORY_CHANGE = "user_accessory_change";
	
	//	アクセサリー売却
	public const string API_ACCESSORY_SELL = "user_accessory_sell";
	
	//	アクセサリーフェイバリット
	public const string API_ACCESSORY_FAVORITE = "user_accessory_favorite";
	
	//	キャラクター育成
	public const string API_USER_STRENGTHEING = "user_strength";
	/// <summary>
	/// Unlike the surrounding user_ values, this one and the next begin with mst_, so a search by
	/// the user_ prefix misses them.
	/// </summary>
	public const string API_USER_WEAPON_LV_MASTER = "mst_weapon_lv";
	public const string API_USER_AURA_LV_MASTER = "mst_aura_lv";
	
	//	パーティー変更
	public const string API_USER_PARTY_CHANGE = "user_party_change";
	
	//	武器を強化する
	public const string API_USER_WEAPON_STRENGTHEING = "user_weapon_strength";
	
	//	武器を覚醒する
	public const string API_USER_WEAPON_AROUSAL = "user_weapon_wakeup";
	
	//	ユニットを覚醒する
	public const string API_USER_UNIT_AROUSAL = "user_unit_wakeup";
	
	//	武器変更を行う
	public const string API_USER_WEAPON_CHANGE = "user_weapon_change";
	
	//	ユニット画像変更を行う
	public const string API_USER_UNIT_IMAGE_SETTING = "user_unit_image_setting";
	
	//	オーラ強化を行う
	public const string API_USER_AURA_STRENGTH = "user_aura_strength";
	
	//	フレンド申請リスト取得を行う
	public const string API_USER_FRIEND = "user_friend";
	
	//	フレンド申請の承認・拒否を行う
	public const string API_USER_FRIEND_UPDATE = "user_friend_update";
	
	//	フレンド検索を行う
	public const string API_USER_FRIEND_SEARCH = "user_friend_search";

	//	内政官まわり
	public const string API_DOMESTIC_AFFAIRS = "user_grow";
	/// <summary>
	/// The grow family shares the root user_grow. This value and the four after it append _lv,
	/// _complete, _gold, _quest and _quest_complete. Because "user_grow_quest" is itself a prefix
	/// of "user_grow_quest_complete", prefix matching cannot tell those two apart.
	/// </summary>
	public const string API_DOMESTIC_AFFAIRS_LV = "user_grow_lv";
	public const string API_DOMESTIC_AFFAIRS_COMPLETE = "user_grow_complete";
	public const string API_DOMESTIC_AFFAIRS_GET_GOLD = "user_grow_gold";
	public const string API_DOMESTIC_AFFAIRS_QUEST = "user_grow_quest";
	public const string API_DOMESTIC_AFFAIRS_QUEST_COMPLETE = "user_grow_quest_complete";

	//	デバイストークン
	public const string API_USER_DEVICE_TOKEN = "user_device_token";
	
	//	ストーリー
	public const string API_STORY_BOARD = "user_quest_facechat";
	//	ストーリー
	public const string API_EVENT_STORY_BOARD = "user_event_quest_facechat";
	
	//===============================
	//	データ移行
	//===============================
	//	uniWebViewから設定された引き継ぎコードをサーバーに送る
	public const string API_DATA_ENTRY = "user_data_entry";

	//	引き継ぎデータをサーバーに送信
	public const string API_DATA_SEND_PASS = "user_data_send_pass";

	//	いつでもクリエイト引き継ぎをやり直す
	public const string API_DATA_COPY = "user_data_copy";

	//	スキルレベルアップ
	public const string API_USER_SKILL_LV_UP = "user_skill_lv";

	//	アイテムを使う
	public const string API_ITEM_USE = "user_item_use";

	//	フォローチェイン
	public const string API_USER_FOLLOWER_BONUS = "user_follower_bonus";

	//	ゲームリトライ
	public const string API_USER_BATTLE_CONTENUE = "user_battle_contenue";

	//	オーラの装着を行う
	public const string API_USER_AURA_EQUIPMENT = "user_aura_equipment";

	//	フォロワーボーナスを受け取る
	public const string API_FOLLOWER_BONUS = "user_follower_bonus";
	//	名前変更
	public const string API_USER_NAME_UPDATE = "user_name_update";

	//	ステータス表示に使用するユニット画像を変更を行う
	public const string API_USER_STYLE_UP = "user_style_lv";

	//	レイド受注
	public const string API_USER_RAID = "user_raid";
	//	レイドボス一覧取得 
	public const string API_USER_RAID_BOSS = "user_raid_boss";
	//	レイドボスバトル
	public const string API_USER_RAID_BOSS_BATTLE = "user_raid_boss_battle";
	//	レイド挑戦
	public const string API_USER_RAID_START = "user_raid_start";
	//	レイドクリア
	public const string API_USER_RAID_END = "user_raid_end";
	//	レイドランキング
	public const string API_USER_RAID_RANKING = "user_raid_ranking";
	//	レイドボスをあきらめる
	public const string API_USER_RAID_DISS = "user_raid_diss";
	
	
	//	素材売却
	public const string API_USER_MATERIAL_SELL = "user_material_sell";

	//	バーサス対戦
	public const string API_USER_BATTLE_ARENA = "user_battle_arena";
	//	バーサスを一定間隔でこまめに叩かないとスタミナが減少する
	public const string API_USER_BATTLE_ARENA_STAMINA = "user_battle_arena_stamina";
	
	//	ガチャ支払い
	public const string API_USER_GACHA_PAYMENT = "user_gacha";
	//	ガチャ抽選実行
	public const string API_USER_GACHA_PULL = "user_gacha_exec";

	//	掲示板取得
	public const string API_USER_BOARD = "user_board";
	//	掲示板実行
	public const string API_USER_BOARD_EXEC = "user_board_exec";

	
	//	課金ショップで商品を購入する
	public const string API_USER_SHOP_BUY = "user_shop_buy";

	//	課金処理	
	public const string API_USER_PAYMENT = "user_payment";

	//===============================
	//	パラメータ名
	//===============================
    public const string UIID_NAME = "uiid";
    /// <summary>
    /// These are parameter keys for device information, not the device values. UIID_NAME,
    /// UDID_NAME, IDFV_NAME and UUID_NAME differ by a letter or two, so picking the wrong constant
    /// sends a different key without any compile error.
    /// </summary>
    public const string UDID_NAME = "udid";
    public const string IDFV_NAME = "idfv";
    public const string UUID_NAME = "uuid";
    public const string MAC_ADDRESS = "mac_address";
    public const string DEVICE_MODEL = "device_model";
    public const string PLATFORM_ID_NAME = "platform_id";
    public const string SUB_PLATFORM_ID_NAME = "sub_platform_id";
    /// <summary>
    /// REGIST_DATE and the two constants below drop the _NAME suffix that the keys above use, yet
    /// they are declared the same way as literal parameter names.
    /// </summary>
    public const string REGIST_DATE = "regist_date";
	/// <summary>
	/// device_token is a parameter key. The similarly named API_USER_DEVICE_TOKEN holds
	/// "user_device_token", a value with the user_ prefix of the action names, so the two are not
	/// interchangeable.
	/// </summary>
	public const string DEVICE_TOKEN = "device_token";
	
	//	レシート
	public const string DEBUG_DATA = "debug_data";
	/// <summary>
	/// The constant name is spelled RECIEPT, while its literal is receipt_data. Callers refer to
	/// the name and only the literal appears in the string, so renaming the constant changes no
	/// data.
	/// </summary>
	public const string RECIEPT_DATA = "receipt_data";

	//===============================
	//	パラメータ・使用名
	//===============================
	public const string API_USER_ID = "user_id";
	//	暫定：ユーザー名
	public const string API_USER_NAME = "name";
	//	特殊処理があったかどうか
	public const string API_USE_TYPE_ID = "use_type_id";
	//	対象となるチュートリアルのID
	public const string API_TUTORIAL_ID = "tutorial_id";
	//	使用キャラクター
	public const string API_CHARA_ID = "chara_id";
	//	ムービー使用フラグ
	public const string API_MOVIE_FLAG = "movie_flag";
	//	対象章
	public const string API_CHAPTER_ID = "chapter_id";
	//	制限モード
	public const string API_MODE_ID = "mode_id";
	//	報酬ギフト番号
	public const string API_GIFT_IDS = "gift_ids";
	//	シリアルキー
	public const string SERIAL_CODE = "serial_code";
	/// <summary>
	/// Unlike SERIAL_CODE and SERIAL_ID around it, this value has the user_ prefix shape of the
	/// action names earlier in the class. Its constant name also lacks the API_ prefix.
	/// </summary>
	public const string USER_SERIAL_ENTRY ="user_serial_entry";
	public const string SERIAL_ID = "serial_id";
	//	フェイスチャットID
	public const string API_FACECHAT_ID = "facechat_id";
	//	ストーリーID
	public const string API_STORY_ID = "story_id";
	
	
	//	メインクエスト開始用情報	
	public const string API_QUEST_ID = "quest_id";
	//	メインクエスト終了用情報
	public const string API_RESULT_DATA = "result_data";

	//	ユーザーアリーナID
	public const string API_ARENA_BATTLE_ID = "battle_id";
	//	バトルステータス
	public const string API_ARENA_BATTLE_STATUS = "battle_status";
	
	//	バトル結果情報	
	public const string API_BATTLE_RESULT_DATA = "battle_result_data";
	
	
	//	使用するアイテムのID
	public const string API_ITEM_ID = "item_id";
	//	オーバーライドフラグ
	public const string API_ORVERRIDE_FLAG = "orverride_flag";
	//	掲示板ID
	public const string API_BOARD_ID = "board_id";
	//	友達の掲示板
	public const string API_USER_BOARD_ID = "user_board_id";
	//	ガチャID
	public const string API_GACHA_ID = "gacha_id";
	//	商品ID
	public const string API_SHOP_ID = "shop_id";
	//	購入個数
	public const string API_BUY_COUNT = "buy_count";

	//	フォローするユーザーID
	public const string API_FOLLOW_USER_ID = "follow_user_id";
	
	
	//	承認・拒否の値
	public const string API_UPDATE_TYPE_ID = "update_type_id";

	//	検索ユーザー名
	public const string API_SEARCH_USER_NAME = "user_name";

	//	メインクエスト番号
	public const string API_MAINQUEST_QUEST = "Quest  ";
	/// <summary>
	/// This literal and API_MAINQUEST_QUEST above both start with a capital letter and end in two
	/// spaces. The spaces are part of the string, so exact comparisons and concatenations include
	/// them.
	/// </summary>
	public const string API_MAINQUEST_CHAPTER = "Chapter  ";
	/// <summary>
	/// mail and password are only key names; the class stores no mail or password values.
	/// </summary>
	public const string API_MAINQUEST_MAIL = "mail";
	public const string API_MAINQUEST_PASSWORD = "password";

	//	アイテムの使用個数
	public const string API_SELL_COUNT = "sell_count";


	//	対象となるユニットのユニークID
	public const string API_UNIT_ID = "unit_id";
	//	対象となる武器の育成用データ
	public const string API_GROW_ID = "grow_id";
	//	レベルアップの方法
	public const string API_LVUP_TYPE_ID = "lvup_type_id";
	//	デッキ番号
	public const string API_DECK_ID = "deck_id";
	//	左側ユニットのユニークID
	public const string API_DECK_LEFT_UNIT_ID = "left_unit_id";
	//	中央ユニットのユニークID
	public const string API_DECK_CENTER_UNIT_ID = "center_unit_id";
	//	右側ユニットのユニークID
	public const string API_DECK_RIGHT_UNIT_ID = "right_unit_id";
	//	使用形態を記録する
	public const string API_STYLE_TYPE_ID = "style_type_id";

	//	一括セット処理する 設定情報のリスト(ユニークID:着脱フラグ:着脱場所)
	public const string API_ACCESSORY_SET_LIST = "set_list";
	//	対象となったアクセサリーID
	public const string API_ACCESSORY_IDS = "user_accessory_ids";
	//	対象となったアクセサリーIDリスト
	public const string API_ACCESSORY_FAVORITE_LIST = "favorite_accessory_ids";
	//	除外ボタンを含んだお気に入りアクセサリーリスト
	public const string API_ACCESSORY_IGNORE_LIST = "ignore_accessory_ids";

	//	対象となるフレンドのユーザーID
	public const string API_FRIEND_USER_ID = "friend_user_id";

	//	通常ダンジョン時に使用
	public const string API_QUEST_DUNGEON_START = "user_quest_start";
	/// <summary>
	/// Event variants insert event_ after user_, so user_quest_start becomes
	/// user_event_quest_start. API_EVENT_STORY_BOARD and API_EVENT_QUEST_DUNGEON_END follow the
	/// same pattern.
	/// </summary>
	public const string API_EVENT_QUEST_DUNGEON_START = "user_event_quest_start";

	//	通常ストーリー読み込み用 (未フィルターチップ入手を行うため、型を変えて取得)
	public const string API_EVENT_STORY_ID = "event_story_id";
	//	オートリカバー処理で必要な情報
	public const string API_QUEST_DUNGEON_END = "user_quest_end";
	/// <summary>
	/// Pairs with the start name above. Together with API_QUEST_DUNGEON_START and
	/// API_QUEST_DUNGEON_END, it gives four quest names: a start and an end for both normal and
	/// event quests.
	/// </summary>
	public const string API_EVENT_QUEST_DUNGEON_END = "user_event_quest_end";
	

	



	//	イベントクエスト受注戦場かどうか
	public const string API_EVENT_QUEST_FLAG = "event_quest_flag";

	/// <summary>
	/// The literal reads game_orver_flag, with the same orver spelling as API_ORVERRIDE_FLAG. A key
	/// is matched character by character, so keep the literal exactly as written.
	/// </summary>
	public const string API_GAME_OVER_FLAG = "game_orver_flag";
	

	//	使用アウラ
	public const string API_USER_AURA_ID = "user_aura_id";
	//	1~4枚で配列を保持している
	public const string API_AURA_LOAD_ID = "aura_load_id";
	//	装備している武器
	public const string API_WEAPON_ID = "weapon_id";
	//	武器レベル
	public const string API_WEAPON_LV = "weapon_lv";


	//	素材ID
	public const string API_MATERIAL_ID = "material_id";
	//	売却素材リスト
	public const string API_MATERIAL_IDS = "material_ids";

	//	シーン名
	public const string API_SCENE_NAME_ID = "scene_name";
	//	使用したスキルID
	public const string API_SKILL_ID = "skill_id";
	//	撮影画像ID
	public const string API_IMAGE_TYPE_ID = "image_type_id";
	//	モンスターID
	public const string API_MONSTER_ID = "monster_id";
	//	レイドID
	public const string API_RAID_ID = "raid_id";

	
	//	バトルタイプ（１：レイド　２：メインクエスト　３：バーサス・アリーナ）
	public const string API_BATTLE_TYPE_ID = "battle_type_id";
	//	バトルID
	public const string API_BATTLE_ID = "battle_id";
	//	ターン数
	public const string API_TURN_ID = "turn_id";

	//	コメント
	public const string API_COMMENT = "comment";
}

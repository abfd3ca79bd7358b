/// <summary>
/// スキル対象タイプ（target_type_id の文字列）
/// </summary>
public static class BATTLE_TARGET_TYPE
{
	public const string ALLIANCE		= "1";	// 味方
	public const string AGAINST			= "2";	// 敵
	public const string HERO			= "3";	// 主人公
	public const string UNIT			= "4";	// ユニット
	public const string UNIT_LEADER		= "5";	// リーダー
	public const string POSSESSION_UNIT	= "6";	// 憑依ユニット
	public const string FRIEND			= "7";	// フレンド
	public const string DECK_UNIT		= "8";	// デッキユニット
}

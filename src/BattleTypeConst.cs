/// <summary>
/// バトルで使う区分
/// </summary>
public static class BattleTypeConst
{
	/// <summary>
	/// 攻撃時のユニットボイス番号
	/// </summary>
	public enum unit_atack_division_id
	{
		NORMAL		= 2,	// 通常攻撃
		CRITICAL	= 3,	// クリティカル
		EATH		= 8,	// やられた
	}

	/// <summary>
	/// file_id の先頭文字（ファイル種別）
	/// </summary>
	public enum UNIT_BTL_FILE_TYPE
	{
		MONSTER = 2,
	}
}

/// <summary>
/// バトルで使う文字列区分（数値を文字列にして比較する）
/// </summary>
public static class BattleTypeConstStrings
{
	/// <summary>
	/// 効果計算種別ID（param_cl_id）
	/// </summary>
	public enum EFFECT_PARAMETER_INCLEMENT_TYPE
	{
		ADD		= 1,	// 固定値加算
		PERCENT	= 2,	// ％加算
	}
}

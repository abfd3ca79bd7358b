/// <summary>
/// オーラ種別（aura_type_id の文字列）
/// </summary>
public static class AURA_TYPE
{
	public const string ADD		= "1";	// 即時発動
	public const string DIVIDE	= "2";	// 追撃
}

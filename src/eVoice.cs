/// <summary>
/// 状態異常時のユニットボイス番号
/// </summary>
public enum eVoice
{
	eVoice_guard		= 4,	// 防御
	eVoice_confusion	= 7,	// 混乱・麻痺
	eVoice_death		= 8,	// やられた
}

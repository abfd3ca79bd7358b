/// <summary>
/// コンテンツのファイルタイプID
/// </summary>
public enum eKindOfContents
{
	BATTLE_BACKGROUND = 322,	// 戦闘背景
}

/// <summary>
/// コンテンツのファイルタイプID（ダウンロード区分）
/// </summary>
public enum EnumContentsIndex
{
	MainQuestDownload = 321,	// メインクエストで使う演出ムービー（.usm）
}

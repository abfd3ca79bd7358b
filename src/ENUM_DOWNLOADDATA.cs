/// <summary>
/// ダウンロードした画像のファイルタイプID
/// </summary>
public enum ENUM_DOWNLOADDATA
{
	CHARACTER = 371,	// ユニットのアイコン
}

/// <summary>
/// 共通定義。
/// </summary>
public class CommonDefine
{
	// contents_download の use_type
	public enum API_USE_TYPE
	{
		FOR_TUTORIAL = 3,	// チュートリアル後の追加素材取得
	}
}

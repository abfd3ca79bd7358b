/// <summary>
/// 基本設定。
/// </summary>
public class BasicSetting
{
	// サブプラットフォーム（ApiData._subPlatformId の値）
	public enum SubPlatform
	{
		TORVATRA = 6,
	}
}

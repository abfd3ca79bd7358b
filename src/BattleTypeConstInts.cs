/// <summary>
/// バトルで使う数値区分
/// </summary>
public static class BattleTypeConstInts
{
	/// <summary>
	/// 主人公の性別（chara_id）
	/// </summary>
	public enum HERO_GENDER
	{
		MALE = 1,
	}
}

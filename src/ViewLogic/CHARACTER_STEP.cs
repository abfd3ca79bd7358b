namespace ViewLogic
{
	/// <summary>
	/// 武器変更ビューを開くときのページ（主人公は先頭）
	/// </summary>
	public enum CHARACTER_STEP
	{
		HERO_SELF = 0,
	}
}

/// <summary>
/// ショップの支払い種別（ShopPanelView.Init の materialId）。
/// </summary>
public enum ShopType
{
	OrbFree = 1,	// オーブ（アイコンはオーブ）
}

/// <summary>
/// ショップリストのパネル（ShopPanelView）の表示寸法。
/// </summary>
public class ShopProperty
{
	// ラベルの位置
	public enum LocalPos
	{
		MaterialName = 10,					// 素材名が無い時のパネルのY
		ShopPricePosX = 0,
		ShopPricePosY = -38,
		ShopPricePosZ = 0,
		/// <summary>
		/// Equals ShopPricePosY, so the price stays at -38 whether or not a material exists.
		/// </summary>
		ShopPricePosYMaterialExists = -38,	// 素材がある時の価格のY
		/// <summary>
		/// On paid panels the material name (-26) sits below the price (-8).
		/// </summary>
		ShopMaterialNamePosYPayExists = -26,	// 課金パネルの素材名（元値）のY
		ShopPricePosYPayExists = -8,		// 課金パネルの価格のY
	}

	// ラベルの高さと幅
	public enum Height_Width
	{
		ShopDetailPrice = 16,
		ShopDetailPriceRab = 12,			// DMMポイント表記
		ShopMaterialName = 28,
		ShopMaterialNamePay = 14,
		/// <summary>
		/// Chosen against MaxLetter.ShopMaterialName: names under 8 letters get 64, longer names
		/// get 80.
		/// </summary>
		ShopMaterialNameShort = 64,
		ShopMaterialNameLong = 80,
		ShopPriceDefault = 72,
	}

	// この文字数未満の素材名は短い枠にする
	public enum MaxLetter
	{
		ShopMaterialName = 8,
	}

	public enum MaxLineCount
	{
		ShopMaterialName = 2,
	}
}

/// <summary>
/// ショップの並び種別（shop_list の sort_type_id、ShopView.Init のタブ）。
/// Orb 以上 Item 未満はオーブで買う品、Item 以上 ItemEx 未満はアイテム（素材）と交換する品。
/// </summary>
public enum ShopSortType
{
	Orb = 10,			// オーブで購入（アイテムタブ）
	Item = 20,			// アイテムと交換（交換タブ）
	GoodsOther = 23,	// 交換：イベント
	ItemEx = 30,		// 交換の範囲の終わり
}

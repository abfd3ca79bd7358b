/// <summary>
/// ショップ詳細の購入数の状態（購入数 0 は購入不可、1 から購入可）。
/// </summary>
public enum ShopBuyState
{
	Disable = 0,
	Enable = 1,
}

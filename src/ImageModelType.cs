/// <summary>
/// テクスチャ読み込み時の表示モデル（UnitTextueMaterial の depth）
/// </summary>
public enum ImageModelType
{
	UnitButton,
}

/// <summary>
/// ユニットのモーション・画像の種類。名前（ToString）がファイル検索の置換文字列になる。
/// RaidPanelImage はファイルタイプID（373）としても使われる
/// </summary>
public enum UnitMotionType
{
	Wait,
	Attack,
	Damage,
	Run,
	CutIn,
	RaidAttackOne,
	RaidAttackAll,
	RaidAttackEffectOne,
	RaidAttackEffectAll,
	RaidEnd,
	RaidTargetPanel,
	RaidRankingImage,
	RaidSummonImage,
	/// <summary>
	/// Set to 373 explicitly, while the members above take 0 to 12, so reordering them changes
	/// their values but not this one.
	/// </summary>
	RaidPanelImage = 373,
}

/// <summary>
/// オーブを使う確認ポップアップの種類（NguiPopupHelper.UseOrbPopupGeneralPurpose）。
/// </summary>
public enum UseOrbType
{
	Item,			// アイテム購入
	QuestContinue,	// コンテニュー
	SkillLvUp,		// レベルアップ
	Expedition,		// 遠征の即時帰還
}

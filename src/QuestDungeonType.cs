/// <summary>
/// クエストダンジョンで使う区分と演出の配置値
/// </summary>
public static class QuestDungeonType
{
	/// <summary>
	/// 選択肢（メインエフェクト）の間隔。3つなら -SPACE, 0, +SPACE に並ぶ
	/// </summary>
	public const float MAIN_EFFECT_SPACE = 1.6f;

	/// <summary>
	/// 選択肢（メインエフェクト）の表示倍率
	/// </summary>
	public const float MAIN_EFFECT_SIZE = 1.5f;

	/// <summary>
	/// 選択肢のレアリティ（burst_rarity）
	/// </summary>
	public enum QUEST_RARITY
	{
		RARITY_1 = 1,	// 小
		RARITY_2 = 2,	// 中
		RARITY_3 = 3,	// 大
	}

	/// <summary>
	/// 選択肢の報酬種別（burst_type_id）
	/// </summary>
	public enum QUEST_ACTION_TYPE
	{
		RECOVERY = 1,	// 回復
		PATRON = 2,		// ゴールド
		PRESENT = 3,	// アイテム
	}
}

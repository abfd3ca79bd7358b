/// <summary>
/// ダンジョン中に再生するストーリーの種別（BattleStoryManager._facechatTypeId の値）
/// </summary>
public enum STORY_TYPE
{
	STORY_TYPE_START = 1,		// クエスト開始時
	STORY_TYPE_BOSS_BATTLE = 2,	// ボス戦前
}

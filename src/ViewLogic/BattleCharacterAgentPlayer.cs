namespace ViewLogic
{
	/// <summary>
	/// オートバトル（アリーナ）の味方キャラクター。行動は TimeCountForAutoBattle / ThinkAction で自動で決まる
	/// </summary>
	public class BattleCharacterAgentPlayer : BattleCharacterPlayer
	{
	}
}

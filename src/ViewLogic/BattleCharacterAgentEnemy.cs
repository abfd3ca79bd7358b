namespace ViewLogic
{
	/// <summary>
	/// オートバトル（アリーナ）の相手キャラクター。行動は TimeCountForAutoBattle / ThinkAction で自動で決まる
	/// </summary>
	public class BattleCharacterAgentEnemy : BattleCharacterEnemy
	{
	}
}

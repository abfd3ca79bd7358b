/*
 * Lists the screens that can open a character detail; the values run from 0 in declared order.
 */
namespace ViewLogic
{
	/// <summary>
	/// キャラクター詳細の呼び出し元
	/// </summary>
	public enum CharacterDetailType
	{
		CALL_FROM_FRIEND_SCENE,
		CALL_FROM_MAINQUEST_SCENE_DECK,
		CALL_FROM_MAINQUEST_SCENE_FRIEND,
		CALL_FROM_DISS_EXTEDITION_SCENE,
		CALL_FROM_USER_STATUS_SCENE,
		CALL_FROM_STRENGTHENING_SCENE,
	}
}

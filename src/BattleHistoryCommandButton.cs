/*
 * Forwards a tap to the command manager's history command, playing no sound.
 */
using UnityEngine;
using ButtonManager;
using ViewLogic;

public class BattleHistoryCommandButton : MonoBehaviour {

	void OnClick () {
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.HistoryCommand();
	}
}

/*
 * Cancels the current battle selection step by sequence state: during command selection it cancels
 * the command, during target selection the target, and it plays a sound cue in every case.
 */
using UnityEngine;
using ButtonManager;
using ViewLogic;

public class BattleGenericCancelButton : MonoBehaviour {

	void OnClick () {

		if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT) {
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.CancelCommand();
		}
		if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT) {
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.CancelTarget();
		}
		CriSoundManager.sePlayCue(9106);
	}
}

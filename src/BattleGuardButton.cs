/*
 * Hides every enemy's target marker, plays a sound cue, then confirms guard selection on the
 * command manager.
 */
using ViewLogic;
using UnityEngine;
using ButtonManager;

public class BattleGuardButton : MonoBehaviour {
	
	void OnClick () {
		foreach (BattleCharacterBase enemy in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList) {
			enemy._TargetObject.SetActive(false);
		}
		CriSoundManager.sePlayCue(9105);
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ConfirmSelectGuard();
	}
}

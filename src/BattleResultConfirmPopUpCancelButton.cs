/*
 * Cancel on the aura confirmation popup: plays a cue and closes the popup through its manager.
 */
using UnityEngine;
using ViewLogic;

public class BattleResultConfirmPopUpCancelButton : MonoBehaviour {

	void OnClick() {
		CriSoundManager.sePlayCue(9106);
		SingletonMonoBehaviourFast<BattleResultAuraConfirmPopUpManager>.Instance.Close();
	}
}

/*
 * Plays a sound cue, then has the command manager decide the guard command.
 */
using UnityEngine;
using ButtonManager;
using ViewLogic;

public class BattleGuardOKButton : MonoBehaviour {
	
	void OnClick () {
		CriSoundManager.sePlayCue(9101);
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DesideGuardCommand();
	}
}

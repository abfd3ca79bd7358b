/*
 * On click, sets the attack command on the battle command manager singleton and plays a sound cue.
 */
using UnityEngine;
using ViewLogic;

public class BattleAttackButton : MonoBehaviour {
	
	void OnClick() {
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SetAttackCommand();
		CriSoundManager.sePlayCue(9105);
	}
}

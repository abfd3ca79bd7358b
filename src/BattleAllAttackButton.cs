/*
 * On click, issues the all-attack battle command through the command manager singleton and plays a
 * sound cue.
 */
using UnityEngine;
using ViewLogic;

public class BattleAllAttackButton : MonoBehaviour {
	
	void OnClick() {
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.AllAttackCommand();
		CriSoundManager.sePlayCue(9101);
	}
}

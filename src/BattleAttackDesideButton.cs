/*
 * On click, confirms the chosen attack through DesideAttackCommand on the battle command manager
 * and plays a sound cue.
 */
using UnityEngine;
using ViewLogic;

public class BattleAttackDesideButton : MonoBehaviour {
	
	void OnClick() {
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DesideAttackCommand();
		CriSoundManager.sePlayCue(9101);
	}
}

/*
 * Confirms the skill selection on the command manager, then plays a sound cue.
 */
using ButtonManager;
using UnityEngine;
using ViewLogic;

public class BattleSelectSkillOKButton : MonoBehaviour {
	
	void OnClick () {
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SelectSkillOK();
		CriSoundManager.sePlayCue(9101);
	}
}

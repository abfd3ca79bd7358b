/*
 * Has the command manager decide the sub-skill command, then plays a sound cue.
 */
using ViewLogic;
using UnityEngine;
using ButtonManager;

public class BattleSubSkillDesideButton : MonoBehaviour {
	
	void OnClick () {
		
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DesideSubSkillCommand();

		CriSoundManager.sePlayCue(9101);
	}
}

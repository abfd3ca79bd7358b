/*
 * Sets the sub-skill command on the command manager, then plays a sound cue.
 */
using ViewLogic;
using UnityEngine;
using ButtonManager;

public class BattleSubSkillButton : MonoBehaviour {
	
	void OnClick () {
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SetSubSkillCommand();
		CriSoundManager.sePlayCue(9105);
	}
}

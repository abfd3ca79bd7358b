/*
 * Sets the skill command on the command manager, then plays a sound cue.
 */
using ViewLogic;
using UnityEngine;
using ButtonManager;

public class BattleSkillButton : MonoBehaviour {
	
	void OnClick () {
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SetSkillCommand();
		CriSoundManager.sePlayCue(9105);
	}
}

/*
 * Asks the command manager to select a skill, then plays a sound cue.
 */
using ViewLogic;
using UnityEngine;
using ButtonManager;

public class BattleSelectSkillButton : MonoBehaviour {
	
	void OnClick () {
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SelectSkill();
		CriSoundManager.sePlayCue(9105);
	}
}

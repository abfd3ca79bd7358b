/*
 * Has the command manager decide the skill command; unlike its neighbours, it plays no sound.
 */
using ViewLogic;
using UnityEngine;
using ButtonManager;

public class BattleSkillDesideButton : MonoBehaviour {
	
	void OnClick () {
		
		SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.GetComponent<BattleCharacterCommandManager>().DesideSkillCommand();
	}
}

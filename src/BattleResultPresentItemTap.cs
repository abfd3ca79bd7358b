/*
 * Routes a reward tap by loaded scene: in the battle scene it reactivates the result view before
 * confirming item receipt, and in the storyboard scene it calls the scenario's first-reward
 * handler.
 */
using UnityEngine;
using ButtonManager;
using ViewLogic;

public class BattleResultPresentItemTap : MonoBehaviour {

	void OnClick () {
		if(Application.loadedLevelName == "04_Battle") {
			SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleResultAllView().gameObject.SetActive(true);
			SingletonMonoBehaviourFast<BattleResultAllView>.Instance.ItemGetOKButton();
		}

		if(Application.loadedLevelName == "02_StoryBoard") {
			SingletonMonoBehaviourFast<ScenarioManager>.Instance.OnFirstRewardButton();
		}
	}
}

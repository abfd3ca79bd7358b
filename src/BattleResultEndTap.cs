/*
 * Closes the battle result view on tap, but only once the view allows ending, is not already
 * closing and has no wait time left; closing marks it closed and plays its close animation at
 * normal speed.
 */
using UnityEngine;
using ButtonManager;
using ViewLogic;

public class BattleResultEndTap : MonoBehaviour {

	void OnClick () {

		if(SingletonMonoBehaviourFast<BattleResultAllView>.Instance._resultAllEndOK  && SingletonMonoBehaviourFast<BattleResultAllView>.Instance._ObjectClose == false &&  SingletonMonoBehaviourFast<BattleResultAllView>.Instance._waitTime <= 0.0f) {
			bool all = true;
			foreach (GameObject exp in SingletonMonoBehaviourFast<BattleResultAllView>.Instance._characterResultExpList) {
				if(exp.GetComponent<BattleResultCharaExp>()._AnimationComplete == false) {
					all = false;
				}
			}
			// Setting _ObjectClose before the animation starts makes the outer check fail on any
			// later tap, so a second tap cannot restart the close.
			if(SingletonMonoBehaviourFast<BattleResultAllView>.Instance._ObjectClose == false) {
				SingletonMonoBehaviourFast<BattleResultAllView>.Instance._ObjectClose = true;
				SingletonMonoBehaviourFast<BattleResultAllView>.Instance.GetComponent<Animator>().speed = 1.0f;
				SingletonMonoBehaviourFast<BattleResultAllView>.Instance.gameObject.GetComponent<Animator>().Play("BattleResultAllViewCloseAnimation");
			}
		}
	}
}

/*
 * Cancel on the lost-connection dialog: plays a cue, hides the disconnect dialog, records RETIRE
 * as the battle finish ID, then activates the forward black-out background and plays its black-out
 * animation.
 */
using UnityEngine;
using ViewLogic;

public class BattleConnectCancelButton: MonoBehaviour {
	
	void OnClick() {
		//とりあえずキャンセルボタンのSE再生
		CriSoundManager.sePlayCue(9106);
		SingletonMonoBehaviourFast<BattleView>.Instance.GetDisConnectDialog().SetActive(false);
		SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.RETIRE;
		SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
		SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
	}
}

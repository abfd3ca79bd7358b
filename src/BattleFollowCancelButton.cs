/*
 * Declining to follow at battle end: plays a cue, activates the forward black-out background,
 * records QUEST_CLEAR as the finish ID, and plays the black-out animation. If the result view
 * holds a friend character, that character's HP is set to 0.
 */
using UnityEngine;
using ViewLogic;

public class BattleFollowCancelButton : MonoBehaviour {
	
	void OnClick() {
		CriSoundManager.sePlayCue(9106);
		//フォロー表示をキャンセルした時のバトルシーン終了処理
		SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
		SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.QUEST_CLEAR;
		SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
	
		if(SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara != null){
			SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.GetComponent<BattleCharacterBase>()._battleParameter._hp = 0;
		}
	}
}

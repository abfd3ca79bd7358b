/*
 * Declining to continue plays a cue and writes RETIRE into the battle view's finish ID before
 * calling BattleFinishLoadScene on that view.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager {
	public class BattleContinueCancelButton: MonoBehaviour {
	
		void OnClick() {
			Debug.Log("BattleContinueCancelButton");
			CriSoundManager.sePlayCue(9101);
			SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.RETIRE;
			SingletonMonoBehaviourFast<BattleView>.Instance.BattleFinishLoadScene();
		}
	}
}

/*
 * Opens a confirmation popup on retire, worded for a raid or a normal quest, and raises a
 * tap-blocking panel while it is up. The popup is given this object and the names of its two
 * handlers: deciding marks the battle finish as a retire and starts the forward blackout
 * animation, while cancelling lowers the panel again.
 */
using UnityEngine;
using ViewLogic;
using Extention;

namespace ButtonManager{
	public class BattleRetireButton : MonoBehaviour {

		void OnClick() {
			CriSoundManager.sePlayCue(9105);
			string middleMessage = string.Empty;
			string overlap = string.Empty;

			// Raid retires say the earned score still counts and use the mesh popup layout; other
			// retires warn that quest gains are lost.
			if(BattleView._fromRaid) {
				middleMessage = "リタイアしますか？\n獲得したスコアは\n反映されます";
				overlap = "2_PopUp2ChoiceMesh";
			} else {
				middleMessage = "リタイヤしますか？\nクエストで取得したものを失います";
				overlap = "2_PopUp2Choice";
			}

			Helper.NguiPopupHelper common = new Helper.NguiPopupHelper();
			common.CommonPopUpHelper("確認",middleMessage, base.gameObject, base.gameObject, "RetireDeside", "RetireCancel", overlap, "O K", "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

			// The null check lets the button run where no character manager exists; the cancel
			// handler mirrors it.
			if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance != null){
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetTapDisableCollisionPanel().SetActive(true);
			}
		}

		void RetireDeside(){
			CriSoundManager.sePlayCue(9101);
			SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.RETIRE;
			SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
			SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
		}

		void RetireCancel(){
			CriSoundManager.sePlayCue(9106);
			if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance != null){
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetTapDisableCollisionPanel().SetActive(false);
			}
		}
	}
}

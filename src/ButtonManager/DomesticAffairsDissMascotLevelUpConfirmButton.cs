/*
 * Opens the mascot level-up confirm window in two stages. A click initialises the confirm view
 * with _growList, starts the mascot close animation and raises _WindowCloseCreateNewWindow on
 * DomesticAffairsDissMascotView. A later Update swaps the windows once that view's
 * _WindowCloseAnimation is true, which this class clears but never sets itself.
 */
using UnityEngine;
using Api;
using ViewLogic;

namespace ButtonManager
{
	public class DomesticAffairsDissMascotLevelUpConfirmButton : MonoBehaviour {
		public DomesticAffairsEntity.GrowList _growList;


		private void OnClick()
		{

			// Clicks are ignored while the confirm window is already active, so repeated taps
			// during the handoff do not re-init it or replay the close animation.
			if(false == SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascotConfirm().gameObject.activeSelf){
				CriSoundManager.sePlayCue(9105);
				
				
				//ディズマスコットレベル強化処理
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascotConfirm().gameObject.GetComponent<DomesticAffairsDissMascotConfirmView>().Init(_growList);
				
				


				//ディズマスコット閉じる
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot().GetComponent<Animator>().Play("DissMascotClose");
				
				//閉じるアニメーション終わったらコンファームUIを表示するためにフラグたてる
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot().GetComponent<DomesticAffairsDissMascotView>()._WindowCloseCreateNewWindow = true;
			}
		}

		void Update()
		{
			// Polled every frame. Clearing the flag before doing anything else makes the swap run
			// once per close.
			if(SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot().GetComponent<DomesticAffairsDissMascotView>()._WindowCloseAnimation){

				//親ビューの閉じるアニメーションが終わったらコンファームを開かせるフラグ解除
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot().GetComponent<DomesticAffairsDissMascotView>()._WindowCloseAnimation = false;
				
				//コンファーム開く
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascotConfirm().gameObject.SetActive(true);
				// The confirm object is activated before Play because an Animator on an inactive
				// GameObject does not play. The mascot window is deactivated only after its
				// successor is open.
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascotConfirm().GetComponent<Animator>().Play("DissMascotConfirmOpen");
				//ディズマスコット閉じる(非アクティブ化)
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot().gameObject.SetActive(false);
			}
		}
	}
}

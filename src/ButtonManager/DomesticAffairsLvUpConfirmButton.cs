/*
 * Opens the style strength level-up confirm window after the style strength view closes. OnClick
 * plays the close animation and sets _WindowCloseCreateNewWindow first, then initialises
 * DomesticAffairsStyleStrengthConfirmView with _growList. Update waits for _WindowCloseAnimation
 * on DomesticAffairsStyleStrengthView, clears it, activates and animates the confirm window, and
 * deactivates the style strength view.
 */
using UnityEngine;
using Api;
using ViewLogic;

namespace ButtonManager
{
	public class DomesticAffairsLvUpConfirmButton : MonoBehaviour
	{
		public DomesticAffairsEntity.GrowList _growList;

		private void OnClick()
		{
			
			// While the confirm window is active, clicks are ignored, so the close animation and
			// Init are not repeated.
			if(false == SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetStyleLvConfirm().gameObject.activeSelf){
				CriSoundManager.sePlayCue(9105);

				//コンファーム側の処理
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp().GetComponent<Animator>().Play("StyleStrengthViewAnimationClose");
				// Setting this flag is what leads to _WindowCloseAnimation being checked in
				// Update. The confirm view's Init runs in the same click, before that frame ends.
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp().GetComponent<DomesticAffairsStyleStrengthView>()._WindowCloseCreateNewWindow = true;
				

				//これでコンファーム側の話はおしまい
				
				//祭壇パネルの処理
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleLvConfirm().gameObject.GetComponent<ViewLogic.DomesticAffairsStyleStrengthConfirmView>().Init(_growList);
				

			}
		}	
		
		void Update()
		{
			// Read every frame. The flag is cleared first so the confirm window opens only once
			// per close.
			if(SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp().GetComponent<DomesticAffairsStyleStrengthView>()._WindowCloseAnimation){
				//親ビューの閉じるアニメーションが終わったらコンファームを開かせるフラグ解除
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp().GetComponent<ViewLogic.DomesticAffairsStyleStrengthView>()._WindowCloseAnimation = false;

				//コンファーム開く
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetStyleLvConfirm().gameObject.SetActive(true);
				// The open animation is started after activation, and the parent view is hidden
				// afterwards.
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetStyleLvConfirm().GetComponent<Animator>().Play("StyleStrengthLvUpOpenAnimation");
				//スタイル強化閉じる(非アクティブ化)

				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp().gameObject.SetActive(false);
			}
		}
	}
}

/*
 * Opens the intelligence book level-up confirm window after the book view closes. OnClick
 * initialises DomesticAffairsIntelligenceBookConfirmView with _growList, plays
 * "IntelligenceBookClose" and sets _WindowCloseCreateNewWindow on the book view. Update then
 * watches that view's _WindowCloseAnimation flag: when it is true, Update clears it, shows and
 * animates the confirm window, and deactivates the book. This class never sets that flag to true.
 */
using UnityEngine;
using Api;
using ViewLogic;

namespace ButtonManager
{
	public class DomesticAffairsIntelligenceBookLevelUpConfirmButton : MonoBehaviour
	{
		public DomesticAffairsEntity.GrowList _growList;

		private void OnClick()
		{
			// The guard depends on the confirm window's active state. While it is showing, clicks
			// do nothing, so Init and the close animation run once per opening.
			if(false == SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBookConfirm().gameObject.activeSelf){
				CriSoundManager.sePlayCue(9105);

				//インテリジェンスブックレベル強化処理
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBookConfirm().gameObject.GetComponent<DomesticAffairsIntelligenceBookConfirmView>().Init(_growList);


				//インテリジェンスブック閉じる
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().GetComponent<Animator>().Play("IntelligenceBookClose");
				//閉じるアニメーション終わったらコンファームUIを表示するためにフラグたてる
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().GetComponent<DomesticAffairsIntelligenceBookView>()._WindowCloseCreateNewWindow = true;
			}

		}

		void Update()
		{
			// Checked every frame. Resetting the flag before the swap prevents the confirm window
			// from being re-activated and its open animation replayed on the next frame.
			if(SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().GetComponent<DomesticAffairsIntelligenceBookView>()._WindowCloseAnimation){
				//親ビューの閉じるアニメーションが終わったらコンファームを開かせるフラグ解除
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().GetComponent<DomesticAffairsIntelligenceBookView>()._WindowCloseAnimation = false;

				//コンファーム開く
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBookConfirm().gameObject.SetActive(true);
				// Play is issued after SetActive(true), because the Animator of an inactive object
				// would not run.
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBookConfirm().GetComponent<Animator>().Play("IntelligenceBookConfirmOpen");
				//インテリジェンスブック閉じる(非アクティブ化)
				SingletonMonoBehaviourFast<ButtonManager.DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().gameObject.SetActive(false);
			}
		}
	}
}

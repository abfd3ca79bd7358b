/*
 * Moves from the expedition window to the expedition sortie window with the same close-then-open
 * handoff. OnClick feeds _growList into DomesticAffairsDissExpeditionView, starts the expedition
 * close animation, sets _WindowCloseCreateNewWindow on DomesticAffairsExpeditionView and locks the
 * rest of the scene with ThisSceneLayerHandler(true). Update finishes the swap when that view
 * reports _WindowCloseAnimation. The matching unlock, ThisSceneLayerHandler(false), is made by
 * DomesticAffairsQuestSendAPIButton after its request finishes.
 */
using UnityEngine;
using Api;
using ViewLogic;


namespace ButtonManager
{
	public class DomesticAffairsExpeditionPrepareButton : MonoBehaviour {
		public DomesticAffairsEntity.GrowList _growList;

		public void OnClick()
		{
			GameObject CallDissEx = SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissExpeditionPopUp();

			// Skipping the click while the sortie window is already active keeps a second tap from
			// restarting the sequence or taking the lock again.
			if(false == CallDissEx.activeSelf){
				CriSoundManager.sePlayCue(9105);

				//ディズ遠征処理
				CallDissEx.GetComponent<DomesticAffairsDissExpeditionView>().Init(_growList);



				//遠征コンテンツ閉じる
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetExpeditionPopUp().GetComponent<Animator>().Play("ExpeditionViewClose");

				//閉じるアニメーション終わったら遠征の出撃sプレイのウィンドウを表示するためにフラグたてる
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetExpeditionPopUp().GetComponent<DomesticAffairsExpeditionView>()._WindowCloseCreateNewWindow = true;

				//ディズ遠征Windowにも表示するためにデータ更新かける
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissExpeditionPopUp().gameObject.GetComponent<DomesticAffairsDissExpeditionView>().Init(_growList);

				//他のUIを操作させないようにPopUp以外の処理を
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.ThisSceneLayerHandler(true);


			}
		}

		void Update()
		{
			// Clearing the flag first limits the swap to one pass per close animation.
			if(SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetExpeditionPopUp().GetComponent<DomesticAffairsExpeditionView>()._WindowCloseAnimation){

				//親ビューの閉じるアニメーションが終わったら遠征開始UIを開かせるフラグ解除
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetExpeditionPopUp().GetComponent<DomesticAffairsExpeditionView>()._WindowCloseAnimation = false;

				//コンファーム開く
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissExpeditionPopUp().gameObject.SetActive(true);
				// The sortie window is activated before its open animation is played, and the
				// expedition window is hidden last.
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissExpeditionPopUp().GetComponent<Animator>().Play("DissExpeditionViewOpen");
				//遠征コンテンツ閉じる(非アクティブ化)
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetExpeditionPopUp().gameObject.SetActive(false);
			}
		}
	}
}

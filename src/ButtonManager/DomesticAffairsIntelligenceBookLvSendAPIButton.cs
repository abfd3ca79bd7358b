/*
 * Sends the level-up request for _GrowID and refreshes the intelligence book screens once it
 * completes. OnClick constructs DomesticAffairsLvApplication, and the coroutine polls its static
 * isHttpFin. For the whole wait, the UI camera is disabled and a loading prefab is shown.
 * Afterwards the book view is re-initialised, the confirm window is closed, the scene lock is
 * released, and the home view and common header are rebuilt from
 * DomesticAffairsViewManager.DomesticAffairsLocalData.
 */
using UnityEngine;
using System.Collections;
using Api;
using System.Collections.Generic;
using ViewLogic;

namespace ButtonManager
{
	public class DomesticAffairsIntelligenceBookLvSendAPIButton : MonoBehaviour {
		public string _GrowID;

		private void OnClick ()
		{
			// Only an exact empty string is rejected. A null _GrowID is not equal to string.Empty
			// and passes this check.
			if(this._GrowID == string.Empty){
				Debug.LogWarning("なげるGrowIDがわからない・・・");
				return;
			}
			CriSoundManager.sePlayCue(9101);


			//レベル強化API送る処理開始
			new DomesticAffairsLvApplication(this._GrowID);
			// The request object is not stored. Completion is read only through the static
			// DomesticAffairsLvApplication.isHttpFin.
			StartCoroutine(isHttpFin());

		}

		private IEnumerator isHttpFin()
		{

			// A missing UI camera is only logged. Execution continues to SetUICameraEnable either
			// way.
			if(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.GetUICamera() == null){
				Debug.LogError("コンポーネントがないですよ");
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(false);
			var loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0,-20,0);


			// Yielding a bool makes Unity resume the coroutine next frame, so completion is
			// checked once per frame. There is no timeout: input stays disabled until the call
			// reports finished.
			while(!DomesticAffairsLvApplication.isHttpFin())
			{
				yield return DomesticAffairsLvApplication.isHttpFin();
			}

			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			//最新画面にするための処理
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().GetComponent<DomesticAffairsIntelligenceBookView>().Init();	

			//インテリジェンスブックコンファーム閉じる
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetIntelligenceBookConfirm().GetComponent<Animator>().Play("IntelligenceBookConfirmClose");


			// Passes false, the opposite of the ThisSceneLayerHandler(true) call made by
			// DomesticAffairsExpeditionPrepareButton.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.ThisSceneLayerHandler(false);

			//apiで取ってきたデータをディズのフキダシに表示するため
			//まずはホーム画面の表示更新しないと
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetHomeObject().GetComponent<DomesticAffairsHomeView>().Init();
			
			//ホーム画面だけじゃやっぱりダメ
			SingletonMonoBehaviourFast<CommonHeader >.Instance.CreateHeader(DomesticAffairsViewManager.DomesticAffairsLocalData.user_info,DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);
		}
	}
}

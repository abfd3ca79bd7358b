/*
 * On click this sends the mascot level-up request, then waits for it in a coroutine. While it
 * waits, the UI camera is off and a loading prefab is shown. When DomesticAffairsLvApplication
 * reports that the request is finished, the camera comes back and the loader is told to destroy
 * itself. The mascot, home and header views are then rebuilt, the header from
 * DomesticAffairsViewManager's local data.
 */
using UnityEngine;
using System.Collections;
using Api;
using ViewLogic;

namespace ButtonManager
{
	/// <summary>
	/// ディズマスコットのレベルアップ送信ボタン。返事が来たらマスコット画面を更新してコンファームを閉じる
	/// </summary>
	public class DomesticAffairsDissMascotLvSendAPIButton : MonoBehaviour {
		public string _GrowID;

		private void OnClick ()
		{
			if(this._GrowID == string.Empty){
				Debug.LogWarning("なげるGrowIDがわからない・・・");
				return;
			}
			CriSoundManager.sePlayCue(9101);

			//レベル強化API送る処理開始
			new DomesticAffairsLvApplication(this._GrowID);
			// The created request object is not kept, so completion is polled through the static
			// DomesticAffairsLvApplication.isHttpFin.
			StartCoroutine(isHttpFin());
		}

		private IEnumerator isHttpFin()
		{
			// A missing camera is only logged, and the next line still calls SetUICameraEnable.
			if(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.GetUICamera() == null){
				Debug.LogError("コンポーネントがないですよ");
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(false);
			var loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0,-20,0);

			// Unity treats a yielded bool as a wait of one frame, so this checks once per frame
			// until the request is done.
			while(!DomesticAffairsLvApplication.isHttpFin())
			{
				yield return DomesticAffairsLvApplication.isHttpFin();
			}

			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			//最新画面にするための処理
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot().GetComponent<DomesticAffairsDissMascotView>().Init();

			//ディズマスコットコンファーム閉じる
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascotConfirm().GetComponent<Animator>().Play("DissMascotConfirmClose");

			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.ThisSceneLayerHandler(false);

			//ホーム画面とヘッダーの表示更新
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetHomeObject().GetComponent<DomesticAffairsHomeView>().Init();
			SingletonMonoBehaviourFast<CommonHeader >.Instance.CreateHeader(DomesticAffairsViewManager.DomesticAffairsLocalData.user_info,DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);
		}
	}
}

/*
 * Sends the jewelry box level-up request for _GrowID and waits for it in a coroutine. The wait
 * blocks UI input by disabling the UI camera and shows the ApiLoading prefab. When
 * DomesticAffairsLvApplication.isHttpFin reports done, the loading object is told to destroy
 * itself and the jewelry box close animation plays. The scene lock is then released and the home
 * view and common header are rebuilt from the local data.
 */
using UnityEngine;
using System.Collections;
using Api;
using System.Collections.Generic;
using ViewLogic;

namespace ButtonManager
{
	public class DomesticAffairsJewelryBoxLvSendAPIButton : MonoBehaviour {
		public string _GrowID;

		private void OnClick ()
		{
			// An empty _GrowID stops the click before any sound or request. A null value is not
			// caught by this comparison.
			if(this._GrowID == string.Empty){
				Debug.LogWarning("なげるGrowIDがわからない・・・");
				return;
			}
			CriSoundManager.sePlayCue(9101);


			//レベル強化API送る処理開始
			new DomesticAffairsLvApplication(this._GrowID);
			StartCoroutine(isHttpFin());

		}

		private IEnumerator isHttpFin()
		{

			// Only logs when the camera is missing. The next line still calls SetUICameraEnable.
			if(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.GetUICamera() == null){
				Debug.LogError("コンポーネントがないですよ");
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(false);
			var loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0,-20,0);

			// Each iteration yields one frame and re-reads the static completion flag. The loop
			// runs until the request reports finished, with no limit.
			while(!DomesticAffairsLvApplication.isHttpFin())
			{
				yield return DomesticAffairsLvApplication.isHttpFin();
			}

			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			// Loading removal comes before the close animation, so the jewelry box closes with the
			// overlay already gone.
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
			
			//ジュエリーボックス閉じる
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetJewelryBox().GetComponent<Animator>().Play("JewelryBoxClose");
			
			// Releases the scene layer lock with false once the request finishes.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.ThisSceneLayerHandler(false);
			
			//apiで取ってきたデータをディズのフキダシに表示するため
			//まずはホーム画面の表示更新しないと
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetHomeObject().GetComponent<DomesticAffairsHomeView>().Init();
			
			//ホーム画面だけじゃやっぱりダメ
			SingletonMonoBehaviourFast<CommonHeader >.Instance.CreateHeader(DomesticAffairsViewManager.DomesticAffairsLocalData.user_info,DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);
		}
		
	}
	
}

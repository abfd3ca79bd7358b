/*
 * Sends the care-complete request for the static _growID from the intelligence-book screen with no
 * confirmation popup, then refreshes the screen. OnClick starts the request and a coroutine that
 * locks input behind a loading prefab until the request's static finished flag turns true.
 * Afterwards the coroutine hides the intelligence book and closes the use-orb popup. It then makes
 * scene-layer taps possible again, refreshes the home view and header, and re-initialises the book
 * view.
 */
using UnityEngine;
using System.Collections;
using ViewLogic;
/// <summary>
/// お世話画面ですぐにお世話を完了するボタンクラス
/// なげる画面からならポップ画面出さずにレッツらごー
/// </summary>
namespace ButtonManager
{
	public class DomesticAffairsQuickIntelligenceBookCompleteSendAPIButton : MonoBehaviour
	{
		/// <summary>
		/// カオースID
		/// </summary>
		public static string _growID = null;
		
		/// <summary>
		/// なげるボタン
		/// </summary>
		private void OnClick()
		{
			// A missing ID only logs a warning, and nothing is sent.
			if (_growID == null) {
				Debug.LogWarning("なげるgrowIDがわからない・・・");
				return;
			}
			CriSoundManager.sePlayCue (9101);
			new Api.DomesticAffairsCompleteApplication (_growID);
			StartCoroutine (isHttpFin ());

		}
		
		/// <summary>
		/// APIをきられたのか？
		/// </summary>
		IEnumerator isHttpFin()
		{
			//API叩いてる間にタップさせないようにする
			//まずはレイヤー外す
			//UIについてるカメラlsitを取ってくる
			
			if(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.GetUICamera()==null)
			{
				Debug.LogError("コンポーネントがないですよ");
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(false);

			//成否判定が終わるまでアニメーションや画像でも表示してタップ受け付けないようにする
			GameObject loadObj = Instantiate (Resources.Load ("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			//NGUIが実行できないので手動で座標入力
			loadObj.transform.localPosition = new Vector3 (0, -20, 0);
			
			
			Debug.Log("continue  DomesticAffairs");
			// Uses the same per-frame poll as the other send buttons, on the care-complete
			// request's flag.
			while (Api.DomesticAffairsCompleteApplication.isHttpFin() == false)
			{
				yield return Api.DomesticAffairsCompleteApplication.isHttpFin();
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			//リフレッシュ
			//ならびに必要データを表示させる
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().SetActive(false);

			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.UseOrbPopUp().GetComponent<ViewPopUp>().ClosePopUP();

		
			// ThisSceneLayerHandler(false) makes the scene layer tappable again once the book is
			// hidden.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.ThisSceneLayerHandler (false);
			SingletonMonoBehaviourFast<DomesticAffairsHomeView>.Instance.Init ();
			SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader (DomesticAffairsViewManager.DomesticAffairsLocalData.user_info, DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);

			// The book view is re-initialised even though its object was deactivated above.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetIntelligenceBook().GetComponent<DomesticAffairsIntelligenceBookView> ().Init ();
		}
	}
}

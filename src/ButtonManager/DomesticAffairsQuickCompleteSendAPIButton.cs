/*
 * Sends the care-complete request for the ID held in the static _growID, then blocks UI input
 * until the request reports that it is finished, and refreshes the care screen. OnClick starts the
 * request and the isHttpFin coroutine. The coroutine turns off the UI camera, shows a loading
 * prefab, and polls the request class's static finished flag once per frame. It then restores
 * input and re-initialises the home view, the header and four sub-views. Because _growID is
 * static, every instance of this button shares one value, and it must be set before a tap.
 */
using UnityEngine;
using System.Collections;
using ViewLogic;
/// <summary>
/// お世話画面ですぐにお世話を完了するボタンクラス
/// </summary>
namespace ButtonManager
{
	public class DomesticAffairsQuickCompleteSendAPIButton : MonoBehaviour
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
			// A null ID stops here with only a warning, so no sound, request or input lock
			// happens.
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

			if (SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.GetUICamera() == null) {
				// This only logs; the coroutine still goes on to call SetUICameraEnable.
				Debug.LogError("コンポーネントがないですよ");
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable (false);

			//成否判定が終わるまでアニメーションや画像でも表示してタップ受け付けないようにする
			GameObject loadObj = Instantiate (Resources.Load ("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			//NGUIが実行できないので手動で座標入力
			loadObj.transform.localPosition = new Vector3 (0, -20, 0);
		
 
			Debug.Log("continue  DomesticAffairs");
			// Yielding the bool result is not a Unity wait instruction, so each pass waits one
			// frame before polling again.
			while (Api.DomesticAffairsCompleteApplication.isHttpFin() == false)
			{
				yield return Api.DomesticAffairsCompleteApplication.isHttpFin();
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable (true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();


			// The use-orb popup is closed first, then the views are re-initialised and the header
			// is rebuilt from DomesticAffairsViewManager.DomesticAffairsLocalData.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.UseOrbPopUp().GetComponent<ViewPopUp>().ClosePopUP();

			SingletonMonoBehaviourFast<DomesticAffairsHomeView>.Instance.Init ();
			SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader (DomesticAffairsViewManager.DomesticAffairsLocalData.user_info, DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);

			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp ().GetComponent<DomesticAffairsStyleStrengthView> ().Init (); 
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetIntelligenceBook ().GetComponent<DomesticAffairsIntelligenceBookView> ().Init ();
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetPiggyBank ().GetComponent<DomesticAffairsPiggyBankView> ().Init ();
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot ().GetComponent<DomesticAffairsDissMascotView> ().Init ();
		}

	}
}

/*
 * Sends the quest-complete request for the static _growID, then closes the use-orb popup and
 * re-initialises the expedition view and header once the request finishes. While the coroutine
 * polls DomesticAffairsQuestCompleteApplication.isHttpFin once per frame, the UI camera is off and
 * a loading prefab is shown, so taps are blocked until the response arrives.
 */
using UnityEngine;
using System.Collections;
using ViewLogic;
namespace ButtonManager
{
	public class DomesticAffairsQuickQuestCompleteSendAPIButton : MonoBehaviour
	{
		/// <summary>
		/// 探検ID
		/// </summary>
		public static string _growID = null;
		
		/// <summary>
		/// なげるボタン
		/// </summary>
		private void OnClick()
		{
			// Without an ID the tap is ignored apart from a warning.
			if (_growID == null) {
				Debug.LogWarning("なげるgrowIDがわからない・・・");
				return;
			}
			CriSoundManager.sePlayCue (9101);
			new Api.DomesticAffairsQuestCompleteApplication (_growID);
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
			// Must poll the quest request class, because that is the request OnClick started.
			while (Api.DomesticAffairsQuestCompleteApplication.isHttpFin() == false)
			{
				yield return Api.DomesticAffairsQuestCompleteApplication.isHttpFin();
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			// The popup closes first; then the expedition view is initialised and the header is
			// rebuilt from the local data.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.UseOrbPopUp().GetComponent<ViewPopUp>().ClosePopUP();


			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetExpeditionPopUp().GetComponent<DomesticAffairsExpeditionView> ().Init ();
	
			SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader (DomesticAffairsViewManager.DomesticAffairsLocalData.user_info, DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);


		}
		
	}
}

/*
 * Opens an orb-spending confirmation for finishing care or an expedition early, and sends the
 * matching completion request when the player confirms. OnClick initialises the use-orb popup view
 * with the serialized ID, orb cost and quest flag. It then shows a general-purpose popup whose OK
 * and cancel names point at UseOrb or UseOrbForQuest, and at UseOrbCancel, on this same object.
 * UseOrb and UseOrbForQuest each start a different API request and a coroutine that locks input
 * until that request finishes. The care path refreshes the home view and its sub-views, while the
 * quest path re-initialises the expedition view. Unlike the send-API buttons, _growID here is a
 * per-instance field.
 */
using UnityEngine;
using System.Collections;
using Helper;
using Extention;
using ViewLogic;
/// <summary>
/// お世話画面ですぐにお世話を完了するボタンクラス
/// こちらはポップ画面を表示して選択肢を出し、APIを叩きに行くクラス
/// </summary>
namespace ButtonManager
{
	public class DomesticAffairsQuickCompleteShowButton : MonoBehaviour
	{
		/// <summary>
		/// カオースID
		/// </summary>
		public string _growID = null;
		/// <summary>
		/// 必要なオーブの数
		/// </summary>
		public string _needOrb;

		/// <summary>
		/// 探検用か
		/// </summary>
		public bool _ForQuestFlag = false;

		/// <summary>
		/// なげるボタン
		/// </summary>
		private void OnClick()
		{
			
			CriSoundManager.sePlayCue (9105);
			// The popup view is initialised before the orb checks below, so this call runs even
			// when no popup ends up being shown.
			DomesticAffairsButtonManager.Instance.UseOrbPopUp().GetComponent<DomesticAffairsUseOrbView>().Init(_needOrb, _growID, _ForQuestFlag);

			//持ってるオーブの数
			string NowOrb = DomesticAffairsViewManager.DomesticAffairsLocalData.user_info [0].orb;
			//必要なオーブの数
			string NeedOrb = _needOrb;

			// Both branches show the popup only when the current and needed orb counts are both
			// non-empty strings. They differ only in the OK callback name and the UseOrbType
			// passed.
			if (_ForQuestFlag == false) {
				//お世話完了画面のポップアップ

				//オーブの数が取れているなら・・・
				if(NeedOrb != string.Empty && NowOrb != string.Empty){
					//お世話スピードあっぷポップを生成
					GameObject thisObject = this.gameObject;
					NguiPopupHelper tmp = new NguiPopupHelper();

					// "UseOrb" and "UseOrbCancel" match the names of this class's public methods,
					// and this object is passed for both targets.
					tmp.UseOrbPopupGeneralPurpose("UseOrb", "UseOrbCancel"
					                              , UseOrbType.SkillLvUp
					                              , NowOrb, NeedOrb
					                              , thisObject,thisObject
					                              , "O K", "キャンセル");
				}
				
			}else{
				//クエスト完了画面のポップアップ

				if(NeedOrb != string.Empty && NowOrb != string.Empty){


					GameObject thisObject = this.gameObject;
					NguiPopupHelper tmp = new NguiPopupHelper();

					// This is the same popup, but OK names UseOrbForQuest and the type is
					// Expedition.
					tmp.UseOrbPopupGeneralPurpose("UseOrbForQuest", "UseOrbCancel"
					                              ,UseOrbType.Expedition
					                              , NowOrb, NeedOrb
					                              , thisObject,thisObject
					                              , "O K", "キャンセル");
				}
			}

		}

		/// <summary>
		/// なげるボタン
		/// </summary>
		public void UseOrb()
		{	
			// Returns with a warning when no ID was set, before any sound or request.
			if (_growID == null) {
				Debug.LogWarning("なげるgrowIDがわからない・・・");
				return;
			}

			CriSoundManager.sePlayCue (9101);


			// Only the constructor is called here; the coroutine tracks the result through this
			// class's static isHttpFin.
			new Api.DomesticAffairsCompleteApplication (_growID);
			StartCoroutine (isHttpFin ());

		}

		/// <summary>
		/// なげるボタン
		/// </summary>
		public void UseOrbForQuest()
		{	
			if (_growID == null) {
				Debug.LogWarning("なげるgrowIDがわからない・・・");
				return;
			}

			CriSoundManager.sePlayCue (9101);


			// This path uses the quest request class, so its coroutine has to poll
			// DomesticAffairsQuestCompleteApplication rather than the care-complete class.
			new Api.DomesticAffairsQuestCompleteApplication (_growID);
			StartCoroutine (isHttpFinForQuest ());
		}

		/// <summary>
		/// なげるボタン
		/// </summary>
		public void UseOrbCancel()
		{	
			

			// Cancel does nothing in this class except play a sound effect.
			CriSoundManager.sePlayCue (9107);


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
			// Turning off the UI camera and covering the screen with the loading prefab keep taps
			// from firing while the request runs.
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(false);

			//成否判定が終わるまでアニメーションや画像でも表示してタップ受け付けないようにする
			GameObject loadObj = Instantiate (Resources.Load ("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			//NGUIが実行できないので手動で座標入力
			loadObj.transform.localPosition = new Vector3 (0, -20, 0);
			
			// Polls once per frame: a yielded bool is not a wait instruction, so Unity resumes the
			// coroutine on the next frame.
			while (Api.DomesticAffairsCompleteApplication.isHttpFin() == false)
			{
				yield return Api.DomesticAffairsCompleteApplication.isHttpFin();
			}
			// Input is restored and the loading object is told to destroy itself before the popup
			// closes and the views refresh.
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();


				// As in the quest path, the use-orb popup is closed before refreshing the views.
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.UseOrbPopUp().GetComponent<ViewPopUp>().ClosePopUP();
				SingletonMonoBehaviourFast<DomesticAffairsHomeView>.Instance.Init ();
				SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader (DomesticAffairsViewManager.DomesticAffairsLocalData.user_info, DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetStyleStrengthPopUp ().GetComponent<DomesticAffairsStyleStrengthView> ().Init (); 
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetIntelligenceBook ().GetComponent<DomesticAffairsIntelligenceBookView> ().Init ();
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetPiggyBank ().GetComponent<DomesticAffairsPiggyBankView> ().Init ();
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot ().GetComponent<DomesticAffairsDissMascotView> ().Init ();
		}

		/// <summary>
		/// APIをきられたのか？
		/// </summary>
		IEnumerator isHttpFinForQuest()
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
			
			// Waits on the quest request's flag, which matches the request that UseOrbForQuest
			// started.
			while (Api.DomesticAffairsQuestCompleteApplication.isHttpFin() == false)
			{
				yield return Api.DomesticAffairsQuestCompleteApplication.isHttpFin();
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

	
			// After the popup closes, only the expedition view and the header are refreshed on
			// this path; the home view and the other sub-views are left as they are.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.UseOrbPopUp().GetComponent<ViewPopUp>().ClosePopUP();

			//探検結果の画面へ遷移

			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetExpeditionPopUp().GetComponent<DomesticAffairsExpeditionView> ().Init ();
			SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader (DomesticAffairsViewManager.DomesticAffairsLocalData.user_info, DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);
		}

	}
}

/*
 * Scene manager for the home screen, owning the static DomesticAffairsLocalData that the other
 * views in this document read. Start redirects to the loading scene when no data is present;
 * otherwise it plays BGM, sets up the ad object and header, and then schedules home setup,
 * tutorial, voice and the piggy-bank movie in chained 0.2-second delays. On resume,
 * OnApplicationPause disables the UI camera, shows an API loading overlay, waits for the API
 * success flag, and onPauseInit restores the camera and rebuilds the header and home view.
 */
namespace ViewLogic {

	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using static Api.DomesticAffairsEntity;

	/// <summary>
	/// 家政婦は見たホームのメインシーンマネージャー
	/// </summary>
	public class DomesticAffairsViewManager : SingletonMonoBehaviourFast<DomesticAffairsViewManager> {

		//家政婦データ
		public static DomesticAffairs DomesticAffairsLocalData;

		//ロードアニメーション
		[SerializeField]
		private GameObject _loadingAnimation;

		//家政婦ホーム
		[SerializeField]
		private GameObject _DomesticAffairsHome;

		//UnityAd
		[SerializeField]
		private GameObject _unityAd;

		//UIカメラ
		[SerializeField]
		private UICamera _uiCamera;

		//モンスター情報
		[SerializeField]
		private GameObject _CharacterDetail;

		/// <summary>
		/// This is public because DomesticAffairsStyleStrengthView reads it to restart the movie on
		/// close.
		/// </summary>
		public GameObject _piggyBank;
		
		/// <summary>
		/// UIカメラ取る
		/// </summary>
		public UICamera GetUICamera()
		{
			return this._uiCamera;
		}

		public GameObject GetCharacterDetailGameObject()
		{
			return this._CharacterDetail;
		}

		/// <summary>
		/// UIカメラ可用化
		/// </summary>
		public void SetUICameraEnable(bool flag)
		{
			this._uiCamera.enabled = flag;
		}

		IEnumerator Start() {
			
			Helper.FooterLightRender.Instance.Init();
			
			//読み込むデータの初期化チェック
			//多分ここまで来てないはずの処理
			if(DomesticAffairsLocalData == null)
			{
				//1_Homeに次の画面を持つ
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
				// The current scene name is stored under both queue keys before redirecting to the
				// loading scene.
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
				SceneManager.NextSceneRedirect("99_Loading");
				yield break;
			}
			
			//家政婦のBGM再生
			CriSoundManager.bgmPlayCue("bgm_90001");
			
			//UnityAd
			if(DomesticAffairsLocalData.apply == "1")
			{
				// An apply value of "1" keeps the ad object; any other value destroys it, so it
				// cannot be shown again in this scene.
				this._unityAd.SetActive(true);
			}
			else
			{
				Destroy(this._unityAd);
			}
			
			//ヘッダー作成
			CommonHeader.Instance.CreateHeader(DomesticAffairsLocalData.user_info, DomesticAffairsLocalData.use_item);
			
			//ちょっと猶予タイムを持たせ
			StartCoroutine (Helper.WaitActionTimeHelper.deferredInvoke (0.2f, () =>
			{
				//家政婦ビュ再設定
				this._DomesticAffairsHome.GetComponent<DomesticAffairsHomeView>().Init();
								
				//家政婦ビューを復活
				this._DomesticAffairsHome.SetActive(true);

				
				//チュートリアル開始
				TutorialDomesticAffairsViewManager.Instance.Init();

				//ボイス再生
				this.StartCoroutine (Helper.WaitActionTimeHelper.deferredInvoke (0.2f, () =>
				{
					// The voice is nested inside the first delayed action, so it comes after home
					// setup, and the movie is nested one step further.
					CriSoundManager.sePlayCue("cv_av_1100010_803");

					//貯金箱ムービー再生
					this.StartCoroutine (Helper.WaitActionTimeHelper.deferredInvoke (0.2f, () =>
					{
						// The movie is attached to _piggyBank, the same object the status views
						// hide and show.
						Helper.DomesticAffeirsManaRender.Instance.Init("gold_pig.usm", this._piggyBank);
					}));
				}));
			}));

			//画面ロードアニメーション非表示
			this._loadingAnimation.SetActive(false);
			
			yield break;
		}
		
		private IEnumerator DomesticAffairsLoad()
		{
			//チームデータをロカール保存データから取ってくる
			DomesticAffairsLocalData = Extention.DomesticAffairsPrefs.DomesticAffairsLoad<DomesticAffairs> ("user_grow");
			
			//取れるまで遅らば起こし
			while (DomesticAffairsLocalData == null) {
				yield return DomesticAffairsLocalData != null;
			}
			
			yield return DomesticAffairsLocalData;
		}
		
		void OnApplicationPause(bool pauseStatus)
		{
			// Unity passes false when the app resumes, so this block runs on return from the
			// background.
			if (pauseStatus == false)
			{
				Debug.Log("applicationWillResignActive or onPause");
				
				//OnPauseするときカメラを閉じる
				this._uiCamera.enabled = false;
				
				// The overlay is created at the origin and then moved down 20 units locally.
				GameObject loadObj = Instantiate(Resources.Load( "Prefab/Loading/ApiLoading" ), Vector3.zero, Quaternion.identity) as GameObject;
				loadObj.transform.localPosition = new Vector3(0, -20.0f, 0);
				StartCoroutine(DomesticAffairsApi(loadObj));
			}
		}
		
		private IEnumerator DomesticAffairsApi(GameObject loadObj)
		{
			//通信
			new Api.DomesticAffairsApplication();
			
			// A bool yield waits one frame in Unity, so this polls the static success flag once
			// per frame.
			while (!Api.DomesticAffairsApplication.success) {
				yield return Api.DomesticAffairsApplication.success;
			}
			
			StartCoroutine(onPauseInit(loadObj));
		}
		
		private IEnumerator onPauseInit(GameObject loadObj)
		{
			
			// The camera disabled on resume is enabled again here, after the API reports success.
			Helper.FooterLightRender.Instance.Init();
			
			//OnPauseするとき、カメラを閉じるので、再開するときに復活させる
			this._uiCamera.enabled = true;
			
			//APIローディングを消す
			if(loadObj != null && loadObj.GetComponent<ApiLoadingView>() != null)
			{
				// The overlay is removed through its own view before the data check, so it also
				// goes away when the scene redirects.
				loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
			}
			
			//読み込むデータの初期化チェック
			if(DomesticAffairsLocalData == null)
			{
				//1_Homeに次の画面を持つ
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
				// With no data the current scene name is stored under both queue keys and the
				// loading scene takes over.
				SceneManager.NextSceneRedirect("99_Loading");
				yield break;
			}
			
			//ヘッダー表示
			CommonHeader.Instance.CreateHeader(DomesticAffairsLocalData.user_info, DomesticAffairsLocalData.use_item);
			
			//ユーザーデータに合わせ,家政婦ホームのリャドミを実施し
			this._DomesticAffairsHome.GetComponent<DomesticAffairsHomeView>().Init();

			//貯金箱ムービー再生
			Helper.DomesticAffeirsManaRender.Instance.Init("gold_pig.usm", this._piggyBank);
				
			// Unlike Start, the home view and movie are set up right away with no delays.
			yield break;
		}
	}
}

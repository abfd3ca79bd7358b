/*
 * Drives the start screen's buttons: switching between the start panel and the data-transfer
 * panel, a confirm-then-delete flow for downloaded data, a help web view, and issuing or redeeming
 * a transfer passcode. Popups are built with NguiPopupHelper and call back into this object by
 * method name, such as ChacheDelete, ChacheDeleteCancel, IsTakeOverOk and IsDataTransferOverOk.
 * The UI camera is switched off while a popup is up, and those callbacks switch it back on.
 * Passcode requests create an API object and start a coroutine that waits on that API class's
 * static _success flag, then shows the result and resets the flag. A finished transfer chains into
 * the cache-deletion prompt.
 */
using System.Collections;
using UnityEngine;

namespace ButtonManager
{
	/// <summary>
	/// Start button manager.
	/// </summary>	
	public class StartButtonManager : SingletonMonoBehaviourFast<StartButtonManager>
	{
		/// <summary>
		/// The two panels SwitchNguiPanel toggles; one is shown while the other is hidden.
		/// </summary>
		[SerializeField]
		private GameObject NguiStart;
		[SerializeField]
		private GameObject NguiUserTransferData;
		[SerializeField]
		private GameObject _infoWebview;
		[SerializeField]
		private UILabel _mailAddressIssue;
		[SerializeField]
		private UILabel _mailAddressTakeover;
		[SerializeField]
		private UILabel _passwordTakeover;
		/// <summary>
		/// Disabled while a popup is open so that taps don't reach the panels behind it.
		/// </summary>
		[SerializeField]
		private UICamera _uiCamera;
		/// <summary>
		/// These three colliders are turned off while help is shown and turned back on when it
		/// closes.
		/// </summary>
		[SerializeField]
		private GameObject _startButtonCollider;
		[SerializeField]
		private GameObject _transferCollider;
		[SerializeField]
		private GameObject _cacheDeleteCollider;


		/// <summary>
		/// 端末間データ引き継ぎパネルへ切り替え
		/// </summary>
		public void UserTransfertSwitchPanelButton()
		{
			// With its default false argument, SwitchNguiPanel hides the start panel and shows and
			// initialises the transfer panel.
			CriSoundManager.sePlayCue (9105);
			//NGUIプレハブ切り替え
			SwitchNguiPanel ();
		}

		
		/// <summary>
		/// キャッシュ削除ボタン
		/// </summary>
		public void ChacheDeleteButton()
		{
            // On the TORVATRA sub-platform a true return from TorvatraMenuHandler swallows the tap; every
            // handler below repeats this guard before doing anything.
            if (ApiData._subPlatformId == (int)BasicSetting.SubPlatform.TORVATRA)
            {
                if (Helper.TorvatraApiHelper.TorvatraMenuHandler())
                {
                    return;
                }
            }
            // The camera stays off until ChacheDeleteCancel turns it back on; ChacheDelete does
            // not re-enable it, because it leaves the scene.
            _uiCamera.enabled = false;

			//クロージャでキャプチャ
			GameObject storeObject = this.gameObject;

			//サウンド
			CriSoundManager.sePlayCue (9105);

            //ポップアップ
            Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
            // OK invokes ChacheDelete and Cancel invokes ChacheDeleteCancel on storeObject. Both
            // are given by name, so renaming either method breaks the popup.
            popUpHelper.CommonPopUpHelper("キャッシュ削除", "削除しますか？", storeObject, storeObject, "ChacheDelete", "ChacheDeleteCancel",
                //プレハブパス
                "2_PopUp2Choice",
                "O K",
                "キャンセル",
                //ポップアップのアニメーション設定
                Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

		}

		
		/// <summary>
		/// キャッシュ削除
		/// </summary>
		public void ChacheDelete()
		{
            if (ApiData._subPlatformId == (int)BasicSetting.SubPlatform.TORVATRA)
            {
                if (Helper.TorvatraApiHelper.TorvatraMenuHandler())
                {
                    return;
                }
            }
			//サウンド
			CriSoundManager.sePlayCue (9105);

			//ディレクトリ削除
			if(System.IO.Directory.Exists(StreamingAssetsHelper.GetDownLoadPath() + "Data/"))
			{
				// The recursive delete removes the folder with everything in it, and the Exists
				// check avoids an exception when the folder is absent. CreateDirectory then leaves
				// an empty folder in place.
				System.IO.Directory.Delete(StreamingAssetsHelper.GetDownLoadPath() + "Data/",true);
			}
			//再作成
			System.IO.Directory.CreateDirectory(StreamingAssetsHelper.GetDownLoadPath()  + "Data/");

			//ディレクトリ削除
			if(System.IO.Directory.Exists(StreamingAssetsHelper.GetDownLoadPath() + "android/"))
			{
				// The android/ folder gets the same wipe-and-recreate as Data/.
				System.IO.Directory.Delete(StreamingAssetsHelper.GetDownLoadPath() + "android/",true);
			}
			//再作成
			System.IO.Directory.CreateDirectory(StreamingAssetsHelper.GetDownLoadPath()  + "android/");

			//フラグ初期化
			LoadingManager._startApplicationFixed = false;
			LoadingManager._localDataCacheDeleteFixed = false;

			//キャッシュの情報を消す
			Extention.CacheAssetContentsPrefs.CacheAssetContentsFileDelete();

			// Records the current scene as the before-scene and 01_Start as the after-scene, then
			// routes through 99_Loading.
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",Application.loadedLevelName);
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","01_Start");

			SceneManager.NextSceneRedirect("99_Loading");
		}
        
        

		//削除キャンセル
		public void ChacheDeleteCancel()
		{
            if (ApiData._subPlatformId == (int)BasicSetting.SubPlatform.TORVATRA)
            {
                if (Helper.TorvatraApiHelper.TorvatraMenuHandler())
                {
                    return;
                }
            }
			//サウンド
			CriSoundManager.sePlayCue (9106);
            // Undoes the camera switch-off done in ChacheDeleteButton before the popup is removed.
            _uiCamera.enabled = true;
            Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
            popUpHelper.CommonPopUpDestroy();

		}

		/// <summary>
		/// スタートページヘルプ
		/// </summary>		
		public void MenuHelpButton()
		{
            if (ApiData._subPlatformId == (int)BasicSetting.SubPlatform.TORVATRA)
            {
                if (Helper.TorvatraApiHelper.TorvatraMenuHandler())
                {
                    return;
                }
            }
			//サウンド
			CriSoundManager.sePlayCue(9105);
			//タップ時に画面の切り替わりを防ぐ
			_startButtonCollider.GetComponent<BoxCollider2D>().enabled = false;
			// All three start-screen colliders go off together, and HelpCloseButton turns the same
			// three back on, so the two lists must stay in step.
			_transferCollider.GetComponent<BoxCollider2D>().enabled = false;
			_cacheDeleteCollider.GetComponent<BoxCollider2D>().enabled = false;
			//ヘルプを表示
			if (_infoWebview != null && !_infoWebview.activeSelf)
			{
				_infoWebview.SetActive (true);
			}
		}

		/// <summary>
		/// スタートページヘルプを閉じる
		/// </summary>		
		public void HelpCloseButton()
		{
            if (ApiData._subPlatformId == (int)BasicSetting.SubPlatform.TORVATRA)
            {
                if (Helper.TorvatraApiHelper.TorvatraMenuHandler())
                {
                    return;
                }
            }
			//サウンド
			CriSoundManager.sePlayCue(9104);
			//ボタンを再度有効化
			_startButtonCollider.GetComponent<BoxCollider2D>().enabled = true;
			_transferCollider.GetComponent<BoxCollider2D>().enabled = true;
			_cacheDeleteCollider.GetComponent<BoxCollider2D>().enabled = true;
			//ヘルプを閉じる
			if (_infoWebview != null && _infoWebview.activeSelf)
			{
				_infoWebview.SetActive (false);
			}
		}
        //データ引き継ぎページ
        #region データ引き継ぎ
		/// <summary>
		/// //開始ページに戻る
		/// </summary>
        public void StartPanelReturnButton()
        {
            //サウンド
			CriSoundManager.sePlayCue (9104);
			//NGUI切り替え
			SwitchNguiPanel(true);

        }


		/// <summary>
		/// 引き継ぎパスコードの発行ボタン
		/// </summary>
		public void PasswordIssueButton()
		{
            
			//サウンド
            CriSoundManager.sePlayCue (9105);
            // Every path below ends in a popup whose OK calls IsTakeOverOk, which turns the camera
            // back on.
            _uiCamera.enabled = false;
			//値をチェック
			if (_mailAddressIssue != null && _mailAddressIssue.text != string.Empty)
			{
				//引き継ぎを発行
				if(IsMailAddress(_mailAddressIssue.text))
				{
					// The new object isn't kept; IsTakeOver instead waits on
					// DataTakeoverApplication's static _success.
					new Api.DataTakeoverApplication(_mailAddressIssue.text);
					StartCoroutine(IsTakeOver());
				}
				else
				{
					//ポップアップ表示
					Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
					// A single-button popup: the empty cancel name means only IsTakeOverOk is
					// wired.
					popUpHelper.CommonPopUpHelper("データ引き継ぎ", "メールアドレスが不正です", gameObject,gameObject,"IsTakeOverOk",string.Empty,
                        //プレハブパス
                        "1_PopUp1Choice",
                        "O K",
                        "キャンセル",
                        //ポップアップのアニメーション設定
                        Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
			}
			else
			{
				//ポップアップ表示
				Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
				popUpHelper.CommonPopUpHelper("データ引き継ぎ","入力項目が不足しています",gameObject,gameObject,"IsTakeOverOk",string.Empty,
                    //プレハブパス
                    "1_PopUp1Choice",
                    "O K",
                    "キャンセル",
                    //ポップアップのアニメーション設定
                    Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
		}




		/// <summary>
		/// データ引き継ぎを行う
		/// </summary>
		public void DataTransferFixButton()
		{
			//サウンド
			CriSoundManager.sePlayCue (9105);
            // Both address and passcode must be non-empty. Failures show a popup closed by
            // IsTakeOverOk, while success goes through IsDataTransferFix and its own OK handler.
            _uiCamera.enabled = false;
			//値をチェック
			if (_mailAddressTakeover != null && _mailAddressTakeover.text != string.Empty && _passwordTakeover != null && _passwordTakeover.text != string.Empty)
			{
				//引き継ぎを行う
				if(IsMailAddress(_mailAddressTakeover.text))
				{
					// Success is tracked through DataTranferFixApplication's static _success flag,
					// which IsDataTransferFix polls.
					new Api.DataTranferFixApplication(_mailAddressTakeover.text,_passwordTakeover.text);
					StartCoroutine(IsDataTransferFix());
				}
				else
				{
					//ポップアップ表示
					Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
                    popUpHelper.CommonPopUpHelper("パスコード", "メールアドレスが不正です", gameObject, gameObject, "IsTakeOverOk", string.Empty,
                        //プレハブパス
                        "1_PopUp1Choice",
                        "O K",
                        "キャンセル",
                        //ポップアップのアニメーション設定
                        Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
			}
			else
			{
				//ポップアップ表示
				Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
				popUpHelper.CommonPopUpHelper("パスコード","入力項目が不足しています",gameObject,gameObject,"IsTakeOverOk",string.Empty,
                    //プレハブパス
                    "1_PopUp1Choice",
                    "O K",
                    "キャンセル",
                    //ポップアップのアニメーション設定
                    Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
		}
        #endregion




        /// <summary>
        /// メンテナンスページ
        /// </summary>
        public void MaintenanceCloseButton()
        {
            //汎用遷移
            Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "01_Start");
            // Both keys are set to 01_Start before redirecting to 99_Loading, unlike ChacheDelete,
            // which records the current scene as the before-scene.
            Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "01_Start");
            SceneManager.NextSceneRedirect("99_Loading");

        }




		/// <summary>
		/// Nguiパネルを切り替えます
		/// </summary>
		/// <param name="isSwitch">If set to <c>true</c> is switch.</param>
		private void SwitchNguiPanel(bool isSwitch = false)
		{
			//ButtonMangerのGameObject設定確認
			if (NguiStart != null && NguiUserTransferData != null)
			{

				// With isSwitch false, the transfer panel is shown and the start panel hidden;
				// true does the reverse. Init on UserDataTransferView runs in both directions.
				NguiStart.SetActive(isSwitch);
				NguiUserTransferData.SetActive(!isSwitch);
				NguiUserTransferData.GetComponent<ViewLogic.UserDataTransferView>().Init();
			}
			else
			{
				Debug.LogError("Not Set Inspecter Game Object");
			}

		}
        #region API


		/// <summary>
		/// メールアドレスの確認
		/// </summary>
		/// <returns><c>true</c>, if the input is not empty, <c>false</c> otherwise.</returns>
		bool IsMailAddress(string input)
		{
			// Only null and empty input fail: any other text, e.g. "abc", passes with no format
			// check. Callers already reject an empty string, so the invalid-address popup appears
			// only when the label text is null.
			if (string.IsNullOrEmpty (input))return false;

			return true;
		}

		
        //データ引き継ぎを発行
		IEnumerator IsTakeOver()
		{
			//API待ちのローディング表示
			GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3 (0, -20, 0);
			
			// Yielding a bool waits one frame per check. If the flag never turns true, the loop
			// keeps going and the loading view stays up.
			while(!Api.DataTakeoverApplication._success)
				yield return Api.DataTakeoverApplication._success;
			
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            GameObject _instance = this.gameObject;
            //ポップアップ表示
            Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
            popUpHelper.CommonPopUpHelper("パスコード", "パスコードを発行しました", _instance, _instance, "IsTakeOverOk", string.Empty,
                //プレハブパス
                "1_PopUp1Choice",
                "O K",
                "キャンセル",
                //ポップアップのアニメーション設定
                Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			// Resetting the static flag after use makes the next request wait for its own success
			// instead of passing straight through.
			Api.DataTakeoverApplication._success = false;
        }
		/// <summary>
		/// OKボタンのイベント
		/// </summary>
		public void IsTakeOverOk()
		{
            if (_uiCamera != null)
            {
                _uiCamera.enabled = true;
            }
            Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
            popUpHelper.CommonPopUpDestroy();
			
        }
		
        //データ引き継ぎを実行
		IEnumerator IsDataTransferFix()
		{
			//API待ちのローディング表示
			GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3 (0, -20, 0);

			// Same one-frame polling as IsTakeOver, on the transfer API's flag.
			while(!Api.DataTranferFixApplication._success)
				yield return Api.DataTranferFixApplication._success;

			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			GameObject _instance = this.gameObject;
			//ポップアップ表示
			Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
			popUpHelper.CommonPopUpHelper("データ引き継ぎ", "データ引き継ぎが完了しました", _instance, _instance, "IsDataTransferOverOk", string.Empty,
                //プレハブパス
                "1_PopUp1Choice",
                "O K",
                "キャンセル",
                //ポップアップのアニメーション設定
                Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			Api.DataTranferFixApplication._success = false;

			// Right after the completion popup, this opens the cache-deletion confirmation and
			// switches the UI camera off again, so downloaded data can be cleared after a
			// transfer.
			ChacheDeleteButton ();
        }
		/// <summary>
		/// OKボタンのイベント
		/// </summary>
		public void IsDataTransferOverOk()
		{
            if (_uiCamera != null)
            {
                _uiCamera.enabled = true;
            }

            Helper.NguiPopupHelper popUpHelper = new Helper.NguiPopupHelper();
            popUpHelper.CommonPopUpDestroy();
		
        }
        #endregion
		

	}
}

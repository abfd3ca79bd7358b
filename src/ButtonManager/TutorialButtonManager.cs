/*
 * Runs the first-launch registration flow: terms, then gender, then name entry, then a
 * registration request, then the loading and scenario objects. The chosen chara ID and name are
 * kept in statics. isEntry stops a second submission while one is pending. A name of 2 to 6
 * characters goes straight to tutorialApi, except on sub-platform 6. There it is first checked
 * through TorvatraApiHelper, whose result Update polls each frame. Error popups route their OK to
 * MessageOkButton, which turns touch back on and clears isEntry.
 */
using System.Collections;
using UnityEngine;
using Helper;
using Api;
using ViewLogic;
using Extention;

namespace ButtonManager
{
    /// <summary>
    /// 備忘録
    /// 01_Tutorial
    /// 02_CharacterSelect_Name_
    /// 03_PropulsionWindow_
    /// 04_Header_
    /// の４つのビューがある
    /// </summary>
    public class TutorialButtonManager : SingletonMonoBehaviourFast<TutorialButtonManager>
    {
        [SerializeField]
        UICamera _uiCamera;
        [SerializeField]
        GameObject _termsWebview ;      //01_Tutorial利用規約のやつ
		[SerializeField]
		GameObject _selectGender ;      //性別を決めるオブジェクト
		[SerializeField]
		GameObject _userName ;          //ユーザーネームを決めるオブジェクト
		[SerializeField]
		GameObject _menButton;          //男ボタン
		[SerializeField]
		GameObject _womenButton;        //女ボタン
		[SerializeField]
		GameObject _nameInput;          //入力した名前を格納するコンポネント
		[SerializeField]
		GameObject _background;          //背景
		[SerializeField]
		GameObject _LoadingManaplayer;          //ローディング
		[SerializeField]
		GameObject _Loading;          //ローディングアニメーション
		[SerializeField]
		GameObject _ScenarioManager;          //シナリオ
		
		/// <summary>
		/// Stays null until a gender button runs ("1" from MenButton, "2" from WomenButton).
		/// UserNameInput does not proceed while it is null.
		/// </summary>
		public static string charaId ;             //男性か女性か
		public static string userName ;             //ユーザーネーム
        /// <summary>
        /// Set when a name is submitted. Cleared by MessageOkButton and by a "9999" registration
        /// error, so taps in between do nothing.
        /// </summary>
        public static bool isEntry;
        /// <summary>
        /// True only while a name check is pending. Update reads TorvatraApiHelper's result only
        /// while it is set, and clears it before acting, so each result is handled once.
        /// </summary>
        private bool _torvatraUserNameApi;

        void Update()
        {
            // The nested ifs have no braces. The else below belongs to the Succeed check, so any
            // finished result other than Succeed shows the invalid-character popup.
            if(ApiData._subPlatformId == 6 && _torvatraUserNameApi)
                if(Helper.TorvatraApiHelper._apiResult != (int)Helper.TorvatraApiHelper.TorvatraHttpState.Wait)
                    if(Helper.TorvatraApiHelper._apiResult == (int)Helper.TorvatraApiHelper.TorvatraHttpState.Succeed)
                    {
                        _torvatraUserNameApi = false;
                        // Saves TorvatraApiHelper._userNameTextId, not the typed text, under the
                        // key "DissWorld-UserName" before registering.
                        PlayerPrefs.SetString(System.String.Format("DissWorld-{0}","UserName"), Helper.TorvatraApiHelper._userNameTextId);
                        StartCoroutine(tutorialApi());
                    }
                    else
                    {
                        // isEntry is not cleared here. MessageOkButton clears it when the popup's
                        // OK is pressed, which allows the name to be entered again.
                        _torvatraUserNameApi = false;
                        GameObject instance = this.gameObject;
                        NguiPopupHelper popupHelper = new NguiPopupHelper();
                        popupHelper.CommonPopUpHelper(
                            messageTitle: "入力確認",
                            message: "使用できない文字が含まれています",
                            okObj: instance,
                            ngObj: instance,
                            okObjMethodName: "MessageOkButton",
                            ngObjMethodName: string.Empty,
                            targetObjName: "1_PopUp1Choice",
                            okLabel: "O K",
                            ngLabel: "キャンセル",
                            popupAnimationID: NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    }
        }

		//同意するボタン
		public void AgreeButton()
		{
            //クリック音
            CriSoundManager.sePlayCue(9101);
            //同意ボタンを押すと規約画面を非表示にしてPresetだけを残す
            this._termsWebview.SetActive(false);
			//性別を選択する画面を表示させる
			this._selectGender.SetActive (true);
		}

		//同意しないボタン
		public void DisAgreeButton()
		{
            //クリック音
            CriSoundManager.sePlayCue(9105);
            //TopPageに戻るぜ
            SceneManager.NextSceneRedirect("01_Start");
		}

		//男ボタン
		public void MenButton()
		{
            //クリック音
            CriSoundManager.sePlayCue(9101);
            //人間の男を表すCharaIDだぜ
            charaId = "1";
            // Choosing a gender moves straight on to name entry, and BackToGender reverses this.
            this._selectGender.SetActive (false);
			this._userName.SetActive (true);
		}

		//女ボタン
		public void WomenButton()
		{
            //クリック音
            CriSoundManager.sePlayCue(9101);
            //人間の女を表すCharaIDだぜ
            charaId = "2";
            this._selectGender.SetActive (false);
			this._userName.SetActive (true);
		}

		//バックボタン　性別選択画面に戻る処理
		public void BackToGender()
		{
            //クリック音
            CriSoundManager.sePlayCue(9101);
            // charaId keeps its value when going back, so choosing the other gender simply
            // overwrites it.
            this._userName.SetActive (false);
			this._selectGender.SetActive (true);
		}

		//ユーザーネーム入力ボタン
		public void UserNameInput()
		{
            //クリック音
            CriSoundManager.sePlayCue(9101);
            //入力した入力フォームのobjを作る
            UILabel InputName = this._nameInput.GetComponent <UILabel>();

			//NullState
			if (InputName != null) {
				//入力した文字列格納
				userName = InputName.text;
				//2文字以上、6文字以下なら次へ進める
				if(2 <= InputName.text.Length &&
				   InputName.text.Length <= 6)
				{
                    //性別選択できてるかと、多重エントリーしてないかチェック
                    if (charaId != null && !isEntry)
					{
                        // 入力制御
                        isEntry = true;

                        // The branch for sub-platform 6 inspects the name before registering.
                        // Every other value registers right away.
                        if(ApiData._subPlatformId == 6)
                        {
                            _torvatraUserNameApi = true;
                            // The result is set back to Wait before posting, so Update can't act
                            // on a result left from an earlier check.
                            TorvatraApiHelper._apiResult = (int)TorvatraApiHelper.TorvatraHttpState.Wait;
                            SingletonMonoBehaviourFast<TorvatraApiHelper>.Instance.PostInspectionApi(InputName.text, (int)TorvatraApiHelper.TorvatraHttpType.UserInspection);
                        }
                        else
                            StartCoroutine(tutorialApi());
					}	
				}
				else 
				{
					//UserNameの横がドス黒い原因
					this._uiCamera.enabled = false;
                    // The popup's OK handler switches the camera disabled above back on.
                    NguiPopupHelper popupHelper = new NguiPopupHelper();
					popupHelper.CommonPopUpHelper(
						messageTitle: "入力確認",
						message: "文字数を正しく入力してください",
						okObj: this.gameObject,
						ngObj: this.gameObject,
						okObjMethodName: "MessageOkButton",
						ngObjMethodName: string.Empty,
						targetObjName: "1_PopUp1Choice",
						okLabel: "O K",
						ngLabel: "キャンセル",
						popupAnimationID: NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
			}
		}

		//APIで叩くよ
		private IEnumerator tutorialApi () {
			//チュートリアルのステップ"1"を送る（CharaIDはcharaIdから送られる）
            new Api.TutorialResultApplication("1");
			
			// Polls the static success flag once per frame. The yielded value is ignored and only
			// causes a one-frame wait.
			while (!Api.TutorialResultApplication.success) {
				yield return  Api.TutorialResultApplication.success;
			}


			//成功か否か
			if(TutorialResultApplication._errorData == null)
			{
				// On success the name input and background are hidden, and the loading and
				// scenario objects are turned on.
				Debug.Log("ユーザー登録完了");
				this._userName.SetActive (false);
				this._background.SetActive (false);
				this._LoadingManaplayer.SetActive (true);
				_Loading.SetActive (true);
				this._ScenarioManager.SetActive (true);
			}
			else
			{
				//レスポンスエラー時は規約同意ボタンがタッチできるので
				//カメラを一度無効化
				this._uiCamera.enabled = false;
                GameObject instance = this.gameObject;
				// The error code and message are read once and shared by both popup branches.
				string errorCode = TutorialResultApplication._errorData.errorCode;
				string errorMsg = TutorialResultApplication._errorData.errorMsg;
				string popupType;
				string massageTitle;

                // Code "9999" gets a two-choice retry/cancel popup. With no target object its
                // buttons reach the popup's own PopupButtonManager: OK closes it so the name can be
                // sent again, cancel goes back to the title.
                if (errorCode == "9999")
                {
                    // 多重エントリー解除
                    isEntry = false;
                    popupType = "2_PopUp2Choice";
                    massageTitle = "エラーが発生しました";
                    NguiPopupHelper popupHelper = new NguiPopupHelper();
                    popupHelper.CommonPopUpHelper(
                        messageTitle: massageTitle,
                        message: errorMsg,
                        okObj: null,
                        ngObj: null,
                        okObjMethodName: "HttpErrorOkButton",
                        ngObjMethodName: "HttpErrorCancelButton",
                        targetObjName: popupType,
                        okLabel: "O K",
                        ngLabel: "キャンセル",
                        popupAnimationID: NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                else
                {
                    // Any other error shows a one-choice popup. ngObj is null here,
                    // unlike the other popups.
                    popupType = "1_PopUp1Choice";
                    massageTitle = "確認";
                    NguiPopupHelper popupHelper = new NguiPopupHelper();
                    popupHelper.CommonPopUpHelper(
                    messageTitle: massageTitle,
                    message: errorMsg,
                    okObj: instance,
                    ngObj: null,
                    okObjMethodName: "MessageOkButton",
                    ngObjMethodName: string.Empty,
                    targetObjName: popupType,
                    okLabel: "O K",
                    ngLabel: "キャンセル",
                    popupAnimationID: NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }

			}
		}
        /// <summary>
		/// OKボタン処理
		/// </summary>
		public void MessageOkButton()
        {
            // Turns on the UICamera found by the NguiCamera tag and removes any object tagged
            // API_LOADING_ANIMATION.
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			if(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null)
			{
				Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}
            // Clearing isEntry lets UserNameInput accept a new submission after any one-choice
            // error popup.
            isEntry = false;
        }
	}
}

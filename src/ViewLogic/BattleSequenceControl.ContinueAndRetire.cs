/*
 * Handles the continue, retire and arena-reward endings of a battle. Button handlers send an
 * Api.BattleContinueApplication request (flag "0" to continue, "1" to retire) or an
 * Api.BattleArenaEndApplication request. A matching coroutine then polls isHttpFin while the UI
 * camera is disabled and a loading prefab is shown. Its success branch heals and resumes, plays
 * the retire sequence, or opens the result view. Its error branch opens a popup whose button
 * handlers are named by string, so they route back into the public methods below. The steps share
 * _state, _battleVersusResult and _BattleStartMovie with the rest of the class, plus static fields
 * on the Api classes and QuestDungeonView.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Extention;
using Helper;

namespace ViewLogic
{
	public partial class BattleSequenceControl : SingletonMonoBehaviourFast<BattleSequenceControl>
	{
		/**
		 * コンテニューフラグ通信処理
		 * */
		private void ContinueBattle()
		{
			// Sends the continue request with flag "0"; isHttpFin later reads its result from the
			// static fields on Api.BattleContinueApplication.
			CriSoundManager.sePlayCue(9105);
			new Api.BattleContinueApplication("0");
			StartCoroutine(isHttpFin());
		}

		/**
		 * リタイヤ通信処理
		 * */
		private void RetireBattle()
		{
			// There are three paths. Raid battles skip the server and play the retire sequence at
			// once. Auto battles prepare a movie and jump the state machine. All other battles
			// send flag "1" and wait in isHttpFinRetire.
			if (BattleView._fromRaid) {
				RetireBattleAnimation ();
			}
			else if(BattleView.Instance._fromAutoBattle){
				//アルファ過去ログの自動戦闘へ戻る場合コンテニュー・リタイヤー通信高速化
				if(BattleView.Instance._fromAutoBattle){
					// Removes any open common popup and hides the arena button view before the
					// state jump.
					Destroy(GameObject.FindWithTag("NGUI_COMMON_POPUP"));
					BattleView.Instance.GetBattleArenaButtonView().SetActive(false);
				}
				// The movie prefab is parented to this object with a fixed local position and
				// scale. It loads entry 25 of _manaPlayerFilePath, is stopped and prepared, and
				// its renderer is turned off, so nothing is visible yet.
				_BattleStartMovie = Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				_BattleStartMovie.GetComponent<CriManaPlayManager>().Init();
				_BattleStartMovie.transform.parent = gameObject.transform;
				_BattleStartMovie.transform.localPosition = new Vector3(-7.84f,-1.78f,-11f);
				_BattleStartMovie.transform.localScale = new Vector3(1.17f,2.08f,1f);
				_BattleStartMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
				_BattleStartMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[25].ToString());
				_BattleStartMovie.GetComponent<CriManaPlayManager>().Stop();
				_BattleStartMovie.GetComponent<CriManaPlayManager>().Prepare();
				_BattleStartMovie.GetComponent<MeshRenderer>().enabled = false;
				// HttpErrorArenaRetryButton resends this same field to BattleArenaEndApplication.
				_battleVersusResult = "2";
				_state = BATTLE_SEQUENCE_STATE.VS_BATTLE_FINISH;
			} else {
				
				new Api.BattleContinueApplication("1");
				StartCoroutine(isHttpFinRetire());
			}
		}
		
		/// <summary>
		/// Shared end point of every retire path. It plays a retire voice line, marks the finish
		/// reason as RETIRE and shows the game-over window.
		/// </summary>
		private void RetireBattleAnimation() {
			//リタイヤ台詞の場合受付嬢台詞を強制にして台詞再生
			if (Api.QuestDungeonApplication._localData.chara_info != null) {
				string unitID = string.Empty;
				if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].chara_id == 1.ToString ()) {
					//受付嬢ど素人
					unitID = "1100020";
				} else {
					//受付嬢プロ
					unitID = "1100030";
				}
				CriSoundEffectManager.unitVoicePlayCue (unitID, 8);
			} else {
				CriSoundEffectManager.unitVoicePlayCue (BattleCharacterManager.Instance._playerObjectList [0]._unitInfo.unit_id, 8);
			}
			//リタイヤ条件を代入
			BattleView.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.RETIRE;
			
			//No.1105 v01 ダンジョン攻略_バトル画面 ゲームオーバー (QUEST05)
			BattleView.Instance.GetGameOverWindow().SetActive(true);
			// The extra sound plays only when the dungeon data's continue_flag is the string "1".
			if(Api.QuestDungeonApplication._localData.continue_flag == "1"){
				//コンティニュー可能時のみ再生
				CriSoundManager.sePlayCue(9101);
			}
		}
		
		/**
		 * コンテニューフラグのHTTP通信が完了しているかを確認する処理
		 */
		private IEnumerator isHttpFin()
		{
			//全てのボタンを押せなくする
			if(BattleView.Instance.GetUICamera() == null){
				Debug.LogError("コンポーネントがないですよ");
			}
			// Turning off the UI camera blocks all NGUI input while the request is in flight; it
			// is turned back on once the loop ends.
			BattleView.Instance.GetUICamera().enabled = false;
			//シーン上にはバトル用のボタンとタッチトリガーがあるので、まとめて押せない処理にする
			GameObject loadObj = Instantiate(Resources.Load ("Prefab/Loading/ApiLoading"),Vector3.zero,Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0f,-20f,0f);
			// Yielding a bool is not a Unity yield instruction, so each pass just waits one frame
			// before checking isHttpFin again.
			while(Api.BattleContinueApplication.isHttpFin() == false){
				yield return Api.BattleContinueApplication.isHttpFin();
			}

			//ボタン再度押せるようにする
			BattleView.Instance.GetUICamera().enabled = true;
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			//レスポンス成功かフラグ状態の分岐をしておく
			if(Api.BattleContinueApplication._errorData == null){
			
				// A response with no error data but _apiSuccess false is not retried; it goes to
				// the retire sequence instead.
				if(Api.BattleContinueApplication._apiSuccess){
					//通信成功
				//次行ってみよう
					BattleCharacterManager.Instance.ContinueAllCharaHealing();
					
					//コンテニュー後のBGMを再生させる(二回目以降の判定は出来ないので、前回の判定からコピーさせる)
					if(int.Parse(Api.QuestDungeonApplication._localData.quest_data[QuestDungeonView._nowStepBackup].action_type_id) == 1){
						CriSoundManager.bgmPlayCue("bgm_40002");
					}else{
						CriSoundManager.bgmPlayCue("bgm_40001");
					}
					BattleCharacterManager.Instance.PrepareCharacterSpriteInAnimation();
					// Once the sprites are prepared, the state machine moves to
					// BATTLE_CONTINUE_POSE.
					_state = BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE;
					// The cached orb count is cut by 5 through a string round trip, so "12"
					// becomes "7". There is no lower bound, so "3" becomes "-2".
					Api.QuestDungeonApplication._localData.user_info[0].orb = (int.Parse(Api.QuestDungeonApplication._localData.user_info[0].orb) - 5).ToString();
				}else{
					//リタイヤ
					RetireBattleAnimation();
				}
			
			} else {
				//通信エラー時のメッセージ
				GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
				GameObject ob = this.gameObject;
				//popuTypeは「1つの選択肢」「2つの選択肢」「3つの選択肢」
				string popupType = string.Empty;
				string massageTitle = string.Empty;
				// Error code "9999" opens a two-choice popup: OK retries through HttpErrorOkButton
				// and Cancel leaves through HttpErrorCancelButton. Any other code opens a
				// one-choice popup whose OK calls MessageOkButton, which takes the retire path.
				// The handlers are passed as method-name strings, so renaming a method breaks its
				// popup.
				if (Api.BattleContinueApplication._errorData.errorCode == "9999"){
					//popuTypeは2つの選択肢
					popupType = "2_PopUp2Choice";
					//メッセージタイトル
					massageTitle = "エラーが発生しました";
					NguiPopupHelper popupHelper= new NguiPopupHelper();
					//ボタンを押させて通信発生させる
					popupHelper.CommonPopUpHelper(massageTitle, Api.BattleContinueApplication._errorData.errorMsg, ob, ob,
					                              "HttpErrorOkButton", "HttpErrorCancelButton", popupType, "O K", "キャンセル",
					                              NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
					
				} else{
					//popuTypeは1つの選択肢
					popupType = "1_PopUp1Choice";
					//メッセージタイトル
					massageTitle = "確認";
					NguiPopupHelper popupHelper= new NguiPopupHelper();
					
					//ボタンを押させて通信発生させる
					popupHelper.CommonPopUpHelper(massageTitle, Api.BattleContinueApplication._errorData.errorMsg, ob, null,
					                              "MessageOkButton", string.Empty, popupType, "O K", "キャンセル",
					                              NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
			}
		}
		
		
		/**
		 * アリーナ報酬のHTTP通信が完了しているかを確認する処理
		 */
		private IEnumerator isHttpFinArenaResult()
		{
			//全てのボタンを押せなくする
			if(BattleView.Instance.GetUICamera() == null){
				Debug.LogError("コンポーネントがないですよ");
			}
			BattleView.Instance.GetUICamera().enabled = false;
			//シーン上にはバトル用のボタンとタッチトリガーがあるので、まとめて押せない処理にする
			GameObject loadObj = Instantiate(Resources.Load ("Prefab/Loading/ApiLoading"),Vector3.zero,Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0f,-20f,0f);
			
			// Polls the arena-end request one frame at a time, the same way as the continue loop.
			while(Api.BattleArenaEndApplication.isHttpFin() == false){
				yield return Api.BattleArenaEndApplication.isHttpFin();
			}
			//ボタン再度押せるようにする
			BattleView.Instance.GetUICamera().enabled = true;
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			//レスポンス成功かフラグ状態の分岐をしておく
			if(Api.BattleArenaEndApplication._errorData == null){
				//演出通信成功
				BattleView.Instance.GetBattleResultView().gameObject.SetActive(true);
				// On success, the result view is activated, initialised and starts its animation.
				// This component and BattleCharacterManager are then disabled so their per-frame
				// logic stops during the result screen.
				BattleView.Instance.GetBattleResultView().Init();
				BattleView.Instance.GetBattleResultView().GetComponent<Animator>().Play("BattleResultViewAnimation");
				//報酬獲得表示へ
				BattleSequenceControl.instance.gameObject.GetComponent<BattleSequenceControl>().GetFocusObject().SetActive(false);
				BattleSequenceControl.instance.gameObject.GetComponent<BattleSequenceControl>().enabled = false;
				BattleSequenceControl.instance.gameObject.GetComponent<BattleCharacterManager>().enabled = false;
				BattleView.instance.GetCancelButton().SetActive(false);
				//プレイヤーの上に再重要へ
				BattleCharacterManager.Instance.GetHeaderBG().layer = 5;
				_state = BATTLE_SEQUENCE_STATE.NOW_BATTLE_RESULT_SHOW;
			} else {
				//通信エラー時のメッセージ
				GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
				GameObject ob = this.gameObject;
				//popuTypeは「1つの選択肢」「2つの選択肢」「3つの選択肢」
				//popuTypeは2つの選択肢
				string popupType = "2_PopUp2Choice";
				//メッセージタイトル
				string massageTitle = "確認";
				// The popup opens 0.3 seconds later through deferredInvoke. The error message is
				// read when the delay fires, not when the error branch runs.
				StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(0.3f,() =>{
					NguiPopupHelper popupHelper= new NguiPopupHelper();
					popupHelper.CommonPopUpHelper(massageTitle, Api.BattleArenaEndApplication._errorData.errorMsg, ob, ob,
					                              "HttpErrorArenaRetryButton", "HttpErrorArenaCancelButton", popupType, "O K", "キャンセル",
					                              NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}));
			}
		}
		/**
		*アリーナ報酬リトライ
		*/
		public void HttpErrorArenaRetryButton()
		{
			CriSoundManager.sePlayCue(9105);
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			if (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null) {
				Destroy (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}
			// Sets the flag, resends the arena-end request with the stored _battleVersusResult and
			// restarts polling.
			_arenaApiFlag = true;
			new Api.BattleArenaEndApplication(_battleVersusResult);
			StartCoroutine(isHttpFinArenaResult());
		}
		/**
		 * アリーナ報酬HTTP通信 キャンセルボタン
		 * */
		public void HttpErrorArenaCancelButton()
		{
			CriSoundManager.sePlayCue(9106);
			// Cancelling the arena retry leaves the battle and redirects to the "01_Start" scene.
			SceneManager.NextSceneRedirect("01_Start");
		}
		
		/**
		 * リタイヤフラグのHTTP通信が完了しているかを確認する処理
		 */
		private IEnumerator isHttpFinRetire()
		{
			//全てのボタンを押せなくする
			if(BattleView.Instance.GetUICamera() == null){
				Debug.LogError("コンポーネントがないですよ");
			}
			// Same input lock and loading overlay as in isHttpFin, but this one waits for the
			// retire request.
			BattleView.Instance.GetUICamera().enabled = false;
			//シーン上にはバトル用のボタンとタッチトリガーがあるので、まとめて押せない処理にする
			GameObject loadObj = Instantiate(Resources.Load ("Prefab/Loading/ApiLoading"),Vector3.zero,Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0f,-20f,0f);
			
			while(Api.BattleContinueApplication.isHttpFin() == false){
				yield return Api.BattleContinueApplication.isHttpFin();
			}
			//ボタン再度押せるようにする
			BattleView.Instance.GetUICamera().enabled = true;
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			//レスポンス成功かフラグ状態の分岐をしておく
			if(Api.BattleContinueApplication._errorData == null){
				//通信成功
				RetireBattleAnimation();
			} else {
				//通信エラー時のメッセージ
				GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
				GameObject ob = this.gameObject;
				//popuTypeは「1つの選択肢」「2つの選択肢」「3つの選択肢」
				//popuTypeは2つの選択肢
				string popupType = "2_PopUp2Choice";
				//メッセージタイトル
				string massageTitle = "確認";
				NguiPopupHelper popupHelper= new NguiPopupHelper();
				// OK calls MessageOkButton, which runs RetireBattle again and so resends the
				// retire request on the ordinary path. Cancel goes to HttpErrorCancelButton.
				popupHelper.CommonPopUpHelper(massageTitle, Api.BattleContinueApplication._errorData.errorMsg, ob, ob,
				                              "MessageOkButton", "HttpErrorCancelButton", popupType, "O K", "キャンセル",
				                              NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
		}
		/**
		 * リタイヤ確認OKボタン押した時の処理
		 * */
		public void MessageOkButton()
		{
			CriSoundManager.sePlayCue(9105);
            // Restores input and removes any leftover loading animation before retrying, so the
            // next coroutine starts from a clean overlay.
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			if (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null) {
				Destroy (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}
			// RetireBattle picks its branch again, so a raid or auto battle skips the network on
			// this retry.
			RetireBattle();
		}
		/**
		 * コンテニューフラグ通信エラー時にリトライが押された時の処理
		 * */
		public void HttpErrorOkButton()
		{
			CriSoundManager.sePlayCue(9105);
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			if (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null) {
				Destroy (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}
			// Retries the continue request from the start, replaying the sound and starting a new
			// isHttpFin coroutine.
			ContinueBattle();
		}

		/// <summary>
		/// Restores input and goes straight to the retire sequence with no request and no sound.
		/// </summary>
		public void MessageOkRetireButton()
		{
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			if (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null) {
				Destroy (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}
			RetireBattleAnimation();
		}
		
		/// <summary>
		/// Does the same as MessageOkButton: sound, restore input, clear the loading animation and
		/// rerun RetireBattle.
		/// </summary>
		public void HttpErrorOkRetireButton()
		{
			CriSoundManager.sePlayCue(9105);
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			if (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null) {
				Destroy (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}
			RetireBattle();
		}
		
		/**
		 * ゲームオーバー処理で、ダングルオーバーのキャンセルボタンが押された時の処理
		 * */
		public void HttpErrorCancelButton()
		{
			// Abandons the dungeon run and clears the saved post-battle data: step, gold,
			// materials and parameters.
			CriSoundManager.sePlayCue(9106);
			
			//直前に戦闘した時にゲットした各情報を戦闘開始前の状態に戻す（初期化）
			QuestDungeonView._ReturnFromBattle = false; 	//バトルから戻って来た判定(false：戻って来ていない)
			QuestDungeonView._nowStepBackup = 0;			//直前に戦闘を終えた時点でのステップ
			QuestDungeonView._GoldBackup = 0;				//直前に戦闘を終えた時点でゲットしたゴールド
			QuestDungeonView._GetMaterialListBackup = null;	//直前に戦闘を終えた時点でゲットした素材
			QuestDungeonView._parameterBackup = null;		//直前に戦闘を終えた時点で消費するpt値、スキル値、スタミナ値
			
			// Stores the current scene and "01_Start" under the before and after queue keys, then
			// redirects through the "99_Loading" scene.
			CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",Application.loadedLevelName);
			CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY","01_Start");
			
			SceneManager.NextSceneRedirect("99_Loading");
		}
	}
}

/*
 * Shows one serial-code campaign entry and sends the code the player types for it. The send button
 * checks the input, sends SerialCodeSendApplication with this GameObject's name as the serial ID,
 * and starts IsHttpFin. IsHttpFin marks the send as in progress on MainQuestButtonManager, waits
 * for the request, and opens a result popup. On success, OkSendButton reloads the main quest scene
 * through the loading scene. On error or empty input, OkButton restores UI input and removes any
 * loading animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using ButtonManager;
using Extention;
using Helper;

namespace ViewLogic
{
	public class SerialCodeItem : MonoBehaviour
	{
		[SerializeField]
		private UILabel _inputPeriod;				// 入力期限
		[SerializeField]
		private UILabel _exitPeriod;				// 有効期限
		[SerializeField]
		private UILabel _title;						// タイトル
		[SerializeField]
		private UILabel _serialCode;				// 入力コード欄

		private static GameObject go; // インスタンス用

		/** 初期化処理 **/
		public void Init(Api.QuestInfoEntity.SerialInfo item)
		{
			// Each label is filled only if it is assigned, and the dates are shown as the raw
			// strings from the entry.
			if(_inputPeriod != null)
			{
				_inputPeriod.text = item.start_date;
			}
			if(_exitPeriod != null)
			{
				_exitPeriod.text = item.end_date;
			}
			if(_title != null)
			{
				_title.text = item.serial_title;
			}
		}

		/** 送信ボタン押下処理 **/
		public void SendSeiralCodeButton()
		{
			CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
			
			// 通信、未入力チェック
			if(_serialCode != null)
			{
				// The GameObject name identifies which serial campaign the typed code is sent for.
				string serialCode = this.transform.gameObject.name;
				if(_serialCode.text != string.Empty)
				{
					new Api.SerialCodeSendApplication(serialCode, _serialCode.text);
					StartCoroutine(IsHttpFin());
				}
				else
				{
					// For empty input the NGUI camera is turned off while the popup is shown, and
					// OkButton turns it back on.
					GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
					var _instance = this.gameObject;
					
					new NguiPopupHelper().CommonPopUpHelper("シリアルコード",
					                                        "シリアルコードを入力してください",
					                                        _instance,
					                                        _instance,
					                                        "OkButton",
					                                        String.Empty,
					                                        "1_PopUp1Choice",
					                                        "O K",
					                                        "キャンセル",
					                                        NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
			}
		}

		/** OKボタン処理 **/
		public void OkButton()
		{
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			if(GameObject.FindGameObjectWithTag(TagManager.API_LOADING_ANIMATION) != null)
			{
				GameObject.Destroy(GameObject.FindGameObjectWithTag(TagManager.API_LOADING_ANIMATION));
			}
		}

		// 通信完了チェック
		private IEnumerator IsHttpFin()
		{
			// This SerialCodeHandler(true) call is matched by a false call, either on the error
			// path below or in OkSendButton after success.
			MainQuestButtonManager.Instance.SerialCodeHandler(true);
			
			GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;       
			loadObj.transform.localPosition = new Vector3(0, -20f, 0);

			while(!Api.SerialCodeSendApplication.isHttpFin())
			{
				// Yielding a bool waits one frame, so the request is polled once per frame until
				// it finishes.
				yield return Api.SerialCodeSendApplication.isHttpFin();
			}

			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			var _instance = this.gameObject;
			// The reward popup is shown only when the send API reports no error.
			if(Api.SerialCodeSendApplication._errorData == null)
			{
				new NguiPopupHelper().CommonPopUpHelper("シリアルコード",
				                                        "報酬を受取りました\nプレゼントをご確認ください",
				                                        _instance,
				                                        _instance,
				                                        "OkSendButton",
				                                        String.Empty,
				                                        "1_PopUp1Choice",
				                                        "O K",
				                                        "キャンセル",
				                                        NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
			else
			{
				MainQuestButtonManager.Instance.SerialCodeHandler(false);
				new NguiPopupHelper().CommonPopUpHelper("シリアルコード",
				                                        Api.SerialCodeSendApplication._errorData.errorMsg,
				                                        _instance,
				                                        _instance,
				                                        "OkButton",
				                                        String.Empty,
				                                        "1_PopUp1Choice",
				                                        "O K",
				                                        "キャンセル",
				                                        NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
			// The success flag is cleared only after the result popup is built, so each new send
			// starts from false.
			Api.SerialCodeSendApplication._success = false;
		}

		/** 送信ポップアップ処理 **/
		public void OkSendButton()
		{
			MainQuestButtonManager.Instance.SerialCodeHandler(false);

			new NguiPopupHelper().CommonPopUpDestroy();
			// Both queue keys name the main quest scene, so the loading scene reloads the current
			// screen and shows the reward state.
			CommonPlayerPrefs.CommonSetString(SceneSaveKeys.SCENE_AFTER_QUEUE_SAVE_KEY,  "03_MainQuest");
			CommonPlayerPrefs.CommonSetString(SceneSaveKeys.SCENE_BEFORE_QUEUE_SAVE_KEY, "03_MainQuest");
			SceneManager.NextSceneRedirect("99_Loading");
		}
	}
}

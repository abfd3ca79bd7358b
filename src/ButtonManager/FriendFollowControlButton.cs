/*
 * Sends follow-related update requests and refreshes the friend screen when they finish.
 * FollowButton picks update type 3, 1 or 2 from the static followerFlag and followFlag, sends it
 * with the matching stored ID, and starts a coroutine. The coroutine blocks touch and polls the
 * request. On success it closes the follow popup and rebuilds the tab named by WindowState through
 * FriendButtonManager. On error it shows a popup whose buttons call MessageOkButton,
 * HttpErrorOkButton or HttpErrorCancelButton on this object.
 */
using Extention;

using System.Collections;
using UnityEngine;
using Api;

using ViewLogic;
using Helper;

namespace ButtonManager
{
	public class FriendFollowControlButton : MonoBehaviour
	{
		[SerializeField]
		UICamera _uiCamera;
	#region global values
		/// <summary>
		/// Static flags that choose the update type in FollowButton. followerFlag takes priority
		/// over followFlag.
		/// </summary>
		public static bool followFlag;
		public static bool followerFlag;
	#endregion

		/// <summary>
		/// Shared tab state written by FriendButtonManager's Init methods. The switch in isHttpFin
		/// matches it against the raw values 3, 4 and 6.
		/// </summary>
		public static int WindowState;

		public void FollowButton()
		{
            //クリック音
            CriSoundManager.sePlayCue(9105);
            int updateType;
			// Type 3 uses the ID from FriendOutFollowerPopUpShowButton. Types 1 and 2 use
			// FriendFollowPopUpShowButton's ID. The type is sent as a string, for example "3".
			if(followerFlag)
			{
				updateType = 3;
				new UserFriendUpdateApplication().UpdateApplication(FriendOutFollowerPopUpShowButton._FollowID , updateType.ToString() );
			}
            else if(followFlag)
            {
				updateType = 1;
				new UserFriendUpdateApplication().UpdateApplication(FriendFollowPopUpShowButton._FollowID , updateType.ToString() );
            }
			else
			{
				updateType = 2;
				new UserFriendUpdateApplication().UpdateApplication(FriendFollowPopUpShowButton._FollowID , updateType.ToString() );
			}

			StartCoroutine(isHttpFin());
		}

		IEnumerator isHttpFin () {
			bool status = true;
			if(_uiCamera == null)
			{
				Debug.LogError("コンポーネントがないですよ");
			}
			_uiCamera.enabled = false;
			GameObject loadObj = Instantiate (Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3 (0, -20, 0);
			while(!Api.UserFriendUpdateApplication.isHttpFin())
			{
				yield return Api.UserFriendUpdateApplication.isHttpFin() == status;
			}
			//複数回このメソッドでビューを再生成するので、ここで毎回init
			if(UserFriendUpdateApplication._errorData == null || UserFriendUpdateApplication._errorData.errorCode != "9999")
			{
				followerFlag = false;
			}
			// Resets the static success flag so the next request is waited on from scratch.
			Api.UserFriendUpdateApplication._success = false;
			if(UserFriendUpdateApplication._errorData == null)
			{
				_uiCamera.enabled = true;
				Destroy(loadObj);
				FriendButtonManager _instance;
	            _instance = SingletonMonoBehaviourFast<FriendButtonManager>.Instance;
	            _instance.UserFollowPopUpCancelButton();
				// Rebuilds whichever tab is active. With sorting on, the follow and follower cases
				// re-sort through FriendListSortButton. Case 6 starts a fresh search, using the
				// search text still stored on FriendSearchButton.
				switch(WindowState)
				{
                    case 3: //フォロー
						if(FriendButtonManager._isFriendListSort)
						{
							//追加の為、ソートリストを作り直しました
							_instance.FriendListSortButton();
						}	
						else
						{
							_instance.FollowInit();
						}
						SingletonMonoBehaviourFast<FollowView>.Instance._currentPage = 0;
					break;
                    case 4: //フォロワー
						_instance.FollowerInit();
						if(FriendButtonManager._isFriendListSort)
						{
							//追加の為、ソートリストを作り直しました
							_instance.FriendListSortButton();
						}	
						else
						{
							_instance.FollowerInit();
						}
						SingletonMonoBehaviourFast<FollowerView>.Instance._currentPage = 0;
					break;
                    case 6: //ユーザー検索
						_instance.UpdateSearchedUserPanels();
						SingletonMonoBehaviourFast<UserSearchView>.Instance._currentPage = 0;
					break;
				}
			}
			else
			{
				// On error, the camera is found by the NguiCamera tag. Its touch stays off until a
				// popup button handler turns it back on.
				GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
				GameObject instance = gameObject;
				string popupType;
				string massageTitle;

				// Only code "9999" gets the two-choice popup with retry and cancel. Any other code
				// gets the one-choice popup handled by MessageOkButton.
				if(Api.UserFriendUpdateApplication._errorData.errorCode == "9999" )
				{
					popupType = "2_PopUp2Choice";
					massageTitle = "エラーが発生しました";
					NguiPopupHelper popupHelper = new NguiPopupHelper();
					popupHelper.CommonPopUpHelper(
                        messageTitle:massageTitle , 
                        message:Api.UserFriendUpdateApplication._errorData.errorMsg , 
                        okObj:instance , 
                        ngObj:instance,
						okObjMethodName:"HttpErrorOkButton",
						ngObjMethodName:"HttpErrorCancelButton",
						targetObjName:popupType,
						okLabel:"O K",
						ngLabel:"キャンセル",
						popupAnimationID:NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
				else
				{
					popupType = "1_PopUp1Choice";
					massageTitle = "確認";
					NguiPopupHelper popupHelper = new NguiPopupHelper();
					popupHelper.CommonPopUpHelper(
						messageTitle:massageTitle ,
						message:Api.UserFriendUpdateApplication._errorData.errorMsg,
						okObj:instance,
						ngObj: null,
						okObjMethodName:"MessageOkButton",
						ngObjMethodName:string.Empty,
						targetObjName:popupType,
						okLabel:"O K",
						ngLabel:"キャンセル",
						popupAnimationID:NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
				
			}
		}
		/// <summary>
		/// OKボタン処理
		/// </summary>
		public void MessageOkButton()
		{
			// Turns touch back on and removes any object tagged API_LOADING_ANIMATION, if one
			// exists.
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			if(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null)
			{
				Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}

		}

        /// <summary>
        /// 通信エラーOKボタン
        /// </summary>
    public void HttpErrorOkButton()
		{
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			if(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null)
			{
				Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
			}
			// OK on a "9999" error retries with the same flags, so a follower update is resent
			// as type 3.
			FollowButton();
		}

		//キャンセルボタン
		public void HttpErrorCancelButton()
		{
			//クリック音
			CriSoundManager.sePlayCue(9106);
			// The follower update kept for a retry is given up, so a later follow is not sent as
			// type 3.
			followerFlag = false;
            SceneManager.NextSceneRedirect("01_Start");
		}
	}
}

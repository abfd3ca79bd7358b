/*
 * Drives the friend screen's follow, follower and user-search tabs. Tab handlers reset both pagers
 * and call an Init method. Each Init method writes the static
 * FriendFollowControlButton.WindowState, shows or hides the pager, count labels and search
 * widgets, clears the other tabs' panels, and rebuilds entries from the shared local friend data.
 * Sorting and searching also end by rebuilding the current tab's view. A search starts a request
 * and then waits for it in a coroutine that blocks touch until the request finishes.
 */
using Helper;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Api;
using ViewLogic;
using Extention;

namespace ButtonManager
{
	/// <summary>
	/// Other classes reach the single instance through
	/// SingletonMonoBehaviourFast&lt;FriendButtonManager&gt;.Instance, as FriendFollowControlButton
	/// does after a follow update.
	/// </summary>
	public class FriendButtonManager : SingletonMonoBehaviourFast<FriendButtonManager>
	{
		#region Implicit References
		[SerializeField]
		GameObject _FriendList;

		[SerializeField]
		GameObject _selfFollow;
		[SerializeField]
		GameObject _selfFollower;

		[SerializeField]
		GameObject _userSearch;

		[SerializeField]
		GameObject _seachButton;

		[SerializeField]
		GameObject _FollowPopUp;

		public UILabel _FollowPopUpMessage;
		public UILabel _FollowPopUpButtonMessage;

		[SerializeField]
		UILabel _FollowUserName;

		[SerializeField]
		GameObject _labelPanel;

		public string _FollowUserID;
		#endregion

		#region Explicit References
		//タッチ制御
		[SerializeField]
		UICamera _uiCamera;
		
		#region PagerLayers
		[SerializeField]
		GameObject _arrowButtons;
		[SerializeField]
		GameObject _pagerLabel;
		#endregion
		
		#region SortingLayers
		[SerializeField]
		GameObject _sortTypePanel;
		[SerializeField]
		GameObject _sortTypeButton;
		#endregion

		#region LayerManagement
		[SerializeField]
		GameObject _footer;
		#endregion

		#endregion

		#region Private Values
		/// <summary>
		/// Set to true by FriendListSortButton, and this class has no code that clears it. While it
		/// is true, a finished search or follow update re-runs FriendListSortButton instead of a
		/// plain Init, so the chosen order is applied again.
		/// </summary>
		public static bool _isFriendListSort;
		/// <summary>
		/// Static store for the latest user-search response. The search view is built only from
		/// search_list[0], and isHttpFin skips redrawing while this is null.
		/// </summary>
		public static Api.UserFriendEntity.UserSearch UserSearchLocalData;
		#endregion

		#region UI Buttons
		//フォローってタブボタン
		public void TabFollowButton()
		{
            //windowState==3ならフォローボタンを押しているか判断して制御
            if (FriendFollowControlButton.WindowState != (int)WindowState.Follow)
            {
                //クリック音
                CriSoundManager.sePlayCue(9105);
                //画面遷移する前に、ページャーを1ページ目にバックしておきます　use static
                SingletonMonoBehaviourFast<FollowerView>.Instance._currentPage = 0;
                SingletonMonoBehaviourFast<FollowView>.Instance._currentPage = 0;
				//初期化　Initializer
				this._sortTypeButton.SetActive(true);
				// FollowInit sets WindowState to Follow, so the guard above ignores further taps
				// on this tab until another tab is chosen.
				FollowInit();
            }

        }

		//フォロワーってタブボタン
		public void TabFollowerButton()
		{
            //windowState==4ならフォロワーボタンを押しているか判断して制御
            if (FriendFollowControlButton.WindowState != (int)WindowState.Follower)
            {
                //クリック音
                CriSoundManager.sePlayCue(9105);
                //画面遷移する前に、ページャーを1ページ目にバックしておきます
                SingletonMonoBehaviourFast<FollowerView>.Instance._currentPage = 0;
                SingletonMonoBehaviourFast<FollowView>.Instance._currentPage = 0;
				//初期化　Initializer
				this._sortTypeButton.SetActive(true);
				// Sets WindowState to Follower, which makes the guard skip repeat taps.
				FollowerInit();
            }
        }

		//ユーザー検索ってタブボタン
		public void TabUserSearchButton()
		{
            //windowState==5ならユーザー検索ボタンを押しているか判断して制御
            if (FriendFollowControlButton.WindowState != (int)WindowState.UserSearch)
            {
                //クリック音
                CriSoundManager.sePlayCue(9105);
                //画面遷移する前に、ページャーを1ページ目にバックしておきます
                SingletonMonoBehaviourFast<FollowerView>.Instance._currentPage = 0;
                SingletonMonoBehaviourFast<FollowView>.Instance._currentPage = 0;
				//初期化　Initializer
				this._sortTypeButton.SetActive(false);
				UserSearchInit();
            }

        }
		//ユーザー検索後の閉じるボタン 
		public void UserSearchCloseButton()
		{
			// Hides the search input and its button, so only the results stay visible. isHttpFin
			// calls this once results are drawn.
			if(this._userSearch != null)
			{
				this._userSearch.SetActive(false);
			}

			if(this._seachButton != null)
			{
				this._seachButton.SetActive(false);
			}
		}

		/// <summary>
		/// フォロー許可申請ポップアップ・ユーザーIDセットして連れてくる　＆　ポップアップ表示
		/// </summary>
		public void UserFollowPopUpShowButton()
		{
			if( this._FollowPopUp != null)
			{
				CriSoundManager.sePlayCue(9105);
				this._FollowPopUp.SetActive(true);
			}
		}

		/// <summary>
		/// フォロー許可申請ポップアップキャンセル
		/// </summary>
		public void UserFollowPopUpCancelButton()
		{
			if(this._FollowPopUp != null)
			{
				// The cancel plays cue 9104, not the 9105 cue used when the popup opens.
				CriSoundManager.sePlayCue(9104);
				this._FollowPopUp.SetActive(false);
			}
		}
		#endregion
		
		#region UI Events
		public void SortPanelOpen()
		{
			// Moves every object under the list and the footer to the Ignore Raycast layer, so
			// touches reach only the sort panel. If either reference is unassigned, neither one is
			// moved.
			if(_FriendList != null && _footer != null)
			{
				LayerManager.SetAllLayerChange(_FriendList.transform , LayerMask.NameToLayer("Ignore Raycast") );
				LayerManager.SetAllLayerChange(_footer.transform , LayerMask.NameToLayer("Ignore Raycast") );
			}

			if(this._sortTypePanel != null)
			{
				this._sortTypePanel.SetActive(true);
			}
		}

		public void SortPanelClose()
		{
			if(_FriendList != null && _footer != null)
			{
				// Restores the list and footer to the "UI" layer, whatever layer they were on
				// before SortPanelOpen ran.
				LayerManager.SetAllLayerChange(_FriendList.transform , LayerMask.NameToLayer("UI") );
				LayerManager.SetAllLayerChange(_footer.transform , LayerMask.NameToLayer("UI") );
			}

			if(this._sortTypePanel != null)
			{
				this._sortTypePanel.SetActive(false);
			}
		}

		//ソートじゃーん！
		public void FriendListSortButton()
		{
			Debug.Log(" ここでソートを変換する処理を入れるよ ");
			// Setting the flag makes later rebuilds after a search or follow update go back
			// through this method.
			_isFriendListSort = true;
			//フォローをとったとき
			if(FriendFollowControlButton.WindowState == (int)WindowState.Follow )
			{
				FriendSortAlgorithm _sortAlgorithm = new FriendSortAlgorithm();
				// The sort key (1 or 2) and the order come from statics on
				// SortFriendListChangesButton. For example, "Desc" with type 2 on the follow tab
				// runs QuickSort(2, Desc, Follow). If either value matches none of these cases, no
				// sort runs, but the page reset and rebuild below still happen.
				if(SortFriendListChangesButton._ascOrDesc == "Asc")
				{
					if(SortFriendListChangesButton._selectType == 1)
					{
						_sortAlgorithm.QuickSort(1,(int)ApiData.AscOrDesc.Asc,(int)WindowState.Follow); //CharaCustomize
					}
					else if(SortFriendListChangesButton._selectType == 2)
					{
						_sortAlgorithm.QuickSort(2,(int)ApiData.AscOrDesc.Asc,(int)WindowState.Follow); //Lv
					}
				}
				else if(SortFriendListChangesButton._ascOrDesc == "Desc")
				{
					if(SortFriendListChangesButton._selectType == 1)
					{
						_sortAlgorithm.QuickSort(1,(int)ApiData.AscOrDesc.Desc,(int)WindowState.Follow); //CharaCustomize
					}
					else if(SortFriendListChangesButton._selectType == 2)
					{
						_sortAlgorithm.QuickSort(2,(int)ApiData.AscOrDesc.Desc,(int)WindowState.Follow); //Lv
					}
				}
				// Goes back to page 0 before rebuilding, so the newly ordered list is shown from
				// its start.
				SingletonMonoBehaviourFast<FollowView>.Instance._currentPage = 0;
				FollowInit();
			}	//フォロワーをとったとき
			else if(FriendFollowControlButton.WindowState == (int)WindowState.Follower )
			{
				FriendSortAlgorithm _sortAlgorithm = new FriendSortAlgorithm();
				if(SortFriendListChangesButton._ascOrDesc == "Asc")
				{
					if(SortFriendListChangesButton._selectType == 1)
					{
						_sortAlgorithm.QuickSort(1,(int)ApiData.AscOrDesc.Asc,(int)WindowState.Follower); //CharaCustomize
					}
					else if(SortFriendListChangesButton._selectType == 2)
					{
						_sortAlgorithm.QuickSort(2,(int)ApiData.AscOrDesc.Asc,(int)WindowState.Follower); //Lv
					}
				}
				else if(SortFriendListChangesButton._ascOrDesc == "Desc")
				{
					if(SortFriendListChangesButton._selectType == 1)
					{
						_sortAlgorithm.QuickSort(1,(int)ApiData.AscOrDesc.Desc,(int)WindowState.Follower); //CharaCustomize
					}
					else if(SortFriendListChangesButton._selectType == 2)
					{
						_sortAlgorithm.QuickSort(2,(int)ApiData.AscOrDesc.Desc,(int)WindowState.Follower); //Lv
					}
				}
				
				SingletonMonoBehaviourFast<FollowerView>.Instance._currentPage = 0;
				FollowerInit();
			}	//ユーザー検索をとったとき
			else if(FriendFollowControlButton.WindowState == (int)WindowState.UserSearch)
			{
				FriendSortAlgorithm _sortAlgorithm = new FriendSortAlgorithm();
				if(SortFriendListChangesButton._ascOrDesc == "Asc")
				{
					if(SortFriendListChangesButton._selectType == 1)
					{
						_sortAlgorithm.QuickSort(1,(int)ApiData.AscOrDesc.Asc,(int)WindowState.UserSearch); //CharaCustomize
					}
					else if(SortFriendListChangesButton._selectType == 2)
					{
						_sortAlgorithm.QuickSort(2,(int)ApiData.AscOrDesc.Asc,(int)WindowState.UserSearch); //Lv
					}
				}
				else if(SortFriendListChangesButton._ascOrDesc == "Desc")
				{
					if(SortFriendListChangesButton._selectType == 1)
					{
						_sortAlgorithm.QuickSort(1,(int)ApiData.AscOrDesc.Desc,(int)WindowState.UserSearch); //CharaCustomize
					}
					else if(SortFriendListChangesButton._selectType == 2)
					{
						_sortAlgorithm.QuickSort(2,(int)ApiData.AscOrDesc.Desc,(int)WindowState.UserSearch); //Lv
					}
				}
				SingletonMonoBehaviourFast<UserSearchView>.Instance._currentPage = 0;
				// The search tab has no Init helper, so the search view is rebuilt here straight
				// from search_list[0], with a move argument of 0.
				this._FriendList.GetComponent<UserSearchView>().Init(UserSearchLocalData.search_list[0], 0);
			}
		}		
		#endregion

		#region UI Loaders 　※UIを構成するViewを生成する処理メソッド群
		public void FollowInit()
		{
			Debug.Log("Follow 初期化");
			// WindowState is written first. Tab guards, FriendListSortButton and
			// FriendFollowControlButton's post-update switch all branch on it.
			FriendFollowControlButton.WindowState = (int)WindowState.Follow;
			
			if(this._arrowButtons != null)
			{
				this._arrowButtons.SetActive(true);
			}

			if(this._pagerLabel != null)
			{
				this._pagerLabel.SetActive(true);
			}

			if(this._selfFollow != null)
			{
				this._selfFollow.SetActive(true);
			}

			if(this._selfFollower != null)
			{
				this._selfFollower.SetActive(false);
			}
			
			//ユーザー検索を非表示に
			if(this._userSearch != null && this._labelPanel != null)
			{
				this._userSearch.SetActive(false);
				this._FriendList.GetComponent<UserSearchView>().DeleteSearchPanels();
			}

			if(this._seachButton != null)
			{
				this._seachButton.SetActive(false);
			}

			if(this._selfFollow != null || this._selfFollower != null)
			{
				// Clears the follower tab's entries, then adds one FollowView entry for each
				// element of follow_list.
				this._FriendList.GetComponent<FollowerView>().DeleteFollowerPanels();
				// 作るぜ
				foreach(Api.UserFriendEntity.UserList _friendList in UserFriendViewManager.UserFriendLocalData.follow_list)
				{
					this._FriendList.GetComponent<FollowView>().Init(_friendList, (int)InitViewManager.MoveUpDown.FIRST_TIME);
				}

				if(UserFriendViewManager.UserFriendLocalData != null)
				{
					// all_count is a string taken from the first element. For example, "12" with
					// follow_max_count 50 gives "フォロー数:12/50". When it is "0", an empty message is
					// shown and the pager is hidden, since there is nothing to page through.
					if(UserFriendViewManager.UserFriendLocalData.follow_list[0].all_count != "0")
					{
						this._selfFollow.GetComponent<UILabel>().text = "フォロー数:" + UserFriendViewManager.UserFriendLocalData.follow_list[0].all_count + "/" + UserFriendViewManager.UserFriendLocalData.follow_max_count;
					}
					else
					{
						this._selfFollow.GetComponent<UILabel>().text = "フォローしてません";
						if(this._arrowButtons != null)
						{
							this._arrowButtons.SetActive(false);
						}

						if(this._pagerLabel != null)
						{
							this._pagerLabel.SetActive(false);
						}
					}
				}

			}
		}

		public void FollowerInit()
		{
			// Mirrors FollowInit for the follower tab: it clears FollowView entries and builds
			// FollowerView entries from follower_list.
			FriendFollowControlButton.WindowState = (int)WindowState.Follower;
			Debug.Log("Follower 初期化");

			if(this._arrowButtons != null)
			{
				this._arrowButtons.SetActive(true);
			}

			if(this._pagerLabel != null)
			{
				this._pagerLabel.SetActive(true);
			}

			if(this._selfFollow != null)
			{
				this._selfFollow.SetActive(false);
			}

			if(this._selfFollower != null)
			{
				this._selfFollower.SetActive(true);
			}
			
			//ユーザー検索を非表示に
			if(this._userSearch != null)
			{
				this._userSearch.SetActive(false);
				this._FriendList.GetComponent<UserSearchView>().DeleteSearchPanels();
			}

			if(this._seachButton != null)
			{
				this._seachButton.SetActive(false);
			}
			
			if(this._selfFollow != null || this._selfFollower != null)
			{
				this._FriendList.GetComponent<FollowView>().DeleteFollowPanels();
				foreach(Api.UserFriendEntity.UserList _followerList in UserFriendViewManager.UserFriendLocalData.follower_list)
				{

					this._FriendList.GetComponent<FollowerView>().Init(_followerList, (int)InitViewManager.MoveUpDown.FIRST_TIME);
				}

				if(UserFriendViewManager.UserFriendLocalData != null)
				{
					// As in FollowInit, the total comes from follower_list[0].all_count. A value
					// of "0" shows the no-followers text and hides the pager.
					if(UserFriendViewManager.UserFriendLocalData.follower_list[0].all_count != "0")
					{
						this._selfFollower.GetComponent<UILabel>().text = "フォロワー数:" +  UserFriendViewManager.UserFriendLocalData.follower_list[0].all_count + "/" + UserFriendViewManager.UserFriendLocalData.follower_max_count;
					}
					else
					{
						this._selfFollower.GetComponent<UILabel>().text = "フォロワーはいません";
						if(this._arrowButtons != null)
						{
							this._arrowButtons.SetActive(false);
						}

						if(this._pagerLabel != null)
						{
							this._pagerLabel.SetActive(false);
						}
					}
				}
			}
		}

		/// <summary>
		/// ユーザー検索タブボタン初期化
		/// </summary>
		public void UserSearchInit()
		{
			// Only sets up an empty search screen. The pager and both count labels are hidden, and
			// the search box and button are shown. Results appear only after
			// UpdateSearchedUserPanels finishes.
			FriendFollowControlButton.WindowState = (int)WindowState.UserSearch;
			
			if(this._arrowButtons != null)
			{
				this._arrowButtons.SetActive(false);
			}

			if(this._pagerLabel != null)
			{
				this._pagerLabel.SetActive(false);
			}
			
			if(this._selfFollow != null)
			{
				this._selfFollow.SetActive(false);
			}

			if(this._selfFollower != null)
			{
				this._selfFollower.SetActive(false);
			}
			
			if(this._userSearch != null)
			{
				// _labelPanel is hidden whenever the search box is shown.
				this._labelPanel.SetActive(false);
				this._userSearch.SetActive(true);
			}

			if(this._seachButton != null)
			{
				this._seachButton.SetActive(true);
			}
			
			if(this._selfFollow != null || this._selfFollower != null)
			{
				// Clears all three tabs' entries, so the search tab starts with no panels until a
				// search completes.
				this._FriendList.GetComponent<FollowView>().DeleteFollowPanels();
				this._FriendList.GetComponent<FollowerView>().DeleteFollowerPanels();
				if(this._userSearch != null)
				{
					this._FriendList.GetComponent<UserSearchView>().DeleteSearchPanels();
				}
			}
		}

		/// <summary>
		/// ユーザー検索を行ったときにセンター画面のパネルを更新します
		/// </summary>
		public void UpdateSearchedUserPanels()
		{
			// The request object is not kept. Completion is read through the static isHttpFin and
			// _success members that the coroutine polls.
			new Api.UserFriendSearchApplication(FriendSearchButton._searchUserMessage);
			StartCoroutine(isHttpFin());
		}

		public void FollowPopupUserName(string Name)
		{
			// Fills in the user name shown in the follow popup.
			this._FollowUserName.text = Name;
		}

		#endregion
		
		#region Loaders
		/// <summary>
		/// ユーザー検索表示、終了待機コルーチン
		/// </summary>
		/// <returns></returns>
		IEnumerator isHttpFin () {
			bool status = true;
			if(_uiCamera == null)
			{
				Debug.LogError("コンポーネントがないですよ");
			}
			// Touch input stays off until the request finishes, so tabs and buttons can't be
			// pressed during the search.
			_uiCamera.enabled = false;
			GameObject loadObj = Instantiate (Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			// Moves the loading prefab to local position (0, -20, 0).
			loadObj.transform.localPosition = new Vector3 (0, -20, 0);
			// Polls the static finished flag once per frame. The yielded comparison result is
			// ignored by Unity, which only waits a frame.
			while(!Api.UserFriendSearchApplication.isHttpFin())
			{
				yield return Api.UserFriendSearchApplication.isHttpFin() == status;
			}
			// Resets the shared success flag so the next search waits for its own response.
			Api.UserFriendSearchApplication._success = false;
			this._uiCamera.enabled = true;
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			// If no search data came back, the view is left unchanged and the search box stays
			// open.
			if(UserSearchLocalData != null)
			{
				// 作ったUserSearchViewをリセットして、再描写するぜ
				this._FriendList.GetComponent<UserSearchView>().DeleteSearchPanels();
				
				if(_isFriendListSort)
				{
					// With sorting active, FriendListSortButton sorts and then rebuilds the search
					// view itself.
					FriendListSortButton();
				}
				else
				{
					this._FriendList.GetComponent<UserSearchView>().Init(UserSearchLocalData.search_list[0], (int)InitViewManager.MoveUpDown.FIRST_TIME);
				}
				UserSearchCloseButton();
			}
		}

		/// <summary>
		/// ユーザのフレンド情報をプレイヤープリファレンスからローカルデータに取ってくるよ
		/// </summary>
		/// <returns></returns>
		IEnumerator UserFriendInitLoad()
		{
			// Reads the friend data stored under "user_friend" once. The loop then waits one frame
			// at a time until the shared field is non-null.
			UserFriendViewManager.UserFriendLocalData = UserFriendPlayerPrefs.UserFriendLoad <UserFriendEntity.UserFriend>("user_friend");
			
			while(UserFriendViewManager.UserFriendLocalData == null)
			{
				yield return !(UserFriendViewManager.UserFriendLocalData == null);
			}
		}
		#endregion
	}
}

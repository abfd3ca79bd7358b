/*
 * Builds one page of user search results as a scrolling list of friend panels. Init clears the old
 * panels, creates a panel prefab for each user on the requested page, up to twenty, and slides
 * each one in with a staggered tween. It also sets the arrow buttons and the page label.
 * LeftButton and RightButton move _currentPage and rebuild from the first cached search result,
 * but only while the window is in the user search state.
 */
using UnityEngine;
using Api;
using System.Collections.Generic;
using System;
using ButtonManager;


namespace ViewLogic{
	public class UserSearchView : SingletonMonoBehaviourFast<UserSearchView>
	{
		[SerializeField]private GameObject _scrollViewPanel;
		[SerializeField]private GameObject _friendList = null;
		[SerializeField]private GameObject _labelPanel;
		[SerializeField]private GameObject _leftArrow;
		[SerializeField]private GameObject _rightArrow;
		[SerializeField]private GameObject _rightGrayArrow;
		[SerializeField]private GameObject _pagerNumLabel;
		[SerializeField]private GameObject _arrowButtons;
		[SerializeField]private GameObject _sortButton;
		/// <summary>
		/// Zero-based page index that the arrow buttons change. Init does not reset it.
		/// </summary>
		public int _currentPage = 0;
		private readonly int maxOnePageNum = 20;
		public float _adustAnimationModal = 4f;
		/// <summary>
		/// Number of panels placed in the current build. It sets both the tween delay and the
		/// vertical slot.
		/// </summary>
		private float _i = 1;
		private List<GameObject> _SearchUserPanel = new List<GameObject>();
		private float _gridHeight = 0;
		/// <summary>
		/// Each panel sits at -65 minus 70 per earlier panel, so the third panel (_i = 2) lands at
		/// y = -205.
		/// </summary>
		private float _gridBaseHeight = -65f;
		
		public void Init(UserFriendEntity.UserList SearchUser, int pageNo = 0){
			if(_sortButton != null){
				_sortButton.SetActive(true);
			}
			if(_labelPanel != null){
				_labelPanel.SetActive(false);
			}

			if(_arrowButtons != null){
				_arrowButtons.SetActive(true);
			}

			if(_pagerNumLabel != null){
				_pagerNumLabel.SetActive(true);
				var pageNumber = pageNo + 1;
				// Shows the page one-based, so pageNo 0 with max_page_no "3" reads "1/3".
				_pagerNumLabel.GetComponent<UILabel>().text = pageNumber.ToString() + "/" + SearchUser.max_page_no;
			}

			if(_friendList == null){
				Debug.LogError("コンポーネントがついてないよ！");
				return;
			}
			
			_scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3(0, 0, 0);
			_scrollViewPanel.GetComponent<SpringPanel>().enabled = true;
			_gridHeight = 0f;
			_i = 0f;
			DeleteSearchPanels();

			foreach(UserFriendEntity.PageList page_list in SearchUser.page_list){
				// An empty page shows the label and returns at once, which skips the scroll reset
				// and the spring flag below.
				if(page_list.item_list.Count <= 0){
					if(_labelPanel != null){
						_labelPanel.SetActive(true);
					}
					
					return;
				}
				foreach(UserFriendEntity.ItemList item_list in page_list.item_list){
					//自分自身は表示しない
					if(item_list.user_id == LoadingManager._userId){
						continue;	
					}
					if(int.Parse(page_list.page_no) == pageNo){

						// One page shows only the gray right arrow. The first page shows only the
						// right arrow, the last page only the left, and middle pages show both.
						if(int.Parse(SearchUser.max_page_no) == 1){
							_rightArrow.SetActive(false);
							_leftArrow.SetActive(false);
							_rightGrayArrow.SetActive(true);
						}
						else if(int.Parse(page_list.page_no) == 0){
							_rightArrow.SetActive(true);
							_leftArrow.SetActive(false);
							_rightGrayArrow.SetActive(false);
						}
						else if(int.Parse(page_list.page_no) == int.Parse(SearchUser.max_page_no) - 1){
							_rightArrow.SetActive(false);
							_leftArrow.SetActive(true);
							_rightGrayArrow.SetActive(false);
						}
						else{
							_rightArrow.SetActive(true);
							_leftArrow.SetActive(true);
							_rightGrayArrow.SetActive(false);
						}
						
						// Exits only the item loop for this page once twenty panels are built.
						if(_i == maxOnePageNum){
							break;
						}
						GameObject FriendObj = Instantiate(Resources.Load("Prefab/ScrollView/93_FriendPanel")) as GameObject;
						//　親の設定
						FriendObj.transform.parent = _friendList.transform;
						//　大きさの設定
						FriendObj.transform.localScale = new Vector3 (1,1,1);
						//　位置
						FriendObj.transform.localPosition = new Vector3(-4000f,0,0);
						
						FriendObj.GetComponent<ButtonManager.FollowPanelSelect>().InitSearch(item_list, false, false);
						FriendObj.name = item_list.user_id;

						// The default divisor staggers panels by a quarter second, so the fifth
						// panel (_i = 4) waits one second.
						float delayTime = _i/_adustAnimationModal;
						float gridHeight = _gridBaseHeight + _gridHeight - 70f*_i;
						if(_i == 0){
							gridHeight = _gridBaseHeight;
						}
						TweenPositionMove(FriendObj, delayTime, gridHeight);
						_i++;
						_SearchUserPanel.Add(FriendObj);
					}
				}
			}
			
			if(_scrollViewPanel != null){
				_scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount(0f, 0f, false);
				_scrollViewPanel.transform.localPosition = new Vector3(0, 0, 0);
				_scrollViewPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 45f);
			}
			
			// Four or fewer panels turns the spring flag on.
			if(_SearchUserPanel.Count <= 4){
				_friendList.transform.parent.GetComponent<UIScrollReset>()._springFlag = true;
			}
			else{
				_friendList.transform.parent.GetComponent<UIScrollReset>()._springFlag = false;	
			}
		}
		
		public void DeleteSearchPanels()
		{
			// Destroy is deferred to the end of the frame, so childCount and the child indices
			// stay stable inside this loop.
			for (int i = 0; i < _friendList.transform.childCount; i++) 
			{
				GameObject.Destroy (_friendList.transform.GetChild (i).gameObject);
			}
			
			_SearchUserPanel.Clear();
			
			return;
		}
		
		public int SearchPanelNum()
		{
			return _SearchUserPanel.Count;
		}
		
		private void TweenPositionMove(GameObject targetG, float delayTime, float gridHeight)
		{
			TweenPosition comp = targetG.GetComponent<TweenPosition>();
			if(comp == null){
				return;
			}
			// The x of -4000 becomes a start of -400, and the panel eases to x = 0 at its slot
			// height.
			comp.from = new Vector3(targetG.transform.localPosition.x  / 10, gridHeight, 0f);
			comp.to = new Vector3(0f, gridHeight, 0f);
			comp.value =  new Vector3(targetG.transform.localPosition.x  / 10, gridHeight, 0f);
			comp.delay = delayTime;
			TweenPosition.Begin(targetG, 0.5f, new Vector3(0,gridHeight,0));
		}
		
		public void LeftButton(){
			if(FriendFollowControlButton.WindowState == (int)WindowState.UserSearch){
				CriSoundManager.sePlayCue( 9107 );
				_currentPage--;
				// Rebuilds from search_list[0] at the new page.
				Init(FriendButtonManager.UserSearchLocalData.search_list[0], _currentPage);
			}
		}
		
		public void RightButton(){
			if(FriendFollowControlButton.WindowState == (int)WindowState.UserSearch){
				CriSoundManager.sePlayCue( 9107 );
				_currentPage++;
				Init(FriendButtonManager.UserSearchLocalData.search_list[0], _currentPage);
			}
		}
	}
}

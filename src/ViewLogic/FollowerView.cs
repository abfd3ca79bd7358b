/*
 * Builds the follower tab of a paged friend list: one panel per follower on the requested page,
 * then a scroll reset. Init clears earlier panels and scans every page of the server list, keeping
 * only items on the matching page. It sets the pager label and the arrows, and slides each panel
 * in from the left on a staggered tween. LeftButton and RightButton move _currentPage by one and
 * rerun Init on the first stored follower list, but only while the shared window state is
 * Follower. _i counts panels and sets both their height and delay.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;

namespace ViewLogic
{
    public class FollowerView : SingletonMonoBehaviourFast<FollowerView> {
	
		[SerializeField]
		private GameObject _scrollViewPanel;
	
		[SerializeField]
		private GameObject _friendList;
	
		[SerializeField]
		private GameObject _labelPanel;

		[SerializeField]
		private	GameObject _leftArrow;
		
		[SerializeField]
		private	GameObject _rightArrow;
		
		[SerializeField]
		private	GameObject _rightGrayArrow;
		
		[SerializeField]
		private	GameObject _pagerNumLabel;
		/// <summary>
		/// Current page index; only the arrow buttons change it, and Init receives it as pageNo
		/// without storing it.
		/// </summary>
		public int _currentPage = 0;

		private float _gridHeight;

		/// <summary>
		/// Stagger divisor: panel k waits k / 4 by default, so the ninth panel (k = 8) waits 2.
		/// </summary>
		public float _adustAnimationModal = 4f;
		/// <summary>
		/// Float panel counter for the current Init, used directly in delay and height math.
		/// </summary>
		private float _i = 1f;
		/// <summary>
		/// Y of the first panel; every following panel is 70 lower.
		/// </summary>
		private float _gridBaseHeight = -65f;
		private List<GameObject> _followerPanels = new List<GameObject>();
		/// <summary>
		/// Per-call panel cap; hitting it stops the inner loop for that page.
		/// </summary>
		private readonly int maxOnePageNum = 20;
		
		/// <summary>
		/// pageNo is zero-based and matched against page_no parsed as int; max_page_no is parsed as
		/// well, and a non-numeric string throws FormatException.
		/// </summary>
		public void Init( Api.UserFriendEntity.UserList follower, int pageNo = 0 ) {
			
			if ( _labelPanel != null ) {
				_labelPanel.SetActive( false );
			}
			
			if( _friendList == null ) {
				Debug.LogError( "コンポーネントがついてないよ！" );
				return;
			}
			
			if ( _pagerNumLabel != null ) {
				int comfirmPageNo = pageNo + 1;
				// One-based display, e.g. pageNo 1 with max_page_no "4" shows 2/4.
				_pagerNumLabel.GetComponent<UILabel>().text = comfirmPageNo.ToString() + "/" + follower.max_page_no;
			}

			// Springs the scroll view back to its origin before rebuilding.
			_scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3( 0f, 0f, 0f );
			_scrollViewPanel.GetComponent<SpringPanel>().enabled = true;

			_gridHeight = 0f;
			_i = 0f;

			// Removes the previous page's panels so only the requested page is shown.
			DeleteFollowerPanels();
			
			foreach( Api.UserFriendEntity.PageList pageList in follower.page_list ) {
				
				// Logs the page count once for every page iterated.
				Debug.Log( follower.page_list.Count + " ページャー時のオブジェクトの数を数える。 " );

				foreach( Api.UserFriendEntity.ItemList itemList in pageList.item_list ) {
					
					// The user's own entry is skipped before the cap check, so it never uses up
					// one of the 20 slots.
					if( itemList.user_id == LoadingManager._userId ) {
						continue;
					}
					
					if( int.Parse( pageList.page_no ) != pageNo ) {
						continue;
					}
					
					// Arrows update only when a matching item exists, so an empty page leaves them
					// unchanged. With a single page, page 0 is also the last, and the first branch
					// (gray right arrow only) takes precedence.
					if ( int.Parse(follower.max_page_no) == 1 ) { 		//1ページしかありません。
						_rightArrow.SetActive( false );
						_leftArrow.SetActive( false );
						_rightGrayArrow.SetActive( true );
					} else if ( int.Parse( pageList.page_no ) == 0 ) {	//0ページ目(超初回)
						_rightArrow.SetActive( true );
						_leftArrow.SetActive( false );
						_rightGrayArrow.SetActive( false );
					} else if ( int.Parse( pageList.page_no ) == ( int.Parse( follower.max_page_no ) - 1 ) ) { 	//最終ページ
						_rightArrow.SetActive( false );
						_leftArrow.SetActive( true );
						_rightGrayArrow.SetActive( false );
					} else {	//それ以外のページ
						_rightArrow.SetActive( true );
						_leftArrow.SetActive( true );
						_rightGrayArrow.SetActive( false );
					}
						
					//最大表示数を超えたら破棄
					if ( _i == maxOnePageNum ) {
						break;
					}
						
					// Panels are loaded from Resources, parented to the grid and parked at x -4000
					// until the tween moves them in.
					GameObject _friendPanelPrefab = Instantiate( Resources.Load( "Prefab/ScrollView/93_FriendPanel" ) ) as GameObject;
					
					_friendPanelPrefab.transform.parent = _friendList.transform;
					_friendPanelPrefab.transform.localScale = new Vector3( 1f, 1f, 1f );
					_friendPanelPrefab.transform.localPosition = new Vector3( -4000f, 0f, 0f); //右に移動させる
					
					// Flags are swapped relative to FollowView so the panel is set up for the
					// follower screen.
					_friendPanelPrefab.GetComponent<ButtonManager.FollowPanelSelect>().InitFriend( itemList, false, true ); //フォロワー画面なのでフォロワー
						
					_friendPanelPrefab.name = itemList.user_id;
						
					//移動アニメーション
					float _tweenDelayTime = _i / _adustAnimationModal;
					//GridLayoutの高さから70ずつ減算
					float _tweenGridHeight = _gridBaseHeight + _gridHeight - 70f * _i;
					//最初の1コ目は加算しない
					if( _i == 0f ) {
						_tweenGridHeight = _gridBaseHeight;
					}
					// Example: the fourth panel (_i 3) gets delay 3 / 4 = 0.75 and y -65 + 0 - 210
					// = -275; _gridHeight stays 0.
					TweenPositionMove( _friendPanelPrefab, _tweenDelayTime, _tweenGridHeight );
					
					_i++;
					
					_followerPanels.Add( _friendPanelPrefab ); //Listに突っ込む
					
				}
			}
				
			// After building, the drag amount, panel position and clip offset are reset so the
			// list starts at its top.
			if ( _scrollViewPanel != null ){
				_scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount( 0f, 0f, false );
				_scrollViewPanel.transform.localPosition = new Vector3( 0f, 0f, 0f );
				_scrollViewPanel.GetComponent<UIPanel>().clipOffset = new Vector2( 0f, 45f );
			}
			
			// Four or fewer panels set the flag; more panels clear it.
			if( _followerPanels.Count <= 4 ) {
				//ドラッグできなくさせる スクロールの方ではなくてスクロールビューパネルの方にフラグはある
				_friendList.transform.parent.GetComponent<UIScrollReset>()._springFlag = true;
			} else {
				_friendList.transform.parent.GetComponent<UIScrollReset>()._springFlag = false;
			
			}
		}
		
		/// <summary>
		/// Destroy takes effect at frame end, so childCount does not shrink mid-loop and every
		/// child is visited. The panel list is cleared regardless.
		/// </summary>
		public void DeleteFollowerPanels() {
			if( _friendList.transform.childCount > 0 ) {
				for ( int j = 0; j < _friendList.transform.childCount; j++ ) {
					Destroy( _friendList.transform.GetChild( j ).gameObject );
				}
			}
			_followerPanels.Clear();
		}
		
		/// <summary>
		/// Count of panels built by the latest Init, excluding the user's own entry.
		/// </summary>
		public int FollowerPanelNum() {
			return _followerPanels.Count;
		}
		
		/// <summary>
		/// Returns without animating if no TweenPosition is on the prefab. Start x is the parked x
		/// over ten (-4000 / 10 = -400) and y is gridHeight at both ends, so the motion is purely
		/// horizontal to x 0 over 0.5.
		/// </summary>
		private void TweenPositionMove( GameObject targetG, float delayTime, float gridHeight ) {
			TweenPosition tweenPosition;
			tweenPosition = targetG.GetComponent<TweenPosition>();
			if ( tweenPosition == null ) return;
			
			tweenPosition.from.x = targetG.transform.localPosition.x / 10f;
			tweenPosition.from.y = gridHeight;
			tweenPosition.from.z = 0f;
			
			tweenPosition.to.x = 0f;
			tweenPosition.to.y = gridHeight;
			tweenPosition.to.z = 0f;
			
			tweenPosition.value = new Vector3( targetG.transform.localPosition.x / 10f, gridHeight, 0f );
			
			tweenPosition.delay = delayTime;
			
			//再生
			TweenPosition.Begin( targetG, 0.5f, new Vector3( 0f, gridHeight, 0f ) );
		}
		
		/// <summary>
		/// Responds only in the Follower window state: plays cue 9107, decrements _currentPage and
		/// rebuilds from the first stored follower list.
		/// </summary>
		public void LeftButton() {
			if( ButtonManager.FriendFollowControlButton.WindowState == ( int )WindowState.Follower ) {
				CriSoundManager.sePlayCue( 9107 );
				_currentPage--;
				Init( UserFriendViewManager.UserFriendLocalData.follower_list[0], _currentPage );
			}
		}
		
		/// <summary>
		/// Counterpart of LeftButton that increments _currentPage.
		/// </summary>
		public void RightButton() {
			if( ButtonManager.FriendFollowControlButton.WindowState == ( int )WindowState.Follower ) {
				CriSoundManager.sePlayCue( 9107 );
				_currentPage++;
				Init( UserFriendViewManager.UserFriendLocalData.follower_list[0], _currentPage );
			}
		}
	}
}

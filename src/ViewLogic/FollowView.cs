/*
 * Fills a paged friend list with one panel per followed user for the requested page, then resets
 * the scroll view. Init clears earlier panels and walks every page of the server list. It builds
 * panels only from items whose page number matches the request, updating the pager label and
 * arrows as it goes. Each panel slides in from the left on a staggered tween. LeftButton and
 * RightButton shift _currentPage by one and call Init again with the first follow list held by
 * UserFriendViewManager, but only while the shared window state is Follow. _i counts the panels
 * built and drives both their height and their delay.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
    public class FollowView : SingletonMonoBehaviourFast<FollowView> {
	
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
		/// Page index used by the arrow buttons; they change it and pass it to Init, which never
		/// writes it back.
		/// </summary>
		public int _currentPage = 0;

		private float _gridHeight;

		/// <summary>
		/// Divisor for the stagger: panel k waits k / 4 before tweening by default, so the fifth
		/// panel (k = 4) waits 1.
		/// </summary>
		public float _adustAnimationModal = 4f;
		/// <summary>
		/// Panel counter for the current Init; it is a float because it feeds the delay and height
		/// arithmetic directly.
		/// </summary>
		private float _i = 1f;
		/// <summary>
		/// Y of the first panel; each later panel sits 70 lower.
		/// </summary>
		private float _gridBaseHeight = -65f;
		private List<GameObject> _followPanels = new List<GameObject>();
		
		/// <summary>
		/// Cap on panels built per call; reaching it ends the inner loop for that page.
		/// </summary>
		private readonly int maxOnePageNum = 20;

		/// <summary>
		/// pageNo is zero-based and compared with each page's page_no parsed as int; max_page_no is
		/// parsed too, so a non-numeric value throws FormatException.
		/// </summary>
		public void Init( Api.UserFriendEntity.UserList follow, int pageNo = 0 ) {
			
			if ( _labelPanel != null ) {
				_labelPanel.SetActive( false );
			}
			
			if( _friendList == null ) {
				Debug.LogError( "コンポーネントがついてないよ！" );
				return;
			}
			
			if ( _pagerNumLabel != null ) {
				int comfirmPageNo = pageNo + 1;
				// Shows the page one-based, e.g. pageNo 0 with max_page_no "3" reads 1/3.
				_pagerNumLabel.GetComponent<UILabel>().text = comfirmPageNo.ToString() + "/" + follow.max_page_no;
			}

			// Springs the scroll view back to its origin before the list is rebuilt.
			_scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3( 0f, 0f, 0f );
			_scrollViewPanel.GetComponent<SpringPanel>().enabled = true;

			_gridHeight = 0f;
			_i = 0f;

			// Old panels go first so only the requested page remains; the counters were reset just
			// above.
			DeleteFollowPanels();
			
			foreach( Api.UserFriendEntity.PageList pageList in follow.page_list ) {
				
				//ページ判定
				
				foreach( Api.UserFriendEntity.ItemList itemList in pageList.item_list ) {
					
					// Skips the logged-in user's own entry, which also keeps it from counting
					// toward the cap.
					if( itemList.user_id == LoadingManager._userId ) {
						continue;
					}
					
					if( int.Parse( pageList.page_no ) != pageNo ) {
						continue;
					}
					
					// Arrows are set per matching item, so a page with no displayable item leaves
					// them as they were. Branch order matters: with one page, page 0 is also the
					// last, and the gray right arrow case wins.
					if ( int.Parse(follow.max_page_no) == 1 ) { 		//1ページしかありません。
						_rightArrow.SetActive( false );
						_leftArrow.SetActive( false );
						_rightGrayArrow.SetActive( true );
					} else if ( int.Parse( pageList.page_no ) == 0 ) {	//0ページ目(超初回)
						_rightArrow.SetActive( true );
						_leftArrow.SetActive( false );
						_rightGrayArrow.SetActive( false );
					} else if ( int.Parse( pageList.page_no ) == ( int.Parse( follow.max_page_no ) - 1 ) ) { 	//最終ページ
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
						
					// Each panel is loaded from Resources, parented under the grid and parked far
					// left at x -4000 before its tween starts.
					GameObject _friendPanelPrefab = Instantiate( Resources.Load( "Prefab/ScrollView/93_FriendPanel" ) ) as GameObject;
					
					_friendPanelPrefab.transform.parent = _friendList.transform;
					_friendPanelPrefab.transform.localScale = new Vector3( 1f, 1f, 1f );
					_friendPanelPrefab.transform.localPosition = new Vector3( -4000f, 0f, 0f); //右に移動させる
					
					_friendPanelPrefab.GetComponent<ButtonManager.FollowPanelSelect>().InitFriend( itemList, true, false ); //フォロー画面なのでフォロー

					_friendPanelPrefab.name = itemList.user_id;
						
					//移動アニメーション
					float _tweenDelayTime = _i / _adustAnimationModal;
					//GridLayoutの高さから70ずつ減算
					float _tweenGridHeight = _gridBaseHeight + _gridHeight - 70f * _i;
					//最初の1コ目は加算しない
					if( _i == 0f ) {
						_tweenGridHeight = _gridBaseHeight;
					}
					// Example: the third panel (_i 2) gets delay 2 / 4 = 0.5 and y -65 + 0 - 140 =
					// -205; _gridHeight is always 0 here.
					TweenPositionMove( _friendPanelPrefab, _tweenDelayTime, _tweenGridHeight );
					
					_i++;
					
					_followPanels.Add( _friendPanelPrefab ); //Listに突っ込む
					
				}
			}
			
			if ( _scrollViewPanel != null ){
				// Once the panels exist, drag amount, panel position and clip offset are reset so
				// the list shows from its top.
				_scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount( 0f, 0f, false );
				_scrollViewPanel.transform.localPosition = new Vector3( 0f, 0f, 0f );
				_scrollViewPanel.GetComponent<UIPanel>().clipOffset = new Vector2( 0f, 45f );
			}
			
			// Pages of four or fewer panels set the flag; larger pages clear it.
			if( _followPanels.Count <= 4 ) {
				//ドラッグできなくさせる スクロールの方ではなくてスクロールビューパネルの方にフラグはある
				_friendList.transform.parent.GetComponent<UIScrollReset>()._springFlag = true;
			} else {
				_friendList.transform.parent.GetComponent<UIScrollReset>()._springFlag = false;
			
			}
			
			// Clears the counter so the field does not keep the last page's count.
			_i = 0f;
		}
		
		/// <summary>
		/// Unity defers Destroy to the end of the frame, so childCount stays fixed during the loop
		/// and every child is reached. The list is cleared even when the grid had no children.
		/// </summary>
		public void DeleteFollowPanels() {
			if( _friendList.transform.childCount > 0 ) {
				for ( int j = 0; j < _friendList.transform.childCount; j++ ) {
					Destroy( _friendList.transform.GetChild( j ).gameObject );
				}
			}
			_followPanels.Clear();
		}
		
		/// <summary>
		/// Number of panels built by the last Init, not counting the user's own entry.
		/// </summary>
		public int FollowPanelNum() {
			return _followPanels.Count;
		}
		
		/// <summary>
		/// Returns without animating if the prefab has no TweenPosition. The start x is a tenth of
		/// the parked x (-4000 / 10 = -400) and y equals gridHeight at both ends, so the panel
		/// slides only horizontally to x 0 over 0.5.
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
		/// Acts only while the shared window state is Follow; it plays cue 9107, lowers
		/// _currentPage by one and rebuilds from the first stored follow list.
		/// </summary>
		public void LeftButton() {
			if( ButtonManager.FriendFollowControlButton.WindowState == ( int )WindowState.Follow ) {
				CriSoundManager.sePlayCue( 9107 );
				_currentPage--;
				Init( UserFriendViewManager.UserFriendLocalData.follow_list[0], _currentPage );
			}
		}
		
		/// <summary>
		/// Same as LeftButton, but raises _currentPage by one.
		/// </summary>
		public void RightButton() {
			if( ButtonManager.FriendFollowControlButton.WindowState == ( int )WindowState.Follow ) {
				CriSoundManager.sePlayCue( 9107 );
				_currentPage++;
				Init( UserFriendViewManager.UserFriendLocalData.follow_list[0], _currentPage );
			}
		}
	}
}

/*
 * Builds the scrollable friend-selection list for a quest. It clears the grid, picks a data
 * source, creates one panel per entry under the grid, and slides each panel in with a staggered
 * tween. Init(questId) serves normal quests and Init(questId, eventQuestFlag) serves event quests;
 * both read MainQuestViewManager.UserQuestLocalData. isCheckNpcFriend decides whether the quest's
 * own friend_list (shown as NPC friends) or the user's friend_list is listed, and the static
 * _npcFriendFlag records which one was used. The counter _i is shared by every loop in one call,
 * so panels from several sources stack in a single column and animation sequence.
 */
using UnityEngine;
using Helper;
using static Api.QuestInfoEntity;

namespace ViewLogic
{
	//MainQuestViewManagerは全体制御クラスになる
	public class QuestFriendSelectView : SingletonMonoBehaviourFast<QuestFriendSelectView>
	{
		[SerializeField]
		private GameObject		_scrollViewPanel;
		[SerializeField]
		private GameObject		_scrollList;						//スクロール用のGrid配置用ComponentのGameObject
									
		/// <summary>
		/// Offset added to every computed panel height; Init resets it to 0 and nothing here
		/// changes it afterwards.
		/// </summary>
		private float			_gridHeight;						//スクロールリスト用高さ
		public	static string	_storyTitle;
		public	bool			_isQuestFriendSelectView;
		/// <summary>
		/// Static, so the value set by the most recent Init call is visible to every instance and
		/// to other classes.
		/// </summary>
		public	static bool		_npcFriendFlag;						//NPCをフレンドで表示するフラグ false:フレンドリストを表示 true:NPCフレンドを表示
		
		/// <summary>
		/// Index of the next panel within the current build; it drives both the tween delay and the
		/// vertical position and is reset to 0 at the start of each build.
		/// </summary>
		float	_i							= 1.0f;					//全体イテレーター用
		public	float	_adustAnimationModal	= 4f;					//スクール表示が出るモーダルの調整用値
		/// <summary>
		/// Y position of the first panel; each later panel sits one UIGrid cell height lower.
		/// </summary>
		float	_gridBaseHeight				= 10f;					//スクロールリスト初期位置用
		
		//QuestFriendSelectView初期化
		public void Init(string questId)
		{
			if(MainQuestViewManager.UserQuestLocalData != null)
			{
				_gridHeight		= 0f;
				_i				= 0f;

				//スクロールリスト初期化
				if(_scrollList != null && _scrollList.transform.childCount > 0)
				{
					// Destroy is deferred to the end of the frame, so childCount and the child
					// indices stay stable while this loop removes the previous list.
					for(int i = 0 ; i < _scrollList.transform.childCount ; i++)
					{
						Destroy(_scrollList.transform.GetChild(i).gameObject);	
					}
				}

				//スクロールViewPanelも強制開始位置に
				_scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3(0,0,0);
				// Aiming the SpringPanel at the origin and enabling it pulls the scroll view back
				// to its start instead of keeping the old list's scroll offset.
				_scrollViewPanel.GetComponent<SpringPanel>().enabled = true;
				
				float	_delayTime									= 0.0f;
				
				// True when the quest's own entry in quest_info has a non-empty friend_list; those
				// entries are then listed instead of the user's friends.
				if(isCheckNpcFriend(questId))
				{
					//NPCフレンドフラグを有効にする
					_npcFriendFlag																	= true;
					
					// Every quest_info group is searched, so a quest_id that appears in more than
					// one quest list adds panels for each occurrence.
					foreach(var _friendInfo in MainQuestViewManager.UserQuestLocalData.quest_info)
					{
						foreach(var _friend in _friendInfo.quest_list)
						{
							if(_friend.quest_id == questId)
							{
								foreach(var _friendList in _friend.friend_list)
								{
									GameObject _friendPanelObj	= Instantiate(Resources.Load("Prefab/ScrollView/12_1_FriendPanel"), Vector3.zero, Quaternion.identity) as GameObject;
									_friendPanelObj.name		= _friendList.user_id;
									
									//ベース位置設定
									Transform _friendPanelTransform	= _friendPanelObj.transform;
									_friendPanelTransform.parent	= _scrollList.transform;
									_friendPanelTransform.localScale= new Vector3(1.0f,1.0f,1.0f);
									// Panels start off to the left at x = -400; TweenPositionMove
									// slides them to x = 0.
									_friendPanelTransform.localPosition = new Vector3(-400.0f, 0f, 0f);
									
									_friendPanelObj.GetComponent<ButtonManager.QuestFriendSelect>().Init(_friendList, questId);
									
									// Example: the third panel (_i = 2) gets a delay of
									// 0.25*2+0.35 = 0.85 s and, with a cell height of 100, y = 10
									// + 0 - 200 = -190; the first panel gets 0.35 s and y = 10.
									_delayTime		= 0.25f * _i + 0.35f;
									float _height	= _gridBaseHeight + _gridHeight - _scrollList.GetComponent<UIGrid>().cellHeight * _i;
									
									// Pins the first panel to _gridBaseHeight regardless of
									// _gridHeight.
									if(_i == 0f)
									{
										_height		= _gridBaseHeight;
									}
									TweenPositionMove(_friendPanelObj, _delayTime, _height);
									_i++;
								}
							}
						}
					}
				}
				else if(isCheckNpcFriend(questId) == false)
				{
					//NPCフレンドフラグを無効にする
					_npcFriendFlag																	= false;

					//フレンド1選択の場合
					if(MainQuestViewManager.UserQuestLocalData.friend_list.Count > 0)
					{
						// The user's own friend list is used when the quest carries no friend list
						// of its own; when it is empty nothing is built and the grid stays
						// cleared.
						foreach(var _friend in MainQuestViewManager.UserQuestLocalData.friend_list)
						{
							GameObject _friendPanelObj	= Instantiate(Resources.Load("Prefab/ScrollView/12_1_FriendPanel"), Vector3.zero, Quaternion.identity) as GameObject;
							_friendPanelObj.name		= _friend.user_id;
							
							//ベース位置設定
							Transform _friendPanelTransform	= _friendPanelObj.transform;
							_friendPanelTransform.parent	= _scrollList.transform;
							_friendPanelTransform.localScale= new Vector3(1.0f,1.0f,1.0f);
							_friendPanelTransform.localPosition = new Vector3(-400.0f, 0f, 0f);
							
							_friendPanelObj.GetComponent<ButtonManager.QuestFriendSelect>().Init(_friend, questId);
							
							_delayTime		= 0.25f * _i + 0.35f;
							float _height	= _gridBaseHeight + _gridHeight - _scrollList.GetComponent<UIGrid>().cellHeight * _i;
							
							if(_i == 0f)
							{
								_height		= _gridBaseHeight;
							}
							TweenPositionMove(_friendPanelObj, _delayTime, _height);
							_i++;
						}
					}
				}
				
				// After building, the drag amount and local position are reset to zero, and the
				// clip offset is moved to y = -30.
				if(_scrollViewPanel != null)
				{
					//スクロールパネルを初期位置に戻す
					_scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount(0.0f, 0.0f, false);
					_scrollViewPanel.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
					
					//上にはみ出す表示修正
					_scrollViewPanel.GetComponent<UIPanel>().clipOffset	= new Vector2(0.0f, -30f);
				}
				
			}
			else
			{
				Debug.LogError("フレンドデータが入ってないデータがないのでエラー：異常系");
			}
		}
		
		/// <summary>
		/// Event-quest variant that does nothing unless eventQuestFlag is true. It first moves this
		/// view's hierarchy to the UI layer, then follows the same clear, build and reset sequence
		/// as Init(questId), but reads event_info.
		/// </summary>
		public void Init(string questId, bool eventQuestFlag)
		{
			if(eventQuestFlag)
			{
				if(transform != null)
				{
					LayerManager.SetAllLayerChange(transform, LayerMask.NameToLayer("UI"));
				}

				if(MainQuestViewManager.UserQuestLocalData != null)
				{
					_gridHeight		= 0f;
					_i				= 0f;
					
					//スクロールリスト初期化
					if(_scrollList != null && _scrollList.transform.childCount > 0)
					{
						for(int i = 0 ; i < _scrollList.transform.childCount ; i++)
						{
							Destroy(_scrollList.transform.GetChild(i).gameObject);	
						}
					}
					
					//スクロールViewPanelも強制開始位置に
					_scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3(0,0,0);
					_scrollViewPanel.GetComponent<SpringPanel>().enabled = true;
					
					float	_delayTime									= 0.0f;
					
					// With the event flag set, isCheckNpcFriend searches event_info instead of
					// quest_info.
					if(isCheckNpcFriend(questId, eventQuestFlag))
					{
						//NPCフレンドフラグを有効にする
						_npcFriendFlag																	= true;
						bool _eventFriendListFlag														= false;
						
						foreach(var _friendInfo in MainQuestViewManager.UserQuestLocalData.event_info)
						{
							foreach(var _friend in _friendInfo.quest_list)
							{
								if(_friend.quest_id == questId)
								{
									foreach(var _friendList in _friend.friend_list)
									{
										GameObject _friendPanelObj	= null;
										// A user_id of "0" gets the empty-slot prefab instead of a
										// friend panel; both kinds are initialised through
										// QuestFriendSelect.
										if(_friendList.user_id == "0")
										{
											_friendPanelObj	= Instantiate(Resources.Load("Prefab/ScrollView/12_2_NoFriendPanel"), Vector3.zero, Quaternion.identity) as GameObject;
										}
										else
										{
											_friendPanelObj	= Instantiate(Resources.Load("Prefab/ScrollView/12_1_FriendPanel"), Vector3.zero, Quaternion.identity) as GameObject;
										}
										
										// If the matching quest has friend_list_flag "1", the
										// user's friends are appended below the quest's own
										// entries after this loop.
										if(_friend.friend_list_flag == "1")
										{
											_eventFriendListFlag= true;
										}
										
										_friendPanelObj.name		= _friendList.user_id;
										
										_friendPanelObj.GetComponent<ButtonManager.QuestFriendSelect>().Init(_friendList, questId, eventQuestFlag);
										
										//ベース位置設定
										Transform _friendPanelTransform	= _friendPanelObj.transform;
										_friendPanelTransform.parent	= _scrollList.transform;
										_friendPanelTransform.localScale= new Vector3(1.0f,1.0f,1.0f);
										_friendPanelTransform.localPosition = new Vector3(-400.0f, 0f, 0f);
										
										_delayTime		= 0.25f * _i + 0.35f;
										float _height	= _gridBaseHeight + _gridHeight - _scrollList.GetComponent<UIGrid>().cellHeight * _i;
										
										if(_i == 0f)
										{
											_height		= _gridBaseHeight;
										}
										TweenPositionMove(_friendPanelObj, _delayTime, _height);
										_i++;
									}
								}
							}
						}
						
						// Appending continues from the current _i, so user friends follow the NPC
						// panels in the same column and timing; _npcFriendFlag becomes false
						// whenever this block runs.
						if(_eventFriendListFlag && MainQuestViewManager.UserQuestLocalData.friend_list.Count > 0)
						{
							//NPCフレンドフラグを無効にする
							_npcFriendFlag																	= false;

							foreach(var _friend in MainQuestViewManager.UserQuestLocalData.friend_list)
							{
								GameObject _friendPanelObj	= Instantiate(Resources.Load("Prefab/ScrollView/12_1_FriendPanel"), Vector3.zero, Quaternion.identity) as GameObject;
								_friendPanelObj.name		= _friend.user_id;
								
								_friendPanelObj.GetComponent<ButtonManager.QuestFriendSelect>().Init(_friend, questId, eventQuestFlag);
								
								//ベース位置設定
								Transform _friendPanelTransform	= _friendPanelObj.transform;
								_friendPanelTransform.parent	= _scrollList.transform;
								_friendPanelTransform.localScale= new Vector3(1.0f,1.0f,1.0f);
								_friendPanelTransform.localPosition = new Vector3(-400.0f, 0f, 0f);
								
								_delayTime		= 0.25f * _i + 0.35f;
								float _height	= _gridBaseHeight + _gridHeight - _scrollList.GetComponent<UIGrid>().cellHeight * _i;
								
								if(_i == 0f)
								{
									_height		= _gridBaseHeight;
								}
								TweenPositionMove(_friendPanelObj, _delayTime, _height);
								_i++;
							}
						}
					}
					else
					{
						//フレンド1選択の場合
						if(MainQuestViewManager.UserQuestLocalData.friend_list.Count > 0)
						{
							//NPCフレンドフラグを無効にする
							_npcFriendFlag																	= false;

							// Without a quest-specific list, every user friend is listed, and "0"
							// entries use the empty-slot prefab. _npcFriendFlag is cleared only
							// when the list is non-empty, so an empty list keeps the value from
							// the previous call.
							foreach(var _friend in MainQuestViewManager.UserQuestLocalData.friend_list)
							{
								GameObject _friendPanelObj	= null;
								if(_friend.user_id != "0")
								{
									_friendPanelObj	= Instantiate(Resources.Load("Prefab/ScrollView/12_1_FriendPanel"), Vector3.zero, Quaternion.identity) as GameObject;
								}
								else
								{
									_friendPanelObj	= Instantiate(Resources.Load("Prefab/ScrollView/12_2_NoFriendPanel"), Vector3.zero, Quaternion.identity) as GameObject;
								}
								
								
								_friendPanelObj.name		= _friend.user_id;
								
								_friendPanelObj.GetComponent<ButtonManager.QuestFriendSelect>().Init(_friend, questId, eventQuestFlag);
								
								//ベース位置設定
								Transform _friendPanelTransform	= _friendPanelObj.transform;
								_friendPanelTransform.parent	= _scrollList.transform;
								_friendPanelTransform.localScale= new Vector3(1.0f,1.0f,1.0f);
								_friendPanelTransform.localPosition = new Vector3(-400.0f, 0f, 0f);
								
								_delayTime		= 0.25f * _i + 0.35f;
								float _height	= _gridBaseHeight + _gridHeight - _scrollList.GetComponent<UIGrid>().cellHeight * _i;
								
								if(_i == 0f)
								{
									_height		= _gridBaseHeight;
								}
								TweenPositionMove(_friendPanelObj, _delayTime, _height);
								_i++;
							}
						}
					}
					
					if(_scrollViewPanel != null)
					{
						//スクロールパネルを初期位置に戻す
						_scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount(0.0f, 0.0f, false);
						_scrollViewPanel.transform.localPosition	= new Vector3(0.0f, 0.0f, 0.0f);
						
						//上にはみ出す表示修正
						_scrollViewPanel.GetComponent<UIPanel>().clipOffset	= new Vector2(0.0f, -30f);
					}
					
				}
				else
				{
						Debug.LogError("フレンドデータが入ってないデータがないのでエラー：異常系");
				}
			}
		}
		
		/// <summary>
		/// Slides a panel horizontally from its current x to x = 0 at the given height after
		/// delayTime seconds; a panel without a TweenPosition component stays where it was placed.
		/// </summary>
		private void TweenPositionMove(GameObject targetG, float delayTime, float gridHeight)
		{
			TweenPosition _tweenPosition	= targetG.GetComponent<TweenPosition>();
			if(_tweenPosition == null)
			{
				return;
			}
			
			_tweenPosition.from		= new Vector3(targetG.transform.localPosition.x, gridHeight, 0);
			_tweenPosition.to		= new Vector3(0, gridHeight, 0);
			_tweenPosition.value	= new Vector3(targetG.transform.localPosition.x, gridHeight, 0);
			
			_tweenPosition.delay	= delayTime;
			
			// Starts a 0.5-second tween toward (0, gridHeight, 0) on the same component configured
			// above.
			TweenPosition.Begin(targetG, 0.5f, new Vector3(0, gridHeight, 0));
		}
		
		//フレンド欄にNPCが含まれているか確認するメソッド
		private bool isCheckNpcFriend(string questId, bool eventFlag = false)
		{
			// Returns true only when a matching quest_id has a non-empty friend_list, and false
			// when nothing matches.
			bool	_npcCheckFlag	= false;
			
			if(eventFlag)
			{
				foreach(EventInfo _eventInfo in MainQuestViewManager.UserQuestLocalData.event_info)
				{
					foreach(EventQuestList _eventQuestList in _eventInfo.quest_list)
					{
						if(_eventQuestList.quest_id == questId)
						{
			
							if(_eventQuestList.friend_list.Count > 0)
							{
								_npcCheckFlag	= true;
							}
							else
							{
								_npcCheckFlag    = false;
							}
							// break leaves only the inner loop, so the outer loop keeps scanning
							// and a later matching entry decides the result.
							break;
						}
					}
				}
			}
			else if(eventFlag == false)
			{
				foreach(QuestInfo _questInfo in MainQuestViewManager.UserQuestLocalData.quest_info)
				{
					foreach(QuestList _questList in _questInfo.quest_list)
					{
						if(_questList.quest_id == questId)
						{
							if(_questList.friend_list.Count > 0)
							{
								_npcCheckFlag	= true;
							}
							else
							{
								_npcCheckFlag    = false;
							}
							break;
						}
					}
				}
			}
			
			return _npcCheckFlag;
		}
	}
}

/*
 * Shows the deck-selection panel for a chosen quest and friend, using data from
 * MainQuestViewManager.UserQuestLocalData. Either Init overload builds one deck part and one
 * pointer per deck on first use, fills the header from the matching normal or event quest, and
 * stores that quest's ids and flags in static fields. It then hands every deck part to
 * SubDeckSetParameter. The static _currentNo is the 1-based selected deck; arrow buttons and
 * swipes move it by one, and each move goes through SetSlider and then the same rule that shows or
 * hides the arrows. Long presses open character details only for units that IsUnitIdExists finds
 * in the current deck or the friend list.
 */
namespace ViewLogic
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using System.Text.RegularExpressions;

	public class QuestFriendFixView : SingletonMonoBehaviourFast<QuestFriendFixView>
	{
		/// <summary>
		/// Horizontal spacing between deck parts in the panel's local space; the nth part (0-based)
		/// sits at n * 300.
		/// </summary>
		private readonly float _springPoint = 300f;

		[SerializeField]
		private GameObject _headerTitle;
		[SerializeField]
		private GameObject _panelBgFrame;
		[SerializeField]
		private UILabel _questNo;
		[SerializeField]
		private UILabel _questName;
		[SerializeField]
		private UILabel _descriptionLabel;
		[SerializeField]
		private GameObject _deckPanel;
		[SerializeField]
		private Transform _selectPointer;
		[SerializeField]
		private Transform _leftArrow;
		[SerializeField]
		private Transform _rightArrow;

		/// <summary>
		/// Panel x offset that centres each deck, indexed by list position; it is filled only when
		/// the parts are first built and then reused by later calls.
		/// </summary>
		private List<float> _deckPos_x = new List<float>();
		/// <summary>
		/// 1-based number of the selected deck. It is static, so it keeps its value across Init
		/// calls and is not reset by either overload.
		/// </summary>
		public static int _currentNo = 1;
		public static string _chapter_id;
		public static string _story_id;
		public static string _mode_id;
		public static string _quest_id;
		public static string _deck_id;
		public static string _quest_no;
		public static string _quest_title;
		public static bool _eventQuestFlag;
		public static bool _questStart = false;
		public static bool _continueFlag;
		public static string _popComment = string.Empty;
		public static string _cancelFlag = "0";
		public static string _UnitCount;
		public static string _friend_user_id;
		public static List<Api.DeckEntity.DeckList> _deckList = new List<Api.DeckEntity.DeckList>();

		/// <summary>
		/// Gets the deck panel.
		/// </summary>
		/// <returns>The deck panel.</returns>
		public GameObject GetDeckPanel()
		{
			return _deckPanel;
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		/// <param name="friendId">Friend identifier.</param>
		/// <param name="questId">Quest identifier.</param>
		/// <param name="followUser">If set to <c>true</c> the friend is followed.</param>
		public void Init(string friendId, string questId, bool followUser)
		{
			// This local shadows the static _deckList, so that static field is left untouched
			// here.
			var _deckList = MainQuestViewManager.UserQuestLocalData.deck_list;

			// Parts and pointers are built only when the panel is empty, so a repeated Init reuses
			// the existing children and the cached offsets.
			if (_deckPanel.transform.childCount == 0)
			{
				var i = 0;
				_deckPos_x = new List<float>();

				foreach (Api.DeckEntity.DeckList deckList in _deckList)
				{
					var _deckListParts = Instantiate(Resources.Load("Prefab/Parts/12_2_DeckListParts")) as GameObject;
					_deckListParts.transform.parent = _deckPanel.transform;
					var position = i * _springPoint;
					_deckListParts.transform.localPosition = new Vector3(position, 0f, 0f);
					_deckListParts.transform.localScale = new Vector3(1f, 1f, 1f);
					_deckListParts.name = deckList.deck_id;

					// Stores the negated position, for example i = 2 gives 600 and stores -600.
					// Moving the panel by that amount brings the third part to the origin.
					_deckPos_x.Add(position - position * 2);

					var _selecbtn = Instantiate(Resources.Load("Prefab/Parts/12_2_Pointer")) as GameObject;
					_selecbtn.transform.parent = _selectPointer;
					_selecbtn.transform.localScale = new Vector3(1f, 1f, 1f);
					_selecbtn.name = deckList.deck_id;

					i++;
				}
			}

			if (_selectPointer != null)
			{
				_selectPointer.GetComponent<UIGrid>().enabled = true;
			}

			// The left arrow is hidden on the first deck and the right arrow on the last. For
			// example, with 3 decks and _currentNo at 3, only the left arrow shows.
			if (_currentNo == 1)
			{
				_leftArrow.gameObject.SetActive(false);
			}else{
				_leftArrow.gameObject.SetActive(true);
			}
			if (_currentNo == _deckList.Count)
			{
				_rightArrow.gameObject.SetActive(false);
			}else{
				_rightArrow.gameObject.SetActive(true);
			}

			_friend_user_id = friendId;

			if (MainQuestViewManager.UserQuestLocalData != null)
			{	
				foreach (Api.QuestInfoEntity.QuestInfo questInfo in MainQuestViewManager.UserQuestLocalData.quest_info)
				{
					foreach (Api.QuestInfoEntity.QuestList questList in questInfo.quest_list)
					{
						// The break below leaves only the inner loop; the outer loop still walks
						// the remaining stories.
						if(questId == questList.quest_id)
						{
							if((_headerTitle != null) && (_headerTitle.GetComponent<UILabel>().text != questInfo.story_title))
							{
								_headerTitle.GetComponent<UILabel>().text = questInfo.story_title;
							}
							_questNo.text = questList.quest_no;
							_questName.text = questList.title;
							// With a description, the frame uses the larger sprite, 47 high at y
							// 20, and the label is shown. Without one, it uses the 31-high sprite
							// at y 15 and the label is hidden.
							if(questList.description != null && questList.description != string.Empty)
							{
								_panelBgFrame.GetComponent<UISprite>().spriteName = "QuestSelecSubTtitle_l";
								_panelBgFrame.GetComponent<UISprite>().width = 251;
								_panelBgFrame.GetComponent<UISprite>().height = 47;
								_panelBgFrame.transform.localPosition = new Vector3(0f, 20f, 0f);
								_descriptionLabel.text = questList.description;
								_descriptionLabel.gameObject.SetActive(true);
							}
							else
							{
								_panelBgFrame.GetComponent<UISprite>().spriteName = "QuestSelecSubTtitle";
								_panelBgFrame.GetComponent<UISprite>().width = 251;
								_panelBgFrame.GetComponent<UISprite>().height = 31;
								_panelBgFrame.transform.localPosition = new Vector3(0f, 15f, 0f);
								_descriptionLabel.text = string.Empty;
								_descriptionLabel.gameObject.SetActive(false);
							}
							_quest_id = questList.quest_id;
							_story_id = questList.story_id;
							_chapter_id = questList.chapter_id;
							_mode_id = questList.mode_id;
							_quest_no = questList.quest_no;
							_quest_title = questList.title;
							// Normal quests always clear the event and continue flags, so values
							// left over from an earlier event quest don't carry over.
							_eventQuestFlag = false;
							_continueFlag = false;
							break;
						}
					}
				}

				if(_deckPanel != null)
				{
					for(int count = 0; count < _deckPanel.transform.childCount; count ++)
					{
						// Passes _quest_id, which is the matched quest's id, or the value kept
						// from an earlier call when no quest matched.
						_deckPanel.transform.GetChild(count).GetComponent<SubDeckSetParameter>().Init(MainQuestViewManager.UserQuestLocalData, friendId, _deckPanel.transform.GetChild(count).name, followUser, _quest_id);
					}
				}

				// Indexing _deckPos_x by deck_id minus one relies on deck ids running from 1 in
				// the same order as deck_list. For example, deck "2" uses entry 1.
				foreach (Api.DeckEntity.DeckList deckList in _deckList)
				{
					if(int.Parse(deckList.deck_id) == _currentNo)
					{
						int listCount = (int.Parse(deckList.deck_id)) - 1;
						SetSlider (_deckPos_x[listCount], _currentNo);
					}
				}
			}
		}

		/// <summary>
		/// Init this instance for an event quest.
		/// </summary>
		/// <param name="friendId">Friend identifier.</param>
		/// <param name="questId">Quest identifier.</param>
		/// <param name="followUser">If set to <c>true</c> the friend is followed.</param>
		/// <param name="eventFlag">If set to <c>true</c> event flag.</param>
		public void Init(string friendId, string questId, bool followUser, bool eventFlag)
		{
			// When eventFlag is false, this overload does nothing at all.
			if (eventFlag == true)
			{
				// Resets the event fields first, so a quest id that matches no event quest leaves
				// these defaults in place.
				_popComment		= string.Empty;
				_cancelFlag 	= "0";
				_continueFlag 	= false;

				var _deckList = MainQuestViewManager.UserQuestLocalData.deck_list;

				if (_deckPanel.transform.childCount == 0)
				{
					var i = 0;
					_deckPos_x = new List<float>();

					foreach (Api.DeckEntity.DeckList deckList in _deckList)
					{
						var _deckListParts = Instantiate(Resources.Load("Prefab/Parts/12_2_DeckListParts")) as GameObject;
						_deckListParts.transform.parent = _deckPanel.transform;
						var position = i * _springPoint;
						_deckListParts.transform.localPosition = new Vector3(position, 0f, 0f);
						_deckListParts.transform.localScale = new Vector3(1f, 1f, 1f);
						_deckListParts.name = deckList.deck_id;
						
						_deckPos_x.Add(position - position * 2);
						
						var _selecbtn = Instantiate(Resources.Load("Prefab/Parts/12_2_Pointer")) as GameObject;
						_selecbtn.transform.parent = _selectPointer;
						_selecbtn.transform.localScale = new Vector3(1f, 1f, 1f);
						_selecbtn.name = deckList.deck_id;

						i++;
					}
				}

				if (_selectPointer != null)
				{
					_selectPointer.GetComponent<UIGrid>().enabled = true;
				}

				if (_currentNo == 1)
				{
					_leftArrow.gameObject.SetActive(false);
				}else{
					_leftArrow.gameObject.SetActive(true);
				}
				if (_currentNo == _deckList.Count)
				{
					_rightArrow.gameObject.SetActive(false);
				}else{
					_rightArrow.gameObject.SetActive(true);
				}

				_friend_user_id = friendId;

				if (MainQuestViewManager.UserQuestLocalData != null)
				{	
					foreach (Api.QuestInfoEntity.EventInfo questInfo in MainQuestViewManager.UserQuestLocalData.event_info)
					{
						foreach (Api.QuestInfoEntity.EventQuestList questList in questInfo.quest_list)
						{
							if(questId == questList.quest_id)
							{
								if((_headerTitle != null) && (_headerTitle.GetComponent<UILabel>().text != questInfo.event_story_title))
								{
									_headerTitle.GetComponent<UILabel>().text = questInfo.event_story_title;
								}
								_questNo.text = questList.quest_no;
								_questName.text = questList.title;
								if(questList.description != null && questList.description != string.Empty)
								{
									_panelBgFrame.GetComponent<UISprite>().spriteName = "QuestSelecSubTtitle_l";
									_panelBgFrame.GetComponent<UISprite>().width = 251;
									_panelBgFrame.GetComponent<UISprite>().height = 47;
									_panelBgFrame.transform.localPosition = new Vector3(0f, 20f, 0f);
									_descriptionLabel.text = questList.description;
									_descriptionLabel.gameObject.SetActive(true);
								}
								else
								{
									_panelBgFrame.GetComponent<UISprite>().spriteName = "QuestSelecSubTtitle";
									_panelBgFrame.GetComponent<UISprite>().width = 251;
									_panelBgFrame.GetComponent<UISprite>().height = 31;
									_panelBgFrame.transform.localPosition = new Vector3(0f, 15f, 0f);
									_descriptionLabel.text = string.Empty;
									_descriptionLabel.gameObject.SetActive(false);
								}
								_quest_id = questList.quest_id;
								_story_id = questList.event_story_id;
								_quest_no = questList.quest_no;
								_quest_title = questList.title;
								_popComment = questList.pop_comment;
								_cancelFlag = questList.cancel_flag;
								_eventQuestFlag = true;
								// A continue_flag of "0" sets _continueFlag to true; any other
								// value leaves it false from the reset above.
								if(questList.continue_flag == "0")
								{
									_continueFlag = true;
								}
								break;
							}
						}
					}

					if(_deckPanel != null)
					{
						for(int count = 0; count < _deckPanel.transform.childCount; count ++)
						{
							// Unlike the normal overload, this passes the questId argument itself
							// rather than the stored _quest_id.
							_deckPanel.transform.GetChild(count).GetComponent<SubDeckSetParameter>().Init(MainQuestViewManager.UserQuestLocalData, friendId, _deckPanel.transform.GetChild(count).name, followUser, questId);
						}
					}
				}

				// This loop sits outside the null check on UserQuestLocalData, although _deckList
				// was already read from it above.
				foreach (Api.DeckEntity.DeckList deckList in _deckList)
				{
					if(int.Parse(deckList.deck_id) == _currentNo)
					{
						int listCount = int.Parse(deckList.deck_id) - 1;
						SetSlider (_deckPos_x[listCount], _currentNo);
					}
				}
			}
		}

		/// <summary>
		/// Checks the deck for units that may not be used.
		/// </summary>
		/// <returns><c>true</c>, if the deck holds a unit that may not be used, <c>false</c> otherwise.</returns>
		/// <param name="deckId">Deck identifier.</param>
		public bool NgUnitCheck(string deckId)
		{
			// Returns false when no deck part has the name deckId.
			bool ret = false;

			Debug.Log ("デッキの禁止ユニットチェック : " + deckId);

			//デッキの数分だけループ
			for(int count = 0; count < _deckPanel.transform.childCount; count ++)
			{
				// Deck parts are named after their deck_id when built, so a match by name finds
				// the part for that deck.
				var selectDeck = _deckPanel.transform.GetChild(count).gameObject;
				if(selectDeck.name == deckId)
				{
					//選択したデッキに選択できないユニットが存在してるか
					if(selectDeck.GetComponent<SubDeckSetParameter>()._unit_ng_1.activeSelf == true)
					{
						ret = true;
					}
					if(selectDeck.GetComponent<SubDeckSetParameter>()._unit_ng_2.activeSelf == true)
					{
						ret = true;
					}
					if(selectDeck.GetComponent<SubDeckSetParameter>()._unit_ng_3.activeSelf == true)
					{
						ret = true;
					}
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Raises the character long press event.
		/// </summary>
		/// <param name="gesture">Gesture.</param>
		private void OnCharacterLongPress(LongPressGesture gesture)
		{
			// Opens details only for a selected object whose name IsUnitIdExists accepts for the
			// current deck number, passed as a string.
			if(gesture.Selection && IsUnitIdExists(gesture.Selection.name, _currentNo.ToString()))
			{
				string unit_id = gesture.Selection.name;

				SingletonMonoBehaviourFast<MainQuestViewManager>.Instance.GetCharacterDetailGameObject().SetActive(true);

				// Cleared before CharacterDetail.Init runs.
				SingletonMonoBehaviourFast<QuestFriendSelectView>.Instance._isQuestFriendSelectView = false;

				// Uses the same pattern as IsUnitIdExists. A match opens the friend's details by
				// _friend_user_id, otherwise the unit's details by its object name.
				if(Regex.IsMatch(unit_id, "[(*_Friend)]$"))
				{
					SingletonMonoBehaviourFast<MainQuestViewManager>.Instance.GetCharacterDetailGameObject().GetComponent<CharacterDetail>().Init(
						   _friend_user_id, CharacterDetailType.CALL_FROM_MAINQUEST_SCENE_FRIEND, null);
				}
				else
				{
					SingletonMonoBehaviourFast<MainQuestViewManager>.Instance.GetCharacterDetailGameObject().GetComponent<CharacterDetail>().Init(
						unit_id, CharacterDetailType.CALL_FROM_MAINQUEST_SCENE_DECK, null);
				}
			}
		}

		/// <summary>
		/// Raises the swipe party select event.
		/// </summary>
		/// <param name="gesture">Gesture.</param>
		private void OnSwipePartySelect(SwipeGesture gesture)
		{
			if(gesture.Selection)
			{
				// A left swipe moves to the next deck, and any other direction moves to the
				// previous one. Each side checks its bound first, so the sound plays only when the
				// selection really changes.
				if ( gesture.Direction == FingerGestures.SwipeDirection.Left )
				{
					var _deckList = MainQuestViewManager.UserQuestLocalData.deck_list;
					// Stops at the last deck, so _currentNo never goes above the deck count.
					if(_currentNo >= _deckList.Count)
					{
						return;
					}
					
					// 決定SE
					CriSoundManager.sePlayCue(9107);
					
					_currentNo ++;
					foreach (Api.DeckEntity.DeckList deckList in _deckList)
					{
						if(int.Parse(deckList.deck_id) == _currentNo)
						{
							int listCount = int.Parse(deckList.deck_id) - 1;
							SetSlider (_deckPos_x[listCount], _currentNo);
						}
					}

					if (_currentNo == 1)
					{
						_leftArrow.gameObject.SetActive(false);
					}else{
						_leftArrow.gameObject.SetActive(true);
					}
					if (_currentNo == _deckList.Count)
					{
						_rightArrow.gameObject.SetActive(false);
					}else{
						_rightArrow.gameObject.SetActive(true);
					}
				}
				else
				{
					// Stops at the first deck, so _currentNo never drops below 1.
					if(_currentNo <= 1)
					{
						return;
					}
					
					// 決定SE
					CriSoundManager.sePlayCue(9107);
					
					var _deckList = MainQuestViewManager.UserQuestLocalData.deck_list;
					_currentNo --;
					foreach (Api.DeckEntity.DeckList deckList in _deckList)
					{
						if(int.Parse(deckList.deck_id) == _currentNo)
						{
							int listCount = int.Parse(deckList.deck_id) - 1;
							SetSlider (_deckPos_x[listCount], _currentNo);
						}
					}

					if (_currentNo == 1)
					{
						_leftArrow.gameObject.SetActive(false);
					}else{
						_leftArrow.gameObject.SetActive(true);
					}
					if (_currentNo == _deckList.Count)
					{
						_rightArrow.gameObject.SetActive(false);
					}else{
						_rightArrow.gameObject.SetActive(true);
					}
				}
			}
		}

		/// <summary>
		/// Steps to the previous deck with the same bound, sound, slide and arrow update as a right
		/// swipe.
		/// </summary>
		public void OnLeftArrowButton()
		{
			if(_currentNo <= 1)
			{
				return;
			}
			
			// 決定SE
			CriSoundManager.sePlayCue(9107);
			
			_currentNo --;
			var _deckList = MainQuestViewManager.UserQuestLocalData.deck_list;
			foreach (Api.DeckEntity.DeckList deckList in _deckList)
			{
				if(int.Parse(deckList.deck_id) == _currentNo)
				{
					int listCount = int.Parse(deckList.deck_id) - 1;
					SetSlider (_deckPos_x[listCount], _currentNo);
				}
			}

			if (_currentNo == 1)
			{
				_leftArrow.gameObject.SetActive(false);
			}else{
				_leftArrow.gameObject.SetActive(true);
			}
			if (_currentNo == _deckList.Count)
			{
				_rightArrow.gameObject.SetActive(false);
			}else{
				_rightArrow.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Steps to the next deck with the same bound, sound, slide and arrow update as a left
		/// swipe.
		/// </summary>
		public void OnRightArrowButton()
		{
			var _deckList = MainQuestViewManager.UserQuestLocalData.deck_list;
			if(_currentNo >= _deckList.Count)
			{
				return;
			}
			
			// 決定SE
			CriSoundManager.sePlayCue(9107);
			
			_currentNo ++;
			foreach (Api.DeckEntity.DeckList deckList in _deckList)
			{
				if(int.Parse(deckList.deck_id) == _currentNo)
				{
					int listCount = int.Parse(deckList.deck_id) - 1;
					SetSlider (_deckPos_x[listCount], _currentNo);
				}
			}

			if (_currentNo == 1)
			{
				_leftArrow.gameObject.SetActive(false);
			}else{
				_leftArrow.gameObject.SetActive(true);
			}
			if (_currentNo == _deckList.Count)
			{
				_rightArrow.gameObject.SetActive(false);
			}else{
				_rightArrow.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Determines whether this is unit identifier exists the specified unitId deckId.
		/// </summary>
		/// <returns><c>true</c> if this is unit identifier exists the specified unitId deckId; otherwise, <c>false</c>.</returns>
		/// <param name="unitId">Unit identifier.</param>
		/// <param name="deckId">Deck identifier.</param>
		private bool IsUnitIdExists(string unitId, string deckId)
		{
			// Defaults to false, so a unit that is found nowhere is rejected.
			var ret = false;

			// マッチするか
			Match mc = Regex.Match (unitId, "[(*_Friend)]$");

			//Friendかどうか
			if(mc.Success)
			{
				// The part before the first underscore is compared with each friend's
				// leader_unit_id.
				string[] strArray = unitId.Split ('_');
				string unit = strArray [0];

				foreach(Api.QuestInfoEntity.FriendList friendDeck in MainQuestViewManager.UserQuestLocalData.friend_list)
				{
					if(friendDeck.leader_unit_id == unit)
					{
						// When QuestFriendSelectView._npcFriendFlag is set, a matching friend
						// leader is still rejected.
						if(QuestFriendSelectView._npcFriendFlag)
						{
							ret = false;
						}
						else
						{
							ret = true;
						}
						break;
					}
				}
			}
			else
			{
				// deckId is _currentNo as text, so only the selected deck is searched.
				foreach (Api.DeckEntity.DeckList deckList in MainQuestViewManager.UserQuestLocalData.deck_list)
				{
					//デッキ情報が一致するかどうか
					if(deckList.deck_id == deckId)
					{
						foreach(Api.DeckEntity.DeckDetail deck in deckList.deck_detail)
						{
							// Only the first unit_info entry of each deck detail is compared.
							if(deck.unit_info[0].unit_id == unitId)
							{
								ret = true;
								break;
							}
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Sets the slider.
		/// </summary>
		/// <param name="x">The x coordinate.</param>
		/// <param name="selectNo">Select no.</param>
		private void SetSlider(float x, int selectNo)
		{
			// Pointers are named after deck ids. The matching one turns white and the others turn
			// gray. The panel springs to x only when some pointer matches, so an unknown selectNo
			// leaves the panel where it is and every pointer gray.
			for(int count = 0; count < _selectPointer.childCount; count ++)
			{
				if(_selectPointer.GetChild(count).name == selectNo.ToString())
				{
					_deckPanel.GetComponent<SpringPanel>().target = new Vector3 (x, 0, 0);
					_deckPanel.GetComponent<SpringPanel>().enabled = true;
					_selectPointer.GetChild(count).GetComponent<UISprite>().color = Color.white;
				}
				else
				{
					_selectPointer.GetChild(count).GetComponent<UISprite>().color = Color.gray;
				}
			}
		}
	}
}

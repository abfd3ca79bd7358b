/*
 * Runs a party editing screen: a row of deck slots above a two-row, sideways-scrolling list of the
 * player's units, both read from UserStatusViewManager.UserStatusLocalData. Init loads one deck's
 * unit ids into _unitIdList, padded with empty strings to one entry per slot, then draws the slots
 * with CreateDeck and the list with CreateUnitList. Tapping a list icon calls SetDeck, which puts
 * the unit in the first empty slot, and DropDeck empties a slot again; both edit _unitIdList and
 * redraw the slots, which also recomputes the cost label and the two bonus indicators.
 * CreateUnitList sorts and filters the units by the UserStatusSortManager settings, lays out the
 * icons and resets the scroll position. Update and the two arrow buttons then use the column count
 * and end point it recorded.
 */
using Api;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Helper;

namespace ViewLogic
{
	/// <summary>
	/// Scene singleton; other scripts reach it through Instance to call Init, SetDeck, DropDeck,
	/// SortOrder and the arrow button handlers.
	/// </summary>
	public class PartySettingView : SingletonMonoBehaviourFast<PartySettingView>
	{
		[SerializeField]
		private GameObject _deckName;
		[SerializeField]
		private GameObject _cost;
		[SerializeField]
		private GameObject _deckObj;
		/// <summary>
		/// One object per deck slot, in slot order. CreateDeck expects child 0 named "Weapon",
		/// child 1 named "UnitLv" with a UILabel, and child 2 named "Attribute".
		/// </summary>
		[SerializeField]
		private List<GameObject> _deckList;

		[SerializeField]
		private GameObject _unitScrollPanel;
		[SerializeField]
		private GameObject _unitScrolList;

		[SerializeField]
		private GameObject _unitAllowRight;
		[SerializeField]
		private GameObject _unitAllowLeft;

		/// <summary>
		/// Links a created list icon to its unit id and grow_quest_flag, so SetDeck and DropDeck
		/// can look them up without reading the unit list again.
		/// </summary>
		private class DisplayUnitInfo
		{
			public GameObject gameObject;
			public string unitId;
			public string growQuestFlag;
		}

		/// <summary>
		/// One entry per deck slot, in slot order; string.Empty marks a free slot. Positions
		/// matter, because CreateDeck draws entry i into _deckList[i].
		/// </summary>
		public List<string> _unitIdList;
		public string _deckId;
		public int _maxCost;
		/// <summary>
		/// Overwritten by CreateDeck with the summed cost of the units actually shown, so after the
		/// first redraw it no longer holds the server's sum_cost.
		/// </summary>
		public int _sumCost;

		[SerializeField]
		private GameObject _attributeBonus;
		[SerializeField]
		private GameObject _styleTypeBonus;

		/// <summary>
		/// Set only by CreateUnitList when the top row has more than four icons; until then Update
		/// does nothing.
		/// </summary>
		private bool _scrollArrow;

		/// <summary>
		/// Panel x below which the right arrow is hidden. CreateUnitList recomputes it from the
		/// top-row column count each time it runs.
		/// </summary>
		private float _rightFix = -25;

		/// <summary>
		/// Number of top-row icons, which is the number of columns. The arrow buttons divide it by
		/// 4 to get pages of 220 units, that is four 55-unit columns.
		/// </summary>
		private int _topListCount;

		/// <summary>
		/// Copied from the scroll panel's x every frame while scrolling is enabled.
		/// </summary>
		public static float _xPosition;

		/// <summary>
		/// Rebuilt by each CreateUnitList, so SetDeck and DropDeck always see the icons currently
		/// on screen.
		/// </summary>
		private List<DisplayUnitInfo> _displayUnitList;

		private GameObject _selectObject;
		/// <summary>
		/// The highlight object last turned on by SetDeck; it is turned off when another one is
		/// chosen.
		/// </summary>
		private GameObject _focus;
		
		//表示変更
		void Update()
		{
			// Lists of four or fewer columns never set the flag, so the arrows keep whatever state
			// they had.
			if (!_scrollArrow)
				return;

			_xPosition = _unitScrollPanel.transform.localPosition.x;
			
			// The left arrow appears once the panel has been dragged more than 25 units left of
			// its start, meaning earlier columns are hidden.
			if (_unitScrollPanel.transform.localPosition.x < -25)
			{
				if (!_unitAllowLeft.activeSelf)
				{
					_unitAllowLeft.SetActive(true);
				}
			}
			else
			{
				if (_unitAllowLeft.activeSelf)
				{
					_unitAllowLeft.SetActive(false);
				}
			}

			// The right arrow hides once the panel passes _rightFix, the x at which the last
			// column has come into view.
			if (_unitScrollPanel.transform.localPosition.x < _rightFix)
			{
				if (_unitAllowRight.activeSelf)
				{
					_unitAllowRight.SetActive(false);
				}
			}
			else
			{
				if (!_unitAllowRight.activeSelf)
				{
					_unitAllowRight.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Must run before SetDeck or DropDeck, since it creates _unitIdList, and CreateUnitList
		/// creates _displayUnitList. If no deck matches deckId, the costs keep their old values and
		/// every slot is shown empty.
		/// </summary>
		public void Init(string deckId)
		{
			//説明ウィンドウが初回のみ表示されるフラグの初期化
			if (TutorialUserStatusViewManager.Instance != null)
				TutorialUserStatusViewManager.Instance.Init("USERSTATUS_DECK_TUTORIAL_FLAG_KEY", "deck"); //デッキ編成画面(チュートリアルのみ)

			_deckId = deckId;
			List<Api.ContentsEntity.Contents> contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;

			_unitIdList = new List<string>();
			// Stops at the first deck whose deck_id matches; the costs arrive as strings, and
			// int.Parse throws if one is not numeric.
			foreach (var item in UserStatusViewManager.UserStatusLocalData.deck_list)
			{
				if (deckId  == item.deck_id)
				{
					_maxCost = int.Parse(item.max_cost);
					_sumCost = int.Parse(item.sum_cost);
					foreach (var detailItem in item.deck_detail)
					{
						// Only the first unit_info of each deck_detail entry is used as that
						// slot's unit.
						_unitIdList.Add(detailItem.unit_info[0].unit_id);
					}
					
					break;
				}
			}
			
			// Pads with empty strings so each slot has an entry; for example 3 units and 5 slots
			// adds 2 empties. A deck longer than the slots is left as is, and CreateDeck draws
			// only the first _deckList.Count entries.
			if (_unitIdList.Count < _deckList.Count)
			{
				int num = _deckList.Count - _unitIdList.Count;
				for (int i = 0; i < num; i++)
				{
					_unitIdList.Add(string.Empty);
				}
			}
			
			CreateDeck(contentsList, _unitIdList, deckId);
			CreateUnitList();
		}

		/// <summary>
		/// Adds unitId to the first free slot. The focus highlight moves before any check, so it
		/// moves even when the unit is not added.
		/// </summary>
		public void SetDeck(string unitId, GameObject selectObject, GameObject focus)
		{
            //音
            CriSoundManager.sePlayCue(9105);

			List<Api.ContentsEntity.Contents> contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;

			//選択中のセルの変更
			if (_focus != null)
			{
				_focus.SetActive(false);
			}

			focus.SetActive(true);
			_focus = focus;

			bool dropFlag = false;
			bool returnFlag = false;

			// One pass records both facts: whether the unit is already in the deck, and whether
			// any slot is free.
			foreach (string item in _unitIdList)
			{
				//戻そうとしているボタンはデッキにいるかどうか検査
				if (item == unitId)
				{
					returnFlag = true;
				}

				//空きがあるかどうか検証
				if (item == string.Empty)
				{
					dropFlag = true;
				}
			}

			// A unit already in the deck is not added a second time.
			if (returnFlag)
			{
				return;
			}

			// Units whose grow_quest_flag is "1" cannot be placed in the deck; the method returns
			// without changes.
			foreach (DisplayUnitInfo item in _displayUnitList)
			{
				if (item.unitId == unitId && item.growQuestFlag == "1")
				{
					return;
				}
			}

			// When every slot is filled, nothing changes and only a log line is written.
			if (dropFlag)
			{
				List<string> updateList = new List<string>();
				bool _one = false;
				foreach (var item in _unitIdList)
				{
					// Only the first empty entry is replaced; _one keeps later empties free. For
					// example ["10", "", ""] with "42" becomes ["10", "42", ""].
					if (item == string.Empty && !_one)
					{
						_one = true;
						updateList.Add(unitId);
					}
					else
					{
						updateList.Add(item);
					}
				}
				// Greys the tapped icon to show it is in the deck; DropDeck turns it back to
				// white.
				selectObject.GetComponent<UITexture>().color = Color.grey;
				_unitIdList = updateList;

				CreateDeck(contentsList, _unitIdList, _deckId);
			}
			else
			{
				Debug.Log("いっぱいだよ");
			}
		}

		/// <summary>
		/// Empties every slot holding unitId but keeps its position, so the other units stay in
		/// their slots. For example ["10", "42", "7"] dropping "42" becomes ["10", "", "7"].
		/// </summary>
		public void DropDeck(string unitId)
		{
            //音
            CriSoundManager.sePlayCue(9104);

			List<Api.ContentsEntity.Contents> contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;

			//削って戻す処理
			List<string> updateList = new List<string>();

			foreach (var item in _unitIdList)
			{
				if (unitId != item)
				{
					updateList.Add(item);
				}
				else
				{
					updateList.Add(string.Empty);
				}
			}

			// Turns the matching list icon back to white, undoing the grey SetDeck applied.
			foreach (DisplayUnitInfo item in _displayUnitList)
			{
				if (item.unitId == unitId)
				{
					item.gameObject.GetComponent<UITexture>().color = Color.white;
				}
			}

			_unitIdList = updateList;

			CreateDeck(contentsList, _unitIdList, _deckId);
		}

		/// <summary>
		/// Snaps the list one page (220 units) left, showing later columns. It finds the page band
		/// (right, left] that holds the current x and targets its right edge.
		/// </summary>
		public void UnitListRightButton()
		{
			int num = 0;

			if (_topListCount != 0)
			{
				// For example 10 top-row icons give num = 2, which checks the bands (-220, 0] and
				// (-440, -220].
				num = _topListCount / 4;
			}

			float xPos = _unitScrollPanel.transform.localPosition.x;
			float moveXpos = 0;
			float left, right;

			// With x = -100 the first band matches and the target is -220. If no band matches, for
			// example x = -500 with num = 2 or any x above 0, the target stays 0.
			for (int j = 0; j < num; j++)
			{
				left = j * -220;
				right = (j + 1) * -220;
				if (right < xPos && xPos <= left)
				{
					moveXpos = right;
					break;
				}
			}

			// Does nothing while a spring move is still running, so repeated taps while it moves
			// are ignored.
			if (xPos != moveXpos && !_unitScrollPanel.GetComponent<SpringPanel>().enabled)
			{
				CriSoundManager.sePlayCue(9107);
				_unitScrollPanel.GetComponent<SpringPanel>().target = new Vector3(moveXpos, 0, 0);
				_unitScrollPanel.GetComponent<SpringPanel>().enabled = true;
			}
		}

		/// <summary>
		/// Snaps the list one page right, toward the start. It uses the same bands but targets one
		/// page beyond the band's left edge.
		/// </summary>
		public void UnitListLeftButton()
		{
			int num = 0;

			if (_topListCount != 0)
			{
				num = _topListCount / 4;
			}

			float xPos = _unitScrollPanel.transform.localPosition.x;
			float moveXpos = 0;
			float left, right;

			// Checks one band more than the right button (j up to num), so a position inside the
			// last page can still go back. For example x = -500 with num = 2 matches j = 2 and
			// targets -220.
			for (int j = 0; j <= num; j++)
			{
				left = j * -220;
				right = (j + 1) * -220;
				if (right < xPos && xPos <= left)
				{
					moveXpos = left + 220;
					break;
				}
			}

			if (xPos != moveXpos && !_unitScrollPanel.GetComponent<SpringPanel>().enabled)
			{
				CriSoundManager.sePlayCue(9107);
				// The first band gives a target of 220, for example from x = -100, so the target
				// is held at 0, the list start.
				if (0 < moveXpos)
				{
					moveXpos = 0;
				}
				_unitScrollPanel.GetComponent<SpringPanel>().target = new Vector3(moveXpos, 0, 0);
				_unitScrollPanel.GetComponent<SpringPanel>().enabled = true;
			}
		}

		/// <summary>
		/// Rebuilds the whole list under the current sort and filter settings, which also resets
		/// the scroll and _displayUnitList.
		/// </summary>
		public void SortOrder()
		{
			CreateUnitList();
		}
		
		/// <summary>
		/// Redraws every slot from unitIdList and recomputes the cost label and the bonus
		/// indicators. deckId must parse as an integer, or int.Parse throws.
		/// </summary>
		private void CreateDeck(List<Api.ContentsEntity.Contents> contentsList, List<string> unitIdList, string deckId)
		{
			// Ids below 8 show "PARTY <id>", 8 shows "ARENA", and larger ids show just "PARTY".
			if (int.Parse(deckId) < 8)
			{
				_deckName.GetComponent<UILabel>().text = "PARTY " + deckId;
			}
			else
				if (int.Parse(deckId) == 8)
			{
				_deckName.GetComponent<UILabel>().text = "ARENA";
			}
			else
			{
				_deckName.GetComponent<UILabel>().text = "PARTY";
			}

			// Both bonus indicators are hidden for deck "8"; their sprites are still updated
			// below.
			if (deckId == "8")
			{
				_attributeBonus.SetActive(false);
				_styleTypeBonus.SetActive(false);
			}
			else
			{
				_attributeBonus.SetActive(true);
				_styleTypeBonus.SetActive(true);
			}

			int sumCost = 0;

			// Collect the distinct attribute ids and style ids of the filled slots; the bonuses
			// depend only on how many distinct values there are.
			System.Collections.ArrayList attributeBonusList = new System.Collections.ArrayList();
			System.Collections.ArrayList styleTypeBonusList = new System.Collections.ArrayList();

			#region Units
			// Each slot is first cleared: hidden, texture dropped, images disabled, level text
			// blanked. This keeps a slot from keeping the previous unit's image.
			for (int i = 0; i < _deckList.Count; i++)
			{
				_deckList[i].SetActive(false);
				_deckList[i].GetComponent<UITexture>().mainTexture = null;

				_deckList[i].GetComponent<UITexture>().enabled = false;
				_deckList[i].GetComponent<UISprite>().enabled = false;

				_deckList[i].transform.GetChild(0).GetComponent<UITexture>().enabled = false;
				_deckList[i].transform.GetChild(0).GetComponent<UISprite>().enabled = false;
				_deckList[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
				if (i < unitIdList.Count)
				{
					// If the id is not found in unit_list, the slot stays blank and adds no cost.
					if (unitIdList[i] != string.Empty)
					{
						foreach (Api.UnitInfoEntity.UnitInfo item in UserStatusViewManager.UserStatusLocalData.unit_list)
						{
							if (unitIdList[i] == item.unit_id)
							{
								// A filled slot is renamed to its unit id; an empty one is named
								// "Deck<n>".
								_deckList[i].name = item.unit_id;
								// Unit costs are parsed from strings and summed; for example costs
								// 5, 8 and 12 give 25.
								sumCost = sumCost + int.Parse(item.cost);
								if (attributeBonusList.IndexOf(item.attribute_id) == -1)
								{
									attributeBonusList.Add(item.attribute_id);
								}

								if (styleTypeBonusList.IndexOf(item.unit_style_type_id) == -1)
								{
									styleTypeBonusList.Add(item.unit_style_type_id);
								}

								//Unit
								UITexture unitTexture = _deckList[i].GetComponent<UITexture>();
								// Loads the unit's image into the slot texture, using the file
								// name image_id plus "_deck.png".
								ContentDownloadEngine.Instance.TexureLoadSet(
									item.unit_id, 372, contentsList, unitTexture.gameObject,
									item.image_id + "_deck.png");
								unitTexture.enabled = true;
								//Weapon
								if (_deckList[i].transform.GetChild(0).name == "Weapon")
								{
									UITexture weaponTexture = _deckList[i].transform.GetChild(0).GetComponent<UITexture>();
									UISprite weaponSprite = _deckList[i].transform.GetChild(0).GetComponent<UISprite>();
									// A weapon_id of "0" means no weapon, so a blank sprite for
									// the unit's style is shown instead. Styles other than sword,
									// arrow and rod keep the sprite name they had.
									if (item.weapon_id != "0")
									{
										const int WEAPON_TEXTURE_TYPE = 361;
										ContentDownloadEngine.Instance.TexureLoadSet(item.weapon_id, WEAPON_TEXTURE_TYPE, contentsList, weaponTexture.gameObject, "S");
										weaponTexture.enabled = true;
									}
									else
									{
										if (item.unit_style_type_id == ((int)BattleStateData.UnitStyleType.SWORD).ToString())
										{
											weaponSprite.spriteName = "sword_blank";
										}
										else
											if (item.unit_style_type_id == ((int)BattleStateData.UnitStyleType.ARROW).ToString())
										{
											weaponSprite.spriteName = "arrow_blank";
										}
										else
											if (item.unit_style_type_id == ((int)BattleStateData.UnitStyleType.ROD).ToString())
										{
											weaponSprite.spriteName = "rod_blank";
										}

										weaponSprite.enabled = true;
									}
								}

								//Lv
								if (_deckList[i].transform.GetChild(1).name == "UnitLv")
								{
									_deckList[i].transform.GetChild(1).GetComponent<UILabel>().text = "Lv." + item.unit_lv;
								}
								//属性
								if (_deckList[i].transform.GetChild(2).name == "Attribute")
								{
									// The sprite name joins style and attribute ids; for example
									// style 2 with attribute 3 gives "Elements_2_3".
									string attribute = "Elements_" + item.unit_style_type_id + "_" + item.attribute_id;
									_deckList[i].transform.GetChild(2).gameObject.GetComponent<UISprite>().spriteName = attribute;
									_deckList[i].transform.GetChild(2).gameObject.SetActive(true);
								}

								break;
							}
						}
					}
					else
					{
						// An empty entry shows the slot's own UISprite as its empty look and hides
						// the attribute icon in child 2.
						_deckList[i].name = "Deck" + (i + 1).ToString();
						_deckList[i].GetComponent<UISprite>().enabled = true;
						for (int _att = 0; _att < _deckList[i].transform.childCount; _att++)
						{
							_deckList[i].transform.GetChild(2).gameObject.SetActive(false);
						}
					}
				}
				else
				{
					// Slots beyond the length of unitIdList are drawn the same way as empty
					// entries.
					_deckList[i].name = "Deck" + (i + 1).ToString();
					_deckList[i].GetComponent<UISprite>().enabled = true;
					_deckList[i].transform.GetChild(1).GetComponent<UILabel>().text = string.Empty;
					//属性
					for (int _att = 0; _att < _deckList[i].transform.childCount; _att++)
					{
						_deckList[i].transform.GetChild(2).gameObject.SetActive(false);
					}
				}

				_deckList[i].SetActive(true);
			}
			#endregion

			#region Bonus
			_sumCost = sumCost;

			// The label turns red only when the sum is strictly above the maximum; a sum equal to
			// the maximum stays white.
			if (_maxCost < sumCost)
			{
				_cost.GetComponent<UILabel>().color = Color.red;
			}
			else
			{
				_cost.GetComponent<UILabel>().color = Color.white;
			}

			_cost.GetComponent<UILabel>().text = "Cost " + sumCost + "/" + _maxCost;
			// The attribute bonus is on only when every filled slot shares one attribute. An empty
			// deck has a count of 0, so it shows off. The style bonus below works the same way.
			if (attributeBonusList.Count == 1)
			{
				_attributeBonus.GetComponent<UISprite>().spriteName = "Absolute_on";
			}
			else
			{
				_attributeBonus.GetComponent<UISprite>().spriteName = "Absolute_off";
			}

			if (styleTypeBonusList.Count == 1)
			{
				_styleTypeBonus.GetComponent<UISprite>().spriteName = "Style_on";
			}
			else
			{
				_styleTypeBonus.GetComponent<UISprite>().spriteName = "Style_off";
			}
			#endregion
		}

		/// <summary>
		/// Destroys and recreates every icon in the scrolling list, in the current sort order,
		/// without the filtered-out units. It then sets the scroll limits and moves the list back
		/// to its start.
		/// </summary>
		private void CreateUnitList()
		{
			_displayUnitList = new List<DisplayUnitInfo>();
			#region Destroy old ones.
			// Destroy waits until the end of the frame, so childCount does not change while this
			// index loop runs.
			if (_unitScrolList != null && 0 < _unitScrolList.transform.childCount)
			{
				// Destroy old ones
				for (int i = 0; i < _unitScrolList.transform.childCount; i++)
				{
					Object.Destroy(_unitScrolList.transform.GetChild(i).gameObject);
				}
			}
			#endregion

			List<Api.UnitInfoEntity.UnitInfo> unitList = UserStatusViewManager.UserStatusLocalData.unit_list;

			#region Sort
			IOrderedEnumerable<Api.UnitInfoEntity.UnitInfo> unitSortList = null;
			// Mode picks the main sort key and Type picks ascending or descending. Each case adds
			// tie-breakers ending with unit_id, so units equal on every other key still get a
			// fixed order.
			int sortOrder = (int)((UserStatusSortManager.Type)SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortOrder);
			switch ((UserStatusSortManager.Mode)SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortState)
			{
				#region levels
				case UserStatusSortManager.Mode.LEVELS:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("Lv ASC");
						// Every numeric field is stored as a string and parsed on each comparison;
						// a value that is not numeric makes the sort throw when it is enumerated
						// below.
						unitSortList = unitList.OrderBy(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("Lv DESC");
						unitSortList = unitList.OrderByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
				#endregion
				#region rarity
				case UserStatusSortManager.Mode.RARITY:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("Rarity ASC");
						unitSortList = unitList.OrderBy(a => int.Parse(a.unit_rarity))
							.ThenBy(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("Rarity DESC");
						// Rarity descending also orders level descending, while rarity ascending
						// orders level ascending.
						unitSortList = unitList.OrderByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
				#endregion
				#region atk
				case UserStatusSortManager.Mode.ATK:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("ATK ASC");
						unitSortList = unitList.OrderBy(a => int.Parse(a.unit_atk))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("ATK DESC");
						unitSortList = unitList.OrderByDescending(a => int.Parse(a.unit_atk))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
				#endregion
				#region date
				case UserStatusSortManager.Mode.DATE:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("Date ASC");
						// The parsed date is turned into a fixed-width yyyyMMddHHmmss string, so
						// ordering the strings gives chronological order.
						unitSortList = unitList.OrderBy(a => System.DateTime.Parse(a.regist_date).ToString("yyyyMMddHHmmss"))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("Date DESC");
						unitSortList = unitList.OrderByDescending(a => System.DateTime.Parse(a.regist_date).ToString("yyyyMMddHHmmss"))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
				#endregion
				#region def
				case UserStatusSortManager.Mode.DEF:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("DEF ASC");
						unitSortList = unitList.OrderBy(a => int.Parse(a.unit_def))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("DEF DESC");
						unitSortList = unitList.OrderByDescending(a => int.Parse(a.unit_def))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
				#endregion
				#region agi
				case UserStatusSortManager.Mode.AGI:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("AGI ASC");
						unitSortList = unitList.OrderBy(a => int.Parse(a.unit_agi))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("AGI DESC");
						unitSortList = unitList.OrderByDescending(a => int.Parse(a.unit_agi))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
				#endregion
				#region sp
				case UserStatusSortManager.Mode.SP:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("SP ASC");
						unitSortList = unitList.OrderBy(a => int.Parse(a.unit_sp))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("SP DESC");
						unitSortList = unitList.OrderByDescending(a => int.Parse(a.unit_sp))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
				#endregion
				#region hp
				case UserStatusSortManager.Mode.HP:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("HP ASC");
						unitSortList = unitList.OrderBy(a => int.Parse(a.unit_hp))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("HP DESC");
						unitSortList = unitList.OrderByDescending(a => int.Parse(a.unit_hp))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
				#endregion
				#region attribute_id
				case UserStatusSortManager.Mode.ATTRIBUTE_ID:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("ATTRIBUTE ASC");
						// Attribute and style sorts leave out their own field as a tie-breaker,
						// since it is already the main key.
						unitSortList = unitList.OrderBy(a => int.Parse(a.attribute_id))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("ATTRIBUTE DESC");
						unitSortList = unitList.OrderByDescending(a => int.Parse(a.attribute_id))
							.ThenBy(a => int.Parse(a.unit_style_type_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
				#endregion
				#region UNIT_STYLE_TYPE_ID
				case UserStatusSortManager.Mode.STYLE:
					if (sortOrder == (int)UserStatusSortManager.Type.ASC)
					{
						Debug.Log("STYLE ASC");
						unitSortList = unitList.OrderBy(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					else
					{
						Debug.Log("STYLE DESC");
						unitSortList = unitList.OrderByDescending(a => int.Parse(a.unit_style_type_id))
							.ThenBy(a => int.Parse(a.attribute_id))
							.ThenByDescending(a => int.Parse(a.unit_rarity))
							.ThenByDescending(a => int.Parse(a.unit_lv))
							.ThenBy(a => int.Parse(a.unit_id));
					}
					break;
					#endregion
			}
			#endregion
			#region Narrowing Down.
			
			List<Api.UnitInfoEntity.UnitInfo> unitFilterList = new List<Api.UnitInfoEntity.UnitInfo>();

			// Each bit set in the filter hides units of that attribute or style; with no bits set,
			// every unit is kept.
			uint filter = UserStatusSortManager._unitIconFilter;
			foreach (var item in unitSortList)
			{
				if ((filter & (uint)UserStatusSortManager.Filter.AttributeFilter.FIRE) != 0)
				{
					if (int.Parse(item.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
					{
						continue;
					}
				}
				if ((filter & (uint)UserStatusSortManager.Filter.AttributeFilter.WATER) != 0)
				{
					if (int.Parse(item.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
					{
						continue;
					}
				}
				if ((filter & (uint)UserStatusSortManager.Filter.AttributeFilter.WIND) != 0)
				{
					if (int.Parse(item.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
					{
						continue;
					}
				}
				if ((filter & (uint)UserStatusSortManager.Filter.StyleFilter.SWORD) != 0)
				{
					if (int.Parse(item.unit_style_type_id) == (int)BattleStateData.UnitStyleType.SWORD)
					{
						continue;
					}
				}
				if ((filter & (uint)UserStatusSortManager.Filter.StyleFilter.ARROW) != 0)
				{
					if (int.Parse(item.unit_style_type_id) == (int)BattleStateData.UnitStyleType.ARROW)
					{
						continue;
					}
				}
				if ((filter & (uint)UserStatusSortManager.Filter.StyleFilter.ROD) != 0)
				{
					if (int.Parse(item.unit_style_type_id) == (int)BattleStateData.UnitStyleType.ROD)
					{
						continue;
					}
				}
				unitFilterList.Add(item);
				
			}
			#endregion
			#region Positions.
			// Icons go alternately into the top row (odd num, y 0) and the bottom row (even num, y
			// tobira), each row advancing 55 units per icon. For example the 1st icon sits at (0,
			// 0), the 2nd at (0, -60) and the 3rd at (55, 0).
			int num = 1;
			int leftCount = 0;
			int rightCount = 0;
			_rightFix = -25;
			int gap = 55;
			int tobira = -60;
			float xPos = 0;
			float yPos = 0;
			DisplayUnitInfo item2 = new DisplayUnitInfo();

			foreach (Api.UnitInfoEntity.UnitInfo item in unitFilterList)
			{
				if (num % 2 == 0)
				{
					xPos = rightCount * gap;
					yPos = tobira;

					rightCount++;
				}
				else
				{
					xPos = leftCount * gap;
					yPos = 0;

					leftCount++;
				}

				// Loads the icon prefab from Resources and parents it under the list; the scale is
				// set back to 1 after parenting.
				GameObject unitObj = Instantiate(Resources.Load("Prefab/ScrollView/41_UnitIconPanel"), Vector3.zero, Quaternion.identity) as GameObject;
				unitObj.name = item.unit_id;

				Transform trans = unitObj.transform;
				trans.parent = _unitScrolList.transform;
				trans.localScale = new Vector3(1, 1, 1);
				trans.localPosition = new Vector3(xPos, yPos, 0);

				// Tells the icon view whether this unit is already in the deck.
				bool setFlg = false;

				//使われてるか
				foreach (var unitIdList in _unitIdList)
				{
					if (unitIdList == item.unit_id)
					{
						setFlg = true;
					}
				}

				unitObj.GetComponent<PartyUnitIconPanelView>().Init(item, setFlg);

				// Records the icon, unit id and grow_quest_flag for SetDeck and DropDeck.
				item2 = new DisplayUnitInfo();
				item2.gameObject = unitObj;
				item2.unitId = item.unit_id;
				item2.growQuestFlag = item.grow_quest_flag; //強化クエストで編成してはいけないユニット
				_displayUnitList.Add(item2);

				num++;
			}

			// More than four top-row icons need scrolling, so the right arrow is shown and Update
			// starts running.
			if (4 < leftCount)
			{
				_unitAllowRight.SetActive(true);
				_scrollArrow = true;
				// Moves the end point one column left for each column past the fifth. For example
				// 7 columns give -25 + (2 × -55) = -135.
				_rightFix = ((leftCount - 5) * (gap * -1)) + _rightFix;
				Debug.Log("上段アイコン数 " + leftCount);
				Debug.Log("終了座標 " + _rightFix);
			}
			#endregion

			_topListCount = leftCount;
			// Resets the drag amount, position, spring target and clip offset together, so the
			// list starts at its first column with no spring motion left over.
			_unitScrollPanel.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
			_unitScrollPanel.transform.localPosition = new Vector3(0, 0, 0);
			_unitScrollPanel.GetComponent<SpringPanel>().target = new Vector3(0, 0, 0);
			_unitScrollPanel.GetComponent<SpringPanel>().enabled = true;
			_unitScrollPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
		}
	}
}

/*
 * Displays the player's accessories as a paged list spread over three slot grids, with a header
 * panel that shows one accessory's details. AccessaryListShow sorts the shared accessory_info list
 * with CompareByGold and fills the slots starting from a page offset. Swipes and the arrow buttons
 * change _pagerNum and then redraw. Each filled slot is renamed to its user_accessory_id, and
 * tapping, focus and favorite toggling all find slots and entries by that name. A tap stores the
 * id in _tmpUserAccessoryId, and FavoriteOnOffButton does nothing until that id is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Extention;
using Api;

namespace ViewLogic
{
	/// <summary>
	/// Slot children are reached by index. Child 0 is the selection highlight that AssignFocus
	/// toggles. Child 1 shows when the entry is the set accessory, and child 2 is the favorite
	/// marker. The first child of child 3 is the gold label, and child 4 is the new marker. Every
	/// slot in the three grids needs this child layout, because GetChild throws on an index that is
	/// out of range.
	/// </summary>
	public class AccessaryView : SingletonMonoBehaviourFast<AccessaryView>
	{
		#region 定数
		/// <summary>
		/// Number of entries per page. It divides the entry count to get the page count, and it is
		/// multiplied by the page index to get the first entry's offset. For example, page 2 starts
		/// at index 30, which is entry 31.
		/// </summary>
		private int _maxPageNum = 15;
		#endregion

		#region UnityEngine上のパラメータ
		[SerializeField] private UICamera _nguiBaseUICamera;
		[SerializeField] private SortOrderView _sortOrderView;
		#region List/Grid
		/// <summary>
		/// Hidden while the sort order view is open and shown again when that view closes.
		/// </summary>
		[SerializeField] private Transform _accessaryList;
		/// <summary>
		/// The three grids together make up one page. Grid2 continues the entry numbering from
		/// where Grid1 stopped, and Grid3 continues from Grid2.
		/// </summary>
		[SerializeField] private Transform _accessaryListGrid1;
		[SerializeField] private Transform _accessaryListGrid2;
		[SerializeField] private Transform _accessaryListGrid3;
		[SerializeField] private GameObject _noAccessaryDataLabel;
		#endregion
		#region ORDER
		[SerializeField] private GameObject _arrowLeft;
		[SerializeField] private GameObject _arrowRight;
		/// <summary>
		/// Shown in place of _arrowRight on page 0 when every entry fits on a single page.
		/// </summary>
		[SerializeField] private GameObject _arrowGrayRight;
		[SerializeField] private GameObject _sortButton;
		#endregion
		#region Header
		[SerializeField] private UITexture _accesaryTexture;
		[SerializeField] private UILabel _accesaryName;
		[SerializeField] private UILabel _accesarySellValue;
		[SerializeField] private GameObject _pageJumpButtonParent;
		[SerializeField] private UILabel _accesaryTotalLabal;
		#endregion
		#region アクセサリーエフェクト
		/// <summary>
		/// Labels 1 and 2 take the first two add_effect_list entries, and labels 3 to 5 take the
		/// first three param_list entries.
		/// </summary>
		[SerializeField] private UILabel _labelEffectTitle1;
		[SerializeField] private UILabel _labelEffectValue1;
		[SerializeField] private UILabel _labelEffectTitle2;
		[SerializeField] private UILabel _labelEffectValue2;
		[SerializeField] private UILabel _labelEffectTitle3;
		[SerializeField] private UILabel _labelEffectValue3;
		[SerializeField] private UILabel _labelEffectTitle4;
		[SerializeField] private UILabel _labelEffectValue4;
		[SerializeField] private UILabel _labelEffectTitle5;
		[SerializeField] private UILabel _labelEffectValue5;
		#endregion
		#region アクセサリーオプション
		/// <summary>
		/// Only one of these two header buttons is shown at a time. _favoriteOff shows while the
		/// accessory is a favorite and _favoriteOn while it is not. _accessoryFavorite follows the
		/// favorite state.
		/// </summary>
		[SerializeField] private GameObject _favoriteOn;
		[SerializeField] private GameObject _favoriteOff;
		[SerializeField] private GameObject _accessoryEquipment;
		[SerializeField] private GameObject _accessoryFavorite;
		#endregion
		#endregion
		/// <summary>
		/// Zero-based index of the page on screen. Swipes and the arrow buttons change it and pass
		/// it back into AccessaryListShow, and the page counter label reads it.
		/// </summary>
		public int _pagerNum;
		/// <summary>
		/// Page count, computed as ceil(entries / _maxPageNum). It is written only when
		/// AccessaryListShow draws a page other than 0, so until then it keeps its previous value,
		/// which starts at 0.
		/// </summary>
		private int _maxSlide;
		/// <summary>
		/// Stays null until the first tap on a slot that matches an entry. It holds the
		/// user_accessory_id that the header and the favorite button act on.
		/// </summary>
		private string _tmpUserAccessoryId; //ヘッダ×ボタン操作時、情報を残しておく。
		#region ソートアルゴリズム
		/// <summary>初期化。</summary>
		/// <param name="isListMove">スワイプ時 = true.</param>
		public void Init(int pageNo = 0, bool isListMove = false)
		{
			// Thin entry point. With isListMove true, the list is sorted but the slots are not
			// redrawn.
			AccessaryListShow(pageNo, isListMove);
		}
		/// <summary>ListGrid表示。</summary>
		/// <param name="pageNo">Page no.</param>
		/// <param name="isListMove">スワイプ時 = true.</param>
		private void AccessaryListShow(int pageNo = 0, bool isListMove = false)
		{
			// A non-empty list is sorted and drawn. An empty list hides every slot and the paging
			// controls and shows the no-data label instead.
			if(UserStatusViewManager.UserStatusLocalData.accessory_info.Count > 0)
			{
				// Sorting happens in place on the shared list, so later indexing into
				// accessory_info sees gold-descending order. This keeps page offsets consistent
				// between redraws.
				UserStatusViewManager.UserStatusLocalData.accessory_info.Sort(CompareByGold);
				//ラベル否表示。
				if(_noAccessaryDataLabel != null)
				{
					_noAccessaryDataLabel.SetActive(false);
				}

				// All slot drawing sits inside this check, so a call with isListMove true only
				// sorts the list and hides the no-data label.
				if(isListMove == false)
				{
					#region 初期化
					// Every slot is reset before filling so entries from the previous page do not
					// remain. Grid1 also clears child 0, so changing page removes the highlight
					// from its slots.
					for(int i = 0; i < _accessaryListGrid1.childCount; i++)
					{
						_accessaryListGrid1.GetChild(i).GetComponent<UITexture>().mainTexture = null;
						_accessaryListGrid1.GetChild(i).GetChild(0).gameObject.SetActive(false);
						_accessaryListGrid1.GetChild(i).GetChild(1).gameObject.SetActive(false);
						_accessaryListGrid1.GetChild(i).gameObject.SetActive(false);
					}
					for(int i = 0; i < _accessaryListGrid2.childCount; i++)
					{
						_accessaryListGrid2.GetChild(i).GetComponent<UITexture>().mainTexture = null;
						_accessaryListGrid2.GetChild(i).GetChild(1).gameObject.SetActive(false);
						_accessaryListGrid2.GetChild(i).gameObject.SetActive(false);
					}
					for(int i = 0; i < _accessaryListGrid3.childCount; i++)
					{
						_accessaryListGrid3.GetChild(i).GetComponent<UITexture>().mainTexture = null;
						_accessaryListGrid3.GetChild(i).GetChild(1).gameObject.SetActive(false);
						_accessaryListGrid3.GetChild(i).gameObject.SetActive(false);
					}
					#endregion

					#region ソートのアルゴリズム
					int dataNo = 0;
					int slide1DataNo = 0;
					int slide2DataNo = 0;
					int totalSlide = 0;

					#region ページ送りボタンOn/Off
					// Page 0 decides the right arrow from the entry count alone, while later pages
					// compare against the page count. For example, 15 entries on page 0 fit on one
					// page, so the right arrow is hidden and the gray arrow is shown. With 16
					// entries the right arrow is shown.
					if(pageNo == 0)
					{
						if(_arrowLeft != null)
						{
							_arrowLeft.SetActive(false);
						}

						if(_maxPageNum >= UserStatusViewManager.UserStatusLocalData.accessory_info.Count)
						{
							if(_arrowRight != null)
							{
								_arrowRight.SetActive(false);
							}
							if(_arrowGrayRight != null)
							{
								_arrowGrayRight.SetActive(true);
							}
						}
						else
						{
							if(_arrowRight != null)
							{
								_arrowRight.SetActive(true);
							}
							if(_arrowGrayRight != null)
							{
								_arrowGrayRight.SetActive(false);
							}
						}
						// Float division keeps the fraction that CeilToInt needs. For example, 16
						// / 15 gives 1.07 and therefore 2 pages, where integer division would give
						// 1.
						float accessaryNum = float.Parse(UserStatusViewManager.UserStatusLocalData.accessory_info.Count.ToString());
						float maxPageNum = float.Parse(_maxPageNum.ToString());
						float slideNum = accessaryNum / maxPageNum;
						// Any count up to one full page counts as 1 page, including counts smaller
						// than _maxPageNum.
						if(slideNum > 1)
						{
							totalSlide = Mathf.CeilToInt(slideNum);
						}
						else
						{
							totalSlide = 1;
						}
					}
					else
					{
						float accessaryNum = float.Parse(UserStatusViewManager.UserStatusLocalData.accessory_info.Count.ToString());
						float maxPageNum = float.Parse(_maxPageNum.ToString());
						float slideNum = accessaryNum / maxPageNum;
						
						// For example, 32 entries give 32 / 15 = 2.13, so _maxSlide becomes 3 and
						// pages 0 to 2 are valid.
						_maxSlide = Mathf.CeilToInt(slideNum);
						// A page index at or past the page count returns here. The slots stay as
						// the reset above left them, and the counter label is not updated.
						if(_maxSlide <= pageNo)
						{
							return;
						}
						else if(_maxSlide == pageNo + 1)
						{
							// On the last page only the left arrow is shown. Any earlier page past
							// 0 shows both arrows.
							_arrowLeft.SetActive(true);
							_arrowRight.SetActive(false);
						}
						else if(_maxSlide > pageNo + 1)
						{
							_arrowLeft.SetActive(true);
							_arrowRight.SetActive(true);
						}
						if(slideNum > 1)
						{
							totalSlide = _maxSlide;
						}
						else
						{
							totalSlide = 1;
						}
					}
					#endregion

					// Index of the page's first entry. For example, page 1 with 15 per page starts
					// at index 15.
					int pagerNo = _maxPageNum * pageNo;
					//ページTOTAL/
					if(_accesaryTotalLabal != null)
					{
						_accesaryTotalLabal.gameObject.SetActive(true);
						// The counter shows _pagerNum + 1 over the page count. For example, the
						// second page of three reads 2/3.
						_accesaryTotalLabal.text = (_pagerNum + 1).ToString() + "/" + totalSlide.ToString();
					}
					#region Slide1
					for(int i = 0; i < _accessaryListGrid1.childCount; i++)
					{
						// dataNo is 1-based. Entry dataNo - 1 is read, and a dataNo greater than
						// Count means the slot has no entry.
						dataNo = pagerNo + 1 + i; //0オリジンなので1足す。

						_accessaryListGrid1.GetChild(i).gameObject.SetActive(true);
						UITexture accessaryTexture = _accessaryListGrid1.GetChild(i).GetComponent<UITexture>();

						int imageSize = 362;

						// Slots past the end of the list lose their texture and are hidden.
						if(UserStatusViewManager.UserStatusLocalData.accessory_info.Count < dataNo)
						{
							accessaryTexture.mainTexture = null;
							accessaryTexture.gameObject.SetActive(false);
						}
						else
						{
							// The slot's name becomes the entry's id. Taps, focus and favorite
							// toggling all find slots by this name.
							_accessaryListGrid1.GetChild(i).name = UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].user_accessory_id;

							//支給品かどうかも併せて判定させる。 2014/08/13
							Texture2D accessaryTexture2D = Helper.ContentsHandler.UnitTextueMaterial(UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].accessory_id, imageSize.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].image_id);
							accessaryTexture.mainTexture = accessaryTexture2D;
							// The gold string is shown exactly as stored.
							accessaryTexture.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].gold;
							// Child 1 shows when the entry's set_accessory_id equals its own
							// user_accessory_id.
							if(UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].set_accessory_id ==
							   UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].user_accessory_id)
							{
								accessaryTexture.transform.GetChild(1).gameObject.SetActive(true);
							}
							else
							{
								accessaryTexture.transform.GetChild(1).gameObject.SetActive(false);
							}
							//お気に入り
							if(UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].favorite_flag == "1")
							{
								accessaryTexture.transform.GetChild(2).gameObject.SetActive(true);
							}
							else
							{
								accessaryTexture.transform.GetChild(2).gameObject.SetActive(false);
							}
							//Favorite判定
							if(UserStatusViewManager._favoriteAccessoryIds.Count > 0 &&
							   UserStatusViewManager._favoriteAccessoryIds.ContainsKey(
								UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].user_accessory_id))
							{
								if(UserStatusViewManager._favoriteAccessoryIds[
									UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].user_accessory_id] == "1")
								{
									accessaryTexture.transform.GetChild(2).gameObject.SetActive(true);
								}
								else
								{
									accessaryTexture.transform.GetChild(2).gameObject.SetActive(false);
								}
							}
							//New(アクセサリー)
							if(accessaryTexture.transform.GetChild(1).gameObject.activeSelf == false &&
							   accessaryTexture.transform.GetChild(2).gameObject.activeSelf == false)
							{
								bool isNewAccessory = AccessoryNewFlagPrefs.AccessoryNewFlagGetBool(UserStatusViewManager.UserStatusLocalData.accessory_info[dataNo - 1].user_accessory_id);
								if(isNewAccessory == false)
								{
									accessaryTexture.transform.GetChild(4).gameObject.SetActive(true);
								}
								else
								{
									accessaryTexture.transform.GetChild(4).gameObject.SetActive(false);
								}
							}
							else
							{
								accessaryTexture.transform.GetChild(4).gameObject.SetActive(false);
							}
							// Records the last entry number placed in grid1 so grid2 can continue
							// from it. It stays 0 if grid1 placed nothing, and then grid2 is
							// skipped.
							slide1DataNo = dataNo;
						}
					}
					#endregion

					#region Slide2
					// Grid2 runs only with more than 5 entries and something placed in grid1. For
					// example, if each grid has 5 slots and there are 12 entries, page 0 fills
					// grid1 with entries 1 to 5, and grid2 shows 6 to 10.
					if(UserStatusViewManager.UserStatusLocalData.accessory_info.Count > 5 && slide1DataNo != 0)
					{
						for(int i = 0; i < _accessaryListGrid2.childCount; i++)
						{
							// Incremented before use, so it continues from grid1's last entry
							// number. Once it passes Count, the remaining slots are simply hidden.
							slide1DataNo = slide1DataNo + 1;
							_accessaryListGrid2.GetChild(i).gameObject.SetActive(true);
							UITexture accessaryTexture = _accessaryListGrid2.GetChild(i).GetComponent<UITexture>();

							if(UserStatusViewManager.UserStatusLocalData.accessory_info.Count < slide1DataNo)
							{
								accessaryTexture.mainTexture = null;
								accessaryTexture.gameObject.SetActive(false);
							}
							else
							{
								_accessaryListGrid2.GetChild(i).name = UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].user_accessory_id;
								int imageSize = 362;

								//支給品かどうかも併せて判定させる。 2014/08/13
								Texture2D accessaryTexture2D = Helper.ContentsHandler.UnitTextueMaterial(UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].accessory_id, imageSize.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].image_id);
								accessaryTexture.mainTexture = accessaryTexture2D;
								accessaryTexture.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].gold;
								if(UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].set_accessory_id ==
								   UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].user_accessory_id)
								{
									accessaryTexture.transform.GetChild(1).gameObject.SetActive(true);
								}
								else
								{
									accessaryTexture.transform.GetChild(1).gameObject.SetActive(false);
								}
								//お気に入り
								if(UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].favorite_flag == "1")
								{
									accessaryTexture.transform.GetChild(2).gameObject.SetActive(true);
								}
								else
								{
									accessaryTexture.transform.GetChild(2).gameObject.SetActive(false);
								}
								//Favorite判定
								if(UserStatusViewManager._favoriteAccessoryIds.Count > 0 &&
								   UserStatusViewManager._favoriteAccessoryIds.ContainsKey(
									UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].user_accessory_id))
								{
									if(UserStatusViewManager._favoriteAccessoryIds[
										UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].user_accessory_id] == "1")
									{
										accessaryTexture.transform.GetChild(2).gameObject.SetActive(true);
									}
									else
									{
										accessaryTexture.transform.GetChild(2).gameObject.SetActive(false);
									}
								}
								//New(アクセサリー)
								if(accessaryTexture.transform.GetChild(1).gameObject.activeSelf == false &&
								   accessaryTexture.transform.GetChild(2).gameObject.activeSelf == false)
								{
									bool isNewAccessory = AccessoryNewFlagPrefs.AccessoryNewFlagGetBool(UserStatusViewManager.UserStatusLocalData.accessory_info[slide1DataNo - 1].user_accessory_id);
									if(isNewAccessory == false)
									{
										accessaryTexture.transform.GetChild(4).gameObject.SetActive(true);
									}
									else
									{
										accessaryTexture.transform.GetChild(4).gameObject.SetActive(false);
									}
								}
								else
								{
									accessaryTexture.transform.GetChild(4).gameObject.SetActive(false);
								}
								// Only filled slots update slide2DataNo, so it ends at the last
								// entry grid2 showed. Grid3 continues from that number.
								slide2DataNo = slide1DataNo;
							}
						}
					}
					#endregion

					#region Slide3
					// Same pattern for grid3, gated on more than 10 entries and a filled grid2.
					if(UserStatusViewManager.UserStatusLocalData.accessory_info.Count > 10 && slide2DataNo != 0)
					{
						for(int i = 0; i < _accessaryListGrid3.childCount; i++)
						{
							slide2DataNo = slide2DataNo + 1;
							_accessaryListGrid3.GetChild(i).gameObject.SetActive(true);
							UITexture accessaryTexture = _accessaryListGrid3.GetChild(i).GetComponent<UITexture>();
							if(UserStatusViewManager.UserStatusLocalData.accessory_info.Count < slide2DataNo)
							{
								accessaryTexture.mainTexture = null;
								accessaryTexture.gameObject.SetActive(false);
							}
							else
							{
								_accessaryListGrid3.GetChild(i).name = UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].user_accessory_id;
								int imageSize = 362;

								//支給品かどうかも併せて判定させる。 2014/08/13
								Texture2D accessaryTexture2D = Helper.ContentsHandler.UnitTextueMaterial(UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].accessory_id, imageSize.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].image_id);
								accessaryTexture.mainTexture = accessaryTexture2D;
								accessaryTexture.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].gold;
								if(UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].set_accessory_id ==
								   UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].user_accessory_id)
								{
									accessaryTexture.transform.GetChild(1).gameObject.SetActive(true);
								}
								else
								{
									accessaryTexture.transform.GetChild(1).gameObject.SetActive(false);
								}
								//お気に入り
								if(UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].favorite_flag == "1")
								{
									accessaryTexture.transform.GetChild(2).gameObject.SetActive(true);
								}
								else
								{
									accessaryTexture.transform.GetChild(2).gameObject.SetActive(false);
								}
								//Favorite判定
								if(UserStatusViewManager._favoriteAccessoryIds.Count > 0 &&
								   UserStatusViewManager._favoriteAccessoryIds.ContainsKey(
									UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].user_accessory_id))
								{
									if(UserStatusViewManager._favoriteAccessoryIds[
										UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].user_accessory_id] == "1")
									{
										accessaryTexture.transform.GetChild(2).gameObject.SetActive(true);
									}
									else
									{
										accessaryTexture.transform.GetChild(2).gameObject.SetActive(false);
									}
								}
								//New(アクセサリー)
								if(accessaryTexture.transform.GetChild(1).gameObject.activeSelf == false &&
								   accessaryTexture.transform.GetChild(2).gameObject.activeSelf == false)
								{
									bool isNewAccessory = AccessoryNewFlagPrefs.AccessoryNewFlagGetBool(UserStatusViewManager.UserStatusLocalData.accessory_info[slide2DataNo - 1].user_accessory_id);
									if(isNewAccessory == false)
									{
										accessaryTexture.transform.GetChild(4).gameObject.SetActive(true);
									}
									else
									{
										accessaryTexture.transform.GetChild(4).gameObject.SetActive(false);
									}
								}
								else
								{
									accessaryTexture.transform.GetChild(4).gameObject.SetActive(false);
								}
							}
						}
					}
					#endregion
					#endregion
					_accessaryListGrid1.GetComponent<UIGrid>().enabled = true;
					_accessaryListGrid2.GetComponent<UIGrid>().enabled = true;
					_accessaryListGrid3.GetComponent<UIGrid>().enabled = true;
				}
			}
			else
			{
				for(int i = 0; i < _accessaryListGrid1.childCount; i++)
				{
					_accessaryListGrid1.GetChild(i).gameObject.SetActive(false);
				}
				for(int i = 0; i < _accessaryListGrid1.childCount; i++)
				{
					_accessaryListGrid2.GetChild(i).gameObject.SetActive(false);
				}
				for(int i = 0; i < _accessaryListGrid3.childCount; i++)
				{
					_accessaryListGrid3.GetChild(i).gameObject.SetActive(false);
				}

				//ラベル表示。
				if(_noAccessaryDataLabel != null)
				{
					// With no entries, the no-data label replaces the list, and the page jump
					// buttons, counter and arrows below are hidden.
					_noAccessaryDataLabel.SetActive(true);
				}
				//ページ移動ボタン。消す
				if(_pageJumpButtonParent != null)
				{
					_pageJumpButtonParent.SetActive(false);
				}
				//ページ総アクセサリ数。消す
				if(_accesaryTotalLabal != null)
				{
					_accesaryTotalLabal.gameObject.SetActive(false);
				}
				//矢印送りボタン。消す
				if(_arrowLeft != null && _arrowRight != null)
				{
					_arrowLeft.SetActive(false);
					_arrowRight.SetActive(false);
				}
				//直接操作系。使えない
				if(_sortButton != null)
				{
					// The sort button is made unusable by disabling its BoxCollider2D, so taps on
					// it are no longer received.
					_sortButton.GetComponent<BoxCollider2D>().enabled = false;
				}
			}
		}
		#endregion
		#region リストのタップ(詳細ヘッダ表示)
		private void AccessaryListTap(TapGesture gesture)
		{
			// Runs only when the gesture hit an object. That object's name is treated as a
			// user_accessory_id.
			if(gesture.Selection)
			{
				CriSoundManager.sePlayCue(9105);
				// An empty result means no entry has that id, for example an unnamed slot. The tap
				// is then ignored, and the previously stored id is kept.
				string tmp_focusName = GetAccesaryCheckByAccesaryId(gesture.Selection.name);
				if(tmp_focusName == string.Empty)
				{
					return;
				}
				// The id is stored before the header opens so the favorite button acts on this
				// accessory.
				_tmpUserAccessoryId = gesture.Selection.name;
				HeaderAccesaryViewOpen(tmp_focusName);
				// Highlighting runs after the header opens and leaves child 0 showing only on the
				// slot with this name.
				AssignFocus(tmp_focusName);
			}
		}
		#endregion
		#region リストのスワイプ(ページ送り)
		private void AccessoryListSwipe(SwipeGesture gesture)
		{
			if(gesture.Selection)
			{
				// Swiping left moves to the next page, and swiping right moves to the previous
				// one.
				if(gesture.Direction == FingerGestures.SwipeDirection.Left)
				{
					// Stops on the last known page, and also whenever all entries fit on one page
					// (Count at most _maxPageNum).
					if(_pagerNum + 1 == _maxSlide)
					{
						return;
					}
					if(_maxPageNum == UserStatusViewManager.UserStatusLocalData.accessory_info.Count)
					{
						return;
					}
					if(_maxPageNum > UserStatusViewManager.UserStatusLocalData.accessory_info.Count)
					{
						return;
					}

					if(_pagerNum + 1 <= _maxSlide ||
					   _pagerNum == 0)
					{
						CriSoundManager.sePlayCue(9107);
						_pagerNum++;
						AccessaryListShow(_pagerNum, false);
					}
				}
				else if(gesture.Direction == FingerGestures.SwipeDirection.Right)
				{
					// The page index never goes below 0.
					if(_pagerNum > 0)
					{
						CriSoundManager.sePlayCue(9107);
						_pagerNum--;
						AccessaryListShow(_pagerNum, false);
					}
				}
			}
		}
		#endregion

		#region ページ送りボタン
		public void LeftButton()
		{
			// Same bound as a right swipe: nothing happens on page 0.
			if(_pagerNum > 0)
			{
				CriSoundManager.sePlayCue(9107);
				_pagerNum--;
				AccessaryListShow(_pagerNum, false);
			}
		}
		public void RightButton()
		{
			// A page index at or past _maxSlide makes AccessaryListShow return before it draws any
			// slots.
			if(_pagerNum <= _maxSlide)
			{
				CriSoundManager.sePlayCue(9107);
				_pagerNum++;
				AccessaryListShow(_pagerNum, false);
			}
		}
		#endregion
		#region ソート指定
		/// <summary>
		/// Swaps the list for the sort order view and opens it with ParameterUnitSortType.GET_DATE
		/// and ascending order as the starting choice.
		/// </summary>
		public void SortOrderButton()
		{
			if(_sortOrderView != null && _accessaryList != null)
			{
				CriSoundManager.sePlayCue(9105);
				_accessaryList.gameObject.SetActive(false);
				_sortOrderView.gameObject.SetActive(true);
				//ソート順オープン。
				_sortOrderView.Init(ParameterUnitSortType.GET_DATE, ParameterSortOrder.ASCENDING);
			}
			else
			{
				// Reached when either the sort view or the list reference is not assigned. In that
				// case nothing is shown or hidden.
				Debug.LogError("コンポーネントのオブジェクトが、外れています。");
			}
		}
		/// <summary>
		/// Reverses SortOrderButton. ItemCustomSort runs first, then the sort view is hidden and
		/// the list is shown again.
		/// </summary>
		public void SortOrderCloseButton()
		{
			if(_sortOrderView != null && _accessaryList != null)
			{
				CriSoundManager.sePlayCue(9104);
				ItemCustomSort();
				_sortOrderView.gameObject.SetActive(false);
				_accessaryList.gameObject.SetActive(true);
			}
			else
			{
				Debug.LogError("コンポーネントのオブジェクトが、外れています。");
			}
		}
		#endregion
		#region お気に入りボタン
		public void FavoriteOnOffButton()
		{
			// Does nothing until a slot tap has stored an id.
			if(_tmpUserAccessoryId == null)
			{
				return;
			}
			CriSoundManager.sePlayCue(9105);
			// This flag is set before the button name is checked, so it is set even if the name
			// matches neither branch.
			AccessaryModel._chengeFavorite = true;
			// The name of the clicked NGUI button selects the action. "On" marks the accessory as
			// a favorite and shows the Off button; "Off" unmarks it and shows the On button. The
			// header buttons, the model entry and the list marker all change together.
			if(UIButton.current.name == "On")
			{
				_favoriteOn.SetActive(false);
				_favoriteOff.SetActive(true);
				_accessoryFavorite.SetActive(true);
				AccessaryModel.Instance.FavoriteListSet(_tmpUserAccessoryId, true);
				ListFavoriteOnOff(_tmpUserAccessoryId, true);
			}
			else if(UIButton.current.name == "Off")
			{
				_favoriteOn.SetActive(true);
				_favoriteOff.SetActive(false);
				_accessoryFavorite.SetActive(false);
				AccessaryModel.Instance.FavoriteListSet(_tmpUserAccessoryId, false);
				ListFavoriteOnOff(_tmpUserAccessoryId, false);
			}
			// Called after either branch, so it also runs when the button name matched neither.
			AccessaryModel.Instance.HandOffApiParam();
		}
		#endregion
		#region 突撃ボタン
		public void GotoRaidButton()
		{
			CriSoundManager.sePlayCue(9105);
			//遷移前現在位置を保持する。
			CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
			//出発地点を突撃へ。
			CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBoss");
			// Redirects to the loading scene rather than to the raid scene directly.
			SceneManager.NextSceneRedirect("99_Loading");
		}
		#endregion
		#region ソートアルゴリズム
		private void ItemCustomSort(ParameterUnitSortType _type = ParameterUnitSortType.LV)
		{
			Debug.Log(_type + "TODO;ソートのアルゴリズム処理。");
		}
		#endregion

		#region リスト処理
		/// <summary>
		/// Membership test by id. It returns accesaaryId itself when an entry has that
		/// user_accessory_id, otherwise string.Empty, and it stops at the first match.
		/// </summary>
		private string GetAccesaryCheckByAccesaryId(string accesaaryId)
		{ 
			string tmp_userAccesaryId = string.Empty;
			foreach (Api.UserStatusEntity.AccessoryInfo accesaary_data in UserStatusViewManager.UserStatusLocalData.accessory_info)
			{
				if(accesaary_data.user_accessory_id == accesaaryId)
				{
					tmp_userAccesaryId = accesaary_data.user_accessory_id;
					break;
				}
			}
			return tmp_userAccesaryId;
		}
		#endregion
		#region ヘッダビュー
		/// <summary>
		/// Clears every header label, hides the texture and markers, and resets
		/// AccessaryEquipment._shapeId to "0". HeaderAccesaryViewOpen calls this first, so an id
		/// with no entry leaves the header blank.
		/// </summary>
		public void HeaderAccesaryViewReset()
		{
			_favoriteOff.gameObject.SetActive(false);
			_favoriteOn.gameObject.SetActive(false);
			_accessoryFavorite.gameObject.SetActive(false);
			_accesaryTexture.mainTexture = null;
			_accessoryEquipment.gameObject.SetActive(false);

			_labelEffectTitle1.text = string.Empty;
			_labelEffectValue1.text = string.Empty;
			_labelEffectTitle2.text = string.Empty;
			_labelEffectValue2.text = string.Empty;
			_labelEffectTitle3.text = string.Empty;
			_labelEffectValue3.text = string.Empty;
			_labelEffectTitle4.text = string.Empty;
			_labelEffectValue4.text = string.Empty;
			_labelEffectTitle5.text = string.Empty;
			_labelEffectValue5.text = string.Empty;

			_accesaryName.text = string.Empty;
			_accesarySellValue.text = string.Empty;

			AccessaryEquipment._shapeId = "0";
		}
		/// <summary>
		/// Fills the header from the entry whose user_accessory_id matches. Favorite state,
		/// texture, set marker, name, gold and effect labels all come from that one entry.
		/// </summary>
		private void HeaderAccesaryViewOpen(string userAccesaryId)
		{
			HeaderAccesaryViewReset();

			if(userAccesaryId != string.Empty && UserStatusViewManager.UserStatusLocalData.accessory_info != null)
			{
				foreach(UserStatusEntity.AccessoryInfo tmp_accesaryclass in UserStatusViewManager.UserStatusLocalData.accessory_info)
				{
					if(userAccesaryId == tmp_accesaryclass.user_accessory_id)
					{
						Debug.Log("shape : " + tmp_accesaryclass.shape_id);
						// The entry's shape_id replaces the "0" that the reset wrote to
						// AccessaryEquipment._shapeId.
						AccessaryEquipment._shapeId = tmp_accesaryclass.shape_id;
						if(tmp_accesaryclass.favorite_flag == "1")
						{
							_favoriteOff.gameObject.SetActive(true);
							_favoriteOn.gameObject.SetActive(false);
							_accessoryFavorite.SetActive(true);
						}
						else
						{
							_favoriteOff.gameObject.SetActive(false);
							_favoriteOn.gameObject.SetActive(true);
							_accessoryFavorite.SetActive(false);
						}
						//Favorite判定
						if(UserStatusViewManager._favoriteAccessoryIds.Count > 0 &&
						   UserStatusViewManager._favoriteAccessoryIds.ContainsKey(userAccesaryId))
						{
							if(UserStatusViewManager._favoriteAccessoryIds[userAccesaryId] == "1")
							{
								_favoriteOff.gameObject.SetActive(true);
								_favoriteOn.gameObject.SetActive(false);
								_accessoryFavorite.SetActive(true);
							}
							else
							{
								_favoriteOff.gameObject.SetActive(false);
								_favoriteOn.gameObject.SetActive(true);
								_accessoryFavorite.SetActive(false);
							}
						}
						//アクセサリ表示。
						if(_accesaryTexture != null)
						{
							int imageSize = 362;
							//支給品かどうかも併せて判定させる。 2014/08/13
							Texture2D characterTexture2D = Helper.ContentsHandler.UnitTextueMaterial(tmp_accesaryclass.accessory_id, imageSize.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, tmp_accesaryclass.image_id);
							_accesaryTexture.mainTexture = characterTexture2D;
						}
						//装備アクセサリ
						if(tmp_accesaryclass.set_accessory_id == tmp_accesaryclass.user_accessory_id)
						{
							_accessoryEquipment.SetActive(true);
						}
						else
						{
							_accessoryEquipment.SetActive(false);
						}

						//アクセサリネーム
						if(_accesaryName != null)
						{
							_accesaryName.text = tmp_accesaryclass.accessory_name;
						}
						//売却金額
						if(_accesarySellValue != null)
						{
							_accesarySellValue.text = string.Format("{0:#,0}", tmp_accesaryclass.gold);
						}
						//toggle付加効果
						for(int i = 0; i < tmp_accesaryclass.add_effect_list.Count; i++)
						{
							if(i == 0 && tmp_accesaryclass.add_effect_list != null)
							{
								if(_labelEffectTitle1 != null)
								{
									_labelEffectTitle1.text = tmp_accesaryclass.add_effect_list[i].param_name;
								}
								if(_labelEffectValue1 != null)
								{
									_labelEffectValue1.text = tmp_accesaryclass.add_effect_list[i].add_effect_count;
									_labelEffectValue1.color = Color.white;
								}
							}
							if(i == 1 && tmp_accesaryclass.add_effect_list != null)
							{
								if(_labelEffectTitle2 != null)
								{
									_labelEffectTitle2.text = tmp_accesaryclass.add_effect_list[i].param_name;
								}
								if(_labelEffectValue2 != null)
								{
									_labelEffectValue2.text = tmp_accesaryclass.add_effect_list[i].add_effect_count;
									_labelEffectValue2.color = Color.white;
								}
							}
						}
						//toggleアクセサリー
						for(int i = 0; i < tmp_accesaryclass.param_list.Count; i++)
						{
							if(i == 0)
							{
								if(_labelEffectTitle3 != null)
								{
									_labelEffectTitle3.text = tmp_accesaryclass.param_list[i].param_name;
								}
								if(_labelEffectValue3 != null && _labelEffectValue3 != null)
								{
									_labelEffectValue3.text = tmp_accesaryclass.param_list[i].param_value;
								}
							}
							if(i == 1)
							{
								if(_labelEffectTitle4 != null)
								{
									_labelEffectTitle4.text = tmp_accesaryclass.param_list[i].param_name;
								}
								if(_labelEffectValue4 != null && _labelEffectValue4 != null)
								{
									_labelEffectValue4.text = tmp_accesaryclass.param_list[i].param_value;
								}
							}
							if(i == 2)
							{
								if(_labelEffectTitle5 != null)
								{
									_labelEffectTitle5.text = tmp_accesaryclass.param_list[i].param_name;
								}
								if(_labelEffectValue5 != null)
								{
									_labelEffectValue5.text = tmp_accesaryclass.param_list[i].param_value;
								}
							}
						}
					}
				}
			}
		}
		#endregion

		/// <summary>お気に入りOn/Off(リスト)</summary>
		/// <param name="accesaryId">Accesary identifier.</param>
		private void ListFavoriteOnOff(string accesaryId, bool isOn)
		{
			#region Slide1
			// Shows or hides child 2 on every slot named accesaryId. This keeps the list in step
			// with the header without a full redraw.
			for(int i = 0; i < _accessaryListGrid1.childCount; i++)
			{
				if(_accessaryListGrid1.GetChild(i).name == accesaryId)
				{
					_accessaryListGrid1.GetChild(i).GetChild(2).gameObject.SetActive(isOn);
				}
			}
			#endregion
			#region Slide2
			for(int i = 0; i < _accessaryListGrid1.childCount; i++)
			{
				if(_accessaryListGrid2.GetChild(i).name == accesaryId)
				{
					_accessaryListGrid2.GetChild(i).GetChild(2).gameObject.SetActive(isOn);
				}
			}
			#endregion
			#region Slide3
			for(int i = 0; i < _accessaryListGrid1.childCount; i++)
			{
				if(_accessaryListGrid3.GetChild(i).name == accesaryId)
				{
					_accessaryListGrid3.GetChild(i).GetChild(2).gameObject.SetActive(isOn);
				}
			}
			#endregion
		}
		/// <summary>選択時のフォーカスを切り替える。</summary>
		/// <param name="accesaryId">Accesary identifier.</param>
		/// <param name="isOut">解除だったらtrue.</param>
		private void AssignFocus(string accesaryId, bool isOut = false)
		{
			#region Slide1
			// With isOut true, the highlight is cleared on every slot. Otherwise child 0 is shown
			// only on slots named accesaryId and hidden on all others.
			for(int i = 0; i < _accessaryListGrid1.childCount; i++)
			{
				if(isOut)
				{
					_accessaryListGrid1.GetChild(i).GetChild(0).gameObject.SetActive(false);
				}
				else
				{
					if(_accessaryListGrid1.GetChild(i).name == accesaryId)
					{
						_accessaryListGrid1.GetChild(i).GetChild(0).gameObject.SetActive(true);
					}
					else
					{
						_accessaryListGrid1.GetChild(i).GetChild(0).gameObject.SetActive(false);
					}
				}
			}
			#endregion
			#region Slide2
			for(int i = 0; i < _accessaryListGrid2.childCount; i++)
			{
				if(isOut)
				{
					_accessaryListGrid2.GetChild(i).GetChild(0).gameObject.SetActive(false);
				}
				else
				{
					if(_accessaryListGrid2.GetChild(i).name == accesaryId)
					{
						_accessaryListGrid2.GetChild(i).GetChild(0).gameObject.SetActive(true);
					}
					else
					{
						_accessaryListGrid2.GetChild(i).GetChild(0).gameObject.SetActive(false);
					}
				}
			}
			#endregion
			#region Slide3
			for(int i = 0; i < _accessaryListGrid3.childCount; i++)
			{
				if(isOut)
				{
					_accessaryListGrid3.GetChild(i).GetChild(0).gameObject.SetActive(false);
				}
				else
				{
					if(_accessaryListGrid3.GetChild(i).name == accesaryId)
					{
						_accessaryListGrid3.GetChild(i).GetChild(0).gameObject.SetActive(true);
					}
					else
					{
						_accessaryListGrid3.GetChild(i).GetChild(0).gameObject.SetActive(false);
					}
				}
			}
			#endregion
		}
		/// <summary>
		/// sortの代入。
		/// </summary>
		private int CompareByGold(UserStatusEntity.AccessoryInfo a, UserStatusEntity.AccessoryInfo b)
		{
			// Orders by gold descending, then by user_accessory_id descending. Both are strings
			// parsed with int.Parse, which throws on a non-numeric value. For example, if a has
			// gold "300" and b has "500", the result is positive, so a sorts after b. With equal
			// gold, the higher id comes first.
			int gold_b = int.Parse(b.gold);
			int gold_a = int.Parse(a.gold);
			int result = gold_b.CompareTo(gold_a);
			if(result != 0)
			{
				return result;
			}
			return int.Parse(b.user_accessory_id).CompareTo(int.Parse(a.user_accessory_id));
		}
	}
}

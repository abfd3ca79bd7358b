/*
 * Drives an accessory equipment screen built on NGUI widgets: the player picks a shape, sees that
 * shape's accessories paged fourteen entries at a time across three grids, and taps one to equip
 * it. AccessoryShapeTap, Init, the arrow buttons and the list swipe all load the shape's list from
 * AccessaryModel and hand it to AccessaryListShow. That method sorts the list, sets the arrows and
 * page label, and fills each grid cell's texture, gold label and marker children. Tapping a cell
 * first empties the shape's slot, then equips the tapped item through the model, refreshes the two
 * header panels and moves the focus marker. The static _shapeId, _pagerNum and _maxSlide are state
 * shared by all handlers; _maxSlide is only meaningful after AccessaryListShow has run.
 */
using UnityEngine;
using Helper;
using System.Collections.Generic;

namespace ViewLogic
{
		public class AccessaryEquipment :SingletonMonoBehaviourFast<AccessaryEquipment>{

				[SerializeField]
				private SortOrderView _sortOrderView;

			/// <summary>
			/// Zero-based index of the page on screen; callers set it before calling
			/// AccessaryListShow, which reads it for the page label.
			/// </summary>
			public int _pagerNum;
			/// <summary>
			/// Latest equipment list returned by AccessaryModel.SetEquipmentByUserAccessoryId; the
			/// header panels are re-initialized from it after an equip or unequip.
			/// </summary>
			public List<Api.UserStatusEntity.AccessoryInfo> _fluctuationAccessoryInfo = new List<Api.UserStatusEntity.AccessoryInfo>();

				/// <summary>
				/// Entries per page: page n starts at list index 14 * n, and the page count is the
				/// list size over 14, rounded up.
				/// </summary>
				private int _maxPageNum = 14;
				/// <summary>
				/// Page count from the last AccessaryListShow; it starts at 1, so RightButton and a
				/// left list swipe cannot advance until a list with more than 14 entries has been
				/// drawn.
				/// </summary>
				private int _maxSlide = 1;
				/// <summary>
				/// Current header state as an int of SlideType; ToHeaderDetailPanel and
				/// ToHeaderAdditionalEffectPanel do nothing when it already equals their target.
				/// </summary>
				public int _slideType = (int)SlideType.Detail;
				[SerializeField]
				private Transform _accessaryList;
				[SerializeField]
				private Transform _accessaryListGrid1;
				[SerializeField]
				private Transform _accessaryListGrid2;
				[SerializeField]
				private Transform _accessaryListGrid3;
				[SerializeField]
				private GameObject _noAccessaryDataLabel;
				[SerializeField]
				private GameObject _arrowLeft;
				[SerializeField]
				private GameObject _arrowRight;
				[SerializeField]
				private GameObject _arrowGrayRight;
				[SerializeField]
				private GameObject _setEquipmentButton;
				[SerializeField]
				private GameObject _limitLabel;
				[SerializeField]
				private GameObject _pageJumpButtonParent;
				/// <summary>
				/// Shows the page as current/total, for example "2/3".
				/// </summary>
				[SerializeField]
				private UILabel _accesaryTotalLabal;
				[SerializeField]
				private GameObject _detailPanel;
				[SerializeField]
				private GameObject _additionalEffectPanel;
				[SerializeField]
				private GameObject _firstViewLabel;
				/// <summary>
				/// Children are named by shape id, and each one's first child is named by the user
				/// accessory id in that slot; OutEquipmentAccesary reads that name to know what to
				/// take off.
				/// </summary>
				[SerializeField]
				private Transform _accesaryTextures;
				[SerializeField]
				private GameObject _thisObjRay;
				[SerializeField]
				private GameObject _underRay;
				/// <summary>
				/// Children are named by shape id; AccessaryListShow shows only the child whose
				/// name equals _shapeId.
				/// </summary>
				[SerializeField]
				private Transform _outBlankAccessorySpriteParent;
				[SerializeField]
				private Transform _additionalEffectPanelTextures;
				/// <summary>
				/// Child k-1 belongs to shape id k; its child 1 is turned on when that shape's
				/// equipment changes and turned off by ResetChangeNowSprite.
				/// </summary>
				[SerializeField]
				private Transform _setAccessoryTexture;
				/// <summary>
				/// "0" means no shape is chosen and Init branches on it; other methods compute
				/// int.Parse(_shapeId) - 1 as a child index, so a chosen value must be a positive
				/// integer string.
				/// </summary>
				public static string _shapeId = "0"; // キャラ変更時に動かないように static

				/// <summary>
				/// Values stored in _slideType; Detail is the starting state.
				/// </summary>
				private enum SlideType
				{
						Detail = 1,
						AdditionalEffect = 2,
				}

			/// <summary>
			/// Each frame, passes the blank-sprite parent and the index of the layer named UI to
			/// LayerManager.SetAllLayerChange, and skips this while the parent is unassigned or
			/// destroyed.
			/// </summary>
			void Update()
			{
				if (_outBlankAccessorySpriteParent) {
					LayerManager.SetAllLayerChange (_outBlankAccessorySpriteParent, LayerMask.NameToLayer ("UI"));
				}
			}

				/// <summary>
				/// With a shape already chosen, rebuilds both header panels from the equipped
				/// accessories and reopens that shape's list on page 0; otherwise builds the panels
				/// for shape "1", hides the list and its arrows and shows the first-view label.
				/// </summary>
				public void Init()
				{
						List<Api.UserStatusEntity.AccessoryInfo> accesaryInfo = new List<Api.UserStatusEntity.AccessoryInfo>();
						// The equipped subset feeds the header panels; for the list view it is
						// replaced below by the shape's full list.
						accesaryInfo = SingletonMonoBehaviourFast<AccessaryModel>.Instance.EquipmentSetedAccesaries(UserStatusViewManager.UserStatusLocalData.accessory_info);

						if (_shapeId != "0") {
								SingletonMonoBehaviourFast<AccessaryEquipmentDetailPanel>.Instance.Init (accesaryInfo, _shapeId);
								SingletonMonoBehaviourFast<AccessaryEquipmentAdditionalEffectPanel>.Instance.Init (accesaryInfo, _shapeId);
								// From here accesaryInfo is every accessory of the shape, not only
								// the equipped ones.
								accesaryInfo = SingletonMonoBehaviourFast<AccessaryModel>.Instance.AccesaryInfoByShapeId (_shapeId);
								_pagerNum = 0;
								AccessaryListShow (accesaryInfo, _pagerNum);
								if (_firstViewLabel.activeSelf) {
									_firstViewLabel.SetActive (false);
								}
								if (_accessaryList.gameObject.activeSelf) {

								} else {
									_accessaryList.gameObject.SetActive (true);
								}
								return;
						}
						// Reached only when _shapeId is "0", so the panels are built for shape
						// "1".
						string shapeId = "1";

						if (_shapeId != "0") {
								shapeId = _shapeId;
						}

						SingletonMonoBehaviourFast<AccessaryEquipmentDetailPanel>.Instance.Init (accesaryInfo, shapeId);
						SingletonMonoBehaviourFast<AccessaryEquipmentAdditionalEffectPanel>.Instance.Init (accesaryInfo, shapeId);
						if (_accessaryList.gameObject.activeSelf) {
							_accessaryList.gameObject.SetActive (false);
							_arrowLeft.SetActive (false);
							_arrowRight.SetActive (false);
							_arrowGrayRight.SetActive (false);
						}
						if (!_firstViewLabel.activeSelf) {
							_firstViewLabel.SetActive (true);
						}
				} // 初期化

				/// <summary>
				/// Redraws the three grids for one page of acList. A non-empty list is sorted in
				/// place, so the list object the caller passed changes order; an empty list hides
				/// every cell and blank sprite and shows the no-data label and page-jump parent.
				/// All cell drawing happens only when isListMove is false.
				/// </summary>
				private void AccessaryListShow(List<Api.UserStatusEntity.AccessoryInfo> acList, int pageNo=0, bool isListMove = false)
				{
						Debug.Log ("AccessaryListShow");
						int endCount = 0;
						int second = 0;
						int third = 0;
						int maxPager = 0;
						if (acList.Count > 0) {
							// Sorts in descending order of gold, then of user_accessory_id for
							// equal gold.
							acList.Sort (CompareByGold);

							if (_noAccessaryDataLabel != null) {
								_noAccessaryDataLabel.SetActive (false);
							}
							if (_outBlankAccessorySpriteParent != null) {
								_outBlankAccessorySpriteParent.gameObject.SetActive (true);
							}
							// ここで、リスト移動操作かどうか確認。
							if (!isListMove) {
								// 透かしの樹オブジェクトがついていることを確認して、初期化。
								if (_outBlankAccessorySpriteParent != null) {
									// Only the blank sprite named after the chosen shape stays
									// visible.
									for(int a=0; a<_outBlankAccessorySpriteParent.childCount; a++) {
										if(_outBlankAccessorySpriteParent.GetChild(a).name == _shapeId) {
											_outBlankAccessorySpriteParent.GetChild(a).gameObject.SetActive(true);
										} else {
											_outBlankAccessorySpriteParent.GetChild(a).gameObject.SetActive(false);
										}
									}
								}
								// ここでリストの初期化を行う
								for(int i=0; i<_accessaryListGrid1.childCount; i++) {
									var aPrefab = _accessaryListGrid1.GetChild (i).GetComponent<UITexture> ();
									aPrefab.mainTexture = null;
									_accessaryListGrid1.GetChild (i).GetChild(0).gameObject.SetActive(false);
									_accessaryListGrid1.GetChild (i).GetChild(1).gameObject.SetActive(false);
									_accessaryListGrid1.GetChild (i).GetChild(2).gameObject.SetActive(false);
									_accessaryListGrid1.GetChild (i).gameObject.SetActive(false);
								}
								for(int i=0; i<_accessaryListGrid2.childCount; i++) {
									var aPrefab = _accessaryListGrid2.GetChild (i).GetComponent<UITexture> ();
									aPrefab.mainTexture = null;
									_accessaryListGrid2.GetChild (i).GetChild(0).gameObject.SetActive(false);
									_accessaryListGrid2.GetChild (i).GetChild(1).gameObject.SetActive(false);
									_accessaryListGrid2.GetChild (i).GetChild(2).gameObject.SetActive(false);
									_accessaryListGrid2.GetChild (i).gameObject.SetActive(false);
								}
								for(int i=0; i<_accessaryListGrid3.childCount; i++) {
									var aPrefab = _accessaryListGrid3.GetChild (i).GetComponent<UITexture> ();
									aPrefab.mainTexture = null;
									_accessaryListGrid3.GetChild (i).GetChild (0).gameObject.SetActive (false);
									_accessaryListGrid3.GetChild (i).GetChild (1).gameObject.SetActive (false);
                                    _accessaryListGrid3.GetChild (i).GetChild (2).gameObject.SetActive (false);
									_accessaryListGrid3.GetChild (i).gameObject.SetActive (false);
								}

						
								// ボタンをセット。
								if(pageNo == 0) {
									if(_arrowLeft != null) {
									_arrowLeft.SetActive(false);
									}
									// On page 0 with 14 or fewer entries everything fits on one
									// page, so the gray right arrow replaces the live one; with 15
									// entries the live right arrow shows.
									if(_maxPageNum >= acList.Count) {
										if(_arrowRight != null) {
										_arrowRight.SetActive(false);
										}
										if(_arrowGrayRight != null) {
										_arrowGrayRight.SetActive(true);
										}
								} else {
									if(_arrowRight != null) {
									_arrowRight.SetActive(true);
									}
									if(_arrowGrayRight != null) {
									_arrowGrayRight.SetActive(false);
									}
								}
								// Page count is the entry count over 14, rounded up: 30 entries
								// give 2.14, so 3 pages; exactly 14 give 1.0, so 1 page.
								float totalNumber = float.Parse(acList.Count.ToString());
								float determinedRange = float.Parse(_maxPageNum.ToString());
								float totalandRange = totalNumber / determinedRange;
								_maxSlide = Mathf.CeilToInt(totalandRange);
								// maxPager is only the label's denominator; a ratio at or below 1
								// gives 1.
								if(totalandRange > 1) {
									maxPager = _maxSlide;
								} else {
									maxPager=1;
								}
								Debug.Log("maxPagerCount:" + maxPager);
							} else {
								float totalNumber = float.Parse(acList.Count.ToString());
								float determinedRange = float.Parse(_maxPageNum.ToString());
								float totalandRange = totalNumber / determinedRange;
								_maxSlide = Mathf.CeilToInt(totalandRange);
								// A page at or past the page count returns here, after the cells
								// were already cleared above.
								if(_maxSlide <= pageNo) {
									return;
								}
								// 矢印の有無
								if(_maxSlide == pageNo +1) {
									// 最後のいっぺーじだった場合
									_arrowLeft.SetActive(true);
									_arrowRight.SetActive(false);
								} else if(( _maxSlide > pageNo + 1 )) {
									// 中間パート
									_arrowLeft.SetActive(true);
									_arrowRight.SetActive(true);
								}
								if(totalandRange > 1) {
									maxPager= _maxSlide;
								} else {
									maxPager=1;
								}
								Debug.Log("maxPagerCount:" + maxPager);
							}

						// Index of the first entry on this page: page 2 starts at 28, so the first
						// cell of grid 1 shows acList[28] (endCount 29).
						int returnValue = _maxPageNum*pageNo;
						if(_accesaryTotalLabal != null) {
							// Uses the _pagerNum field rather than pageNo; each caller in this
							// class sets _pagerNum to the page it passes.
							_accesaryTotalLabal.text = (_pagerNum+1).ToString() + "/" + maxPager.ToString();
						}

						// 装備アクセサリーセット
						for(int i=0; i<_accessaryListGrid1.childCount; i++) {
							// endCount is the 1-based position in acList; a cell whose position
							// passes the list end is hidden.
							endCount = returnValue + 1 + i;
							_accessaryListGrid1.GetChild(i).gameObject.SetActive(true);
							var aPrefab = _accessaryListGrid1.GetChild(i).GetComponent<UITexture>();
							int maxSIze = 362;
							if(acList.Count < endCount) {
								aPrefab.mainTexture = null;
								aPrefab.gameObject.SetActive(false);
							} else {
								// Naming the cell after the user accessory id is what lets taps,
								// AssignFocus and the favorite lookup find this entry later.
								_accessaryListGrid1.GetChild(i).name = acList[endCount-1].user_accessory_id;
									var tex = Helper.ContentsHandler.UnitTextueMaterial (acList [endCount - 1].accessory_id, maxSIze.ToString (), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, acList [endCount - 1].image_id);
								aPrefab.mainTexture = tex;
								// ゴールドのセット
								aPrefab.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = acList[endCount-1].gold;
								// 装備しているアクセサリーのものなら、焦点が当たるようにする。
								if(acList[endCount-1].set_accessory_id == acList[endCount-1].user_accessory_id) {
										aPrefab.transform.GetChild (1).gameObject.SetActive (true);
								} else {
										aPrefab.transform.GetChild(1).gameObject.SetActive(false);
								}
								// Child 2, the favorite mark, shows only when the favorites map
								// holds "1" for this id; an id missing from the map leaves it
								// hidden from the reset above.
								if(UserStatusViewManager._favoriteAccessoryIds.Count >0) {
									if(UserStatusViewManager._favoriteAccessoryIds.ContainsKey(aPrefab.name)) {
										if(UserStatusViewManager._favoriteAccessoryIds[aPrefab.name] == "1") {
										aPrefab.transform.GetChild(2).gameObject.SetActive(true);
										} else {
											aPrefab.transform.GetChild(2).gameObject.SetActive(false);
										}
									}
								} else {
									aPrefab.transform.GetChild(2).gameObject.SetActive(false);
								}

								// Child 4, the new mark, shows only on cells that are neither
								// equipped nor favorite and whose stored new flag is false.
								if (!aPrefab.transform.GetChild (1).gameObject.activeSelf && !aPrefab.transform.GetChild (2).gameObject.activeSelf) {
									bool flag = Extention.AccessoryNewFlagPrefs.AccessoryNewFlagGetBool(acList[endCount-1].user_accessory_id);
									if(!flag) {
										aPrefab.transform.GetChild(4).gameObject.SetActive(true);
									} else {
										aPrefab.transform.GetChild(4).gameObject.SetActive(false);
									}
								} else {
									aPrefab.transform.GetChild(4).gameObject.SetActive(false);
								}
								// second records the last filled position so grid 2 continues
								// right after it.
								second = endCount;
								}
							}
							// Checks the whole list, not the page: grid 2 runs when there are more
							// than 4 entries and grid 1 filled a cell. On a second page holding
							// only entries 15 and 16, second is 16, so grid 2 starts at 17 and
							// hides each of its cells.
							if(acList.Count > 4 && second != 0) {
								// 装備アクセサリーセット
								for(int i=0; i<_accessaryListGrid2.childCount; i++) {
									second++;
									_accessaryListGrid2.GetChild(i).gameObject.SetActive(true);
									var aPrefab = _accessaryListGrid2.GetChild(i).GetComponent<UITexture>();
									if(acList.Count < second) {
										aPrefab.mainTexture = null;
										aPrefab.gameObject.SetActive(false);
									} else {
										_accessaryListGrid2.GetChild(i).name = acList[second-1].user_accessory_id;
										int maxSIze = 362;
										var tex = Helper.ContentsHandler.UnitTextueMaterial(acList[second-1].accessory_id, maxSIze.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list,55,55,0,acList[second-1].image_id);
										aPrefab.mainTexture = tex;
										// ゴールドのセット
										aPrefab.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = acList[second-1].gold;
										// 装備しているアクセサリーのものなら、焦点が当たるようにする。
										if(acList[second-1].set_accessory_id == acList[second-1].user_accessory_id) {
												aPrefab.transform.GetChild (1).gameObject.SetActive (true);
										} else {
												aPrefab.transform.GetChild(1).gameObject.SetActive(false);
										}
										// Same mark rules as grid 1; here an empty favorites map
										// leaves child 2 as the reset left it, hidden.
										if(UserStatusViewManager._favoriteAccessoryIds.Count >0) {
											if(UserStatusViewManager._favoriteAccessoryIds.ContainsKey(aPrefab.name)) {
												if(UserStatusViewManager._favoriteAccessoryIds[aPrefab.name] == "1") {
													aPrefab.transform.GetChild(2).gameObject.SetActive(true);
												} else {
													aPrefab.transform.GetChild(2).gameObject.SetActive(false);
												}
											} else {
											aPrefab.transform.GetChild(2).gameObject.SetActive(false);

											}
										}
										if(!aPrefab.transform.GetChild (1).gameObject.activeSelf && !aPrefab.transform.GetChild (2).gameObject.activeSelf) {
											bool flag = Extention.AccessoryNewFlagPrefs.AccessoryNewFlagGetBool(acList[second-1].user_accessory_id);
											if(!flag) {
												aPrefab.transform.GetChild(4).gameObject.SetActive(true);
											} else {
												aPrefab.transform.GetChild(4).gameObject.SetActive(false);
											}
										} else {
											aPrefab.transform.GetChild(4).gameObject.SetActive(false);
										}
										// third hands the last filled position on to grid 3.
										third = second;
									}
								}
							}
							// Grid 3 runs when the whole list has more than 9 entries and grid 2
							// filled a cell, continuing from third.
							if(acList.Count > 9 && third != 0)
							{
								// 装備アクセサリーセット
								for(int i=0; i<_accessaryListGrid3.childCount; i++) {
									third++;
									_accessaryListGrid3.GetChild(i).gameObject.SetActive(true);
									var aPrefab = _accessaryListGrid3.GetChild(i).GetComponent<UITexture>();
									if(acList.Count < third) {
										aPrefab.mainTexture = null;
										aPrefab.gameObject.SetActive(false);
									} else {
										_accessaryListGrid3.GetChild(i).name = acList[third-1].user_accessory_id;
										int maxSIze = 362;
										var tex = Helper.ContentsHandler.UnitTextueMaterial(acList[third-1].accessory_id, maxSIze.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list,55,55,0,acList[third-1].image_id);
										aPrefab.mainTexture = tex;
										// ゴールドのセット
										aPrefab.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = acList[third-1].gold;
										// 装備しているアクセサリーのものなら、焦点が当たるようにする。
										if(acList[third-1].set_accessory_id == acList[third-1].user_accessory_id) {
												aPrefab.transform.GetChild (1).gameObject.SetActive (true);
										} else {
												aPrefab.transform.GetChild(1).gameObject.SetActive(false);
										}
										if(UserStatusViewManager._favoriteAccessoryIds.Count >0) {
											if(UserStatusViewManager._favoriteAccessoryIds.ContainsKey(aPrefab.name)) {
												if(UserStatusViewManager._favoriteAccessoryIds[aPrefab.name] == "1") {
													aPrefab.transform.GetChild(2).gameObject.SetActive(true);
												} else {
													aPrefab.transform.GetChild(2).gameObject.SetActive(false);
												}
											}
										} else {
											aPrefab.transform.GetChild(2).gameObject.SetActive(false);

										}
										if(!aPrefab.transform.GetChild (1).gameObject.activeSelf && !aPrefab.transform.GetChild (2).gameObject.activeSelf) {
											bool flag = Extention.AccessoryNewFlagPrefs.AccessoryNewFlagGetBool(acList[third-1].user_accessory_id);
											if(!flag) {
												aPrefab.transform.GetChild(4).gameObject.SetActive(true);
											} else {
												aPrefab.transform.GetChild(4).gameObject.SetActive(false);
											}
										} else {
											aPrefab.transform.GetChild(4).gameObject.SetActive(false);
										}
									}
								}
							}

							// Enables each UIGrid so it arranges the cells that were just shown or
							// hidden.
							_accessaryListGrid1.GetComponent<UIGrid> ().enabled = true;
							_accessaryListGrid2.GetComponent<UIGrid> ().enabled = true;
							_accessaryListGrid3.GetComponent<UIGrid> ().enabled = true;
							return;
						}
						} else {

						// Empty list: every cell is hidden, the no-data label and page-jump parent
						// shown, both arrows hidden when both are assigned, and all blank sprites
						// hidden.
						for (int i = 0; i < _accessaryListGrid1.childCount; i++) {
								_accessaryListGrid1.GetChild (i).gameObject.SetActive (false);

						}
						for (int i = 0; i<_accessaryListGrid2.childCount; i++) {
							_accessaryListGrid2.GetChild (i).gameObject.SetActive (false);
						}
						for (int i = 0; i<_accessaryListGrid3.childCount; i++) {
							_accessaryListGrid3.GetChild (i).gameObject.SetActive (false);
						}
						if (_noAccessaryDataLabel != null) {
							_noAccessaryDataLabel.SetActive (true);
						}
						if (_pageJumpButtonParent != null) {
							_pageJumpButtonParent.SetActive (true);
						}
						if (_arrowLeft != null && _arrowRight != null) {
								_arrowLeft.SetActive (false);
								_arrowRight.SetActive (false);
						}
						if (_outBlankAccessorySpriteParent != null) {
							for(int i=0; i<_outBlankAccessorySpriteParent.childCount;i++) {
								_outBlankAccessorySpriteParent.GetChild(i).gameObject.SetActive(false);
							}
						}
						}
				} // アクセサリー一覧を表示させるメソッド
				
				/// <summary>
				/// Enables or disables the ScreenRaycaster on both _underRay and _thisObjRay
				/// together.
				/// </summary>
				public void SetLayer(bool trueOrFalse)
				{
						_underRay.GetComponent<ScreenRaycaster>().enabled = trueOrFalse;
						_thisObjRay.GetComponent<ScreenRaycaster>().enabled = trueOrFalse;
				} // レイヤーを切るメソッド
				/// <summary>
				/// Equips the tapped cell's accessory. The cell name must be a user accessory id in
				/// the current shape's list, otherwise only the sound plays. The slot is emptied
				/// first without clearing its texture, then the model equips the tapped id and its
				/// result drives the header panels, focus mark, set button collider and the change
				/// mark of slot int.Parse(_shapeId) - 1, which is child 0 for shape "1".
				/// </summary>
				private void AccessaryListTap(TapGesture gesture)
				{
						if (gesture.Selection) {
								CriSoundManager.sePlayCue(9105);
								// 今、選択したオブジェクトがリストにあるか確認
								if (!GetAccesaryCheckByAccesaryId (gesture.Selection.name)) {
									return;
								}
									OutEquipmentAccesary (_shapeId);
									_fluctuationAccessoryInfo = SingletonMonoBehaviourFast<AccessaryModel>.Instance.SetEquipmentByUserAccessoryId (gesture.Selection.name, _shapeId, true);
								HeaderAccesaryViewOpen (_fluctuationAccessoryInfo);
									AssignFocus (gesture.Selection.name);
									if (_setEquipmentButton != null) {
										_setEquipmentButton.GetComponent<BoxCollider2D> ().enabled = true;
									}
									_setAccessoryTexture.GetChild(int.Parse(_shapeId)-1).GetChild(1).gameObject.SetActive(true);
						}
				} // アクセサリータップメソッド

				/// <summary>
				/// A left swipe moves to the next page and a right swipe to the previous one, kept
				/// within 0 to _maxSlide - 1; each move reloads the shape's list and redraws.
				/// Nothing happens while _shapeId is null or the swipe selected nothing.
				/// </summary>
				private void AccessoryListSwipe(SwipeGesture gesture)
				{
						if(_shapeId == null) {
								Debug.Log("_shapeId が取得出来てません。");
								return;
						}
						if (gesture.Selection) {
								if(gesture.Direction == FingerGestures.SwipeDirection.Left) {
										if(_pagerNum +1 < _maxSlide) {
												CriSoundManager.sePlayCue(9107);
												_pagerNum += 1;
												AccessaryListShow (SingletonMonoBehaviourFast<AccessaryModel>.Instance.AccesaryInfoByShapeId (_shapeId), _pagerNum, false);
										}
								} else if(gesture.Direction == FingerGestures.SwipeDirection.Right) {
										if(0 < _pagerNum) {
												CriSoundManager.sePlayCue(9107);
												_pagerNum -= 1;
												AccessaryListShow (SingletonMonoBehaviourFast<AccessaryModel>.Instance.AccesaryInfoByShapeId (_shapeId), _pagerNum, false);
										}
								}
						} // if selection
				} // アクセサリーリストをスワイプで動かせるメソッド

				/// <summary>
				/// A left swipe switches from the Detail state to AdditionalEffect and a right
				/// swipe switches back; a swipe toward the state already current does nothing.
				/// </summary>
				private void AccessoryHeaderPanelSwipe(SwipeGesture gesture)
				{
						if( _shapeId == null) {
								return;
						}
						if (gesture.Selection) {
								if(gesture.Direction == FingerGestures.SwipeDirection.Left) {
										if(_slideType == (int)SlideType.Detail) {
												ToHeaderAdditionalEffectPanel();
												return;
										}
										return;
								} else if(gesture.Direction == FingerGestures.SwipeDirection.Right) {
										if(_slideType == (int)SlideType.AdditionalEffect) {
												ToHeaderDetailPanel();
												return;
										}
										return;
								}
						} // if selection
				} // ヘッダーパネルのスワイプ操作

				/// <summary>
				/// Acts only when not already in Detail: _detailPanel tweens from the origin to x
				/// 1000 and _additionalEffectPanel from x -1000 to the origin, both over 0.2
				/// seconds, then _slideType becomes Detail.
				/// </summary>
				public void ToHeaderDetailPanel()
				{
						if (_slideType != (int)SlideType.Detail) {
								CriSoundManager.sePlayCue(9107);
								_additionalEffectPanel.GetComponent<TweenPosition> ().from = new Vector3 (-1000, 0, 0);
								_additionalEffectPanel.GetComponent<TweenPosition> ().to = Vector3.zero;
								_additionalEffectPanel.GetComponent<TweenPosition> ().delay = 0.02f;
								_detailPanel.GetComponent<TweenPosition> ().from = Vector3.zero;
								_detailPanel.GetComponent<TweenPosition> ().to = new Vector3 (1000, 0, 0);
								_detailPanel.GetComponent<TweenPosition> ().delay = 0;
								TweenPosition.Begin (_detailPanel, 0.2f, _detailPanel.GetComponent<TweenPosition> ().to);
								TweenPosition.Begin (_additionalEffectPanel, 0.2f, _additionalEffectPanel.GetComponent<TweenPosition> ().to);
								_detailPanel.GetComponent<TweenPosition> ().enabled = true;
								_additionalEffectPanel.GetComponent<TweenPosition> ().enabled = true;
								_slideType = (int)SlideType.Detail;
						}
				} // 詳細表示にタイププロパティを変更するメソッド
				/// <summary>
				/// Mirror of ToHeaderDetailPanel for AdditionalEffect: _detailPanel tweens from x
				/// 1000 back to the origin and _additionalEffectPanel from the origin to x -1000.
				/// </summary>
				public void ToHeaderAdditionalEffectPanel()
				{
						if (_slideType != (int)SlideType.AdditionalEffect) {
								CriSoundManager.sePlayCue(9107);
								_detailPanel.GetComponent<TweenPosition> ().from = new Vector3 (1000, 0, 0);
								_detailPanel.GetComponent<TweenPosition> ().to = Vector3.zero;
								_detailPanel.GetComponent<TweenPosition> ().delay = 0.02f;
								_additionalEffectPanel.GetComponent<TweenPosition> ().from = Vector3.zero;
								_additionalEffectPanel.GetComponent<TweenPosition> ().to = new Vector3 (-1000, 0, 0);
								_additionalEffectPanel.GetComponent<TweenPosition> ().delay = 0;
								TweenPosition.Begin (_additionalEffectPanel, 0.2f, _additionalEffectPanel.GetComponent<TweenPosition> ().to);
								TweenPosition.Begin (_detailPanel, 0.2f, _detailPanel.GetComponent<TweenPosition> ().to);
								_additionalEffectPanel.GetComponent<TweenPosition> ().enabled = true;
								_detailPanel.GetComponent<TweenPosition> ().enabled = true;
								_slideType = (int)SlideType.AdditionalEffect;
						}
				}// 加算効果にタイププロパティを変更するメソッド

				/// <summary>
				/// Called from a shape button: the button's own name is taken as the shape id and
				/// stored in the static _shapeId before the model null check, then the list is
				/// shown and drawn from page 0.
				/// </summary>
				public void AccessoryShapeTap()
				{
						if (_firstViewLabel != null) {
								_firstViewLabel.SetActive(false);
						}
						string shapeId = UIButton.current.name;
						_shapeId = shapeId;
						if (SingletonMonoBehaviourFast<AccessaryModel>.Instance != null && shapeId != null) {
							CriSoundManager.sePlayCue (9105);
							List<Api.UserStatusEntity.AccessoryInfo> accesaryInfo = SingletonMonoBehaviourFast<AccessaryModel>.Instance.AccesaryInfoByShapeId (shapeId);
								// ビューを更新。
								if(!_accessaryList.gameObject.activeSelf) {
									_accessaryList.gameObject.SetActive (true);
								}
								_pagerNum = 0;
								AccessaryListShow (accesaryInfo, _pagerNum);
						} else {
								Debug.LogError("何かしらのデータが取得出来てまへん。");
						}
				} // アクセサリーシェイプボタンのタップメソッド、アクセサリーのリストを表示させる

				/// <summary>
				/// Empties the current shape's slot and clears its textures, refreshes the header
				/// panels, hides every focus mark and lights the slot's change mark. If the slot
				/// held nothing from this shape's list, the panels get whatever
				/// _fluctuationAccessoryInfo already held.
				/// </summary>
				public void OutEuipmentAccessoryButton()
				{
						string userAccessId = UIButton.current.name;
						CriSoundManager.sePlayCue(9105);
						OutEquipmentAccesary (_shapeId, true);
						HeaderAccesaryViewOpen (_fluctuationAccessoryInfo);
						AssignFocus (string.Empty, true);
						_setAccessoryTexture.GetChild (int.Parse (_shapeId) - 1).GetChild (1).gameObject.SetActive (true);
				} // アクセサリーを外すボタンのタップメソッド、外したアクセサリーはUIで画像を消す

				/// <summary>
				/// Previous page; nothing happens on page 0.
				/// </summary>
				public void LeftButton()
				{
					if (0 < _pagerNum) {
						CriSoundManager.sePlayCue (9107);
						_pagerNum -= 1;
						AccessaryListShow (SingletonMonoBehaviourFast<AccessaryModel>.Instance.AccesaryInfoByShapeId (_shapeId), _pagerNum, false);
					}
				}
				/// <summary>
				/// Next page; blocked on the last page and while _maxSlide is still 1.
				/// </summary>
				public void RightButton()
				{
					if (_pagerNum +1 < _maxSlide) {
						CriSoundManager.sePlayCue (9107);
						_pagerNum += 1;
						AccessaryListShow (SingletonMonoBehaviourFast<AccessaryModel>.Instance.AccesaryInfoByShapeId (_shapeId), _pagerNum, false);
					}
				}

				/// <summary>
				/// Hides the list and opens the sort view with GET_DATE ascending; needs both views
				/// assigned, otherwise only an error is logged.
				/// </summary>
				public void SortOrderButton()
				{
					if (_sortOrderView != null && _accessaryList != null) {
						CriSoundManager.sePlayCue (9105);
						_accessaryList.gameObject.SetActive (false);
						_sortOrderView.gameObject.SetActive (true);
						_sortOrderView.Init (ParameterUnitSortType.GET_DATE, ParameterSortOrder.ASCENDING);
					} else {
						Debug.LogError("コンポーネントのオブジェクトが、外れています。");
					}
				}

				/// <summary>
				/// Hides the sort view and shows the list again; needs both views assigned,
				/// otherwise only an error is logged.
				/// </summary>
				public void SortOrderCloseButton()
				{
					if (_sortOrderView != null && _accessaryList != null) {
						CriSoundManager.sePlayCue (9104);
						ItemCustomSort (ParameterUnitSortType.LV);
						_sortOrderView.gameObject.SetActive (false);
						_accessaryList.gameObject.SetActive (true);
					} else {
						Debug.LogError("コンポーネントのオブジェクトが、外れています。");
					}
				}
				private void ItemCustomSort(ParameterUnitSortType type = ParameterUnitSortType.LV)
				{
					Debug.Log (type.ToString() + "TODO;ソートのアルゴリズム処理。");
				}
				/// <summary>
				/// Rebuilds both header panels for the current _shapeId from the given equipment
				/// list.
				/// </summary>
				private void HeaderAccesaryViewOpen(List<Api.UserStatusEntity.AccessoryInfo> acInfo)
				{
						SingletonMonoBehaviourFast<AccessaryEquipmentDetailPanel>.Instance.Init (acInfo, _shapeId);
						SingletonMonoBehaviourFast<AccessaryEquipmentAdditionalEffectPanel>.Instance.Init (acInfo, _shapeId);
				}

				/// <summary>
				/// Finds the _accesaryTextures child named shapeId; its first child's name is the
				/// user accessory id in that slot. If that id is in the list for _shapeId (not the
				/// parameter; callers here pass _shapeId), the model unequips it and its result
				/// replaces _fluctuationAccessoryInfo. With isTextureOut, the slot texture and the
				/// additional-effect texture at the same child index are cleared too, so both
				/// parents must order slots alike.
				/// </summary>
				private void OutEquipmentAccesary(string shapeId, bool isTextureOut = false)
				{
						if (_accesaryTextures != null) {
								for (int i = 0; i< _accesaryTextures.childCount; i++) {
										if (_accesaryTextures.GetChild (i).name == shapeId) {
												if (GetAccesaryCheckByAccesaryId (_accesaryTextures.GetChild (i).GetChild (0).name)) {
														if (isTextureOut) {
																_accesaryTextures.GetChild (i).GetChild (0).GetComponent<UITexture> ().mainTexture = null;
																_additionalEffectPanelTextures.GetChild (i).GetChild (0).GetComponent<UITexture> ().mainTexture = null;
														}
														string userId = _accesaryTextures.GetChild (i).GetChild (0).name;
														_fluctuationAccessoryInfo = SingletonMonoBehaviourFast<AccessaryModel>.Instance.SetEquipmentByUserAccessoryId (userId, shapeId, false);
														break;
												}
										}
								}

						}
				} // 装備アクセサリーを外すメソッド
				/// <summary>
				/// Linear search of the current shape's list for a matching user_accessory_id;
				/// returns false for an empty list.
				/// </summary>
				private bool GetAccesaryCheckByAccesaryId(string userAccesaaryId)
				{
						bool flag = false;
						foreach (Api.UserStatusEntity.AccessoryInfo model in SingletonMonoBehaviourFast<AccessaryModel>.Instance.AccesaryInfoByShapeId(_shapeId)) {
								if (model.user_accessory_id == userAccesaaryId) {
										flag = true;
										break;
								}
						}
						return flag;
				}
				/// <summary>
				/// Child 0 of each cell is the focus mark: shown only on cells named
				/// userAccesaaryId, or hidden on every cell when isOut is true.
				/// </summary>
				private void AssignFocus(string userAccesaaryId, bool isOut = false)
				{
						for (int i = 0; i < _accessaryListGrid1.childCount; i++) {
								if (isOut) {
										_accessaryListGrid1.GetChild (i).GetChild (0).gameObject.SetActive (false);
								} else if (_accessaryListGrid1.GetChild (i).name == userAccesaaryId) {
										_accessaryListGrid1.GetChild (i).GetChild (0).gameObject.SetActive (true);
								} else {
										_accessaryListGrid1.GetChild (i).GetChild (0).gameObject.SetActive (false);
								}
						}
						for (int i = 0; i < _accessaryListGrid2.childCount; i++) {
								if (isOut) {
										_accessaryListGrid2.GetChild (i).GetChild (0).gameObject.SetActive (false);
								} else if (_accessaryListGrid2.GetChild (i).name == userAccesaaryId) {
										_accessaryListGrid2.GetChild (i).GetChild (0).gameObject.SetActive (true);
								} else {
										_accessaryListGrid2.GetChild (i).GetChild (0).gameObject.SetActive (false);
								}
						}
						for (int i = 0; i < _accessaryListGrid3.childCount; i++) {
								if (isOut) {
										_accessaryListGrid3.GetChild (i).GetChild (0).gameObject.SetActive (false);
								} else if (_accessaryListGrid3.GetChild (i).name == userAccesaaryId) {
										_accessaryListGrid3.GetChild (i).GetChild (0).gameObject.SetActive (true);
								} else {
										_accessaryListGrid3.GetChild (i).GetChild (0).gameObject.SetActive (false);
								}
						}
				} // 外した時に、アクセサリーに焦点 を外すメソッド
				/// <summary>
				/// Returns the name of a cell whose equipped mark (child 1) is on, or an empty
				/// string. Each break leaves only its own grid's loop, so a match in grid 3
				/// overrides one in grid 2, which overrides grid 1.
				/// </summary>
				private string CurrentUserAccessoryId()
				{
						string userAccesaaryId = string.Empty;
						for (int i = 0; i < _accessaryListGrid1.childCount; i++) {
								if (_accessaryListGrid1.GetChild (i).GetChild (1).gameObject.activeSelf) {
										userAccesaaryId = _accessaryListGrid1.GetChild (i).name;
										break;
								}
						}
						for (int i = 0; i < _accessaryListGrid2.childCount; i++) {
								if (_accessaryListGrid2.GetChild (i).GetChild (1).gameObject.activeSelf) {
										userAccesaaryId = _accessaryListGrid2.GetChild (i).name;
										break;
								}
						}
						for (int i = 0; i < _accessaryListGrid3.childCount; i++) {
								if (_accessaryListGrid3.GetChild (i).GetChild (1).gameObject.activeSelf) {
										userAccesaaryId = _accessaryListGrid3.GetChild (i).name;
										break;
								}
						}
						return userAccesaaryId;
				} // 焦点に当たっている、userAccessoryId を返すメソッド

				/// <summary>
				/// Hides the list and shows the first-view label. When
				/// Api.AccessoryChangeApplication._paramAdjust is set, the local accessory_info is
				/// left as it is and the flag cleared; otherwise accessory_info is replaced with
				/// UserStatusViewManager's _cacheAcInfo.
				/// </summary>
				public void ResetForBackButton()
				{
						// モデルをUserStatus のものにする。
						_accessaryList.gameObject.SetActive (false);
						_firstViewLabel.gameObject.SetActive (true);
						if (Api.AccessoryChangeApplication._paramAdjust) {
							UserStatusViewManager.UserStatusLocalData.accessory_info = UserStatusViewManager.UserStatusLocalData.accessory_info;
							Api.AccessoryChangeApplication._paramAdjust = false;
						} else {
							UserStatusViewManager.UserStatusLocalData.accessory_info = SingletonMonoBehaviourFast<UserStatusViewManager>.Instance._cacheAcInfo;
						}
				} // アクセサリーの装備一覧を初期化にするメソッド
				/// <summary>
				/// Turns off child 1 of every slot in _setAccessoryTexture, the mark lit by a tap
				/// or an unequip.
				/// </summary>
				public void ResetChangeNowSprite()
				{
						// 装備一覧のエフェクトを消すだけ。
						for(int i=0; i<_setAccessoryTexture.childCount; i++) {
							_setAccessoryTexture.GetChild(i).GetChild(1).gameObject.SetActive(false);
						}
				} // アクセサリーを引き当てて初期の赤エフェクトがついたものを消して変える

				/// <summary>
				/// Descending comparer on gold, then on user_accessory_id for equal gold. For
				/// example, a = (100, 5) and b = (200, 3) give b first. Both fields must parse as
				/// int, or int.Parse throws.
				/// </summary>
				private int CompareByGold(Api.UserStatusEntity.AccessoryInfo a, Api.UserStatusEntity.AccessoryInfo b)
				{
						int result = int.Parse(b.gold).CompareTo(int.Parse(a.gold));
						return result != 0 ? result : int.Parse(b.user_accessory_id).CompareTo(int.Parse(a.user_accessory_id));
				}
		}
}

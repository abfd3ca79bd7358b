/*
 * Shows one page of the player's units as icons in two lists, plays a looping movie of the unit
 * the player taps, and lets the player page through the units by swiping or with arrow buttons.
 * Init sorts the shared unit list held by StrengtheningViewManager, fills the icon slots for one
 * page and sets the arrows; the swipe and arrow handlers change the page number and call Init
 * again. A tap loads that unit's movie into _characterUsm, highlights its icon and fills the
 * header, and a long press hides this view and opens the weapon change view for that unit. Each
 * frame, Update scrolls the ticker label and moves the background and the scroll containers onto
 * their layers, and LayerHandler switches them to block or restore raycasts.
 */
using UnityEngine;
using System;

namespace ViewLogic
{
    public class StrengtheningUnitArousalHomeView : SingletonMonoBehaviourFast<StrengtheningUnitArousalHomeView>
    {

        [SerializeField]
        private Transform _footerCommonMenu;
        [SerializeField]
        private UIPanel _scrollViewPanel;
        [SerializeField]
        private UILabel _targetLabel;
        [SerializeField]
        private Transform _unitScroll;
        [SerializeField]
        private Transform _unitArousalScroll;
        [SerializeField]
        private GameObject _unitList_1;
        [SerializeField]
        private GameObject _unitList_2;
        [SerializeField]
        private GameObject _headerLeft;
        [SerializeField]
        private GameObject _headerRigt;
        [SerializeField]
        private GameObject _headerInitLabel;
        [SerializeField]
        private GameObject _unitHeaderView;
        [SerializeField]
        private GameObject _characterUsm;
        [SerializeField]
        private GameObject _unitOfWeaponChangeView;
        [SerializeField]
        private GameObject _arrowLeft;
        [SerializeField]
        private GameObject _arrowRight;
        [SerializeField]
        private GameObject _mediumBg;
        [SerializeField]
        private Helper.ContentDownloadEngine _contentDownloadEngine;

        /// <summary>
        /// Visible size of the scroll panel, read once in Start and used by Update to decide when
        /// the ticker label has scrolled fully out.
        /// </summary>
        private Vector2 _scrollSize;
        /// <summary>
        /// Position the ticker label jumps back to after it has scrolled out.
        /// </summary>
        private Vector3 _labelStartPosition;

        /// <summary>
        /// Current zero-based page. Init sets it from its pageNo argument, and the swipe and arrow
        /// handlers step it before they call Init.
        /// </summary>
        public int _pagerNum;
        /// <summary>
        /// Number of pages, ceil(unit count / _maxPageNum). Only Init sets it, and only for a
        /// non-zero page, so it stays 0 until the first move away from page 0. Example: 23 units at
        /// 10 per page gives 3.
        /// </summary>
        private int _maxSlide;
        /// <summary>
        /// When true, a tap is ignored unless the movie player is already playing.
        /// </summary>
        public bool isTapFirst;
        /// <summary>
        /// Page size: the number of units each page advances by, used for the page offset and the
        /// page count.
        /// </summary>
        private int _maxPageNum = 10;
        /// <summary>
        /// Leftward speed of the ticker label per second; Update multiplies it by Time.deltaTime.
        /// </summary>
        private readonly float labelSpeed = 0.09f;


        /// <summary>
        /// Reads the baseline values before the first Update, which depends on both of them.
        /// </summary>
        private void Start()
        {
            _pagerNum = 0;
            _scrollSize = _scrollViewPanel.GetViewSize();
            _labelStartPosition = _targetLabel.transform.localPosition;
        }

        private void Update()
        {
            // Moves the background to the StrengtheningSwipe layer only while it is still on UI,
            // so the change happens once unless something puts it back.
            if (_mediumBg != null && _mediumBg.layer == LayerMask.NameToLayer("UI"))
            {
                Helper.LayerManager.SetAllLayerChange(_mediumBg.transform, LayerMask.NameToLayer("StrengtheningSwipe"));
            }
            if (StrengtheningViewManager._strengtheningLocalUserData != null)
            {
                _targetLabel.text = StrengtheningViewManager._strengtheningLocalUserData.scroll_wakeup_unit;
            }
            _targetLabel.transform.Translate(-labelSpeed * Time.deltaTime, 0f, 0f);
            // Resets the label once its x has passed the text width, estimated at 7.5 per
            // character, plus the panel width. Example: 20 characters and a 600-wide panel reset
            // it when x falls below -(150 + 600) = -750.
            if (_targetLabel.transform.localPosition.x < -(_targetLabel.text.Length * 7.5f + _scrollSize.x))
            {
                _targetLabel.transform.localPosition = _labelStartPosition;
            }
            if (_unitScroll != null && _unitArousalScroll != null)
            {
                // Because of the else-if, only one scroll changes layer per frame;
                // _unitArousalScroll is handled once _unitScroll has left UI, so both are moved
                // within two frames.
                if (LayerMask.LayerToName(_unitScroll.gameObject.layer) == "UI")
                {
                    Helper.LayerManager.SetAllLayerChange(_unitScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                else if(LayerMask.LayerToName(_unitArousalScroll.gameObject.layer) == "UI")
                {
                    Helper.LayerManager.SetAllLayerChange(_unitArousalScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
            }
            else
            {
                // Logged on every frame while either scroll reference is unassigned.
                Debug.LogError(" コンポーネントが外れていますぜ、へへっ笑 ");
            }
        }

        /// <summary>
        /// Handles a tap on an icon, whose object name Init set to the unit id. Taps that last 0.05
        /// s or less are ignored.
        /// </summary>
        void OnArousalUnitTap(TapGesture gesture)
        {
            if (gesture.Selection && gesture.ElapsedTime > 0.05f)
            {
                var unitId = gesture.Selection.name;

                // _characterUsm is renamed to the unit id after each load, so tapping the unit
                // already on screen does nothing.
                if(_characterUsm.name == gesture.Selection.name)
                {
                    return;
                }

                // An empty result means the tapped object's name matches no unit in the current
                // list.
                var checkUnitId = GetUnitIdCheckByUnitId(unitId);

                if(checkUnitId == string.Empty)
                {
                    return;
                }

                // With isTapFirst set, a tap is dropped while the previous movie has not reached
                // Playing.
                if (_characterUsm.GetComponent<CriManaPlayer>().status != CriManaPlayer.Status.Playing && isTapFirst) { return; }

                var setValue = 373.ToString();
                // Builds the local path of the unit's Wait motion movie from the downloaded
                // contents list.
                var localFilePath = Helper.ContentsHandler.CriLocalFilePath(checkUnitId, setValue, StrengtheningViewManager._strengtheningLocalUserData.contents_list, UnitMotionType.Wait.ToString());
                _characterUsm.GetComponent<MeshRenderer>().enabled = false;
                _characterUsm.GetComponent<CriManaPlayer>().loop = true;
                _characterUsm.GetComponent<CriManaPlayer>().speed = 0.5f;
                _characterUsm.GetComponent<CriManaPlayer>().flipLeftRight = true;
                // The player is stopped before the new file is set in New mode and then prepared;
                // it loops at half speed, mirrored horizontally.
                _characterUsm.GetComponent<CriManaPlayer>().Stop();
                _characterUsm.GetComponent<CriManaPlayer>().SetFile(null, localFilePath, CriManaPlayer.SetMode.New);
                _characterUsm.GetComponent<CriManaPlayer>().Prepare();
                // Stores the shown unit id, which the duplicate-tap check above compares against.
                _characterUsm.name = unitId;
                // The header and icon focus change only if all three header objects are assigned;
                // otherwise the movie still changes and an error is logged.
                if(_headerInitLabel != null && _headerRigt != null && _headerLeft != null)
                {
                    CriSoundManager.sePlayCue(9105);
                    _headerInitLabel.SetActive(false);
                    _headerRigt.SetActive(true);
                    _headerLeft.SetActive(true);
                    FocusIcon(unitId);
                    _unitHeaderView.GetComponent<UnitArousalHeaderView>().Init(unitId);
                }
                else
                {
                    Debug.LogError(" コンポーネントが外れています。 ");
                }
            }
        }

        /// <summary>
        /// A long press on any selected object hides this whole view and passes that object's name
        /// to the change view as a unit id, with no check against the unit list.
        /// </summary>
        void OnArousalUnitLongpress(LongPressGesture gesture)
        {
            if (gesture.Selection)
            {
                var unitId = gesture.Selection.name;
                if (_unitOfWeaponChangeView != null)
                {
                    this.gameObject.SetActive(false);
                    _unitOfWeaponChangeView.gameObject.SetActive(true);
                    _unitOfWeaponChangeView.GetComponent<StrengtheningUnitOfWeaponChangeView>().Init(unitId);
                }
                else
                {
                    Debug.LogError(" コンポーネントが外れていまっせ！ ");
                }
            }
        }

        void OnArousalUnitSwipe(SwipeGesture gesture)
        {
            if (gesture.Selection)
            {
                if (gesture.Direction == FingerGestures.SwipeDirection.Left)
                {
                    // Stops at the last page once _maxSlide is known. Example with 3 pages: page 2
                    // gives 2 + 1 == 3 and the swipe is ignored.
                    if (_pagerNum + 1 == _maxSlide)
                    {
                        return;
                    }
                    // On page 0, _maxSlide may still be 0; the _pagerNum != 0 test lets that first
                    // swipe through, and Init then works out _maxSlide.
                    if (_pagerNum + 1 > _maxSlide && _pagerNum != 0)
                    {
                        return;
                    }
                    else
                    {
                        CriSoundManager.sePlayCue(9107);
                        _pagerNum++;
                        Init(StrengtheningViewManager._strengtheningLocalUserData, _pagerNum);
                    }
                }
                else if (gesture.Direction == FingerGestures.SwipeDirection.Right)
                {
                    // A right swipe steps back and stops at page 0.
                    if(_pagerNum <= 0)
                    {
                        return;
                    }
                    CriSoundManager.sePlayCue(9107);
                    _pagerNum--;
                    Init(StrengtheningViewManager._strengtheningLocalUserData, _pagerNum);
                }
            }
        }

        /// <summary>
        /// Steps back one page the same way a right swipe does.
        /// </summary>
        public void LeftArrowButton()
        {
            if(_pagerNum <= 0)
            {
                return;
            }
            else
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum--;
                Init(StrengtheningViewManager._strengtheningLocalUserData, _pagerNum);
            }
        }

        /// <summary>
        /// Advances only while _pagerNum &lt;= _maxSlide but calls Init either way. Init returns
        /// before touching the lists when the page is at or beyond _maxSlide, though it has already
        /// stored the page number.
        /// </summary>
        public void RightArrowButton()
        {
            if (_pagerNum <= _maxSlide)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum++;
            }
            Init(StrengtheningViewManager._strengtheningLocalUserData, _pagerNum);
        }

        /// <summary>
        /// Sets the page, shows or hides the arrows and, when isListMove is true, refills both icon
        /// lists from the sorted unit list.
        /// </summary>
        public void Init(Api.StrengtheningEntity.StrengtheningUser strengtheningLocalData, int pageNo = 0, bool isListMove = true)
        {
            _pagerNum = pageNo;
            if (pageNo == 0)
            {
                // On page 0 the left arrow is always hidden, and the right arrow shows only when
                // there are more units than one page holds.
                if(_arrowLeft != null)
                {
                    _arrowLeft.SetActive(false);
                }
                if (_maxPageNum >= strengtheningLocalData.unit_list.Count)
                {
                    if (_arrowRight != null)
                    {
                        _arrowRight.SetActive(false);
                    }
                }
                else
                {
                    if (_arrowRight != null)
                    {
                        _arrowRight.SetActive(true);
                    }
                }
            }
            else
            {
                // Converting to float avoids integer division, so the ceiling rounds a partial
                // last page up.
                var f1 = float.Parse(strengtheningLocalData.unit_list.Count.ToString());
                var f2 = float.Parse(_maxPageNum.ToString());
                var f = f1 / f2;
                _maxSlide = Mathf.CeilToInt(f);
                // Out-of-range pages return here with the arrows and lists unchanged.
                if (_maxSlide <= pageNo)
                {
                    return;
                }
                // The last page hides the right arrow; middle pages show both arrows.
                if (_maxSlide == pageNo + 1)
                {
                    _arrowLeft.SetActive(true);
                    _arrowRight.SetActive(false);
                }
                else if (_maxSlide > pageNo + 1)
                {
                    _arrowLeft.SetActive(true);
                    _arrowRight.SetActive(true);
                }
            }

            // Clears every slot in both lists first: texture removed, rarity stars under child 0
            // hidden and the slot deactivated, so nothing from the previous page is left behind.
            if (isListMove && _unitList_1.transform.childCount > 0 && _unitList_1.transform.childCount > 0)
            {
                for (int i = 0; i < _unitList_1.transform.childCount; i++)
                {
                    _unitList_1.transform.GetChild(i).GetComponent<UITexture>().mainTexture = null;
                    for (int j = 0; j < _unitList_1.transform.GetChild(i).GetChild(0).childCount; j++)
                    {
                        _unitList_1.transform.GetChild(i).GetChild(0).GetChild(j).gameObject.SetActive(false);
                    }
                    _unitList_1.transform.GetChild(i).gameObject.SetActive(false);
                }
                for (int i = 0; i < _unitList_2.transform.childCount; i++)
                {
                    _unitList_2.transform.GetChild(i).GetComponent<UITexture>().mainTexture = null;
                    for (int j = 0; j < _unitList_2.transform.GetChild(i).GetChild(0).childCount; j++)
                    {
                        _unitList_2.transform.GetChild(i).GetChild(0).GetChild(j).gameObject.SetActive(false);
                    }
                    _unitList_2.transform.GetChild(i).gameObject.SetActive(false);
                }
                var number = 0;
                var index = 0;

                // Sorts the shared list in place on each call, so slot positions follow the sorted
                // order.
                strengtheningLocalData.unit_list.Sort(CompareByRarity);

                var contentsList = strengtheningLocalData.contents_list;
                // Offset of the page's first unit; number is a 1-based position. Example: page 1
                // at 10 per page maps slot 0 to number 11, which is unit_list[10].
                var listMainter = _maxPageNum * pageNo;
                for (int i = 0; i < _unitList_1.transform.childCount; i++)
                {
                    number = (listMainter + 1) + i;
                    _unitList_1.transform.GetChild(i).gameObject.SetActive(true);
                    var Unit_Texture = _unitList_1.transform.GetChild(i).GetComponent<UITexture>();
                    int value = 371;
                    // Slots past the end of the list stay hidden.
                    if (strengtheningLocalData.unit_list.Count < number)
                    {
                        Unit_Texture.mainTexture = null;
                        Unit_Texture.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Naming the slot after its unit id is what the tap, long-press and
                        // FocusIcon code read back.
                        _unitList_1.transform.GetChild(i).name = strengtheningLocalData.unit_list[number - 1].unit_id;

                        _contentDownloadEngine.TexureLoadSet(strengtheningLocalData.unit_list[number - 1].image_id, value, contentsList, Unit_Texture.gameObject);

                        // Turns on one star per rarity point, so the rarity must not exceed the
                        // number of star children under child 0.
                        int getRarity = int.Parse(strengtheningLocalData.unit_list[number - 1].unit_rarity);

                        for (int j = 0; j < getRarity; j++)
                        {
                            Unit_Texture.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
                        }

                        // The element icon under child 2 takes its sprite name from the unit's
                        // style type and attribute.
                        var spriteName = "Elements_" + strengtheningLocalData.unit_list[number - 1].unit_style_type_id + "_" + strengtheningLocalData.unit_list[number - 1].attribute_id;
                        Unit_Texture.transform.GetChild(2).GetComponent<UISprite>().spriteName = spriteName;
                        // Records the last filled position so the second list continues right
                        // after it.
                        index = number;
                    }
                }
                
                // The second list is filled only when there are more than 5 units in total. It
                // continues from index: if list 1 holds 5 slots and there are 8 units on page 0,
                // list 2 shows units 6 to 8 and hides the rest.
                if (strengtheningLocalData.unit_list.Count > 5)
                {

                    for (int i = 0; i < _unitList_2.transform.childCount; i++)
                    {
                        index++;
                        _unitList_2.transform.GetChild(i).gameObject.SetActive(true);
                        var Unit_Texture = _unitList_2.transform.GetChild(i).GetComponent<UITexture>();
                        if (strengtheningLocalData.unit_list.Count < index)
                        {
                            Unit_Texture.mainTexture = null;
                            Unit_Texture.gameObject.SetActive(false);
                        }
                        else
                        {
                            _unitList_2.transform.GetChild(i).name = strengtheningLocalData.unit_list[index - 1].unit_id;
                            int value = 371;

                            _contentDownloadEngine.TexureLoadSet(strengtheningLocalData.unit_list[index - 1].image_id, value, contentsList, Unit_Texture.gameObject);

                            int getRarity = int.Parse(strengtheningLocalData.unit_list[index - 1].unit_rarity);

                            for (int j = 0; j < getRarity; j++)
                            {
                                Unit_Texture.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
                            }

                            var spriteName = "Elements_" + strengtheningLocalData.unit_list[index - 1].unit_style_type_id + "_" + strengtheningLocalData.unit_list[index - 1].attribute_id;
                            Unit_Texture.transform.GetChild(2).GetComponent<UISprite>().spriteName = spriteName;
                        }
                    }
                }
                _unitList_1.GetComponent<UIGrid>().enabled = true;
                _unitList_2.GetComponent<UIGrid>().enabled = true;
            }
        }


        /// <summary>
        /// Linear search that returns the first matching id, or string.Empty when no unit has that
        /// id.
        /// </summary>
        private string GetUnitIdCheckByUnitId(string unitId)
        {
            var result = string.Empty;
            foreach (var unitData in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
            {
                if(unitData.unit_id == unitId)
                {
                    result = unitData.unit_id;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// true moves this view, both scrolls and the footer to Ignore Raycast so they stop
        /// receiving hits. false restores UI for the view and footer and WeaponOrUnitList for the
        /// scrolls, the same layers Update assigns. Each reference is null-checked on its own.
        /// </summary>
        public void LayerHandler(bool isIgnore)
        {
            if (isIgnore)
            {
                if (base.gameObject.transform != null)
                {
                    Helper.LayerManager.SetAllLayerChange(this.gameObject.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (_unitScroll != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_unitScroll.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (_unitArousalScroll != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_unitArousalScroll.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if(_footerCommonMenu != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_footerCommonMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
            }
            else
            {
                if (base.gameObject.transform != null)
                {
                    Helper.LayerManager.SetAllLayerChange(base.gameObject.transform, LayerMask.NameToLayer("UI"));
                }
                if (_unitScroll != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_unitScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                if (_unitArousalScroll != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_unitArousalScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                if (_footerCommonMenu != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_footerCommonMenu.transform, LayerMask.NameToLayer("UI"));
                }
            }
        }

        /// <summary>
        /// Clears all highlights, then turns on child 1 of the slot named iconId. Each list stops
        /// at its first match, so a matching slot in both lists is highlighted in both.
        /// </summary>
        void FocusIcon(string iconId)
        {
            InitFocusIcon();
            for (int i = 0; i < _unitList_1.transform.childCount; i++)
            {
                if(_unitList_1.transform.GetChild(i).name == iconId)
                {
                    _unitList_1.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    break;
                }
                else
                {
                    _unitList_1.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < _unitList_2.transform.childCount; i++)
            {
                if (_unitList_2.transform.GetChild(i).name == iconId)
                {
                    _unitList_2.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    break;
                }
                else
                {
                    _unitList_2.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hides the highlight (child 1) of every slot in both lists.
        /// </summary>
        void InitFocusIcon()
        {
            if(_unitList_1.transform.childCount > 0)
            {
                for (int i = 0; i < _unitList_1.transform.childCount; i++)
                {
                    _unitList_1.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
            if (_unitList_2.transform.childCount > 0)
            {
                for (int i = 0; i < _unitList_2.transform.childCount; i++)
                {
                    _unitList_2.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Sorts by unit_rarity, highest first, and units of the same rarity by unit_id, lowest
        /// first. Both fields must parse as integers.
        /// </summary>
        private int CompareByRarity(Api.UnitInfoEntity.UnitInfo a, Api.UnitInfoEntity.UnitInfo b)
        {
            // Example: rarity 4 against rarity 5 returns 1, so the rarity 5 unit comes first; two
            // rarity 5 units with ids 20 and 7 put id 7 first.
            var rankB = int.Parse(b.unit_rarity);
            var rankA = int.Parse(a.unit_rarity);
            return rankB != rankA ? rankB - rankA : int.Parse(a.unit_id) - int.Parse(b.unit_id);
        }

    }
}

/*
 * Drives a screen for changing one unit's weapon. Init looks up the unit in
 * UserStatusViewManager.UserStatusLocalData. It then sets up the image-type toggle and the
 * wait-motion movie, keeps only weapons whose style matches the unit's, and fills two icon grids
 * with the current page. Swipes and the arrow buttons change _pagerNum and call Init again, so
 * Init is the one place that redraws the lists. Taps push the chosen weapon into the header view,
 * long presses open the weapon detail view, and Update keeps a marquee label moving and puts the
 * scroll roots on their list layers. _unitId, _pagerNum, _maxSlide and _reBuildWList are written
 * by Init and read by the gesture handlers, so Init has to run before any gesture arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Extention;
using static Api.UserStatusEntity;
using static Api.ContentsEntity;
using static Api.WeaponInfoEntity;

namespace ViewLogic
{
    /// <summary>
    /// Singleton view whose icon grids are filled by Init and whose gesture handlers and button
    /// callbacks all route back through Init to redraw.
    /// </summary>
    public class UserStatusUnitOfWeaponChangeView : SingletonMonoBehaviourFast<UserStatusUnitOfWeaponChangeView>
    {
        [SerializeField]
        private Helper.ContentDownloadEngine _contentDownloadEngine;
		[SerializeField]
        private Transform _footerCommonMenu;
        [SerializeField]
        private UIPanel _scrollViewPanel = null;
        [SerializeField]
        private UILabel _targetLabel = null;
        [SerializeField]
        private Transform _weaponScroll = null;
        [SerializeField]
        private Transform _weaponChangeScroll = null;
        /// <summary>
        /// First icon grid; children are filled in order from the page's first slot, and each
        /// child's name is set to the weapon id it shows so taps can identify it.
        /// </summary>
        [SerializeField]
        private GameObject _weaponList_1 = null;
        /// <summary>
        /// Second icon grid; it continues numbering from the last slot the first grid filled.
        /// </summary>
        [SerializeField]
        private GameObject _weaponList_2 = null;
        [SerializeField]
        private GameObject _unitHeaderView = null;
        [SerializeField]
        private GameObject _characterUsm = null;
        [SerializeField]
        private GameObject _setWeaponButton = null;
        [SerializeField]
        private GameObject _setWeaponButtonImage = null;
        [SerializeField]
        private GameObject _setImageTypeButton = null;
        [SerializeField]
        private GameObject _imageTypeButtonRed = null;
        [SerializeField]
        private GameObject _imageTypeButtonOrange = null;
        [SerializeField]
        private GameObject _imageTypeLabel = null;
        [SerializeField]
        private GameObject _userStatus = null;
        [SerializeField]
        private GameObject _weaponDescription = null;
        [SerializeField]
        private GameObject _unitIdGameObject = null;
        [SerializeField]
        private Transform _sortOrderView = null;
        [SerializeField]
        private ButtonManager.UserStatusButtonManager _userStatusButtonManager = null;
        [SerializeField]
        private GameObject _arrowLeft = null;
        [SerializeField]
        private GameObject _arrowRight = null;

        /// <summary>
        /// Unit whose weapons are listed; set by each Init call and reused by paging so every
        /// redraw targets the same unit.
        /// </summary>
        private string _unitId;
        /// <summary>
        /// Weapon currently equipped on the unit; keeps its previous value if Init finds no
        /// matching unit, and is turned into "0" when empty before the header is initialised.
        /// </summary>
        private string _weaponId = string.Empty;
        /// <summary>
        /// Zero-based index of the page shown; Init overwrites it with its pageNo argument.
        /// </summary>
        public int _pagerNum = 1;
        /// <summary>
        /// Weapon slots per page; page p starts at list position p * 10 + 1 (one-based).
        /// </summary>
        private int _maxPageNum = 10;
        private readonly int _oneLine = 5;
        private Vector2 _scrollSize;
        private Vector3 _labelStartPosition;
        public float _labelSpeed = 0.075f;
        /// <summary>
        /// Page count, ceil(weapon count / _maxPageNum); for example 23 weapons give 3 pages (0, 1,
        /// 2) and 0 weapons give 0.
        /// </summary>
        public int _maxSlide;

        /// <summary>
        /// Set to true by WeaponSortOrder and never reset in this class; while true, Init keeps the
        /// order left by the sort manager instead of re-sorting by rarity.
        /// </summary>
        private bool _isWepoanSort = false;
        private string _styleWeapon;
        /// <summary>
        /// Weapons matching the unit's style, in display order; paging and swipe limits read its
        /// count.
        /// </summary>
        List<WepontList> _reBuildWList;
        /// <summary>
        /// Captures the visible scroll width and the label's start position once, so Update can
        /// tell when the marquee text has fully left the view and where to put it back.
        /// </summary>
        void Start()
        {
            _scrollSize = _scrollViewPanel.GetViewSize();
            _labelStartPosition = _targetLabel.transform.localPosition;
        }
        void Update()
        {
            // The marquee text is re-read every frame, so a change in the local data shows up
            // without re-initialising the view.
            if (UserStatusViewManager.UserStatusLocalData != null)
            {
                _targetLabel.text = UserStatusViewManager.UserStatusLocalData.scroll_unit_detail;
            }

            // Moves the label left by _labelSpeed units per second, independent of frame rate.
            _targetLabel.transform.Translate(-_labelSpeed * Time.deltaTime, 0, 0);
            // Reset threshold assumes about 7.5 units per character plus the view width; with 20
            // characters and a 400-wide view, the label wraps once its x drops below -(150 + 400)
            // = -550.
            if (_targetLabel.transform.localPosition.x < -(_targetLabel.text.Length * 7.5f + _scrollSize.x))
            {
                _targetLabel.transform.localPosition = _labelStartPosition;
            }

            // Re-asserts scroll layers every frame: anything that returns the weapon scroll to
            // "UI" or "WeaponOrUnitList" (LayerHandler(false) does the latter) is moved to
            // "UnitList" on the next frame, and the change scroll is lifted out of "UI".
            if (_weaponScroll != null && _weaponChangeScroll != null)
            {
                if (LayerMask.LayerToName(_weaponScroll.gameObject.layer) == "UI" || LayerMask.LayerToName(_weaponScroll.gameObject.layer) == "WeaponOrUnitList")
                {
                    Helper.LayerManager.SetAllLayerChange(_weaponScroll.transform, LayerMask.NameToLayer("UnitList"));
                }
                if (LayerMask.LayerToName(_weaponChangeScroll.gameObject.layer) == "UI")
                {
                    Helper.LayerManager.SetAllLayerChange(_weaponChangeScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
            }
            else
            {
                Debug.LogError(" コンポーネントが外れていますぜ、へへっ笑 ");
            }
        }
        /// <summary>
        /// Redraws the whole screen for unitId at page pageNo; isListMove false skips the grid
        /// rebuild and only refreshes the unit data and header; isFirst is not read here.
        /// </summary>
        public void Init(
            string unitId
            , int pageNo = 0
            , bool isListMove = true
            ,bool isFirst=false
            )
        {
            _unitId = unitId;
            _pagerNum = pageNo;

            // The set-weapon button stays disabled and grey until OnWeaponTap picks a weapon, so
            // every redraw drops any earlier selection.
            if (_setWeaponButton != null)
            {
                _setWeaponButton.GetComponent<BoxCollider2D>().enabled = false;
                _setWeaponButtonImage.GetComponent<UISprite>().color = Color.gray;
            }

            // Every unit with this id is processed, so all unit-specific state below comes from
            // the matching entry; with no match those fields keep whatever the previous call left.
            foreach (var unitList in UserStatusViewManager.UserStatusLocalData.unit_list)
            {
                if (unitId == unitList.unit_id)
                {
                    _weaponId = unitList.weapon_id;
                    // Stored in a static on the button manager so that class can read which image
                    // type the unit currently uses.
                    ButtonManager.UserStatusButtonManager._imageTypeId = unitList.image_type_id;
                    if (_setImageTypeButton != null)
                    {
                        // The image-type toggle exists only for units at level 60 or higher;
                        // unit_lv must be an integer string or int.Parse throws.
                        if (60 <= int.Parse(unitList.unit_lv))
                        {
                            if (!_setImageTypeButton.activeSelf)
                            {
                                _setImageTypeButton.SetActive(true);
                            }
                            if (!_imageTypeLabel.activeSelf)
                            {
                                _imageTypeLabel.SetActive(true);
                            }
                            // Image type "1" shows the red button and one label text; any other
                            // value shows the orange button and the other text.
                            if (unitList.image_type_id == (1.ToString()))
                            {
                                _imageTypeButtonRed.SetActive(true);
                                _imageTypeButtonOrange.SetActive(false);
                                _imageTypeLabel.GetComponent<UILabel>().text = "覚醒後";
                            }
                            else
                            {
                                _imageTypeButtonRed.SetActive(false);
                                _imageTypeButtonOrange.SetActive(true);
                                _imageTypeLabel.GetComponent<UILabel>().text = "覚醒前";
                            }
                        }
                        else
                        {
                            // Below level 60 everything is hidden, but only when the toggle is
                            // currently active, so an already-hidden toggle is left as it is.
                            if (_setImageTypeButton.activeSelf)
                            {
                                _setImageTypeButton.SetActive(false);
                                _imageTypeButtonRed.SetActive(false);
                                _imageTypeButtonOrange.SetActive(false);
                                _imageTypeLabel.SetActive(false);
                            }
                        }
                    }
                    

                    // Style id used below to filter the weapon list to weapons this unit can use.
                    _styleWeapon = unitList.unit_style_type_id;

                    int typeWaitType = 373;
                    // The wait-motion movie path is kept in a static on UserStatusView so other
                    // views can replay the same file.
                    UserStatusView._waitFilepath = Helper.ContentsHandler.CriLocalFilePath(unitList.unit_id, typeWaitType.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, UnitMotionType.Wait.ToString());

                    if (_characterUsm != null)
                    {
                        // Renaming the movie object to the unit id lets code that only holds this
                        // object recover which unit it shows.
                        _characterUsm.name = unitId;
                        _characterUsm.GetComponent<CriManaPlayer>().loop = true;
                        _characterUsm.GetComponent<CriManaPlayer>().flipLeftRight = true;
                        _characterUsm.GetComponent<MeshRenderer>().enabled = true;
                        // Stops any playing movie before swapping moviePath, then Prepare preloads
                        // it; the renderer ends disabled so nothing draws until another part of
                        // the program shows it.
                        _characterUsm.GetComponent<CriManaPlayer>().Stop();
                        _characterUsm.GetComponent<CriManaPlayer>().moviePath = UserStatusView._waitFilepath;
                        _characterUsm.GetComponent<CriManaPlayer>().Prepare();
                        _characterUsm.GetComponent<MeshRenderer>().enabled = false;
                    }
                    else
                    {
                        Debug.LogError(" コンポーネントが外れてまっせ！ ");
                    }
                }
            }
            
            // Builds a fresh filtered list on every call, so the rarity sort below never touches
            // the shared weapon_list.
            _reBuildWList = WeaponListRebuilding(UserStatusViewManager.UserStatusLocalData.weapon_list, _styleWeapon);
            if (!_isWepoanSort)
            {
                _reBuildWList.Sort(ForceSort);
            }
            
            // Clears both grids first: every icon texture, star, equipped-unit image and slot is
            // reset and hidden, so slots past the end of a shorter page show nothing stale.
            if (isListMove)
                            { 
                var contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;
                for (int i = 0; i < _weaponList_1.transform.childCount; i++)
                {

                    _weaponList_1.transform.GetChild(i).GetComponent<UITexture>().mainTexture = null;
                    // Child 0 of each slot holds one star object per rarity point; child 2 holds
                    // the equipped-unit image.
                    for (int j = 0; j < _weaponList_1.transform.GetChild(i).GetChild(0).childCount; j++)
                    {
                        _weaponList_1.transform.GetChild(i).GetChild(0).GetChild(j).gameObject.SetActive(false);
                        _weaponList_1.transform.GetChild(i).GetChild(2).GetComponent<UITexture>().mainTexture = null;

                    }
                    _weaponList_1.transform.GetChild(i).gameObject.SetActive(false);
                }
                for (int i = 0; i < _weaponList_2.transform.childCount; i++)
                {

                    _weaponList_2.transform.GetChild(i).GetComponent<UITexture>().mainTexture = null;
                    for (int j = 0; j < _weaponList_2.transform.GetChild(i).GetChild(0).childCount; j++)
                    {
                        _weaponList_2.transform.GetChild(i).GetChild(0).GetChild(j).gameObject.SetActive(false);
                        _weaponList_2.transform.GetChild(i).GetChild(2).GetComponent<UITexture>().mainTexture = null;

                    }
                    _weaponList_2.transform.GetChild(i).gameObject.SetActive(false);
                }

                int index = 0;
                int slideRestCount = 0;


                // Both values go through ToString and float.Parse only to become floats; the
                // result equals Mathf.CeilToInt(count / 10f).
                float maxslideCheck = float.Parse(_reBuildWList.Count.ToString());
                float coefiscientPage = float.Parse(_maxPageNum.ToString());
                float maxslideFloat = maxslideCheck / coefiscientPage;
                _maxSlide = Mathf.CeilToInt(maxslideFloat);

                // On the first page the left arrow is hidden and the right arrow appears only when
                // more than one page of weapons exists.
                if (pageNo == 0)
                {
                    if (_arrowLeft != null)
                    {
                        _arrowLeft.SetActive(false);
                    }
                    
                    if (_maxPageNum >= _reBuildWList.Count)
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
                    // On a later page both arrows show unless this is the last page, which hides
                    // the right one; for a page index at or beyond _maxSlide the arrows keep their
                    // previous state.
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

                // With ten weapons or fewer there is one page, so the right arrow is hidden
                // whatever page index was passed.
                if (_maxPageNum >= _reBuildWList.Count)
                {
                    if (_arrowRight != null)
                    {
                        _arrowRight.SetActive(false);
                    }
                }

                // One-based list position just before this page; page 2 gives num = 20, so the
                // first grid's child i shows entry 21 + i.
                int num = _maxPageNum * pageNo;

                for (int i = 0; i < _weaponList_1.transform.childCount; i++)
                {
                    _weaponList_1.transform.GetChild(i).gameObject.SetActive(true);
                    var texturetChance = _weaponList_1.transform.GetChild(i).GetComponent<UITexture>();
                    int typeWep = 361;
                    index = num + 1 + i;

                    // Slots beyond the list end are hidden; filled slots record their one-based
                    // position in slideRestCount so the second grid resumes right after it.
                    if (_reBuildWList.Count < index)
                    {
                        texturetChance.mainTexture = null;
                        texturetChance.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Naming the slot after the weapon id is what OnWeaponTap, FocusIcon and
                        // AlreadyEquippedWithWeaponCheck use to find the weapon behind a slot.
                        _weaponList_1.transform.GetChild(i).name = _reBuildWList[index - 1].weapon_id;
                        _contentDownloadEngine.TexureLoadSet(_reBuildWList[index - 1].weapon_id, typeWep, contentsList, texturetChance.gameObject, "S");

                        // Shows one star per rarity point; weapon_rarity must parse as an integer
                        // and the slot needs at least that many star children.
                        for (int j = 0; j < int.Parse(_reBuildWList[index - 1].weapon_rarity); j++)
                        {
                            texturetChance.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
                        }
                        // Under an active weapon sort this may swap the stars for a level or
                        // attack label (see SortAfterParamSetter).
                        SortAfterParamSetter(_reBuildWList[index - 1], texturetChance.transform.GetChild(0).gameObject, texturetChance.transform.GetChild(3).gameObject);

                        slideRestCount = index;

                    }
                }


                // The second grid is filled only when the filtered list has more than five weapons
                // in total, counted over the whole list and not per page.
                if (_reBuildWList.Count > _oneLine)
                {
                    for (int i = 0; i < _weaponList_2.transform.childCount; i++)
                    {
                        // Incremented before the check, so with 23 weapons on page 2 the first
                        // grid ends at 23 and every second-grid slot (24 onward) is hidden.
                        slideRestCount += 1;

                        _weaponList_2.transform.GetChild(i).gameObject.SetActive(true);
                        var texturetChance = _weaponList_2.transform.GetChild(i).GetComponent<UITexture>();

                        if (_reBuildWList.Count < slideRestCount)
                        {
                            texturetChance.mainTexture = null;
                            texturetChance.gameObject.SetActive(false);

                        }
                        else
                        {
                            _weaponList_2.transform.GetChild(i).name = _reBuildWList[slideRestCount - 1].weapon_id;

                            int typeWeponslideCount = 361;
                            _contentDownloadEngine.TexureLoadSet(_reBuildWList[slideRestCount - 1].weapon_id, typeWeponslideCount, contentsList, texturetChance.gameObject, "S");
                            
                            for (int j = 0; j < int.Parse(_reBuildWList[slideRestCount - 1].weapon_rarity); j++)
                            {
                                texturetChance.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
                            }
                            SortAfterParamSetter(_reBuildWList[slideRestCount - 1], texturetChance.transform.GetChild(0).gameObject, texturetChance.transform.GetChild(3).gameObject);

                        }

                    }
                }
                // Runs after both grids are named so the equipped check can match slot names
                // against units' weapon ids.
                AlreadyEquippedWithWeaponCheck();

                // Enabling UIGrid lets it lay out the slots whose active state just changed.
                _weaponList_1.GetComponent<UIGrid>().enabled = true;
                _weaponList_2.GetComponent<UIGrid>().enabled = true;
            }

            if (_weaponId == string.Empty)
            {
                _weaponId = "0";
            }

            // The header gets the equipped weapon, or "0" when none is set, as the initial
            // preview.
            _unitHeaderView.GetComponent<UnitOfWeaponChangeHeaderView>().InitUserStatus(unitId, _weaponId, false);
        }
        /// <summary>
        /// Sort button callback: applies the chosen weapon sort through UserStatusSortManager, then
        /// redraws from page 0 without the local rarity sort.
        /// </summary>
        public void WeaponSortOrder()
        {
            _isWepoanSort = true;

            CriSoundManager.sePlayCue(9105);
            // With no sort option picked, unit and weapon sorts both default to rarity,
            // descending; otherwise the selected indexes are cast straight to the sort enums, so
            // their numbering must match.
            if (!ButtonManager.SortChangesButton._isSortButtonSelected)
            {
                UserStatusSortManager.Instance._unitSortState = ParameterUnitSortType.RARITY;
                UserStatusSortManager.Instance._unitSortOrder = ParameterSortOrder.DESCENDING;
                UserStatusSortManager.Instance._weaponState = ParameterWeaponSortType.RARITY;
                UserStatusSortManager.Instance._weaponSortOrder = ParameterSortOrder.DESCENDING;
            } 
            else
            {
                UserStatusSortManager.Instance._weaponState = (ParameterWeaponSortType)UserStatusSortManager._weaponSortSelected;
                UserStatusSortManager.Instance._weaponSortOrder = (ParameterSortOrder)UserStatusSortManager._weaponAscDescSelected;
            }

            UserStatusSortManager.Instance.SortWeaponList();
            // Turns on the per-slot labels in SortAfterParamSetter for later Init calls.
            UserStatusSortManager.isSortWeapon = true;

            // The unit id comes from _unitIdGameObject's name rather than _unitId, so that object
            // must carry the current unit's id as its name.
            Init(
                _unitIdGameObject.name
                , 0
                , true
                );

            // Passing an empty weapon id and true refreshes the header after the sort instead of
            // previewing a weapon.
            UnitOfWeaponChangeHeaderView.Instance.InitUserStatus(_unitId, string.Empty, true);
            if (_sortOrderView != null && _userStatusButtonManager!=null)
            {
                // Closes the sort panel and restores the button manager's layers so this view
                // takes input again.
                _sortOrderView.gameObject.SetActive(false);
                _userStatusButtonManager.LayerHandler(false);
            }
            else
            {
                Debug.LogError(" コンポーネントが外れています。");
            }
        }

        /// <summary>
        /// Returns "-1" when unitId itself holds weaponId (and stops searching), otherwise the name
        /// of the last other unit found holding it, or an empty string if none does.
        /// </summary>
        public string EquippedUnitNameByUnitId(string weaponId, string unitId)
        {
            string equippedUnitName = string.Empty;
            foreach (var unitList in UserStatusViewManager.UserStatusLocalData.unit_list)
            {
                if (unitList.weapon_id == weaponId)
                {
                    if (unitList.unit_id == unitId)
                    {
                        equippedUnitName = "-1";
                        break;
                    }
                    else
                    {
                        equippedUnitName = unitList.unit_name;
                    }
                }
            }
            return equippedUnitName;
        }

        /// <summary>
        /// Tap handler: the selected object's name is the weapon id written by Init, so it is
        /// passed on as the weapon to preview.
        /// </summary>
        void OnWeaponTap(TapGesture gesture)
        {

            if(gesture.Selection)
            {
                CriSoundManager.sePlayCue(9105);
                string unitIconGameObjectNameWeapon = gesture.Selection.name;
                if (_unitHeaderView != null)
                {
                    _unitHeaderView.GetComponent<UnitOfWeaponChangeHeaderView>().InitUserStatus(_unitId, unitIconGameObjectNameWeapon, false);
                }
                if (_setWeaponButton != null)
                {
                    // Enables the set-weapon button only after a weapon has been chosen, undoing
                    // the disabled state Init leaves it in.
                    _setWeaponButton.GetComponent<BoxCollider2D>().enabled = true;
                    _setWeaponButtonImage.GetComponent<UISprite>().color = Color.white;
                }
                FocusIcon(unitIconGameObjectNameWeapon);
            }
        }

        /// <summary>
        /// Long press opens the detail view for the pressed weapon; LayerHandler(true) first moves
        /// this screen to "Ignore Raycast" so it stops receiving raycast input behind the detail
        /// view.
        /// </summary>
        void OnUnitLongpress(LongPressGesture gesture)
        {
            if (gesture.Selection)
            {
                string unitIconGameObjectNameWeapon = gesture.Selection.name;
                LayerHandler(true);
                if (_weaponDescription != null)
                {
                    _weaponDescription.gameObject.SetActive(true);
                    _weaponDescription.GetComponent<UserStatusWeaponDetailView>().Init(unitIconGameObjectNameWeapon);
                }
                else
                {
                    Debug.LogError(" コンポーネントが外れています。 ");
                }
            }
        }

        /// <summary>
        /// Swipe left goes to the next page and swipe right to the previous one; with ten or fewer
        /// weapons there is only one page and swipes are ignored.
        /// </summary>
        void OnWeaponSwipe(SwipeGesture gesture)
        {
            if (gesture.Selection)
            {
                if (_reBuildWList.Count <= _maxPageNum)
                {
                    return;
                }
                if (gesture.Direction == FingerGestures.SwipeDirection.Left)
                {
                    // With 23 weapons _maxSlide is 3, so on page 2 the check 2 + 1 == 3 blocks a
                    // further left swipe.
                    if (_pagerNum + 1 == _maxSlide)
                    {
                        return;
                    }
                    if (_pagerNum + 1 > _maxSlide && _pagerNum != 0)
                    {
                        return;
                    }
                    CriSoundManager.sePlayCue(9107);
                    _pagerNum++;
                    Init(
                        _unitId
                        , _pagerNum
                        , true
                        );
                }
                else if (gesture.Direction == FingerGestures.SwipeDirection.Right)
                {
                    // Page 0 is the first page, so a right swipe there does nothing.
                    if (_pagerNum <= 0)
                    {
                        return;
                    }
                    CriSoundManager.sePlayCue(9107);
                    _pagerNum--;
                    Init(
                        _unitId
                        , _pagerNum
                        , true
                        );
                }
            }
        }

        /// <summary>
        /// Same previous-page step as a right swipe, stopping at page 0.
        /// </summary>
        public void LeftArrowButton()
        {
            if (_pagerNum <= 0)
            {
                return;
            }
            CriSoundManager.sePlayCue(9107);
            _pagerNum--;
            Init(
                _unitId
                , _pagerNum
                , true
                );
        }
        /// <summary>
        /// Increments while _pagerNum &lt;= _maxSlide and always redraws; the hidden right arrow on
        /// the last page is what keeps the user from stepping past it.
        /// </summary>
        public void RightArrowButton()
        {
            if (_pagerNum <= _maxSlide)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum++;
            }
            Init(
                _unitId
                , _pagerNum
                , true
                );
        }

        /// <summary>
        /// Back button: hides this view, shows the user status view and re-initialises it with the
        /// main character style from prefs, which must parse as an integer.
        /// </summary>
        public void CharacterDetailToUnitBackButton()
        {
            if (_userStatus != null)
            {
                CriSoundManager.sePlayCue(9104);
                this.gameObject.SetActive(false);
                _userStatus.SetActive(true);
                int mainCharacterStyle = int.Parse(CommonPlayerPrefs.CommonGetString("mainCharacterStyle"));
                _userStatus.GetComponent<UserStatusView>().Init(UserStatusViewManager.UserStatusLocalData, mainCharacterStyle, false, true);
            }
            else
            {
                Debug.LogError("コンポーネントが、外れています。");
            }
        }

        /// <summary>
        /// true moves this view, both scrolls, the movie and the footer to "Ignore Raycast", a
        /// layer Unity raycasts skip by default; false restores UI, list and "CharactarDetail"
        /// layers, after which Update moves the weapon scroll on to "UnitList".
        /// </summary>
        public void LayerHandler(bool isIgnore)
        {
            if (isIgnore)
            {
                if (this.gameObject.transform != null)
                {
                    Helper.LayerManager.SetAllLayerChange(this.gameObject.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (_weaponScroll != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_weaponScroll.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (_weaponChangeScroll != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_weaponChangeScroll.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (_characterUsm != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_characterUsm.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (_footerCommonMenu != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_footerCommonMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
            }
            else
            {
                if (this.gameObject.transform != null)
                {
                    Helper.LayerManager.SetAllLayerChange(this.gameObject.transform,
                        LayerMask.NameToLayer("UI"));
                }
                if (_weaponScroll != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_weaponScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                if (_weaponChangeScroll != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_weaponChangeScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                if (_characterUsm != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_characterUsm.transform, LayerMask.NameToLayer("CharactarDetail"));
                }
                if (_footerCommonMenu != null)
                {
                    Helper.LayerManager.SetAllLayerChange(_footerCommonMenu.transform, LayerMask.NameToLayer("UI"));
                }
            }
        }

        /// <summary>
        /// Highlights the slot named iconId: all highlights (child 1 of each slot) are cleared
        /// first, then at most one matching slot per grid is switched on.
        /// </summary>
        private void FocusIcon(string iconId)
        {
            InitFocusIcon();
            for (int i = 0; i < _weaponList_1.transform.childCount; i++)
            {
                if (_weaponList_1.transform.GetChild(i).name == iconId)
                {
                    _weaponList_1.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    break;
                }
                else
                {
                    _weaponList_1.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < _weaponList_2.transform.childCount; i++)
            {
                if (_weaponList_2.transform.GetChild(i).name == iconId)
                {
                    _weaponList_2.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    break;
                }
                else
                {
                    _weaponList_2.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
        }

        private void InitFocusIcon()
        {
            if (_weaponList_1.transform.childCount > 0)
            {
                for (int i = 0; i < _weaponList_1.transform.childCount; i++)
                {
                    _weaponList_1.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }
            if (_weaponList_2.transform.childCount > 0)
            {
                for (int i = 0; i < _weaponList_2.transform.childCount; i++)
                {
                    _weaponList_2.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
                }
            }

        }

        /// <summary>
        /// Image of the first unit whose equipped weapon is weaponId, or an empty string when no
        /// unit uses it.
        /// </summary>
        private string GetImageIdByWeaponId(string weaponId)
        {
            string imageId = string.Empty;
            foreach(var unitList in UserStatusViewManager.UserStatusLocalData.unit_list)
            {
                if (unitList.weapon_id == weaponId )
                {
                    imageId = unitList.image_id;
                    break;
                }
            }
            return imageId;
        }


        /// <summary>
        /// Marks slots whose weapon is equipped on any unit: child 2 is shown and loaded with that
        /// unit's image, found through GetImageIdByWeaponId.
        /// </summary>
        private void AlreadyEquippedWithWeaponCheck(bool isReload = false)
        {
            if(_weaponList_1 != null && _weaponList_2 != null)
            {
                List<string> weaponIdList = new List<string>();

                var tempList = UserStatusViewManager.UserStatusLocalData.contents_list;

                foreach (Api.UnitInfoEntity.UnitInfo unitList in UserStatusViewManager.UserStatusLocalData.unit_list)
                {
                    // "0" is the value for no weapon, so it is left out and cannot match a slot.
                    if (unitList.weapon_id != "0")
                    {
                        weaponIdList.Add(unitList.weapon_id);
                    }
                }
                if (weaponIdList.Count < 0)
                {
                    return;
                }

                for(int i = 0; i < _weaponList_1.transform.childCount; i++)
                {
                    if (weaponIdList.Contains(_weaponList_1.transform.GetChild(i).name))
                    {
                        GameObject equippedImage = _weaponList_1.transform.GetChild(i).GetChild(2).gameObject;
                        equippedImage.SetActive(true);

                        var texturetChance = equippedImage.GetComponent<UITexture>();

                        int typeUnit = 371;

                        _contentDownloadEngine.TexureLoadSet(GetImageIdByWeaponId(_weaponList_1.transform.GetChild(i).name), typeUnit, tempList, texturetChance.gameObject, string.Empty);
                    }
                }

                for (int i = 0; i < _weaponList_2.transform.childCount; i++)
                {
                    if (weaponIdList.Contains(_weaponList_2.transform.GetChild(i).name))
                    {
                        GameObject equippedImage = _weaponList_2.transform.GetChild(i).GetChild(2).gameObject;
                        equippedImage.SetActive(true);

                        var texturetChance = equippedImage.GetComponent<UITexture>();

                        int typeUnit = 371;
                        _contentDownloadEngine.TexureLoadSet(GetImageIdByWeaponId(_weaponList_2.transform.GetChild(i).name), typeUnit, tempList, texturetChance.gameObject, string.Empty);
                    }
                }
            }
            else
            {
                Debug.LogError(" コンポーネントが外れてまっせ。");
            }

        }

        /// <summary>
        /// Returns a new list holding only weapons whose style id equals style, in their original
        /// order; the input list is not changed.
        /// </summary>
        private List<WepontList> WeaponListRebuilding(List<WepontList> weaponLists, string style)
        {
            List<WepontList> reBuilt = new List<WepontList>();
            foreach (var wList in weaponLists)
            {
                if (wList.weapon_style_type_id == style)
                {
                   reBuilt.Add(wList);    
                }
            }
            return reBuilt;
        }

        /// <summary>
        /// Comparison for List.Sort that orders by rarity, highest first: rarity 5 vs 3 returns 3 -
        /// 5 = -2, so the rarity-5 weapon goes first; equal rarities may appear in any order.
        /// </summary>
        private int ForceSort(WepontList a, WepontList b)
        {
            int numberFirst = int.Parse(b.weapon_rarity);
            int numberSecond = int.Parse(a.weapon_rarity);
            return numberFirst - numberSecond;
        }

        /// <summary>
        /// Only acts after WeaponSortOrder has set isSortWeapon. Sort index 2 shows attack and
        /// index 0 shows level in the label (child 3) in place of the stars. Index 1 or any other
        /// value keeps the stars.
        /// </summary>
        private void SortAfterParamSetter(WepontList wList, GameObject rarityObj, GameObject setLabelObj)
        {
            if (UserStatusSortManager.isSortWeapon)
            {
                rarityObj.SetActive(false);
                setLabelObj.SetActive(true);
                switch (UserStatusSortManager._weaponSortSelected)
                {
                    case 2:
                        setLabelObj.GetComponent<UILabel>().text = "攻撃:" + wList.weapon_atk;
                        break;
                    case 0:
                        setLabelObj.GetComponent<UILabel>().text = "Lv:" + wList.weapon_lv;
                        break;
                    case 1:
                    default:
                        rarityObj.SetActive(true);
                        setLabelObj.SetActive(false);
                        break;
                }
            }
        }

    }
}

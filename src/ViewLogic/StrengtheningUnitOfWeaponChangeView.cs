/*
 * Drives a paged weapon-picker screen for one unit, reading everything from the shared
 * StrengtheningViewManager._strengtheningLocalUserData. Init finds the unit, prepares its looping
 * standing movie and keeps only weapons with the same style type as the unit. It then fills two
 * rows of icon slots for the current page with textures and rarity stars, and marks weapons that
 * some unit already equips. Swipes, the arrow buttons and sorting all move through pages by
 * calling Init again with a new page number. A tap focuses one slot, enables the equip button and
 * refreshes the header, while Update scrolls a description label and moves scroll objects off the
 * "UI" layer every frame. _unitId, _pagerNum, _maxSlide and _reBuildWList are set by Init and read
 * by the handlers, so Init must run before any swipe or arrow input.
 */
using System.Collections.Generic;
using static FingerGestures;
using Helper;
using UnityEngine;
using Api;

namespace ViewLogic
{
    public class StrengtheningUnitOfWeaponChangeView : SingletonMonoBehaviourFast<StrengtheningUnitOfWeaponChangeView>
    {
        #region 定数定義

        /// <summary>
        /// Number of icons on one page, used as the page size for the list offset and the arrow
        /// checks. Example: 23 matching weapons give pages 0 to 2, with items 0–9, 10–19 and 20–22.
        /// </summary>
        private readonly int _maxPageNum = 10;
        /// <summary>
        /// The second row is filled only when the filtered list holds more than this many weapons,
        /// whatever page is shown.
        /// </summary>
        private readonly int _oneLine = 5;

        #endregion

        #region serializeFields
        [SerializeField]
        private ContentDownloadEngine _contentDownloadEngine;
        [SerializeField]
        private Transform _footerCommonMenu; //表覆うColliderBoxのクリック有無と触るLayerの変更に絡むObject。
        [SerializeField]
        private UIPanel _scrollViewPanel; //説明文が流れるときに背景となるパネル。
        [SerializeField]
        private UILabel _targetLabel; //説明テキスト
        [SerializeField]
        private Transform _weaponScroll; //装備武器スクロール
        [SerializeField]
        private Transform _weaponChangeScroll; //武器覚醒武器装備
        [SerializeField]
        private GameObject _weaponList_1; //武器のリスト１行目
        [SerializeField]
        private GameObject _weaponList_2; //武器のリスト２行目
        [SerializeField]
        private GameObject _unitHeaderView;
        [SerializeField]
        private GameObject _characterUsm; //装備武器、たち絵置き場
        [SerializeField]
        private GameObject _strengtheningUnitArousalHomeView; //強化ー武器カテゴリーへ戻る為に持つ参照
        [SerializeField]
        private GameObject _unitArousalHeaderView; //武器変更先キャラ名ビュー
        [SerializeField]
        private GameObject _setWeaponButton; //装備ボタン
        [SerializeField]
        private GameObject _setWeaponButtonImage;
        [SerializeField]
        private GameObject _strengtheningWeaponDetail;
        [SerializeField]
        private UILabel _noSelectionLabel_55;
        [SerializeField]
        private GameObject _arrowRight;
        [SerializeField]
        private GameObject _arrowLeft;
        [SerializeField]
        private GameObject _sortOrderView; //ソートビュー
        /// <summary>
        /// Used after sorting to restore layers through UnitOfWeaponChangeLayerHandler(false).
        /// </summary>
        [SerializeField]
        private ButtonManager.StrengtheningButtonManager _strengtheningButtonManager;
        /// <summary>
        /// Update moves this object from "UI" to "StrengtheningSwipe" whenever it is found back on
        /// "UI".
        /// </summary>
        [SerializeField]
        private GameObject _mediumBg;
        #endregion
        #region private
        private string _unitId;//キャラクターのユニットID。
        private string _weaponId = string.Empty; // 強化のコイツの武器ID。

        /// <summary>
        /// Captured once in Start; its x feeds the label-reset threshold in Update.
        /// </summary>
        private Vector2 _scrollSize; //背景パネルのサイズ格納先。
        private Vector3 _labelStartPosition; //ラベルの始点。

        #endregion

        #region publicField

        /// <summary>
        /// Multiplied by Time.deltaTime, so this is a distance per second, applied to the left.
        /// </summary>
        public float labelSpeed = 0.07f;        // 説明文の速度
        /// <summary>
        /// Zero-based page index. Init overwrites it with its pageNo argument, and the swipe and
        /// arrow handlers change it before calling Init.
        /// </summary>
        public int _pagerNum;
        /// <summary>
        /// Page count, ceil(filtered count / _maxPageNum). It is recomputed only when Init rebuilds
        /// the slots, which needs isListMove true and children in both rows.
        /// </summary>
        public int _maxSlide;
        /// <summary>
        /// Set from the matched unit's unit_style_type_id. If no unit matches in Init, it keeps its
        /// previous value (null at first) and the filter uses that.
        /// </summary>
        private string _styleWeapon; //タイプ別でソートするために使う。
        /// <summary>
        /// Null until the first Init; the swipe handler reads its Count, so a swipe before Init
        /// would fail.
        /// </summary>
        private List<WeaponInfoEntity.WepontList> _reBuildWList; // タイプソート界で詰め替えたリストを格納する。
        #endregion

        /// <summary>
        /// If Init is called before Start, these resets overwrite the page state Init set. The
        /// panel size and label position read here are what Update later depends on.
        /// </summary>
        private void Start()
        {
            _pagerNum = 0;
            _maxSlide = 0;
            _scrollSize = _scrollViewPanel.GetViewSize();
            _labelStartPosition = _targetLabel.transform.localPosition;
        }

        /// <summary>
        /// Runs every frame. The label text is copied from user data each time, so changes to
        /// scroll_unit_detail appear without calling Init.
        /// </summary>
        private void Update()
        {
            //背景のレイヤーをスワイプ用に切り替える。
            if (_mediumBg != null && _mediumBg.layer == LayerMask.NameToLayer("UI"))
            {
                // Checking the layer first means the change happens once each time the background
                // returns to "UI", not every frame.
                LayerManager.SetAllLayerChange(_mediumBg.transform, LayerMask.NameToLayer("StrengtheningSwipe"));
            }
            if (StrengtheningViewManager._strengtheningLocalUserData != null)
            {
                _targetLabel.text = StrengtheningViewManager._strengtheningLocalUserData.scroll_unit_detail;
            }
            //説明文を流す。
            _targetLabel.transform.Translate(-labelSpeed * Time.deltaTime, 0f, 0f);
            // Estimates the label width as 7.5 units per character plus the panel width. Example:
            // 40 characters and a 600-wide panel reset the label once x drops below -(300 + 600) =
            // -900.
            if (_targetLabel.transform.localPosition.x < -(_targetLabel.text.Length * 7.5f + _scrollSize.x))
            {
                _targetLabel.transform.localPosition = _labelStartPosition;
            }
            // Because of the else-if, only one scroll moves per frame. When both sit on "UI",
            // _weaponScroll moves first and _weaponChangeScroll on the next frame.
            if (_weaponScroll != null && _weaponChangeScroll != null)
            {
                if (LayerMask.LayerToName(_weaponScroll.gameObject.layer) == "UI")
                {
                    LayerManager.SetAllLayerChange(_weaponScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                else if (LayerMask.LayerToName(_weaponChangeScroll.gameObject.layer) == "UI")
                {
                    LayerManager.SetAllLayerChange(_weaponChangeScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
            }
            else
            {
                // Logged every frame while either scroll reference is missing.
                Debug.LogError(" コンポーネントが外れていますぜ、へへっ笑 ");
            }
        }

        /// <summary>
        /// 武器一覧更新を担うメソッド。
        /// </summary>
        /// <param name="unitId">表示するキャラクターのユニットID</param>
        /// <param name="pageNo">現在表示されているページ</param>
        /// <param name="isListMove">スクロールバーをリセットするかのフラグ</param>
        public void Init(string unitId, int pageNo = 0, bool isListMove = true)
        {
            // Sets the shared static _weaponViewType to 4, which every StrengtheningButtonManager
            // sees.
            ButtonManager.StrengtheningButtonManager._weaponViewType = 4;
            _unitId = unitId;
            _pagerNum = pageNo;
            // Disables and greys the equip button until a tap enables it again in
            // OnArousalUnitTap. _setWeaponButtonImage is used without its own null check.
            if (_setWeaponButton != null)
            {
                _setWeaponButton.GetComponent<BoxCollider2D>().enabled = false;
                _setWeaponButtonImage.GetComponent<UISprite>().color = Color.gray;
            }

            #region たちえ
            // The loop does not break, so if several entries share the id, the last one sets
            // _weaponId, _styleWeapon and the movie.
            foreach (UnitInfoEntity.UnitInfo Unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
            {
                if (unitId == Unit.unit_id)
                {
                    _weaponId = Unit.weapon_id;
                    _styleWeapon = Unit.unit_style_type_id;
                    int contentsCategoryKey = 373;
                    // Builds the local movie path from the unit id, the category key above as
                    // text, the contents list and the Wait motion name.
                    string playerfilename = ContentsHandler.CriLocalFilePath(Unit.unit_id, contentsCategoryKey.ToString(), StrengtheningViewManager._strengtheningLocalUserData.contents_list, UnitMotionType.Wait.ToString());
                    _characterUsm.GetComponent<CriManaPlayer>().loop = true;
                    _characterUsm.GetComponent<CriManaPlayer>().flipLeftRight = true;
                    _characterUsm.GetComponent<MeshRenderer>().enabled = true;
                    // Stops any playing movie before swapping the file, then prepares the new one.
                    // The renderer ends disabled, and the object is renamed to the unit id.
                    _characterUsm.GetComponent<CriManaPlayer>().Stop();
                    _characterUsm.GetComponent<CriManaPlayer>().SetFile(null, playerfilename);
                    _characterUsm.GetComponent<CriManaPlayer>().Prepare();
                    _characterUsm.GetComponent<MeshRenderer>().enabled = false;
                    _characterUsm.name = unitId;
                }
            }
            #endregion

            // Rebuilt on every Init, so paging always works on the style-filtered list and never
            // on the full weapon_list.
            _reBuildWList = WeaponListRebuilding(StrengtheningViewManager._strengtheningLocalUserData.weapon_list, _styleWeapon);

            //スクロールの数が最大表示数を超えていなくて、右矢印が存在したら。
            if (_maxPageNum >= _reBuildWList.Count && _arrowRight != null)
            {
                _arrowRight.SetActive(false);
            }
            //リストを元に現在表示すべきものを表示を行う。
            if (isListMove)
            {
                List<ContentsEntity.Contents> contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
                // The rebuild is skipped entirely if either row has no slot children.
                if (_weaponList_1.transform.childCount > 0 && _weaponList_2.transform.childCount > 0)
                {
                    //リストを初期化する。
                    for (int i = 0; i < _weaponList_1.transform.childCount; i++)
                    {
                        _weaponList_1.transform.GetChild(i).GetComponent<UITexture>().mainTexture = null;
                        for (int j = 0; j < _weaponList_1.transform.GetChild(i).GetChild(0).childCount; j++)
                        {
                            _weaponList_1.transform.GetChild(i).GetChild(0).GetChild(j).gameObject.SetActive(false);
                            //現在装備しているかのアイコン。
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
                            //現在装備しているかのアイコン。
                            _weaponList_2.transform.GetChild(i).GetChild(2).GetComponent<UITexture>().mainTexture = null;
                        }
                        _weaponList_2.transform.GetChild(i).gameObject.SetActive(false);
                    }
                     
                    // idCnt is a 1-based position in _reBuildWList. nullCheck holds the last
                    // position placed in row 1 so row 2 can continue from it.
                    int idCnt = 0;
                    int nullCheck = 0;

                    //左右矢印ボタンで装備武器を変更する際、現在表示されている武器、まではいったかどうかのスライド回数を格納する。
                    float x; //スライド総数
                    float y; //1行における最大表示行数。
                    float z; //X/yによって求められる、スライド可能回数。
                    // Example: 23 weapons give 23 / 10 = 2.3 and a ceiling of 3 pages. Exactly 10
                    // gives 1, and an empty list gives 0.
                    x = float.Parse(_reBuildWList.Count.ToString());
                    y = float.Parse(_maxPageNum.ToString());
                    z = x / y;
                    _maxSlide = Mathf.CeilToInt(z); //スライド可能回数。
                    //ページのめくれ状態をチェックするためのもの。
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
                        else if (_arrowRight != null)
                        {
                            _arrowRight.SetActive(true);
                        }
                    }
                    else if (_maxSlide == pageNo + 1)
                    {
                        _arrowLeft.SetActive(true);
                        _arrowRight.SetActive(false);
                    }
                    else if (_maxSlide > pageNo + 1)
                    {
                        _arrowLeft.SetActive(true);
                        _arrowRight.SetActive(true);
                    }

                    #region 武器リスト　上段
                    // First list offset of this page. Example: page 1 gives sx = 10, so slot 0 of
                    // row 1 gets idCnt 11 and shows _reBuildWList[10].
                    int sx = _maxPageNum * pageNo;
                    for (int i = 0; i < _weaponList_1.transform.childCount; i++)
                    {
                        _weaponList_1.transform.GetChild(i).gameObject.SetActive(true);
                        UITexture weaponImage = _weaponList_1.transform.GetChild(i).GetComponent<UITexture>();
                        var contentsCategoryKeys = 361;

                        idCnt = sx + 1 + i;
                        // Slots past the end of the list stay hidden and keep whatever name they
                        // had before.
                        if (_reBuildWList.Count < idCnt)
                        {
                            weaponImage.mainTexture = null;
                            weaponImage.gameObject.SetActive(false);
                        }
                        else
                        {
                            // The slot's name becomes the weapon id. The tap handler, FocusIcon
                            // and AlreadyEquippedWithWeaponCheck all find weapons by this name.
                            _weaponList_1.transform.GetChild(i).name = _reBuildWList[idCnt - 1].weapon_id;
                            this._contentDownloadEngine.TexureLoadSet(_reBuildWList[idCnt - 1].weapon_id, contentsCategoryKeys, contentsList, weaponImage.gameObject, "S");
                            // weapon_rarity must be an integer string, or int.Parse throws. The
                            // first r star children under child 0 are shown.
                            var r = int.Parse(_reBuildWList[idCnt - 1].weapon_rarity);
                            for (int j = 0; j < r; j++)
                            {
                                weaponImage.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
                            }
                            // Updated only for filled slots, so row 2 starts right after row 1's
                            // last shown weapon.
                            nullCheck = idCnt;
                        }
                    }

                    #endregion

                    #region 武器リスト　下段
                    //後から2列目のifで二回処理させない為の例外処理。
                    if (_reBuildWList.Count > _oneLine)
                    {
                        for (int i = 0; i < _weaponList_2.transform.childCount; i++)
                        {
                            // Incremented before the check, so the first row-2 slot takes the
                            // position after nullCheck.
                            ++nullCheck;
                            _weaponList_2.transform.GetChild(i).gameObject.SetActive(true);
                            UITexture weaponImage = _weaponList_2.transform.GetChild(i).GetComponent<UITexture>();
                            if (_reBuildWList.Count < nullCheck)
                            {
                                weaponImage.mainTexture = null;
                                weaponImage.gameObject.SetActive(false);
                            }
                            else
                            {
                                _weaponList_2.transform.GetChild(i).name = _reBuildWList[nullCheck - 1].weapon_id;
                                var contentsCategoryKeys = 361;
                                this._contentDownloadEngine.TexureLoadSet(_reBuildWList[nullCheck - 1].weapon_id, contentsCategoryKeys, contentsList, weaponImage.gameObject, "S");
                                var r = int.Parse(_reBuildWList[nullCheck - 1].weapon_rarity);
                                for (int j = 0; j < r; j++)
                                {
                                    weaponImage.transform.GetChild(0).GetChild(j).gameObject.SetActive(true);
                                }
                            }

                        }
                    }
                    #endregion
                    // Runs after the slots have their new names, because the equipped-unit icons
                    // are matched by slot name.
                    AlreadyEquippedWithWeaponCheck(false);
                    _weaponList_1.GetComponent<UIGrid>().enabled = true;
                    _weaponList_2.GetComponent<UIGrid>().enabled = true;
                }
            }
            // Called whether or not the slots were rebuilt. It passes the unit's weapon id found
            // in the loop above, or the one left from an earlier call.
            _unitHeaderView.GetComponent<UnitOfWeaponChangeHeaderView>().InitStrengthening(unitId, _weaponId, false);
        }
         
        /// <summary>
        ///  ソートを行うメソッド。
        /// </summary>
        public void WeaponSortOrder()
        {
            // When no sort option was chosen, unit and weapon sorting both reset to rarity
            // descending. Otherwise the stored selections are cast to the weapon sort enums.
            CriSoundManager.sePlayCue(9105);
            //既定以外の要素でリストがソートされていなかったら既定値へ戻す。
            if (!ButtonManager.SortChangesButton._isSortButtonSelected)
            {
                StrengtheningSortManager.Instance._unitSortState = ParameterUnitSortType.RARITY;
                StrengtheningSortManager.Instance._unitSortOrder = ParameterSortOrder.DESCENDING;
                StrengtheningSortManager.Instance._weaponState = ParameterWeaponSortType.RARITY;
                StrengtheningSortManager.Instance._weaponSortOrder = ParameterSortOrder.DESCENDING;
            }
            else
            {
                StrengtheningSortManager.Instance._weaponState = (ParameterWeaponSortType)StrengtheningSortManager._weaponSortSelected;
                StrengtheningSortManager.Instance._weaponSortOrder = (ParameterSortOrder)StrengtheningSortManager._weaponAscDescSelected;
            }

            // Init runs after sorting, so the slots are rebuilt from page 0 with a new _maxSlide.
            StrengtheningSortManager.Instance.SortWeaponList();
            this.Init(_unitId, 0, true);
            // This call comes after Init, so it replaces the header state Init set with an empty
            // weapon id and a true flag.
            UnitOfWeaponChangeHeaderView.Instance.InitStrengthening(_unitId, string.Empty, true);
            if (_sortOrderView != null && _strengtheningButtonManager != null)
            {
                _sortOrderView.gameObject.SetActive(false);
                _strengtheningButtonManager.UnitOfWeaponChangeLayerHandler(false);
            }
            else
            {
                Debug.LogError(" コンポーネントが外れています。");
            }
        }

        /// <summary>
        ///  Weapons already equipped unit check.
        /// </summary>
        /// <param name="weaponId">Weapon identifier.</param>
        public string EquippedUnitNameByUnitId(string weaponId, string unitId)
        {
            var name = string.Empty;
            foreach (UnitInfoEntity.UnitInfo unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
            {
                if (unit.weapon_id == weaponId)
                {
                    if (unit.unit_id == unitId)
                    {
                        name = "-1";
                        break;
                    }
                    name = unit.unit_name;
                }
            }
            return name;
        }

        /// <summary>
        /// ユニット覚醒タップ機能
        /// </summary>
        private void OnArousalUnitTap(TapGesture gesture)
        {
            // gesture.Selection is the tapped object, and its name is read as a weapon id because
            // Init names each slot after its weapon.
            if (gesture.Selection)
            {
                var weaponId = gesture.Selection.name;

                if (_unitHeaderView != null)
                {
                    _unitHeaderView.GetComponent<UnitOfWeaponChangeHeaderView>().InitStrengthening(_unitId, weaponId, false);
                }

                // This is the only place in the class that enables the equip button again after
                // Init disabled it.
                if (_setWeaponButton != null)
                {
                    _setWeaponButton.GetComponent<BoxCollider2D>().enabled = true;
                    _setWeaponButtonImage.GetComponent<UISprite>().color = Color.white;
                }
                CriSoundManager.sePlayCue(9105);
                // Highlights the tapped slot after the header and button have been updated.
                FocusIcon(weaponId);
            }
        }

        /// <summary>
        /// ユニット覚醒長押し機能
        /// </summary>
        private void OnArousalUnitLongpress(LongPressGesture gesture)
        {

        }

        /// <summary>
        /// ユニット覚醒スワイプ機能
        /// </summary>
        private void OnArousalUnitSwipe(SwipeGesture gesture)
        {
            if (gesture.Selection)
            {
                // With 10 or fewer weapons there is only one page, so a swipe does nothing.
                if (_reBuildWList.Count <= _maxPageNum)
                {
                    return;
                }
                // 左へのスワイプ
                if (gesture.Direction == SwipeDirection.Left)
                {
                    // Example: 23 weapons give _maxSlide 3. On page 2, 2 + 1 == 3, so a left swipe
                    // stops there.
                    if (_pagerNum + 1 == _maxSlide)
                    {
                        return;
                    }
                    if (_pagerNum + 1 <= _maxSlide || _pagerNum == 0)
                    {
                        CriSoundManager.sePlayCue(9107);
                        _pagerNum = _pagerNum + 1;
                        // Init is called with its default isListMove true, so the slots and arrows
                        // are rebuilt for the new page.
                        this.Init(_unitId, _pagerNum);
                    }
                }
                // 右へのスワイプ
                else if (gesture.Direction == SwipeDirection.Right)
                {
                    // A right swipe goes back one page and stops at page 0.
                    if (_pagerNum > 0)
                    {
                        CriSoundManager.sePlayCue(9107);
                        _pagerNum = _pagerNum - 1;
                        this.Init(_unitId, _pagerNum);
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as a right swipe: it goes back one page unless on page 0.
        /// </summary>
        public void LeftArrowButton()
        {
            if (_pagerNum > 0)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum = _pagerNum - 1;
                this.Init(_unitId, _pagerNum);
            }
        }

        public void RightArrowButton()
        {
            // Increments while _pagerNum is at or below _maxSlide. Init runs either way, so a
            // press without an increment rebuilds the current page.
            if (_pagerNum <= _maxSlide)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum = _pagerNum + 1;
            }
            this.Init(_unitId, _pagerNum);
        }

        /// <summary>
        /// Goes back only when all three references exist. This view is deactivated first, then the
        /// home view is shown and started at page 0, and the header is set for the current unit.
        /// </summary>
        public void CharacterDetailToUnitArousalBackButton()
        {
            CriSoundManager.sePlayCue(9104);
            if (_unitArousalHeaderView != null && _strengtheningUnitArousalHomeView != null &&
               _noSelectionLabel_55 != null)
            {
                gameObject.SetActive(false);
                _strengtheningUnitArousalHomeView.SetActive(true);
                _noSelectionLabel_55.gameObject.SetActive(false);
                _strengtheningUnitArousalHomeView.GetComponent<StrengtheningUnitArousalHomeView>().Init(StrengtheningViewManager._strengtheningLocalUserData, 0, true);
                _unitArousalHeaderView.GetComponent<UnitArousalHeaderView>().Init(this._unitId);
            }
            else
            {
                Debug.LogError("コンポーネントが、外れています。");
            }
        }
         
        /// <summary>
        ///  レイヤー制御メソッド。
        /// </summary>
        /// <param name="isIgnore"></param>
        public void LayerHandler(bool isIgnore)
        {
            if (isIgnore)
            {
                if (gameObject.transform != null)
                {
                    LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (_weaponScroll != null)
                {
                    LayerManager.SetAllLayerChange(_weaponScroll.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (_weaponChangeScroll != null)
                {
                    LayerManager.SetAllLayerChange(_weaponChangeScroll.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (_footerCommonMenu != null)
                {
                    LayerManager.SetAllLayerChange(_footerCommonMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
            }
            else
            {
                if (gameObject.transform != null)
                {
                    LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("UI"));
                }
                if (_weaponScroll != null)
                {
                    LayerManager.SetAllLayerChange(_weaponScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                if (_weaponChangeScroll != null)
                {
                    LayerManager.SetAllLayerChange(_weaponChangeScroll.transform, LayerMask.NameToLayer("WeaponOrUnitList"));
                }
                if (_footerCommonMenu != null)
                {
                    LayerManager.SetAllLayerChange(_footerCommonMenu.transform, LayerMask.NameToLayer("UI"));
                }
            }
        }

        /// <summary>
        /// RadioButton化
        /// </summary>
        /// <param name="iconId">Icon identifier.</param>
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

        /// <summary>
        /// 全要素のフォーカスを解除する。
        /// </summary>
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
        /// Shows, on each slot whose weapon some unit equips, child 2 with that unit's image. Units
        /// whose weapon_id is "0" are skipped. The slots are matched by the names Init gave them.
        /// </summary>
        private void AlreadyEquippedWithWeaponCheck(bool isReload = false)
        {
            if (_weaponList_1 != null && _weaponList_2 != null)
            {
                List<string> weaponIdList = new List<string>();
                List<ContentsEntity.Contents> contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

                foreach (UnitInfoEntity.UnitInfo unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
                {
                    if (unit.weapon_id != "0")
                    {
                        weaponIdList.Add(unit.weapon_id);
                    }
                }
                //	表示対象が0件の場合、何も処理を行わず抜けて問題ない。
                if (weaponIdList.Count < 0) { return; }

                for (int i = 0; i < _weaponList_1.transform.childCount; i++)
                {
                    if (weaponIdList.Contains(_weaponList_1.transform.GetChild(i).name))
                    {
                        GameObject CurrentlyEquippedCharactersView = _weaponList_1.transform.GetChild(i).GetChild(2).gameObject;
                        CurrentlyEquippedCharactersView.SetActive(true);
                        UITexture CurrentlyEquippedCharactersTexture = CurrentlyEquippedCharactersView.GetComponent<UITexture>();
                        // Loads the equipping unit's image through GetImageIdByWeaponId with this
                        // category key and an empty last argument. This differs from the "S" used
                        // for weapon icons.
                        var contentsCategoryKeys = 371;

                        this._contentDownloadEngine.TexureLoadSet(this.GetImageIdByWeaponId(_weaponList_1.transform.GetChild(i).name),  contentsCategoryKeys, contentsList, CurrentlyEquippedCharactersTexture.gameObject, string.Empty);
                    }
                }
                for (int i = 0; i < _weaponList_2.transform.childCount; i++)
                {
                    if (weaponIdList.Contains(_weaponList_2.transform.GetChild(i).name))
                    {
                        GameObject CurrentlyEquippedCharactersView = _weaponList_2.transform.GetChild(i).GetChild(2).gameObject;
                        CurrentlyEquippedCharactersView.SetActive(true);
                        UITexture CurrentlyEquippedCharactersTexture = CurrentlyEquippedCharactersView.GetComponent<UITexture>();
                        var contentsCategoryKeys = 371;
                        this._contentDownloadEngine.TexureLoadSet(this.GetImageIdByWeaponId(_weaponList_2.transform.GetChild(i).name), contentsCategoryKeys, contentsList, CurrentlyEquippedCharactersTexture.gameObject, string.Empty);
                    }
                }
            }
            else
            {
                Debug.LogError(" コンポーネントが外れてまっせ。");
            }
        }

        /// <summary>
        /// Gets the image identifier by weapon identifier.
        /// </summary>
        /// <returns>The image identifier by weapon identifier.</returns>
        private string GetImageIdByWeaponId(string weaponId)
        {
            string imageId = string.Empty;
            foreach (UnitInfoEntity.UnitInfo unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
            {
                if (unit.weapon_id == weaponId)
                {
                    imageId = unit.image_id;
                    break;
                }
            }
            return imageId;
        }

        /// <summary>
        /// 武器リストを学年属性種別毎でソートを行うメソッド。
        /// </summary>
        /// <returns>The list re building.</returns>
        /// <param name="style">Style.</param>
        public List<WeaponInfoEntity.WepontList> WeaponListRebuilding(List<WeaponInfoEntity.WepontList> weaponLists, string style)
        {
            var delist = new List<WeaponInfoEntity.WepontList>();
            foreach (WeaponInfoEntity.WepontList weaponEntity in weaponLists)
            {
                if (weaponEntity.weapon_style_type_id == style)
                {
                    delist.Add(weaponEntity);
                }
            }
            return delist;
        }
    }
}

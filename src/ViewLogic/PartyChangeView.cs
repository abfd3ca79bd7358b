/*
 * Runs a party editing screen: three deck slots drawn from the cached deck_list and a paged list
 * of owned units in two rows, with gestures that move units into and out of the shown deck. A tap
 * on a list cell leads to DeckSet, and a tap on a slot leads to GetUnitOut. Both change
 * UserStatusViewManager.UserStatusLocalData.deck_list in place, recompute sum_cost, grey or whiten
 * list cells through DeckSetOption, and redraw the slots through one of the private Init
 * overloads. Each slot's GameObject name holds the unit id placed in it, and IsUnitIdExists,
 * IsUnitIdUsed and GetDeckUnitInfos read those names back. The public Init must have run first,
 * because it allocates the unitIds array that the other paths write into. The back button replaces
 * deck_list with four entries loaded from CommonPlayerPrefs and returns to the status screen.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Api;
using static Api.ContentsEntity;
using static Api.UserStatusEntity;
using Extention;
using Helper;
using ButtonManager;
using static Api.DeckEntity;
using UnitList = Api.UnitInfoEntity.UnitInfo;
using UnitInfo = Api.UnitInfoEntity.DeckUnitInfo;
using WeaponInfo = Api.WeaponInfoEntity.WeaponInfo;

namespace ViewLogic
{
    using System.Collections.Generic;

    /// <summary>
    /// パーティ変更ビュー.
    /// </summary>
    public class PartyChangeView : SingletonMonoBehaviourFast<PartyChangeView>
    {
        /// **** フィールド ****.
        /// コンテンツ取得エンジン
        [SerializeField]
        private ContentDownloadEngine _contentDownloadEngine;
        /// <summary>
        /// Status screen that PartyChangeBackButton reactivates and re-initialises through its
        /// UserStatusView component.
        /// </summary>
        [SerializeField]
        private GameObject _userStatusView;
        /// <summary>
        /// Only checked for null by PartyChangeBackButton, together with _userStatusView.
        /// </summary>
        [SerializeField]
        private GameObject _userStatusViewDeck;
        [SerializeField]
        private UILabel _deckNo;
        /// <summary>
        /// Shows "Cost&lt;sum&gt;/&lt;max&gt;" and turns red when the sum exceeds the max.
        /// </summary>
        [SerializeField]
        private UILabel _costLabel;
        /// <summary>
        /// Parent of the deck slots, and only its first three children are treated as slots. A
        /// slot's name is the unit id shown in it. Child 0 is the weapon texture, child 1 is the
        /// level label and child 2 is the element sprite.
        /// </summary>
        [SerializeField]
        private Transform deckObj = null;
        /// <summary>
        /// Holds two rows of list cells, children 0 and 1. Each cell is renamed to the unit id it
        /// shows. Cell child 1 is the element sprite, child 2 holds the rarity stars, child 4 is
        /// the grow quest marker and child 5 is the sort value label.
        /// </summary>
        [SerializeField]
        private Transform _unitScrollView = null;
        [SerializeField]
        private Transform _commonHeader = null;
        /// <summary>
        /// Hidden when a long press opens character detail, and its name is recorded in
        /// UserStatusViewManager._showRegistGameObject.
        /// </summary>
        [SerializeField]
        private Transform _partyChanage = null;
        [SerializeField]
        private Transform _footerCommonMenu = null;
        [SerializeField]
        private Transform _charactarDetail = null;
        [SerializeField]
        private Transform _sortOrderView = null;
        /// <summary>
        /// Its LayerHandler(false) is called after a sort is applied.
        /// </summary>
        [SerializeField]
        private UserStatusButtonManager _userStatusButtonManager = null;
        /// <summary>
        /// The arrow visibility is set by the public Init from the page number and the unit count.
        /// </summary>
        [SerializeField]
        private GameObject _arrowLeft = null;
        [SerializeField]
        private GameObject _arrowRight = null;
        /// <summary>
        /// Every Init overload disables this object's MeshRenderer before drawing.
        /// </summary>
        [SerializeField]
        private GameObject _waitMainCharactorUsm = null;
        /// <summary>
        /// Set to true once a long press has opened the character detail screen.
        /// </summary>
        public static bool _isLongPress = false;
        /// <summary>
        /// Deck currently on screen. Each Init overload sets it, and paging, taps and
        /// GetDeckDetailByUnitId read it.
        /// </summary>
        public static string _deckId;
        /// <summary>
        /// Unit id per slot index. The public Init with noDeckSet 0 allocates it with three
        /// entries. The other Init overloads and the noDeckSet branch only write into the existing
        /// array, so they depend on that call having happened first.
        /// </summary>
        private string[] unitIds;
        /// <summary>
        /// Image id, style type id and level per slot, filled in the same pass as unitIds. They are
        /// used for the slot textures, weapon placeholders and level labels.
        /// </summary>
        private string[] unitImageIds;
        private string[] styleTypeIds;
        private string[] unitLvs;
        /// <summary>
        /// Zero-based page of the unit list. Arrows and swipes change it and then call the public
        /// Init with it.
        /// </summary>
        public int _pagerNum = 0;
        /// <summary>
        /// Number of list pages, computed as ceil(unit count / _maxPageNum). It is only computed
        /// when Init runs for a page other than 0, so on page 0 it can still be 0 or hold an older
        /// value.
        /// </summary>
        private int _maxSlide = 0;
        /// <summary>
        /// Units per page. Page p starts at unit index _maxPageNum * p, so with 10 page 2 starts at
        /// unit_list[20].
        /// </summary>
        private int _maxPageNum = 10;
        /// <summary>
        /// Insert position for DeckSet. The removal path of the private Init also sets it to the
        /// removed slot index.
        /// </summary>
        private int tElement = 0;
        /// <summary>
        /// Slot index of the unit tapped for removal. OnOutUnitTap sets it and the private Init
        /// reads it to know which slot to blank.
        /// </summary>
        private int _chacheOutAlreadyDeckDetailId = 0;
        /// <summary>
        /// Deck detail built for the unit being added. DeckSet sets it, and the Init overloads draw
        /// it into the first free slot.
        /// </summary>
        private DeckDetail _chachDeckDetail;

        // *** メソッド ***
        #region Update()

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update()
        {
            // Every frame, any of the first three slots that has no texture gets its level label
            // cleared and a blank deck image requested. The texture arrives only when the
            // coroutine finishes, so the check can repeat on the frames before that.
            for (int i = 0; i < deckObj.childCount; i++)
            {
                // Only indices 0 to 2 are slots, and any further children of deckObj are skipped.
                if (i <= 2)
                {
                    UITexture tx = deckObj.GetChild(i).GetComponent<UITexture>();
                    if (tx.mainTexture == null)
                    {
                        deckObj.GetChild(i).GetChild(1).GetComponent<UILabel>().text = string.Empty;
                        StartCoroutine(SetEasyTexture("CommonCallTexture/deck_blank.png", tx));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// DeckViewmodeの時の初期化(ランダム画面遷移過程での呼び出し)
        /// </summary>
        /// <param name="deckId">Deck identifier.</param>
        /// <param name="pageNo">Page no.</param>
        /// <param name="noDeckSet">No deck set.</param>
        public void Init(string deckId, int pageNo = 0, int noDeckSet = 0, bool isListMove = false)
        {
            // Rebuilds the screen for deckId. With noDeckSet 0 it redraws the three slots from
            // deck_list; any other value only refreshes unitIds from that deck's details. Unless
            // isListMove is true, it then redraws list page pageNo and greys every list cell whose
            // unit already sits in a slot.
            if (_waitMainCharactorUsm != null)
            {
                _waitMainCharactorUsm.GetComponent<MeshRenderer>().enabled = false;
            }

            // The page is stored before the page range check further down, so an early return
            // still leaves _pagerNum at pageNo.
            _pagerNum = pageNo;
            // Content list passed to every TexureLoadSet call in this method.
            List<Contents> _contents = UserStatusViewManager.UserStatusLocalData.contents_list;
            _deckId = deckId;
            // Full slot redraw. UnitSortOrder, the arrows and swipes pass 1 and skip it.
            if (noDeckSet == 0)
            {
                foreach (DeckList deckList in UserStatusViewManager.UserStatusLocalData.deck_list)
                {
                    //該当のデッキIDを探索
                    if (deckId == deckList.deck_id)
                    {
                        //デッキ番号設定
                        if (_deckNo != null)
                        {
                            // For example, deck "2" gives the heading "Party2".
                            _deckNo.text = "Party" + deckId;
                        }
                        else
                        {
                            Debug.LogError("コンポーネントが外れていますよー");
                        }

                        //デッキコスト
                        if (_costLabel != null)
                        {
                            // Both cost strings go through int.Parse, which throws FormatException
                            // on a value that is not an integer.
                            int maxCost = int.Parse(deckList.max_cost);
                            int sumCost = int.Parse(deckList.sum_cost);

                            // Over budget shows red. For example, max_cost "30" and sum_cost "32"
                            // give a red "Cost32/30", and a sum of "30" stays white.
                            if (maxCost < sumCost)
                            {
                                _costLabel.color = Color.red;
                            }
                            else
                            {
                                _costLabel.color = Color.white;
                            }

                            _costLabel.text = "Cost" + deckList.sum_cost + "/" + deckList.max_cost;
                        }
                        else
                        {
                            Debug.LogError("コンポーネントが外れていますよ");
                        }
                        //リセット
                        int count = 0;

                        // Fresh three-entry arrays. Slots past the units stored here keep null,
                        // which the slot loop below treats as empty.
                        unitIds = new string[3];
                        unitImageIds = new string[3];
                        styleTypeIds = new string[3];
                        unitLvs = new string[3];

                        // Only details whose own deck_id equals deckId contribute. count runs
                        // across all of their unit_info entries.
                        foreach (DeckDetail deckDetail in deckList.deck_detail)
                        {
                            if (deckId == deckDetail.deck_id)
                            {
                                foreach (UnitInfo unitInfo in deckDetail.unit_info)
                                {
                                    // Stores an entry only while count is below the number of
                                    // details. For example, two details with one unit_info each
                                    // fill indices 0 and 1, and index 2 stays null.
                                    if (deckList.deck_detail.Count > count)
                                    {
                                        unitIds.SetValue(unitInfo.unit_id, count);
                                        unitImageIds.SetValue(unitInfo.image_id, count);
                                        styleTypeIds.SetValue(unitInfo.style_type_id, count);
                                        unitLvs.SetValue(unitInfo.unit_lv, count);
                                    }

                                    count++;
                                }
                            }
                        }

                        // unitIds always has three entries at this point, so only deckObj decides
                        // whether slots are drawn.
                        if (deckObj != null && unitIds.Length > 0)
                        {
                            for (int aa = 0; aa < deckObj.childCount; aa++)
                            {
                                if (aa <= 2)
                                {
                                    // Each slot first loses its element sprite and its name, so a
                                    // slot left blank carries an empty name afterwards.
                                    deckObj.GetChild(aa).GetChild(2).gameObject.SetActive(false);
                                    deckObj.GetChild(aa).name = string.Empty;

                                    // An empty slot gets a cleared label, the blank deck image and
                                    // no weapon texture.
                                    if (unitIds[aa] == null || unitIds[aa] == string.Empty)
                                    {
                                        //名前とか
                                        deckObj.GetChild(aa).GetChild(1).GetComponent<UILabel>().text = string.Empty;

                                        UITexture texture = deckObj.GetChild(aa).GetComponent<UITexture>();
                                        StartCoroutine(SetEasyTexture("CommonCallTexture/deck_blank.png", texture));

                                        deckObj.GetChild(aa).GetChild(0).GetComponent<UITexture>().mainTexture = null;
                                    }
                                    else
                                    {
                                        // The slot name becomes the unit id. Later taps,
                                        // IsUnitIdUsed and GetDeckUnitInfos compare against this
                                        // name. It is read from deck_detail at the slot's own
                                        // index, which lines up with unitIds when each detail has
                                        // one unit_info.
                                        deckObj.GetChild(aa).name = deckList.deck_detail[aa].unit_info[0].unit_id;

                                        // The sprite name is built as
                                        // "Elements_<style>_<attribute>", so style 2 with
                                        // attribute 3 gives "Elements_2_3".
                                        string spriteName = "Elements_" + deckList.deck_detail[aa].unit_info[0].style_type_id
                                                            + "_" + deckList.deck_detail[aa].unit_info[0].attribute_id;

                                        deckObj.GetChild(aa).GetChild(2).gameObject.SetActive(true);
                                        deckObj.GetChild(aa).GetChild(2).gameObject.GetComponent<UISprite>().spriteName = spriteName;

                                        // Loads the slot image for the unit id into the slot
                                        // object, with the file name "<image_id>_deck.png".
                                        int unitLoadBigCount = 372;
                                        _contentDownloadEngine.TexureLoadSet(
                                                                             unitIds[aa],
                                                                             unitLoadBigCount,
                                                                             _contents,
                                                                             deckObj.GetChild(aa).gameObject,
                                                                             unitImageIds[aa] + "_deck.png"
                                        );

                                        // lv
                                        if (deckObj.GetChild(aa).GetChild(1).name == "Label")
                                        {
                                            // The level label is only written when child 1 is
                                            // named "Label", and it reads like "Lv.45".
                                            deckObj.GetChild(aa).GetChild(1).GetComponent<UILabel>().text = "Lv." + unitLvs[aa];
                                        }

                                        //weapon存処理.
                                        if (deckObj.GetChild(aa).GetChild(0).name == "Weapon")
                                        {
                                            // Child 0 is only used as a weapon icon when it is
                                            // named "Weapon".
                                            UITexture tx = deckObj.GetChild(aa).GetChild(0).GetComponent<UITexture>();
                                            // A weapon_id of "0" selects a placeholder by style
                                            // type: 1 is the sword, 2 the arrow and 3 the rod. Any
                                            // other style leaves the weapon texture as it was.
                                            if (deckList.deck_detail[aa].weapon_info[0].weapon_id != "0")
                                            {
                                                // Loads the equipped weapon's image into the weapon
                                                // texture object with the suffix "S".
                                                int weaponLoadBigCount = 361;
                                                _contentDownloadEngine.TexureLoadSet(
                                                    deckList.deck_detail[aa].weapon_info[0].weapon_id,
                                                    weaponLoadBigCount,
                                                    _contents,
                                                    tx.gameObject,
                                                    "S"
                                                );
                                            }
                                            else if (int.Parse(styleTypeIds[aa]) == 1)
                                            {
                                                // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                                StartCoroutine(SetEasyTexture("CommonCallTexture/sword_blank.png", tx));
                                            }
                                            else if (int.Parse(styleTypeIds[aa]) == 2)
                                            {
                                                // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                                StartCoroutine(SetEasyTexture("CommonCallTexture/arrow_blank.png", tx));
                                            }
                                            else if (int.Parse(styleTypeIds[aa]) == 3)
                                            {
                                                // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                                StartCoroutine(SetEasyTexture("CommonCallTexture/rod_blank.png", tx));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Only refreshes unitIds in the order of that deck's details. It writes into the
                // array allocated by an earlier call with noDeckSet 0.
                int count = 0;
                foreach (DeckList deckList in UserStatusViewManager.UserStatusLocalData.deck_list)
                {
                    if (deckList.deck_id == deckId)
                    {
                        foreach (DeckDetail deckDetail in deckList.deck_detail)
                        {
                            unitIds[count] = deckDetail.unit_info[0].unit_id;
                            count++;
                        }
                    }
                }
            }

            // isListMove true leaves the unit list untouched.
            if (!isListMove)
            {
                // リスト表示
                for (int uu = 0; uu < _unitScrollView.GetChild(0).childCount; uu++)
                {
                    // Every cell in both rows goes back to white before redrawing, which drops
                    // greying left from the previous page.
                    _unitScrollView.GetChild(0).GetChild(uu).GetComponent<UITexture>().color = Color.white;
                }

                for (int uu = 0; uu < _unitScrollView.GetChild(1).childCount; uu++)
                {
                    _unitScrollView.GetChild(1).GetChild(uu).GetComponent<UITexture>().color = Color.white;
                }

                if (_unitScrollView != null)
                {
                    int cnt = 1;
                    int i;
                    int j;

                    // Each row 0 cell is cleared: texture removed, grow quest marker hidden, all
                    // rarity stars hidden and the cell deactivated. Only cells that get a unit
                    // below are reactivated.
                    for (i = 0; i < _unitScrollView.GetChild(0).childCount; i++)
                    {
                        _unitScrollView.GetChild(0).GetChild(i).GetComponent<UITexture>().mainTexture = null;
                        _unitScrollView.GetChild(0).GetChild(i).GetChild(4).gameObject.SetActive(false);
                        for (j = 0; j < _unitScrollView.GetChild(0).GetChild(i).GetChild(2).childCount; j++)
                        {
                            _unitScrollView.GetChild(0).GetChild(i).GetChild(2).GetChild(j).gameObject.SetActive(false);
                        }

                        _unitScrollView.GetChild(0).GetChild(i).gameObject.SetActive(false);
                    }

                    // Same reset for row 1.
                    for (i = 0; i < _unitScrollView.GetChild(1).transform.childCount; i++)
                    {
                        _unitScrollView.GetChild(1).GetChild(i).GetComponent<UITexture>().mainTexture = null;
                        _unitScrollView.GetChild(1).GetChild(i).GetChild(4).gameObject.SetActive(false);
                        for (j = 0; j < _unitScrollView.GetChild(1).transform.GetChild(i).GetChild(2).childCount; j++)
                        {
                            _unitScrollView.GetChild(1).GetChild(i).GetChild(2).GetChild(j).gameObject.SetActive(false);
                        }

                        _unitScrollView.GetChild(1).GetChild(i).gameObject.SetActive(false);
                    }

                    // element ends up as the one-based position of the last unit drawn in row 0,
                    // so row 1 continues numbering from there.
                    int element = 0;
                    int spaceHolder = 0;
                    List<UnitList> unitList = UserStatusViewManager.UserStatusLocalData.unit_list;
                    // On page 0 the left arrow is hidden. The right arrow shows only when the list
                    // exceeds one page: 10 units hide it and 11 show it.
                    if (pageNo == 0)
                    {
                        if (_arrowLeft != null)
                        {
                            _arrowLeft.SetActive(false);
                        }

                        if (_maxPageNum >= unitList.Count)
                        {
                            // 最大個数以下の場合はボタンを非表示にする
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
                        // Other pages compute the page count as ceil(count / _maxPageNum). For
                        // example, 23 units give 2.3, so 3 pages.
                        float up = float.Parse(unitList.Count.ToString());
                        float down = float.Parse(_maxPageNum.ToString());
                        float dump = up / down;

                        _maxSlide = Mathf.CeilToInt(dump);
                        // A page at or past the page count returns here, after the cells were
                        // already cleared and deactivated. With 23 units, page 3 leaves an empty
                        // list.
                        if (_maxSlide <= pageNo)
                        {
                            return;
                        }

                        // On the last page only the left arrow is shown. On earlier pages both
                        // arrows are shown.
                        if (_maxSlide == (pageNo + 1))
                        {
                            _arrowLeft.SetActive(true);
                            _arrowRight.SetActive(false);
                        }
                        else if (_maxSlide > (pageNo + 1))
                        {
                            _arrowLeft.SetActive(true);
                            _arrowRight.SetActive(true);
                        }
                    }

                    // cnt is the one-based unit position. For example, page 1 with j = 0 gives cnt
                    // 11, which reads unitList[10].
                    int pX = (_maxPageNum * pageNo);
                    for (j = 0; j < _unitScrollView.GetChild(0).childCount; j++)
                    {
                        cnt = (pX + 1) + j;
                        _unitScrollView.GetChild(0).GetChild(j).gameObject.SetActive(true);

                        UITexture tx = _unitScrollView.GetChild(0).GetChild(j).GetComponent<UITexture>();
                        int unitLoadBigCount = 371;

                        // Positions past the end of the list leave the cell hidden and without
                        // texture.
                        if (unitList.Count < cnt)
                        {
                            tx.mainTexture = null;
                            tx.gameObject.SetActive(false);
                        }
                        else
                        {
                            // The cell is named after the unit id so that tap and long press
                            // handlers can identify the unit.
                            _unitScrollView.GetChild(0).GetChild(j).name = unitList[cnt - 1].unit_id;

                            _contentDownloadEngine.TexureLoadSet(
                                                               unitList[cnt - 1].image_id,
                                                               unitLoadBigCount,
                                                               _contents,
                                                               tx.gameObject,
                                                               string.Empty);

                            // レアリティ貼り付け
                            int rareNum = int.Parse(unitList[cnt - 1].unit_rarity);
                            // Lights the first rareNum star children, so rarity "4" shows stars 0
                            // to 3. A rarity above the number of star children would fail in
                            // GetChild.
                            for (spaceHolder = 0; spaceHolder < rareNum; spaceHolder++)
                            {
                                tx.transform.GetChild(2).GetChild(spaceHolder).gameObject.SetActive(true);
                            }

                            string spriteName = "Elements_" + unitList[cnt - 1].unit_style_type_id
                                               + "_" + unitList[cnt - 1].attribute_id;
                            // Same "Elements_<style>_<attribute>" naming as the slots.
                            tx.transform.GetChild(1).GetComponent<UISprite>().spriteName = spriteName;
                            // A unit with grow_quest_flag "1" shows the marker and is drawn grey.
                            // IsUnitIdUsed also refuses such units, so they cannot be placed.
                            if (unitList[cnt - 1].grow_quest_flag == "1")
                            {
                                if (tx.transform != null)
                                {
                                    tx.transform.GetChild(4).gameObject.SetActive(true);
                                    tx.GetComponent<UITexture>().color = Color.gray;
                                }
                            }

                            // After a sort, this can swap the rarity stars for a label with the
                            // sorted value.
                            SortAfterParamSetter(
                                                unitList[cnt - 1],
                                                tx.transform.GetChild(2).gameObject,
                                                tx.transform.GetChild(5).gameObject
                            );
                            // element is only advanced for positions that hold a unit, so after
                            // row 0 it is the last filled position.
                            element = cnt;
                        }
                    }

                    // Row 1 is filled only when the whole list has more than five units. Otherwise
                    // it stays hidden from the reset above.
                    if (unitList.Count > 5)
                    {
                        for (j = 0; j < _unitScrollView.GetChild(1).childCount; j++)
                        {
                            element++;
                            _unitScrollView.GetChild(1).GetChild(j).gameObject.SetActive(true);
                            UITexture tx = _unitScrollView.GetChild(1).GetChild(j).GetComponent<UITexture>();

                            // element was incremented before this check, so it is the one-based
                            // position of this cell. Positions past the end hide the cell.
                            if (unitList.Count < element)
                            {
                                tx.mainTexture = null;
                                tx.gameObject.SetActive(false);
                            }
                            else
                            {
                                // Row 1 cells get the same naming, image, stars, element sprite,
                                // grow quest marker and sort label handling as row 0.
                                _unitScrollView.GetChild(1).GetChild(j).name = unitList[element - 1].unit_id;

                                int unitLoadBigCount = 371;
                                _contentDownloadEngine.TexureLoadSet(
                                                                     unitList[element - 1].image_id,
                                                                     unitLoadBigCount,
                                                                    _contents,
                                                                    tx.gameObject,
                                                                    string.Empty);

                                // レアリティ貼り付け
                                int rareNum = int.Parse(unitList[element - 1].unit_rarity);
                                for (spaceHolder = 0; spaceHolder < rareNum; spaceHolder++)
                                {
                                    tx.transform.GetChild(2).GetChild(spaceHolder).gameObject.SetActive(true);
                                }

                                string spriteName = "Elements_" + unitList[element - 1].unit_style_type_id
                                                   + "_" + unitList[element - 1].attribute_id;
                                tx.transform.GetChild(1).GetComponent<UISprite>().spriteName = spriteName;
                                if (unitList[element - 1].grow_quest_flag == "1")
                                {
                                    if (tx.transform != null)
                                    {
                                        tx.transform.GetChild(4).gameObject.SetActive(true);
                                        tx.GetComponent<UITexture>().color = Color.gray;
                                    }
                                }

                                SortAfterParamSetter(
                                                    unitList[element - 1],
                                                    tx.transform.GetChild(2).gameObject,
                                                    tx.transform.GetChild(5).gameObject
                                );
                            }
                        }
                    }

                    // 移動(すでにセットされてたら新規の部隊セットではないので)
                    for (j = 0; j < deckObj.childCount; j++)
                    {
                        // Greys each list cell whose name equals a slot name, marking units
                        // already in the deck on the current page.
                        DeckSetOption(deckObj.GetChild(j).name, false);
                    }

                    // Both rows' UIGrid components are enabled only after their cells have been
                    // activated and filled.
                    _unitScrollView.GetChild(0).GetComponent<UIGrid>().enabled = true;
                    _unitScrollView.GetChild(1).GetComponent<UIGrid>().enabled = true;
                }
                else
                {
                    // Reached only when _unitScrollView is missing, after the loops above already
                    // used it.
                    UnityEngine.Debug.Log("コンポーネントが外れている。");
                }
            }
        }

        /// <summary>
        /// DeckModel変更時の初期化
        /// </summary>
        /// <param name="deckId">Deck identifier.</param>
        /// <param name="unitList">Unit list.</param>
        /// <param name="deckList">Deck list.</param>
        /// <param name="isDeckSet">If set to <c>true</c> is deck set.</param>
        /// <param name="pageNo">Page no.</param>
        private void Init(string deckId, List<UnitList> unitList, List<DeckList> deckList, bool isDeckSet, int pageNo = 0)
        {
            // Redraws only the slots after a single change, without touching the unit list. With
            // isDeckSet false it blanks the slot stored in _chacheOutAlreadyDeckDetailId. With
            // true it draws _chachDeckDetail into the first free slot and then sets the element
            // icons of all three slots.
            if (_waitMainCharactorUsm != null)
            {
                _waitMainCharactorUsm.GetComponent<MeshRenderer>().enabled = false;
            }

            // The only use of pageNo here is keeping _pagerNum in step with the page the caller
            // passed.
            _pagerNum = pageNo;
            List<Contents> _contents = UserStatusViewManager.UserStatusLocalData.contents_list;

            // deckList is searched for the matching deck, and cost and heading are redrawn exactly
            // as in the public Init.
            _deckId = deckId;

            //　部隊変更
            foreach (DeckList d_list in deckList)
            {
                if (deckId == d_list.deck_id)
                {
                    int count = 0;
                    // 該当のデッキIDを探索.
                    // デッキ番号.
                    if (_deckNo != null)
                    {
                        _deckNo.text = "Party" + deckId;
                    }
                    else
                    {
                        Debug.LogError("コンポーネントが外れていますよー");
                    }

                    // デッキコスト.
                    if (_costLabel != null)
                    {
                        // int.Parse throws on cost strings that are not integers.
                        int maxCost = int.Parse(d_list.max_cost);
                        int sumCost = int.Parse(d_list.sum_cost);

                        if (maxCost < sumCost)
                        {
                            _costLabel.color = Color.red;
                        }
                        else
                        {
                            _costLabel.color = Color.white;
                        }

                        _costLabel.text = "Cost" + d_list.sum_cost + "/" + d_list.max_cost;
                    }
                    else
                    {
                        Debug.LogError("コンポーネントが外れていますよ");
                    }

                    // Removal path, called from GetUnitOut after the unit's detail has already
                    // left deck_list.
                    if (isDeckSet == false)
                    {
                        // 部隊から解除
                        if (deckObj != null)
                        {
                            // The removed slot index is copied into tElement and its unitIds entry
                            // is blanked.
                            tElement = _chacheOutAlreadyDeckDetailId;
                            unitIds[tElement] = string.Empty;
                            for (int i = 0; i < deckObj.childCount; i++)
                            {
                                if (i <= 2)
                                {
                                    // For every slot whose unitIds entry still names a known unit,
                                    // the entry is reset to the slot's name, keeping unitIds in
                                    // step with what the slots show.
                                    if (IsUnitIdExists(unitIds[i]) == true)
                                    {
                                        unitIds[i] = deckObj.GetChild(i).name;
                                    }

                                    // Only the removed slot is cleared visually. The other slots
                                    // keep their positions, even though deck_detail has shifted
                                    // down by one.
                                    if (tElement == i)
                                    {
                                        string removeStr = deckObj.GetChild(i).name;
                                        // Emptying the name makes Update, IsUnitIdUsed and
                                        // DeckSet's free slot search treat this slot as free.
                                        deckObj.GetChild(i).name = string.Empty;

                                        deckObj.GetChild(i).GetChild(1).GetComponent<UILabel>().text = string.Empty;
                                        deckObj.GetChild(i).GetChild(2).gameObject.SetActive(false);

                                        UITexture texture = deckObj.GetChild(i).GetComponent<UITexture>();
                                        StartCoroutine(SetEasyTexture("CommonCallTexture/deck_blank.png", texture));
                                        deckObj.GetChild(i).GetChild(0).GetComponent<UITexture>().mainTexture = null;
                                    }
                                }
                            }
                        }
                    }
                    else if (isDeckSet == true)
                    {
                        // 部隊にセット
                        foreach (DeckDetail deckDetail in d_list.deck_detail)
                        {
                            // Refills unitIds in deck_detail order, which after DeckSet includes
                            // the newly inserted detail.
                            unitIds[count] = deckDetail.unit_info[0].unit_id;
                            count++;
                        }

                        // セットする隙間を探す
                        int emptySpace = -1;
                        // The target is the first of slots 0 to 2 whose name is not a known unit
                        // id. If all three hold units, emptySpace stays -1 and nothing new is
                        // drawn.
                        for (int i = 0; i < deckObj.childCount; i++)
                        {
                            if (i <= 2)
                            {
                                if (IsUnitIdExists(deckObj.GetChild(i).name) == false)
                                {
                                    //空きマスもしくは一致するUnitIdが見つかるまでループ
                                    emptySpace = i;
                                    break;
                                }
                            }
                        }

                        if (emptySpace != -1)
                        {
                            // The element sprite is hidden while the new unit loads. The loop at
                            // the end of this branch shows it again.
                            deckObj.GetChild(emptySpace).GetChild(2).gameObject.SetActive(false);
                            // The slot takes the new unit's id as its name, so it now counts as
                            // occupied.
                            deckObj.GetChild(emptySpace).name = _chachDeckDetail.unit_info[0].unit_id;
                            int unitLoadBigCount = 372;
                            // Draws the added unit with the same texture call and "_deck.png"
                            // naming as the public Init.
                            _contentDownloadEngine.TexureLoadSet(
                                                                 _chachDeckDetail.unit_info[0].unit_id,
                                                                 unitLoadBigCount,
                                                                 _contents,
                                                                 deckObj.GetChild(emptySpace).gameObject,
                                                                 _chachDeckDetail.unit_info[0].image_id + "_deck.png");

                            if (deckObj.GetChild(emptySpace).GetChild(1).name == "Label")
                            {
                                deckObj.GetChild(emptySpace).GetChild(1).GetComponent<UILabel>().text = "Lv." + _chachDeckDetail.unit_info[0].unit_lv;
                            }

                            // weapon存処理.
                            if (deckObj.GetChild(emptySpace).GetChild(0).name == "Weapon")
                            {
                                UITexture tx = deckObj.GetChild(emptySpace).GetChild(0).GetComponent<UITexture>();
                                // The null check reads the deck detail at the slot's index, while
                                // the weapon that gets drawn comes from _chachDeckDetail.
                                if (d_list.deck_detail[emptySpace].weapon_info != null)
                                {
                                    // Same placeholder choice as the public Init: "0" means no
                                    // weapon, and style 1, 2 or 3 picks the sword, arrow or rod
                                    // image.
                                    if (_chachDeckDetail.weapon_info[0].weapon_id != "0")
                                    {
                                        int weaponLoadBigCount = 361;
                                        _contentDownloadEngine.TexureLoadSet(
                                            _chachDeckDetail.weapon_info[0].weapon_id,
                                            weaponLoadBigCount,
                                            _contents,
                                            tx.gameObject,
                                            "S");
                                    }
                                    else if (int.Parse(_chachDeckDetail.unit_info[0].style_type_id) == 1)
                                    {
                                        // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                        StartCoroutine(SetEasyTexture("CommonCallTexture/sword_blank.png", tx));
                                    }
                                    else if (int.Parse(_chachDeckDetail.unit_info[0].style_type_id) == 2)
                                    {
                                        // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                        StartCoroutine(SetEasyTexture("CommonCallTexture/arrow_blank.png", tx));
                                    }
                                    else if (int.Parse(_chachDeckDetail.unit_info[0].style_type_id) == 3)
                                    {
                                        // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                        StartCoroutine(SetEasyTexture("CommonCallTexture/rod_blank.png", tx));
                                    }
                                }
                            }
                        }

                        // 属性アイコン貼り付け
                        for (int i = 0; i < deckObj.childCount; i++)
                        {
                            // Unlike the removal path, this activates the element sprite of every
                            // slot. For a slot without a known unit, GetUnitInfoByUnitId returns a
                            // newly constructed UnitList, and its fields form the sprite name.
                            if (i <= 2)
                            {
                                UnitList u_info = GetUnitInfoByUnitId(deckObj.GetChild(i).name);
                                string spriteName = "Elements_" + u_info.unit_style_type_id + "_" + u_info.attribute_id;
                                deckObj.GetChild(i).GetChild(2).gameObject.SetActive(true);
                                deckObj.GetChild(i).GetChild(2).gameObject.GetComponent<UISprite>().spriteName = spriteName;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Init the specified deckId and deckList.
        /// </summary>
        /// <param name="deckId">Deck identifier.</param>
        /// <param name="deckList">Deck list.</param>
        private void Init(string deckId, List<DeckList> deckList)
        {
            // Used by DeckSet. It repeats the add path of the previous overload for the deck with
            // deckId, but leaves _pagerNum unchanged.
            if (_waitMainCharactorUsm != null)
            {
                _waitMainCharactorUsm.GetComponent<MeshRenderer>().enabled = false;
            }

            // Content list for the texture calls below.
            List<Contents> _contents = UserStatusViewManager.UserStatusLocalData.contents_list;
            _deckId = deckId;

            foreach (DeckList d_list in deckList)
            {
                // All drawing happens only for the deck whose deck_id matches.
                if (deckId == d_list.deck_id)
                {
                    int count = 0;

                    // 該当のデッキIDを探索.
                    // デッキ番号.
                    if (_deckNo != null)
                    {
                        _deckNo.text = "Party" + deckId;
                    }
                    else
                    {
                        Debug.LogError("コンポーネントが外れていますよー");
                    }

                    // デッキコスト.
                    if (_costLabel != null)
                    {
                        // int.Parse throws on cost strings that are not integers. The sum shown
                        // was just recomputed by CostRecalculation.
                        int maxCost = int.Parse(d_list.max_cost);
                        int sumCost = int.Parse(d_list.sum_cost);

                        if (maxCost < sumCost)
                        {
                            _costLabel.color = Color.red;
                        }
                        else
                        {
                            _costLabel.color = Color.white;
                        }

                        _costLabel.text = "Cost" + d_list.sum_cost + "/" + d_list.max_cost;
                    }
                    else
                    {
                        Debug.LogError("コンポーネントが外れていますよ");
                    }

                    // 部隊にセット
                    foreach (DeckDetail deckDetail in d_list.deck_detail)
                    {
                        // unitIds is rebuilt from deck_detail order. It writes into the array the
                        // public Init allocated.
                        unitIds[count] = deckDetail.unit_info[0].unit_id;
                        count++;
                    }

                    // セットする隙間を探す
                    int emptySpace = -1;
                    // Finds the first slot among 0 to 2 whose name is not a known unit id. It
                    // stays -1 when all three are filled.
                    for (int i = 0; i < deckObj.childCount; i++)
                    {
                        if (i <= 2)
                        {
                            //空きマスもしくは一致するUnitIdが見つかるまでループ
                            if (IsUnitIdExists(deckObj.GetChild(i).name) == false)
                            {
                                emptySpace = i;
                                break;
                            }
                        }
                    }

                    if (emptySpace != -1)
                    {
                        deckObj.GetChild(emptySpace).GetChild(2).gameObject.SetActive(false);
                        // Naming the slot after the unit marks it occupied for later taps and for
                        // IsUnitIdUsed.
                        deckObj.GetChild(emptySpace).name = _chachDeckDetail.unit_info[0].unit_id;
                        int unitLoadBigCount = 372;
                        _contentDownloadEngine.TexureLoadSet(
                                                             _chachDeckDetail.unit_info[0].unit_id,
                                                             unitLoadBigCount,
                                                             _contents,
                                                             deckObj.GetChild(emptySpace).gameObject,
                                                             _chachDeckDetail.unit_info[0].image_id + "_deck.png");

                        if (deckObj.GetChild(emptySpace).GetChild(1).name == "Label")
                        {
                            deckObj.GetChild(emptySpace).GetChild(1).GetComponent<UILabel>().text = "Lv." + _chachDeckDetail.unit_info[0].unit_lv;
                        }

                        // weapon存処理.
                        if (deckObj.GetChild(emptySpace).GetChild(0).name == "Weapon")
                        {
                            UITexture tx = deckObj.GetChild(emptySpace).GetChild(0).GetComponent<UITexture>();
                            // As in the other overload, the null check reads deck_detail at the
                            // slot index, while the weapon drawn comes from _chachDeckDetail.
                            if (d_list.deck_detail[emptySpace].weapon_info != null)
                            {
                                // "0" means no weapon is equipped, so a placeholder chosen by
                                // style type is shown instead.
                                if (_chachDeckDetail.weapon_info[0].weapon_id != "0")
                                {
                                    int weaponLoadBigCount = 361;
                                    _contentDownloadEngine.TexureLoadSet(
                                        _chachDeckDetail.weapon_info[0].weapon_id,
                                        weaponLoadBigCount,
                                        _contents,
                                        tx.gameObject,
                                        "S");
                                }
                                else
                                {
                                    // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                    if (int.Parse(_chachDeckDetail.unit_info[0].style_type_id) == 1)
                                    {
                                        // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                        StartCoroutine(SetEasyTexture("CommonCallTexture/sword_blank.png", tx));
                                    }
                                    else if (int.Parse(_chachDeckDetail.unit_info[0].style_type_id) == 2)
                                    {
                                        // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                        StartCoroutine(SetEasyTexture("CommonCallTexture/arrow_blank.png", tx));
                                    }
                                    else if (int.Parse(_chachDeckDetail.unit_info[0].style_type_id) == 3)
                                    {
                                        // 武器IDが無い（=武器が装備されていない）場合は、初期武器アイコンを表示する
                                        StartCoroutine(SetEasyTexture("CommonCallTexture/rod_blank.png", tx));
                                    }
                                }
                            }
                        }
                    }

                    // 属性アイコン貼り付け
                    for (int i = 0; i < deckObj.childCount; i++)
                    {
                        if (i <= 2)
                        {
                            // Sets the element icon of all three slots. A blank slot gets a sprite
                            // name built from a newly constructed UnitList.
                            UnitList u_info = GetUnitInfoByUnitId(deckObj.GetChild(i).name);
                            string spriteName = "Elements_" + u_info.unit_style_type_id + "_" + u_info.attribute_id;
                            deckObj.GetChild(i).GetChild(2).gameObject.SetActive(true);
                            deckObj.GetChild(i).GetChild(2).gameObject.GetComponent<UISprite>().spriteName = spriteName;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the unit info by unit identifier.
        /// </summary>
        /// <returns>The unit info by unit identifier.</returns>
        /// <param name="unitId">Unit identifier.</param>
        private UnitList GetUnitInfoByUnitId(string unitId)
        {
            // Linear search of unit_list that returns the first match. When nothing matches, the
            // caller gets the fresh UnitList made here, never null.
            UnitList u_Info = new UnitList();
            foreach (UnitList u_list in UserStatusViewManager.UserStatusLocalData.unit_list)
            {
                if (u_list.unit_id == unitId)
                {
                    u_Info = u_list;
                    break;
                }
            }

            return u_Info;
        }

        /// <summary>
        /// ユニットソート.
        /// </summary>
        public void UnitSortOrder()
        {
            // Applies the chosen sort to unit_list and redraws page 0 of the list. Until the sort
            // button has been selected, unit and weapon sorting both default to rarity,
            // descending. After that only the unit settings are taken from UserStatusSortManager's
            // stored selections.
            CriSoundManager.sePlayCue(9105);
            if (ButtonManager.SortChangesButton._isSortButtonSelected == false)
            {
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortState = ParameterUnitSortType.RARITY;
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortOrder = ParameterSortOrder.DESCENDING;
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponState = ParameterWeaponSortType.RARITY;
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponSortOrder = ParameterSortOrder.DESCENDING;
            }
            else
            {
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortState = (ParameterUnitSortType)UserStatusSortManager._unitSortSelected;
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortOrder = (ParameterSortOrder)UserStatusSortManager._unitAscDescSelected;
            }

            if (_userStatusButtonManager != null)
            {
                // Calls LayerHandler(false) on the button manager before the list is re-sorted.
                _userStatusButtonManager.LayerHandler(false);
            }
            else
            {
                Debug.LogError(" コンポーネントが外れています。");
            }

            // The sort runs on unit_list itself, and the list paging indexes that same list.
            SingletonMonoBehaviourFast<UserStatusSortManager>.Instance.SortUnitList();
            // From now on SortAfterParamSetter shows the sorted value on each cell instead of the
            // stars.
            UserStatusSortManager.isSortUnit = true;

            // ビュー更新
            Init(_deckId, 0, 1, false);
            // The sort panel is hidden after the redraw. A missing panel is only logged.
            if (_sortOrderView != null)
            {
                _sortOrderView.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogError(" コンポーネントが外れています。");
            }
        }

        #region "戻る"

        /// <summary>
        /// 戻る.
        /// </summary>
        public void PartyChangeBackButton()
        {
            // Leaves the screen. It replaces deck_list with the entries stored under the keys
            // chacheDeckList_1 to chacheDeckList_4, so the in-memory edits made here give way to
            // whatever those four entries hold.
            if (_userStatusView != null && _userStatusViewDeck != null)
            {
                CriSoundManager.sePlayCue(9104);
                List<DeckList> reStoreDeckList = new List<DeckList>();
                reStoreDeckList.Add(CommonPlayerPrefs.CommonLoad<DeckList>("chacheDeckList_" + 1));
                reStoreDeckList.Add(CommonPlayerPrefs.CommonLoad<DeckList>("chacheDeckList_" + 2));
                reStoreDeckList.Add(CommonPlayerPrefs.CommonLoad<DeckList>("chacheDeckList_" + 3));
                reStoreDeckList.Add(CommonPlayerPrefs.CommonLoad<DeckList>("chacheDeckList_" + 4));
                // The restored list always has exactly four entries, one per key.
                UserStatusViewManager.UserStatusLocalData.deck_list = reStoreDeckList;
                // Deactivating this object also stops Update, so the slot reset below does not
                // trigger blank image loads until the screen is shown again.
                gameObject.SetActive(false);
                _userStatusView.SetActive(true);

                // The saved main character style string is parsed as an int and passed to
                // UserStatusView.Init.
                int mainCharacterStyle = int.Parse(CommonPlayerPrefs.CommonGetString("mainCharacterStyle"));
                _userStatusView.GetComponent<UserStatusView>().Init(UserStatusViewManager.UserStatusLocalData, mainCharacterStyle, false, false);
                for (int i = 0; i < deckObj.childCount; i++)
                {
                    if (i <= 2)
                    {
                        // Slots are renamed to their index, "0" to "2". IsUnitIdExists treats
                        // these as empty unless some unit id is equal to one of those strings.
                        deckObj.GetChild(i).name = i.ToString();
                        deckObj.GetChild(i).GetChild(1).GetComponent<UILabel>().text = string.Empty;
                        UITexture texture = deckObj.GetChild(i).GetComponent<UITexture>();
                        texture.mainTexture = null;
                    }
                }
            }
            else
            {
                Debug.LogError(" コンポーネントが外れてまっせ ");
            }
        }

        #endregion

        /// <summary>
        /// Gets the deck unit infos.
        /// </summary>
        /// <returns>The deck unit infos.</returns>
        public string[] GetDeckUnitInfos()
        {
            // Returns a three-entry array holding each slot's name when it is a known unit id, and
            // null otherwise. It walks every child of deckObj, not just the first three.
            string[] u_ids = new string[3];
            for (int i = 0; i < deckObj.childCount; i++)
            {
                if (IsUnitIdExists(deckObj.GetChild(i).name) == true)
                {
                    u_ids[i] = deckObj.GetChild(i).name;
                }
            }

            return u_ids;
        }

        #region "ページャーイベントリスナー"

        /// <summary>
        /// Arrow left button.
        /// </summary>
        public void ArrowLeftButton()
        {
            // Page 0 is the lower bound. Each step back redraws the list with noDeckSet 1, so the
            // slots stay as they are.
            if (_pagerNum > 0)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum--;
                Init(_deckId, _pagerNum, 1, false);
            }
        }

        /// <summary>
        /// Arrow right button.
        /// </summary>
        public void ArrowRightButton()
        {
            // Moves forward one page. Init hides this arrow on the last page and returns early for
            // any page at or past _maxSlide.
            if (_pagerNum <= _maxSlide)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum++;
                Init(_deckId, _pagerNum, 1, false);
            }
        }

        #endregion

        // イベントリスナー//

        /// <summary>
        /// デッキからの退避
        /// </summary>
        /// <param name="gesture">Gesture.</param>
        private void OnOutUnitTap(TapGesture gesture)
        {
            // A tap shorter than half a second on a slot starts removal. The sound plays before
            // the check, so tapping a blank slot still plays it.
            if (gesture.StartSelection && gesture.ElapsedTime < 0.5f)
            {
                CriSoundManager.sePlayCue(9105);
                // A slot whose name is not a known unit id, such as a blank or index-named slot,
                // stops here.
                if (IsUnitIdExists(gesture.StartSelection.name) == false)
                {
                    return;
                }

                // Records which slot holds the tapped unit. If no slot matches, the index from the
                // previous removal stays in place.
                for (int i = 0; i < deckObj.childCount; i++)
                {
                    if (i <= 2)
                    {
                        //デッキから選択された
                        if (deckObj.GetChild(i).name == gesture.Selection.name)
                        {
                            _chacheOutAlreadyDeckDetailId = i;
                            break;
                        }
                    }
                }

                // Removal is keyed by the unit id taken from the gesture's Selection name.
                GetUnitOut(_deckId, gesture.Selection.name);
            }
        }

        /// <summary>
        /// ユニットリストからのセット
        /// </summary>
        /// <param name="gesture">Gesture.</param>
        private void OnUnitListTap(TapGesture gesture)
        {
            // A short tap on a list cell adds that unit to the deck, if the unit is known and free
            // to place.
            if (gesture.StartSelection && gesture.ElapsedTime < 0.5f)
            {
                if (IsUnitIdExists(gesture.StartSelection.name) == false)
                {
                    return;
                }

                // IsUnitIdUsed returns true only for a unit that is neither in a slot nor flagged
                // for a grow quest. Otherwise the tap is ignored without sound.
                if (IsUnitIdUsed(gesture.Selection.name) == false)
                {
                    return;
                }

                CriSoundManager.sePlayCue(9105);

                //デッキセットの処理
                if (DeckSettedCount(_deckId) > 2 && CharacterDetailBackButton._isPartyChangeBack == false)
                {
                    // With three or more details already in the deck, a one-choice popup asks the
                    // player to remove a unit first. It is skipped while
                    // CharacterDetailBackButton._isPartyChangeBack is true.
                    GameObject thisObj = this.gameObject;
                    SingletonMonoBehaviourFast<UserStatusButtonManager>.Instance.LayerHandler(true);
                    NguiPopupHelper nguiPopup = new NguiPopupHelper();
                    // Passes this object and the method name DeckOverOkConfirm to the popup
                    // helper.
                    nguiPopup.CommonPopUpHelper("デッキ", "デッキから外して再セットしてください", thisObj, thisObj, "DeckOverOkConfirm", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    return;
                }
                else
                {
                    // デッキからないので、そのままセット
                    DeckSet(_deckId, gesture.StartSelection.name);
                }
            }
        }

        /// <summary>
        /// ユニットリストからキャラデットのウィンドウを出す
        /// </summary>
        /// <param name="gesture">Gesture.</param>
        private void OnUserListLongPress(LongPressGesture gesture)
        {
            // A press held longer than half a second on a known list unit opens that unit's
            // character detail.
            if (gesture.Selection && gesture.ElapsedTime > 0.5f)
            {
                if (IsUnitIdExists(gesture.Selection.name) == false)
                {
                    return;
                }

                // All four panels must be assigned. Otherwise only an error is logged, but
                // _isLongPress is still set.
                if (_commonHeader != null && _partyChanage != null && _footerCommonMenu != null && _charactarDetail != null)
                {
                    CriSoundManager.sePlayCue(9105);
                    // Stores the name of this screen's panel in UserStatusViewManager before the
                    // panel is hidden.
                    UserStatusViewManager._showRegistGameObject = _partyChanage.name;
                    _commonHeader.gameObject.SetActive(false);
                    _partyChanage.gameObject.SetActive(false);
                    _footerCommonMenu.gameObject.SetActive(false);
                    _charactarDetail.gameObject.SetActive(true);
                    // The detail screen is initialised with the pressed unit's id, taken from the
                    // cell name.
                    _charactarDetail.GetComponent<CharacterDetail>().Init(gesture.Selection.name, CharacterDetailType.CALL_FROM_USER_STATUS_SCENE);
                }
                else
                {
                    Debug.LogError("コンポーネントが紐付いてないぜ！！");
                }

                _isLongPress = true;
            }
        }

        /// <summary>
        /// スワイプ.
        /// </summary>
        /// <param name="gesture">Gesture object.</param>
        private void OnUnitListSwipe(SwipeGesture gesture)
        {
            // A left swipe pages forward and a right swipe pages back. Both redraw the list only.
            if (gesture.Selection)
            {
                if (gesture.Direction == FingerGestures.SwipeDirection.Left)
                {
                    // Once _maxSlide is known, the last page blocks a further forward swipe. For
                    // example, with 3 pages, page 2 stops here.
                    if ((_pagerNum + 1) == _maxSlide)
                    {
                        return;
                    }
                    else
                    {
                        // A unit count that fits within one page blocks forward swipes. With page
                        // 0 never calculating _maxSlide, the other checks alone would let it page
                        // forward.
                        if (_maxPageNum >= UserStatusViewManager.UserStatusLocalData.unit_list.Count)
                        {
                            return;
                        }

                        // For example, with 25 units on page 0, _maxSlide may still be 0, so the
                        // _pagerNum == 0 case allows the move. Init for page 1 then computes
                        // _maxSlide as 3.
                        if ((_pagerNum + 1) <= _maxSlide || _pagerNum == 0)
                        {
                            CriSoundManager.sePlayCue(9107);
                            _pagerNum++;
                            Init(_deckId, _pagerNum, 1, false);
                        }
                    }
                }
                else if (gesture.Direction == FingerGestures.SwipeDirection.Right)
                {
                    // Page 0 is the lower bound for backward swipes.
                    if (_pagerNum > 0)
                    {
                        CriSoundManager.sePlayCue(9107);
                        _pagerNum--;
                        Init(_deckId, _pagerNum, 1, false);
                    }
                }
            }
        }

        // イベントリスナー処理.
        /// <summary>
        /// Decks the over ok confirm.
        /// </summary>
        private void DeckOverOkConfirm()
        {
            // Closes the deck full popup through a new helper instance and releases the layer that
            // OnUnitListTap raised.
            NguiPopupHelper nguiPopup = new NguiPopupHelper();
            nguiPopup.CommonPopUpDestroy();
            SingletonMonoBehaviourFast<UserStatusButtonManager>.Instance.LayerHandler(false);
        }

        /// <summary>
        /// Gets the unit out.
        /// </summary>
        /// <param name="deckId">Deck identifier.</param>
        /// <param name="targetUnitId">Target unit id.</param>
        private void GetUnitOut(string deckId, string targetUnitId)
        {
            // The list is the same instance held by UserStatusLocalData, so the removal below
            // changes the cached deck data directly.
            List<DeckList> d_List = UserStatusViewManager.UserStatusLocalData.deck_list;
            // 指定したUnitを抜いてコスト再計算してから取り直す
            for (int i = 0; i < d_List.Count; i++)
            {
                if (d_List[i].deck_id == deckId)
                {
                    for (int j = 0; j < d_List[i].deck_detail.Count; j++)
                    {
                        // Only the first detail whose first unit_info has the tapped id is removed
                        // from the matching deck. Later details shift down by one.
                        if (targetUnitId == d_List[i].deck_detail[j].unit_info[0].unit_id)
                        {
                            d_List[i].deck_detail.Remove(d_List[i].deck_detail[j]);
                            break;
                        }
                    }
                }
            }

            d_List.ToArray();

            // 代入.
            UserStatusViewManager.UserStatusLocalData.deck_list = d_List;

            // コスト計算.

            CostRecalculation(deckId);

            // true turns the unit's list cell white again, because it is no longer in the deck.
            DeckSetOption(targetUnitId, true);

            // 再描画.
            Init(deckId, UserStatusViewManager.UserStatusLocalData.unit_list, UserStatusViewManager.UserStatusLocalData.deck_list, false, _pagerNum);
        }

        /// <summary>
        /// Decks the set.
        /// </summary>
        /// <param name="deckId">Deck identifier.</param>
        /// <param name="targetUnitId">Target unit id.</param>
        private void DeckSet(string deckId, string targetUnitId)
        {
            // ターゲットになっているユニットの情報.
            DeckDetail _detail = GetDeckDetailByUnitId(targetUnitId);
            // The detail is kept in _chachDeckDetail because the Init overload below draws the new
            // slot from it, not from deck_list.
            _chachDeckDetail = _detail;
            List<DeckList> d_List = UserStatusViewManager.UserStatusLocalData.deck_list;

            // If any child of deckObj lacks a known unit name, tElement is reset to 0. When all
            // children are filled it keeps its previous value.
            for (int i = 0; i < deckObj.childCount; i++)
            {
                //空きが見つかるか、対象のデッキが見つかるまでループ
                if (IsUnitIdExists(deckObj.GetChild(i).name) == false)
                {
                    tElement = 0;
                    break;
                }
            }

            for (int j = 0; j < d_List.Count; j++)
            {
                if (d_List[j].deck_id == deckId)
                {
                    // Inserts the new detail at tElement. List.Insert throws when the index is
                    // larger than the deck's detail count.
                    d_List[j].deck_detail.Insert(tElement, _detail);
                    break;
                }
            }

            d_List.ToArray();

            // 代入.
            UserStatusViewManager.UserStatusLocalData.deck_list = d_List;

            // コスト計算.
            CostRecalculation(deckId);

            // リストのステータスを変更.
            DeckSetOption(targetUnitId, false);

            // 再描画.
            Init(deckId, UserStatusViewManager.UserStatusLocalData.deck_list);
        }

        /// <summary>
        /// Costs the recalculation.
        /// </summary>
        /// <param name="deckId">Deck identifier.</param>
        private void CostRecalculation(string deckId)
        {
            // Recomputes sum_cost for the deck as the total of each detail's first unit_info cost.
            // For example, costs "12", "8" and "15" give "35". An empty deck gives "0".
            List<DeckList> d_List = UserStatusViewManager.UserStatusLocalData.deck_list;
            int sumCost = 0;
            for (int i = 0; i < d_List.Count; i++)
            {
                if (d_List[i].deck_id == deckId)
                {
                    for (int j = 0; j < d_List[i].deck_detail.Count; j++)
                    {
                        // A null first unit_info is logged and contributes nothing. A cost that is
                        // not an integer makes int.Parse throw.
                        if (d_List[i].deck_detail[j].unit_info[0] != null)
                        {
                            sumCost = sumCost + int.Parse(d_List[i].deck_detail[j].unit_info[0].cost);
                        }
                        else
                        {
                            Debug.LogError(" コストがロストしているか？ ");
                        }
                    }

                    d_List[i].sum_cost = sumCost.ToString();
                }
            }

            UserStatusViewManager.UserStatusLocalData.deck_list = d_List;
        }

        /// <summary>
        /// Decks the setted count.
        /// </summary>
        /// <returns>The setted count.</returns>
        /// <param name="deckId">Deck identifier.</param>
        private int DeckSettedCount(string deckId)
        {
            // Returns the detail count of the deck with that id. It returns 0 when no deck
            // matches, and the last match when several do.
            int count = 0;
            List<DeckList> d_List = UserStatusViewManager.UserStatusLocalData.deck_list;

            foreach (DeckList d_list in d_List)
            {
                if (d_list.deck_id == deckId)
                {
                    count = d_list.deck_detail.Count;
                }
            }

            return count;
        }

        /// <summary>
        /// Gets the deck detail by unit identifier.
        /// </summary>
        /// <returns>The deck detail by unit identifier.</returns>
        /// <param name="unitId">Unit identifier.</param>
        private DeckDetail GetDeckDetailByUnitId(string unitId)
        {
            // Builds a new DeckDetail for a unit in unit_list, with exactly one UnitInfo and one
            // WeaponInfo copied field by field. When no unit matches, the fields come from the
            // newly constructed UnitList.
            List<UnitList> unitList = UserStatusViewManager.UserStatusLocalData.unit_list;
            UnitList u_List = new UnitList();
            DeckDetail dDetail = new DeckDetail();
            UnitInfo uInfo = new UnitInfo();
            List<UnitInfo> UList = new List<UnitInfo>();
            WeaponInfo wInfo = new WeaponInfo();
            List<WeaponInfo> WList = new List<WeaponInfo>();

            foreach (UnitList uList in unitList)
            {
                if (uList.unit_id == unitId)
                {
                    u_List = uList;
                    break;
                }
            }

            if (u_List != null)
            {
                // ユニットの取得
                uInfo.unit_id = u_List.unit_id;
                uInfo.unit_name = u_List.unit_name;
                uInfo.awake_rank = u_List.unit_awake_rank;
                uInfo.unit_lv = u_List.unit_lv;
                uInfo.cost = u_List.cost;
                uInfo.rarity = u_List.unit_rarity;
                uInfo.attribute_id = u_List.attribute_id;
                uInfo.style_type_id = u_List.unit_style_type_id;
                uInfo.unit_hp = u_List.unit_hp;
                uInfo.unit_sp = u_List.unit_sp;
                uInfo.unit_atk = u_List.unit_atk;
                uInfo.unit_def = u_List.unit_def;
                uInfo.unit_agi = u_List.unit_agi;
                uInfo.leader_skill_name = u_List.leader_skill_name;
                uInfo.leader_skill_description = u_List.leader_skill_description;
                uInfo.active_skill_id = u_List.active_skill_id;
                uInfo.active_skill_name = u_List.active_skill_name;
                uInfo.active_skill_description = u_List.active_skill_description;
                uInfo.active_skill_lv = u_List.active_skill_lv;
                uInfo.active_sub_skill_id = u_List.active_sub_skill_id;
                uInfo.active_sub_skill_name = u_List.active_sub_skill_name;
                uInfo.active_sub_skill_description = u_List.active_sub_skill_description;
                uInfo.active_sub_skill_lv = u_List.active_sub_skill_lv;
                uInfo.active_sub_skill_open_flag = u_List.active_sub_skill_open_flag;
                uInfo.voice_actor = u_List.voice_actor;
                uInfo.unit_description = u_List.unit_description;
                uInfo.comment = u_List.comment;
                uInfo.image_id = u_List.image_id;
                UList.Add(uInfo);

                // 武器の取得
                wInfo.weapon_id = u_List.weapon_id;
                wInfo.weapon_name = u_List.weapon_name;
                wInfo.weapon_lv = u_List.weapon_lv;
                wInfo.weapon_hp = u_List.weapon_hp;
                wInfo.weapon_sp = u_List.weapon_sp;
                wInfo.weapon_atk = u_List.weapon_atk;
                wInfo.weapon_def = u_List.weapon_def;
                wInfo.weapon_agi = u_List.weapon_agi;
                wInfo.passive_skill_id = u_List.passive_skill_id;
                wInfo.passive_skill_name = u_List.passive_skill_name;
                wInfo.passive_skill_effect_type_id = u_List.passive_skill_effect_type_id;
                wInfo.passive_skill_effect_param = u_List.passive_skill_effect_param;
                wInfo.passive_skill_target_type_id = u_List.passive_skill_target_type_id;
                wInfo.passive_skill_target_range_id = u_List.passive_skill_target_range_id;
                WList.Add(wInfo);
            }

            // With the deck's current detail count n, deck_detail_id is "1" when n is 0 and n
            // otherwise. For example, counts 0, 1 and 2 give "1", "1" and "2".
            dDetail.deck_id = _deckId;
            if (DeckSettedCount(_deckId) == 0)
            {
                dDetail.deck_detail_id = "1";
            }
            else
            {
                dDetail.deck_detail_id = DeckSettedCount(_deckId).ToString();
            }

            // DeckSettedCountはまだ入っていない場合は０、すでに入っていて次を入れる場合は指定した部隊数から現在の部隊数を
            // 減らしたものが連番になる
            if (DeckSettedCount(_deckId) == 1 || DeckSettedCount(_deckId) == 0)

            {
                // The new detail becomes leader only when the deck holds zero or one detail before
                // the insert.
                dDetail.leader_flag = "1";
            }
            else
            {
                dDetail.leader_flag = "0";
            }

            dDetail.unit_info = UList;
            dDetail.weapon_info = WList;
            return dDetail;
        }

        /// <summary>
        /// Gets the excepting deck unit.
        /// </summary>
        /// <returns>The excepting deck unit.</returns>
        /// <param name="unitIds">Unit identifiers.</param>
        private List<UnitList> GetExceptingDeckUnit(string[] unitIds)
        {
            // Returns the units of unit_list whose id is not in unitIds, keeping their order. Null
            // entries in unitIds only exclude units with a null id.
            List<UnitList> unitList = UserStatusViewManager.UserStatusLocalData.unit_list;
            List<UnitList> u_List = new List<UnitList>();

            // すべてをfalseにしておく
            foreach (UnitList u_list in unitList)
            {
                bool isExcepting = false;
                for (int i = 0; i < unitIds.Length; i++)
                {
                    if (u_list.unit_id == unitIds[i])
                    {
                        isExcepting = true;
                    }
                }

                if (isExcepting == false)
                {
                    u_List.Add(u_list);
                }
            }

            return u_List;
        }

        // -----------------------------汎用メソッド---------------------------------------

        #region "存在判定中継メソッド"

        /// <summary>
        /// Determines whether the specified unit identifier exists in the unit list.
        /// </summary>
        /// <returns><c>true</c> if the unit exists; otherwise, <c>false</c>.</returns>
        /// <param name="unitId">Unit identifier.</param>
        private bool IsUnitIdExists(string unitId)
        {
            // True when any unit in unit_list has exactly this id. Empty slot names and index
            // names such as "0" normally give false.
            bool isExists = false;
            foreach (UnitList u_list in UserStatusViewManager.UserStatusLocalData.unit_list)
            {
                if (u_list.unit_id == unitId)
                {
                    isExists = true;
                    break;
                }
            }

            return isExists;
        }

        /// <summary>
        /// Determines whether this instance is unit identifier used the specified unitId.
        /// </summary>
        /// <returns><c>true</c> if this instance is unit identifier used the specified unitId; otherwise, <c>false</c>.</returns>
        /// <param name="unitId">Unit identifier.</param>
        private bool IsUnitIdUsed(string unitId)
        {
            bool isExists = false;
            // Collects the non-empty slot names. Dictionary.Add throws if two slots carry the same
            // name, so slot names are expected to be distinct.
            Dictionary<string, string> areaCheckeList = new Dictionary<string, string>();

            for (int i = 0; i < deckObj.childCount; i++)
            {
                if (deckObj.GetChild(i).name == string.Empty)
                {
                    continue;
                }

                areaCheckeList.Add(deckObj.GetChild(i).name, "1");
            }

            // False for an unknown unit, a unit already in a slot, or one with grow_quest_flag
            // "1". True only for a unit that can be placed.
            foreach (UnitList u_list in UserStatusViewManager.UserStatusLocalData.unit_list)
            {
                if (u_list.unit_id == unitId)
                {
                    if (areaCheckeList != null && areaCheckeList.ContainsKey(u_list.unit_id))
                    {
                        isExists = false;
                        break;
                    }
                    else
                    {
                        if (u_list.grow_quest_flag == "1")
                        {
                            isExists = false;
                            break;
                        }

                        isExists = true;
                        break;
                    }
                }
            }

            return isExists;
        }

        #endregion

        // easy texture.
        /// <summary>
        /// Sets the easy texture.
        /// </summary>
        /// <returns>The easy texture.</returns>
        /// <param name="path">Path.</param>
        /// <param name="tex">Tex.</param>
        IEnumerator SetEasyTexture(string path, UITexture tex)
        {
            string filePath = String.Format("{0}{1}/{2}", "file://", StreamingAssetsHelper.GetStreamingPath(false), path);
            WWW www = new WWW(filePath);
            yield return www;
            tex.mainTexture = www.texture;
        }

        /// <summary>
        /// Decks the set option.
        /// </summary>
        /// <param name="targetId">Target identifier.</param>
        /// <param name="isSet">If set to <c>true</c> is set.</param>
        private void DeckSetOption(string targetId, bool isSet)
        {
            // Colours the first cell in each row whose name equals targetId: white when isSet is
            // true (unit left the deck) and gray when false (unit placed). Units not on the
            // current page match no cell.
            if (_unitScrollView != null)
            {
                for (int i = 0; i < _unitScrollView.GetChild(0).childCount; i++)
                {
                    if (targetId == _unitScrollView.GetChild(0).GetChild(i).name)
                    {
                        if (isSet)
                        {
                            _unitScrollView.GetChild(0).GetChild(i).GetComponent<UITexture>().color = Color.white;
                            break;
                        }
                        else
                        {
                            _unitScrollView.GetChild(0).GetChild(i).GetComponent<UITexture>().color = Color.gray;
                            break;
                        }
                    }
                }

                for (int i = 0; i < _unitScrollView.GetChild(1).childCount; i++)
                {
                    if (targetId == _unitScrollView.GetChild(1).GetChild(i).name)
                    {
                        if (isSet)
                        {
                            _unitScrollView.GetChild(1).GetChild(i).GetComponent<UITexture>().color = Color.white;
                            break;
                        }
                        else
                        {
                            _unitScrollView.GetChild(1).GetChild(i).GetComponent<UITexture>().color = Color.gray;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sorts the after parameter setter.
        /// </summary>
        /// <param name="uList">Unit list.</param>
        /// <param name="rarityObj">Rarity object.</param>
        /// <param name="setLabelObj">Set label object.</param>
        private void SortAfterParamSetter(UnitList uList, GameObject rarityObj, GameObject setLabelObj)
        {
            // Runs only after a unit sort has been applied. It hides the rarity stars and shows
            // the stat the list was sorted by, such as "HP:1200". Any other sort type, including
            // rarity, restores the stars and hides the label.
            if (UserStatusSortManager.isSortUnit == true)
            {
                rarityObj.SetActive(false);
                setLabelObj.SetActive(true);

                switch (UserStatusSortManager._unitSortSelected)
                {
                    // Lv
                    case (int)ParameterUnitSortType.LV:
                        setLabelObj.GetComponent<UILabel>().text = "Lv:" + uList.unit_lv;
                        break;

                    // 攻撃
                    case (int)ParameterUnitSortType.ATTACK:
                        setLabelObj.GetComponent<UILabel>().text = "攻撃:" + uList.unit_atk;
                        break;

                    // 速度
                    case (int)ParameterUnitSortType.AGIRITY:
                        setLabelObj.GetComponent<UILabel>().text = "速度:" + uList.unit_agi;
                        break;

                    // SP
                    case (int)ParameterUnitSortType.SP:
                        setLabelObj.GetComponent<UILabel>().text = "SP:" + uList.unit_sp;
                        break;

                    // HP
                    case (int)ParameterUnitSortType.HP:
                        setLabelObj.GetComponent<UILabel>().text = "HP:" + uList.unit_hp;
                        break;

                    // 防御
                    case (int)ParameterUnitSortType.DEFENCE:
                        setLabelObj.GetComponent<UILabel>().text = "防御:" + uList.unit_def;
                        break;

                    // 上記以外
                    default:
                        rarityObj.SetActive(true);
                        setLabelObj.SetActive(false);
                        break;
                }
            }
        }
    }
}

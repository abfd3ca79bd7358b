/*
 * Builds a paged grid of the player's accessories so they can be picked for sale, then sends the
 * picked ids to a sell request and redraws the list afterwards. Init rebuilds an index-keyed table
 * from the cached accessory list, sorted by gold. AccessaryListShow then fills up to five rows of
 * slot prefabs for one page of 25 and slides them in. Taps toggle a selection kept in
 * _userAccessoryIds, capped at 20, and the confirm and popup handlers read that dictionary for the
 * total and the request body. Raycasting is switched off while popups are open, by moving this
 * view and the footer onto the "Ignore Raycast" layer and disabling ScreenRaycaster or the UI
 * camera, and the close, cancel and finish handlers switch it back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Extention;

namespace ViewLogic
{
    /// <summary>
    /// Scene singleton for the sell screen. Each slot's object name holds its user_accessory_id,
    /// and its children are read by index: 0 is the selection mark, 1 the equipped mark, 2 the
    /// favorite mark, 3/0 the gold label and 4 the new mark.
    /// </summary>
    public class AccessarySell : SingletonMonoBehaviourFast<AccessarySell>
    {
        [SerializeField] private UICamera _nguiBaseUICamera;
        [SerializeField] private SortOrderView _sortOrderView;
        [SerializeField] private Transform _accessaryList;
        [SerializeField] private Transform _accessaryListGrid;
        [SerializeField] private GameObject _noAccessaryDataLabel;
        [SerializeField] private GameObject _sellConfirmButton;
        [SerializeField] private GameObject _sellNotConfirmButton;
        [SerializeField] private GameObject _sellConfirmPanel;
        [SerializeField] private GameObject _footerMenu;
        [SerializeField] private GameObject _totalSellLabel;
        [SerializeField] private GameObject _useCountLabel;
        [SerializeField] private GameObject _arrowLeft;
        [SerializeField] private GameObject _arrowRight;
        [SerializeField] private GameObject _arrowGrayRight;
        [SerializeField] private GameObject _pagerCount;
        [SerializeField] private GameObject _accessoryConfirmPanel;

        private Vector2 _scrollSize;
        private Vector3 _labelStartPosition;
        private int _textLength;
        /// <summary>
        /// Selection cap; once _sellSelectCount reaches it, AssignFocus sets _isTapGesture and
        /// ignores further selects.
        /// </summary>
        private int _maxsellSelectCount = 20;
        /// <summary>
        /// Set by AccesaryConfirmViewOpen and cleared by AccesaryConfirmViewClose; Update reads it
        /// every frame.
        /// </summary>
        public bool _isSallConfirmOpen = false;
        private int _sellSelectCount = 0;
        /// <summary>
        /// True while the selection cap is reached; it blocks new selections until one is
        /// deselected or the list is reset.
        /// </summary>
        private bool _isTapGesture = false;
        /// <summary>
        /// Maps a zero-based position in the gold-sorted cache to its accessory; page p reads keys
        /// 25*p upward.
        /// </summary>
        private Dictionary<int, Api.UserStatusEntity.AccessoryInfo> _sellCtlAccessoryInfo = new Dictionary<int, Api.UserStatusEntity.AccessoryInfo>();
        /// <summary>
        /// Current sale selection, keyed by user_accessory_id, with the slot's gold label text as
        /// the value; it feeds both the total and the request body.
        /// </summary>
        public Dictionary<string, string> _userAccessoryIds = new Dictionary<string, string>();
        /// <summary>
        /// Last list passed to Init, reused by the pager buttons; the slots themselves are drawn
        /// from the cached list, not from this.
        /// </summary>
        List<Api.UserStatusEntity.AccessoryInfo> _acInfo = new List<Api.UserStatusEntity.AccessoryInfo>();
        /// <summary>
        /// Zero-based current page; the pager label shows it plus one.
        /// </summary>
        public int _pagerNum = 0;
        /// <summary>
        /// Page count, assigned only when a page above 0 is drawn; on page 0 it keeps its earlier
        /// value.
        /// </summary>
        private int _maxSlide = 0;
        public float _adustAnimationModal = 4.0f;
        /// <summary>
        /// With _maxRow at 5, this gives five rows per page, and page p starts at sorted index
        /// 25*p.
        /// </summary>
        private int _maxPageNum = 25; // ページ上の最大アイテム数
        private int _maxRow = 5;  // よこの最大アイテム数


        private void Update()
        {
            // The panel's hierarchy is forced back to the UI layer on every frame while open, so
            // it stays hit-testable after the view and footer are moved to "Ignore Raycast".
            if (_isSallConfirmOpen)
            {
                Helper.LayerManager.SetAllLayerChange(_sellConfirmPanel.transform, LayerMask.NameToLayer("UI"));
            }
        }

        /// <summary>
        /// アクセサリのリストを初期化
        /// </summary>
        /// <param name="acInfo"></param>
        public void Init(List<Api.UserStatusEntity.AccessoryInfo> acInfo, int pageNo = 0)
        {
            // Unity's Destroy is deferred to the end of the frame, so childCount does not shrink
            // inside this loop and every old row gets destroyed.
            if (_accessaryListGrid.childCount > 0)
            {
                for (int i = 0; i < _accessaryListGrid.childCount; i++)
                {
                    UnityEngine.Object.Destroy(_accessaryListGrid.GetChild(i).gameObject);
                }
            }

            // Rebuilds the index table from the cached list rather than from acInfo, so acInfo
            // only supplies the count label and the list the pager reuses.
            ListToDictionary();

            AccessaryListShow(acInfo, pageNo);
        }


        /// <summary>
        /// アクセサリリスト表示
        /// </summary>
        /// <param name="acInfo"></param>
        private void AccessaryListShow(List<Api.UserStatusEntity.AccessoryInfo> acInfo, int pageNo = 0)
        {
            // Shown slots always come from _sellCtlAccessoryInfo; this list is kept only so
            // LeftButton and RightButton can pass it back to Init.
            _acInfo = acInfo;

            if (_sellNotConfirmButton != null && _sellConfirmButton != null)
            {
                _sellNotConfirmButton.SetActive(true);
                _sellConfirmButton.SetActive(false);
            }

            if (_totalSellLabel != null)
            {
                _totalSellLabel.GetComponent<UILabel>().text = "0";
            }

            if (_useCountLabel != null)
            {
                _useCountLabel.GetComponent<UILabel>().text = "0/" + acInfo.Count.ToString();
            }

            // Clears the selection and rewrites both labels, using the total from
            // UserStatusLocalData as the count denominator.
            SellSelectReset();

            float amariNum = 0;
            float amariCnt = 0;
            int maxSlide = 0;

            if (_sellCtlAccessoryInfo.Count > 0)
            {
                if (_noAccessaryDataLabel != null)
                {
                    _noAccessaryDataLabel.SetActive(false);
                }

                // x列の数を算出。
                int countNum = _sellCtlAccessoryInfo.Count;
                amariNum = float.Parse(countNum.ToString());
                amariCnt = amariNum / _maxRow;
                // Row count for the whole collection, e.g. 23 items gives 23/5 = 4.6, so 5 rows;
                // the loop below stops at _maxRow anyway.
                int gridMaxCnt = Mathf.CeilToInt(amariCnt);

                // スライド数の算出
                if (pageNo == 0)
                {
                    if (_arrowLeft != null)
                    {
                        _arrowLeft.SetActive(false);
                    }

                    // 進むボタン
                    if (_maxPageNum >= UserStatusViewManager.UserStatusLocalData.accessory_info.Count)
                    {
                        if (_arrowRight != null)
                        {
                            _arrowRight.SetActive(false);
                        }

                        if (_arrowGrayRight != null)
                        {
                            _arrowGrayRight.SetActive(true);
                        }
                    }
                    else
                    {
                        if (_arrowRight != null)
                        {
                            _arrowRight.SetActive(true);
                        }

                        if (_arrowGrayRight != null)
                        {
                            _arrowGrayRight.SetActive(false);
                        }
                    }

                    float nextNum = float.Parse(_maxPageNum.ToString());
                    float nextCnt = amariNum / nextNum;

                    if (nextCnt > 1)
                    {
                        // For example, 60 items give 60/25 = 2.4, so 3 pages; 25 or fewer give
                        // exactly 1.
                        maxSlide = Mathf.CeilToInt(nextCnt);
                    }
                    else
                    {
                        maxSlide = 1;
                    }
                }
                else
                {
                    float nextNum = float.Parse(_maxPageNum.ToString());
                    float nextCnt = amariNum / nextNum;
                    // Same page count as on page 0 (60 items give 3), but stored in the field so
                    // RightButton can read it.
                    _maxSlide = Mathf.CeilToInt(nextCnt);

                    // A page index at or past the page count stops here, after the labels and
                    // selection were reset but before any row is created.
                    if (_maxSlide <= pageNo) return;

                    // Last page: left arrow on, right arrow off. Any earlier page shows both; the
                    // gray right arrow is not touched on this path.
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

                    if (nextCnt > 1)
                    {
                        maxSlide = _maxSlide;
                    }
                    else
                    {
                        maxSlide = 1;
                    }
                }

                int textureMin = 362;
                if (_pagerCount != null)
                {
                    _pagerCount.SetActive(true);
                    // Uses _pagerNum rather than pageNo, so callers keep the two equal, as the
                    // pager buttons and the post-sale refresh do.
                    _pagerCount.GetComponent<UILabel>().text = (_pagerNum + 1).ToString() + "/" + maxSlide.ToString();
                }

                int tapDataCnt = 0;
                if (pageNo != 0)
                {
                    // First sorted index on this page, e.g. page 2 starts at key 50.
                    tapDataCnt = _maxPageNum * pageNo;
                }

                // グリッドの作成
                for (int i = 0; i < gridMaxCnt; i++)
                {
                    // Caps a page at five rows even when the whole collection needs more.
                    if (i == _maxRow) break;

                    int gridHeight;
                    if (i == 0)
                    {
                        gridHeight = 0;
                    }
                    else
                    {
                        // Rows are stacked 50 units apart downward: 0, -50, -100 and so on.
                        gridHeight = i * -50;
                    }

                    // アイテムグリッドを生成
                    GameObject accessaryUIGrid = Instantiate(Resources.Load("Prefab/Parts/45_AccessarySellUiGrid")) as GameObject;
                    accessaryUIGrid.transform.parent = _accessaryListGrid;
                    accessaryUIGrid.transform.localScale = new Vector3(1f, 1f, 1f);
                    // Placed far to the right at x 4000; TweenPositionMove then slides it in from
                    // there.
                    accessaryUIGrid.transform.localPosition = new Vector3(4000f, gridHeight, 1f);
                    accessaryUIGrid.name = i.ToString();

                    // グリッドの中にグリッドアイテムの作成
                    for (int j = 0; j < accessaryUIGrid.transform.childCount; j++)
                    {
                        if (_sellCtlAccessoryInfo.ContainsKey(tapDataCnt))
                        {
                            // アイテムグリッドのテクスチャ変更
                            UITexture texture = accessaryUIGrid.transform.GetChild(j).GetComponent<UITexture>();
                            Texture2D texture2D;
                            texture2D = Helper.ContentsHandler.UnitTextueMaterial(_sellCtlAccessoryInfo[tapDataCnt].accessory_id, textureMin.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, _sellCtlAccessoryInfo[tapDataCnt].image_id);

                            texture.mainTexture = texture2D;
                            // The tap and long-press handlers read this name back as the
                            // user_accessory_id.
                            accessaryUIGrid.transform.GetChild(j).name = _sellCtlAccessoryInfo[tapDataCnt].user_accessory_id;  // ユニークIDをオブジェクト名に入れる

                            // 装備フラグ
                            if (_sellCtlAccessoryInfo[tapDataCnt].set_accessory_id == _sellCtlAccessoryInfo[tapDataCnt].user_accessory_id)
                            {
                                accessaryUIGrid.transform.GetChild(j).GetChild(1).gameObject.SetActive(true);
                            }
                            else
                            {
                                accessaryUIGrid.transform.GetChild(j).GetChild(1).gameObject.SetActive(false);
                            }

                            // お気に入りフラグ
                            if (_sellCtlAccessoryInfo[tapDataCnt].favorite_flag == "1")
                            {
                                accessaryUIGrid.transform.GetChild(j).GetChild(2).gameObject.SetActive(true);
                            }
                            else
                            {
                                accessaryUIGrid.transform.GetChild(j).GetChild(2).gameObject.SetActive(false);
                            }

                            // A matching entry in the view manager's favorite map overrides
                            // favorite_flag from the server data.
                            if (UserStatusViewManager._favoriteAccessoryIds.Count > 0)
                            {
                                if (UserStatusViewManager._favoriteAccessoryIds.ContainsKey(_sellCtlAccessoryInfo[tapDataCnt].user_accessory_id))
                                {
                                    if (UserStatusViewManager._favoriteAccessoryIds[_sellCtlAccessoryInfo[tapDataCnt].user_accessory_id] == "1")
                                    {
                                        accessaryUIGrid.transform.GetChild(j).GetChild(2).gameObject.SetActive(true);
                                    }
                                    else
                                    {
                                        accessaryUIGrid.transform.GetChild(j).GetChild(2).gameObject.SetActive(false);
                                    }
                                }
                            }

                            // ゴールド値
                            accessaryUIGrid.transform.GetChild(j).GetChild(3).GetChild(0).GetComponent<UILabel>().text = _sellCtlAccessoryInfo[tapDataCnt].gold;

                            // Newフラグのセット
                            if (!(texture.transform.GetChild(1).gameObject.activeSelf || texture.transform.GetChild(2).gameObject.activeSelf))
                            {
                                bool aFlag = AccessoryNewFlagPrefs.AccessoryNewFlagGetBool(_sellCtlAccessoryInfo[tapDataCnt].user_accessory_id);
                                if(!aFlag)
                                {
                                    texture.transform.GetChild(4).gameObject.SetActive(true);
                                }
                                else
                                {
                                    texture.transform.GetChild(4).gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                texture.transform.GetChild(4).gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            // Slots past the end of the data are hidden, so a partial last row
                            // shows only the filled slots.
                            accessaryUIGrid.transform.GetChild(j).gameObject.SetActive(false);
                        }

                        tapDataCnt++;
                    }

                    // Row i gets a delay of i*0.1 seconds and row 0 none; both values are passed
                    // into TweenPositionMove.
                    float delayTime = i * 0.1f;
                    int getGridHeight = gridHeight;
                    if (i == 0)
                    {
                        getGridHeight = i;
                        delayTime = i;
                    }

                    // アニメーションをつける
                    TweenPositionMove(accessaryUIGrid, delayTime, getGridHeight);
                }
            }
        }

        /// <summary>
        /// アクセサリタップ時のメソッド 装備を選択
        /// </summary>
        void AccessaryListTap(TapGesture gesture)
        {
            // Ignores taps that hit nothing or that last no longer than 0.05 seconds.
            if (gesture.Selection && gesture.ElapsedTime > 0.05f)
            {
                string userAccesaryId = gesture.Selection.name;
                // Equipped or favorite slots cannot be selected for sale.
                if (IsUnAssignFocus(userAccesaryId)) return;

                if (SingletonMonoBehaviourFast<AccessaryModel>.Instance.GetAccssoryInfoByUserAccessoryId(userAccesaryId).accessory_id == null)
                {
                    return;
                }

                CriSoundManager.sePlayCue(9105);
                AssignFocus(userAccesaryId);

                if (_totalSellLabel != null)
                {
                    _totalSellLabel.GetComponent<UILabel>().text = GetTotalSellValue();
                }

                if (_useCountLabel != null)
                {
                    // The count label uses the size of the cached list as its denominator, e.g.
                    // "3/42".
                    _useCountLabel.GetComponent<UILabel>().text = _userAccessoryIds.Count.ToString() + "/" + SingletonMonoBehaviourFast<UserStatusViewManager>.Instance._cacheAcInfo.Count.ToString();
                }
            }
        }

        private void OnLongPress(LongPressGesture gesture)
        {
            if (gesture.Selection && _accessoryConfirmPanel != null)
            {
                string userAccesaryId = gesture.Selection.name;

                // Looks the accessory up by the slot name set in AccessaryListShow; the detail
                // panel opens for equipped and favorite items as well.
                Api.UserStatusEntity.AccessoryInfo ai = SingletonMonoBehaviourFast<AccessaryModel>.Instance.GetAccssoryInfoByUserAccessoryId(userAccesaryId);
                if (ai == null) return;
                if (ai.accessory_id == null) return;

                _accessoryConfirmPanel.SetActive(true);
                _accessoryConfirmPanel.GetComponent<AccsesarySellCheckConfirm>().Init(ai);

                // Input behind the detail panel is blocked by moving this view and the footer to
                // "Ignore Raycast" and disabling ScreenRaycaster; AccesaryConfirmViewClose undoes
                // all three.
                Helper.LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("Ignore Raycast"));
                Helper.LayerManager.SetAllLayerChange(_footerMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));
                gameObject.GetComponent<ScreenRaycaster>().enabled = false;
            }
        }

        /// <summary>
        /// ソートを開くボタン
        /// </summary>
        public void SortOrderButton()
        {
            if (_sortOrderView != null && _accessaryList != null)
            {
                CriSoundManager.sePlayCue(9105);
                _accessaryList.gameObject.SetActive(false);
                _sortOrderView.gameObject.SetActive(true);
                // The sort view always opens on acquisition date, ascending.
                _sortOrderView.Init(ParameterUnitSortType.GET_DATE, ParameterSortOrder.ASCENDING);
            }
            else
            {
                Debug.LogError("コンポーネントのオブジェクトが、外れています。");
            }
        }

        /// <summary>
        /// ソートを閉じるボタン
        /// </summary>
        public void SortOrderCloseButton()
        {
            if (_sortOrderView != null && _accessaryList != null)
            {
                CriSoundManager.sePlayCue(9104);
                // The sort view is hidden and the list is shown again without Init being called,
                // so the slots keep their current order.
                ItemCustomSort();
                _sortOrderView.gameObject.SetActive(false);
                _accessaryList.gameObject.SetActive(true);
            }
            else
            {
                Debug.LogError("コンポーネントのオブジェクトが、外れています。");
            }
        }

        public void SellSelectResetButton()
        {
            CriSoundManager.sePlayCue(9104);
            SellSelectReset();
        }

        /// <summary>
        /// Clears every slot's selection mark and color, the cap flag, the count and the id map,
        /// and puts the confirm button back in its disabled look.
        /// </summary>
        public void SellSelectReset()
        {
            if (_accessaryListGrid != null)
            {
                for (int i = 0; i < _accessaryListGrid.childCount; i++)
                {
                    for (int j = 0; j < _accessaryListGrid.GetChild(i).childCount; j++)
                    {
                        _accessaryListGrid.GetChild(i).GetChild(j).GetChild(0).gameObject.SetActive(false);
                        _accessaryListGrid.GetChild(i).GetChild(j).GetComponent<UIButton>().defaultColor = Color.white;
                    }
                }

                // The cap flag and count are reset only when the grid exists, while the id map is
                // cleared in every case.
                _isTapGesture = false;
                _sellSelectCount = 0;
            }

            _userAccessoryIds.Clear();

            if (_totalSellLabel != null)
            {
                _totalSellLabel.GetComponent<UILabel>().text = "0";
            }

            if (_useCountLabel != null)
            {
                _useCountLabel.GetComponent<UILabel>().text = "0/" + UserStatusViewManager.UserStatusLocalData.accessory_info.Count.ToString();
            }

            _sellNotConfirmButton.SetActive(true);
            _sellConfirmButton.SetActive(false);
        }

        /// <summary>
        /// アクセサリ売却確認ポップアップを開く
        /// </summary>
        public void AccesaryConfirmViewOpen()
        {
            CriSoundManager.sePlayCue(9105);
            if (_sellConfirmPanel != null)
            {
                _sellConfirmPanel.SetActive(true);
                _sellConfirmPanel.GetComponent<AccsesarySellConfirm>().Init();

                // Only the confirm panel should take input, so the view and footer leave the UI
                // layer; Update keeps the panel itself on UI.
                Helper.LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("Ignore Raycast"));
                Helper.LayerManager.SetAllLayerChange(_footerMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));

                _isSallConfirmOpen = true;
            }
        }

        /// <summary>
        /// アクセサリ売却確認ポップアップを閉じる
        /// </summary>
        public void AccesaryConfirmViewClose()
        {
            CriSoundManager.sePlayCue(9104);
            if (_sellConfirmPanel != null)
            {
                _sellConfirmPanel.SetActive(false);
                // Hides the long-press detail panel too, so this also serves as its close handler.
                _accessoryConfirmPanel.SetActive(false);
                _isSallConfirmOpen = false;

                Helper.LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("UI"));
                Helper.LayerManager.SetAllLayerChange(_footerMenu.transform, LayerMask.NameToLayer("UI"));

                // Turns raycasting back on after it was disabled by OnLongPress or
                // SellConfirmButton.
                gameObject.GetComponent<ScreenRaycaster>().enabled = true;
            }
        }

        /// <summary>
        /// 左矢印ボタンタップ時の処理
        /// </summary>
        public void LeftButton()
        {
            if (_pagerNum > 0)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum -= 1;
                Init(_acInfo, _pagerNum);
            }
        }

        /// <summary>
        /// 右矢印ボタンタップ時の処理
        /// </summary>
        public void RightButton()
        {
            // The bound is checked against _maxSlide, which is recomputed only for pages above 0;
            // AccessaryListShow draws no rows for any page at or past that count.
            if (_pagerNum <= _maxSlide)
            {
                CriSoundManager.sePlayCue(9107);
                _pagerNum += 1;
                Init(_acInfo, _pagerNum);
            }
        }

        /// <summary>
        /// 緑の売却大ボタンタップ時の処理
        /// </summary>
        public void SellConfirmButton()
        {
            CriSoundManager.sePlayCue(9105);
            // The UI camera and ScreenRaycaster are both disabled so that only the popup below
            // receives input.
            if (_nguiBaseUICamera != null)
            {
                _nguiBaseUICamera.enabled = false;
            }

            gameObject.GetComponent<ScreenRaycaster>().enabled = false;
            Helper.LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("UI"));
            Helper.LayerManager.SetAllLayerChange(_footerMenu.transform, LayerMask.NameToLayer("UI"));

            // Relies on at least one selection, because an empty total string fails int.Parse;
            // this button is active only when _sellSelectCount is above 0.
            string getValue = int.Parse(GetTotalSellValue()).ToString();

            // 売却ポップアップを表示
            string message = "選択したアクセサリを" + "\n" + string.Format("{0}GOLDで売却してよろしいですか？", string.Format("{0:#,0}", int.Parse(getValue)));

            Helper.NguiPopupHelper popUp = new Helper.NguiPopupHelper();
            // The popup calls SellFixButton or SellCancelButton on this object by method name, so
            // renaming either breaks the buttons.
            popUp.CommonPopUpHelper("売却最終確認", message, gameObject, gameObject, "SellFixButton", "SellCancelButton", "2_PopUp2Choice", "O K", "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }

        /// <summary>
        /// ポップアップ画面から売却確定処理
        /// </summary>
        public void SellFixButton()
        {
            CriSoundManager.sePlayCue(9101);
            Debug.Log("送るAPIデータ：" + MakeApiPostData());
            // The request is built from the comma-joined id list; completion is then detected by
            // polling the static flag in IsAccessorySellApi.
            new Api.AccessorySellApplication(MakeApiPostData());
            StartCoroutine(IsAccessorySellApi());
        }

        /// <summary>
        /// API通信待機
        /// </summary>
        /// <returns></returns>
        IEnumerator IsAccessorySellApi()
        {
            _nguiBaseUICamera.enabled = false;
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);

            // Yielding a non-special value makes Unity wait one frame, so this polls once per
            // frame until the request finishes.
            while (!Api.AccessorySellApplication.isHttpFin())
            {
                yield return Api.AccessorySellApplication.isHttpFin();
            }

            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            GameObject _instance = this.gameObject;
            Helper.NguiPopupHelper popUp = new Helper.NguiPopupHelper();
            popUp.CommonPopUpHelper("アクセサリ売却", "アクセサリを売却しました", _instance, _instance, string.Empty, string.Empty, "1_PopUp1Choice", "O K", "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

            // Clears the request's static success flag so the next sale starts from false.
            Api.AccessorySellApplication._success = false;
            _nguiBaseUICamera.enabled = true;
            gameObject.GetComponent<ScreenRaycaster>().enabled = true;
            _sellConfirmPanel.SetActive(false);
            // After a sale the list is rebuilt from the cache at page 0, and the header is
            // recreated so the player's gold total is redrawn.
            _pagerNum = 0;

            Init(SingletonMonoBehaviourFast<UserStatusViewManager>.Instance._cacheAcInfo, _pagerNum);

            SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(UserStatusViewManager.UserStatusLocalData.user_info, UserStatusViewManager.UserStatusLocalData.use_item);

            yield break;
        }

        /// <summary>
        /// ポップアップのキャンセルボタン
        /// </summary>
        public void SellCancelButton()
        {
            CriSoundManager.sePlayCue(9106);
            // Puts the layers back to how AccesaryConfirmViewOpen left them, so only the confirm
            // panel accepts input again.
            Helper.LayerManager.SetAllLayerChange(_sellConfirmPanel.transform, LayerMask.NameToLayer("UI"));
            Helper.LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("Ignore Raycast"));
            Helper.LayerManager.SetAllLayerChange(_footerMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));

            if (_nguiBaseUICamera != null)
            {
                _nguiBaseUICamera.enabled = true;
            }
        }

        /// <summary>
        /// 装備アクセサリソート
        /// </summary>
        /// <param name="type"></param>
        private void ItemCustomSort(ParameterUnitSortType type = ParameterUnitSortType.LV)
        {
            Debug.Log(type + "TODO;ソートのアルゴリズム処理。");
        }


        private string GetAccesaryCheckByAccesaryId(string accesaaryId)
        {
            string accesaaryID = string.Empty;

            foreach (Api.UserStatusEntity.AccessoryInfo accessary in UserStatusViewManager.UserStatusLocalData.accessory_info)
            {
                if (accessary.user_accessory_id == accesaaryId)
                {
                    accesaaryID = accessary.user_accessory_id;
                    break;
                }
            }

            return accesaaryID;
        }

        /// <summary>
        /// アイテムのリストのアイテムのフォーカス処理
        /// </summary>
        /// <param name="userAccesaryId"></param>
        private void AssignFocus(string userAccesaryId)
        {
            // Looks for the slot whose name matches the tapped id, then toggles its selection
            // mark, gray tint, count and map entry together so they stay consistent.
            if (_accessaryListGrid != null && _accessaryListGrid.childCount > 0)
            {
                for (int i = 0; i < _accessaryListGrid.childCount; i++)
                {
                    for (int j = 0; j < _accessaryListGrid.GetChild(i).childCount; j++)
                    {
                        if (_accessaryListGrid.GetChild(i).GetChild(j).name == userAccesaryId)
                        {
                            if (_accessaryListGrid.GetChild(i).GetChild(j).GetChild(0).gameObject.activeSelf)
                            {
                                _accessaryListGrid.GetChild(i).GetChild(j).GetChild(0).gameObject.SetActive(false);
                                _accessaryListGrid.GetChild(i).GetChild(j).GetComponent<UIButton>().defaultColor = Color.white;
                                _isTapGesture = false;
                                _sellSelectCount -= 1;
                                _userAccessoryIds.Remove(_accessaryListGrid.GetChild(i).GetChild(j).name);
                            }
                            else
                            {
                                if (!_isTapGesture)
                                {
                                    _accessaryListGrid.GetChild(i).GetChild(j).GetChild(0).gameObject.SetActive(true);
                                    _accessaryListGrid.GetChild(i).GetChild(j).GetComponent<UIButton>().defaultColor = Color.gray;
                                    _sellSelectCount += 1;
                                    // The gold label text is stored as the value;
                                    // GetTotalSellValue later runs it through int.Parse.
                                    _userAccessoryIds.Add(_accessaryListGrid.GetChild(i).GetChild(j).name, _accessaryListGrid.GetChild(i).GetChild(j).GetChild(3).GetChild(0).GetComponent<UILabel>().text);
                                }
                            }
                        }

                        // Checked after every slot, so reaching 20 selections sets the block; the
                        // next deselect clears it and a 21st tap can then select again.
                        if (_sellSelectCount == _maxsellSelectCount)
                        {
                            _isTapGesture = true;
                        }
                    }
                }
            }

            // The green confirm button is shown only when at least one item is selected.
            if (_sellSelectCount <= 0)
            {
                _sellNotConfirmButton.SetActive(true);
                _sellConfirmButton.SetActive(false);
            }
            else
            {
                _sellNotConfirmButton.SetActive(false);
                _sellConfirmButton.SetActive(true);
            }
        }

        /// <summary>
        /// 装備中のユニークUserAccesaryIdハンドラーから違うfalseを返してフォーカスしないようにする
        /// </summary>
        /// <param name="userAccesaryId"></param>
        /// <returns></returns>
        private bool IsUnAssignFocus(string userAccesaryId)
        {
            // Returns true when the slot with this name shows the equipped or favorite mark; an
            // unknown name returns false.
            bool isCheck = false;

            if (_accessaryListGrid.childCount > 0)
            {
                for (int i = 0; i < _accessaryListGrid.childCount; i++)
                {
                    for (int j = 0; j < _accessaryListGrid.GetChild(i).childCount; j++)
                    {
                        if (_accessaryListGrid.GetChild(i).GetChild(j).name == userAccesaryId)
                        {
                            if (_accessaryListGrid.GetChild(i).GetChild(j).GetChild(1).gameObject.activeSelf)
                            {
                                isCheck = true;
                                // This break leaves only the inner loop, but isCheck is already
                                // true, so the result does not change.
                                break;
                            }

                            if (_accessaryListGrid.GetChild(i).GetChild(j).GetChild(2).gameObject.activeSelf)
                            {
                                isCheck = true;
                                break;
                            }
                        }
                    }
                }
            }

            return isCheck;
        }

        /// <summary>
        /// GetUserAccessoryIdsハンドラーから渡されたDictionaryObjを配列化する
        /// </summary>
        /// <returns></returns>
        private string MakeApiPostData()
        {
            // Builds a comma-separated id list such as "12,15", or an empty string when nothing is
            // selected.
            string apiPostData = string.Empty;
            List<string> postData = new List<string>();

            if (_userAccessoryIds.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in _userAccessoryIds)
                {
                    postData.Add(kvp.Key);
                }

                apiPostData = string.Join(",", postData.ToArray());
            }

            return apiPostData;
        }

        /// <summary>
        /// リスト構造をDictionaryのキー値検索構造に変換する
        /// </summary>
        private void ListToDictionary()
        {
            // Sorts the shared cache in place with CompareByGold, so the view manager's list is
            // reordered too; keys 0..n-1 then follow that order.
            _sellCtlAccessoryInfo.Clear();

            // ここでgoldの数値でソートにかける
            SingletonMonoBehaviourFast<UserStatusViewManager>.Instance._cacheAcInfo.Sort(CompareByGold);

            int cnt = 0;
            foreach (Api.UserStatusEntity.AccessoryInfo info in SingletonMonoBehaviourFast<UserStatusViewManager>.Instance._cacheAcInfo)
            {
                _sellCtlAccessoryInfo.Add(cnt, info);
                cnt++;
            }
        }

        /// <summary>
        /// 売却値の計算処理
        /// </summary>
        /// <returns></returns>
        public string GetTotalSellValue()
        {
            // Sums the stored gold strings, e.g. "100" and "250" give "350", and returns an empty
            // string, not "0", when nothing is selected.
            string sumValue = string.Empty;
            int sumCount = 0;

            if (_userAccessoryIds.Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in _userAccessoryIds)
                {
                    sumCount += int.Parse(kvp.Value);
                }

                sumValue = sumCount.ToString();
            }

            return sumValue;
        }

        private void TweenPositionMove(GameObject targetG, float delayTime, float gridHeight)
        {
            TweenPosition tPosition = targetG.GetComponent<TweenPosition>();
            if (tPosition == null) return;

            // Starts the row at a tenth of its x, so a row placed at 4000 begins at 400 and slides
            // to 0 at its row height.
            tPosition.from = new Vector3(targetG.transform.localPosition.x / 10, gridHeight, 0);
            tPosition.to = new Vector3(0, gridHeight, 0);
            tPosition.value = new Vector3(targetG.transform.localPosition.x / 10, gridHeight, 0);
            tPosition.delay = delayTime;

            // Starts a half-second tween toward x 0 at the row's height; rows without a
            // TweenPosition component are not animated.
            TweenPosition.Begin(targetG, 0.5f, new Vector3(0, gridHeight, 0));
        }

        /// <summary>
        /// 売却値でソートする比較
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private int CompareByGold(Api.UserStatusEntity.AccessoryInfo a, Api.UserStatusEntity.AccessoryInfo b)
        {
            // The sort is descending by gold, then by user_accessory_id for equal gold. For
            // example, a with gold 100 and id 5 and b with gold 200 and id 3 put b before a. Both
            // fields must parse as int or int.Parse throws.
            int result = int.Parse(b.gold).CompareTo(int.Parse(a.gold));

            return result != 0 ? result : int.Parse(b.user_accessory_id).CompareTo(int.Parse(a.user_accessory_id));
        }
    }
}

/*
 * Shows the player's owned materials, items and a third list in a paged grid of up to 16 icons,
 * and runs material selling and item use through server requests. Tab buttons, arrow buttons and
 * swipes all go through OnCreateList, which sets _pagerNum and calls Init. Init clears the grid
 * rows, counts the chosen list, sets the arrows and the page label, then fills four rows of four
 * from ParcialList. Selling and using open a confirmation popup whose callbacks are named by
 * string; the OK handler starts a request, and a coroutine polls static flags on the request
 * class, then redraws the list and the detail view and shows a result popup. _tabType, _pagerNum
 * and _maxSlide are shared between Init and the paging handlers, so Init must have run before
 * arrows or swipes check their bounds.
 */
using Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{

    public class QuestMyItemListView : SingletonMonoBehaviourFast<QuestMyItemListView>
    {

        /// <summary>
        /// Parent of the grid rows. Init destroys every grandchild and parents each new icon under
        /// row child num, so it needs four row children, each with a UIGrid.
        /// </summary>
        [SerializeField]
        private Transform _myItemListGridPanel;
        /// <summary>マイアイテム一覧</summary>
        [SerializeField]
        private GameObject _itemList;
        /// <summary>リストの内容一覧</summary>
        [SerializeField]
        private GameObject _contentsGroup;
        /// <summary>アイテム詳細ブロック</summary>
        [SerializeField]
        private GameObject _itemDetail;
        /// <summary>左へのボタン</summary>
        [SerializeField]
        private GameObject _leftButton;
        /// <summary>右へのボタン</summary>
        [SerializeField]
        private GameObject _rightButton;
        /// <summary>ページラベル</summary>
        [SerializeField]
        public GameObject _pagerLabel;
        /// <summary>通信処理用Camera</summary>
        [SerializeField]
        private UICamera _uiCamera;

        /// <summary>1ページに表示できる上限数</summary>
        private readonly int _maxPageNum = 16;
        /// <summary>1行は何要素分しかできないか</summary>
        private readonly int _lineNumber = 4;

        public List<Transform> _ignoreRayTagets;
        /// <summary>ページ番号</summary>
        public int _pagerNum;
        /// <summary>ページMax</summary>
        private int _maxSlide;
        /// <summary>
        /// OnCreateList compares tab presses against this value, so pressing the tab that is
        /// already current does nothing.
        /// </summary>
        public int _tabType = (int)TabType.TAB_MATERIAL;
        /// <summary>
        /// Values are stored in _tabType as plain ints and compared through casts.
        /// </summary>
        public enum TabType
        {
            TAB_MATERIAL        = 1,    // 素材モード
            TAB_ITEM            = 2,    // アイテムモード
            TAB_SPECIAL         = 3,    // カード強化本モード
        }

        public GameObject GetContentsGroup()
        {
            return _contentsGroup;
        }
        public GameObject GetItemDetail()
        {
            return _itemDetail;
        }

        /// <summary>
        /// ビュー初期化
        /// </summary>
        /// <param name="tabType">タブ種別</param>
        /// <param name="pageNum">ページ番号</param>
        /// <param name="isDisplayInit">タブを切り替えた時にTRUEとる</param>
        public void Init(int tabType, int pageNum = 0, bool isDisplayInit = false)
        {
            // Stored first because the arrows, swipes, ItemShopButton and the post-request redraws
            // all reuse it.
            this._tabType = tabType;

            // Only when true does Init reset which blocks are visible: list and contents shown,
            // detail hidden.
            if (isDisplayInit)
            {
                _itemList.SetActive(true);
                _contentsGroup.SetActive(true);
                _itemDetail.SetActive(false);
            }

            // INIT時に毎回TOPに戻してあげる
            SpringPanel i = _itemList.GetComponent<SpringPanel>();
            // Runs only when a SpringPanel is attached; enabling it makes the panel spring toward
            // the fixed target.
            if (null != i)
            {
                _itemList.GetComponent<SpringPanel>().target = new Vector3(0f, -42f, 0f);
                _itemList.GetComponent<SpringPanel>().enabled = true;
            }

            // アセット解放
            if (null != _myItemListGridPanel)
            {
                // Object.Destroy is deferred to the end of the frame, so childCount and GetChild
                // indexes stay stable while this loop runs, and the old icons still exist
                // alongside the new ones during this frame.
                for (int j = 0; j < _myItemListGridPanel.childCount; j++)
                {
                    for (int k = 0; k < _myItemListGridPanel.GetChild(j).childCount; k++)
                    {
                        UnityEngine.Object.Destroy(_myItemListGridPanel.GetChild(j).GetChild(k).gameObject);
                    }
                }
            }


            List<Api.ContentsEntity.Contents> masterContents = MainQuestViewManager.UserQuestLocalData.contents_list;
            // Only the first item_info entry is read, so the list must hold at least one entry.
            Api.ItemInfoEntity.ItemInfo iInfo = MainQuestViewManager.UserQuestLocalData.item_info[0];

            // Stays 0 when the chosen list is null or tabType matches no tab, which gives zero
            // pages.
            int listNum = 0;
            // タブ判別
            if (tabType == (int)TabType.TAB_MATERIAL)
            {
                if (null != iInfo.material_list)
                {
                    listNum = iInfo.material_list.Count;
                }
            }
            else if (tabType == (int)TabType.TAB_ITEM)
            {
                if (null != iInfo.item_list)
                {
                    listNum = iInfo.item_list.Count;
                }
            }
            else if (tabType == (int)TabType.TAB_SPECIAL)
            {
                if (null != iInfo.special_list)
                {
                    listNum = iInfo.special_list.Count;
                }
            }

            // 現在のページ計算
            float max = listNum;
            // Converts the page size 16 to float so the division below keeps its fraction.
            float maxNum = float.Parse(_maxPageNum.ToString());
            // マックスを出す
            float maxnap = max / maxNum;

            // マックス数
            _maxSlide = Mathf.CeilToInt(maxnap);

            // Worked example with 35 items: 35 / 16 = 2.1875, so _maxSlide is 3. On page 0 only
            // the right arrow shows, because 35 > 16. On page 1 both arrows show. On page 2
            // (_maxSlide == 2 + 1) only the left arrow shows. If _pagerNum lies beyond the last
            // page, no branch matches and both arrows keep their previous state.
            if (_pagerNum == 0)
            {
                _leftButton.SetActive(false);
                _rightButton.SetActive(false);
                if (listNum > _maxPageNum)
                {
                    _rightButton.SetActive(true);
                }
            }
            else if (_maxSlide == _pagerNum + 1)
            {
                _leftButton.SetActive(true);
                _rightButton.SetActive(false);
            }
            else if (_maxSlide > _pagerNum + 1)
            {
                _leftButton.SetActive(true);
                _rightButton.SetActive(true);
            }

            int maxP = 0;
            // maxP differs from _maxSlide only when the list is empty (_maxSlide 0), so the label
            // shows at least one page: 0 items gives "1/1", 16 items gives "1/1", 17 items gives
            // "1/2".
            if (maxnap >= 1.0f)
            {
                maxP = _maxSlide;
            }
            else
            {
                maxP = 1;
            }

            // パジネーション
            if (null != _pagerLabel)
            {
                // The expression is evaluated left to right, so _pagerNum + 1 is added as integers
                // before the string is joined: page 0 of 3 reads "1/3".
                _pagerLabel.GetComponent<UILabel>().text = _pagerNum + 1 + "/" + maxP.ToString();
            }

            // Starts empty, so a tabType that matches no branch draws no icons.
            List<ItemInfo> item = new List<ItemInfo>();
            // 16件
            if (tabType == (int)TabType.TAB_MATERIAL || tabType == (int)TabType.TAB_MATERIAL)
            {
                item = ParcialList(iInfo.material_list, _pagerNum);
            }
            else if (tabType == (int)TabType.TAB_ITEM)
            {
                item = ParcialList(iInfo.item_list, _pagerNum);
            }
            else if (tabType == (int)TabType.TAB_SPECIAL)
            {
                item = ParcialList(iInfo.special_list, _pagerNum);
            }

            // no counts placed items from 1 and num is the current row index.
            int no = 1;
            int num = 0;
            foreach (ItemInfo uItem in item)
            {

                // obj生成
                GameObject obj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/ScrollView/91_1_MyItemListPanel"));
                obj.name = uItem.itemId;

                var trans = obj.transform;

                // GridPrefabの親を検索
                trans.parent = _myItemListGridPanel.GetChild(num);

                // Items 1–4 go to row 0, items 5–8 to row 1, 9–12 to row 2 and 13–16 to row 3.
                // After each fourth item num moves to the next row; the current item has already
                // been parented, so the row change applies to the next one.
                if (no % _lineNumber == 0 && no != 1)
                {
                    num = num + 1;
                }

                // Set after parenting so the position and scale are relative to the row.
                trans.localPosition = new Vector3(1f, 1f, 1f);
                trans.localScale = new Vector3(1f, 1f, 1f);
                // The prefab's first child must carry a UILabel; the count string is shown as, for
                // example, "x 12".
                trans.GetChild(0).GetComponent<UILabel>().text = "x " + uItem.itemCount;

                // 子要素が生成されていたら
                if (0 < trans.childCount)
                {
                    // Textureが生成されていたら
                    UITexture tx = obj.GetComponent<UITexture>();
                    int texturePhase = 363;
                    // The icon texture is requested from ContentsHandler with the item id, this
                    // phase string, the master contents and the arguments 40 and 40. It is fetched
                    // even when no UITexture is found.
                    var mTexture = Helper.ContentsHandler.UnitTextueMaterial(uItem.itemId, texturePhase.ToString(), masterContents, 40, 40);

                    if (null != tx)
                    {
                        // アイコンセット
                        tx.mainTexture = mTexture;
                    }
                }

                // 一定数の件数表示になったらループは終了
                if (num == _lineNumber)
                {
                    // After the 16th item num becomes 4, so the loop ends here, before the
                    // row-enable step, with 16 icons placed.
                    break;
                }

                // Enables the current row's UIGrid after each placed item.
                _myItemListGridPanel.GetChild(num).GetComponent<UIGrid>().enabled = true;
                no++;
            }
        }

        /// <summary>
        /// （素材モード）
        /// </summary>
        public void TabMaterialButton()
        {
            // Action type 1 marks a tab press: OnCreateList ignores it when the tab is already
            // current and otherwise reopens at page 0.
            OnCreateList((int)TabType.TAB_MATERIAL, 0, 1);

        }

        /// <summary>
        /// （アイテムモード）
        /// </summary>
        public void TabItemListButton()
        {
            OnCreateList((int)TabType.TAB_ITEM, 0, 1);
        }

        /// <summary>
        /// （カード強化本モード）
        /// </summary>
        public void TabSpecialListButton()
        {
            OnCreateList((int)TabType.TAB_SPECIAL, 0, 1);
        }

        /// <summary>
        /// 左ページへ
        /// </summary>
        public void LeftPagerButton()
        {
            //0以下にはならないようにページングに制限かける
            if (0 < _pagerNum)
            {
                // Action type 2 marks paging, which always plays its cue and redraws.
                OnCreateList(_tabType, _pagerNum - 1, 2);
            }
        }

        /// <summary>
        /// 右ページへ
        /// </summary>
        public void RightPagerButton()
        {
            // MAXページ以上になったら遊べられないように制限かける
            if (_pagerNum < _maxSlide - 1)
            {
                // With _maxSlide 3, moving right is allowed only from pages 0 and 1.
                OnCreateList(_tabType, _pagerNum + 1, 2);
            }
        }

        public void OnSwipe(SwipeGesture gesture)
        {
            // Swipes whose gesture has no Selection are ignored.
            if (gesture.Selection)
            {
                Debug.Log("Swipe:" + gesture.Direction);

                Debug.Log("page:" + _pagerNum + " Max:" + _maxSlide);

                // A left swipe moves to the next page and a right swipe to the previous one, with
                // the same bounds as the arrow buttons.
                if (gesture.Direction == FingerGestures.SwipeDirection.Left)
                {
                    if (_pagerNum < _maxSlide - 1)
                    {
                        OnCreateList(_tabType, _pagerNum + 1, 2);
                    }
                }
                else if (gesture.Direction == FingerGestures.SwipeDirection.Right)
                {
                    if (0 < _pagerNum)
                    {
                        OnCreateList(_tabType, _pagerNum - 1, 2);
                    }
                }
            }
        }

        /// <summary>
        /// リスト初期化
        /// </summary>
        /// <param name="tabType">タブ種別</param>
        private void OnCreateList(int tabType, int page, int actionType)
        {
            // タブボタンの場合のみはかり
            if (actionType == 1)
            {
                // Returns before the sound, so a repeated tab press neither plays a cue nor
                // redraws.
                if (this._tabType == tabType) return;
                CriSoundManager.sePlayCue(9105);
            }
            else if (actionType == 2)
            {
                CriSoundManager.sePlayCue(9107);
            }

            // The list is hidden while Init rebuilds it. _pagerNum must be set before Init because
            // Init reads the field, not its pageNum argument.
            _itemList.SetActive(false);
            this._pagerNum = page;
            this.Init(tabType, page);
            _itemList.SetActive(true);
            // Re-shows the contents block in case the detail view had hidden it.
            if (!_contentsGroup.activeSelf)
            {
                _contentsGroup.SetActive(true);
            }
        }

        /// <summary>
        /// アイテムショップへ
        /// </summary>
        public void ItemShopButton()
        {
            CriSoundManager.sePlayCue(9105);

            // Copies the quest screen's local data into ShopViewManager's static fields before the
            // scene change, so the shop opens with the same data.
            ShopViewManager.userInfo = MainQuestViewManager.UserQuestLocalData.user_info;
            ShopViewManager.useItem = MainQuestViewManager.UserQuestLocalData.use_item;
            ShopViewManager.itemInfo = MainQuestViewManager.UserQuestLocalData.item_info;
            ShopViewManager.shopList = MainQuestViewManager.UserQuestLocalData.shop_list;
            ShopViewManager.paymentList = MainQuestViewManager.UserQuestLocalData.payment_list;
            ShopViewManager.contentsList = MainQuestViewManager.UserQuestLocalData.contents_list;

            // Sort type 20 for the materials tab, 10 for any other tab.
            if (_tabType == (int)TabType.TAB_MATERIAL)
            {
                ShopViewManager._shopSortType = 20;
            }
            else
            {
                ShopViewManager._shopSortType = 10;
            }


            // Tells the shop which scene to return to.
            ShopViewManager._sceneBackName = "03_MainQuest";
            SceneManager.NextSceneRedirect("11_Shop");
        }

        /// <summary>
        /// アイテム詳細の戻るボタン
        /// </summary>
        public void ItemDetaiBackButton()
        {
            CriSoundManager.sePlayCue(9104);
            _itemDetail.SetActive(false);
            _contentsGroup.SetActive(true);
        }

        /// <summary>
        /// 素材売却確認
        /// </summary>
        public void MaterialSellConfirm()
        {
            CriSoundManager.sePlayCue(9105);
            // Blocks NGUI input while the popup is open. MaterialSellCheckCancel turns it back on.
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
            // ヘッダアニメーションが始まってから呼ばれるのでEventDelegateを使用しています
            GameObject instance = gameObject;
            string popupType = "2_PopUp2Choice";
            NguiPopupHelper nguiPopurHelper = new NguiPopupHelper();
            // The callback names are strings invoked on this object, so renaming
            // MaterialSellCheckOK or MaterialSellCheckCancel breaks the popup buttons.
            nguiPopurHelper.CommonPopUpHelper("売却確認", "売却してよろしいですか？", instance, instance, "MaterialSellCheckOK", "MaterialSellCheckCancel", popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

        }

        /// <summary>
        /// 素材売却の確認OK
        /// </summary>
        public void MaterialSellCheckOK()
        {
            CriSoundManager.sePlayCue(9101);
            // The sell count is read from the detail view's label text and passed on as a string.
            // The request object runs by itself, and MaterialSellAPI waits for it through the
            // class's static isHttpFin.
            new Api.MaterialSellApplication(QuestItemDetailView._itemId, QuestItemDetailView.Instance.GetSellCount().GetComponent<UILabel>().text);
            StartCoroutine(MaterialSellAPI());
        }

        /// <summary>
        /// 素材売却の確認キャンセル
        /// </summary>
        public void MaterialSellCheckCancel()
        {
            CriSoundManager.sePlayCue(9106);
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
        }

        /// <summary>
        /// 素材売却
        /// </summary>
        /// <returns>コルーチン</returns>
        private IEnumerator MaterialSellAPI()
        {
            bool wait = true;
            // サーバ通信時はタッチできないようにする
            if (null == _uiCamera)
            {
                Debug.LogError("コンポーネントがないですよ");
            }

            // Disables this view's camera so nothing can be touched during the requests.
            _uiCamera.enabled = false;
            // ロード中
            UnityEngine.GameObject loadObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity);
            // Moves the loading indicator slightly below its origin.
            loadObj.transform.localPosition = new Vector3(0, -20, 0);


            // サーバー通信処理
            while (!Api.MaterialSellApplication.isHttpFin())
            {
                // Yielding a plain value makes Unity resume the coroutine on the next frame, so
                // this polls once per frame.
                yield return Api.MaterialSellApplication.isHttpFin();
            }

            // The flag is cleared before the new request so the loop below waits for this refresh
            // rather than a stale true.
            Api.QuestsApplication.success = false;

            // A second request whose completion sets QuestsApplication.success, which ends the
            // loop below.
            new Api.QuestsApplication();

            while (!Api.QuestsApplication.success)
            {
                // Yields a bool, which again waits one frame per check.
                yield return Api.QuestsApplication.success == wait;
            }

            // サーバ通信が終わったらタッチできるようにする
            _uiCamera.enabled = true;

            // The loading object removes itself.
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

            // The sell error is checked only after the quest refresh has finished. On success, the
            // currency panel, this list and the detail view are redrawn before the popup opens.
            if (null == Api.MaterialSellApplication._errorData)
            {
                //通貨ウィンドウパネル情報更新
                QuestCommonView.Instance.Init(MainQuestViewManager.UserQuestLocalData);
                //アイテム
                this.Init(_tabType, _pagerNum);
                //アイテム売却画面更新
                QuestItemDetailView.Instance.Init(QuestItemDetailView._itemId);


                GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
                // ヘッダアニメーションが始まってから呼ばれるのでEventDelegateを使用しています
                GameObject instance = gameObject;
                string popupType = "1_PopUp1Choice";
                NguiPopupHelper nguiPopurHelper = new NguiPopupHelper();
                // A single-choice popup whose OK runs CompleteOK.
                nguiPopurHelper.CommonPopUpHelper("売却完了", "売却完了しました", instance, null, "CompleteOK", string.Empty, popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

                CriSoundManager.sePlayCue(9511);
            }
            else
            {
                GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
                // ヘッダアニメーションが始まってから呼ばれるのでEventDelegateを使用しています
                GameObject instance = gameObject;
                string popupType = "1_PopUp1Choice";
                string massageTitle = "確認";
                NguiPopupHelper nguiPopurHelper = new NguiPopupHelper();
                // Shows the server's error message. No callback is bound, so nothing here
                // re-enables this view's camera.
                nguiPopurHelper.CommonPopUpHelper(massageTitle, Api.MaterialSellApplication._errorData.errorMsg, instance, null, string.Empty, string.Empty, popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            }
        }

        /// <summary>
        /// 素材売却が成功
        /// </summary>
        public void CompleteOK()
        {
            // Only plays a sound; all refreshing has already happened in the coroutine.
            CriSoundManager.sePlayCue(9105);
        }

        /// <summary>
        /// アイテム利用
        /// </summary>
        public void UserItemUseButton()
        {
            CriSoundManager.sePlayCue(9105);
            if (null != _uiCamera)
            {
                // Blocks touches until IsQuestUseItemCancel or IsUseItemHttp re-enables them.
                _uiCamera.enabled = false;
            }

            GameObject instance = gameObject;
            string popupType = "2_PopUp2Choice";
            NguiPopupHelper nguiPopurHelper = new NguiPopupHelper();
            // Callbacks are bound by name, as in MaterialSellConfirm.
            nguiPopurHelper.CommonPopUpHelper("アイテム利用", "アイテムを使用しますがよろしいですか？", instance, instance, "IsQuestUseItemOk", "IsQuestUseItemCancel", popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);


        }

        /// <summary>
        /// アイテム利用OK
        /// </summary>
        public void IsQuestUseItemOk()
        {
            CriSoundManager.sePlayCue(9105);
            // First use request, sent with "0" and "0". IsQuestUsingNowItemOk resends it with "1"
            // as the second argument.
            new Api.UserItemUseApplication(QuestItemDetailView._itemId, "0", "0");
            StartCoroutine(IsUseItemHttp());
        }

        /// <summary>
        /// アイテム利用キャンセル
        /// </summary>
        public void IsQuestUseItemCancel()
        {
            CriSoundManager.sePlayCue(9106);

            if (null != _uiCamera)
            {
                _uiCamera.enabled = true;
            }
            NguiPopupHelper _nguiPopupHelper = new NguiPopupHelper();
            // Closes the confirmation popup that is still open.
            _nguiPopupHelper.CommonPopUpDestroy();
        }

        /// <summary>
        /// アイテムを利用/利用したときにNGUIが消える
        /// </summary>
        /// <returns>コルーチン</returns>
        private IEnumerator IsUseItemHttp()
        {
            // サーバ通信時はタッチできないようにする
            if (null != _uiCamera)
            {
                _uiCamera.enabled = false;
            }

            // ロード中
            UnityEngine.GameObject loadObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity);
            loadObj.transform.localPosition = new Vector3(0, -20, 0);

            // サーバー通信処理
            while (!Api.UserItemUseApplication._success)
            {
                // Polls one frame at a time. The error branches below come after this loop, so
                // they run only once _success has become true.
                yield return Api.UserItemUseApplication._success;
            }

            // エラーの場合
            if (null != Api.UserItemUseApplication._errorData && Api.UserItemUseApplication._errorData.errorCode == "1000")
            {
                // Error code "1000" does not end the flow: the loading object is removed and a
                // two-choice popup lets the player resend with IsQuestUsingNowItemOk. This view's
                // camera stays disabled until one of the two callbacks runs.
                string errMsg = Api.UserItemUseApplication._errorData.errorMsg;
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

                // ヘッダアニメーションが始まってから呼ばれるのでEventDelegateを使用しています
                GameObject _instance = gameObject;
                NguiPopupHelper _nguiPopupHelper = new NguiPopupHelper();
                // OK resends the request through IsQuestUsingNowItemOk; Cancel re-enables input
                // and closes the popup.
                _nguiPopupHelper.CommonPopUpHelper("アイテム利用", errMsg, _instance, _instance, "IsQuestUsingNowItemOk", "IsQuestUsingNowItemCancel", "2_PopUp2Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                yield break;
            }
            else if (null != Api.UserItemUseApplication._errorData)
            {
                // Any other error removes the loading object, restores touches and shows the
                // server message.
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                if (null != _uiCamera)
                {
                    _uiCamera.enabled = true;
                }
                // Cleared so the next request's poll waits for its own completion.
                Api.UserItemUseApplication._success = false;

                GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
                GameObject errInstance = gameObject;
                NguiPopupHelper errPopupHelper = new NguiPopupHelper();
                errPopupHelper.CommonPopUpHelper("確認", Api.UserItemUseApplication._errorData.errorMsg, errInstance, null, string.Empty, string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                yield break;
            }

            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

            // サーバ通信が終わったらタッチできるようにする
            if (null != _uiCamera)
            {
                _uiCamera.enabled = true;
            }

            // Cleared on success for the same reason.
            Api.UserItemUseApplication._success = false;

            //通貨ウィンドウパネル情報更新
            QuestCommonView.Instance.Init(MainQuestViewManager.UserQuestLocalData);

            // Redraws the current tab and page so the changed counts show.
            this.Init(_tabType, _pagerNum);

            // アイテム詳細更新
            QuestItemDetailView.Instance.Init(QuestItemDetailView._itemId);

            // クエストパネルが出現していたら
            // ヘッダが更新してなくてタイトル文字が空になったりしている
            if (null != QuestPanelView.Instance && QuestPanelView.Instance.gameObject.activeSelf)
            {
                // ヘッダを戻すためにこうしてます
                // イベントストーリー一覧がアクティブなら
                // 挑戦受付 クエスト選択(conitnerpanel)　が開いていたら
                if (null != QuestSelectView.Instance && QuestSelectView.Instance.gameObject.activeSelf)
                {
                    // Restores the header title by matching the open quest list's story id against
                    // event_info.
                    string storyId = QuestSelectView.Instance.GetStoryID();
                    // イベントクエスト一覧にのみいるときのみ更新可能
                    foreach (Api.QuestInfoEntity.EventInfo evInfo in MainQuestViewManager.UserQuestLocalData.event_info)
                    {
                        if (storyId == evInfo.event_story_id)
                        {
                            // ヘッダタイトルを更新
                            QuestPanelView.Instance.GetHeaderTitleObject().GetComponent<UILabel>().text = evInfo.event_story_title;
                        }
                    }
                }

                // フレンド選択
                if (null != QuestFriendFixView.Instance && QuestFriendFixView.Instance.gameObject.activeSelf)
                {
                    // Uses the static story id of the party screen. When it is null the title is
                    // left as it is.
                    string storyId = QuestFriendFixView._story_id;
                    if (null != storyId)
                    {
                        // イベントクエスト一覧にのみいるときのみ更新可能
                        foreach (Api.QuestInfoEntity.EventInfo evInfo in MainQuestViewManager.UserQuestLocalData.event_info)
                        {
                            if (storyId == evInfo.event_story_id)
                            {
                                // ヘッダタイトルを更新
                                QuestPanelView.Instance.GetHeaderTitleObject().GetComponent<UILabel>().text = evInfo.event_story_title;
                            }
                        }
                    }
                }

            }

            // NGUIが消せないのでこういう処理になります
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
            // ヘッダアニメーションが始まってから呼ばれるのでEventDelegateを使用しています
            GameObject instance = gameObject;
            string popupType = "1_PopUp1Choice";
            NguiPopupHelper nguiPopurHelper = new NguiPopupHelper();
            nguiPopurHelper.CommonPopUpHelper("アイテム利用", "アイテムを使用しました", instance, null, "CompleteOK", string.Empty, popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

        }

        /// <summary>
        ///  利用中のアイテムで利用OK
        /// </summary>
        public void IsQuestUsingNowItemOk()
        {
            CriSoundManager.sePlayCue(9105);
            new Api.UserItemUseApplication(QuestItemDetailView._itemId, "1", "0");
            StartCoroutine(IsUseItemHttp());
        }


        /// <summary>
        ///  利用中のアイテムで利用をキャンセル
        /// </summary>
        public void IsQuestUsingNowItemCancel()
        {
            CriSoundManager.sePlayCue(9106);
            if (null != _uiCamera)
            {
                _uiCamera.enabled = true;
            }
            NguiPopupHelper _nguiPopupHelper = new NguiPopupHelper();
            _nguiPopupHelper.CommonPopUpDestroy();
        }

        /// <summary>
        /// The common shape both source list types are mapped into. Id and count are kept as
        /// strings.
        /// </summary>
        private class ItemInfo
        {
            public string itemId;
            public string itemCount;
        }

        /// <summary>
        /// アイテム一覧の切り替え.
        /// </summary>
        /// <param name="lists">アイテムリスト</param>
        /// <param name="pageNo">ページネーション番号</param>
        /// <returns>変更後アイテムリスト</returns>
        private List<ItemInfo> ParcialList(List<Api.ItemInfoEntity.MaterialList> lists, int pageNo)
        {
            List<ItemInfo> parcialItemList = new List<ItemInfo>();

            int tCount = 0;                    // トータル
            // Worked example for page 1: pageCount = 32 and tPage = 16, so items with 1-based
            // positions 17 to 32 are taken. On page 0 the first 16 are taken and the loop breaks
            // at 16.
            int pageCount = (pageNo + 1) * _maxPageNum;
            int tPage = 0;

            if (pageCount != 0)
            {
                tPage = pageCount - _maxPageNum;
            }

            ItemInfo item = null;
            foreach (Api.ItemInfoEntity.MaterialList l in lists)
            {
                // アイテム毎のカウント
                tCount++;

                // 最初のページの場合
                if (pageNo == 0)
                {
                    item = new ItemInfo();
                    item.itemId = l.material_id;
                    item.itemCount = l.material_count;
                    parcialItemList.Add(item);

                    if (tCount == _maxPageNum)
                    {
                        break;
                    }
                }
                else
                {
                    // 2ページ目以降は以下の処理
                    if (tPage < tCount && tCount <= pageCount)
                    {
                        item = new ItemInfo();
                        item.itemId = l.material_id;
                        item.itemCount = l.material_count;
                        parcialItemList.Add(item);

                        // This branch does not stop at pageCount. It keeps walking the list but
                        // adds nothing more once tCount passes 32 on page 1.
                        if (parcialItemList.Count == lists.Count)
                        {
                            break;
                        }

                    }
                }
            }

            return parcialItemList;
        }

        /// <summary>
        /// Same paging as the material overload, but reads item_id and item_count.
        /// </summary>
        private List<ItemInfo> ParcialList(List<Api.ItemInfoEntity.ItemList> lists, int pageNo)
        {
            List<ItemInfo> parcialItemList = new List<ItemInfo>();

            int tCount = 0;                    // トータル
            int pageCount = (pageNo + 1) * _maxPageNum;
            int tPage = 0;

            if (pageCount != 0)
            {
                tPage = pageCount - _maxPageNum;
            }

            ItemInfo item = null;
            foreach (Api.ItemInfoEntity.ItemList l in lists)
            {
                // アイテム毎のカウント
                tCount++;

                // 最初のページの場合
                if (pageNo == 0)
                {
                    item = new ItemInfo();
                    item.itemId = l.item_id;
                    item.itemCount = l.item_count;
                    parcialItemList.Add(item);

                    if (tCount == _maxPageNum)
                    {
                        break;
                    }
                }
                else
                {
                    // 2ページ目以降は以下の処理
                    if (tPage < tCount && tCount <= pageCount)
                    {
                        item = new ItemInfo();
                        item.itemId = l.item_id;
                        item.itemCount = l.item_count;
                        parcialItemList.Add(item);

                        if (parcialItemList.Count == lists.Count)
                        {
                            break;
                        }

                    }
                }
            }

            return parcialItemList;
        }
    }
}

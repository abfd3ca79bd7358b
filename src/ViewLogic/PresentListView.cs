/*
 * Shows the present list one page at a time from UserQuestLocalData.gift_info and sends a receive
 * request for the presents in the grid. The current page, page count and grid offset are static,
 * so a reopened list resumes on the same page until CloseModal resets it to 1. NextButton and
 * BackButton clear the grid, move the page number and rerun Init, which rebuilds the labels,
 * arrows and item panels. ReciveAllButton joins the panel names into one request, and IsHttpFin
 * waits on it and opens a popup whose button calls OkConfirm or one of the error handlers.
 */
using UnityEngine;
using System.Collections;
using System;
using Extention;
using Api;
using Helper;
using ButtonManager;

namespace ViewLogic
{
    public class PresentListView : SingletonMonoBehaviourFast<PresentListView>
    {
        [SerializeField]
        //スクロールビュー
        private UIScrollView _scrollViewPanel;

        //スクロールビュー内 親オブジェクト
        [SerializeField]
        private GameObject _parentObj;

        //スクロールビュー内 グリッド情報
        [SerializeField]
        private UIGrid _uiGrid;

        //最大ページ数表示ラベル
        [SerializeField]
        private UILabel _maxPageNo;

        [SerializeField]
        private GameObject _backButton;

        [SerializeField]
        private GameObject _nextButton;

        [SerializeField]
        private UILabel _noPresentLabel;

        //最大ページ数
        private static int _maxPageNumber;

        //通算Init回数
        private static int _pagerCount;

        //スクロールビュー 子要素計算用
        private static float _gridHeight;

        //プレゼント専用のページ番号
        static int _presentViewCurrentPageNo = 1;

        /// <summary>
        /// Counts the panels created in the current page build. It sets each panel's row and tween
        /// delay.
        /// </summary>
        private float _i = 1f;

        /// <summary>
        /// Stagger divisor: with the default of 4, panel n waits n / 4 seconds.
        /// </summary>
        public float _adustAnimationModal = 4f;

        /// <summary>
        /// Static reference that none of the methods here read or write.
        /// </summary>
        static GameObject go;


        public void Init()
        {
            //最初はbackボタンを表示させる。
            if (_backButton != null)
            {
                // Both arrows start visible. Init hides them below on the first or last page, or
                // when there are no presents.
                _backButton.SetActive(true);
            }

            //最初はnextボタンを表示させる
            if (_nextButton != null)
            {
                _nextButton.SetActive(true);
            }

            // Clears the grid before rebuilding. Destroy removes the old panels only at the end of
            // the frame.
            if (_uiGrid != null)
            {
                //現在のページを破棄
                TransformChildDestroy();
            }


            // スクロールビューのリセット
            if (_scrollViewPanel != null)
            {
                _scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
                _scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3(0f, 0f, 0f);
                _scrollViewPanel.GetComponent<SpringPanel>().enabled = true;
                _scrollViewPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
                // Resets the drag, spring target, position and clip offset so that every page
                // opens from the same scroll position.
                _scrollViewPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 165f);
            }

            /* 以下 ボタン生成処理 */
            if ((MainQuestViewManager.UserQuestLocalData.gift_info != null))
            {
                //グリッド幅を初期化
                _gridHeight = 0;

                //生成回数カウント
                _i = 0;


                // An empty gift_info list builds nothing and also skips the back-button check and
                // the page count increase.
                if (MainQuestViewManager.UserQuestLocalData.gift_info.Count > 0)
                {

                    foreach (var gi in MainQuestViewManager.UserQuestLocalData.gift_info)
                    {
                        // An all_count of "0" in any entry hides both arrows, shows "0 / 0" and
                        // the no-presents text, then returns before the back-button check and the
                        // page count increase.
                        if (gi.all_count == "0")
                        {
                            //ボタンなどを非表示
                            if (_nextButton != null)
                            {
                                _nextButton.SetActive(false);
                            }

                            if (_backButton != null)
                            {
                                _backButton.SetActive(false);
                            }

                            if (_maxPageNo != null)
                            {
                                _maxPageNo.text = "0 / 0";
                            }

                            if (_noPresentLabel != null)
                            {
                                _noPresentLabel.text = "プレゼントがありません";
                            }

                            return;
                        }
                        else
                        {
                            if (_noPresentLabel != null)
                            {
                                _noPresentLabel.text = string.Empty;
                            }

                            //↓サーバーから送られてくる毎に設定
                            _maxPageNumber = int.Parse(gi.max_page_no);

                            //最終ページでは次へボタンを非表示にする
                            if (int.Parse(gi.max_page_no) <= _presentViewCurrentPageNo)
                            {
                                // When max_page_no is at or below the current page, the page is
                                // clamped down to it and Next is hidden. This path needs
                                // _nextButton and _maxPageNo assigned. For example, page 4 with
                                // max_page_no "3" becomes page 3, labeled "3 / 3".
                                if (int.Parse(gi.max_page_no) < _presentViewCurrentPageNo)
                                {
                                    _presentViewCurrentPageNo = int.Parse(gi.max_page_no);
                                }

                                _nextButton.SetActive(false);
                            }

                            _maxPageNo.text = _presentViewCurrentPageNo + " / " + gi.max_page_no;

                            //現在のページに表示する情報
                            foreach (var gpl in gi.page_list)
                            {
                                //リストの番号を参照しているのでマイナスしてあげる
                                if (gpl.page_no == (_presentViewCurrentPageNo - 1).ToString())
                                {
                                    // page_no is zero-based, so page 1 shows the items whose
                                    // page_no is "0". A page with no matching entry creates no
                                    // panels.
                                    foreach (var gfl in gpl.item_list)
                                    {
                                        //子要素配置
                                        GameObject _UiParent = Instantiate(Resources.Load("Prefab/ScrollView/92_PresentListPanel"), Vector3.zero, Quaternion.identity) as GameObject;
                                        _UiParent.SetActive(true);

                                        // The gift id becomes the panel name, and ReciveAllButton
                                        // reads these names to build its request.
                                        _UiParent.name = gfl.gift_id;

                                        Transform _uiTransform = _UiParent.transform;

                                        _uiTransform.parent = _parentObj.transform;

                                        _uiTransform.localScale = new Vector3(1f, 1f, 1f);
                                        _uiTransform.localPosition = new Vector3(-400f, 0, 0);

                                        _UiParent.GetComponent<PresentItem>().Init(gfl);
                                        // アニメーションフレーム調整
                                        float _delayTime = _i / _adustAnimationModal;
                                        // アニメーション先の値計算
                                        float _gridHeightCal = _gridHeight - _uiGrid.cellHeight * _i;

                                        //_iが0の時グリッドの高さを0に
                                        if (_i == 0)
                                        {
                                            // The target is the static _gridHeight minus
                                            // cellHeight times _i, and the first panel is fixed at
                                            // 0. With _gridHeight 0 and a cellHeight of 120,
                                            // panels sit at 0, -120 and -240 and start 0, 0.25 and
                                            // 0.5 seconds late.
                                            _gridHeightCal = 0;
                                        }
                                        TweenPositionMove(_UiParent, _delayTime, _gridHeightCal);
                                        _i = _i + 1;
                                    }
                                }

                            }
                        }
                    }

                    //1ページ目では戻るボタンを非表示
                    if (_presentViewCurrentPageNo == 1)
                    {
                        // Back is hidden on page 1 once the build is done, overriding the show at
                        // the top of Init.
                        if (_backButton != null)
                        {
                            _backButton.SetActive(false);
                        }
                    }

                    //カウント数を加算
                    _pagerCount++;

                }
            }
            else
            {
                Debug.LogError(" データがありませーん ");
            }
        }

        //ページが変わらなかったときだけ表示
        public void ReciveAfterInit()
        {
            // Refreshes only the empty or non-empty state and does not rebuild panels. An
            // all_count of "0" hides the arrows and shows "0 / 0" with the no-presents text.
            // Otherwise the text is cleared.
            foreach (var gi in MainQuestViewManager.UserQuestLocalData.gift_info)
            {
                if (gi.all_count == "0")
                {
                    //ボタンなどを非表示
                    if (_nextButton != null)
                    {
                        _nextButton.SetActive(false);
                    }

                    if (_backButton != null)
                    {
                        _backButton.SetActive(false);
                    }

                    if (_maxPageNo != null)
                    {
                        _maxPageNo.text = "0 / 0";
                    }

                    if (_noPresentLabel != null)
                    {
                        _noPresentLabel.text = "プレゼントがありません";
                    }

                    return;
                }
                else
                {
                    if (_noPresentLabel != null)
                    {
                        _noPresentLabel.text = string.Empty;
                    }
                }
            }
        }


        public void NextButton()
        {
            //現在のページを破棄
            TransformChildDestroy();

            if (_backButton != null)
            {
                // Moving forward always makes Back available. Init hides Next again if the new
                // page is the last one.
                _backButton.SetActive(true);
            }

            CriSoundManager.sePlayCue(9107);

            _presentViewCurrentPageNo++;

            Init();
        }

        public void BackButton()
        {
            //現在のページを破棄
            TransformChildDestroy();

            CriSoundManager.sePlayCue(9107);

            if (_nextButton != null)
            {
                // Next is shown again when leaving the last page, or when pressed on page 1. This
                // happens before the page number drops by one and Init rebuilds.
                if (_presentViewCurrentPageNo == _maxPageNumber)
                {
                    _nextButton.SetActive(true);
                }

                if (_presentViewCurrentPageNo == 1)
                {
                    _nextButton.SetActive(true);
                }
            }

            _presentViewCurrentPageNo--;

            Init();
        }

        public void ReciveAllButton()
        {
            if (_uiGrid == null)
            {
                Debug.LogError("コンポーネントが付いてないよ！！！");
            }

            // Nothing is sent when the grid has no children.
            if (_uiGrid.transform.childCount > 0)
            {
                CriSoundManager.sePlayCue(9105);

                //スクロールビュー内のギフトIDを詰めるための配列
                string[] _childList = new string[_uiGrid.transform.childCount];

                // Each grid child's name is sent as one id, and Init names panels after their
                // gift_id. For example, children "12" and "15" join to "12,15".
                for (int i = 0; i < _uiGrid.transform.childCount; i++)
                {
                    //ギフトIDを取得　配列に保存
                    _childList[i] = _uiGrid.transform.GetChild(i).name;
                }

                //配列を文字列に
                string str = String.Join(",", _childList);

                // Creates the request with the joined ids. IsHttpFin then polls
                // PresentReciveApplication's static state for the outcome.
                new PresentReciveApplication(str);
                StartCoroutine(IsHttpFin());
            }
        }

        // 通信完了するまで待機
        IEnumerator IsHttpFin()
        {
            // Blocks input to this list and to the menu layer while the request runs.
            // PresentReciveHttpPopupOk and OkConfirm switch it back.
            PresentLayerHandler(true);
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            // Yields once per frame until isHttpFin reports completion.
            while (!PresentReciveApplication.isHttpFin())
            {
                yield return PresentReciveApplication.isHttpFin();
            }

            // エラーだった時はエラー処理
            if (PresentReciveApplication._errorData != null)
            {
                // Error code "9999" gets a popup whose OK retries the whole receive through
                // PresentReciveHttpErrorOk. Any other error's OK goes to PresentReciveHttpPopupOk,
                // which unblocks input and rebuilds the page.
                if (PresentReciveApplication._errorData.errorCode == "9999")
                {

                    var errMsg = PresentReciveApplication._errorData.errorMsg;
                    NguiPopupHelper nph = new NguiPopupHelper();
                    nph.CommonPopUpHelper("プレゼント", errMsg, gameObject, gameObject, "PresentReciveHttpErrorOk",
                        string.Empty,
                        "1_PopUp1Choice",
                        "O K",
                        "キャンセル",
                        NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                else
                {
                    var errMsg = PresentReciveApplication._errorData.errorMsg;
                    NguiPopupHelper nph = new NguiPopupHelper();
                    nph.CommonPopUpHelper("プレゼント", errMsg, gameObject, gameObject, "PresentReciveHttpPopupOk",
                        string.Empty,
                        "1_PopUp1Choice",
                        "O K",
                        "キャンセル",
                        NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                yield break;
            }

            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

            var uicm = transform.parent.GetComponent<UICamera>();

            // The parent UICamera stays disabled until OkConfirm turns it back on.
            uicm.enabled = false;

            GameObject _instance = gameObject;
            /* 通信完了 */
            NguiPopupHelper nnph = new NguiPopupHelper();
            nnph.CommonPopUpHelper("プレゼント", "プレゼントを受取りました", _instance, _instance, "OkConfirm",
                string.Empty,
                "1_PopUp1Choice",
                "O K",
                "キャンセル",
                NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING
                );
            //ページング処理


            PresentReciveApplication._success = false;

            // Steps back one page unless already on page 1, so page 3 becomes 2. QuestCommonView
            // and this list are then rebuilt from the static data as it stands at this point,
            // before OkConfirm reloads it.
            if (1 < _presentViewCurrentPageNo) _presentViewCurrentPageNo--;

            SingletonMonoBehaviourFast<QuestCommonView>.Instance.Init(MainQuestViewManager.UserQuestLocalData);
            SingletonMonoBehaviourFast<PresentListView>.Instance.Init();
                
        }

        public void OkConfirm()
        {
            // After the cue, replaces the shared data with the saved "user_quest" entry. The Init
            // in IsHttpFin ran before this reload.
            CriSoundManager.sePlayCue(9105);
            /* 通信完了 続き */
            MainQuestViewManager.UserQuestLocalData = MainQuestPrefs.MainQuestLoad<QuestInfoEntity.UserQuest>("user_quest");


            //再度画面大丈夫ですよ
            var uicm = transform.parent.GetComponent<UICamera>();

            uicm.enabled = true;

            NguiPopupHelper nnph = new NguiPopupHelper();

            nnph.CommonPopUpDestroy();

            PresentLayerHandler(false);
        }


        //通信エラー時
        public void PresentReciveHttpErrorOk()
        {
            // Resends the request for the grid's current children before closing the popup.
            // IsHttpFin keeps input blocked meanwhile.
            ReciveAllButton();

            NguiPopupHelper nnph = new NguiPopupHelper();

            nnph.CommonPopUpDestroy();
        }

        //エラーポップアップ確認時
        public void PresentReciveHttpPopupOk()
        {
            CriSoundManager.sePlayCue(9105);
            // After a non-9999 error, unblocks input and rebuilds the current page.
            PresentLayerHandler(false);
            Init();

            NguiPopupHelper nnph = new NguiPopupHelper();

            nnph.CommonPopUpDestroy();
        }

        private void PresentLayerHandler(bool isIgnore)
        {
            if (isIgnore)
            {
                SingletonMonoBehaviourFast<MainQuestButtonManager>.Instance.MenuLayerHandler(true);
                // Moving every object under this list to the Ignore Raycast layer takes it out of
                // raycast input. Passing false restores the UI layer.
                LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            else
            {
                SingletonMonoBehaviourFast<MainQuestButtonManager>.Instance.MenuLayerHandler(false);
                LayerManager.SetAllLayerChange(gameObject.transform, LayerMask.NameToLayer("UI"));
            }
        }

        //スクロールビュー破棄
        public void CloseModal()
        {

            // Also resets the static page, so the next opening starts at page 1.
            TransformChildDestroy();
            //ページ数の初期化。
            _presentViewCurrentPageNo = 1;
        }

        private void TransformChildDestroy()
        {
            if (_uiGrid.transform.childCount > 0)
            {
                // Destroy is deferred to the end of the frame, so childCount is stable during the
                // loop and all children are removed. _uiGrid must be assigned.
                for (int i = 0; i < _uiGrid.transform.childCount; i++)
                {
                    Destroy(_uiGrid.transform.GetChild(i).gameObject);
                }
            }
        }

        // tween positionを使用して、「PresentListPanel」を生成時にアニメーションさせるメソッド
        // targetG, アニメーションをさせる対象
        // delayTime, 待ち時間
        // gridHeight, 移動先の高さ

        private void TweenPositionMove(GameObject targetG, float delayTime, float gridHeight)
        {
            TweenPosition _tweenPosition = targetG.GetComponent<TweenPosition>();

            if (_tweenPosition == null)
            {
                return;
            }

            // Works the same slide-in as MapSelectView: from the panel's current x (-400) at its
            // final height to x 0, started by Begin over 0.5 seconds. A panel without a
            // TweenPosition stays where it was placed.
            _tweenPosition.from = new Vector3(targetG.transform.localPosition.x, gridHeight, 0f);
            _tweenPosition.to = new Vector3(0f, gridHeight, 0f);
            _tweenPosition.value = new Vector3(targetG.transform.localPosition.x, gridHeight, 0f);
            _tweenPosition.delay = delayTime;

            TweenPosition.Begin(targetG, 0.5f, new Vector3(0f, gridHeight, 0f));
        }

        private GameObject GetGameObjectFast(string objName = "")
        {
            // Looks up a child of the parent transform by name and logs when none is found. The
            // returned GameObject is read from that lookup result.
            var target = transform.parent.FindChild(objName);

            if (target == null) Debug.LogError("ヒエラルキー上にデータがないよー ");

            return target.gameObject;
        }
    }
}

/*
 * Handles the raid boss screens' button presses. Each public handler plays a sound cue and shows
 * or hides one of the serialized panels or popups. Many also restyle tab buttons, either on the
 * RaidBossView singleton or inside the ranking panels, by nudging them up or down and swapping
 * their NGUI sprite depths. Handlers that need the server create an Api.* request object and start
 * a coroutine. That coroutine disables the UI camera, shows a loading prefab, polls once per frame
 * until the request reports done, and then rebuilds the view from the updated static data. Battle
 * starts fill the LoadingManager static fields and _sceneState before creating
 * Api.RaidBossStartApplication, and RaidBattleStartApi turns its result into a scene redirect or a
 * popup. Comment posting on sub-platform 6 takes a detour through a text inspection request, and
 * Update polls for its result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ButtonManager
{	
    /// <summary>
    /// Singleton MonoBehaviour reached through Instance, including from inside its own coroutines.
    /// Most handlers assume RaidBossView.Instance exists and read or write its shared state:
    /// _nowMoving, _nowallUserEventWindow, _ListGropShow and _DragDisable. Tab styling depends on
    /// depth values, so a tab's current sprite depth is what tells these methods whether it is the
    /// selected one.
    /// </summary>
    public class RaidBossButtonManager : SingletonMonoBehaviourFast<RaidBossButtonManager>
    {
        //raidのUIカメラ
        [SerializeField]
        private UICamera _uiCamera;

        //RaidBossHome
        [SerializeField]
        private GameObject _raidHome;

        //召喚リストパネル
        [SerializeField]
        private GameObject _raidSummonList;

        //募集パネル
        [SerializeField]
        private GameObject _raidRecuitment;

        //RaidBoss詳細
        [SerializeField]
        private GameObject _raidBossDetail;

        //コンバットリードパネル
        [SerializeField]
        private GameObject _raidCombatReady;

        //DeSkList
        [SerializeField]
        private GameObject _deckList;

        //RaidBossBattleConfirmPopUp
        [SerializeField]
        private GameObject _retryBattleConfirmPopup;

        //RaidBoss概要(説明)
        [SerializeField]
        private  GameObject _raidDescription;

        //RaidBoss全体イベント説明
        [SerializeField]
        private  GameObject _raidAbyssEventDescription;

        //全体イベントボタン
        [SerializeField]
        private  GameObject _allUserEvent;

        //消費リソース選択ポップアップ
        [SerializeField]
        private  GameObject _selectResourcePopup;

        //Footer
        [SerializeField]
        private GameObject _footerCommonMenu;

        /// <summary>
        /// Only handed out through GetContentDownloadEngine; nothing else in this class reads it.
        /// </summary>
        [SerializeField]
        private Helper.ContentDownloadEngine _contentDownloadEngine;

        //戦闘シーンに使う変数
        public static int _sceneState;

        //ゲート開放ポップアップ
        [SerializeField]
        private GameObject _GateReleasePopup;

        //報酬ポップアップ
        [SerializeField]
        private GameObject _RewardPopup;

        //マッチングポップアップ
        [SerializeField]
        private GameObject _MatchingPopup;

        //コメントポップアップ
        [SerializeField]
        private GameObject _DissCommentPopup;

        //コメント入力ポップアップ
        [SerializeField]
        private GameObject _DissCommentInputPopup;

        //戦闘開始ポップアップ
        [SerializeField]
        private GameObject _battleCheckPopup;

        //RaidRankingListCanvas
        [SerializeField]
        private GameObject _raidRankingList;

        [SerializeField]
        private UICamera _nguiBaseUICamera;

        //RaidBossWebView
        [SerializeField]
        private GameObject _raidWebView;

        /// <summary>
        /// Paging arrows for the RaidBossView panels. They are hidden whenever the all-user event
        /// "now battle" list (kind 3) is built. They are shown again when event mode is left, or
        /// when the event finished list (kind 4) has at least one entry.
        /// </summary>
        [SerializeField]
        GameObject _upArrowButton;

        [SerializeField]
        GameObject _downArrowButton;
        /// <summary>
        /// Set by DissCommentPopupSendAPIButton on sub-platform 6 when a comment is sent for
        /// inspection. Update clears it as soon as a non-Wait result arrives, so each inspection
        /// result is acted on once.
        /// </summary>
        private bool _torvatraUserNameApi = false;

        //↑ここまで変数一覧    ↓ここからは関数

        public enum BATTLE_TYPE_ID
        {
            /// <summary>
            /// These values travel as decimal strings in LoadingManager._battle_type_id and the
            /// start request; for example, BATTLE_RETRY_USE_ORB becomes "5".
            /// FromBattleReadyToBattleScene parses the string back to an int to decide which
            /// resource check to run.
            /// </summary>
            SUMMON_MATERIAL  = 1,
            TICKET  = 2,
            MATCHING  = 3,
            /// <summary>
            /// Types 4 and 5 are picked from raid_info.next_battle_flag outside event mode: "1"
            /// gives BATTLE_RETRY_NO_RISK, and any other value gives BATTLE_RETRY_USE_ORB.
            /// </summary>
            BATTLE_RETRY_NO_RISK  = 4,
            BATTLE_RETRY_USE_ORB  = 5,
            /// <summary>
            /// Used only for all-user event retries when
            /// RaidBossRetryBattleConfirmManager._fromGoldToOrb is false. It triggers a comparison
            /// of the user's gold against raid_info.gold before the request is sent.
            /// </summary>
            GOLD  = 6
        };
        /// <summary>
        /// Stored as an int in the static _sceneState. GateReleasePopupOKButton writes FROM_SUMMON
        /// and FromBattleReadyToBattleScene writes FROM_RETRY_BATTLE; MatchingPopupOKButton leaves
        /// the previous value in place.
        /// </summary>
        public enum SCENE_STATE
        {
            FROM_SUMMON  = 0,
            FROM_RETRY_BATTLE = 1
        };

        /// <summary>
        /// Every request coroutine disables this camera while waiting and re-enables it afterwards.
        /// They dereference it even after logging that it is null, so it must be assigned in the
        /// inspector.
        /// </summary>
        public UICamera GetUICamera() {
            return _uiCamera;
        }
        public GameObject GetRaidHome() {
            return _raidHome;
        }

        public GameObject GetRaidSummon() {
            return _raidSummonList;
        }

        public  GameObject GetRaidCombatReady() {
            return _raidCombatReady;
        }

        public GameObject GetDeckList() {
            return _deckList;
        }

        public  GameObject GetRetryBattleConfirmPopup() {
            return _retryBattleConfirmPopup;
        }

        public Helper.ContentDownloadEngine GetContentDownloadEngine(){
            return _contentDownloadEngine;
        }

        /// <summary>
        /// Runs every frame but does real work only while an inspection is pending on sub-platform
        /// 6 and TorvatraApiHelper._apiResult has moved off Wait. On Succeed, it posts the comment
        /// the same way the non-inspection path does. On any other non-Wait result, it shows an
        /// error popup and posts nothing.
        /// </summary>
        void Update(){
            // DMMの場合 かつ 名前判定APIの実行中 かつ 判定結果を受けてから処理
            if(ApiData._subPlatformId == 6 && _torvatraUserNameApi && Helper.TorvatraApiHelper._apiResult != (int)Helper.TorvatraApiHelper.TorvatraHttpState.Wait){
                //名前OK
                if(Helper.TorvatraApiHelper._apiResult == (int)Helper.TorvatraApiHelper.TorvatraHttpState.Succeed)
                {
                    // The flag is cleared first, in this branch and the other, because _apiResult
                    // keeps its value. Without this, the next frame would post the comment again
                    // or reopen the popup.
                    _torvatraUserNameApi = false;
                    // コメント書き込みAPI
                    string comment = _DissCommentInputPopup.transform.GetChild(0).GetComponent<UIInput>().label.text; 
                    // The request object is created and discarded. Its completion is observed only
                    // through the static RaidBossDissApplication.isHttpFin, which
                    // isHttpDissSendFin polls.
                    new Api.RaidBossDissApplication(Api.RaidBossBattleApplication._localData.raid_info.raid_id, comment);
                    
                    StartCoroutine(isHttpDissSendFin());

                }else{
                    _torvatraUserNameApi = false;
                    // エラーのポップアップを表示
                    Helper.NguiPopupHelper nguiPopupHelper = new Helper.NguiPopupHelper();
                    // Both target objects are this gameObject and both method names are empty, so
                    // the popup names no handler here. The unsent comment stays in the input
                    // field.
                    nguiPopupHelper.CommonPopUpHelper("入力確認","使用できない文字が含まれています", this.gameObject, this.gameObject, string.Empty, string.Empty, "1_PopUp1Choice", "O K", "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

                }

            }
        }

        //RaidBossパネル(Up)で下端に行ってるやつを上端に送る
        public void RaidPanelUpArrowButton(){
            // Delegates paging to RaidBossView; the arrow GameObjects themselves are shown and
            // hidden by the list-kind handlers below.
            ViewLogic.RaidBossView.Instance.UpPanelSwipe();
        }

        //RaidBossパネル(Down)で上端に行ってるやつを下端に送る
        public void RaidPanelDownArrowButton(){
            ViewLogic.RaidBossView.Instance.DownPanelSwipe();
        }

        //WebViewのオンボタン
        public void RaidWebViewOnButton(){
            // Dragging the RaidBossView panels is disabled while the web view is open.
            // RaidWebViewOffButton clears the flag again.
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            _raidWebView.SetActive(true);
            ViewLogic.RaidBossView.Instance._DragDisable = true;
        }

        //WebViewのオフボタン
        public void RaidWebViewOffButton(){
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CANCEL);
            // If the web view's loading indicator still exists when the view is closed, it is
            // destroyed first so it does not outlive its parent panel.
            if ( _raidWebView.GetComponent<RaidWebview>().loadingObj != null)
            {
                Destroy(_raidWebView.GetComponent<RaidWebview>().loadingObj);
            }
            _raidWebView.SetActive(false);
            ViewLogic.RaidBossView.Instance._DragDisable = false;
        }

        /// <summary>
        /// Switches the home list to the summon tab, which is list kind 0, and is ignored while
        /// RaidBossView reports _nowMoving. Grouped display is turned off when the local data has
        /// exactly one raid group. For example, raid_group_list.Count == 1 sets _ListGropShow to
        /// false, and 2 or more sets it to true. RaidHomeWindowHttp repeats this same sequence when
        /// returning from the summon screen.
        /// </summary>
        public void RaidHomeSummonButton()
        {
            if(ViewLogic.RaidBossView.Instance._nowMoving)
                return;
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(ViewLogic.RaidBossViewManager._raidBossLocalData.raid_group_list.Count == 1)
                ViewLogic.RaidBossView.Instance._ListGropShow = false;
            else
                ViewLogic.RaidBossView.Instance._ListGropShow = true;
            ViewLogic.RaidBossView.Instance.CreatePanelList(0,0);
                // The summon tab is raised by 10 only if its depth still says OFF, so a second
                // press does not lift it twice. Any other tab whose depth says ON is lowered by
                // 10. For example, summon at y 0 (OFF) and now-battle at y 10 (ON) end at summon y
                // 10 and now-battle y 0.
                Vector3 posci = new Vector3();

                if(ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth == RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_OFF)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition;
                    posci.y = posci.y + 10f;
                    ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition = posci;
                }

                if(ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition = posci;
                }

                if(ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition = posci;
                }
                // The depths are written only after the position checks above, because those
                // checks read the old depths to learn which tab was selected. The selected tab
                // gets both its base and back (child 0) sprite set to ON values, and the other two
                // get OFF values.
                ViewLogic.RaidBossView.Instance.GetSummonButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_BACK_DEPTH_ON;
                ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_ON;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth     = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth       = RaidBossViewConstant.FINITSH_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth = RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_OFF;

        }

        //召喚inソート時のレコードクリック時にグループに戻る
        public void RaidHomeSummonBackToGroupButton()
        {
            // Used from a record in the ungrouped summon list. It forces grouped display and
            // rebuilds list kind 0 without touching the tab positions or depths, since the summon
            // tab is already the selected one.
            if(ViewLogic.RaidBossView.Instance._nowMoving)
                return;
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            ViewLogic.RaidBossView.Instance._ListGropShow = true;
            ViewLogic.RaidBossView.Instance.CreatePanelList(0,0);
        }

        /// <summary>
        /// Shows the "now battle" tab. In all-user event mode it builds list kind 3 and hides the
        /// paging arrows; otherwise it builds list kind 1. Grouped display is always forced on, and
        /// the decide cue plays only after the restyle.
        /// </summary>
        public void RaidHomeBattleNowButton()
        {
            if(ViewLogic.RaidBossView.Instance._nowMoving)
                return;
            ViewLogic.RaidBossView.Instance._ListGropShow = true;
            if(ViewLogic.RaidBossView.Instance._nowallUserEventWindow)
            {
                _upArrowButton.SetActive(false);
                _downArrowButton.SetActive(false);
                ViewLogic.RaidBossView.Instance.CreatePanelList(3,0);
            }
            else
                ViewLogic.RaidBossView.Instance.CreatePanelList(1,0);

                Vector3 posci = new Vector3();

                // This tab is raised by 10 on each press without a depth check. Only the summon
                // and finished tabs are checked for an ON depth before being lowered.
                posci = ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition;
                posci.y = posci.y + 10f;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition = posci;

                if(ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth == RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition = posci;
                }

                if(ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition = posci;
                }

                // The final depths mark the now-battle tab as ON and the other two as OFF. These
                // are the values the next handler's position checks will read.
                ViewLogic.RaidBossView.Instance.GetSummonButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_BACK_DEPTH_ON;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth     = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_ON;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth       = RaidBossViewConstant.FINITSH_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth = RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_OFF;
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
        }
        /// <summary>
        /// Shows the finished-battle tab. In event mode it builds list kind 4 and turns the paging
        /// arrows on only if all_user_battle_finish_list has entries. Outside event mode it builds
        /// list kind 2 and leaves the arrows alone.
        /// </summary>
        public void RaidHomeBattleFinishedButton()
        {
            if(ViewLogic.RaidBossView.Instance._nowMoving)
                return;
            if(ViewLogic.RaidBossView.Instance._nowallUserEventWindow)
            {
                // With zero finished entries, the arrows keep their current state, for example
                // still hidden after the event now-battle list was shown.
                if(ViewLogic.RaidBossViewManager._raidBossLocalData.all_user_battle_finish_list.Count > 0)
                {
                    _upArrowButton.SetActive(true);
                    _downArrowButton.SetActive(true);
                }
                ViewLogic.RaidBossView.Instance.CreatePanelList(4,0);
            }
            else
                ViewLogic.RaidBossView.Instance.CreatePanelList(2,0);
                // The finished tab is raised by 10 unconditionally, and the summon and now-battle
                // tabs are lowered only when their depth currently says ON.
                Vector3 posci = new Vector3();
                posci = ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition;
                posci.y = posci.y + 10f;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition = posci;

                if(ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth == RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition = posci;
                }

                if(ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition = posci;
                }

                ViewLogic.RaidBossView.Instance.GetSummonButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth     = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth       = RaidBossViewConstant.FINITSH_LIST_BUTTON_BACK_DEPTH_ON;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth = RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_ON;
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
        }

        //RaidBossHome画面を開く
        public void OpenRaidDescription()
        {
            // The null check guards only the panel and drag-lock change; the confirm cue plays
            // even when no description panel is assigned.
            if(_raidDescription != null)
            {
                _raidDescription.SetActive(true);
                ViewLogic.RaidBossView.Instance._DragDisable = true;
            }
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CONFIRM);
        }

        /// <summary>
        /// Same pattern as OpenRaidDescription, applied to the all-user event description panel.
        /// </summary>
        public void OpenRaidAllUserAbyssDescription()
        {
            if(_raidAbyssEventDescription != null)
            {
                _raidAbyssEventDescription.SetActive(true);
                ViewLogic.RaidBossView.Instance._DragDisable = true;
            }
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CONFIRM);
        }


        /// <summary>
        /// Mirrors OpenRaidDescription: it hides the panel and re-enables dragging only if the
        /// panel exists, and the cancel cue plays either way.
        /// </summary>
        public void BackRaidDescription()
        {
            if(_raidDescription != null)
            {
                _raidDescription.SetActive(false);
                ViewLogic.RaidBossView.Instance._DragDisable = false;
            }
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CANCEL);
        }

        /// <summary>
        /// Mirrors OpenRaidAllUserAbyssDescription, releasing the drag lock that it set.
        /// </summary>
        public void BackRaidAbyssEventDescription()
        {
            if(_raidAbyssEventDescription != null)
            {
                _raidAbyssEventDescription.SetActive(false);
                ViewLogic.RaidBossView.Instance._DragDisable = false;
            }
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CANCEL);
        }

        #pragma warning disable 0414
        /// <summary>
        /// Toggles all-user event mode on RaidBossView; it does not only turn it on. It returns
        /// without any change while _nowMoving is set. isHttpBattleRetryFin also calls it with
        /// default arguments, so from there it flips whatever mode is current.
        /// </summary>
        public void AllUserEventOn(GameObject obj = null,bool isSound = true)
        {
            if(ViewLogic.RaidBossView.Instance._nowMoving)
                return;
            // The cue is skipped only when obj is null and isSound is false. The defaults (null,
            // true) still play it.
            if(obj != null || isSound)
                CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            // Leaving event mode: the summon and finished tabs are re-activated and the home list
            // returns to the summon tab via RaidHomeSummonButton. That call plays its own decide
            // cue as well.
            if(ViewLogic.RaidBossView.Instance._nowallUserEventWindow)
            {
                ViewLogic.RaidBossView.Instance._nowallUserEventWindow = false;
                ViewLogic.RaidBossView.Instance.GetSummonButton().SetActive(true);
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().SetActive(true);
                RaidHomeSummonButton();

                // The now-battle tab's back sprite switches between "btn_trybattle_on" in event
                // mode and "btn_nowonbattle_on" outside it. Every path that leaves event mode
                // resets it here or in AllUserEventOff.
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName  = "btn_nowonbattle_on";
                
                // The event and description buttons swap layering between modes. Outside event
                // mode the child is depth 9 and the base is depth 10, and the entering branch
                // below reverses this to 10 and 9.
                ViewLogic.RaidBossView.Instance.GetAllUserEventButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = 9;
                ViewLogic.RaidBossView.Instance.GetAllUserEventButton().transform.GetComponent<UISprite>().depth   = 10;
                ViewLogic.RaidBossView.Instance.GetRaidDescriptionButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = 9;
                ViewLogic.RaidBossView.Instance.GetRaidDescriptionButton().GetComponent<UISprite>().depth   = 10;

                // The copied event panel is hidden and the paging arrows come back, undoing what
                // the entering branch and the kind 3 list did.
                ViewLogic.RaidBossView.Instance.GetAllUserEventPanelCopy().SetActive(false);
                _upArrowButton.SetActive(true);
                _downArrowButton.SetActive(true);
            }else{
                // Entering event mode: the list is rebuilt as kind 3 with grouped display, and the
                // paging arrows are hidden.
                ViewLogic.RaidBossView.Instance._ListGropShow = true;
                ViewLogic.RaidBossView.Instance.CreatePanelList(3,0);
                _upArrowButton.SetActive(false);
                _downArrowButton.SetActive(false);

                Vector3 posci = new Vector3();

                // Now-battle is raised by 10 only if its depth says OFF, and summon or finished
                // tabs marked ON are lowered by 10. This is the same rule the tab handlers use, so
                // positions stay in step with depths.
                if(ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_OFF)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition;
                    posci.y = posci.y + 10f;
                    ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition = posci;
                }

                if(ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth == RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition = posci;
                }

                if(ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition = posci;
                }

    
                // Only the summon button is deactivated. The finished tab stays visible, and in
                // event mode RaidHomeBattleFinishedButton uses it to build list kind 4.
                ViewLogic.RaidBossView.Instance._nowallUserEventWindow = true;
                ViewLogic.RaidBossView.Instance.GetSummonButton().SetActive(false);
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_BACK_DEPTH_ON;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth     = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_ON;
                ViewLogic.RaidBossView.Instance.GetSummonButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth       = RaidBossViewConstant.FINITSH_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth = RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName  = "btn_trybattle_on";
                ViewLogic.RaidBossView.Instance.GetAllUserEventButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = 10;
                ViewLogic.RaidBossView.Instance.GetAllUserEventButton().transform.GetComponent<UISprite>().depth   = 9;
                ViewLogic.RaidBossView.Instance.GetRaidDescriptionButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = 10;
                ViewLogic.RaidBossView.Instance.GetRaidDescriptionButton().GetComponent<UISprite>().depth   = 9;
            }
            
        }

        /// <summary>
        /// Forces event mode off without the _nowMoving guard or a sound of its own. The panel list
        /// is cleared before RaidHomeSummonButton runs, and that call returns early while
        /// _nowMoving is set. In that case the list stays empty.
        /// </summary>
        public void AllUserEventOff()
        {
            ViewLogic.RaidBossView.Instance._nowallUserEventWindow = false;
            ViewLogic.RaidBossView.Instance.ClearPanelList();

            ViewLogic.RaidBossView.Instance.GetSummonButton().SetActive(true);
            ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().SetActive(true);
            RaidHomeSummonButton();

            // Layering is reset through the serialized _allUserEvent reference rather than
            // RaidBossView's event button. The description button's depths are not reset here,
            // unlike in AllUserEventOn.
            _allUserEvent.transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = 9;
            _allUserEvent.GetComponent<UISprite>().depth   = 10;
            ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName  = "btn_nowonbattle_on";
        }


        /// <summary>
        /// Returns to the raid home from the summon screen. The list is cleared, a fresh
        /// RaidBossApplication request is created, and RaidHomeWindowHttp rebuilds the home on the
        /// summon tab once the data arrives. Cue 9104 is passed as a raw number.
        /// </summary>
        public void BackHomeFromSummon()
        {
            CriSoundManager.sePlayCue(9104);
            ViewLogic.RaidBossView.Instance.ClearPanelList();
            new Api.RaidBossApplication();
            StartCoroutine(RaidHomeWindowHttp());
        }

        /// <summary>
        /// Same refresh as BackHomeFromSummon, but with isSummon false. RaidHomeWindowHttp then
        /// rebuilds RaidBossView._nowShowListKind instead of the summon list.
        /// </summary>
        public void BackHomeFromCombatReady()
        {
            CriSoundManager.sePlayCue(9104);
            ViewLogic.RaidBossView.Instance.ClearPanelList();
            new Api.RaidBossApplication();
            StartCoroutine(RaidHomeWindowHttp(false));
        }

        /// <summary>
        /// Opens the pre-battle check. The popup and deck list are shown, the deck list is
        /// initialised for battle ready, and the retry confirm manager is initialised. Its first
        /// argument is the inverse of next_battle_flag == "1", and the second tells it whether the
        /// combat ready panel is in all-user event mode.
        /// </summary>
        public void OpenBattleCheckPopup()
        {
            
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            
            if(_battleCheckPopup != null)
            {
                _battleCheckPopup.SetActive(true);
            }

            RaidBossButtonManager.Instance.GetDeckList().SetActive(true);
            ViewLogic.RaidDeckListManager.Instance.InitOnBattleReadyList();
            bool isAllEvent = _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>()._allUserEvent;

            // Any value other than "1", including an empty string, leads to Init(true, ...).
            // FromBattleReadyToBattleScene uses the same flag to choose between the no-risk retry
            // and the orb retry.
            if(Api.RaidBossBattleApplication._localData.raid_info.next_battle_flag == "1")
            {
                _retryBattleConfirmPopup.GetComponent<ViewLogic.RaidBossRetryBattleConfirmManager>().Init(false,isAllEvent);
            }else{
                _retryBattleConfirmPopup.GetComponent<ViewLogic.RaidBossRetryBattleConfirmManager>().Init(true,isAllEvent);
            }

        }

        /// <summary>
        /// Hides the check popup, when assigned, and always hides the deck list that
        /// OpenBattleCheckPopup showed.
        /// </summary>
        public void CloseBattleCheckPopup()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CANCEL);
            if(_battleCheckPopup != null)
            {
                _battleCheckPopup.SetActive(false);
            }
            _deckList.SetActive(false);
        }

        /// <summary>
        /// Starts a retry battle from the combat ready screen. It records FROM_RETRY_BATTLE and the
        /// monster, raid and deck ids in LoadingManager, and picks the battle type. It then checks
        /// that the user can pay, and only then sends the start request. On a shortage it returns
        /// after a popup, leaving the LoadingManager fields already set.
        /// </summary>
        public void FromBattleReadyToBattleScene()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CONFIRM);
            //戦闘シーンで分岐させるための状況設定
            _sceneState = (int)SCENE_STATE.FROM_RETRY_BATTLE;
            LoadingManager._monster_id = ViewLogic.RaidCombatReadyManager._monsterID;
            LoadingManager._raid_id = ViewLogic.RaidCombatReadyManager._raidID;
            LoadingManager._deck_id = ViewLogic.RaidDeckListManager._currentNo.ToString();
            // Type selection example: in event mode with _fromGoldToOrb true the result is "5"; in
            // event mode with it false the result is "6". Outside event mode, next_battle_flag "1"
            // gives "4" and anything else gives "5".
            if (_raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>()._allUserEvent)
            {
                if(ViewLogic.RaidBossRetryBattleConfirmManager._fromGoldToOrb)
                {
                    LoadingManager._battle_type_id = ((int)BATTLE_TYPE_ID.BATTLE_RETRY_USE_ORB).ToString();
                }
                else
                {
                    LoadingManager._battle_type_id = ((int)BATTLE_TYPE_ID.GOLD).ToString();
                }
            }
            else
            {
                if(Api.RaidBossBattleApplication._localData.raid_info.next_battle_flag == "1")
                {
                    LoadingManager._battle_type_id = ((int)BATTLE_TYPE_ID.BATTLE_RETRY_NO_RISK).ToString();
                }
                else
                {
                    LoadingManager._battle_type_id = ((int)BATTLE_TYPE_ID.BATTLE_RETRY_USE_ORB).ToString();
                }

            }

            // The type string is parsed back to an int for the check. No-risk retries (4) skip
            // both resource checks.
            if(int.Parse(LoadingManager._battle_type_id) == (int)BATTLE_TYPE_ID.BATTLE_RETRY_USE_ORB)
            {
                // The orb count is read from the first user_info entry as a string. For example,
                // "0" parses to 0, which is below 1, so the shortage popup appears. A non-numeric
                // value makes int.Parse throw a FormatException.
                if(int.Parse(Api.RaidBossBattleApplication._localData.user_info[0].orb) < 1)
                {
                    Helper.NguiPopupHelper orbFailNguiPopupHelper = new Helper.NguiPopupHelper();
                    // The popup is given "NotEnoughResource", the name of the empty method on this
                    // object, together with this gameObject as the target.
                    orbFailNguiPopupHelper.CommonPopUpHelper("確認","オーブが足りません", this.gameObject, this.gameObject, "NotEnoughResource", string.Empty, "1_PopUp1Choice", "OK", string.Empty, Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    return;
                }
            }else if(int.Parse(LoadingManager._battle_type_id) == (int)BATTLE_TYPE_ID.GOLD){ // Gold
                // Both sides are strings parsed to int. For example, user gold "300" against raid
                // gold "500" gives 300 < 500, so the popup appears and no request is sent. Equal
                // values pass.
                if(int.Parse(Api.RaidBossBattleApplication._localData.user_info[0].gold) < int.Parse(Api.RaidBossBattleApplication._localData.raid_info.gold))
                {
                    Helper.NguiPopupHelper goldFailNguiPopupHelper = new Helper.NguiPopupHelper();
                    goldFailNguiPopupHelper.CommonPopUpHelper("確認","GOLDが足りません", this.gameObject, this.gameObject, "NotEnoughResource", string.Empty, "1_PopUp1Choice", "OK", string.Empty, Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    return;
                }
            }
            // All four LoadingManager values are sent as strings. RaidBattleStartApi then waits
            // for the result and either redirects to the battle scene or handles an error code.
            new Api.RaidBossStartApplication(LoadingManager._monster_id,LoadingManager._raid_id,LoadingManager._deck_id,LoadingManager._battle_type_id);
            StartCoroutine(RaidBattleStartApi());
        }

        /// <summary>
        /// Empty method whose name is passed to the resource-shortage popups. It has no body, so
        /// nothing set earlier, such as _sceneState and the LoadingManager fields, is undone.
        /// </summary>
        private void NotEnoughResource(){}

        /// <summary>
        /// Starts the summon flow and locks deck swiping. When the raid allows tickets only, the
        /// battle type is forced to TICKET and the gate popup opens directly. Otherwise the
        /// resource selection popup opens, and GateReleaseByMaterial or GateReleaseByTicket
        /// continues from there.
        /// </summary>
        public void OpenGateReleasePopup()
        {
            ViewLogic.RaidDeckListManager.Instance._SwipeDisable = true;
            if(Api.RaidBossSummonApplication._localData.raid_info.ticket_only_flag == "1")
            {
                //素材が使えないので強制的にチケットに変更
                RaidBossButtonManager.Instance.GetRaidSummon().GetComponent<ViewLogic.RaidSummonManager>()._battleTypeID = (int)BATTLE_TYPE_ID.TICKET;
                CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
                if(_GateReleasePopup != null)
                {
                    _GateReleasePopup.SetActive(true);
                }
            }else{
                _selectResourcePopup.SetActive(true);
                CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            }
        }

        /// <summary>
        /// Confirms the summon. _sceneState is set to FROM_SUMMON and the raid id is sent as an
        /// empty string. The battle type is whatever RaidSummonManager._battleTypeID holds, whether
        /// forced to TICKET or chosen in the selection popup, and RaidBattleStartApi handles the
        /// result.
        /// </summary>
        public void GateReleasePopupOKButton()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CONFIRM);
            _sceneState = (int)SCENE_STATE.FROM_SUMMON;
            LoadingManager._monster_id = ViewLogic.RaidSummonManager._monster_id;
            LoadingManager._raid_id = string.Empty;
            LoadingManager._deck_id = ViewLogic.RaidDeckListManager._currentNo.ToString();
            LoadingManager._battle_type_id = RaidBossButtonManager.Instance.GetRaidSummon().GetComponent<ViewLogic.RaidSummonManager>()._battleTypeID.ToString();
            
            new Api.RaidBossStartApplication(LoadingManager._monster_id,LoadingManager._raid_id,LoadingManager._deck_id,LoadingManager._battle_type_id);
            StartCoroutine(RaidBattleStartApi());
        }

        /// <summary>
        /// Records SUMMON_MATERIAL as the battle type, then moves from the selection popup to the
        /// gate popup. GateReleasePopupOKButton reads the type from RaidSummonManager.
        /// </summary>
        public void GateReleaseByMaterial(){
            //素材使います
            RaidBossButtonManager.Instance.GetRaidSummon().GetComponent<ViewLogic.RaidSummonManager>()._battleTypeID = (int)BATTLE_TYPE_ID.SUMMON_MATERIAL;
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(_GateReleasePopup != null)
            {
                _GateReleasePopup.SetActive(true);
            }
            _selectResourcePopup.SetActive(false);
        }

        /// <summary>
        /// Records TICKET as the battle type. Apart from that it matches GateReleaseByMaterial.
        /// </summary>
        public void GateReleaseByTicket(){
            //チケット使います
            RaidBossButtonManager.Instance.GetRaidSummon().GetComponent<ViewLogic.RaidSummonManager>()._battleTypeID = (int)BATTLE_TYPE_ID.TICKET;
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(_GateReleasePopup != null)
            {
                _GateReleasePopup.SetActive(true);
            }
            _selectResourcePopup.SetActive(false);
        }

        /// <summary>
        /// Releases the swipe lock that OpenGateReleasePopup set. The selection popup has already
        /// been closed by either GateReleaseBy method, so only the gate popup needs hiding.
        /// </summary>
        public void GateReleasePopupCancelButton()
        {
            ViewLogic.RaidDeckListManager.Instance._SwipeDisable = false;
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CANCEL);
            if(_GateReleasePopup != null)
            {
                _GateReleasePopup.SetActive(false);
            }
        }

        public void DeckLeftButton()
        {
            ViewLogic.RaidDeckListManager.Instance.LeftSwipe();
        }

        public void DeckRightButton()
        {
            ViewLogic.RaidDeckListManager.Instance.RightSwipe();
        }

        /// <summary>
        /// The swipe lock is applied only when a RaidDeckListManager instance exists. The reward
        /// popup is then initialised in its FROM_SUMMON state.
        /// </summary>
        public void OpenRewardPopupFromSummon()
        {
            if(ViewLogic.RaidDeckListManager.Instance != null)
            {
                ViewLogic.RaidDeckListManager.Instance._SwipeDisable = true;
            }
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(_RewardPopup != null)
            {
                _RewardPopup.SetActive(true);
            }
            _RewardPopup.GetComponent<ViewLogic.RaidBossRewardPopupManager>().Init((int)ViewLogic.RaidBossRewardPopupManager.REWARD_STATE.FROM_SUMMON);
        }

        /// <summary>
        /// Here the swipe lock goes through the component on _deckList rather than
        /// RaidDeckListManager.Instance. RewardPopupOKButton releases it through Instance.
        /// </summary>
        public void OpenRewardPopupFromBattleReady()
        {
            if(_deckList != null)
            {
                _deckList.GetComponent<ViewLogic.RaidDeckListManager>()._SwipeDisable = true;
            }
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(_RewardPopup != null)
            {
                _RewardPopup.SetActive(true);
            }
            // The reward state depends on whether the combat ready manager reports the battle as
            // finished: FROM_BATTLE_FINISH if so, FROM_BATTLE_READY otherwise.
            if(_raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>()._battleFinished)
            {
                _RewardPopup.GetComponent<ViewLogic.RaidBossRewardPopupManager>().Init((int)ViewLogic.RaidBossRewardPopupManager.REWARD_STATE.FROM_BATTLE_FINISH);
            }else{
                _RewardPopup.GetComponent<ViewLogic.RaidBossRewardPopupManager>().Init((int)ViewLogic.RaidBossRewardPopupManager.REWARD_STATE.FROM_BATTLE_READY);
            }
        }
        /// <summary>
        /// Closes the reward popup for both entry points and releases the swipe lock through
        /// RaidDeckListManager.Instance when one exists.
        /// </summary>
        public void RewardPopupOKButton()
        {
            if(ViewLogic.RaidDeckListManager.Instance != null)
            {
                ViewLogic.RaidDeckListManager.Instance._SwipeDisable = false;
            }
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(_RewardPopup != null)
            {
                _RewardPopup.SetActive(false);
            }
        }

        /// <summary>
        /// Locks deck swiping while the matching popup is open. MatchingPopupCancelButton releases
        /// the lock.
        /// </summary>
        public void OpenMatchingPopup()
        {
            ViewLogic.RaidDeckListManager.Instance._SwipeDisable = true;
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(_MatchingPopup != null)
            {
                _MatchingPopup.SetActive(true);
            }
        }
        /// <summary>
        /// Requests a matching battle. The type is MATCHING ("3"), the raid id is empty, and the
        /// monster id comes from RaidSummonManager, as on the summon path. The result is handled by
        /// RaidBattleStartApi.
        /// </summary>
        public void MatchingPopupOKButton()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            LoadingManager._monster_id = ViewLogic.RaidSummonManager._monster_id;
            LoadingManager._raid_id = string.Empty;
            LoadingManager._deck_id = ViewLogic.RaidDeckListManager._currentNo.ToString();
            LoadingManager._battle_type_id = ((int)BATTLE_TYPE_ID.MATCHING).ToString();
            
            new Api.RaidBossStartApplication(LoadingManager._monster_id,LoadingManager._raid_id,LoadingManager._deck_id,LoadingManager._battle_type_id);
            StartCoroutine(RaidBattleStartApi());
        }
        public void MatchingPopupCancelButton()
        {
            // Releases the swipe lock from OpenMatchingPopup before hiding the popup.
            ViewLogic.RaidDeckListManager.Instance._SwipeDisable = false;
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CANCEL);
            if(_MatchingPopup != null)
            {
                _MatchingPopup.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the comment list popup and has RaidDissCommentManager.Instance initialise it.
        /// isHttpDissSendFin initialises it again after a post.
        /// </summary>
        public void OpenDissCommentPopup()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(_DissCommentPopup != null)
            {
                _DissCommentPopup.SetActive(true);
            }
            ViewLogic.RaidDissCommentManager.Instance.Init();
        }
        /// <summary>
        /// Only opens the text input popup. Sending happens in DissCommentPopupSendAPIButton.
        /// </summary>
        public void DissCommentPopupSendButton()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(_DissCommentInputPopup != null)
            {
                _DissCommentInputPopup.SetActive(true);
            }
        }
        /// <summary>
        /// Sends the typed comment for the current raid (RaidBossBattleApplication
        /// raid_info.raid_id). On sub-platform 6, Update finishes the send once the inspection
        /// result arrives. On other platforms it posts immediately and isHttpDissSendFin waits for
        /// it.
        /// </summary>
        public void DissCommentPopupSendAPIButton()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            if(_DissCommentInputPopup != null)
            {
                _DissCommentInputPopup.SetActive(false);
            }

            // The input popup is deactivated above before its label is read; deactivation does not
            // clear the text, and Update reads the same label again later.
            string comment = _DissCommentInputPopup.transform.GetChild(0).GetComponent<UIInput>().label.text;
            // レイドのほうのダイアログ禁止ワードチェックをしているので、ここではDMM専用でチェックする
            if(ApiData._subPlatformId == 6)
            {
                // The pending flag is set and the shared result is reset to 0 before the
                // inspection request goes out, so Update does not act on a leftover result from an
                // earlier request.
                _torvatraUserNameApi = true;
                Helper.TorvatraApiHelper._apiResult = 0;
                Helper.TorvatraApiHelper.Instance.PostInspectionApi(comment,(int)Helper.TorvatraApiHelper.TorvatraHttpType.Raid);
            }else{
                // コメント書き込みAPI
                new Api.RaidBossDissApplication(Api.RaidBossBattleApplication._localData.raid_info.raid_id, comment);
            
                StartCoroutine(isHttpDissSendFin());
            }

        
        }

        public void DissCommentPopupUpdateButton()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_UPDATE);
            if(_MatchingPopup != null)
            {
                _MatchingPopup.SetActive(false);
            }
        }
        /// <summary>
        /// Closes only the comment list popup; the input popup has its own cancel handler.
        /// </summary>
        public void DissCommentPopupCancelButton()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CANCEL);
            if(_DissCommentPopup != null)
            {
                _DissCommentPopup.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the input popup without sending. Any typed text stays in the UIInput.
        /// </summary>
        public void DissCommentInputPopupCancelButton()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CANCEL);
            if(_DissCommentInputPopup != null)
            {
                _DissCommentInputPopup.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the ranking list only when it is assigned and currently active; the cancel cue
        /// plays in every case.
        /// </summary>
        public void CloseRaidRankingListButton()
        {
            if(_raidRankingList != null && _raidRankingList.activeSelf == true)
            {
                _raidRankingList.SetActive(false);
            }
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_CANCEL);
        }

		// 総合ランキングボタン
        public void RankingTotalButton()
        {
            // The ranking state is set before CreateRankingPanels so the panels are built for the
            // total ranking.
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>()._rankingShowState = (int)ViewLogic.RaidCombatReadyManager.RANKING_SHOW_STATE.TOTAL_RANKING;
            _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().CreateRankingPanels();
                // In the combat ready ranking, base sprite depth 2 marks the selected tab. The
                // total tab is raised by 5, and the level tab is lowered by 5 only if it was the
                // selected one. For example, level at y 5 with depth 2 goes to y 0.
                Vector3 posci = new Vector3();

                posci = _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetTotalRankingButton().transform.localPosition;
                posci.y = posci.y + 5f;
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetTotalRankingButton().transform.localPosition = posci;


                if(_raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetLevelRankingButton().GetComponent<UISprite>().depth == 2)
                {
                    posci = _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetLevelRankingButton().transform.localPosition;
                    posci.y = posci.y - 5f;
                    _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetLevelRankingButton().transform.localPosition = posci;
                }


                // The selected tab gets base 2 and child 3, and the other gets base 3 and child 2.
                // RankingLevelButton's depth check reads these values to find the selected tab.
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetTotalRankingButton().GetComponent<UISprite>().depth       = 2;
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetTotalRankingButton().transform.GetChild(0).GetComponent<UISprite>().depth = 3;
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetLevelRankingButton().GetComponent<UISprite>().depth      = 3;
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetLevelRankingButton().transform.GetChild(0).GetComponent<UISprite>().depth= 2;

                
        }

		// レベル別ランキングボタン
        public void RankingLevelButton()
        {
            // Same as RankingTotalButton with the tabs swapped: the state is set to LEVEL_RANKING
            // and the panels are rebuilt before the tabs move.
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>()._rankingShowState = (int)ViewLogic.RaidCombatReadyManager.RANKING_SHOW_STATE.LEVEL_RANKING;
            _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().CreateRankingPanels();
                // The level tab is raised by 5 on each press. The total tab is lowered only if its
                // base depth is 2, meaning it was the selected one.
                Vector3 posci = new Vector3();

                posci = _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetLevelRankingButton().transform.localPosition;
                posci.y = posci.y + 5f;
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetLevelRankingButton().transform.localPosition = posci;


                if(_raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetTotalRankingButton().GetComponent<UISprite>().depth == 2)
                {
                    posci = _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetTotalRankingButton().transform.localPosition;
                    posci.y = posci.y - 5f;
                    _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetTotalRankingButton().transform.localPosition = posci;
                }

                // The depths become the mirror of RankingTotalButton: level gets base 2 and child
                // 3, and total gets base 3 and child 2.
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetTotalRankingButton().GetComponent<UISprite>().depth           = 3;
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetTotalRankingButton().transform.GetChild(0).GetComponent<UISprite>().depth = 2;
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetLevelRankingButton().GetComponent<UISprite>().depth  = 2;
                _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().GetLevelRankingButton().transform.GetChild(0).GetComponent<UISprite>().depth= 3;
 
        }

        /// <summary>
        /// Opens the full ranking list and initialises its RaidBossRankingManager.
        /// CloseRaidRankingListButton hides it again.
        /// </summary>
        public void RankingDetailButton()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            _raidRankingList.SetActive(true);
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().Init();
        }

        /// <summary>
        /// In the detailed ranking list, base depth 1 marks the selected tab, not 2 as in the
        /// combat ready panel. Here the tabs move first, and the state and panels are updated
        /// afterwards.
        /// </summary>
        public void OnDetailTotalRankButton()
        {
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            Vector3 posci = new Vector3();

            posci = _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetTotalRankButton().transform.localPosition;
            posci.y = posci.y + 5f;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetTotalRankButton().transform.localPosition = posci;


            // The level tab is lowered by 5 only when its base depth is 1, that is, when it was
            // the selected tab.
            if(_raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetLevelRankButton().GetComponent<UISprite>().depth == 1)
            {
                posci = _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetLevelRankButton().transform.localPosition;
                posci.y = posci.y - 5f;
                _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetLevelRankButton().transform.localPosition = posci;
            }

            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>()._rankingShowState = (int)ViewLogic.RaidBossRankingManager.RANKING_SHOW_STATE.TOTAL_RANKING;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().CreateRankingPanels();
            // The total tab gets base 1 and child 2, and the level tab gets base 2 and child 1.
            // OnDetaillevelRankButton checks for depth 1 against these values.
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetTotalRankButton().GetComponent<UISprite>().depth       = 1;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetTotalRankButton().transform.GetChild(0).GetComponent<UISprite>().depth = 2;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetLevelRankButton().GetComponent<UISprite>().depth      = 2;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetLevelRankButton().transform.GetChild(0).GetComponent<UISprite>().depth= 1;
        }

        /// <summary>
        /// Mirror of OnDetailTotalRankButton, except that the state and panels are rebuilt before
        /// the tabs move.
        /// </summary>
        public void OnDetaillevelRankButton()
        { 
            CriSoundManager.sePlayCue(CriSoundManager.DEFINE_SE_DECIDE);
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>()._rankingShowState = (int)ViewLogic.RaidBossRankingManager.RANKING_SHOW_STATE.LEVEL_RANKING;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().CreateRankingPanels();
            Vector3 posci = new Vector3();

            posci = _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetLevelRankButton().transform.localPosition;
            posci.y = posci.y + 5f;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetLevelRankButton().transform.localPosition = posci;


            // The total tab is lowered by 5 only if its base depth is 1, meaning it was the
            // selected tab.
            if(_raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetTotalRankButton().GetComponent<UISprite>().depth == 1)
            {
                posci = _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetTotalRankButton().transform.localPosition;
                posci.y = posci.y - 5f;
                _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetTotalRankButton().transform.localPosition = posci;
            }

            // The level tab becomes selected with base 1 and child 2, and the total tab gets base
            // 2 and child 1.
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetLevelRankButton().GetComponent<UISprite>().depth       = 1;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetLevelRankButton().transform.GetChild(0).GetComponent<UISprite>().depth = 2;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetTotalRankButton().GetComponent<UISprite>().depth  = 2;
            _raidRankingList.GetComponent<ViewLogic.RaidBossRankingManager>().GetTotalRankButton().transform.GetChild(0).GetComponent<UISprite>().depth= 1;
 
        }
        //OKボタンが押された場合
        public void DialogOKButton()
        {

        }


        //    ↓ここからはHTTP通信関連

        public void isHttpRaidBossBattleFin()
        {
            // Switches straight from the home and summon panels to the combat ready panel, with no
            // request wait. The panel is initialised with false (not event mode) before being
            // activated. RaidBossView is deactivated and its dragging locked, and _rankingCreate
            // is set on the combat ready manager.
            if(_raidHome != null)
            {
                _raidHome.SetActive(false);
            }
            if(_raidSummonList != null)
            {
                _raidSummonList.SetActive(false);
            }
            _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>().Init(false);
            ViewLogic.RaidBossView.Instance.gameObject.SetActive(false);
            _raidCombatReady.SetActive(true);
            ViewLogic.RaidBossView.Instance._DragDisable = true;
            _raidCombatReady.GetComponent<ViewLogic.RaidCombatReadyManager>()._rankingCreate = true;
            _raidHome.SetActive(false);
        }
        /// <summary>
        /// Shared wait-and-rebuild step for both BackHome handlers. After RaidBossApplication
        /// finishes, it hides the deck list, summon list and combat ready panel and shows the home.
        /// It then restores event mode if it was on. Otherwise it rebuilds either the summon tab
        /// (isSummon true) or the remembered list kind (isSummon false).
        /// </summary>
        private IEnumerator RaidHomeWindowHttp(bool isSummon = true)
        {
            if(RaidBossButtonManager.Instance.GetUICamera() == null)
            {
                Debug.LogError("コンポーネントがないですよ");
            }
            // Disabling the NGUI UICamera stops it dispatching input, so buttons cannot be pressed
            // while the request runs.
            RaidBossButtonManager.Instance.GetUICamera().enabled = false; 
            // The loading prefab is loaded from Resources, instantiated, and moved to local y -20.
            // After the wait, SetSelfDestroyObject hands its removal to ApiLoadingView.
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            // isHttpFin returns a bool. Yielding a plain value makes Unity resume the coroutine on
            // the next frame, so this loop re-checks once per frame.
            while (!Api.RaidBossApplication.isHttpFin())
            {
                yield return Api.RaidBossApplication.isHttpFin();
            }
            RaidBossButtonManager.Instance.GetUICamera().enabled = true;
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            // If event mode was on, the home is rebuilt in event mode: the flag is cleared, list
            // kind 3 is built, and the same tab restyle as AllUserEventOn's entering branch runs.
            // The arrows and sound are left alone.
            if(ViewLogic.RaidBossView.Instance._nowallUserEventWindow)
            {
                _deckList.SetActive(false);
                if(_raidSummonList != null)
                {
                    _raidSummonList.SetActive(false);
                    ViewLogic.RaidBossView.Instance._DragDisable = false;
                }
                if(_raidCombatReady != null)
                {
                    _raidCombatReady.SetActive(false);
                    ViewLogic.RaidBossView.Instance._DragDisable = false;
                }
                if(_raidHome != null)
                {
                    _raidHome.SetActive(true);
                }
                ViewLogic.RaidBossView.Instance._nowallUserEventWindow = false;
                ViewLogic.RaidBossView.Instance._ListGropShow = true;
                ViewLogic.RaidBossView.Instance.CreatePanelList(3,0);
 
                Vector3 posci = new Vector3();

                if(ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_OFF)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition;
                    posci.y = posci.y + 10f;
                    ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition = posci;
                }

                if(ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth == RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition = posci;
                }

                if(ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_ON)
                {
                    posci = ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition;
                    posci.y = posci.y - 10f;
                    ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition = posci;
                }

    
                ViewLogic.RaidBossView.Instance._nowallUserEventWindow = true;
                ViewLogic.RaidBossView.Instance.GetSummonButton().SetActive(false);
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_BACK_DEPTH_ON;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth     = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_ON;
                ViewLogic.RaidBossView.Instance.GetSummonButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth       = RaidBossViewConstant.FINITSH_LIST_BUTTON_BACK_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth = RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_OFF;
                ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().spriteName  = "btn_trybattle_on";
                ViewLogic.RaidBossView.Instance.GetAllUserEventButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = 10;
                ViewLogic.RaidBossView.Instance.GetAllUserEventButton().transform.GetComponent<UISprite>().depth   = 9;
                ViewLogic.RaidBossView.Instance.GetRaidDescriptionButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = 10;
                ViewLogic.RaidBossView.Instance.GetRaidDescriptionButton().GetComponent<UISprite>().depth   = 9;
            }else{
                _deckList.SetActive(false);
                if(_raidSummonList != null)
                {
                    _raidSummonList.SetActive(false);
                    ViewLogic.RaidBossView.Instance._DragDisable = false;
                }
                if(_raidCombatReady != null)
                {
                    _raidCombatReady.SetActive(false);
                    ViewLogic.RaidBossView.Instance._DragDisable = false;
                }
                if(_raidHome != null)
                {
                    _raidHome.SetActive(true);
                }


                // In the summon branch this repeats RaidHomeSummonButton without its sound.
                // _nowMoving is forced to false just before, so the check that follows always
                // passes and the summon list is always rebuilt.
                if(isSummon)
                {
                    ViewLogic.RaidBossView.Instance._nowMoving = false;
                    if(!ViewLogic.RaidBossView.Instance._nowMoving)
                    {
                        if(ViewLogic.RaidBossViewManager._raidBossLocalData.raid_group_list.Count == 1)
                            ViewLogic.RaidBossView.Instance._ListGropShow = false;
                        else
                            ViewLogic.RaidBossView.Instance._ListGropShow = true;
                        ViewLogic.RaidBossView.Instance.CreatePanelList(0,0);
                        Vector3 posci = new Vector3();

                        if(ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth == RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_OFF)
                        {
                            posci = ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition;
                            posci.y = posci.y + 10f;
                            ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition = posci;
                        }

                        if(ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_ON)
                        {
                            posci = ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition;
                            posci.y = posci.y - 10f;
                            ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition = posci;
                        }

                        if(ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_ON)
                        {
                            posci = ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition;
                            posci.y = posci.y - 10f;
                            ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition = posci;
                        }
                        ViewLogic.RaidBossView.Instance.GetSummonButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_BACK_DEPTH_ON;
                        ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_ON;
                        ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_BACK_DEPTH_OFF;
                        ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth     = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_OFF;
                        ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth       = RaidBossViewConstant.FINITSH_LIST_BUTTON_BACK_DEPTH_OFF;
                        ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth = RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_OFF;
                    }
                }else{
                    // When returning from combat ready, the list kind last shown
                    // (_nowShowListKind) is rebuilt. The tab styling applied is always the
                    // now-battle one, and only when RaidBossView is not moving.
                    ViewLogic.RaidBossView.Instance._ListGropShow = true;
                    ViewLogic.RaidBossView.Instance.CreatePanelList(ViewLogic.RaidBossView.Instance._nowShowListKind,0);
                    if(!ViewLogic.RaidBossView.Instance._nowMoving)
                    {
                        Vector3 posci = new Vector3();

                        posci = ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition;
                        posci.y = posci.y + 10f;
                        ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.localPosition = posci;

                        if(ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth == RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_ON)
                        {
                            posci = ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition;
                            posci.y = posci.y - 10f;
                            ViewLogic.RaidBossView.Instance.GetSummonButton().transform.localPosition = posci;
                        }

                        if(ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth == RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_ON)
                        {
                            posci = ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition;
                            posci.y = posci.y - 10f;
                            ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.localPosition = posci;
                        }

                        ViewLogic.RaidBossView.Instance.GetSummonButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_BACK_DEPTH_OFF;
                        ViewLogic.RaidBossView.Instance.GetSummonButton().GetComponent<UISprite>().depth        = RaidBossViewConstant.SUMMON_LIST_BUTTON_DEPTH_OFF;
                        ViewLogic.RaidBossView.Instance.GetNowBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth   = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_BACK_DEPTH_ON;
                        ViewLogic.RaidBossView.Instance.GetNowBattleButton().GetComponent<UISprite>().depth     = RaidBossViewConstant.NOW_BATTLE_LIST_BUTTON_DEPTH_ON;
                        ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().transform.GetChild(0).gameObject.GetComponent<UISprite>().depth       = RaidBossViewConstant.FINITSH_LIST_BUTTON_BACK_DEPTH_OFF;
                        ViewLogic.RaidBossView.Instance.GetFinitshBattleButton().GetComponent<UISprite>().depth = RaidBossViewConstant.FINITSH_LIST_BUTTON_DEPTH_OFF;
                    }
                }
            }
        }

        /// <summary>
        /// Fetches battle data for the given raid id, then opens the combat ready panel through
        /// isHttpBattleRetryFin. The request object is created and discarded; its completion is
        /// read from RaidBossBattleApplication.isHttpFin.
        /// </summary>
        public void SendHttpRaidBossBattle(string raidID)
        {
            new Api.RaidBossBattleApplication(raidID);
            StartCoroutine(isHttpBattleRetryFin());
        }

        /// <summary>
        /// After the battle request, the combat ready panel opens in event mode only if all-user
        /// events are flagged "1" and the recorded defeated raid id equals the first event battle's
        /// raid_id. Otherwise it opens in normal mode. The recorded id is then cleared,
        /// RaidBossView is hidden and locked, and ranking creation is requested.
        /// </summary>
        private IEnumerator isHttpBattleRetryFin()
        {
            if(RaidBossButtonManager.Instance.GetUICamera() == null)
            {
                Debug.LogError("コンポーネントがないですよ");
            }
            RaidBossButtonManager.Instance.GetUICamera().enabled = false; 
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            while (!Api.RaidBossBattleApplication.isHttpFin())
            {
                yield return Api.RaidBossBattleApplication.isHttpFin();
            }
            RaidBossButtonManager.Instance.GetUICamera().enabled = true;
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                if(ViewLogic.RaidBossViewManager._raidBossLocalData.all_user_event_flag == "1")
                {
                    // all_user_battle_list[0] is read whenever all_user_event_flag is "1", so that
                    // list must have at least one entry in that case. An empty
                    // _fromBattleDefeatedRaidID, the value after clearing, matches only an empty
                    // raid_id.
                    if(ViewLogic.RaidBossView._fromBattleDefeatedRaidID == ViewLogic.RaidBossViewManager._raidBossLocalData.all_user_battle_list[0].raid_id)
                    {
                        //最初の行がこのレイドIDと一致していたら全体イベントをONにしてからCombatReadyへ
                        RaidBossButtonManager.Instance.AllUserEventOn();
                        // AllUserEventOn toggles. It enters event mode only if the mode is
                        // currently off, and does nothing while RaidBossView is moving. Called
                        // with defaults, it plays the decide cue.
                        RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<ViewLogic.RaidCombatReadyManager>().Init(true);
                    }
                    else
                    {
                        RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<ViewLogic.RaidCombatReadyManager>().Init(false);
                    }
                }else{
                    RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<ViewLogic.RaidCombatReadyManager>().Init(false);
                }
                // Cleared after use so a later battle fetch does not match the same defeated raid
                // id again.
                ViewLogic.RaidBossView._fromBattleDefeatedRaidID = string.Empty;
                ViewLogic.RaidBossView.Instance.gameObject.SetActive(false);
                RaidBossButtonManager.Instance.GetRaidCombatReady().SetActive(true);
                ViewLogic.RaidBossView.Instance._DragDisable = true;
                RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<ViewLogic.RaidCombatReadyManager>()._rankingCreate = true;
        }

        /// <summary>
        /// Waits for RaidBossDissApplication, then initialises the comment list popup's manager
        /// again so it reflects the posted comment. Update and DissCommentPopupSendAPIButton both
        /// start it.
        /// </summary>
        private IEnumerator isHttpDissSendFin()
        {
            if(RaidBossButtonManager.Instance.GetUICamera() == null)
            {
                Debug.LogError("コンポーネントがないですよ");
            }
            RaidBossButtonManager.Instance.GetUICamera().enabled = false; 
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            while (!Api.RaidBossDissApplication.isHttpFin())
            {
                yield return Api.RaidBossDissApplication.isHttpFin();
            }
            RaidBossButtonManager.Instance.GetUICamera().enabled = true;
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            // The manager is taken from _DissCommentPopup here, while OpenDissCommentPopup uses
            // RaidDissCommentManager.Instance.
            _DissCommentPopup.GetComponent<ViewLogic.RaidDissCommentManager>().Init();
        }

        /// <summary>
        /// Waits for RaidBossStartApplication and routes the outcome. With no error data, it flags
        /// BattleView._fromRaid and redirects through the loading scene to "09_RaidBattle". Error
        /// codes "1000" and "9999" reload "09_RaidBoss". "1100" and "1200" show popups with the
        /// server message. Any other code leaves the player on the current screen with only the
        /// camera re-enabled and the loader removed.
        /// </summary>
        private IEnumerator RaidBattleStartApi()
        {
            if(RaidBossButtonManager.Instance.GetUICamera() == null)
            {
                Debug.LogError("コンポーネントがないですよ");
            }
            RaidBossButtonManager.Instance.GetUICamera().enabled = false; 
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);
            // This loop polls the static _success flag rather than an isHttpFin method, again once
            // per frame. _errorData is examined only after _success turns true.
            while (!Api.RaidBossStartApplication._success)
            {
                yield return Api.RaidBossStartApplication._success;
            }
            RaidBossButtonManager.Instance.GetUICamera().enabled = true;
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            if(Api.RaidBossStartApplication._errorData == null)
            {
                ViewLogic.BattleView._fromRaid = true;
                // The current scene name and the destination are both stored under the
                // SCENE_*_QUEUE_SAVE_KEY entries before redirecting to "99_Loading". Every
                // redirect in this class writes both keys first.
                Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBattle");
                SceneManager.NextSceneRedirect("99_Loading");
            }else{
 
                string popupType = "1_PopUp1Choice";
                string massageTitle = "確認";
                if(Api.RaidBossStartApplication._errorData.errorCode == "1000")
                {
                    Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                    Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBoss");
                    SceneManager.NextSceneRedirect("99_Loading");
                } else if (Api.RaidBossStartApplication._errorData.errorCode == "1100") {
                    // Code "1100" shows the server's errorMsg with no method name, so the popup is
                    // only informational and the player stays on the current panel.
                    Helper.NguiPopupHelper orbFailNguiPopupHelper = new Helper.NguiPopupHelper ();
                    orbFailNguiPopupHelper.CommonPopUpHelper (massageTitle, Api.RaidBossStartApplication._errorData.errorMsg,
                        this.gameObject, this.gameObject, string.Empty, string.Empty, popupType, "O K",
                        "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                } else if (Api.RaidBossStartApplication._errorData.errorCode == "1200") {
                    // Code "1200" shows the server message and passes "RaidBossAlreadyDefeated",
                    // the public method below, with this gameObject as the target.
                    Helper.NguiPopupHelper defeatedNguiPopupHelper = new Helper.NguiPopupHelper ();
                    defeatedNguiPopupHelper.CommonPopUpHelper (massageTitle, Api.RaidBossStartApplication._errorData.errorMsg,
                        this.gameObject, this.gameObject, "RaidBossAlreadyDefeated", string.Empty, popupType, "O K",
                        "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }else if(Api.RaidBossStartApplication._errorData.errorCode == "9999")
                {
                    // Code "9999" takes the same route as "1000", reloading "09_RaidBoss" through
                    // the loading scene.
                    Extention.CommonPlayerPrefs.CommonSetString ("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                    Extention.CommonPlayerPrefs.CommonSetString ("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBoss");
                    SceneManager.NextSceneRedirect("99_Loading");
                }
            }

        }

        /// <summary>
        /// Records the raid id of the attempted start as RaidBossView._fromBattleDefeatedRaidID
        /// before reloading the raid boss scene. isHttpBattleRetryFin compares it against the first
        /// all-user event battle and then clears it. On the summon and matching paths, _raid_id was
        /// set to an empty string.
        /// </summary>
        public void RaidBossAlreadyDefeated()
        {
            ViewLogic.RaidBossView._fromBattleDefeatedRaidID = LoadingManager._raid_id;
            Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBoss");
            SceneManager.NextSceneRedirect("99_Loading");
        }

    }
}

/*
 * Switches the quest panel among map select, event quest select, quest select, friend select,
 * party select and a ticket confirmation by turning sibling GameObjects on and off, then calls the
 * shown screen's own Init. Each Init method clears or sets the header title and either snaps the
 * header group back to y 128 or starts one of two TweenPosition components on it. OnEnable caches
 * the header background texture in a static field the first time and hides the currency icons,
 * banner list and map character. QuestMyItemListView reaches this view through Instance and
 * GetHeaderTitleObject to rewrite the title after an item is used.
 */
using Api;
using UnityEngine;

namespace ViewLogic
{
    /// <summary>
    /// クエストパネルビュー.
    /// </summary>
    public class QuestPanelView : SingletonMonoBehaviourFast<QuestPanelView>
    {

        /// <summary>ヘッダブロック</summary>
        [SerializeField]
        private GameObject _headerGroup;
        /// <summary>ヘッダ背景</summary>
        [SerializeField]
        private GameObject _headerBg;
        /// <summary>ヘッダタイトル</summary>
        [SerializeField]
        private GameObject _headerTitle;
        /// <summary>マップ選択</summary>
        [SerializeField]
        private GameObject _chapterSelect;
        /// <summary>イベントクエスト選択</summary>
        [SerializeField]
        private GameObject _eventSelect;
        /// <summary>イベント区分リスト</summary>
        [SerializeField]
        private GameObject _categoryList;
        /// <summary>クエスト選択</summary>
        [SerializeField]
        private GameObject _questSelect;
        /// <summary>フレンド選択</summary>
        [SerializeField]
        private GameObject _friendSelect;
        /// <summary>パーティ編成</summary>
        [SerializeField]
        private GameObject _deckSelect;
        /// <summary>チケット使用確認ポップアップ</summary>
        [SerializeField]
        private GameObject _ticketConfirm;

        /// <summary>通貨アイテム</summary>
        [SerializeField]
        private GameObject _questCommonIcon;

        /// <summary>
        /// Only its MeshRenderer is touched, to hide it in OnEnable.
        /// </summary>
        [SerializeField]
        private GameObject _mapCharactor;

        /// <summary>
        /// Moved to the "UI" layer each time this view is enabled.
        /// </summary>
        [SerializeField]
        private GameObject _myItem;

        /// <summary>
        /// Hidden each time this view is enabled.
        /// </summary>
        [SerializeField]
        private GameObject _bannerListPanel;

        /// <summary>デフォルトヘッダ背景</summary>
        public static Texture _defultHeaderBg;

        /// <summary>
        /// Local y positions for the header group: 128 is where most screens snap it, and 213 is
        /// compared against only by FriendSelectInit(string).
        /// </summary>
        private static float _headerDefultPosition = 128.0f;
        private static float _headerUpPosition = 213.0f;

        /// <summary>
        /// Returns the header background object for other views.
        /// </summary>
        public GameObject GetHeaderBgObject()
        {
            return _headerBg;
        }
        /// <summary>
        /// Returns the header title object; other views set its UILabel text directly.
        /// </summary>
        public GameObject GetHeaderTitleObject()
        {
            return _headerTitle;
        }

        /// <summary>
        /// ビュー有効化時処理
        /// 通貨とアイコンを非アクティブに
        /// </summary>
        private void OnEnable()
        {
            // Cached only while the static field is null, so it keeps the first texture seen even
            // after later header changes or re-enables.
            if (_defultHeaderBg == null)
            {
                _defultHeaderBg = _headerBg.GetComponent<UITexture>().mainTexture;
            }

            _questCommonIcon.SetActive(false);
            _bannerListPanel.SetActive(false);
            // Hides only the renderer; the map character object stays active.
            _mapCharactor.GetComponent<MeshRenderer>().enabled = false;
            // ヘッダのデプス問題は手動レイヤーでとることにした
            _myItem.layer = LayerMask.NameToLayer("UI");
        }

        /// <summary>
        /// クエストパネル初期化
        ///CHAPTER_MAPがアクティブに
        /// </summary>
        public void ChapterSelectInit()
        {
            _chapterSelect.SetActive(true);
            _eventSelect.SetActive(false);
            _questSelect.SetActive(false);
            _friendSelect.SetActive(false);
            _deckSelect.SetActive(false);
            // Uses an exact float comparison and snaps without a tween.
            if (_headerGroup.transform.localPosition.y != _headerDefultPosition)
            {
                _headerGroup.transform.localPosition = new Vector3(0.0f, _headerDefultPosition, 0.0f);
            }
            _headerTitle.GetComponent<UILabel>().text = "マップセレクト";
            // Called after activation so the map select starts its Init while active.
            _chapterSelect.GetComponent<MapSelectView>().Init();
        }

        /// <summary>
        /// クエストパネル初期化
        /// EVENT_SELECTがアクティブに
        /// </summary>
        public void EventQuestSelectInit()
        {
            // Unlike ChapterSelectInit, the party panel is left as it is here.
            _chapterSelect.SetActive(false);
            _eventSelect.SetActive(true);
            _questSelect.SetActive(false);
            _friendSelect.SetActive(false);

            if (_headerGroup.transform.localPosition.y != _headerDefultPosition)
            {
                _headerGroup.transform.localPosition = new Vector3(0.0f, _headerDefultPosition, 0.0f);
            }

            _headerTitle.GetComponent<UILabel>().text = "イベントクエスト";
            // Initializes the category list inside the event screen rather than the screen object
            // itself.
            _categoryList.GetComponent<EventQuestCategoryView>().Init();
        }

        /// <summary>
        /// クエストパネル初期化
        /// </summary>
        /// <param name="eventStroryId">イベントストーリーID</param>
        /// <param name="eventFlag">イベント/マップの判別に使用　TRUE：イベント FALSE:マップ</param>
        public void QuestSelectInit(string eventStroryId, bool eventFlag)
        {
            // Clears the title; nothing later in this method sets it again.
            _headerTitle.GetComponent<UILabel>().text = string.Empty;
            _eventSelect.SetActive(false);
            _questSelect.SetActive(true);
            _friendSelect.SetActive(false);

            if (_headerGroup.transform.localPosition.y != _headerDefultPosition)
            {
                // When the header is away from 128 it plays the first tween instead of snapping.
                TweenPositionMove();
            }
            // Only the event path initializes the quest list. With false it logs an error but
            // leaves the quest panel active without initializing it.
            if (eventFlag)
            {

                _questSelect.GetComponent<QuestSelectView>().Init(eventStroryId, eventFlag);
            }
            else
            {
                Debug.LogError("イベント専用で使って");
            }
        }

        /// <summary>
        /// クエストパネル初期化
        /// 　途中のキャラ選択を飛ばして編成へ移るとき
        /// </summary>
        /// <param name="questId">クエスト（ステージ）ID</param>
        /// <param name="eventFlag">イベント/マップの判別に使用　TRUE：イベント FALSE:マップ</param>
        public void FriendSelectInit(string questId, bool eventFlag)
        {
            // The title is cleared and then set to "フレンド選択" a few lines below.
            _headerTitle.GetComponent<UILabel>().text = string.Empty;
            _questSelect.SetActive(false);
            _friendSelect.SetActive(true);
            _deckSelect.SetActive(false);

            // Always plays the second tween, with no position check, unlike the single-argument
            // overload.
            TweenPositionMove(false);
            _headerTitle.GetComponent<UILabel>().text = "フレンド選択";

            if (eventFlag)
            {
                _friendSelect.GetComponent<QuestFriendSelectView>().Init(questId, eventFlag);
            }
            else
            {
                Debug.LogError("イベント専用で使って");
            }
        }

        /// <summary>
        /// クエストパネル初期化
        /// フレンドのキャラとパーティ裏面を連動させるために入れた初期化処理
        /// </summary>
        /// <param name="friendId"></param>
        /// <param name="questId"></param>
        /// <param name="followUser"></param>
        /// <param name="eventFlag">イベント/マップの判別に使用　TRUE：イベント FALSE:マップ</param>
        public void DeckSelectInit(string friendId, string questId, bool followUser, bool eventFlag)
        {
            _headerTitle.GetComponent<UILabel>().text = string.Empty;
            _questSelect.SetActive(false);
            _friendSelect.SetActive(false);
            _deckSelect.SetActive(true);

            if (_headerGroup.transform.localPosition.y != _headerDefultPosition)
            {
                TweenPositionMove();
            }

            // The party panel's layer is set before its Init runs.
            _deckSelect.GetComponent<QuestFriendFixView>().GetDeckPanel().layer = LayerMask.NameToLayer("QuestPartySelect");
            _deckSelect.GetComponent<QuestFriendFixView>().Init(friendId, questId, followUser, eventFlag);
        }

        /// <summary>
        /// イベントチケット確認ウィンドウ初期化
        /// </summary>
        /// <param name="eventStroryId">起動したときのEventStroryId</param>
        /// <param name="itemId">アイテムID</param>
        public void TicketConfirm(string eventStroryId, string itemId)
        {
            // The ticket view is initialized before it is shown.
            _ticketConfirm.GetComponent<EventQuestTicketView>().Init(eventStroryId, itemId);
            _ticketConfirm.SetActive(true);
        }

        /// <summary>
        /// イベントチケットウィンドウを非アクティブ
        /// </summary>
        public void TicketConfirmClose()
        {
            // Only hides the ticket window; the other panels are left untouched.
            _ticketConfirm.SetActive(false);
        }

        /// <summary>
        /// クエストパネル初期化
        /// </summary>
        /// <param name="storyId">ステージID</param>
        public void QuestSelectInit(string storyId)
        {
            _headerTitle.GetComponent<UILabel>().text = string.Empty;
            _chapterSelect.SetActive(false);
            _eventSelect.SetActive(false);
            _questSelect.SetActive(true);
            _friendSelect.SetActive(false);

            if (_headerGroup.transform.localPosition.y != _headerDefultPosition)
            {
                TweenPositionMove();
            }
            _questSelect.GetComponent<QuestSelectView>().Init(storyId);
        }

        /// <summary>
        /// クエストパネル初期化
        /// 　途中のキャラ選択を飛ばして編成へ移るとき
        /// </summary>
        /// <param name="questId">ステージ</param>
        public void FriendSelectInit(string questId)
        {
            _headerTitle.GetComponent<UILabel>().text = string.Empty;
            _questSelect.SetActive(false);
            _friendSelect.SetActive(true);
            _deckSelect.SetActive(false);
            // Compares against the raised position 213, so the second tween is skipped when the
            // header is already there.
            if (_headerGroup.transform.localPosition.y != _headerUpPosition)
            {
                TweenPositionMove(false);
            }
            _headerTitle.GetComponent<UILabel>().text = "フレンド選択";
            _friendSelect.GetComponent<QuestFriendSelectView>().Init(questId);
        }

        /// <summary>
        /// クエストパネル初期化
        /// フレンドのキャラとパーティ裏面を連動させるために入れた初期化処理
        /// </summary>
        /// <param name="friendId"></param>
        /// <param name="questId"></param>
        /// <param name="followUser"></param>
        public void DeckSelectInit(string friendId, string questId, bool followUser)
        {
            _headerTitle.GetComponent<UILabel>().text = string.Empty;
            _questSelect.SetActive(false);
            _friendSelect.SetActive(false);
            _deckSelect.SetActive(true);

            if (_headerGroup.transform.localPosition.y != _headerDefultPosition)
            {
                TweenPositionMove();
            }

            // Same layer set and Init as the event overload, without the event flag.
            _deckSelect.GetComponent<QuestFriendFixView>().GetDeckPanel().layer = LayerMask.NameToLayer("QuestPartySelect");
            _deckSelect.GetComponent<QuestFriendFixView>().Init(friendId, questId, followUser);
        }


        /// <summary>
        /// TWEEN移動
        /// </summary>
        private void TweenPositionMove(bool isDefult = true)
        {
            TweenPosition tp;

            if (isDefult)
            {
                // Picks a TweenPosition by its order on the header group: index 0 when isDefult is
                // true, index 1 otherwise. The group needs at least two TweenPosition components.
                tp = _headerGroup.GetComponents<TweenPosition>()[0];
            }
            else
            {
                tp = _headerGroup.GetComponents<TweenPosition>()[1];
            }

            tp.enabled = true;

            // Enabling the tween lets it run, and ResetToBeginning restarts it from its start
            // values, so the same tween can be replayed.
            tp.ResetToBeginning();
        }
    }
}

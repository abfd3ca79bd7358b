/*
 * Builds the quest-selection scroll list for one story from the data held in
 * MainQuestViewManager.UserQuestLocalData. The first Init overload handles regular stories from
 * quest_info, and the second handles limited-time stories from event_info. Both clear the old
 * panels, set the header title and banner, then instantiate one story or quest panel per entry.
 * Each panel slides in from the left through TweenPositionMove, and rows stack downward through
 * the shared fields _gridHeight, _cellHeight and _i. The static SetStoryKey looks up a quest id in
 * the same data and copies its keys into public static fields that any caller can read.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using static Api.QuestInfoEntity;


namespace ViewLogic
{
    /// <summary>
    /// クエスト一覧Viewの処理を記述したクラス。
    /// 情報は[MainQuestViewManager]で取得したデータを利用して処理を行う。
    /// </summary>
    public class QuestSelectView : SingletonMonoBehaviourFast<QuestSelectView>
    {
        /// <summary>
        /// クエストScrollViewPanel
        /// </summary>
        [SerializeField]
        private GameObject _scrollViewPanel;

        /// <summary>
        /// クエストScrollList
        /// </summary>
        [SerializeField]
        private GameObject _scrollList;

        /// <summary>
        /// ヘッダーにBannerTextue
        /// </summary>
        [SerializeField]
        private GameObject _headerBanner;

        /// <summary>
        /// ヘッダーにTitleText
        /// </summary>
        [SerializeField]
        private GameObject _headerTitle;

        /// <summary>
        /// ヘッダーにDetailButton
        /// </summary>
        [SerializeField]
        private GameObject _detailButton;

        /// <summary>
        /// ヘッダーにShopButton
        /// </summary>
        [SerializeField]
        private GameObject _shopButton;


        //static所持クエスト情報を選択した際に使用するための物
        public static string _chapter_id;
        /// <summary>
        /// These fields are written only by SetStoryKey in this class. Being static, they are
        /// shared by every instance and keep the last successful lookup until the next one.
        /// </summary>
        public static string _story_id;
        public static string _mode_id;
        public static string _quest_id;
        public static string _facechat_id;

        /// <summary>
        /// Y position of the next panel inside the scroll list. Each Init resets it to
        /// _gridBaseHeight, and it is lowered by _cellHeight before every panel after the first.
        /// </summary>
        private float _gridHeight;
        /// <summary>
        /// Story id of the last list built. It starts as the literal text "null" (not a null
        /// reference), which GetStoryID returns until an Init finds a matching story.
        /// </summary>
        private string _storyID = "null";

        /// <summary>
        /// Count of panels placed in the current build, used both as the slide-in delay index and
        /// to tell the first panel apart. Each Init resets it to 0, so the initial 1 only matters
        /// before any Init.
        /// </summary>
        private float _i = 1f;
        /// <summary>
        /// Divisor for the staggered slide-in: panel n starts n / _adustAnimationModal seconds
        /// late, so with 4 the fourth panel (n = 3) waits 0.75 s. It is public and can be changed
        /// in the Inspector; keep it non-zero.
        /// </summary>
        public float _adustAnimationModal = 4f;

        /// <summary>
        /// Y position of the first panel of every list.
        /// </summary>
        private float _gridBaseHeight = -5f;
        /// <summary>
        /// Gap subtracted before placing the next panel. Init does not reset it, and its current
        /// value also records what kind of row was placed last: 45 or 55 after a panel without a
        /// description, 45.1 or 60 after a quest panel with one.
        /// </summary>
        private float _cellHeight = 45f;

        /// <summary>
        /// Returns the story id recorded by the most recent matching Init of either overload.
        /// </summary>
        public string GetStoryID()
        {
            return _storyID;
        }


        /// <summary>
        /// 通常ストーリーの初期化を行う(instance)
        /// </summary>
        /// <param name="storyId">Story identifier.</param>
        public void Init(string storyId)
        {
            // Regular stories show neither header button, so both are hidden before building; the
            // event overload sets them from its own flags instead.
            _detailButton.SetActive(false);
            _shopButton.SetActive(false);
            // Clears the event flag kept on QuestFriendFixView; the event overload leaves it
            // untouched.
            QuestFriendFixView._eventQuestFlag = false;

            // Restart the layout so the first panel goes to _gridBaseHeight with no delay.
            _gridHeight = _gridBaseHeight;
            _i = 0f;

            // Object.Destroy only takes effect at the end of the frame, so childCount does not
            // shrink while this loop runs and every old panel is reached by index.
            if (_scrollList != null && _scrollList.transform.childCount > 0)
            {
                for (var i = 0; i < _scrollList.transform.childCount; i++)
                {
                    GameObject.Destroy(_scrollList.transform.GetChild(i).gameObject);
                }

            }

            // Send the spring panel back to the origin so the list does not stay scrolled from a
            // previous story.
            _scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3(0f, 0f, 0f);
            _scrollViewPanel.GetComponent<SpringPanel>().enabled = true;

            // With no data, or an empty quest_info, nothing is rebuilt and the scroll reset at the
            // end is skipped too, leaving the list emptied.
            if (MainQuestViewManager.UserQuestLocalData != null && MainQuestViewManager.UserQuestLocalData.quest_info.Count > 0)
            {
                foreach (var questInfo in MainQuestViewManager.UserQuestLocalData.quest_info)
                {
                    // Every quest_info entry is scanned. If several share storyId, each one's
                    // quests are appended to the same list, because _i and _gridHeight carry on
                    // between them.
                    if (storyId == questInfo.story_id)
                    {
                        //現在参照しているストーリーIDを記録
                        _storyID = questInfo.story_id;

                        // The label is written only when its text differs from the story title.
                        if (_headerTitle != null && _headerTitle.GetComponent<UILabel>().text != questInfo.story_title)
                        {
                            _headerTitle.GetComponent<UILabel>().text = questInfo.story_title;
                        }

                        // Clear the old banner first so the previous story's image does not stay
                        // visible while a download is pending.
                        _headerBanner.GetComponent<UITexture>().mainTexture = null;
                        // Looks up the image_id banner among the loaded contents with size key
                        // 321. A null result falls through to TexureLoadSet, which is handed
                        // _headerBanner as the object to receive the texture.
                        Texture2D texture = Helper.ContentsHandler.UnitTextueMaterial(questInfo.image_id,
                            321.ToString(), MainQuestViewManager.UserQuestLocalData.contents_list);

                        if (texture != null)
                        {
                            _headerBanner.GetComponent<UITexture>().mainTexture = texture;
                        }
                        else
                        {
                            Helper.ContentDownloadEngine.Instance.TexureLoadSet(questInfo.image_id,
                                321, MainQuestViewManager.UserQuestLocalData.contents_list, _headerBanner);
                        }

                        /**
                         * [DungeonSelectPointMaker]の記述
                         */
                        DungeonSelectPointMaker.storyId = questInfo.story_id;
                        //初期表示場所が、0.6の場合のみ、初期化される動きがあり。isSelectStart==trueの際に動きあり
                        DungeonSelectPointMaker.characterPointerX = float.Parse(questInfo.x_position, CultureInfo.InvariantCulture) + 0.6f;
                        // float.Parse with the invariant culture expects a '.' decimal point
                        // whatever the device locale, and throws on text that is not a number. For
                        // example, a y_position of "2.5" puts the pointer at 3.5.
                        DungeonSelectPointMaker.characterPointerY = float.Parse(questInfo.y_position, CultureInfo.InvariantCulture) + 1f;

                        // A null quest_list only logs an error; an empty one builds no panels.
                        if (questInfo.quest_list != null)
                        {
                            List<GameObject> listPanel = new List<GameObject>();

                            // Sorts quest_list in place by numeric quest_id, largest first, so the
                            // highest id is the top row; the shared data keeps this order
                            // afterwards. The element at q is compared with every position and
                            // swapped whenever it is larger. Trace for ids 3,1,2: q=0 swaps with
                            // position 1 giving 1,3,2; q=1 swaps with position 0 giving 3,1,2; q=2
                            // swaps with position 1 giving 3,2,1. int.Parse throws if an id is not
                            // an integer.
                            for (int q = 0; q < questInfo.quest_list.Count; q++)
                            {
                                Api.QuestInfoEntity.QuestList tempQuestList;

                                //ListPanelの貼り直し
                                for (int q2 = 0; q2 < questInfo.quest_list.Count; q2++)
                                {
                                    if (int.Parse(questInfo.quest_list[q].quest_id) > int.Parse(questInfo.quest_list[q2].quest_id))
                                    {
                                        tempQuestList = questInfo.quest_list[q2];
                                        questInfo.quest_list[q2] = questInfo.quest_list[q];
                                        questInfo.quest_list[q] = tempQuestList;
                                    }
                                }
                            }

                            // Creates one row per quest in the sorted order. An entry whose
                            // facechat_id is anything other than "0" gets the story panel prefab,
                            // and every other entry gets the quest panel prefab.
                            foreach (var questList in questInfo.quest_list)
                            {
                                if (_scrollList != null)
                                {
                                    //何が可能性があるため、かならず0で判定
                                    if (questList.facechat_id != "0")
                                    {
                                        GameObject factStoryPanel = Instantiate(Resources.Load("Prefab/ScrollView/12_StoryPanel"),
                                            Vector3.zero, Quaternion.identity) as GameObject;
                                        // The panel is named after its quest id and placed under
                                        // _scrollList at x = -400, so it starts off to the left.
                                        // StorySelectButton.Init fills it before its row height is
                                        // worked out.
                                        factStoryPanel.name = questList.quest_id;

                                        Transform single_ = factStoryPanel.transform;
                                        single_.parent = _scrollList.transform;
                                        single_.localScale = new Vector3(1f, 1f, 1f);
                                        single_.localPosition = new Vector3(-400f, 0f, 0f);

                                        factStoryPanel.GetComponent<ButtonManager.StorySelectButton>().Init(questList);

                                        // Stagger delay from the panel's index, e.g. 0, 0.25 and
                                        // 0.5 s for the first three panels with the default
                                        // divisor of 4.
                                        float delayTime = _i / _adustAnimationModal;

                                        // A story panel never has a description. The gap above it
                                        // is 55 when the previous row had one (value 60 or 45.1),
                                        // otherwise 45.
                                        if (_cellHeight == 60f || _cellHeight == 45.1f)
                                        {
                                            _cellHeight = 55f;
                                        }
                                        else
                                        {
                                            _cellHeight = 45f;
                                        }

                                        // The first panel stays at _gridBaseHeight, and each later
                                        // one moves down by the gap just chosen.
                                        if (_i != 0f)
                                        {
                                            _gridHeight -= _cellHeight;
                                        }

                                        // The panel slides from x = -400 to 0 at its row height.
                                        // _i is incremented only after the delay and gap have been
                                        // computed from it.
                                        TweenPositionMove(factStoryPanel, delayTime, _gridHeight);
                                        _i++;
                                        //横から流れて来る

                                        factStoryPanel = ActiveStatus(factStoryPanel, questList.status);
                                        listPanel.Add(factStoryPanel);
                                    }
                                    else
                                    {
                                        GameObject questPanel = Instantiate(Resources.Load("Prefab/ScrollView/12_QuestPanel"),
                                            Vector3.zero, Quaternion.identity) as GameObject;

                                        questPanel.name = questList.quest_id;

                                        Transform single_ = questPanel.transform;
                                        single_.parent = _scrollList.transform;
                                        single_.localScale = new Vector3(1f, 1f, 1f);
                                        single_.localPosition = new Vector3(-400f, 0f, 0f);

                                        // Quest panels are placed the same way as story panels but
                                        // filled through QuestSelectButton.Init.
                                        questPanel.GetComponent<ButtonManager.QuestSelectButton>().Init(questList);

                                        float delayTime = _i / _adustAnimationModal;

                                        // For a quest with a description, the gap is 45.1 if the
                                        // previous value was exactly 45 and 60 otherwise; without
                                        // one, the story-panel rule applies. Trace for rows plain,
                                        // described, plain, starting from 45: the gaps are 45
                                        // (unused for the first row), 45.1 and 55, giving y = -5,
                                        // -50.1 and -105.1. The extra 0.1 lets the next comparison
                                        // tell a described row from a plain 45.
                                        if (questList.description != null && questList.description != string.Empty)
                                        {
                                            if (_cellHeight == 45f)
                                            {
                                                _cellHeight = 45.1f;
                                            }
                                            else
                                            {
                                                _cellHeight = 60f;
                                            }
                                        }
                                        else if (_cellHeight == 60f || _cellHeight == 45.1f)
                                        {
                                            _cellHeight = 55f;
                                        }
                                        else
                                        {
                                            _cellHeight = 45f;
                                        }

                                        if (_i != 0f)
                                        {
                                            _gridHeight -= _cellHeight;
                                        }

                                        TweenPositionMove(questPanel, delayTime, _gridHeight);
                                        _i++;
                                        //横から流れて来る
                                        questPanel = ActiveStatus(questPanel, questList.status);
                                        listPanel.Add(questPanel);
                                    }
                                }
                                else
                                {
                                    // When _scrollList is not assigned, this is logged once per
                                    // quest and no panel is created.
                                    Debug.LogError(GetType().FullName + " 親オブジェクトアタッチしてねーよ！ ");
                                }
                            }
                        }
                        else
                        {
                            Debug.LogError(GetType().FullName + "データ[_userQuestLocalData]がない！場合の異常系");
                        }
                    }
                    else
                    {
                        // Every quest_info entry whose story id differs logs these two warnings,
                        // so they appear on each build whenever more than one story exists.
                        Debug.LogWarning(GetType().FullName + " ストーリーID合ってないで！ ");
                        Debug.LogWarning(GetType().FullName + " えェ””””っ！！！ ");
                    }
                }

                // Return the scroll view to its start: drag amount zero, the panel at the origin
                // and the clip offset set to (0, -75).
                if (_scrollViewPanel != null)
                {
                    _scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount(0f, 0f, false);
                    _scrollViewPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
                    _scrollViewPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -75f);
                }
            }
        }

        /// <summary>
        /// 期間限定ストーリーの初期化を行う(instance)
        /// </summary>
        /// <param name="storyId">Story identifier.</param>
        /// <param name="eventFlag">期間限定ストーリーの初期化を行うかを判定するBool値</param>
        public void Init(string storyId, bool eventFlag)
        {

            // With eventFlag false the call does nothing, leaving the current list, header and
            // buttons as they are.
            if (eventFlag)
            {
                if (transform != null)
                {
                    // Puts this view and all its children on the "UI" layer before the event list
                    // is built.
                    Helper.LayerManager.SetAllLayerChange(transform, LayerMask.NameToLayer("UI"));
                }

                // Same reset as the regular overload: layout counters, old panels and spring
                // target.
                _gridHeight = _gridBaseHeight;
                _i = 0f;

                if (_scrollList != null && _scrollList.transform.childCount > 0)
                {
                    for (var i = 0; i < _scrollList.transform.childCount; i++)
                    {
                        GameObject.Destroy(_scrollList.transform.GetChild(i).gameObject);
                    }

                }

                _scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3(0f, 0f, 0f);
                _scrollViewPanel.GetComponent<SpringPanel>().enabled = true;

                // Data comes from event_info here. An empty or missing list skips both the rebuild
                // and the scroll reset. A storyId with no match leaves the title, banner and
                // header buttons unchanged, although the old panels are already destroyed.
                if (MainQuestViewManager.UserQuestLocalData != null && MainQuestViewManager.UserQuestLocalData.event_info.Count > 0)
                {
                    foreach (var eventInfo in MainQuestViewManager.UserQuestLocalData.event_info)
                    {
                        if (storyId == eventInfo.event_story_id)
                        {
                            _headerBanner.GetComponent<UITexture>().mainTexture = null;
                            // Event banners use banner_id with an "_l" suffix, found or downloaded
                            // the same way as the regular header image.
                            Texture2D texture = Helper.ContentsHandler.UnitTextueMaterial(eventInfo.banner_id + "_l",
                                321.ToString(), MainQuestViewManager.UserQuestLocalData.contents_list);

                            if (texture != null)
                            {
                                _headerBanner.GetComponent<UITexture>().mainTexture = texture;
                            }
                            else
                            {
                                Helper.ContentDownloadEngine.Instance.
                                    TexureLoadSet(eventInfo.banner_id + "_l",
                                        321,
                                        MainQuestViewManager.UserQuestLocalData.contents_list, _headerBanner);
                            }

                            //現在参照しているストーリーIDを記録
                            _storyID = eventInfo.event_story_id;

                            if (_headerTitle != null && _headerTitle.GetComponent<UILabel>().text != eventInfo.event_story_title)
                            {
                                _headerTitle.GetComponent<UILabel>().text = eventInfo.event_story_title;
                            }

                            // The detail and shop buttons appear only when the event's flag is
                            // exactly "1"; any other value hides them.
                            if (eventInfo.detail_flag == "1")
                            {
                                _detailButton.SetActive(true);
                            }
                            else
                            {
                                _detailButton.SetActive(false);
                            }

                            if (eventInfo.exchange_flag == "1")
                            {
                                _shopButton.SetActive(true);
                            }
                            else
                            {
                                _shopButton.SetActive(false);
                            }

                            if (eventInfo.quest_list != null)
                            {
                                List<GameObject> listPanel = new List<GameObject>();
                                List<EventQuestList> listQuest = new List<EventQuestList>();

                                // Copies quest_list in reverse so the last entry becomes the top
                                // row. Unlike the regular overload, the source list is not
                                // reordered and quest ids are not compared.
                                for (int q = eventInfo.quest_list.Count - 1; 0 <= q; q--)
                                {
                                    listQuest.Add(eventInfo.quest_list[q]);
                                }

                                foreach (var eventQuestList in listQuest)
                                {
                                    if (_scrollList != null)
                                    {
                                        if (eventQuestList.facechat_id != "0")
                                        {
                                            GameObject factStoryPanel = Instantiate(Resources.Load("Prefab/ScrollView/12_StoryPanel"),
                                                Vector3.zero, Quaternion.identity) as GameObject;
                                            factStoryPanel.name = eventQuestList.quest_id;

                                            Transform single_ = factStoryPanel.transform;
                                            single_.parent = _scrollList.transform;
                                            single_.localScale = new Vector3(1f, 1f, 1f);
                                            single_.localPosition = new Vector3(-400f, 0f, 0f);

                                            // Event panels receive the status together with the
                                            // quest data; ActiveStatus is not called on this path.
                                            factStoryPanel.GetComponent<ButtonManager.StorySelectButton>().Init(eventQuestList,
                                                eventQuestList.status);

                                            float delayTime = _i / _adustAnimationModal;

                                            if (_cellHeight == 60f || _cellHeight == 45.1f)
                                            {
                                                _cellHeight = 55f;
                                            }
                                            else
                                            {
                                                _cellHeight = 45f;
                                            }

                                            if (_i != 0f)
                                            {
                                                _gridHeight -= _cellHeight;
                                            }

                                            TweenPositionMove(factStoryPanel, delayTime, _gridHeight);
                                            _i++;

                                            listPanel.Add(factStoryPanel);
                                        }
                                        else
                                        {
                                            GameObject questPanel = Instantiate(Resources.Load("Prefab/ScrollView/12_QuestPanel"),
                                                Vector3.zero, Quaternion.identity) as GameObject;
                                            questPanel.name = eventQuestList.quest_id;

                                            Transform single_ = questPanel.transform;
                                            single_.parent = _scrollList.transform;
                                            single_.localScale = new Vector3(1f, 1f, 1f);
                                            single_.localPosition = new Vector3(-400f, 0f, 0f);

                                            questPanel.GetComponent<ButtonManager.QuestSelectButton>().Init(eventQuestList,
                                                eventQuestList.status);

                                            float delayTime = _i / _adustAnimationModal;

                                            // Row gaps follow the same 45 / 45.1 / 55 / 60 rule as
                                            // the regular list.
                                            if (eventQuestList.description != null && eventQuestList.description != string.Empty)
                                            {
                                                if (_cellHeight == 45f)
                                                {
                                                    _cellHeight = 45.1f;
                                                }
                                                else
                                                {
                                                    _cellHeight = 60f;
                                                }
                                            }
                                            else if (_cellHeight == 60f || _cellHeight == 45.1f)
                                            {
                                                _cellHeight = 55f;
                                            }
                                            else
                                            {
                                                _cellHeight = 45f;
                                            }

                                            if (_i != 0f)
                                            {
                                                _gridHeight -= _cellHeight;
                                            }

                                            TweenPositionMove(questPanel, delayTime, _gridHeight);
                                            _i++;

                                            listPanel.Add(questPanel);
                                        }
                                    }
                                    else
                                    {
                                        Debug.LogError(GetType().FullName + " 親オブジェクトアタッチしてねーよ！ ");
                                    }
                                }
                            }
                            else
                            {
                                Debug.LogError(GetType().FullName + "データ[_userQuestLocalData]がない！場合の異常系");
                            }
                        }
                    }

                    if (_scrollViewPanel != null)
                    {
                        _scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount(0f, 0f, false);
                        _scrollViewPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
                        _scrollViewPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -75f);
                    }
                }
            }
        }

        /// <summary>
        /// ピックアップした[QuestListEntity]を検索し[_quest_id, _story_id]とkeyを指定し、処理を行う。
        /// デバック使用頻度低
        /// </summary>
        /// <param name="questId">Quest identifier.</param>
        /// <param name="isEvent">If set to <c>true</c> is event.</param>
        public static void SetStoryKey(string questId, bool isEvent)
        {
            // With no data loaded, nothing changes. A match copies the quest's keys into the
            // static fields; no match leaves them holding the previous lookup.
            if (MainQuestViewManager.UserQuestLocalData != null)
            {
                if (!isEvent)
                {
                    foreach (var questInfo in MainQuestViewManager.UserQuestLocalData.quest_info)
                    {
                        foreach (var questList in questInfo.quest_list)
                        {
                            if (questId == questList.quest_id)
                            {
                                _quest_id = questList.quest_id;
                                _story_id = questList.story_id;
                                _chapter_id = questList.chapter_id;
                                _mode_id = questList.mode_id;

                                //0か0以外で各処理を判定
                                _facechat_id = questList.facechat_id;

                                // break leaves only the inner loop, so the search continues
                                // through later stories. A quest id found in more than one story
                                // ends with the last match.
                                break;
                            }
                        }
                    }
                }
                else
                {
                    foreach (var eventInfo in MainQuestViewManager.UserQuestLocalData.event_info)
                    {
                        foreach (var questList in eventInfo.quest_list)
                        {
                            if (questId == questList.quest_id)
                            {
                                // Event quests set only the quest, story and facechat ids;
                                // _chapter_id and _mode_id keep whatever an earlier regular lookup
                                // stored.
                                _quest_id = questList.quest_id;
                                _story_id = questList.event_story_id;

                                //0か0以外で各処理を判定
                                _facechat_id = questList.facechat_id;

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 配置したPanelを動かすための処理を行う。
        /// </summary>
        /// <param name="targetG">移動するPanel</param>
        /// <param name="delayTime">開始までの遅延時間</param>
        /// <param name="gridHeight">表示場所のY軸調整値</param>
        private void TweenPositionMove(GameObject targetG, float delayTime, float gridHeight)
        {
            // A panel without a TweenPosition component is left where it was placed, at x = -400.
            TweenPosition tween = targetG.GetComponent<TweenPosition>();

            if (tween == null)
            {
                return;
            }

            // from and value start at the panel's current x (-400) but already at the row height,
            // so the panel moves only horizontally.
            tween.@from = new Vector3(targetG.transform.localPosition.x, gridHeight, 0);
            tween.to = new Vector3(0, gridHeight, 0);
            tween.value = new Vector3(targetG.transform.localPosition.x, gridHeight, 0);
            tween.delay = delayTime;

            // Begin runs a 0.5 s tween to (0, gridHeight) on the panel's TweenPosition, after
            // delay has been set on it.
            TweenPosition.Begin(targetG, 0.5f, new Vector3(0f, gridHeight, 0f));
        }

        /// <summary>
        /// ステータスに応じての表示処理を行う。
        /// </summary>
        /// <returns>The status.</returns>
        /// <param name="go">表示Sprite</param>
        /// <param name="status">表示判定情報</param>
        private GameObject ActiveStatus(GameObject go, string status)
        {
            GameObject new_ = null;
            GameObject cleard = null;
            GameObject complete = null;

            // GetChild(0) needs the panel to have at least one child. GetComponentsInChildren also
            // returns that child's own Transform, and it collects only active objects, so a marker
            // that is already hidden is not found and is left as it is.
            Transform[] trans = go.transform.GetChild(0).GetComponentsInChildren<Transform>();
            foreach (Transform tra in trans)
            {
                // If several descendants share a marker name, the last one found is used.
                if (tra.gameObject.name == "NewQuest")
                {
                    new_ = tra.gameObject;
                }
                else if (tra.gameObject.name == "Cleared")
                {
                    cleard = tra.gameObject;
                }
                else if (tra.gameObject.name == "Complete")
                {
                    complete = tra.gameObject;
                }
            }

            // Status "1" shows NewQuest, "3" shows Cleared and "4" shows Complete. Any other
            // value, including null, hides all three, and markers that were not found are skipped.
            if (status == "1")
            {
                if (new_ != null) new_.SetActive(true);
                if (cleard != null) cleard.SetActive(false);
                if (complete != null) complete.SetActive(false);
            }
            else if (status == "3")
            {
                if (new_ != null) new_.SetActive(false);
                if (cleard != null) cleard.SetActive(true);
                if (complete != null) complete.SetActive(false);
            }
            else if (status == "4")
            {
                if (new_ != null) new_.SetActive(false);
                if (cleard != null) cleard.SetActive(false);
                if (complete != null) complete.SetActive(true);
            }
            else
            {
                if (new_ != null) new_.SetActive(false);
                if (cleard != null) cleard.SetActive(false);
                if (complete != null) complete.SetActive(false);
            }

            return go;
        }
    }
} //namespace ViewLogic

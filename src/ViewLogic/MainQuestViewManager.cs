/*
 * Builds the main quest map screen from the static UserQuestLocalData, which the map select,
 * option and present views also read. Start runs as a coroutine. It turns off the screen
 * raycaster, sets up the footer, makes sure a chapter id is stored, and sends the player through
 * the loading scene when no data is held. With data present it starts the BGM, initializes the
 * header and dungeon points, shows at most one tutorial-time overlay, and updates the event "new"
 * marker. It then hides the loading animation and re-enables raycasts before the tutorial
 * manager's Init.
 */
using UnityEngine;
using System.Collections;
using ButtonManager;
using Api;
using Extention;
using Helper;


namespace ViewLogic
{
    public class MainQuestViewManager : SingletonMonoBehaviourFast<MainQuestViewManager>
    {
        [SerializeField]
        private GameObject _loadingAnimation;
        
        [SerializeField]
        private QuestCommonView _questCommon;

        [SerializeField]
        private DungeonSelectPointMaker _dungeonSelectPointMaker;

        [SerializeField]
        private GameObject _characterDetail;

        [SerializeField]
        private GameObject _eventQuestNewTexture;

        [SerializeField]
        private GameObject _playDataTransferWaraningPanel;

        public GameObject _questMapCharactor;


        /// <summary>
        /// Null means the quest data is not loaded, and Start redirects in that case. MainQuestLoad
        /// fills it from the saved "user_quest" entry.
        /// </summary>
        public static QuestInfoEntity.UserQuest UserQuestLocalData = null;

        [SerializeField]
        private ScreenRaycaster _screenRay;
                
        public GameObject GetCharacterDetailGameObject()
        {
            return _characterDetail;
        }

        // 初期化
        IEnumerator Start()
        {
            // レイキャスト無効
            if (_screenRay != null)
            {
                // Raycasting stays off until the setup below is done. The early redirect exit
                // leaves it off.
                _screenRay.enabled = false;
            }

            // 下のバー周り初期化
            FooterLightRender footer = SingletonMonoBehaviourFast<FooterLightRender>.Instance;

            footer.Init();

            // Defaults the chapter to "1" when none is stored. MapSelectView parses this value to
            // pick the current chapter's button and header image.
            if (CommonPlayerPrefs.CommonGetString("CURRENT_CHAPTER_ID") == null)
            {
                CommonPlayerPrefs.CommonSetString("CURRENT_CHAPTER_ID", "1");
            }

            if (UserQuestLocalData == null)
            {
                // Both queue keys name this scene before the redirect to 99_Loading. The coroutine
                // then stops without any of the setup below.
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",(Application.loadedLevelName));
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY",(Application.loadedLevelName));
                SceneManager.NextSceneRedirect("99_Loading");
                yield break;
            }

            CriSoundManager.bgmPlayCue("bgm_30001");

            // ヘッダーアイコン初期化
            if (_questCommon != null)
            {
                _questCommon.Init(UserQuestLocalData);

            }

            if (_dungeonSelectPointMaker != null)
            {
                _dungeonSelectPointMaker.Init(UserQuestLocalData);
            }

            // チュートリアル
            if (SingletonMonoBehaviourFast<TutorialMainQuestViewManager>.Instance.IsTutorialCheck())
            {
                // These branches run only when the tutorial check passes, and at most one of them
                // fires: the new-item announcement, the first data transfer warning, or a return
                // from a started quest. The first two both require apply to be "0".
                if (UserQuestLocalData.news_flag == "1" && UserQuestLocalData.apply == "0")
                {
                    SingletonMonoBehaviourFast<MainQuestButtonManager>.Instance.IconAnnounceFirstView();
                    _questMapCharactor.SetActive(true);
                    for (int i = 0; i < _questMapCharactor.transform.childCount; i++)
                    {
                        // Every child of the map character must carry a MeshRenderer. The children
                        // are hidden while the parent object itself is activated.
                        _questMapCharactor.transform.GetChild(i).GetComponent<MeshRenderer>().enabled = false;
                    }
                }
                else if (IsFirstWranDataTransfer(UserQuestLocalData)
                     && UserQuestLocalData.apply == "0")
                {
                   
                    // Sub-platform 6 never shows this panel. OptionView hides its transfer group
                    // for the same id.
                    if (ApiData._subPlatformId != 6)
                    {
                        _playDataTransferWaraningPanel.SetActive(true);
                        _playDataTransferWaraningPanel.GetComponent<DataTransferWarningPanel>().Init();
                    }

                }
                else if (QuestFriendFixView._questStart)
                {
                    Debug.Log("クエストに戻る");
                    // Clearing the flag means the next Start takes this branch only if the flag is
                    // set again.
                    QuestFriendFixView._questStart = false;
                    // 暗転初期化
                    SingletonMonoBehaviourFast<MainQuestButtonManager>.Instance.StoryDisplayInit();

                    _questMapCharactor.SetActive(true);
                }
            }

            //イベント新着フラグ初期化
            EventQuestNewFlag(UserQuestLocalData);

            _loadingAnimation.SetActive(false);

            // レイキャスト有効
            if (_screenRay != null)
            {
                _screenRay.enabled = true;
            }

            SingletonMonoBehaviourFast<TutorialMainQuestViewManager>.Instance.Init();
            yield break;
        }

        // イベント新着フラグ初期化
        private void EventQuestNewFlag(QuestInfoEntity.UserQuest apiData)
        {
            // Shows the marker if any quest in any event has status "1", and otherwise hides it.
            // The break leaves only the inner loop, but isFlag stays true. For example, statuses
            // "0" and "1" in the first event show the marker, and an empty event_info hides it.
            // Nothing changes when the marker object or the data is null.
            bool isFlag = false;
            if (_eventQuestNewTexture != null && apiData != null)
            {
                foreach (QuestInfoEntity.EventInfo ei in apiData.event_info)
                {
                    foreach (QuestInfoEntity.EventQuestList eql in ei.quest_list)
                    {
                        if (eql.status == "1")
                        {
                            isFlag = true;
                            _eventQuestNewTexture.SetActive(true);
                            break;
                        }
                    }
                }

                if (!isFlag)
                {
                    _eventQuestNewTexture.SetActive(false);
                }
            }

        }

        // データ引継ぎ初回警告
        private bool IsFirstWranDataTransfer(QuestInfoEntity.UserQuest userData)
        {
            bool IsIntand = false;

            // True only when the first user's lv parses to 2 or more, mail equals string.Empty,
            // and the FIRST_DATA_TRANSFER_WARANING flag reads false. For example, lv "3" with
            // empty mail and the flag false gives true, while lv "1" or a null mail gives false.
            // int.Parse throws on a non-numeric lv.
            if (int.Parse(userData.user_info[0].lv) >= 2 && userData.mail == string.Empty)
            {
                bool prefKey = CommonPlayerPrefs.CommonGetBool("FIRST_DATA_TRANSFER_WARANING");

                if (!prefKey)
                {
                    IsIntand = true;
                }
            }

            return IsIntand;
        }

        //ローカルに保存したデータを取得する
        IEnumerator MainQuestLoad()
        {
            UserQuestLocalData = MainQuestPrefs.MainQuestLoad<QuestInfoEntity.UserQuest>("user_quest");
            
            // Rechecks the static field once per frame. The loop ends only when UserQuestLocalData
            // becomes non-null, and the final yield hands the data out.
            while (UserQuestLocalData == null)
            {
                yield return !(UserQuestLocalData == null);
            }

            yield return UserQuestLocalData;
        }
    }
}

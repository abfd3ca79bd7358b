/*
 * Sets up the quest screen's side elements from the user quest data passed to Init: it builds the
 * common header, then shows, hides or restyles icons and buttons from string flags compared with
 * "1", "0" or "2". The HARD mode button uses the chapter id saved in player prefs to find the
 * current chapter. The event page and scratch board icons take their textures from the contents
 * list held by MainQuestViewManager, not from the argument. A null argument only logs an error and
 * changes nothing.
 */
using UnityEngine;
using Api;
using Extention;
using Helper;

namespace ViewLogic
{
    /// <summary>
    /// クエスト １日１スクラッチで
    /// </summary>
    public class QuestCommonView : SingletonMonoBehaviourFast<QuestCommonView>
    {
        /// <summary>
        /// ぜんぶずかんパート
        /// </summary>
        [SerializeField]
        private GameObject _newIcon;
        /// <summary>
        /// ゴールドパート
        /// </summary>
        [SerializeField]
        private GameObject _onGoldButton;
        /// <summary>
        /// Shown when follower_flag is "1"; the off button is shown otherwise.
        /// </summary>
        [SerializeField]
        private GameObject _offGoldButton;
        [SerializeField]
        private GameObject _newGoldIcon = null;
        /// <summary>
        /// プレゼントパート
        /// </summary>
        [SerializeField]
        private GameObject _newPresentIcon;
        /// <summary>
        /// ＨＡＲＤボタン
        /// </summary>
        [SerializeField]
        private GameObject _modeButton;
        /// <summary>
        /// レイドとか
        /// </summary>
        [SerializeField]
        private GameObject _raidEventIcon;
        /// <summary>
        /// Shown only when the raid event icon is not.
        /// </summary>
        [SerializeField]
        private GameObject _raidHelpIcon;

        [SerializeField]
        private GameObject _eventPageIcon;
        /// <summary>
        /// スクラッチ
        /// </summary>
        [SerializeField]
        private GameObject _scratchBoardIcon;
        /// <summary>
        /// Turned on by every Init call that gets data.
        /// </summary>
        [SerializeField]
        private GameObject _questBanner;

        [SerializeField]
        private GameObject _arenaButton;
        /// <summary>
        /// Switched on only when the arena is open, the user level is at least 15 and
        /// arena_stamina_flag is "1".
        /// </summary>
        [SerializeField]
        private GameObject _staminaIcon;

        /// <summary>
        /// そのた要素達を初期化です。
        /// </summary>
        public void Init(QuestInfoEntity.UserQuest _userQuestLocalData)
        {
            if (_userQuestLocalData != null)
            {
                SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(_userQuestLocalData.user_info, _userQuestLocalData.use_item);
                this._questBanner.SetActive(true);
                // Both raid icons are hidden first so that at most one ends up shown; when both
                // flags are "1", all_user_event_flag wins.
                this._raidEventIcon.SetActive(false);
                this._raidHelpIcon.SetActive(false);
                if (_userQuestLocalData.all_user_event_flag == "1")
                {
                    this._raidEventIcon.SetActive(true);
                }
                else if (_userQuestLocalData.raid_help_flag == "1")
                {
                    this._raidHelpIcon.SetActive(true);
                }
                if (this._modeButton != null)
                {
                    string getCurrentChapterId = CommonPlayerPrefs.CommonGetString("CURRENT_CHAPTER_ID");
                    // Starts from a new ChapterInfo, so if no chapter matches the saved id, the
                    // flag check below reads this default object rather than a null reference.
                    QuestInfoEntity.ChapterInfo _chapter = new QuestInfoEntity.ChapterInfo();
                    foreach (var result in _userQuestLocalData.chapter_info)
                    {
                        if (result.chapter_id == getCurrentChapterId)
                        {
                            _chapter = result;
                            break;
                        }
                    }

                    // "0" greys out the button and disables it; any other value enables it, and a
                    // mode_id of "2" also switches to the hard mode sprite.
                    if (_chapter.mode_change_flag == "0")
                    {
                        this._modeButton.GetComponent<UISprite>().color = Color.grey;
                        this._modeButton.GetComponent<UIButton>().enabled = false;
                    }
                    else
                    {
                        this._modeButton.GetComponent<UISprite>().color = Color.white;
                        this._modeButton.GetComponent<UIButton>().enabled = true;
                        if (QuestsApplication.mode_id == "2")
                        {
                            this._modeButton.GetComponent<UISprite>().spriteName = "quest_mode_hard";
                        }
                    }
                }

                // The gold part is skipped unless all three objects are assigned.
                if (this._onGoldButton != null && this._offGoldButton != null && _newGoldIcon != null)
                {
                    if (_userQuestLocalData.follower_flag == "1")
                    {
                        this._newGoldIcon.SetActive(true);
                        this._onGoldButton.SetActive(true);
                        this._offGoldButton.SetActive(false);
                    }
                    else
                    {
                        this._newGoldIcon.SetActive(false);
                        this._onGoldButton.SetActive(false);
                        this._offGoldButton.SetActive(true);
                    }
                }
                if (_userQuestLocalData.gift_info != null)
                {
                    // The break means only the first gift_info entry decides the present icon, and
                    // int.Parse throws if all_count is not numeric. With an empty list the icon
                    // keeps its current state.
                    foreach (var _giftInfo in _userQuestLocalData.gift_info)
                    {
                        if (int.Parse(_giftInfo.all_count) > 0)
                        {
                            this._newPresentIcon.SetActive(true);
                        }
                        else
                        {
                            this._newPresentIcon.SetActive(false);
                        }
                        break;
                    }
                }

                if (_userQuestLocalData.event_page_flag == "1")
                {
                    this._eventPageIcon.SetActive(true);
                    // If no texture is found, the icon is still shown with whatever texture it
                    // already had.
                    Texture2D _loadTexture = ContentsHandler.UnitTextueMaterial("Icon_sp", "321", MainQuestViewManager.UserQuestLocalData.contents_list);
                    if (_loadTexture != null)
                    {
                        _eventPageIcon.GetComponent<UITexture>().mainTexture = _loadTexture;
                    }
                }
                else
                {
                    this._eventPageIcon.SetActive(false);
                }

                if (_userQuestLocalData.arena_open_flag == "1")
                {
                    this._arenaButton.SetActive(true);
                    // The level comes from the first user_info entry: "15" enables the arena
                    // sprite and collider, while "14" shows the off sprite with the collider
                    // disabled.
                    if (int.Parse(_userQuestLocalData.user_info[0].lv) >= 15)
                    {
                        this._arenaButton.GetComponent<UISprite>().spriteName = "Icon_arena_on";
                        this._arenaButton.GetComponent<BoxCollider2D>().enabled = true;
                        if (_userQuestLocalData.arena_stamina_flag == "1")
                        {
                           this._staminaIcon.SetActive(true);
                        }
                    }
                    else
                    {
                        this._arenaButton.GetComponent<UISprite>().spriteName = "Icon_arena_off";
                        this._arenaButton.GetComponent<BoxCollider2D>().enabled = false;
                    }
                }
                else
                {
                    this._arenaButton.SetActive(false);
                }

                // A board_id of "0" hides the scratch icon; any other value shows it and loads its
                // texture the same way as the event page icon.
                if (_userQuestLocalData.board_id != "0")
                {
                    this._scratchBoardIcon.SetActive(true);
                    Texture2D _loadTexture = ContentsHandler.UnitTextueMaterial("board_icon", "321", MainQuestViewManager.UserQuestLocalData.contents_list);
                    if (_loadTexture != null)
                    {
                        this._scratchBoardIcon.GetComponent<UITexture>().mainTexture = _loadTexture;
                    }
                }
                else
                {
                    this._scratchBoardIcon.SetActive(false);
                }
            }
            else
            {
                // The null case only logs, so every element keeps its state from the scene.
                Debug.LogError(GetType().FullName + "データ[_userQuestLocalData]がない！場合の異常系");
            }
        }
    }
}

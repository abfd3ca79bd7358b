/*
 * Handles the button and popup callbacks of the main quest scene. It opens and closes overlays
 * such as the menu, webviews, item list, present list, option and serial code panels. It leaves
 * the scene by writing a before and an after scene name into CommonPlayerPrefs and redirecting, in
 * most cases through 99_Loading. While an overlay is up, QuestLayerHanler moves the map and quest
 * views onto the Ignore Raycast layer and disables the dungeon select colliders, MenuLayerHandler
 * does the same for the menu list's layer, and the matching close handler moves them back to UI or
 * Map. Server calls follow one order: a button constructs an *Application request object, then a
 * coroutine polls that class's static _success flag each frame behind a loading prefab and finally
 * shows a popup whose OK names a handler here. Choices read
 * MainQuestViewManager.UserQuestLocalData and the QuestFriendFixView statics, and _eventQuestFlag
 * keeps the quest panel's back buttons on the event path or the story path.
 */
namespace ButtonManager
{
    using Api;
    using Extention;
    using Helper;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using ViewLogic;

    /// <summary>
    /// Singleton scene component whose public void methods are button and popup targets. Several
    /// are handed to NguiPopupHelper as method name strings in this class, such as
    /// IsQuestTakeOverOk, UserNameUpdateOk, NoContinueQuestOk and NewQuestConfirmOk, so renaming
    /// one silently unhooks the popups that name it.
    /// </summary>
    public class MainQuestButtonManager : SingletonMonoBehaviourFast<ButtonManager.MainQuestButtonManager>
    {
        /// <summary>
        /// True while the quest panel is on the event path. EventButton and the event branch of
        /// StoryDisplayInit set it, the story branch clears it, and the return buttons and
        /// ConfirmQuestFixPopUp read it to pick the event or story initializer and the dungeon
        /// scene to load.
        /// </summary>
        public bool _eventQuestFlag;
        /// <summary>
        /// Set by UserNameChangeButton when a name inspection request is pending; Update only looks
        /// at TorvatraApiHelper._apiResult while this is true and clears it on the first non-zero
        /// result.
        /// </summary>
        private bool _torvatraUserNameApi;
        /// <summary>
        /// Static, so the value outlives this instance. It is true when the present list was opened
        /// straight from the map by MenuPresentDirectButton, and MenuPresentCloseButton then also
        /// restores the map renderer and quest layers.
        /// </summary>
        private static bool _isDirectPresentBox = false;
        /// <summary>
        /// Remembers whether the map character sat on the Map layer when the item list opened, so
        /// ItemListViewClose puts Map layers and colliders back only in that case.
        /// </summary>
        private bool _isMap;
        /// <summary>
        /// Disabled together with _friendPanelRayCaster while ConfirmQuestFixPopUp shows a popup;
        /// NoContinueQuestCancel turns both back on.
        /// </summary>
        [SerializeField]
        private UICamera _nguiBaseUICamera;
        [SerializeField]
        private GameObject _mapBaseObj;
        [SerializeField]
        private GameObject _dungeonSelect;
        [SerializeField]
        private GameObject _questPanel;
        [SerializeField]
        private GameObject _questWebview;
        [SerializeField]
        private GameObject _menuList;
        [SerializeField]
        private GameObject _questCommon;
        [SerializeField]
        private GameObject _bannerListPanel;
        [SerializeField]
        private GameObject _footerCommonMenu;
        [SerializeField]
        private GameObject _itemListIcon;
        [SerializeField]
        private GameObject _questCommonIcon;
        [SerializeField]
        private GameObject _characterDetail;
        [SerializeField]
        private GameObject _myItemList;
        [SerializeField]
        private QuestMyItemListView _questMyItemListView;
        [SerializeField]
        private GameObject _presentList;
        [SerializeField]
        private GameObject _option;
        [SerializeField]
        private GameObject _serialCode;
        [SerializeField]
        private GameObject _friendInvite;
        [SerializeField]
        private GameObject _gameSetting;
        [SerializeField]
        private GameObject _mapCharactor;
        [SerializeField]
        private GameObject _followBonusInfo;
        /// <summary>
        /// Parent of the menu buttons; IconMenuButton lowers it to local y -50 whenever the serial
        /// code button is not active.
        /// </summary>
        [SerializeField]
        private GameObject _menuButtonList;
        /// <summary>
        /// Its activeSelf decides the menu button list offset in IconMenuButton.
        /// </summary>
        [SerializeField]
        private GameObject _serialCodeButton;
        /// <summary>
        /// Holds the serial code rows; MenuSerialCodeCloseButton destroys all of its children when
        /// the panel closes.
        /// </summary>
        [SerializeField]
        private Transform _serialListGrid;
        [SerializeField]
        private GameObject _friendInviteButton;
        [SerializeField]
        private GameObject _gameSettingButton;
        [SerializeField]
        private PresentListView _presentListView;
        [SerializeField]
        private GameObject _presentListGrid;
        /// <summary>
        /// The text of this label is the name sent by UserNameChangeButton once it passes the 2 to
        /// 6 character check.
        /// </summary>
        [SerializeField]
        private UILabel _userName;
        /// <summary>
        /// The text of this label is the address sent by DataTakeOverButton.
        /// </summary>
        [SerializeField]
        private UILabel _mailAddress;
        /// <summary>
        /// Turned off while the name, data transfer, follower bonus, raid boss and new map popups
        /// are up; the OK handlers of the name, data transfer, follower bonus and new map popups
        /// turn it back on.
        /// </summary>
        [SerializeField]
        private UICamera _uiCamera;
        [SerializeField]
        private ScreenRaycaster _friendPanelRayCaster;

        /// <summary>
        /// Coroutine that waits until _dungeonSelect has exactly quest_info.Count + 1 children and
        /// then moves the whole hierarchy to Ignore Raycast, so rows added after the panel opens
        /// end up on that layer too. Example: with 3 entries in quest_info it waits for 4 children.
        /// StoryDisplayInit starts it after every QuestSelectInit or EventQuestSelectInit call it
        /// makes.
        /// </summary>
        private System.Collections.IEnumerator IgnoreMapSelect()
        {
            while (this._dungeonSelect.transform.childCount != MainQuestViewManager.UserQuestLocalData.quest_info.Count + 1)
            {
                // Yielding a plain bool is not a wait instruction, so Unity resumes the coroutine
                // on the next frame; the child count is therefore checked once per frame.
                yield return this._dungeonSelect.transform.childCount == (MainQuestViewManager.UserQuestLocalData.quest_info.Count + 1);
            }
            LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
            yield break;
        }

        private bool IsMailAddress(string input)
        {
            return (!string.IsNullOrEmpty(input) && true);
        }

        /// <summary>
        /// Started by DataTakeOverButton right after it constructs the DataTranferEntryApplication
        /// request. It keeps a loading prefab on screen while DataTranferEntryApplication._success
        /// is false, then removes it and shows the completion popup, whose OK calls
        /// IsQuestTakeOverOk to give input back.
        /// </summary>
        private System.Collections.IEnumerator IsQuestTakeOver()
        {
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
            while (!DataTranferEntryApplication._success)
            {
                yield return DataTranferEntryApplication._success;
            }
            // The loading object is not destroyed here; ApiLoadingView is told to remove itself.
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            GameObject _instance = base.gameObject;
            NguiPopupHelper helper = new NguiPopupHelper();
            // Arguments are title, message, the two target objects, the OK and cancel method names
            // (cancel empty here), the popup prefab name, the two button labels and the animation;
            // 1_PopUp1Choice shows only the OK button.
            helper.CommonPopUpHelper("データ引き継ぎ", "メールアドレスの登録が完了しました", _instance, _instance, "IsQuestTakeOverOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            // Clears the flag the loop above waited on, so the next registration waits again.
            DataTranferEntryApplication._success = false;
            yield break;
        }

        /// <summary>
        /// OK target of every data transfer popup, both the completion one and the two input error
        /// ones from DataTakeOverButton; it re-enables the UI camera that DataTakeOverButton turned
        /// off and removes the popup.
        /// </summary>
        public void IsQuestTakeOverOk()
        {
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = true;
            }
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Started by FollowerGoldButton after it constructs the UserFollowerBonusApplication
        /// request. It blocks input first (UI camera off, quest layers ignored, map character
        /// hidden), waits for the static success flag, then shows follower_text from the shared
        /// local data in a popup. IsUseFollowerBonusOk undoes each blocking step.
        /// </summary>
        private System.Collections.IEnumerator IsUseFollowerBonusHttp()
        {
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = false;
            }
            QuestLayerHanler(true);
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = false;
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
            while (!UserFollowerBonusApplication._success)
            {
                yield return UserFollowerBonusApplication._success;
            }
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            CriSoundManager.sePlayCue(9511);
            GameObject _instance = base.gameObject;
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpHelper("フォロワーボーナス", MainQuestViewManager.UserQuestLocalData.follower_text, _instance, _instance, "IsUseFollowerBonusOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            // Cleared after the popup is shown so that a later bonus request waits for its own
            // response instead of passing straight through.
            UserFollowerBonusApplication._success = false;
            // QuestCommonView is rebuilt from the shared local data right away, while the popup is
            // still open.
            this._questCommon.GetComponent<QuestCommonView>().Init(MainQuestViewManager.UserQuestLocalData);
            yield break;
        }

        /// <summary>
        /// OK target of the follower bonus popup; it reverses the three blocking steps
        /// IsUseFollowerBonusHttp took before removing the popup.
        /// </summary>
        public void IsUseFollowerBonusOk()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = true;
            }
            QuestLayerHanler(false);
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Started after UserNameUpdateApplication is constructed, either by UserNameChangeButton
        /// or by Update once the inspection passes. It waits for UserNameUpdateApplication._success
        /// behind a loading prefab, then shows the registration popup with UserNameUpdateOk as its
        /// OK and refreshes QuestCommonView from the shared local data.
        /// </summary>
        public System.Collections.IEnumerator UserNameUpdateApi()
        {
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
            while (!UserNameUpdateApplication._success)
            {
                yield return UserNameUpdateApplication._success;
            }
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            GameObject _instance = base.gameObject;
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpHelper("名前変更", "名前の登録が完了しました", _instance, _instance, "UserNameUpdateOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            this._questCommon.GetComponent<QuestCommonView>().Init(MainQuestViewManager.UserQuestLocalData);
            yield break;
        }

        /// <summary>
        /// Shared OK target of the rename success popup, the length error popup in
        /// UserNameChangeButton and the rejected characters popup in Update. It restores the UI
        /// camera that UserNameChangeButton disabled and rebuilds QuestCommonView a second time
        /// after the popup closes.
        /// </summary>
        public void UserNameUpdateOk()
        {
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = true;
            }
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
            this._questCommon.GetComponent<QuestCommonView>().Init(MainQuestViewManager.UserQuestLocalData);
        }

        /// <summary>
        /// Runs each frame but acts only when ApiData._subPlatformId is 6, an inspection started by
        /// UserNameChangeButton is pending, and the helper's result has left 0, the value
        /// UserNameChangeButton writes before sending the request.
        /// </summary>
        private void Update()
        {
            if (((ApiData._subPlatformId == 6) && this._torvatraUserNameApi) && (TorvatraApiHelper._apiResult != 0))
            {
                // Result 1 means the inspection passed. _torvatraUserNameApi is cleared first so this
                // branch runs once. The inspected name is stored in PlayerPrefs, and then the
                // normal rename request is sent with the label text.
                if (TorvatraApiHelper._apiResult == 1)
                {
                    this._torvatraUserNameApi = false;
                    PlayerPrefs.SetString("DissWorld-UserName", TorvatraApiHelper._userNameTextId);
                    new UserNameUpdateApplication(this._userName.text);
                    base.StartCoroutine(this.UserNameUpdateApi());
                }
                else
                {
                    // Any non-zero result other than 1 counts as a rejection. The pending flag is
                    // cleared here as well so the popup appears once, and its OK goes to
                    // UserNameUpdateOk, which turns the camera back on.
                    this._torvatraUserNameApi = false;
                    GameObject _instance = base.gameObject;
                    new NguiPopupHelper().CommonPopUpHelper("入力確認", "使用できない文字が含まれています", _instance, _instance, "UserNameUpdateOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
            }
        }

        /// <summary>
        /// Opens the news webview with OpenNewsWebview(true) over the map, hiding the footer light
        /// and ignoring the quest layers; AnnounceFirstViewHide is its matching close. The menu
        /// path, IconAnnounceButton, passes false instead and leaves the layers alone.
        /// </summary>
        public void IconAnnounceFirstView()
        {
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Hide();
            this.QuestLayerHanler(true);
            this._questWebview.SetActive(true);
            this._questWebview.GetComponent<QuestWebview>().OpenNewsWebview(true);
        }

        /// <summary>
        /// Reverses IconAnnounceFirstView. It also reactivates the map character held by
        /// MainQuestViewManager when that singleton exists, since the instance can be null here.
        /// </summary>
        public void AnnounceFirstViewHide()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.QuestLayerHanler(false);
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Show();
            if (SingletonMonoBehaviourFast<MainQuestViewManager>.Instance != null)
            {
                SingletonMonoBehaviourFast<MainQuestViewManager>.Instance._questMapCharactor.SetActive(true);
            }
            this._questWebview.SetActive(false);
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
        }

        public void EventQuestDetailButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.QuestLayerHanler(true);
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Hide();
            this._questWebview.SetActive(true);
            this._questWebview.GetComponent<QuestWebview>().OpenEventQuestWebview();
        }

        /// <summary>
        /// QuestLayerHanler(false) first returns every view to UI or Map. After that, the map
        /// character is hidden and the dungeon select and map character go back to Ignore Raycast,
        /// so only the panels take taps after the webview closes. Calling QuestLayerHanler last
        /// would undo those two layer changes.
        /// </summary>
        public void EventQuestDetailCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.QuestLayerHanler(false);
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Show();
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = false;
            if (this._dungeonSelect != null)
            {
                LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            if (this._mapCharactor != null)
            {
                LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            this._questWebview.SetActive(false);
        }

        /// <summary>
        /// The shop scene reads its data from ShopViewManager statics, so six lists from the shared
        /// local data are copied there before the switch. Sort type Item sets the starting category
        /// and _sceneBackName names this scene for the way back. The redirect goes straight to
        /// 11_Shop without the loading scene.
        /// </summary>
        public void IconShopButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            ShopViewManager.userInfo = MainQuestViewManager.UserQuestLocalData.user_info;
            ShopViewManager.useItem = MainQuestViewManager.UserQuestLocalData.use_item;
            ShopViewManager.itemInfo = MainQuestViewManager.UserQuestLocalData.item_info;
            ShopViewManager.shopList = MainQuestViewManager.UserQuestLocalData.shop_list;
            ShopViewManager.paymentList = MainQuestViewManager.UserQuestLocalData.payment_list;
            ShopViewManager.contentsList = MainQuestViewManager.UserQuestLocalData.contents_list;
            ShopViewManager._shopSortType = (int)ShopSortType.Item;
            ShopViewManager._sceneBackName = "03_MainQuest";
            SceneManager.NextSceneRedirect("11_Shop");
        }

        /// <summary>
        /// Same as IconShopButton except that the shop opens on the GoodsOther sort type.
        /// </summary>
        public void EventShopButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            ShopViewManager.userInfo = MainQuestViewManager.UserQuestLocalData.user_info;
            ShopViewManager.useItem = MainQuestViewManager.UserQuestLocalData.use_item;
            ShopViewManager.itemInfo = MainQuestViewManager.UserQuestLocalData.item_info;
            ShopViewManager.shopList = MainQuestViewManager.UserQuestLocalData.shop_list;
            ShopViewManager.paymentList = MainQuestViewManager.UserQuestLocalData.payment_list;
            ShopViewManager.contentsList = MainQuestViewManager.UserQuestLocalData.contents_list;
            ShopViewManager._shopSortType = (int)ShopSortType.GoodsOther;
            ShopViewManager._sceneBackName = "03_MainQuest";
            SceneManager.NextSceneRedirect("11_Shop");
        }

        /// <summary>
        /// Builds the menu's button layout from the shared local data before showing it. apply "0"
        /// shows the serial code button. With sub platform 6, the game setting button takes the
        /// friend invite button's position and friend invite is not shown; otherwise friend invite
        /// appears when invite_flag is "0". Example: apply "1", another platform, invite_flag "0"
        /// shows friend invite and game setting, the serial code button stays inactive, so the
        /// button list moves to y -50. When the local data is null no button is toggled, but the
        /// menu still opens.
        /// </summary>
        public void IconMenuButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Hide();
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = false;
            this.QuestLayerHanler(true);
            if (this._menuList != null)
            {
                if (MainQuestViewManager.UserQuestLocalData != null)
                {
                    if (MainQuestViewManager.UserQuestLocalData.apply == "0")
                    {
                        this._serialCodeButton.SetActive(true);
                        if (ApiData._subPlatformId == 6)
                        {
                            this._gameSettingButton.transform.localPosition = new Vector3(this._friendInviteButton.transform.localPosition.x, this._friendInviteButton.transform.localPosition.y, this._friendInviteButton.transform.localPosition.z);
                            this._gameSettingButton.SetActive(true);
                        }
                        else
                        {
                            if (MainQuestViewManager.UserQuestLocalData.invite_flag == "0")
                            {
                                this._friendInviteButton.SetActive(true);
                            }
                            // Only in the apply "0" case on other platforms is the game setting
                            // button set to local y -60; in the apply "1" branch it keeps its
                            // current position.
                            this._gameSettingButton.transform.localPosition = new Vector3(this._gameSettingButton.transform.localPosition.x, -60f, this._gameSettingButton.transform.localPosition.z);
                            this._gameSettingButton.SetActive(true);
                        }
                    }
                    else if (ApiData._subPlatformId == 6)
                    {
                        this._gameSettingButton.transform.localPosition = new Vector3(this._friendInviteButton.transform.localPosition.x, this._friendInviteButton.transform.localPosition.y, this._friendInviteButton.transform.localPosition.z);
                        this._gameSettingButton.SetActive(true);
                    }
                    else
                    {
                        if (MainQuestViewManager.UserQuestLocalData.invite_flag == "0")
                        {
                            this._friendInviteButton.SetActive(true);
                        }
                        this._gameSettingButton.SetActive(true);
                    }
                }
                // Buttons are only switched on in this method, never off, so this check sees
                // whatever state the serial code button has from the scene or an earlier call.
                if (!this._serialCodeButton.activeSelf)
                {
                    this._menuButtonList.transform.localPosition = new Vector3(this._menuButtonList.transform.localPosition.x, -50f, this._menuButtonList.transform.localPosition.z);
                }
                this._menuList.SetActive(true);
            }
        }

        /// <summary>
        /// Reverses IconMenuButton: quest layers back to UI or Map, menu hidden if active, footer
        /// light and map character shown again.
        /// </summary>
        public void CloseMenuButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.QuestLayerHanler(false);
            if ((this._menuList != null) && this._menuList.activeSelf)
            {
                this._menuList.SetActive(false);
            }
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Show();
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
        }

        /// <summary>
        /// Records the current scene as before and 01_Start as after, then redirects straight to
        /// 01_Start rather than through 99_Loading.
        /// </summary>
        public void TopButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "01_Start");
            SceneManager.NextSceneRedirect("01_Start");
        }

        /// <summary>
        /// With accessory_orver_flag "0" the player goes to the raid boss; the target lives only in
        /// the after key, since the redirect itself names 99_Loading. Any other value blocks map
        /// input and shows a two-choice popup whose first button calls AccessoryOrverExtension and
        /// second calls AccessoryOrverSell. Both of those leave the scene, so the disabled input is
        /// not restored in this class.
        /// </summary>
        public void IconRaidBossButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            // The static quest start flag is cleared before leaving, as in the other handlers that
            // leave for a scene other than a dungeon.
            QuestFriendFixView._questStart = false;
            if (MainQuestViewManager.UserQuestLocalData.accessory_orver_flag == "0")
            {
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBoss");
                SceneManager.NextSceneRedirect("99_Loading");
            }
            else
            {
                this._mapCharactor.GetComponent<MeshRenderer>().enabled = false;
                this._dungeonSelect.GetComponent<ScreenRaycaster>().enabled = false;
                if (this._uiCamera != null)
                {
                    this._uiCamera.enabled = false;
                }
                GameObject _instance = base.gameObject;
                NguiPopupHelper helper = new NguiPopupHelper();
                helper.CommonPopUpHelper("アクセサリ確認", "アクセサリの所持数が上限を超えています\n売却するか上限を拡張してください", _instance, _instance, "AccessoryOrverExtension", "AccessoryOrverSell", "2_PopUp2Choice", "拡張", "売却", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            }
        }

        /// <summary>
        /// Leaves for 12_BattleArena through 99_Loading with the same before and after keys pattern
        /// as the raid boss.
        /// </summary>
        public void IconBattleArenaButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            QuestFriendFixView._questStart = false;
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "12_BattleArena");
            SceneManager.NextSceneRedirect("99_Loading");
        }

        /// <summary>
        /// Popup target from IconRaidBossButton; goes to 07_DomesticAffairs through the loading
        /// scene.
        /// </summary>
        public void AccessoryOrverExtension()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "07_DomesticAffairs");
            SceneManager.NextSceneRedirect("99_Loading");
        }

        /// <summary>
        /// Popup target from IconRaidBossButton; goes to 05_UserStatus through the loading scene.
        /// </summary>
        public void AccessoryOrverSell()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "05_UserStatus");
            SceneManager.NextSceneRedirect("99_Loading");
        }

        /// <summary>
        /// follower_flag "1" sends the bonus request and lets IsUseFollowerBonusHttp block input
        /// and show the result. Any other value opens the follower bonus info panel; six roots,
        /// including the icons and banners, are moved to Ignore Raycast one by one here instead of
        /// through QuestLayerHanler.
        /// </summary>
        public void FollowerGoldButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            if (MainQuestViewManager.UserQuestLocalData.follower_flag == "1")
            {
                new UserFollowerBonusApplication();
                base.StartCoroutine(this.IsUseFollowerBonusHttp());
            }
            else
            {
                LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
                LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Ignore Raycast"));
                LayerManager.SetAllLayerChange(this._itemListIcon.transform, LayerMask.NameToLayer("Ignore Raycast"));
                LayerManager.SetAllLayerChange(this._questCommonIcon.transform, LayerMask.NameToLayer("Ignore Raycast"));
                LayerManager.SetAllLayerChange(this._footerCommonMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));
                LayerManager.SetAllLayerChange(this._bannerListPanel.transform, LayerMask.NameToLayer("Ignore Raycast"));
                this._mapCharactor.GetComponent<MeshRenderer>().enabled = false;
                this._followBonusInfo.SetActive(true);
            }
        }

        /// <summary>
        /// Closes the info panel and restores layers through QuestLayerHanler(false) and the map
        /// character renderer.
        /// </summary>
        public void FollowerGoldCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._followBonusInfo.SetActive(false);
            this.QuestLayerHanler(false);
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
        }

        /// <summary>
        /// Opens the event page webview over the map; EventPageCloseButton undoes the footer, layer
        /// and renderer changes.
        /// </summary>
        public void EventPageButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Hide();
            this.QuestLayerHanler(true);
            this._questWebview.SetActive(true);
            this._questWebview.GetComponent<QuestWebview>().OpenEventPageWebview();
        }

        public void EventPageCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.QuestLayerHanler(false);
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Show();
            this._questWebview.SetActive(false);
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
        }

        /// <summary>
        /// The scratch board scene receives the board id through the static
        /// ScratchBoardApplication.board_id, which is set before the scene switch.
        /// </summary>
        public void ScratchBoardButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            QuestFriendFixView._questStart = false;
            ScratchBoardApplication.board_id = MainQuestViewManager.UserQuestLocalData.board_id;
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "13_ScratchBoard");
            SceneManager.NextSceneRedirect("99_Loading");
        }

        /// <summary>
        /// Opens the present list straight from the map. Both menu and quest layers are ignored,
        /// and the static flag tells MenuPresentCloseButton to bring the map back. Init runs only
        /// when the list is not already active, so a second tap does not rebuild it.
        /// </summary>
        public void MenuPresentDirectButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = false;
            _isDirectPresentBox = true;
            this.MenuLayerHandler(true);
            this.QuestLayerHanler(true);
            if ((this._presentList != null) && !this._presentList.activeSelf)
            {
                this._presentList.GetComponent<PresentListView>().Init();
                this._presentList.SetActive(true);
            }
        }

        /// <summary>
        /// Opens the present list from the menu. A direct-open flag still set from earlier is
        /// consumed here after ignoring the menu layer, so the close handler follows the menu path.
        /// </summary>
        public void MenuPresentButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            if (_isDirectPresentBox)
            {
                this.MenuLayerHandler(true);
                _isDirectPresentBox = false;
            }
            this.QuestLayerHanler(true);
            if ((this._presentList != null) && !this._presentList.activeSelf)
            {
                this._presentList.GetComponent<PresentListView>().Init();
                this._presentList.SetActive(true);
            }
        }

        /// <summary>
        /// When the list came from the map, the renderer and quest layers are restored and the flag
        /// is cleared. The menu layer goes back to UI in both cases, and the present list view's
        /// modal is closed before the panel is hidden.
        /// </summary>
        public void MenuPresentCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            if (_isDirectPresentBox)
            {
                this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
                _isDirectPresentBox = false;
                this.QuestLayerHanler(false);
            }
            this.MenuLayerHandler(false);
            this._presentListView.CloseModal();
            if ((this._presentList != null) && this._presentList.activeSelf)
            {
                this._presentList.SetActive(false);
            }
        }

        /// <summary>
        /// Leaves for 10_Friend through 99_Loading.
        /// </summary>
        public void MenuFriendButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            QuestFriendFixView._questStart = false;
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "10_Friend");
            SceneManager.NextSceneRedirect("99_Loading");
        }

        /// <summary>
        /// Puts the menu list on Ignore Raycast and initialises the option panel before activating
        /// it, only when it is not already active.
        /// </summary>
        public void MenuOptionButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.MenuLayerHandler(true);
            if ((this._option != null) && !this._option.activeSelf)
            {
                this._option.GetComponent<OptionView>().Init();
                this._option.SetActive(true);
            }
        }

        /// <summary>
        /// When the option panel was reached from DataTransferWarningPanel, closing it also
        /// restores the quest layers, reactivates the map character object and its dungeon
        /// raycaster, and clears that static flag so later closes take the plain path.
        /// </summary>
        public void MenuOptionCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.MenuLayerHandler(false);
            if (ViewLogic.DataTransferWarningPanel._isFromDataTransferWarningPanel)
            {
                this.QuestLayerHanler(false);
                this._mapCharactor.SetActive(true);
                this._dungeonSelect.GetComponent<ScreenRaycaster>().enabled = true;
                ViewLogic.DataTransferWarningPanel._isFromDataTransferWarningPanel = false;
            }
            if ((this._option != null) && this._option.activeSelf)
            {
                this._option.SetActive(false);
            }
        }

        /// <summary>
        /// Same open pattern as the option panel, for the game setting view.
        /// </summary>
        public void MenuGameSettingButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.MenuLayerHandler(true);
            if ((this._gameSetting != null) && !this._gameSetting.activeSelf)
            {
                this._gameSetting.GetComponent<GameSettingView>().Init();
                this._gameSetting.SetActive(true);
            }
        }

        /// <summary>
        /// Returns the menu list to UI and hides the game setting panel if it is showing.
        /// </summary>
        public void MenuGameSettingCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.MenuLayerHandler(false);
            if ((this._gameSetting != null) && this._gameSetting.activeSelf)
            {
                this._gameSetting.SetActive(false);
            }
        }

        /// <summary>
        /// From the menu, the menu list is hidden while the news webview is up and
        /// AnnounceCloseButton shows it again, so closing returns to the menu rather than the map.
        /// </summary>
        public void IconAnnounceButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._menuList.SetActive(false);
            this._questWebview.SetActive(true);
            this._questWebview.GetComponent<QuestWebview>().OpenNewsWebview(false);
        }

        public void AnnounceCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._menuList.SetActive(true);
            this._questWebview.SetActive(false);
        }

        /// <summary>
        /// Opens the help webview in place of the menu list; HelpCloseButton restores the menu.
        /// </summary>
        public void MenuHelpButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._menuList.SetActive(false);
            this._questWebview.SetActive(true);
            this._questWebview.GetComponent<QuestWebview>().OpenHelpWebview();
        }

        public void HelpCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._menuList.SetActive(true);
            this._questWebview.SetActive(false);
        }

        /// <summary>
        /// Opens the invite webview in place of the menu list; MenuInviteInputCloseButton restores
        /// the menu.
        /// </summary>
        public void MenuInviteInputButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._menuList.SetActive(false);
            this._questWebview.SetActive(true);
            this._questWebview.GetComponent<QuestWebview>().OpenInviteWebview();
        }

        public void MenuInviteInputCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._menuList.SetActive(true);
            this._questWebview.SetActive(false);
        }

        /// <summary>
        /// Unlike the other menu panels, the serial code panel is activated before its Init call.
        /// </summary>
        public void MenuSerialCodeButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.MenuLayerHandler(true);
            if ((this._serialCode != null) && !this._serialCode.activeSelf)
            {
                this._serialCode.SetActive(true);
                this._serialCode.GetComponent<SerialCodeListView>().Init();
            }
        }

        public void MenuSerialCodeCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.MenuLayerHandler(false);
            if ((this._serialCode != null) && this._serialCode.activeSelf)
            {
                this._serialCode.SetActive(false);
            }
            // Object.Destroy defers removal until after the current frame's update, so childCount
            // stays fixed during the loop and GetChild(i) reaches every row. Example: with 3 rows,
            // i runs 0, 1, 2 and all three go at the end of the frame.
            if (this._serialListGrid)
            {
                for (int i = 0; i < this._serialListGrid.childCount; i++)
                {
                    UnityEngine.Object.Destroy(this._serialListGrid.GetChild(i).gameObject);
                }
            }
        }

        /// <summary>
        /// Initialises the friend invite view from the shared local data before activating it, only
        /// when it is not already active.
        /// </summary>
        public void MenuFriendInviteButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.MenuLayerHandler(true);
            if ((this._friendInvite != null) && !this._friendInvite.activeSelf)
            {
                this._friendInvite.GetComponent<FriendInviteView>().Init(MainQuestViewManager.UserQuestLocalData);
                this._friendInvite.SetActive(true);
            }
        }

        public void MenuFriendInviteCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.MenuLayerHandler(false);
            if ((this._friendInvite != null) && this._friendInvite)
            {
                this._friendInvite.SetActive(false);
            }
        }

        /// <summary>
        /// Redirects straight to 00_Opening without writing the before and after keys.
        /// </summary>
        public void MenuOpeningButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            SceneManager.NextSceneRedirect("00_Opening");
        }

        /// <summary>
        /// Opens the item list over whatever is showing. _isMap is read before any layer change;
        /// read afterwards, it would always see Ignore Raycast. The dungeon select's child
        /// colliders and raycaster are disabled. The list is reopened with the tab type and pager
        /// number the QuestMyItemListView singleton currently holds.
        /// </summary>
        public void ItemListViewOpen()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._isMap = this._mapCharactor.layer == LayerMask.NameToLayer("Map");
            if (this._mapCharactor != null)
            {
                LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            if (this._dungeonSelect != null)
            {
                LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
                for (int i = 0; i < this._dungeonSelect.transform.childCount; i++)
                {
                    this._dungeonSelect.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = false;
                }
                this._dungeonSelect.GetComponent<ScreenRaycaster>().enabled = false;
            }
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = false;
            if (this._myItemList != null)
            {
                this._myItemList.SetActive(true);
                this._myItemList.GetComponent<QuestMyItemListView>().Init(SingletonMonoBehaviourFast<QuestMyItemListView>.Instance._tabType, SingletonMonoBehaviourFast<QuestMyItemListView>.Instance._pagerNum, true);
            }
            // Extra targets the item list view registers are moved to Ignore Raycast, skipping any
            // that are already there.
            if (SingletonMonoBehaviourFast<QuestMyItemListView>.Instance._ignoreRayTagets.Count > 0)
            {
                foreach (Transform item in SingletonMonoBehaviourFast<QuestMyItemListView>.Instance._ignoreRayTagets)
                {
                    if (item.gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
                    {
                        LayerManager.SetAllLayerChange(item, LayerMask.NameToLayer("Ignore Raycast"));
                    }
                }
            }
        }

        /// <summary>
        /// Reverses ItemListViewOpen. Example: opened from the map, the character was on Map, so
        /// _isMap is true and Map layers, colliders and raycaster come back. Opened over the quest
        /// panel, QuestLayerHanler had already ignored the character, so _isMap is false and the
        /// map stays inert.
        /// </summary>
        public void ItemListViewClose()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            if (this._isMap)
            {
                if (this._mapCharactor != null)
                {
                    LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Map"));
                }
                if (this._dungeonSelect != null)
                {
                    LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Map"));
                    for (int i = 0; i < this._dungeonSelect.transform.childCount; i++)
                    {
                        this._dungeonSelect.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
                    }
                    this._dungeonSelect.GetComponent<ScreenRaycaster>().enabled = true;
                }
                this._isMap = false;
            }
            // Registered targets that are on Ignore Raycast go back to UI, not to the layer they
            // had before opening.
            if (SingletonMonoBehaviourFast<QuestMyItemListView>.Instance._ignoreRayTagets.Count > 0)
            {
                foreach (Transform item in SingletonMonoBehaviourFast<QuestMyItemListView>.Instance._ignoreRayTagets)
                {
                    if (item.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
                    {
                        LayerManager.SetAllLayerChange(item, LayerMask.NameToLayer("UI"));
                    }
                }
            }
            // With the quest icons showing, the player is back on the map and the character
            // renderer returns; otherwise the dungeon select is kept on Ignore Raycast under the
            // still open panel.
            if (this._questCommonIcon.activeSelf && (this._questCommonIcon != null))
            {
                this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
            }
            else
            {
                if (this._dungeonSelect != null)
                {
                    LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._dungeonSelect != null)
                {
                    LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
            }
            if (this._myItemList != null)
            {
                this._myItemList.SetActive(false);
            }
            // When the friend and deck view is open, its deck panel is put back on the
            // QuestPartySelect layer after the item list closes.
            if ((SingletonMonoBehaviourFast<QuestFriendFixView>.Instance != null) && SingletonMonoBehaviourFast<QuestFriendFixView>.Instance.gameObject.activeSelf)
            {
                SingletonMonoBehaviourFast<QuestFriendFixView>.Instance.gameObject.GetComponent<QuestFriendFixView>().GetDeckPanel().layer = LayerMask.NameToLayer("QuestPartySelect");
            }
        }

        /// <summary>
        /// Sends a name change for names of 2 to 6 characters inclusive. Example: a 2-character
        /// name passes, a 7-character one gets the length popup. On sub platform 6 the name goes to
        /// the inspection API first and Update finishes the flow; elsewhere the update request and
        /// its coroutine start at once. The UI camera is disabled first and comes back through
        /// UserNameUpdateOk.
        /// </summary>
        public void UserNameChangeButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._uiCamera.enabled = false;
            if (this._userName != null)
            {
                Debug.Log(this._userName.text);
                if ((int.Parse("2") <= this._userName.text.Length) && (this._userName.text.Length <= int.Parse("6")))
                {
                    if (ApiData._subPlatformId == 6)
                    {
                        this._torvatraUserNameApi = true;
                        // Resetting the shared result to 0 before the request makes Update wait
                        // for this request's answer rather than act on an earlier one.
                        TorvatraApiHelper._apiResult = 0;
                        SingletonMonoBehaviourFast<TorvatraApiHelper>.Instance.PutInspectionApi(this._userName.text, 2);
                    }
                    else
                    {
                        new UserNameUpdateApplication(this._userName.text);
                        base.StartCoroutine(this.UserNameUpdateApi());
                    }
                }
                else
                {
                    this._uiCamera.enabled = false;
                    GameObject _instance = base.gameObject;
                    // The popup's OK is wired to UserNameUpdateOk, which turns the UI camera back on.
                    new NguiPopupHelper().CommonPopUpHelper("入力確認", "文字数を正しく入力してください", _instance, _instance, "UserNameUpdateOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
            }
            else
            {
                Debug.Log("あたってないよん");
            }
        }

        /// <summary>
        /// Sends a data transfer registration for the address in _mailAddress. An empty label and
        /// an address that fails IsMailAddress each get an error popup; all three popups, including
        /// the one from IsQuestTakeOver, use IsQuestTakeOverOk to restore the camera disabled here.
        /// </summary>
        public void DataTakeOverButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._uiCamera.enabled = false;
            if ((this._mailAddress != null) && (this._mailAddress.text != string.Empty))
            {
                if (this.IsMailAddress(this._mailAddress.text))
                {
                    new DataTranferEntryApplication(this._mailAddress.text);
                    base.StartCoroutine(this.IsQuestTakeOver());
                }
                else
                {
                    GameObject _instance = base.gameObject;
                    new NguiPopupHelper().CommonPopUpHelper("データ引き継ぎ", "メールアドレスが不正です", _instance, _instance, "IsQuestTakeOverOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
            }
            else
            {
                GameObject _instance = base.gameObject;
                new NguiPopupHelper().CommonPopUpHelper("データ引き継ぎ", "入力項目が不足しています", _instance, _instance, "IsQuestTakeOverOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            }
        }

        /// <summary>
        /// Flips QuestsApplication.mode_id between "1" and "2"; any other value is left unchanged.
        /// Example: "1" becomes "2". The pointer load flag is cleared and the same scene is
        /// reloaded through 99_Loading, with 03_MainQuest as both the before and the after scene.
        /// </summary>
        public void ModeChangeButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            if (QuestsApplication.mode_id == 1.ToString())
            {
                QuestsApplication.mode_id = 2.ToString();
            }
            else if (QuestsApplication.mode_id == 2.ToString())
            {
                QuestsApplication.mode_id = 1.ToString();
            }
            DungeonSelectPointMaker.pointerLoad = false;
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "03_MainQuest");
            SceneManager.NextSceneRedirect("99_Loading");
        }

        /// <summary>
        /// Opens the event quest list over the map. isBack only skips the tap sound. The event
        /// filter is set to EVENT_ALL before EventQuestSelectInit runs, so the list starts
        /// unfiltered.
        /// </summary>
        public void EventButton(bool isBack = false)
        {
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = false;
            LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
            LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Ignore Raycast"));
            this._eventQuestFlag = true;
            if (!isBack)
            {
                CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            }
            this._questPanel.SetActive(true);
            EventQuestCategoryView._selectEventType = (int)EventQuestCategoryView.EventType.EVENT_ALL;
            this._questPanel.GetComponent<QuestPanelView>().EventQuestSelectInit();
        }

        /// <summary>
        /// Closes the quest panel back to the map: layers restored, item list hidden, quest icons
        /// and banners shown, map character renderer on. MapSelectBackButton does the same steps.
        /// </summary>
        public void EventSelectBackButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.QuestLayerHanler(false);
            this._questPanel.SetActive(false);
            if (this._myItemList != null)
            {
                this._myItemList.SetActive(false);
            }
            if (this._questCommonIcon)
            {
                this._questCommonIcon.SetActive(true);
            }
            this._bannerListPanel.SetActive(true);
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
        }

        /// <summary>
        /// Opens chapter selection. Only the dungeon select and map character are moved to Ignore
        /// Raycast here; the full QuestLayerHanler(true) is not called.
        /// </summary>
        public void MapSelectButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            if (this._dungeonSelect != null)
            {
                LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            if (this._mapCharactor != null)
            {
                LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            this._questPanel.SetActive(true);
            this._questPanel.GetComponent<QuestPanelView>().ChapterSelectInit();
        }

        public void MapSelectBackButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this.QuestLayerHanler(false);
            this._questPanel.SetActive(false);
            if (this._myItemList != null)
            {
                this._myItemList.SetActive(false);
            }
            if (this._questCommonIcon)
            {
                this._questCommonIcon.SetActive(true);
            }
            this._bannerListPanel.SetActive(true);
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
        }

        /// <summary>
        /// Chooses which quest panel to show. On the story path, the first chapter_info entry whose
        /// first new quest has a story_id other than "0" gives the new story. With none, the last
        /// story's quests open; with one in the same chapter, that story's quests open; otherwise a
        /// new-map popup shows. On the event path, the last story reopens if a displayed event
        /// matches it, else the event list opens.
        /// </summary>
        public void StoryDisplayInit()
        {
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = false;
            LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
            LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Ignore Raycast"));
            if (!QuestFriendFixView._eventQuestFlag)
            {
                this._eventQuestFlag = false;
                string newStoryId = string.Empty;
                bool isSameChapter = true;
                // Scans chapters in order and stops at the first match. Example: chapter A with a
                // null new_quest, then chapter B whose first new quest has story "12" in chapter
                // "2" while the current chapter is "1" gives newStoryId "12" and isSameChapter
                // false, so the popup shows.
                foreach (QuestInfoEntity.ChapterInfo chapter in MainQuestViewManager.UserQuestLocalData.chapter_info)
                {
                    if ((chapter.new_quest != null) && (chapter.new_quest[0].story_id != "0"))
                    {
                        newStoryId = chapter.new_quest[0].story_id;
                        if (chapter.new_quest[0].chapter_id != QuestFriendFixView._chapter_id)
                        {
                            isSameChapter = false;
                        }
                        break;
                    }
                }
                if (newStoryId == string.Empty)
                {
                    this._questPanel.SetActive(true);
                    this._questPanel.GetComponent<QuestPanelView>().QuestSelectInit(QuestFriendFixView._story_id);
                    base.StartCoroutine(this.IgnoreMapSelect());
                }
                else if (isSameChapter)
                {
                    this._questPanel.SetActive(true);
                    this._questPanel.GetComponent<QuestPanelView>().QuestSelectInit(newStoryId);
                    base.StartCoroutine(this.IgnoreMapSelect());
                }
                else
                {
                    // Runs only for chapter "1" when ApiData._env is "product".
                    if ((QuestFriendFixView._chapter_id == "1") && (ApiData._env == "product"))
                    {
                        Debug.Log("マカロン成果");
                        Partytrack.sendEvent(41991);
                    }
                    // The UI camera stays off until NewQuestConfirmOk, which is the popup's OK,
                    // and no quest panel is opened on this branch.
                    if (this._uiCamera != null)
                    {
                        this._uiCamera.enabled = false;
                    }
                    CriSoundManager.sePlayCue("cv_av_1100010_808");
                    GameObject _instance = base.gameObject;
                    NguiPopupHelper helper = new NguiPopupHelper();
                    helper.CommonPopUpHelper("クエスト", "新しいマップが解放されました", _instance, _instance, "NewQuestConfirmOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
            }
            else
            {
                // An event story reopens only if some event_info entry has the same story id and
                // display_flag "1"; an empty or null event list falls through to the event quest
                // list.
                bool isDisplayEvent = false;
                if ((MainQuestViewManager.UserQuestLocalData != null) && (MainQuestViewManager.UserQuestLocalData.event_info.Count > 0))
                {
                    foreach (QuestInfoEntity.EventInfo eventInfo in MainQuestViewManager.UserQuestLocalData.event_info)
                    {
                        if ((eventInfo.event_story_id == QuestFriendFixView._story_id) && (eventInfo.display_flag == "1"))
                        {
                            isDisplayEvent = true;
                            break;
                        }
                    }
                }
                this._eventQuestFlag = true;
                if (isDisplayEvent)
                {
                    Debug.Log("イベントに萌えろぉぉぉぉ");
                    this._questPanel.SetActive(true);
                    this._questPanel.GetComponent<QuestPanelView>().QuestSelectInit(QuestFriendFixView._story_id, this._eventQuestFlag);
                    base.StartCoroutine(this.IgnoreMapSelect());
                }
                else
                {
                    Debug.Log("すまん。。イベントは終わってしまったよ");
                    this._questPanel.SetActive(true);
                    this._questPanel.GetComponent<QuestPanelView>().EventQuestSelectInit();
                    base.StartCoroutine(this.IgnoreMapSelect());
                }
            }
        }

        /// <summary>
        /// OK target of the new map popup. It restores the camera, puts the dungeon select and map
        /// character on Map, and leaves the player on the map instead of a quest panel.
        /// </summary>
        public void NewQuestConfirmOk()
        {
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = true;
            }
            LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Map"));
            LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Map"));
            new NguiPopupHelper().CommonPopUpDestroy();
            this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
        }

        /// <summary>
        /// On the event path the panel stays open and returns to the event list; on the story path
        /// it closes like MapSelectBackButton.
        /// </summary>
        public void StoryAndQuestSelectReturnButton()
        {
            if (this._eventQuestFlag)
            {
                CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
                this._questPanel.GetComponent<QuestPanelView>().EventQuestSelectInit();
            }
            else
            {
                CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
                this.QuestLayerHanler(false);
                this._questPanel.SetActive(false);
                this._questCommonIcon.SetActive(true);
                this._bannerListPanel.SetActive(true);
                this._mapCharactor.GetComponent<MeshRenderer>().enabled = true;
            }
        }

        /// <summary>
        /// Returns to quest selection for the story the QuestSelectView singleton reports, passing
        /// the event flag on the event path.
        /// </summary>
        public void QuestFriendSelectReturnButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            if (this._eventQuestFlag)
            {
                this._questPanel.GetComponent<QuestPanelView>().QuestSelectInit(SingletonMonoBehaviourFast<QuestSelectView>.Instance.GetStoryID(), this._eventQuestFlag);
            }
            else
            {
                this._questPanel.GetComponent<QuestPanelView>().QuestSelectInit(SingletonMonoBehaviourFast<QuestSelectView>.Instance.GetStoryID());
            }
        }

        /// <summary>
        /// Returns to friend selection for the quest id held in QuestFriendFixView, passing the
        /// event flag on the event path.
        /// </summary>
        public void QuestConfirmReturnButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            if (this._eventQuestFlag)
            {
                this._questPanel.GetComponent<QuestPanelView>().FriendSelectInit(QuestFriendFixView._quest_id, this._eventQuestFlag);
            }
            else
            {
                this._questPanel.GetComponent<QuestPanelView>().FriendSelectInit(QuestFriendFixView._quest_id);
            }
        }

        /// <summary>
        /// Writes 03_MainQuest as the before scene literally rather than reading the loaded scene
        /// name, then goes to 02_StoryBoard through 99_Loading.
        /// </summary>
        public void StoryButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "03_MainQuest");
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "02_StoryBoard");
            SceneManager.NextSceneRedirect("99_Loading");
        }

        /// <summary>
        /// Launches the chosen quest. Event quests first pass two gates that show a popup and
        /// return. The first gate fires when the quest forbids continues or has a comment. Example:
        /// comment "X" with continues forbidden gives "X" plus the no-continue notice; no comment
        /// gives the notice alone. A cancel flag of "1" adds a cancel button wired to
        /// NoContinueQuestCancel. The OK, NoContinueQuestOk, clears both fields and calls this
        /// method again, so the second pass reaches the deck check. Story quests skip both gates.
        /// </summary>
        public void ConfirmQuestFixPopUp()
        {
            CriSoundManager.sePlayCue(9101);
            if (this._eventQuestFlag)
            {
                if (QuestFriendFixView._continueFlag || (QuestFriendFixView._popComment != string.Empty))
                {
                    string message = string.Empty;
                    string popUpName = "1_PopUp1ChoiceMesh";
                    string cancelMethod = string.Empty;
                    if (QuestFriendFixView._popComment != string.Empty)
                    {
                        message = QuestFriendFixView._popComment;
                        if (QuestFriendFixView._continueFlag)
                        {
                            message = QuestFriendFixView._popComment + "\n\nこのクエストでは\nコンテニュー出来きません";
                        }
                        if (QuestFriendFixView._cancelFlag == "1")
                        {
                            popUpName = "2_PopUp2ChoiceMesh";
                            cancelMethod = "NoContinueQuestCancel";
                        }
                    }
                    else
                    {
                        message = "このクエストでは\nコンテニュー出来きません";
                    }
                    GameObject _instance = base.gameObject;
                    // Input behind the popup is blocked here; NoContinueQuestCancel restores it,
                    // while the OK path ends in a scene change.
                    this._nguiBaseUICamera.enabled = false;
                    this._friendPanelRayCaster.enabled = false;
                    NguiPopupHelper helper = new NguiPopupHelper();
                    helper.CommonPopUpHelper("クエスト確認", message, _instance, _instance, "NoContinueQuestOk", cancelMethod, popUpName, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    return;
                }
                // A deck that contains disallowed units blocks the launch. The popup's OK restores
                // input, so the player stays on the friend/deck view to rebuild the deck.
                bool hasNgUnit = SingletonMonoBehaviourFast<QuestFriendFixView>.Instance.NgUnitCheck(QuestFriendFixView._currentNo.ToString());
                if (hasNgUnit)
                {
                    GameObject _instance = base.gameObject;
                    this._nguiBaseUICamera.enabled = false;
                    this._friendPanelRayCaster.enabled = false;
                    NguiPopupHelper helper = new NguiPopupHelper();
                    helper.CommonPopUpHelper("クエスト確認", "デッキに使用できないディズが含まれています\nデッキを編成して挑戦してください", _instance, null, "NoContinueQuestCancel", null, "1_PopUp1ChoiceMesh", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    return;
                }
            }
            // Launch state: the deck id comes from the current deck number, the three battle story
            // flags are cleared, and the previous dungeon results and local data are reset before
            // the dungeon scene loads.
            QuestFriendFixView._questStart = true;
            QuestFriendFixView._deck_id = QuestFriendFixView._currentNo.ToString();
            BattleStoryManager._isPlayStartStory = false;
            BattleStoryManager._isPlayBattleStory = false;
            BattleStoryManager._isPlayEndStory = false;
            CommonPlayerPrefs.CommonSetString("goDungeonSetId", QuestFriendFixView._deck_id);
            // The deck id is flushed right after being stored, before the scene switch.
            CommonPlayerPrefs.CommonFlush();
            QuestDungeonResultEntity.questResultList = new List<QuestDungeonResultEntity.QuestResult>();
            QuestDungeonViewManager.QuestDungeonLocalData = null;
            QuestDungeonView._ReturnFromBattle = false;
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            // The event flag picks 03_QuestDungeonEvent or 03_QuestDungeon as the after scene; the
            // redirect itself always goes to 99_Loading.
            if (this._eventQuestFlag)
            {
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_QuestDungeonEvent");
            }
            else
            {
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_QuestDungeon");
            }
            SceneManager.NextSceneRedirect("99_Loading");
        }

        /// <summary>
        /// Clearing both fields makes the first gate's condition false, so the re-entry into
        /// ConfirmQuestFixPopUp moves on to the deck check and then the launch.
        /// </summary>
        public void NoContinueQuestOk()
        {
            QuestFriendFixView._continueFlag = false;
            QuestFriendFixView._popComment = string.Empty;
            this.ConfirmQuestFixPopUp();
        }

        /// <summary>
        /// Cancel target of the quest popups and OK of the disallowed deck popup; it turns the NGUI
        /// base camera and friend panel raycaster back on so the player can change the deck.
        /// </summary>
        public void NoContinueQuestCancel()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9106);
            this._nguiBaseUICamera.enabled = true;
            this._friendPanelRayCaster.enabled = true;
        }

        /// <summary>
        /// isIgnore true moves the dungeon select, quest panel, quest common view, present grid,
        /// footer, character detail and map character to Ignore Raycast and disables the dungeon
        /// select's child colliders and raycaster. false moves most of them back to UI, the menu
        /// list included, and puts the map character and dungeon select on Map. Every child of
        /// _dungeonSelect is expected to carry a BoxCollider2D.
        /// </summary>
        public void QuestLayerHanler(bool isIgnore)
        {
            if (isIgnore)
            {
                if (this._dungeonSelect != null)
                {
                    LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._questPanel != null)
                {
                    LayerManager.SetAllLayerChange(this._questPanel.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._questCommon != null)
                {
                    LayerManager.SetAllLayerChange(this._questCommon.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._presentListGrid != null)
                {
                    LayerManager.SetAllLayerChange(this._presentListGrid.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._footerCommonMenu != null)
                {
                    LayerManager.SetAllLayerChange(this._footerCommonMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._characterDetail != null)
                {
                    LayerManager.SetAllLayerChange(this._characterDetail.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._mapCharactor != null)
                {
                    LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._dungeonSelect != null)
                {
                    LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
                    for (int i = 0; i < this._dungeonSelect.transform.childCount; i++)
                    {
                        this._dungeonSelect.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = false;
                    }
                    this._dungeonSelect.GetComponent<ScreenRaycaster>().enabled = false;
                }
            }
            else
            {
                // The dungeon select is set to UI here and to Map further down; the later Map
                // assignment is the one that stays.
                if (this._dungeonSelect != null)
                {
                    LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("UI"));
                }
                if (this._questPanel != null)
                {
                    LayerManager.SetAllLayerChange(this._questPanel.transform, LayerMask.NameToLayer("UI"));
                }
                if (this._questCommon != null)
                {
                    LayerManager.SetAllLayerChange(this._questCommon.transform, LayerMask.NameToLayer("UI"));
                }
                if (this._menuList != null)
                {
                    LayerManager.SetAllLayerChange(this._menuList.transform, LayerMask.NameToLayer("UI"));
                }
                if (this._presentListGrid != null)
                {
                    LayerManager.SetAllLayerChange(this._presentListGrid.transform, LayerMask.NameToLayer("UI"));
                }
                if (this._footerCommonMenu != null)
                {
                    LayerManager.SetAllLayerChange(this._footerCommonMenu.transform, LayerMask.NameToLayer("UI"));
                }
                if (this._mapCharactor != null)
                {
                    LayerManager.SetAllLayerChange(this._mapCharactor.transform, LayerMask.NameToLayer("Map"));
                }
                if (this._dungeonSelect != null)
                {
                    LayerManager.SetAllLayerChange(this._dungeonSelect.transform, LayerMask.NameToLayer("Map"));
                    for (int i = 0; i < this._dungeonSelect.transform.childCount; i++)
                    {
                        this._dungeonSelect.transform.GetChild(i).GetComponent<BoxCollider2D>().enabled = true;
                    }
                    this._dungeonSelect.GetComponent<ScreenRaycaster>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Panels opened from the menu call this with true on open and false on close, so the menu
        /// list behind them stops taking taps while they are up.
        /// </summary>
        public void MenuLayerHandler(bool isIgnore)
        {
            if (isIgnore)
            {
                if (((this._menuList != null) && this._menuList.activeSelf) || !this._menuList.activeSelf)
                {
                    LayerManager.SetAllLayerChange(this._menuList.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
            }
            else if (((this._menuList != null) && this._menuList.activeSelf) || !this._menuList.activeSelf)
            {
                LayerManager.SetAllLayerChange(this._menuList.transform, LayerMask.NameToLayer("UI"));
            }
        }

        /// <summary>
        /// true disables the UI camera and false enables it; nothing changes when the camera
        /// reference is missing.
        /// </summary>
        public void SerialCodeHandler(bool isIgnore)
        {
            if ((this._uiCamera != null) && isIgnore)
            {
                this._uiCamera.enabled = false;
            }
            else if ((this._uiCamera != null) && !isIgnore)
            {
                this._uiCamera.enabled = true;
            }
        }
    }
}

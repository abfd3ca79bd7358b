/*
 * Handles the button callbacks of a user status screen: it switches which panels are active,
 * stores the chosen main style in CommonPlayerPrefs, and sends deck, weapon, image-type, skill,
 * style and accessory requests. Each request follows one pattern. Constructing an application
 * object hands over the data, and a coroutine shows a loading overlay and polls that class's
 * static _success or isHttpFin() once per frame. It then opens a popup whose handlers are strings
 * matching methods of this class. While panels, popups or requests are up, input is blocked
 * through LayerHandler, the UI camera or the wait movie's collider, and the matching OK or cancel
 * handlers undo it.
 */
namespace ButtonManager
{
    using Api;
    using Extention;
    using Helper;
    using System;
    using System.Collections;
    using UnityEngine;
    using ViewLogic;

    /// <summary>
    /// Singleton MonoBehaviour holding scene references to every panel it toggles; several handlers
    /// use these references without a null check, so they must be wired in the scene.
    /// </summary>
    public class UserStatusButtonManager : SingletonMonoBehaviourFast<UserStatusButtonManager>
    {
        [SerializeField]
        private GameObject _commonHeaderView;
        [SerializeField]
        private GameObject _userStatusView;
        [SerializeField]
        private GameObject _heroSkillLvUpConfirm;
        [SerializeField]
        private GameObject _partyChangeView;
        [SerializeField]
        private GameObject _userStatusWeaponChange;
        [SerializeField]
        private GameObject _unitActiveSkillLvConfirmView;
        [SerializeField]
        private GameObject _weaponDescription;
        [SerializeField]
        private GameObject _auraDetail;
        /// <summary>
        /// The accessory list, equipment and release views are shown one at a time by the accessory
        /// handlers near the end of the class.
        /// </summary>
        [SerializeField]
        private GameObject _accsessaryView;
        [SerializeField]
        private GameObject _accesaryEquipmentView;
        [SerializeField]
        private GameObject _accesaryReleaseView;
        [SerializeField]
        private GameObject _footerCommonMenu;
        [SerializeField]
        private CharacterDetail _charactarDetail;
        [SerializeField]
        private GameObject _userStatusDissDeck;
        /// <summary>
        /// Subtree that Update puts back on the UI layer every frame.
        /// </summary>
        [SerializeField]
        private Transform _deckObj;
        /// <summary>
        /// Read only by Start, which caches its starting local x.
        /// </summary>
        [SerializeField]
        private UIScrollView _styleScrollView;
        [SerializeField]
        private UIGrid _styleUIGrid;
        /// <summary>
        /// Sort windows for the party editor's units and for the unit detail's weapons; each is
        /// opened, saved and closed by its own three handlers.
        /// </summary>
        [SerializeField]
        private GameObject _sortOrderParty;
        [SerializeField]
        private GameObject _sortOrderWeapon;
        [SerializeField]
        private GameObject _accesaryTopBackButton;
        /// <summary>
        /// Disabled during requests, level-up movies and some popups, and enabled again by their OK
        /// or cancel handlers; it is the broadest input block used here.
        /// </summary>
        [SerializeField]
        private UICamera _uiCamera;
        /// <summary>
        /// Its MeshRenderer is hidden while full-screen views cover it, and its BoxCollider2D is
        /// switched off while sort windows, popups and requests are open.
        /// </summary>
        [SerializeField]
        private GameObject _characterWaitUsm;
        /// <summary>
        /// Carries the CriManaMovieController that plays the level-up movie for skill and style
        /// level-ups; when null, both level-up coroutines skip the movie setup.
        /// </summary>
        [SerializeField]
        private Transform _strengtheinigUsm;
        /// <summary>
        /// Static, so it keeps its value for the whole run rather than per instance;
        /// UnitImageTypeSettingButton steps it before each image-type request.
        /// </summary>
        public static string _imageTypeId;
        private int _currentNumber;
        private int _maxNumber;
        private float _cacheLocalPositionX;

        private void Start()
        {
            if (this._styleScrollView == null)
            {
                Debug.LogError(" コンポーネントが外れています。 ");
                return;
            }

            // Cached once; when the scroll view is missing, the error is logged and the cached x
            // keeps its default of 0.
            this._cacheLocalPositionX = this._styleScrollView.transform.localPosition.x;
        }

        /// <summary>
        /// Runs every frame, so a layer change made elsewhere on the deck subtree lasts at most
        /// until the next frame; a missing reference is logged on every frame, not once.
        /// </summary>
        private void Update()
        {
            if (this._deckObj != null)
            {
                LayerManager.SetAllLayerChange(this._deckObj, LayerMask.NameToLayer("UI"));
            }
            else
            {
                Debug.LogError(" コンポーネントが外れているぜ！ ");
            }
        }

        /// <summary>
        /// Returns from the accessory list to the status panel. It does nothing if the status panel
        /// is already active, so repeated taps play no sound and do not rebuild it.
        /// </summary>
        public void DeckButton()
        {
            if ((this._userStatusView != null) && (this._accsessaryView != null))
            {
                if (this._userStatusView.activeSelf == false)
                {
                    CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
                    // The stored style must be numeric: "2" becomes 2, while an empty or
                    // non-numeric string makes int.Parse throw.
                    int style = int.Parse(CommonPlayerPrefs.CommonGetString("mainCharacterStyle"));
                    this._userStatusView.SetActive(true);
                    this._userStatusView.GetComponent<UserStatusView>().Init(UserStatusViewManager.UserStatusLocalData, style, false, true);
                    this._accsessaryView.SetActive(false);
                }
            }
            else
            {
                Debug.LogError("コンポーネントのオブジェクトが外れています。");
            }
        }

        /// <summary>
        /// Picking the style already stored ("1") returns early with no sound and no rebuild.
        /// Otherwise the value is written and flushed before the rebuild, so later reads of the
        /// key, such as DeckButton or the style level-up, see the new style.
        /// </summary>
        public void FighterIconButton()
        {
            string style = string.Empty;
            if (CommonPlayerPrefs.CommonGetString("mainCharacterStyle") != null)
            {
                style = CommonPlayerPrefs.CommonGetString("mainCharacterStyle");
                if (1.ToString() == style)
                {
                    return;
                }
            }
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            CommonPlayerPrefs.CommonSetString("mainCharacterStyle", 1.ToString());
            CommonPlayerPrefs.CommonFlush();
            this._userStatusView.GetComponent<UserStatusView>().Init(UserStatusViewManager.UserStatusLocalData, 1, true, true);
        }

        /// <summary>
        /// Same flow as FighterIconButton with style 2.
        /// </summary>
        public void ArcherIconButton()
        {
            if (CommonPlayerPrefs.CommonGetString("mainCharacterStyle") != null)
            {
                string style = string.Empty;
                style = CommonPlayerPrefs.CommonGetString("mainCharacterStyle");
                if (2.ToString() == style)
                {
                    return;
                }
            }

            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            CommonPlayerPrefs.CommonSetString("mainCharacterStyle", 2.ToString());
            CommonPlayerPrefs.CommonFlush();
            this._userStatusView.GetComponent<UserStatusView>().Init(UserStatusViewManager.UserStatusLocalData, 2, true, true);
        }

        /// <summary>
        /// Same flow as the other style buttons with style 3, but without the null check; a null
        /// stored value simply fails the comparison.
        /// </summary>
        public void MagichianIconButton()
        {
            string lastStyle = string.Empty;
            lastStyle = CommonPlayerPrefs.CommonGetString("mainCharacterStyle");
            if (3.ToString() == lastStyle)
            {
                return;
            }

            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            CommonPlayerPrefs.CommonSetString("mainCharacterStyle", 3.ToString());
            CommonPlayerPrefs.CommonFlush();
            // The style buttons pass true as the third Init argument, where the return paths pass
            // false.
            this._userStatusView.GetComponent<UserStatusView>().Init(UserStatusViewManager.UserStatusLocalData, 3, true, true);
        }

        /// <summary>
        /// Swaps the status panel for the unit detail panel and loads the given unit;
        /// UnitDetailBackButton reverses the swap.
        /// </summary>
        public void UnitDetailButton(string unitId)
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._userStatusView.SetActive(false);
            this._userStatusWeaponChange.SetActive(true);
            this._userStatusWeaponChange.GetComponent<UnitDetailView>().Init(unitId);
        }

        public void UnitDetailBackButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._userStatusWeaponChange.SetActive(false);
            this._userStatusView.SetActive(true);
            // On return the status panel is re-initialised from the stored style, not just shown
            // again.
            int style = int.Parse(CommonPlayerPrefs.CommonGetString("mainCharacterStyle"));
            this._userStatusView.GetComponent<UserStatusView>().Init(UserStatusViewManager.UserStatusLocalData, style, false, true);
        }

        public void CharacterDetailButton(string unitId)
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            // The wait movie is hidden while another full-screen view covers it;
            // CharacterDetailBackButton shows it again.
            this._characterWaitUsm.GetComponent<MeshRenderer>().enabled = false;
            // Stores the name of the view being hidden in a shared static field;
            // DeckToCharacterDetailButton stores the party editor's name instead, so the field
            // tells which of the two views opened the detail.
            UserStatusViewManager._showRegistGameObject = this._userStatusView.name;
            this._commonHeaderView.gameObject.SetActive(false);
            this._userStatusView.SetActive(false);
            this._footerCommonMenu.gameObject.SetActive(false);
            this._charactarDetail.gameObject.SetActive(true);
            this._charactarDetail.GetComponent<CharacterDetail>().Init(unitId, CharacterDetailType.CALL_FROM_USER_STATUS_SCENE, null);
        }

        /// <summary>
        /// Shows again the wait movie, header, status panel and footer that CharacterDetailButton
        /// hid.
        /// </summary>
        public void CharacterDetailBackButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._characterWaitUsm.GetComponent<MeshRenderer>().enabled = true;
            this._commonHeaderView.gameObject.SetActive(true);
            this._userStatusView.SetActive(true);
            this._footerCommonMenu.SetActive(true);
        }

        /// <summary>
        /// Opens the party editor for the deck selected in the DissDeckListView singleton, passing
        /// the deck number as a string, and hides the wait movie until DeckEditBackButton.
        /// </summary>
        public void DeckEditOpenButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._characterWaitUsm.GetComponent<MeshRenderer>().enabled = false;
            string deckNumber = SingletonMonoBehaviourFast<DissDeckListView>.Instance.selectObjNo.ToString();
            if (deckNumber != string.Empty)
            {
                this._userStatusView.gameObject.SetActive(false);
                this._partyChangeView.gameObject.SetActive(true);
                this._partyChangeView.GetComponent<PartySettingView>().Init(deckNumber);
            }
        }

        /// <summary>
        /// Closes the party editor and brings back the status panel and the wait movie hidden on
        /// open.
        /// </summary>
        public void DeckEditBackButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._characterWaitUsm.GetComponent<MeshRenderer>().enabled = true;
            this._partyChangeView.gameObject.SetActive(false);
            this._userStatusView.gameObject.SetActive(true);
        }

        /// <summary>
        /// Same as CharacterDetailButton, but entered from the party editor, which is hidden in
        /// place of the status panel.
        /// </summary>
        public void DeckToCharacterDetailButton(string unitId)
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            UserStatusViewManager._showRegistGameObject = this._partyChangeView.name;
            this._commonHeaderView.gameObject.SetActive(false);
            this._partyChangeView.SetActive(false);
            this._footerCommonMenu.gameObject.SetActive(false);
            this._charactarDetail.gameObject.SetActive(true);
            this._charactarDetail.GetComponent<CharacterDetail>().Init(unitId, CharacterDetailType.CALL_FROM_USER_STATUS_SCENE, null);
        }

        /// <summary>
        /// Returns from the character detail to the party editor, with header and footer.
        /// </summary>
        public void DeckToCharacterDetailBackButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._commonHeaderView.gameObject.SetActive(true);
            this._partyChangeView.SetActive(true);
            this._footerCommonMenu.SetActive(true);
        }

        /// <summary>
        /// Opens the unit sort window. The saved selections in UserStatusSortManager's static
        /// fields are copied into the singleton's current state and passed to the window, so it
        /// starts from those values.
        /// </summary>
        public void UnitSortOrderPartyOnViewButton()
        {
            this.LayerHandler(true);
            if (this._sortOrderParty != null)
            {
                CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
                // Tells the shared sort manager which list the open window sorts; the weapon
                // window sets Weapon instead.
                UserStatusSortManager._sortWindowID = UserStatusSortManager.SORT_WINDOW_ID.Unit;
                this._sortOrderParty.SetActive(true);
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortState = (ParameterUnitSortType) UserStatusSortManager._unitSortSelected;
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortOrder = (ParameterSortOrder) UserStatusSortManager._unitAscDescSelected;
                this._sortOrderParty.GetComponent<SortOrderView>().Init(SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortState, SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortOrder);
            }
        }

        /// <summary>
        /// Applies the sort. The selections are copied into the singleton again, the temporary icon
        /// filter becomes the applied one, and the party editor re-sorts before the window closes.
        /// Layers are restored before the null check.
        /// </summary>
        public void UnitSortOrderPartyOnSaveButton()
        {
            this.LayerHandler(false);
            if (this._sortOrderParty != null)
            {
                CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortState = (ParameterUnitSortType) UserStatusSortManager._unitSortSelected;
                SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._unitSortOrder = (ParameterSortOrder) UserStatusSortManager._unitAscDescSelected;
                // Only this save path copies the temporary filter into _unitIconFilter; closing
                // leaves the applied filter unchanged.
                UserStatusSortManager._unitIconFilter = UserStatusSortManager._unitTmpIconFilter;
                this._partyChangeView.GetComponent<PartySettingView>().SortOrder();
                this._sortOrderParty.SetActive(false);
            }
        }

        /// <summary>
        /// Closes without applying anything and gives input back to the panels.
        /// </summary>
        public void UnitSortOrderPartyOnCloseViewButton()
        {
            this.LayerHandler(false);
            if (this._sortOrderParty != null)
            {
                CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
                this._sortOrderParty.SetActive(false);
            }
        }

        /// <summary>
        /// Opens the weapon sort window. Instead of LayerHandler, only the wait movie's collider is
        /// switched off; save and close switch it back on.
        /// </summary>
        public void WeaponSortOrderOpenButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = false;
            UserStatusSortManager._sortWindowID = UserStatusSortManager.SORT_WINDOW_ID.Weapon;
            SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponState = (ParameterWeaponSortType) UserStatusSortManager._weaponSortSelected;
            SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponSortOrder = (ParameterSortOrder) UserStatusSortManager._weaponAscDescSelected;
            this._sortOrderWeapon.SetActive(true);
            this._sortOrderWeapon.GetComponent<SortOrderView>().Init(SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponState, SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponSortOrder);
        }

        /// <summary>
        /// Copies the weapon selections into the singleton, re-sorts through
        /// UnitDetailView.SortOrder, then closes.
        /// </summary>
        public void WeaponSortOrderSaveButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponState = (ParameterWeaponSortType) UserStatusSortManager._weaponSortSelected;
            SingletonMonoBehaviourFast<UserStatusSortManager>.Instance._weaponSortOrder = (ParameterSortOrder) UserStatusSortManager._weaponAscDescSelected;
            this._userStatusWeaponChange.GetComponent<UnitDetailView>().SortOrder();
            this._sortOrderWeapon.SetActive(false);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = true;
        }

        /// <summary>
        /// Closes without copying the selections or re-sorting.
        /// </summary>
        public void WeaponSortOrderCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._sortOrderWeapon.SetActive(false);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = true;
        }

        /// <summary>
        /// Opens weapon details for the weapon id held by the UnitDetailPanelView singleton.
        /// </summary>
        public void WeaponDetailOpenHeaderButton()
        {
            this.WeaponDetailOpenButton(SingletonMonoBehaviourFast<UnitDetailPanelView>.Instance._weaponId);
        }

        public void WeaponDetailOpenButton(string weaponId)
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            // Blocks the panels behind the description; WeaponDetailCloseButton restores them.
            this.LayerHandler(true);
            this._weaponDescription.SetActive(true);
            this._weaponDescription.GetComponent<UserStatusWeaponDetailView>().Init(weaponId);
        }

        public void WeaponDetailCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.LayerHandler(false);
            this._weaponDescription.SetActive(false);
        }

        /// <summary>
        /// Validates first. ErrorDeckSetCheck shows its own popup and returns true when the deck is
        /// rejected, and then no request is sent.
        /// </summary>
        public void PartyDeckConfirmButton()
        {
            CriSoundManager.sePlayCue(9101);
            if (!this.ErrorDeckSetCheck())
            {
                // Constructing the object is the only step that hands over the deck id and unit
                // list; the object is not kept, and the coroutine reads the outcome through the
                // class's static members.
                new UserPartyChangeApplication(SingletonMonoBehaviourFast<PartySettingView>.Instance._deckId, SingletonMonoBehaviourFast<PartySettingView>.Instance._unitIdList);
                base.StartCoroutine(this.IsPartyChangeHttpFin());
            }
        }

        /// <summary>
        /// Waits for the deck-change request with a loading overlay over the screen. Yielding a
        /// bool only waits one frame, so the loop checks isHttpFin once per frame. The UI camera
        /// stays disabled until OkPartyChange turns it back on. An error reply's message is shown
        /// instead of the rebuild, and its OK gives the screen back.
        /// </summary>
        private IEnumerator IsPartyChangeHttpFin()
        {
            // Both the panel layers and the UI camera stay blocked for the whole wait, until
            // OkPartyChange.
            this.LayerHandler(true);
            this._uiCamera.enabled = false;
            // The overlay prefab is loaded from Resources on each request; both outcomes dismiss
            // it through ApiLoadingView.SetSelfDestroyObject.
            GameObject loadObj = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            // Placed slightly below centre; every request here uses the same offset.
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
            while (!UserPartyChangeApplication.isHttpFin())
            {
                yield return UserPartyChangeApplication.isHttpFin();
            }
            // Cleared before the outcome is read, so the flag does not carry over into the next
            // deck change.
            UserPartyChangeApplication._success = false;
            if (UserPartyChangeApplication._errorData != null)
            {
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                new NguiPopupHelper().CommonPopUpHelper("デッキ", UserPartyChangeApplication._errorData.errorMsg, this.gameObject, this.gameObject, "OkPartyChange", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                yield break;
            }
            // On success the party editor and deck list are rebuilt before the overlay goes away
            // and the popup appears.
            this._partyChangeView.GetComponent<PartySettingView>().Init(SingletonMonoBehaviourFast<PartySettingView>.Instance._deckId);
            this._userStatusDissDeck.GetComponent<DissDeckListView>().Init(UserStatusViewManager.UserStatusLocalData);
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            GameObject popupTarget = this.gameObject;
            new NguiPopupHelper().CommonPopUpHelper("デッキ", "デッキを編成しました", popupTarget, popupTarget, "OkPartyChange", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }

        /// <summary>
        /// OK handler for both the success and the error popup of the deck change: closes the
        /// popup, then restores the layers and camera the coroutine blocked.
        /// </summary>
        public void OkPartyChange()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
            this.LayerHandler(false);
            this._uiCamera.enabled = true;
        }

        /// <summary>
        /// Equips the panel's weapon on the detail unit. The unit list is scanned for the first
        /// unit already holding that weapon. If it is the detail unit, a one-button popup ends the
        /// flow. If it is another unit, a two-button popup names that unit and asks to move the
        /// weapon. If none holds it, the request goes out directly. A weapon id of "0" skips the
        /// scan and always goes straight to the request.
        /// </summary>
        public void UnitToWeaponSetButton()
        {
            bool existEquippedUnit = false;
            string unitName = string.Empty;
            CriSoundManager.sePlayCue(9101);
            // Input is blocked before any branch; every popup handler on each branch, or the
            // request's final OK, restores the layers and the collider.
            this.LayerHandler(true);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = false;
            if (SingletonMonoBehaviourFast<UnitDetailPanelView>.Instance._weaponId != "0")
            {
                foreach (UnitInfoEntity.UnitInfo unitList in UserStatusViewManager.UserStatusLocalData.unit_list)
                {
                    if (SingletonMonoBehaviourFast<UnitDetailPanelView>.Instance._weaponId == unitList.weapon_id)
                    {
                        unitName = unitList.unit_name;
                        if (SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId == unitList.unit_id)
                        {
                            existEquippedUnit = true;
                        }
                        // Stops at the first match. If unit A holds the weapon and the detail unit
                        // is B, unitName becomes A's name and the confirm popup is shown.
                        break;
                    }
                }
            }
            if (existEquippedUnit)
            {
                GameObject popupTarget = base.gameObject;
                new NguiPopupHelper().CommonPopUpHelper("ディズ装備変更", "装備中の武器です", popupTarget, popupTarget, "SameEquippedOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            }
            else if ((unitName != string.Empty) && !existEquippedUnit)
            {
                GameObject popupTarget = base.gameObject;
                string okButtonExplanation = string.Format("{0}が\n装備しています\n装備を変更してよろしいですか? ", unitName);
                new NguiPopupHelper().CommonPopUpHelper("ディズ装備変更", okButtonExplanation, popupTarget, popupTarget, "ExistEquippedUnitOK", "ExistEquippedUnitCancel", "2_PopUp2Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            }
            else
            {
                new UserStatusSetWeaponApplication(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId, SingletonMonoBehaviourFast<UnitDetailPanelView>.Instance._weaponId, "05_UserStatus");
                base.StartCoroutine(this.IsUnitToWeaponChangeHttp());
            }
        }

        /// <summary>
        /// Shared close handler for the already-equipped popup and for the error popups of the
        /// weapon and image requests; it restores layers and collider without rebuilding any view.
        /// </summary>
        public void SameEquippedOk()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.LayerHandler(false);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = true;
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Moving the weapon from another unit was confirmed; the request goes out with the layers
        /// still blocked from UnitToWeaponSetButton.
        /// </summary>
        public void ExistEquippedUnitOK()
        {
            CriSoundManager.sePlayCue(9101);
            new UserStatusSetWeaponApplication(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId, SingletonMonoBehaviourFast<UnitDetailPanelView>.Instance._weaponId, "05_UserStatus");
            base.StartCoroutine(this.IsUnitToWeaponChangeHttp());
        }

        /// <summary>
        /// Declines moving the weapon and gives back the input blocked in UnitToWeaponSetButton.
        /// </summary>
        public void ExistEquippedUnitCancel()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9106);
            this.LayerHandler(false);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = true;
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Waits only on _success, then resets it so the next equip request waits again. An error
        /// reply's message is shown instead of the change, and its OK gives the screen back.
        /// </summary>
        private IEnumerator IsUnitToWeaponChangeHttp()
        {
            GameObject loadObj = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
            while (!UserStatusSetWeaponApplication._success)
            {
                yield return UserStatusSetWeaponApplication._success;
            }
            UserStatusSetWeaponApplication._success = false;
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            GameObject popupTarget = this.gameObject;
            if (UserStatusSetWeaponApplication._errorData != null)
            {
                new NguiPopupHelper().CommonPopUpHelper("武器装備", UserStatusSetWeaponApplication._errorData.errorMsg, popupTarget, popupTarget, "SameEquippedOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                yield break;
            }
            // The success OK goes to IsUnitToWeaponChangeHttpOkButton, which reloads the unit
            // detail view.
            new NguiPopupHelper().CommonPopUpHelper("武器装備", "装備を変更しました", popupTarget, popupTarget, "IsUnitToWeaponChangeHttpOkButton", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }

        /// <summary>
        /// Also the success handler of the image-type request, so both reload the unit detail view
        /// for the current unit before restoring input.
        /// </summary>
        public void IsUnitToWeaponChangeHttpOkButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._userStatusWeaponChange.GetComponent<UnitDetailView>().Init(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId);
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
            this.LayerHandler(false);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = true;
        }

        /// <summary>
        /// Steps the stored image type and sends it for the detail unit. "0" becomes "1", "1"
        /// becomes "2", and "2" goes back to "1", so after the first press it alternates between 1
        /// and 2. Any other value, including null, is sent unchanged. Nothing happens when the
        /// detail unit has no id.
        /// </summary>
        public void UnitImageTypeSettingButton()
        {
            CriSoundManager.sePlayCue(9101);
            if (SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId != null)
            {
                if (_imageTypeId == 0.ToString())
                {
                    int btnType = 1;
                    _imageTypeId = btnType.ToString();
                }
                else if (_imageTypeId == 1.ToString())
                {
                    int btnType = 2;
                    _imageTypeId = btnType.ToString();
                }
                else if (_imageTypeId == 2.ToString())
                {
                    _imageTypeId = 1.ToString();
                }

                new UserUnitImageSettingApplication(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId, _imageTypeId, "05_UserStatus");
                base.StartCoroutine(this.IsUnitToImageChangeHttp());
            }
        }

        /// <summary>
        /// Unlike the weapon request, this coroutine blocks input itself. Its error popup reuses
        /// SameEquippedOk and its success popup reuses IsUnitToWeaponChangeHttpOkButton, so both
        /// outcomes restore the layers and collider blocked here.
        /// </summary>
        private IEnumerator IsUnitToImageChangeHttp()
        {
            this.LayerHandler(true);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = false;
            GameObject loadObj = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
            while (!UserUnitImageSettingApplication._success)
            {
                yield return UserUnitImageSettingApplication._success;
            }
            // Cleared right after the wait so the next image request waits again.
            UserUnitImageSettingApplication._success = false;
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            GameObject popupTarget = this.gameObject;
            if (UserUnitImageSettingApplication._errorData != null)
            {
                new NguiPopupHelper().CommonPopUpHelper("表示設定変更", UserUnitImageSettingApplication._errorData.errorMsg, popupTarget, popupTarget, "SameEquippedOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                yield break;
            }
            new NguiPopupHelper().CommonPopUpHelper("表示設定変更", "設定を変更しました", popupTarget, popupTarget, "IsUnitToWeaponChangeHttpOkButton", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }

        /// <summary>
        /// Finds the detail unit in the local unit list and opens its aura detail with the contents
        /// list and aura level table; if no unit matches, a newly constructed, unfilled UnitInfo is
        /// passed instead.
        /// </summary>
        public void AuraDetailOpenView()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.LayerHandler(true);
            this._auraDetail.SetActive(true);
            UnitInfoEntity.UnitInfo cacheUniqInfo = new UnitInfoEntity.UnitInfo();
            foreach (UnitInfoEntity.UnitInfo info in UserStatusViewManager.UserStatusLocalData.unit_list)
            {
                if (SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId == info.unit_id)
                {
                    cacheUniqInfo = info;
                    break;
                }
            }
            this._auraDetail.GetComponent<UnitAuraDetailView>().Init(cacheUniqInfo, UserStatusViewManager.UserStatusLocalData.contents_list, UserStatusViewManager.UserStatusLocalData.mst_aura_lv);
        }

        /// <summary>
        /// Closes the aura panel and gives input back to the panels and the camera.
        /// </summary>
        public void AuraDetailCloseButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            this._uiCamera.enabled = true;
            this.LayerHandler(false);
            this._auraDetail.SetActive(false);
        }

        /// <summary>
        /// Opens the skill confirm view for the detail unit with 0 as the second Init argument;
        /// ActiveSubSkillOpenView differs only in passing 1. Both switch off the wait movie's
        /// collider, which ActiveSkillLvUpCancelButton switches back on.
        /// </summary>
        public void ActiveSkillOpenView()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = false;
            this._unitActiveSkillLvConfirmView.SetActive(true);
            this._unitActiveSkillLvConfirmView.GetComponent<UserStatusActiveSkillConfirmView>().Init(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId, 0);
        }

        public void ActiveSubSkillOpenView()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = false;
            this._unitActiveSkillLvConfirmView.SetActive(true);
            this._unitActiveSkillLvConfirmView.GetComponent<UserStatusActiveSkillConfirmView>().Init(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId, 1);
        }

        /// <summary>
        /// Level-up without orbs. "1" is sent as the item id and also passed to the coroutine,
        /// which uses it to pick the retry handler when the reply has error code "9999".
        /// </summary>
        public void ActiveSlkillLvUpNoOrbFixButton()
        {
            CriSoundManager.sePlayCue(9101);
            string useItemID = "1";
            new UserStatusUnitSkillLvUpApplication(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId, UserStatusActiveSkillConfirmView._skillId, useItemID, "05_UserStatus");
            base.StartCoroutine(this.IsUnitToActiveSkillLvUpHttp(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId, useItemID));
        }

        /// <summary>
        /// Closes a popup and restores camera and layers; the skill confirm view stays open.
        /// </summary>
        public void ActiveSkillLvUpByOrbCancelButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9106);
            this._uiCamera.enabled = true;
            this.LayerHandler(false);
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Closes the skill confirm view and restores camera, layers and the wait movie's collider.
        /// </summary>
        public void ActiveSkillLvUpCancelButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9106);
            this._uiCamera.enabled = true;
            this.LayerHandler(false);
            this._characterWaitUsm.GetComponent<BoxCollider2D>().enabled = true;
            this._unitActiveSkillLvConfirmView.SetActive(false);
        }

        /// <summary>
        /// Orb level-up. Only the confirm view's own GameObject, not its children, leaves the UI
        /// layer while the orb popup is up; ItemByOrbCancelButton moves it back. The held orb count
        /// comes from the first user_info entry and the needed count from the static _useOrb, both
        /// as strings.
        /// </summary>
        public void ActiveSlkillLvUpUseOrbButton()
        {
            if (this._unitActiveSkillLvConfirmView.layer == LayerMask.NameToLayer("UI"))
            {
                this._unitActiveSkillLvConfirmView.layer = LayerMask.NameToLayer("Ignore Raycast");
            }
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            string possessionOrbCountString = UserStatusViewManager.UserStatusLocalData.user_info[0].orb;
            string neededOrb = UserStatusActiveSkillConfirmView._useOrb;
            GameObject popupTarget = base.gameObject;
            new NguiPopupHelper().UseOrbPopupGeneralPurpose("ItemByOrbFixButton", "ItemByOrbCancelButton", UseOrbType.SkillLvUp, possessionOrbCountString, neededOrb, popupTarget, popupTarget, "O K", "キャンセル");
        }

        /// <summary>
        /// OK of the orb popup; UnitSkillLvUpOrbHttpErrorOk also calls it directly to retry. It
        /// sends item id "2".
        /// </summary>
        private void ItemByOrbFixButton()
        {
            CriSoundManager.sePlayCue(9101);
            string useItemID = "2";
            new UserStatusUnitSkillLvUpApplication(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId, UserStatusActiveSkillConfirmView._skillId, useItemID, "05_UserStatus");
            base.StartCoroutine(this.IsUnitToActiveSkillLvUpHttp(SingletonMonoBehaviourFast<UnitDetailView>.Instance._unitId, useItemID));
        }

        /// <summary>
        /// Declines spending orbs: the confirm view returns to the UI layer and the popup closes.
        /// </summary>
        private void ItemByOrbCancelButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9106);
            if (this._unitActiveSkillLvConfirmView.layer == LayerMask.NameToLayer("Ignore Raycast"))
            {
                this._unitActiveSkillLvConfirmView.layer = LayerMask.NameToLayer("UI");
            }
            new NguiPopupHelper().CommonPopUpDestroy();
        }

        /// <summary>
        /// Blocks the confirm view, the footer light and the UI camera, and prepares the level-up
        /// movie while the request is in flight. After success it plays the movie, rebuilds header,
        /// unit detail and confirm view from local data, and gives input back only at PlayEnd. On
        /// an error reply it clears the flag and leaves restoring input to the popup's handlers.
        /// </summary>
        private IEnumerator IsUnitToActiveSkillLvUpHttp(string unitId, string lvUpTypeId)
        {
            if (this._unitActiveSkillLvConfirmView != null)
            {
                LayerManager.SetAllLayerChange(this._unitActiveSkillLvConfirmView.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Hide();
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = false;
            }
            CriManaMovieController levelUpMovie = null;
            if (this._strengtheinigUsm != null)
            {
                int contentsType = 370;
                // The path is looked up in the local contents list under "CommonLevelUp" with the
                // type number passed as a string.
                string strengtheingFilepath = ContentsHandler.CriLocalFilePath("CommonLevelUp", contentsType.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, string.Empty);
                levelUpMovie = this._strengtheinigUsm.GetComponent<CriManaMovieController>();
                levelUpMovie.player.Loop(false);
                levelUpMovie.player.SetSpeed(1f);
                levelUpMovie.Stop();
                levelUpMovie.player.SetFile(null, strengtheingFilepath, CriMana.Player.SetMode.New);
                levelUpMovie.player.Prepare();
                // The movie is stopped, given its file and prepared, but its renderer stays hidden
                // until playback reports Playing, so nothing is drawn before it starts.
                this._strengtheinigUsm.GetComponent<MeshRenderer>().enabled = false;
            }
            GameObject loadObj = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
            while (!UserStatusUnitSkillLvUpApplication._success)
            {
                yield return UserStatusUnitSkillLvUpApplication._success;
            }
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            if (UserStatusUnitSkillLvUpApplication._errorData != null)
            {
                string errMsg = UserStatusUnitSkillLvUpApplication._errorData.errorMsg;
                // Error code "9999" gets a two-button popup whose OK retries the same kind of
                // level-up: lvUpTypeId "1" retries without orbs, "2" with orbs, and any other id
                // falls back to the no-orb retry. Other codes get a one-button popup that only
                // restores input.
                if (UserStatusUnitSkillLvUpApplication._errorData.errorCode == "9999")
                {
                    string callBackMethod = "UnitSkillLvUpHttpErrorOk";
                    if (lvUpTypeId == "1")
                    {
                        callBackMethod = "UnitSkillLvUpHttpErrorOk";
                    }
                    else if (lvUpTypeId == "2")
                    {
                        callBackMethod = "UnitSkillLvUpOrbHttpErrorOk";
                    }
                    new NguiPopupHelper().CommonPopUpHelper("ディズスキル強化", errMsg, this.gameObject, this.gameObject, callBackMethod, "IsUnitSkillLvUpHttpPopupCancel", "2_PopUp2Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                else
                {
                    new NguiPopupHelper().CommonPopUpHelper("武器強化", errMsg, this.gameObject, this.gameObject, "IsUnitSkillLvUpHttpPopupOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                // Cleared before leaving, so a retry from the popup starts its own coroutine and
                // waits for a fresh reply.
                UserStatusUnitSkillLvUpApplication._success = false;
                yield break;
            }
            // Cleared on both paths, so the next request waits afresh.
            UserStatusUnitSkillLvUpApplication._success = false;
            if (this._strengtheinigUsm != null)
            {
                // Waits for Prepare to finish; since preparation ran during the request, this loop
                // can end at once.
                while (levelUpMovie.player.status != CriMana.Player.Status.Ready)
                {
                    yield return levelUpMovie.player.status == CriMana.Player.Status.Ready;
                }
                levelUpMovie.Play();
                while (levelUpMovie.player.status != CriMana.Player.Status.Playing)
                {
                    yield return levelUpMovie.player.status == CriMana.Player.Status.Playing;
                }
                // The renderer is turned on only once the player reports Playing, and the two
                // sound cues start with it.
                this._strengtheinigUsm.GetComponent<MeshRenderer>().enabled = true;
                CriSoundManager.sePlayCue("cv_av_1100010_808");
                CriSoundManager.sePlayCue(9203);
            }
            // Views are rebuilt while the movie plays, with the UI camera still disabled.
            SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(UserStatusViewManager.UserStatusLocalData.user_info, UserStatusViewManager.UserStatusLocalData.use_item);
            this._userStatusWeaponChange.GetComponent<UnitDetailView>().Init(unitId);
            this._unitActiveSkillLvConfirmView.GetComponent<UserStatusActiveSkillConfirmView>().Init(unitId, UserStatusActiveSkillConfirmView._activeType);
            // Input returns only at PlayEnd; Loop(false) was set during setup, so playback reaches
            // that state once.
            while (levelUpMovie.player.status != CriMana.Player.Status.PlayEnd)
            {
                yield return levelUpMovie.player.status == CriMana.Player.Status.PlayEnd;
            }
            this._uiCamera.enabled = true;
            LayerManager.SetAllLayerChange(this._unitActiveSkillLvConfirmView.transform, LayerMask.NameToLayer("UI"));
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Show();
        }

        /// <summary>
        /// Retry for the no-orb path: sends the request again, which starts a new coroutine, then
        /// closes the error popup.
        /// </summary>
        public void UnitSkillLvUpHttpErrorOk()
        {
            this.ActiveSlkillLvUpNoOrbFixButton();
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        public void UnitSkillLvUpOrbHttpErrorOk()
        {
            this.ItemByOrbFixButton();
            new NguiPopupHelper().CommonPopUpDestroy();
        }

        /// <summary>
        /// Close handler of the one-button error popup: restores the camera, the confirm view's
        /// layers and the footer light.
        /// </summary>
        public void IsUnitSkillLvUpHttpPopupOk()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._uiCamera.enabled = true;
            LayerManager.SetAllLayerChange(this._unitActiveSkillLvConfirmView.transform, LayerMask.NameToLayer("UI"));
            this.LayerHandler(true);
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Show();
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Cancel of the "9999" popup; restores the same things as its OK handlers but does not
        /// retry.
        /// </summary>
        public void IsUnitSkillLvUpHttpPopupCancel()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9106);
            this._uiCamera.enabled = true;
            LayerManager.SetAllLayerChange(this._unitActiveSkillLvConfirmView.transform, LayerMask.NameToLayer("UI"));
            this.LayerHandler(true);
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Show();
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Opens the style level-up confirm for the stored style, with an empty value defaulting to
        /// "1". LayerHandler(true) also moves the confirm view to Ignore Raycast, so it is moved
        /// back to UI right after; doing that before LayerHandler would leave the confirm view
        /// untouchable.
        /// </summary>
        public void HeroStyleLvUpButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.LayerHandler(true);
            if (this._userStatusView != null)
            {
                LayerManager.SetAllLayerChange(this._userStatusView.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            if (this._heroSkillLvUpConfirm != null)
            {
                LayerManager.SetAllLayerChange(this._heroSkillLvUpConfirm.transform, LayerMask.NameToLayer("UI"));
            }
            string mainCharacterStyle = CommonPlayerPrefs.CommonGetString("mainCharacterStyle");
            if (mainCharacterStyle == string.Empty)
            {
                mainCharacterStyle = "1";
            }
            if (this._heroSkillLvUpConfirm != null)
            {
                this._heroSkillLvUpConfirm.SetActive(true);
                this._heroSkillLvUpConfirm.GetComponent<StyleLvUpConfirmView>().Init(mainCharacterStyle);
            }
        }

        /// <summary>
        /// Sends the style level-up with no arguments. The panels stay blocked while the confirm
        /// view is open; HeroStyleLvUpCancelButton gives them back.
        /// </summary>
        public void HeroStyleLvUpFixButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this.LayerHandler(true);
            new UserStatusStyleLvUpApplication();
            base.StartCoroutine(this.IsStyleLvUpHttp());
        }

        /// <summary>
        /// Closes the confirm view and restores all panel layers.
        /// </summary>
        public void HeroStyleLvUpCancelButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9106);
            this.LayerHandler(false);
            if (this._heroSkillLvUpConfirm != null)
            {
                this._heroSkillLvUpConfirm.SetActive(false);
            }
        }

        /// <summary>
        /// Same flow as the skill level-up: the movie is prepared during the request, shown once
        /// Playing, the views are rebuilt from local data, and input returns at PlayEnd. An error
        /// reply shows its message instead, and input returns at its OK.
        /// </summary>
        private IEnumerator IsStyleLvUpHttp()
        {
            if (this._heroSkillLvUpConfirm != null)
            {
                LayerManager.SetAllLayerChange(this._heroSkillLvUpConfirm.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Hide();
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = false;
            }
            CriManaMovieController levelUpMovie = null;
            if (this._strengtheinigUsm != null)
            {
                int contentsType = 370;
                string strengtheingFilepath = ContentsHandler.CriLocalFilePath("CommonLevelUp", contentsType.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, string.Empty);
                levelUpMovie = this._strengtheinigUsm.GetComponent<CriManaMovieController>();
                levelUpMovie.player.Loop(false);
                levelUpMovie.player.SetSpeed(1f);
                levelUpMovie.player.SetFile(null, strengtheingFilepath, CriMana.Player.SetMode.New);
                levelUpMovie.player.Prepare();
                this._strengtheinigUsm.GetComponent<MeshRenderer>().enabled = false;
            }
            GameObject loadObj = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
            while (!UserStatusStyleLvUpApplication._success)
            {
                yield return UserStatusStyleLvUpApplication._success;
            }
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            UserStatusStyleLvUpApplication._success = false;
            if (UserStatusStyleLvUpApplication._errorData != null)
            {
                new NguiPopupHelper().CommonPopUpHelper("確認", UserStatusStyleLvUpApplication._errorData.errorMsg, this.gameObject, this.gameObject, "IsStyleLvUpHttpPopupOk", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                yield break;
            }
            if (this._strengtheinigUsm != null)
            {
                while (levelUpMovie.player.status != CriMana.Player.Status.Ready)
                {
                    yield return levelUpMovie.player.status == CriMana.Player.Status.Ready;
                }
                levelUpMovie.Play();
                while (levelUpMovie.player.status != CriMana.Player.Status.Playing)
                {
                    yield return levelUpMovie.player.status == CriMana.Player.Status.Playing;
                }
                if (levelUpMovie.player.status == CriMana.Player.Status.Playing)
                {
                    this._strengtheinigUsm.GetComponent<MeshRenderer>().enabled = true;
                    CriSoundManager.sePlayCue("cv_av_1100010_808");
                    CriSoundManager.sePlayCue(9203);
                }
            }
            // The style is read again and parsed with int.Parse, so the key must hold a number at
            // this point.
            string styleTypeId = CommonPlayerPrefs.CommonGetString("mainCharacterStyle");
            SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(UserStatusViewManager.UserStatusLocalData.user_info, UserStatusViewManager.UserStatusLocalData.use_item);
            this._userStatusView.GetComponent<UserStatusView>().Init(UserStatusViewManager.UserStatusLocalData, int.Parse(styleTypeId), false, true);
            // The confirm view is re-initialised with the same style id.
            this._heroSkillLvUpConfirm.GetComponent<StyleLvUpConfirmView>().Init(styleTypeId);
            while (levelUpMovie.player.status != CriMana.Player.Status.PlayEnd)
            {
                yield return levelUpMovie.player.status == CriMana.Player.Status.PlayEnd;
            }
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = true;
            }
            if (this._heroSkillLvUpConfirm != null)
            {
                LayerManager.SetAllLayerChange(this._heroSkillLvUpConfirm.transform, LayerMask.NameToLayer("UI"));
            }
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Show();
        }

        /// <summary>
        /// After a refused style level-up: gives back the camera, the confirm view and the footer
        /// that the request turned off.
        /// </summary>
        public void IsStyleLvUpHttpPopupOk()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._uiCamera.enabled = true;
            LayerManager.SetAllLayerChange(this._heroSkillLvUpConfirm.transform, LayerMask.NameToLayer("UI"));
            SingletonMonoBehaviourFast<FooterLightRender>.Instance.Show();
            new NguiPopupHelper().CommonPopUpDestroy();
        }

        /// <summary>
        /// Switches to the accessory list at page 0 and clears the favourite-changed flag, so
        /// AccesaryTopBackButton calls the favourite API only if the flag is set while the list is
        /// open.
        /// </summary>
        public void AccessaryButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._userStatusView.SetActive(false);
            this._accsessaryView.SetActive(true);
            this._accsessaryView.GetComponent<AccessaryView>()._pagerNum = 0;
            this._accsessaryView.GetComponent<AccessaryView>().Init(0, false);
            AccessaryModel._chengeFavorite = false;
        }

        public void AccesaryTopBackButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            if (AccessaryModel._chengeFavorite)
            {
                // The coroutine runs on this manager, which stays active, so it keeps polling
                // after the accessory view is deactivated below; the back navigation does not wait
                // for it, and no loading overlay is shown.
                base.StartCoroutine(this.AccessoryFavoriteApi());
            }
            // New flags are saved locally on every return, whether or not favourites changed.
            UserStatusViewManager.UserAccessoryNewFlagLocalSave();
            this._accsessaryView.SetActive(false);
            this._userStatusView.SetActive(true);
        }

        /// <summary>
        /// Sends the favourite and ignore id lists from AccessaryModel's static fields, polls each
        /// frame for success, then clears the changed flag.
        /// </summary>
        private IEnumerator AccessoryFavoriteApi()
        {
            new AccessoryFavoriteApplication(AccessaryModel._favoriteAccessoryIds, AccessaryModel._ignoreAccessoryIds);
            while (!AccessoryFavoriteApplication._success)
            {
                yield return AccessoryFavoriteApplication._success;
            }
            AccessaryModel._chengeFavorite = false;
        }

        public void AccesaryEuipmentViewOpen()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            // Each accessory open and back handler acts only when all three accessory views are
            // set, and resets the target view's page number to 0 before Init.
            if ((this._accsessaryView != null) && ((this._accesaryEquipmentView != null) && (this._accesaryReleaseView != null)))
            {
                this._accsessaryView.SetActive(false);
                this._accesaryReleaseView.SetActive(false);
                this._accesaryEquipmentView.SetActive(true);
                this._accesaryEquipmentView.GetComponent<AccessaryEquipment>()._pagerNum = 0;
                this._accesaryEquipmentView.GetComponent<AccessaryEquipment>().Init();
            }
        }

        public void AccesaryEquipmentViewBackButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            if ((this._accsessaryView != null) && ((this._accesaryReleaseView != null) && (this._accesaryEquipmentView != null)))
            {
                // ResetForBackButton runs before the equipment view is deactivated.
                this._accesaryEquipmentView.GetComponent<AccessaryEquipment>().ResetForBackButton();
                this._accesaryEquipmentView.SetActive(false);
                this._accesaryReleaseView.SetActive(false);
                this._accsessaryView.SetActive(true);
                this._accsessaryView.GetComponent<AccessaryView>()._pagerNum = 0;
                this._accsessaryView.GetComponent<AccessaryView>().Init(0, false);
            }
        }

        public void AccesarySellingViewOpen()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            if ((this._accsessaryView != null) && ((this._accesaryReleaseView != null) && (this._accesaryEquipmentView != null)))
            {
                this._accsessaryView.SetActive(false);
                this._accesaryEquipmentView.SetActive(false);
                this._accesaryReleaseView.SetActive(true);
                this._accesaryReleaseView.GetComponent<AccessarySell>()._pagerNum = 0;
                // The release view is built from the accessory info cached on the
                // UserStatusViewManager singleton.
                this._accesaryReleaseView.GetComponent<AccessarySell>().Init(SingletonMonoBehaviourFast<UserStatusViewManager>.Instance._cacheAcInfo, 0);
            }
        }

        public void AccesarySellingViewBackButton()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
            if ((this._accsessaryView != null) && ((this._accesaryReleaseView != null) && (this._accesaryEquipmentView != null)))
            {
                this._accsessaryView.SetActive(true);
                this._accesaryEquipmentView.SetActive(false);
                this._accesaryReleaseView.SetActive(false);
                this._accsessaryView.GetComponent<AccessaryView>()._pagerNum = 0;
                this._accsessaryView.GetComponent<AccessaryView>().Init(0, false);
                // Only this back path also calls HeaderAccesaryViewReset.
                this._accsessaryView.GetComponent<AccessaryView>().HeaderAccesaryViewReset();
            }
        }

        /// <summary>
        /// Blocks the equipment view's layer and the camera, then asks for confirmation only if
        /// _fluctuationAccessoryInfo has entries. With a null or empty list, a one-button popup is
        /// shown instead and its OK runs AccessorySetApiCancel, which undoes the blocking.
        /// </summary>
        public void AccessorySetConfirm()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            SingletonMonoBehaviourFast<AccessaryEquipment>.Instance.SetLayer(false);
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = false;
            }
            if ((SingletonMonoBehaviourFast<AccessaryEquipment>.Instance._fluctuationAccessoryInfo != null) && (SingletonMonoBehaviourFast<AccessaryEquipment>.Instance._fluctuationAccessoryInfo.Count > 0))
            {
                new NguiPopupHelper().CommonPopUpHelper("アクセサリ装備", "アクセサリの装備を変更してよろしいですか？", base.gameObject, base.gameObject, "AccessorySetApi", "AccessorySetApiCancel", "2_PopUp2Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            }
            else
            {
                new NguiPopupHelper().CommonPopUpHelper("アクセサリ装備", "アクセサリの装備に変更がありません", base.gameObject, base.gameObject, "AccessorySetApiCancel", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            }
        }

        private void AccessorySetApi()
        {
            CriSoundManager.sePlayCue(9101);
            // The request parameter is built from the list of changed accessories through
            // AccessaryModel and logged before sending.
            string apiParam = SingletonMonoBehaviourFast<AccessaryModel>.Instance.MakeEquipmentApiParam(SingletonMonoBehaviourFast<AccessaryEquipment>.Instance._fluctuationAccessoryInfo);
            Debug.Log(" 送 っ て い る A P I デ ー タ " + apiParam);
            new AccessoryChangeApplication(apiParam);
            base.StartCoroutine(this.IsAccessorySetApi());
        }

        /// <summary>
        /// Handler for declining, or for the no-change popup: restores camera and equipment layer
        /// and closes the popup.
        /// </summary>
        private void AccessorySetApiCancel()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9106);
            if (this._uiCamera != null)
            {
                this._uiCamera.enabled = true;
            }
            SingletonMonoBehaviourFast<AccessaryEquipment>.Instance.SetLayer(true);
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Blocks again for the request and waits on isHttpFin. It then shows the result popup and,
        /// in the same frame, re-initialises the equipment view, calls ResetChangeNowSprite and
        /// rebuilds the deck list.
        /// </summary>
        private IEnumerator IsAccessorySetApi()
        {
            this._uiCamera.enabled = false;
            SingletonMonoBehaviourFast<AccessaryEquipment>.Instance.SetLayer(false);
            GameObject loadObj = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
            while (!AccessoryChangeApplication.isHttpFin())
            {
                yield return AccessoryChangeApplication.isHttpFin();
            }
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
            GameObject popupTarget = this.gameObject;
            new NguiPopupHelper().CommonPopUpHelper("アクセサリ装備", "アクセサリの装備をセットしました", popupTarget, popupTarget, "OkAccessoryChange", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
            AccessoryChangeApplication._success = false;
            Debug.Log("アクセサリ装備画面の初期化処理");
            SingletonMonoBehaviourFast<AccessaryEquipment>.Instance.Init();
            SingletonMonoBehaviourFast<AccessaryEquipment>.Instance.ResetChangeNowSprite();
            SingletonMonoBehaviourFast<DissDeckListView>.Instance.Init(UserStatusViewManager.UserStatusLocalData);
        }

        /// <summary>
        /// Restores the camera and the equipment view's layer blocked by AccessorySetConfirm and
        /// IsAccessorySetApi.
        /// </summary>
        private void OkAccessoryChange()
        {
            CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
            this._uiCamera.enabled = true;
            SingletonMonoBehaviourFast<AccessaryEquipment>.Instance.SetLayer(true);
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Returns true when the deck must not be sent. Empty-string ids count as free slots: with
        /// ids {"10", "", ""}, addCount is 1 and the cost check runs. The cost check rejects only
        /// when the sum exceeds the maximum: max 50 with sum 50 passes, sum 51 fails. An empty deck
        /// is reported before cost is checked, so at most one popup appears.
        /// </summary>
        private bool ErrorDeckSetCheck()
        {
            bool noSet = false;
            int addCount = 0;
            foreach (string unitId in SingletonMonoBehaviourFast<PartySettingView>.Instance._unitIdList)
            {
                if (unitId != string.Empty)
                {
                    addCount++;
                }
            }
            if (addCount == 0)
            {
                GameObject popupTarget = base.gameObject;
                new NguiPopupHelper().CommonPopUpHelper("デッキ", "デッキにディズがセットされていません", popupTarget, popupTarget, "HttpRequestNgButton", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                noSet = true;
            }
            else if (SingletonMonoBehaviourFast<PartySettingView>.Instance._maxCost < SingletonMonoBehaviourFast<PartySettingView>.Instance._sumCost)
            {
                GameObject popupTarget = base.gameObject;
                new NguiPopupHelper().CommonPopUpHelper("デッキ", "デッキコストが不足しています", popupTarget, popupTarget, "HttpRequestNgButton", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                noSet = true;
            }
            return noSet;
        }

        /// <summary>
        /// OK handler of both deck rejection popups: moves the wait movie and its children to
        /// Ignore Raycast, restores the panel layers and closes the popup.
        /// </summary>
        private void HttpRequestNgButton()
        {
            if (this._characterWaitUsm != null)
            {
                LayerManager.SetAllLayerChange(this._characterWaitUsm.transform, LayerMask.NameToLayer("Ignore Raycast"));
            }
            this.LayerHandler(false);
            NguiPopupHelper helper = new NguiPopupHelper();
            helper.CommonPopUpDestroy();
        }

        /// <summary>
        /// Moves four panels and all their children at once: the status panel, the unit detail
        /// panel, the style level-up confirm and the footer menu. They go to Ignore Raycast when
        /// isIgnore is true and to UI otherwise, and null references are skipped. Sort windows,
        /// aura and weapon detail and the skill confirm view are not moved by it.
        /// </summary>
        public void LayerHandler(bool isIgnore)
        {
            if (isIgnore)
            {
                if (this._userStatusView != null)
                {
                    LayerManager.SetAllLayerChange(this._userStatusView.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._userStatusWeaponChange != null)
                {
                    LayerManager.SetAllLayerChange(this._userStatusWeaponChange.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._heroSkillLvUpConfirm != null)
                {
                    LayerManager.SetAllLayerChange(this._heroSkillLvUpConfirm.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
                if (this._footerCommonMenu != null)
                {
                    LayerManager.SetAllLayerChange(this._footerCommonMenu.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
            }
            else
            {
                if (this._userStatusView != null)
                {
                    LayerManager.SetAllLayerChange(this._userStatusView.transform, LayerMask.NameToLayer("UI"));
                }
                if (this._userStatusWeaponChange != null)
                {
                    LayerManager.SetAllLayerChange(this._userStatusWeaponChange.transform, LayerMask.NameToLayer("UI"));
                }
                if (this._heroSkillLvUpConfirm != null)
                {
                    LayerManager.SetAllLayerChange(this._heroSkillLvUpConfirm.transform, LayerMask.NameToLayer("UI"));
                }
                if (this._footerCommonMenu != null)
                {
                    LayerManager.SetAllLayerChange(this._footerCommonMenu.transform, LayerMask.NameToLayer("UI"));
                }
            }
        }
    }
}

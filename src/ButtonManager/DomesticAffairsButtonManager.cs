/*
 * Routes taps on the domestic-affairs home screen to its popups, and keeps the home screen, its
 * notification badges and the character animation in step with them. The six tap handlers share
 * one sequence: hide two objects through DomesticAffeirsManaRender, clear the facility's badge
 * when its grow group reports a finished build, activate and Init the popup, switch the home
 * hierarchy to Ignore Raycast through ThisSceneLayerHandler(true), play the open animation and
 * stop the character animation. Most close handlers play a close animation and call
 * ThisSceneLayerHandler(false), which restores the UI layer and sets the shared _animationShow
 * flag back to true. Sort buttons move the sort view's cursor and write static sort fields on
 * DomesticAffairsDissExpeditionView, and SortChangeButton then calls UpDateList.
 * DomesticAffairsCharacterDetail turns an icon click into a single selection and a long press into
 * a character detail view.
 */
using Api;
using ButtonManager;
using Core.Enum;
using Core.Enum.DomesticArfairs;
using Helper;
using UnityEngine;
using ViewLogic;


namespace ButtonManager
{
    /// <summary>
    /// Other components reach this object through Instance, as the close-popup components and
    /// DomesticAffairsCharacterDetail do. The serialized references are set in the inspector, and
    /// the open, close and page handlers log an error and do nothing else when the reference they
    /// test is missing.
    /// </summary>
    public class DomesticAffairsButtonManager : SingletonMonoBehaviourFast<DomesticAffairsButtonManager>
    {
        /// <summary>
        /// Root of the home screen. ThisSceneLayerHandler swaps its layer, and GetHomeObject hands
        /// out its GameObject.
        /// </summary>
        [SerializeField] private Transform _domesticAffairs;
        [SerializeField] private Transform _domesticAffairsLv;
        [SerializeField] private Transform _domesticAffairsLvFooter;
        [SerializeField] private GameObject _PiggyBank;
        [SerializeField] private GameObject _IntelligenceBook;
        [SerializeField] private GameObject _IntelligenceBookConfirm;
        [SerializeField] private GameObject _JewelryBox;
        /// <summary>
        /// Has no getter; only DomesticAffairsLvUpPopUPCancelButton uses it, to play its close
        /// animation.
        /// </summary>
        [SerializeField] private GameObject _lvPopUpConfirm;
        [SerializeField] private GameObject _styleStrengthPopUp;
        [SerializeField] private GameObject _DissMascot;
        [SerializeField] private GameObject _DissMascotConfirm;
        [SerializeField] private GameObject _expeditionPopUp;
        [SerializeField] private GameObject _dissExpeditionPopUp;
        [SerializeField] private GameObject _sortPopUp;
        [SerializeField] private GameObject _UseOrbPopUp;
        /// <summary>
        /// The page handlers only test this and _prevPageButton for null; the page change itself is
        /// sent to the view on _dissExpeditionPopUp.
        /// </summary>
        [SerializeField] private GameObject _nextPageButton;
        [SerializeField] private GameObject _prevPageButton;
        /// <summary>
        /// Every tap handler hides this through DomesticAffeirsManaRender before it opens its
        /// popup.
        /// </summary>
        [SerializeField] private GameObject _piggyBankGetSplash;
        
        //通知回り
        [SerializeField] private GameObject _piggyBankMessageIcon;
        [SerializeField] private GameObject _limitUpBookMessageIcon;
        [SerializeField] private GameObject _jewelryBoxMessageIcon;
        [SerializeField] private GameObject _styleDollMessageIcon;
        [SerializeField] private GameObject _dissDollMessageIcon;
        /// <summary>
        /// One badge per facility. Each tap handler deactivates its own badge once that facility's
        /// grow group has build_complete_flag "1". This one is matched against the
        /// INTELIGENCE_HOUSE group by ExpeditionPopupTap.
        /// </summary>
        [SerializeField] private GameObject _houseIconMessageIcon;

        public GameObject GetHomeObject()
        {
            return _domesticAffairs.gameObject;
        }

        public Transform GetStyleLvConfirm()
        {
            return _domesticAffairsLv;
        }

        public Transform GetLvConfirmFooter()
        {
            return _domesticAffairsLvFooter;
        }

        //おサイフ
        public GameObject GetPiggyBank()
        {
            return _PiggyBank;
        }


        //機密情報資料
        public GameObject GetIntelligenceBook()
        {
            return _IntelligenceBook;
        }

        public GameObject GetIntelligenceBookConfirm()
        {
            return _IntelligenceBookConfirm;
        }

        public GameObject GetJewelryBox()
        {
            return _JewelryBox;
        }

        public GameObject GetStyleStrengthPopUp()
        {
            return _styleStrengthPopUp;
        }

        public GameObject GetDissMascot()
        {
            return _DissMascot;
        }

        public GameObject GetDissMascotConfirm()
        {
            return _DissMascotConfirm;
        }

        public GameObject GetExpeditionPopUp()
        {
            return _expeditionPopUp;
        }

        public GameObject GetDissExpeditionPopUp()
        {
            return _dissExpeditionPopUp;
        }

        public GameObject GetSortPopUp()
        {
            return _sortPopUp;
        }

        public GameObject UseOrbPopUp()
        {
            return _UseOrbPopUp;
        }
        
        /// <summary>
        /// Opens the piggy bank popup. The later tap handlers copy this sequence, so a change to
        /// the order here usually belongs in all six.
        /// </summary>
        public void PiggyBankTap()
        {
            // The hides run before the null and activeSelf checks, so they also happen when the
            // popup is missing or already open.
            DomesticAffeirsManaRender.Instance.Hide(DomesticAffairsViewManager.Instance._piggyBank);
            DomesticAffeirsManaRender.Instance.Hide(_piggyBankGetSplash);
            if (_PiggyBank != null)
            {
                // While the popup is open, repeat taps do nothing: no sound plays, Init does not
                // run again and the animation does not restart.
                if (!_PiggyBank.activeSelf)
                {
                    // grow_group_id is parsed with int.Parse, which throws FormatException on a
                    // non-numeric id and stops the tap before the popup opens. This loop has no
                    // break, so every entry is parsed, but a second match only deactivates the
                    // badge again.
                    foreach (var group in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
                    {
                        if (int.Parse(group.grow_group_id) == (int)DomesticAffairsGrowGroupList.PIGGY_BANK
                            && group.build_complete_flag == "1")
                        {
                            _piggyBankMessageIcon.SetActive(false);
                        }
                    }
                    // This point is reached whether or not a matching group was found; a missing
                    // or unfinished group only leaves the badge showing.
                    CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                    _PiggyBank.gameObject.SetActive(true);
                    // Makes the home hierarchy ignore raycasts while the popup is up. The close
                    // path undoes this with ThisSceneLayerHandler(false).
                    ThisSceneLayerHandler(true);
                    _PiggyBank.GetComponent<DomesticAffairsPiggyBankView>().Init();
                    _PiggyBank.GetComponent<Animator>().Play("PiggyBankOpen");
                    // Stops the character animation while the popup is open.
                    // ThisSceneLayerHandler(false) turns it back on when the popup closes.
                    DomesticAffairsCharaUsmManager.Instance._animationShow = false;
                    DomesticAffairsCharaUsmManager.Instance.ClearRunCharaSprite();
                }
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Same sequence as PiggyBankTap, except that the badge loop stops at the first finished
        /// INTELLIGENCE_BOOK group.
        /// </summary>
        public void IntelligenceBookTap()
        {
            DomesticAffeirsManaRender.Instance.Hide(DomesticAffairsViewManager.Instance._piggyBank);
            DomesticAffeirsManaRender.Instance.Hide(_piggyBankGetSplash);
            if (_IntelligenceBook != null)
            {
                if (!_IntelligenceBook.activeSelf)
                {
                    
                    foreach (var group in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
                    {
                        if (int.Parse(group.grow_group_id) == (int)DomesticAffairsGrowGroupList.INTELLIGENCE_BOOK 
                            && group.build_complete_flag == "1")
                        {
                            _limitUpBookMessageIcon.SetActive(false);
                            break;
                        }
                    }
                    CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                    _IntelligenceBook.gameObject.SetActive(true);
                    ThisSceneLayerHandler(true);
                    _IntelligenceBook.GetComponent<DomesticAffairsIntelligenceBookView>().Init();
                    _IntelligenceBook.GetComponent<Animator>().Play("IntelligenceBookOpen");
                    DomesticAffairsCharaUsmManager.Instance._animationShow = false;
                    DomesticAffairsCharaUsmManager.Instance.ClearRunCharaSprite();
                }
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Starts the close animation but does not deactivate _IntelligenceBook, so activeSelf
        /// stays true until something else deactivates it. Until then, IntelligenceBookTap ignores
        /// taps.
        /// </summary>
        public void IntelligenceBookCancelButton()
        {
            if (_IntelligenceBook != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
                // This close path leaves _animationShow true once the handler returns, as the
                // assignment below keeps the value the handler has set.
                ThisSceneLayerHandler(false);
                _IntelligenceBook.GetComponent<Animator>().Play("IntelligenceBookClose");
                DomesticAffairsCharaUsmManager.Instance._animationShow = true;
                DomesticAffairsCharaUsmManager.Instance.ClearRunCharaSprite();
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Closes only the confirm window. It plays the close animation and sets
        /// _WindowCloseCreateNewWindow on the confirm view, but leaves the home layer and
        /// _animationShow untouched, so the book popup behind it stays modal.
        /// </summary>
        public void IntelligenceBookLvConfirmCancelButton()
        {
            if (_IntelligenceBookConfirm != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
                _IntelligenceBookConfirm.gameObject.GetComponent<Animator>().Play("IntelligenceBookConfirmClose");
                _IntelligenceBookConfirm.gameObject.GetComponent<DomesticAffairsIntelligenceBookConfirmView>()._WindowCloseCreateNewWindow = true;
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        public void JewelryBoxTap()
        {
            DomesticAffeirsManaRender.Instance.Hide(DomesticAffairsViewManager.Instance._piggyBank);
            DomesticAffeirsManaRender.Instance.Hide(_piggyBankGetSplash);
            // `if (_JewelryBox)` uses UnityEngine.Object's bool conversion. Like the overloaded !=
            // null used elsewhere, it treats destroyed objects as null.
            if (_JewelryBox)
            {
                if (!_JewelryBox.activeSelf)
                {
                    foreach (var group in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
                    {
                        if (int.Parse(group.grow_group_id) == (int)DomesticAffairsGrowGroupList.JEWELRY_BOX
                            && group.build_complete_flag == "1")
                        {
                            _jewelryBoxMessageIcon.SetActive(false);
                            break;
                        }
                    }
                    
                    CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                    _JewelryBox.gameObject.SetActive(true);
                    ThisSceneLayerHandler(true);
                    _JewelryBox.GetComponent<DomesticAffairsJewelryBoxView>().Init();
                    _JewelryBox.GetComponent<Animator>().Play("JewelryBoxOpen");
                    DomesticAffairsCharaUsmManager.Instance._animationShow = false;
                    DomesticAffairsCharaUsmManager.Instance.ClearRunCharaSprite();
                }
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }



        /// <summary>
        /// Same sequence as the other tap handlers, keyed on the STYLE_STRENGTH grow group and
        /// _styleDollMessageIcon.
        /// </summary>
        public void StyleStrengthTap()
        {
            DomesticAffeirsManaRender.Instance.Hide(DomesticAffairsViewManager.Instance._piggyBank);
            DomesticAffeirsManaRender.Instance.Hide(_piggyBankGetSplash);
            if (_styleStrengthPopUp)
            {
                if (!_styleStrengthPopUp.activeSelf)
                {
                    foreach (var group in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
                    {
                        if (int.Parse(group.grow_group_id) == (int)DomesticAffairsGrowGroupList.STYLE_STRENGTH
                            && group.build_complete_flag == "1")
                        {
                            _styleDollMessageIcon.SetActive(false);
                            break;
                        }
                    }
                    CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                    _styleStrengthPopUp.gameObject.SetActive(true);
                    ThisSceneLayerHandler(true);
                    _styleStrengthPopUp.GetComponent<DomesticAffairsStyleStrengthView>().Init();
                    _styleStrengthPopUp.GetComponent<Animator>().Play("StyleStrengthViewAnimationOpen");
                    DomesticAffairsCharaUsmManager.Instance._animationShow = false;
                    DomesticAffairsCharaUsmManager.Instance.ClearRunCharaSprite();
                }
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Like IntelligenceBookCancelButton, it also calls ClearRunCharaSprite after
        /// _animationShow is set back to true.
        /// </summary>
        public void StylePopUpCancelButton()
        {
            if (_styleStrengthPopUp != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
                _styleStrengthPopUp.GetComponent<Animator>().Play("StyleStrengthViewAnimationClose");
                ThisSceneLayerHandler(false);
                DomesticAffairsCharaUsmManager.Instance._animationShow = true;
                DomesticAffairsCharaUsmManager.Instance.ClearRunCharaSprite();
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Restores the home layer, and through it _animationShow, but does not call
        /// ClearRunCharaSprite.
        /// </summary>
        public void DomesticAffairsLvUpPopUPCancelButton()
        {
            if (_lvPopUpConfirm != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
                ThisSceneLayerHandler(false);
                _lvPopUpConfirm.GetComponent<Animator>().Play("StyleStrengthLvUpCloseAnimation");
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        public void DissMascotTap()
        {
            DomesticAffeirsManaRender.Instance.Hide(DomesticAffairsViewManager.Instance._piggyBank);
            DomesticAffeirsManaRender.Instance.Hide(_piggyBankGetSplash);
            if (_DissMascot != null)
            {
                if (!_DissMascot.activeSelf)
                {
                    foreach (var group in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
                    {
                        if (int.Parse(group.grow_group_id) == (int)DomesticAffairsGrowGroupList.DISS_MASCOT
                            && group.build_complete_flag == "1")
                        {
                            _dissDollMessageIcon.SetActive(false);
                            break;
                        }
                    }
                    CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                    _DissMascot.gameObject.SetActive(true);
                    ThisSceneLayerHandler(true);
                    _DissMascot.GetComponent<DomesticAffairsDissMascotView>().Init();
                    _DissMascot.GetComponent<Animator>().Play("DissMascotOpen");
                    DomesticAffairsCharaUsmManager.Instance._animationShow = false;
                    DomesticAffairsCharaUsmManager.Instance.ClearRunCharaSprite();
                }
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// The assignment below repeats the value that ThisSceneLayerHandler(false) has already
        /// set. Unlike the two close handlers above, this one does not call ClearRunCharaSprite.
        /// </summary>
        public void DissMascotCancelButton()
        {
            if (_DissMascot != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
                ThisSceneLayerHandler(false);
                _DissMascot.GetComponent<Animator>().Play("DissMascotClose");
                DomesticAffairsCharaUsmManager.Instance._animationShow = true;
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Unlike IntelligenceBookLvConfirmCancelButton, this confirm close goes through
        /// ThisSceneLayerHandler(false), so the home layer goes back to UI and _animationShow
        /// becomes true.
        /// </summary>
        public void DissMascotLvConfirmCancelButton()
        {
            if (_DissMascotConfirm != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
                _DissMascotConfirm.GetComponent<Animator>().Play("DissMascotConfirmClose");
                ThisSceneLayerHandler(false);
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Init runs here before the object is activated, the reverse of the other tap handlers.
        /// Any Init side effect that depends on the object being active behaves differently for
        /// this popup.
        /// </summary>
        public void ExpeditionPopupTap()
        {
            DomesticAffeirsManaRender.Instance.Hide(DomesticAffairsViewManager.Instance._piggyBank);
            DomesticAffeirsManaRender.Instance.Hide(_piggyBankGetSplash);
            if (_expeditionPopUp != null)
            {
                if (!_expeditionPopUp.activeSelf)
                {
                    foreach (var group in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
                    {
                        if (int.Parse(group.grow_group_id) == (int)DomesticAffairsGrowGroupList.INTELIGENCE_HOUSE
                            && group.build_complete_flag == "1")
                        {
                            _houseIconMessageIcon.SetActive(false);
                            break;
                        }
                    }
                    CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                    ThisSceneLayerHandler(true);
                    _expeditionPopUp.GetComponent<DomesticAffairsExpeditionView>().Init();
                    _expeditionPopUp.gameObject.SetActive(true);
                    _expeditionPopUp.GetComponent<Animator>().Play("ExpeditionViewOpen");
                    DomesticAffairsCharaUsmManager.Instance._animationShow = false;
                    DomesticAffairsCharaUsmManager.Instance.ClearRunCharaSprite();
                }
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        public void ExpeditionPopUpCancelButton()
        {
            if (_expeditionPopUp != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
                ThisSceneLayerHandler(false);
                _expeditionPopUp.GetComponent<Animator>().Play("ExpeditionViewClose");
                DomesticAffairsCharaUsmManager.Instance._animationShow = true;
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Opens the sort popup without an animation and without changing the home layer. The
        /// activeSelf guard makes a repeat tap silent.
        /// </summary>
        public void SortPopUp()
        {
            if (_sortPopUp != null)
            {
                if (!_sortPopUp.activeSelf)
                {
                    CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                    _sortPopUp.gameObject.SetActive(true);
                }
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Has no activeSelf guard, so the decide sound plays even when the sort popup is already
        /// showing.
        /// </summary>
        public void DissExpeditionSortButton()
        {
            if (_sortPopUp != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                _sortPopUp.SetActive(true);
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Hides the dialog at once, with no close animation and no layer change.
        /// </summary>
        public void DissExpeditionCheckButton()
        {
            if (_dissExpeditionPopUp != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                _dissExpeditionPopUp.SetActive(false);
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Acts only while _expeditionPopUp is inactive. It calls ThisSceneLayerHandler(true), so
        /// the home hierarchy stays on Ignore Raycast after this dialog closes.
        /// </summary>
        public void DissExpeditionDialogCancelButton()
        {
            if (_dissExpeditionPopUp != null)
            {
                if (!_expeditionPopUp.activeSelf)
                {
                    CriSoundManager.sePlayCue(SeCueId.UI_CLOSE);
                    _dissExpeditionPopUp.GetComponent<Animator>().Play("DissExpeditionViewClose");
                    _dissExpeditionPopUp.GetComponent<DomesticAffairsDissExpeditionView>()._WindowCloseCreateNewWindow = true;
                    ThisSceneLayerHandler(true);
                }
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        /// <summary>
        /// Paging is handed to DomesticAffairsDissExpeditionView; this handler only adds the sound.
        /// </summary>
        public void DissExpeditionNextPageButton()
        {
            if (_nextPageButton != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                _dissExpeditionPopUp.GetComponent<DomesticAffairsDissExpeditionView>().NextIconListPage();
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }

        public void DissExpeditionPrevPageButton()
        {
            if (_prevPageButton != null)
            {
                CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                _dissExpeditionPopUp.GetComponent<DomesticAffairsDissExpeditionView>().PrevIconListPage();
            }
            else
            {
                Debug.LogError("コンポーネントが外れてんで");
            }
        }


        public void HiddenSpaceVoicePlay()
        {
        }

        /// <summary>
        /// When apply equals "1", it plays the decide sound and starts Unity Ads. Any other value,
        /// null included, plays the named voice cue instead and shows no ad.
        /// </summary>
        public void RemoteControllerTap()
        {
            string apply = DomesticAffairsViewManager.DomesticAffairsLocalData.apply;
            
            if (apply == "1")
            {
                CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
                UnityAdManager.StartUnityAds();
            }
            else
            {
                CriSoundManager.sePlayCue("cv_av_1100010_806");
            }
        }

        /// <summary>
        /// true puts the whole home hierarchy on the Ignore Raycast layer so that popups are modal;
        /// false puts it back on UI. The rest of this class relies on the false branch to re-enable
        /// the character animation.
        /// </summary>
        public void ThisSceneLayerHandler(bool isIgnore)
        {
            if (isIgnore)
            {
                if (_domesticAffairs != null)
                {
                    // LayerManager.SetAllLayerChange receives the root transform and the numeric
                    // layer looked up from its name.
                    LayerManager.SetAllLayerChange(_domesticAffairs.transform, LayerMask.NameToLayer("Ignore Raycast"));
                }
            }
            else
            {
                // This is set before the null check, so closing a popup re-enables the character
                // animation even when _domesticAffairs is missing.
                DomesticAffairsCharaUsmManager.Instance._animationShow = true;
                if (_domesticAffairs != null)
                {
                    LayerManager.SetAllLayerChange(_domesticAffairs.transform, LayerMask.NameToLayer("UI"));
                }
            }
        }

        /// <summary>
        /// Each sort-key button moves the sort view's cursor and writes the static _sortState
        /// shared through DomesticAffairsDissExpeditionView. The list itself is left as it is until
        /// SortChangeButton runs. None of these buttons checks _sortPopUp for null.
        /// </summary>
        public void RarerityButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.RARITY);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.RARITY;
        }

        public void LevelButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.LV);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.LV;
        }

        public void AgilityButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.AGIRITY);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.AGIRITY;
        }

        public void DefenceButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.DEFENCE);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.DEFENCE;
        }

        public void AttackButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.ATTACK);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.ATTACK;
        }

        public void SpButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.SP);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.SP;
        }

        public void HpButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.HP);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.HP;
        }

        public void AttributeIDButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.ATTRIBUTE);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.ATTRIBUTE;
        }

        public void GetDateButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.GET_DATE);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.GET_DATE;
        }

        public void StyleButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorSortType(ParameterUnitSortType.STYLE);
            DomesticAffairsDissExpeditionView._sortState = ParameterUnitSortType.STYLE;
        }

        /// <summary>
        /// The order buttons work like the sort-key buttons, but they write the static _sortOrder
        /// and move the order cursor instead.
        /// </summary>
        public void ascendingOrderButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorOrderType(ParameterSortOrder.ASCENDING);
            DomesticAffairsDissExpeditionView._sortOrder = ParameterSortOrder.ASCENDING;
        }

        public void DescendingOrderButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _sortPopUp.GetComponent<DomesticAffairsSortView>().SetCursorOrderType(ParameterSortOrder.DESCENDING);
            DomesticAffairsDissExpeditionView._sortOrder = ParameterSortOrder.DESCENDING;
        }

        /// <summary>
        /// Applies the choices the buttons above stored in the static sort fields by calling
        /// UpDateList, then hides the sort popup without an animation.
        /// </summary>
        public void SortChangeButton()
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            _dissExpeditionPopUp.GetComponent<DomesticAffairsDissExpeditionView>().UpDateList();
            _sortPopUp.SetActive(false);
        }

        public bool _liliTouchFlag = false;
        public float _damageQuakeTime = 0.0f;

        void Update()
        {
        }
    }
}

/// <summary>
/// Sits on each icon in the DissExpedition list. A click makes this icon the only selected one, and
/// holding the press for more than half a second opens the character detail for it.
/// </summary>
public class DomesticAffairsCharacterDetail : MonoBehaviour
{
    public string _unitID = string.Empty;
    /// <summary>
    /// Seconds the current press has lasted. It goes back to zero on press, on release and when the
    /// long press fires.
    /// </summary>
    private float _pressTime = 0.0f;
    private bool _pressContinue = false;

    /// <summary>
    /// Both branches zero the timer, so every new press counts from the start and a release cancels
    /// a long press that has not fired yet.
    /// </summary>
    private void OnPress(bool Flag)
    {
        if (Flag)
        {
            _pressContinue = true;
            _pressTime = 0.0f;
        }
        else
        {
            _pressContinue = false;
            _pressTime = 0.0f;
        }
    }

    /// <summary>
    /// A disabled component ignores clicks. SelectAllClear followed by SetSelect(true) keeps at
    /// most one icon selected.
    /// </summary>
    private void OnClick()
    {
        if (enabled)
        {
            CriSoundManager.sePlayCue(SeCueId.UI_DECIDE);
            ButtonManager.DomesticAffairsButtonManager.Instance.GetDissExpeditionPopUp().GetComponent<ViewLogic.DomesticAffairsDissExpeditionView>().SelectAllClear();
            gameObject.GetComponent<DomesticAffairsIcon>().SetSelect(true);
        }
    }

    /// <summary>
    /// Adds frame time while the press is held. At 60 fps each frame adds about 0.0167, so the
    /// total passes 0.5 after about 31 frames, roughly 0.52 seconds in.
    /// </summary>
    void Update()
    {
        if (_pressContinue)
        {
            _pressTime += Time.deltaTime;
            if (_pressTime > 0.5f)
            {
                // Clearing both fields makes the long press fire once per press; holding longer
                // does not reopen the detail.
                _pressTime = 0.0f;
                _pressContinue = false;
                // The GameObject's name, not _unitID, is the id passed to CharacterDetail.Init.
                var tapedIconId = transform.gameObject.name;
                // When the view manager has no detail object, the long press is used up without
                // any effect.
                if (DomesticAffairsViewManager.Instance.GetCharacterDetailGameObject() != null)
                {
                    DomesticAffairsViewManager.Instance.GetCharacterDetailGameObject().SetActive(true);
                    DomesticAffairsViewManager.Instance.GetCharacterDetailGameObject().GetComponent<CharacterDetail>().Init(tapedIconId, CharacterDetailType.CALL_FROM_DISS_EXTEDITION_SCENE, null);
                }
            }
        }
    }
}

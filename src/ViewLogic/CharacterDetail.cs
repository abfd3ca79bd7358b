/*
 * Shows a detail screen for one game unit: its stats, skills, aura, voice and an animated
 * background. Init hides the calling screen, picks the data list for the calling screen, finds the
 * unit by id and copies it into four small entity objects; the Create*Panel methods then write
 * those into labels. The param panel also loads the unit image and voice cue sheet and records a
 * background movie path. Update, called each frame, builds the movie object once and plays it once
 * a path exists. The page buttons, the enlarged view and playVoice act on that open screen until
 * Close restores the caller's objects and deactivates it.
 */
using System;
using System.Collections.Generic;
using static Api.AuraEntity;
using static Api.ContentsEntity;
using static Api.DeckEntity;
using static Api.QuestInfoEntity;
using static Api.UnitInfoEntity;
using static Api.UserFriendEntity;
using CriMana;
using UnityEngine;


using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace ViewLogic
{
    /// <summary>
    /// Scene-wired singleton that keeps its fields between openings, so Init resets the paging and
    /// the movie-prepare flag each time it is shown.
    /// </summary>
    public class CharacterDetail : SingletonMonoBehaviourFast<CharacterDetail>
    {
        #region Field

        /// <summary>
        /// Id of the unit on display, set by CreateDeckUnitInfo or directly by Init for the
        /// unit-list callers; playVoice needs it, and Close uses it to remove the unit's cue sheet.
        /// </summary>
        [SerializeField] private string _unitId;

        /// <summary>
        /// Its SpringPanel target moves in steps of 292 to page between detail sections; OnViewUp
        /// hides it while the enlarged view is on.
        /// </summary>
        [SerializeField] private GameObject _scrollView;
        [SerializeField] private GameObject _uiGrid;
        /// <summary>
        /// Receives the unit image in CreateUnitParamPanel, is moved and scaled by OnViewUp, and
        /// has its texture cleared in Close.
        /// </summary>
        [SerializeField] private UITexture _charactorDetailTexture;
        [SerializeField] public GameObject _backButton;
        /// <summary>
        /// Visibility of both page buttons follows _displayNo: left is hidden on page 1, right is
        /// hidden on the last page.
        /// </summary>
        [SerializeField] private GameObject _leftButton;
        [SerializeField] private GameObject _rightButton;

        [SerializeField] private UILabel _unitName;
        [SerializeField] private UILabel _unitLv;
        [SerializeField] private UILabel _hpParam;
        [SerializeField] private UILabel _spParam;
        [SerializeField] private UILabel _atkParam;
        [SerializeField] private UILabel _defParam;
        [SerializeField] private UILabel _agiParam;
        [SerializeField] private UILabel _cost;
        [SerializeField] private UILabel _rarerity;
        [SerializeField] private UILabel _attribute;
        [SerializeField] private UILabel _styleTypeName;
        [SerializeField] private UILabel _styleName;
        [SerializeField] private UILabel _weaponName;

        [SerializeField] private UILabel _leaderSkillName;
        [SerializeField] private UILabel _leaderSkillDescription;
        [SerializeField] private UILabel _activeSkillName;
        [SerializeField] private UILabel _activeSkillLv;
        [SerializeField] private UILabel _activeSkillSp;
        [SerializeField] private UILabel _activeSkillDescription;
        [SerializeField] private UILabel _activeSubSkillName;
        [SerializeField] private UILabel _activeSubSkillLv;
        [SerializeField] private UILabel _activeSubSkillSp;
        [SerializeField] private UILabel _activeSubSkillDescription;
        /// <summary>
        /// Both lock sprites are shown only while the sub skill is locked, and are hidden again at
        /// the start of every skill panel fill.
        /// </summary>
        [SerializeField] private GameObject _lockSprite_1;
        [SerializeField] private GameObject _lockSprite_2;

        /// <summary>
        /// UITexture holding the aura image; _auraDefult is shown instead when the unit has no
        /// aura.
        /// </summary>
        [SerializeField] private GameObject _aura;
        [SerializeField] private GameObject _auraDefult;
        [SerializeField] private UILabel _auraName;
        [SerializeField] private UILabel _auraSizeName;
        /// <summary>
        /// Sprite whose name and width are set from the aura rank for ranks 1 to 4.
        /// </summary>
        [SerializeField] private GameObject _auraRank;
        [SerializeField] private UILabel _auraAttributeName;
        [SerializeField] private UILabel _auraTypeName;
        [SerializeField] private UILabel _auraLv;
        [SerializeField] private UILabel _auraMaxLv;
        [SerializeField] private UILabel _auraEffectRate;
        [SerializeField] private UILabel _auraEffectParam;

        [SerializeField] private UILabel _cvUnitName;
        [SerializeField] private UILabel _cvName;
        /// <summary>
        /// Filled from the unit description in CreateUnitCvPanel.
        /// </summary>
        [SerializeField] private UILabel _comment;
        [SerializeField] private UILabel _descriptionCharacterName;
        [SerializeField] private UILabel _descriptionCharacter;

        /// <summary>
        /// Objects of the calling screens that Init hides and Close shows again; any of them may be
        /// unset in a scene, which is why each use is guarded.
        /// </summary>
        [SerializeField] private GameObject _Header;
        [SerializeField] private GameObject _footer;
        [SerializeField] private GameObject _FriendList;
        /// <summary>
        /// Shown again in Close only when both it and _FriendList are set and the quest friend
        /// select flag is false.
        /// </summary>
        [SerializeField] private GameObject _DeckSelectList;
        [SerializeField] private GameObject _MapBase;
        [SerializeField] private GameObject _ItemButton;
        [SerializeField] private GameObject _DungeonSelect;
        [SerializeField] private GameObject _bannerListPanel;
        [SerializeField] private GameObject _DomesticAffairs;
        [SerializeField] private GameObject _Expedition;
        [SerializeField] private GameObject _DissExpedition;

        /// <summary>
        /// In the user status scene, Close re-shows one of these two according to the name held in
        /// UserStatusViewManager._showRegistGameObject.
        /// </summary>
        [SerializeField] private GameObject _UserStatus;
        [SerializeField] private GameObject _PartyChange;
        /// <summary>
        /// Parent of the background movie object; Update also requires it to be set before
        /// preparing playback.
        /// </summary>
        [SerializeField] private GameObject _shaderParent;
        [SerializeField] private GameObject _userStatusUnitOfWeaponChange;
        [SerializeField] private GameObject _arousalUnitView;
        /// <summary>
        /// Camera turned on only for the domestic affairs caller and turned off again in Close.
        /// </summary>
        [SerializeField] private GameObject _forDomesicAffairsUsmCamera;
        /// <summary>
        /// Its collider and renderer are switched on or off in Close according to the scene.
        /// </summary>
        [SerializeField] private GameObject _waitUsm;

        /// <summary>
        /// Objects handed in by the caller and reactivated at the end of Close; null is allowed and
        /// then nothing is reactivated.
        /// </summary>
        List<GameObject> _objectList;
        /// <summary>
        /// Content entries of the calling screen, used to resolve the unit image, the voice cue
        /// sheet, the aura image and the background movie; when null those loads are skipped but
        /// labels are still filled.
        /// </summary>
        List<Contents> _contentsList;
        /// <summary>
        /// Holds the manager returned by the last voice play; its unit voice source status lets
        /// playVoice refuse to start a new voice while one is still sounding.
        /// </summary>
        private CriSoundEffectManager _criSoundEffectManager;
        /// <summary>
        /// Movie object built once by Update and kept for later openings; Close stops it and hides
        /// its renderer.
        /// </summary>
        private GameObject _criBackUsmObj;
        private CriManaMovieController _criManaPlayer;
        /// <summary>
        /// Movie path relative to the download folder; empty means there is nothing to play. Set by
        /// CreateUnitParamPanel and cleared by Close.
        /// </summary>
        private string _backUsmFilePath = string.Empty;
        /// <summary>
        /// True once the player has been given its file and prepared during this opening, so Update
        /// does that only once; Init and Close reset it.
        /// </summary>
        private bool _isPrepare = false;
        /// <summary>
        /// True means the normal layout, false the enlarged character view. Being static and not
        /// reset by Init, its value carries over between openings.
        /// </summary>
        private static bool _characterShow = true;
        /// <summary>
        /// Current page, counted from 1; _maxDisplayNo is 4, or 3 for the two friend callers.
        /// </summary>
        private int _displayNo = 1;
        private int _maxDisplayNo = 4;
        /// <summary>
        /// World position of the character texture saved before enlarging, so the second OnViewUp
        /// call can put it back.
        /// </summary>
        private Vector3 _positionBackup;

        #endregion

        /// <summary>
        /// Polls every frame: first makes sure a background movie object exists, then, once a movie
        /// path is known, prepares the player once and drives it from ready to playing.
        /// </summary>
        private void Update()
        {
            // Builds the movie object from the prefab only when no tagged object is found in the
            // scene and this component has not made one yet, so repeated frames do not create
            // copies.
            if (GameObject.FindGameObjectWithTag("CharacterDetailBackUsm") == null)
            {
                if (_criBackUsmObj == null)
                {
                    _criBackUsmObj = Instantiate(Resources.Load("Prefab/Movie/CharacterDetailBgCriMovieToShader"))
                                     as GameObject;
                    _criBackUsmObj.name = "Prefab/Movie/CharacterDetailBgCriMovieToShader";
                    _criBackUsmObj.SetActive(true);
                    var movieTransform                         = _criBackUsmObj.transform;
                    _criBackUsmObj.name = "Prefab/Movie/CharacterDetailBgCriMovieToShader";
                    // Parenting under _shaderParent places the movie inside this screen's
                    // hierarchy.
                    movieTransform.parent                      = _shaderParent.transform;
                    Debug.Log("1 onlye process caractor detail");
                }
            }
            // Playback work starts only after CreateUnitParamPanel has found a movie path and the
            // movie object exists.
            if (_backUsmFilePath != string.Empty &&
                _backUsmFilePath != null &&
                _criBackUsmObj != null)
            {
                // The tag lookup is repeated here, so playback proceeds only while a tagged movie
                // object is present in the scene.
                if (GameObject.FindGameObjectWithTag("CharacterDetailBackUsm") != null)
                {
                    // One-time setup per opening: the full path joins the download folder and the
                    // relative path, e.g. folder "D" and path "bg/x.usm" give "D/bg/x.usm"; the
                    // movie loops and Prepare starts loading.
                    if (_shaderParent != null &&
                        !_isPrepare)
                    {
                        _criManaPlayer = _criBackUsmObj.GetComponent<CriManaMovieController>();

                        _criManaPlayer.player.SetFile(null,
                                                      string.Format("{0}/{1}",
                                                                    StreamingAssetsHelper.GetDownLoadPath(),
                                                                    _backUsmFilePath));
                        _criManaPlayer.player.Loop(true);
                        _criManaPlayer.player.Prepare();
                        _criManaPlayer.player.additiveMode = false;
                        _isPrepare                         = true;
                    }
                    // Status is checked every frame: Play is called once the player reports Ready,
                    // and the renderer is turned on only when it reports Playing, so the mesh is
                    // not shown before frames are produced.
                    if (_criManaPlayer.player.status == CriMana.Player.Status.Ready)
                    {
                        _criManaPlayer.Play();
                    }
                    if (_criManaPlayer.player.status == CriMana.Player.Status.Playing)
                    {
                        _criManaPlayer.GetComponent<MeshRenderer>().enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// targetID is a user id for the friend callers and a unit id for the others; objectList
        /// holds objects the caller wants reactivated when Close runs.
        /// </summary>
        public void Init(string targetID, CharacterDetailType callSceneFromID, List<GameObject> objectList = null)
        {
            // Resets paging to page 1: the scroll target goes back to offset 0, the left button is
            // hidden and the right one shown.
            _scrollView.GetComponent<SpringPanel>().target
                = new Vector3(0, 0, 0);
            _scrollView.GetComponent<SpringPanel>().enabled = true;
            _displayNo                                      = 1;
            _maxDisplayNo                                   = 4;
            _isPrepare                                      = false;
            _leftButton.SetActive(false);
            _rightButton.SetActive(true);

            _objectList = objectList;

            // If the screen had been moved to the Ignore Raycast layer, its whole hierarchy is put
            // back on the UI layer.
            if (this.gameObject.layer == LayerMask.NameToLayer("Ignore Raycast"))
            {
                Helper.LayerManager.SetAllLayerChange(this.gameObject.transform,
                                                      LayerMask.NameToLayer("UI"));
            }

            // Footer light is hidden here and shown again in Close.
            Helper.FooterLightRender.Instance.Hide();

            // Hides every calling-screen object that is set; Close shows the same ones again.
            if (_Header)
            {
                _Header.SetActive(false);
            }
            if (_footer)
            {
                _footer.SetActive(false);
            }
            if (_FriendList)
            {
                _FriendList.SetActive(false);
            }
            if (_MapBase)
            {
                _MapBase.SetActive(false);
            }
            if (_ItemButton)
            {
                _ItemButton.SetActive(false);
            }
            if (_DungeonSelect)
            {
                _DungeonSelect.SetActive(false);
            }
            if (_bannerListPanel)
            {
                _bannerListPanel.SetActive(false);
            }
            if (_Expedition)
            {
                _Expedition.SetActive(false);
            }
            if (_DissExpedition)
            {
                _DissExpedition.SetActive(false);
            }
            if (_DomesticAffairs)
            {
                _DomesticAffairs.SetActive(false);
            }

            // Each case sets the contents list before filling the view, since the param and aura
            // panels read it; unit-list callers also set _unitId here because CreateUnitInfo does
            // not. A caller type with no case fills nothing, leaving the previous unit's labels in
            // place.
            switch (callSceneFromID)
            {
                case CharacterDetailType.CALL_FROM_FRIEND_SCENE:
                    // The two friend callers allow only three pages, so OnRightButton stops at
                    // page 3.
                    _maxDisplayNo = 3;
                    _contentsList = UserFriendViewManager.UserFriendLocalData.contents_list;
                    CreateViewFriend(targetID);
                    break;
                case CharacterDetailType.CALL_FROM_MAINQUEST_SCENE_DECK:
                    _contentsList = MainQuestViewManager.UserQuestLocalData.contents_list;
                    CreateViewMainQuestDeck(targetID);
                    break;
                case CharacterDetailType.CALL_FROM_MAINQUEST_SCENE_FRIEND:
                    _contentsList = MainQuestViewManager.UserQuestLocalData.contents_list;
                    _maxDisplayNo = 3;
                    CreateViewMainQuestFriend(targetID);
                    break;
                // This caller reads domestic affairs data, and its view method also turns on the
                // domestic affairs camera.
                case CharacterDetailType.CALL_FROM_DISS_EXTEDITION_SCENE:
                    _contentsList = DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list;
                    _unitId       = targetID;
                    CreateViewDomesticAffirs(targetID);
                    break;
                case CharacterDetailType.CALL_FROM_USER_STATUS_SCENE:
                    _contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;
                    _unitId       = targetID;
                    CreateViewUserStatus(targetID);
                    break;
                case CharacterDetailType.CALL_FROM_STRENGTHENING_SCENE:

                    _contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
                    _unitId       = targetID;
                    CreateViewStrengthening(targetID);
                    break;
            }
        }

        #region FrendView

        /// <summary>
        /// Finds the user whose id matches in the list chosen by the friend window state and shows
        /// that user's first unit, with the item's first weapon and first aura entry; the item must
        /// carry at least one of each. No match, or an unknown window state, fills nothing.
        /// </summary>
        private void CreateViewFriend(string userId)
        {
            //  ユーザの情報のコンバート
            bool breakFlag = false;
            // The follow, follower and user search states each walk their own list in the same
            // user, page, item order.
            if (ButtonManager.FriendFollowControlButton.WindowState == (int)WindowState.Follow)
            {
                foreach (var user in UserFriendViewManager.UserFriendLocalData.follow_list)
                {
                    foreach (var page in user.page_list)
                    {
                        foreach (var item in page.item_list)
                        {
                            if (item.user_id == userId)
                            {
                                foreach (var unit in item.unit_info)
                                {
                                    // The flag is set before the fill, so the page and user loops
                                    // below stop as soon as control returns.
                                    breakFlag = true;
                                    CreateDeckUnitInfo(deckUnitInfo: unit,
                                                       weaponName : item.weapon_info[0].weapon_name,
                                                       auraInfo : item.aura_info[0]);

                                    // Only the first unit of the matching item is shown.
                                    break;
                                }
                                // Leaves the item loop after the first matching item; if that item
                                // has no units the flag stays false and the search goes on through
                                // later pages.
                                break;
                            }
                        }
                        // A plain break only leaves the innermost loop, so the flag carries the
                        // stop out to the page and user loops.
                        if (breakFlag == true)
                        {
                            break;
                        }
                    }
                    if (breakFlag == true)
                    {
                        break;
                    }
                }
            }
            else if (ButtonManager.FriendFollowControlButton.WindowState == (int)WindowState.Follower)
            {
                // Same search as the follow branch, over the follower list.
                foreach (var user in UserFriendViewManager.UserFriendLocalData.follower_list)
                {
                    foreach (var page in user.page_list)
                    {
                        foreach (var item in page.item_list)
                        {
                            if (item.user_id == userId)
                            {
                                foreach (var unit in item.unit_info)
                                {
                                    breakFlag = true;
                                    CreateDeckUnitInfo(deckUnitInfo: unit,
                                                       weaponName : item.weapon_info[0].weapon_name,
                                                       auraInfo : item.aura_info[0]);

                                    break;
                                }
                                break;
                            }
                        }
                        if (breakFlag == true)
                        {
                            break;
                        }
                    }
                    if (breakFlag == true)
                    {
                        break;
                    }
                }
            }
            else if (ButtonManager.FriendFollowControlButton.WindowState == (int)WindowState.UserSearch)
            {
                // Same search again, over the user search results held by the friend button
                // manager.
                foreach (var user in ButtonManager.FriendButtonManager.UserSearchLocalData.search_list)
                {
                    foreach (var page in user.page_list)
                    {
                        foreach (var item in page.item_list)
                        {
                            if (item.user_id == userId)
                            {
                                foreach (var unit in item.unit_info)
                                {
                                    breakFlag = true;
                                    CreateDeckUnitInfo(deckUnitInfo: unit,
                                                       weaponName : item.weapon_info[0].weapon_name,
                                                       auraInfo : item.aura_info[0]);

                                    break;
                                }
                                break;
                            }
                        }
                        if (breakFlag == true)
                        {
                            break;
                        }
                    }
                    if (breakFlag == true)
                    {
                        break;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Shows the first unit of the first quest friend whose user id matches, using that
        /// friend's first weapon and aura entries; no match fills nothing.
        /// </summary>
        private void CreateViewMainQuestFriend(string userId)
        {
            UnitParamEntity  unitParamEntity  = new UnitParamEntity();
            UnitSkillEntity  unitSkillEntity  = new UnitSkillEntity();
            UnitAuraEntity   unitAuraEntity   = new UnitAuraEntity();
            UnitCvEntity     unitCvEntity     = new UnitCvEntity();
            List<FriendList> userDeckInfoList = MainQuestViewManager.UserQuestLocalData.friend_list;
            foreach (var user in userDeckInfoList)
            {
                if (user.user_id == userId)
                {
                    foreach (var u in user.unit_info)
                    {
                        CreateDeckUnitInfo(deckUnitInfo : u,
                                           weaponName : user.weapon_info[0].weapon_name,
                                           auraInfo : user.aura_info[0]);
                        break;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Searches every deck and every deck detail for the unit id and shows the first hit;
        /// weapon and aura come from the deck detail entry that holds the unit, not from the unit
        /// itself.
        /// </summary>
        private void CreateViewMainQuestDeck(string unitId)
        {
            UnitParamEntity  unitParamEntity   = new UnitParamEntity();
            UnitSkillEntity  unitSkillEntity   = new UnitSkillEntity();
            UnitAuraEntity   unitAuraEntity    = new UnitAuraEntity();
            UnitCvEntity     unitCvEntity      = new UnitCvEntity();
            List<DeckList>   userDeckInfoList  = MainQuestViewManager.UserQuestLocalData.deck_list;
            bool             isCompleteConvert = false;

            foreach (var user in userDeckInfoList)
            {
                foreach (var deckUnit in user.deck_detail)
                {
                    foreach (var unit in deckUnit.unit_info)
                    {
                        if (unit.unit_id == unitId)
                        {
                            isCompleteConvert = true;
                            CreateDeckUnitInfo(deckUnitInfo : unit,
                                               weaponName : deckUnit.weapon_info[0].weapon_name,
                                               auraInfo : deckUnit.aura_info[0]);

                            break;
                        }
                    }
                    // The flag lets the first match end both outer loops, not only the innermost
                    // one.
                    if (isCompleteConvert == true) { break; }
                }
                if (isCompleteConvert == true) { break; }
            }
        }

        #region DomesticAffairs

        /// <summary>
        /// Turns on the domestic affairs camera before filling, then shows the first unit in the
        /// domestic affairs unit list with a matching id; no match fills nothing.
        /// </summary>
        private void CreateViewDomesticAffirs(string unitId)
        {
            if (_forDomesicAffairsUsmCamera != null)
            {
                _forDomesicAffairsUsmCamera.SetActive(true);
            }

            UnitParamEntity      unitParamEntity = new UnitParamEntity();
            UnitSkillEntity      unitSkillEntity = new UnitSkillEntity();
            UnitAuraEntity       unitAuraEntity  = new UnitAuraEntity();
            UnitCvEntity         unitCvEntity    = new UnitCvEntity();
            List<UnitInfo>       udul            = DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list;
            foreach (var u in udul)
            {
                if (u.unit_id == unitId)
                {
                    CreateUnitInfo(unitInfo : u);
                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Shows the first user status unit with a matching id; no match fills nothing.
        /// </summary>
        private void CreateViewUserStatus(string unitId)
        {
            List<UnitInfo>   udul            = UserStatusViewManager.UserStatusLocalData.unit_list;
            foreach (var u in udul)
            {
                if (u.unit_id == unitId)
                {
                    CreateUnitInfo(unitInfo : u);
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the first strengthening unit with a matching id; no match fills nothing.
        /// </summary>
        private void CreateViewStrengthening(string unitId)
        {
            List<UnitInfo>   udul            = StrengtheningViewManager._strengtheningLocalUserData.unit_list;
            foreach (var u in udul)
            {
                if (u.unit_id == unitId)
                {
                    CreateUnitInfo(unitInfo : u);
                    break;
                }
            }
        }

        /// <summary>
        /// Maps a rarity string to star text, building a new dictionary on each call: "0" gives
        /// empty text, "1" to "6" give that many stars, and "7" and "8" also give six stars. Keys
        /// outside "0" to "8" are absent, so looking them up throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> GetTextRarity()
        {
            Dictionary<string, string> textRarity = new Dictionary<string, string>();
            textRarity.Add("0", string.Empty);
            textRarity.Add("1", "★");
            textRarity.Add("2", "★★");
            textRarity.Add("3", "★★★");
            textRarity.Add("4", "★★★★");
            textRarity.Add("5", "★★★★★");
            textRarity.Add("6", "★★★★★★");
            textRarity.Add("7", "★★★★★★");
            textRarity.Add("8", "★★★★★★");
            return textRarity;
        }

        /// <summary>
        /// Copies a deck-style unit, plus the weapon name and aura picked by the caller, into the
        /// four entities and then fills the parameter, skill, aura and voice panels in that order.
        /// </summary>
        private void CreateDeckUnitInfo(DeckUnitInfo deckUnitInfo,
                                        string       weaponName,
                                        AuraInfo     auraInfo)
        {
            UnitParamEntity unitParamEntity = new UnitParamEntity();
            UnitSkillEntity unitSkillEntity = new UnitSkillEntity();
            UnitAuraEntity  unitAuraEntity  = new UnitAuraEntity();
            UnitCvEntity    unitCvEntity    = new UnitCvEntity();
            // Recorded here so playVoice and Close act on the unit now shown.
            _unitId                                  = deckUnitInfo.unit_id;
            // パラメータ
            unitParamEntity.unitId          = deckUnitInfo.unit_id;
            unitParamEntity.unitName        = deckUnitInfo.unit_name;
            unitParamEntity.unitLv          = deckUnitInfo.unit_lv;
            unitParamEntity.hpParam         = deckUnitInfo.unit_hp;
            unitParamEntity.spParam         = deckUnitInfo.unit_sp;
            unitParamEntity.atkParam        = deckUnitInfo.unit_atk;
            unitParamEntity.defParam        = deckUnitInfo.unit_def;
            unitParamEntity.agiParam        = deckUnitInfo.unit_agi;
            unitParamEntity.cost            = deckUnitInfo.cost;
            // The rarity string becomes the key for GetTextRarity, so it must be one of "0" to
            // "8".
            unitParamEntity.rarerity        = deckUnitInfo.rarity;
            unitParamEntity.attributeId     = deckUnitInfo.attribute_id;
            unitParamEntity.attributeName   = deckUnitInfo.attribute_name;
            unitParamEntity.styleTypeName   = deckUnitInfo.style_type_name;
            unitParamEntity.weaponName      = weaponName;
            unitParamEntity.imageId         = deckUnitInfo.image_id;
            // スキル
            unitSkillEntity.leaderSkillName           = deckUnitInfo.leader_skill_name;
            unitSkillEntity.leaderSkillDescription    = deckUnitInfo.leader_skill_description;
            unitSkillEntity.activeSkillName           = deckUnitInfo.active_skill_name;
            unitSkillEntity.activeSkillLv             = deckUnitInfo.active_skill_lv;
            unitSkillEntity.activeSkillSp             = deckUnitInfo.active_skill_sp;
            unitSkillEntity.activeSkillDescription    = deckUnitInfo.active_skill_description;
            unitSkillEntity.activeSubSkillName        = deckUnitInfo.active_sub_skill_name;
            unitSkillEntity.activeSubSkillLv          = deckUnitInfo.active_sub_skill_lv;
            unitSkillEntity.activeSubSkillSp          = deckUnitInfo.active_sub_skill_sp;
            unitSkillEntity.activeSubSkillDescription = deckUnitInfo.active_sub_skill_description;
            unitSkillEntity.activeSubSkillOpenFlag    = deckUnitInfo.active_sub_skill_open_flag;
            unitSkillEntity.activeSubSkillOpenLv      = deckUnitInfo.active_sub_skill_open_lv;

            // オーラ
            unitAuraEntity.auraId         = auraInfo.aura_id;
            unitAuraEntity.auraName       = auraInfo.aura_name;
            unitAuraEntity.auraSizeName   = auraInfo.aura_size_name;
            unitAuraEntity.rank           = auraInfo.rank;
            unitAuraEntity.attributeName  = auraInfo.attribute_name;
            unitAuraEntity.auraTypeName   = auraInfo.aura_type_name;
            unitAuraEntity.auraLv         = auraInfo.aura_lv;
            unitAuraEntity.auraMaxLv      = auraInfo.aura_max_lv;
            unitAuraEntity.effectRate     = auraInfo.effect_rate;
            unitAuraEntity.effectParam    = auraInfo.effect_param;
            unitAuraEntity.description    = auraInfo.description;
            unitAuraEntity.imageId        = auraInfo.image_id;
            // CV情報
            unitCvEntity.unitId          = deckUnitInfo.unit_id;
            unitCvEntity.unitName        = deckUnitInfo.unit_name;
            unitCvEntity.voiceActor      = deckUnitInfo.voice_actor;
            unitCvEntity.comment         = deckUnitInfo.comment;
            unitCvEntity.unitDescription = deckUnitInfo.unit_description;
            CreateUnitParamPanel(unitParamEntity : unitParamEntity);
            CreateUnitSkillPanel(unitSkillEntity : unitSkillEntity);
            CreateUnitAuraPanel(unitAuraEntity : unitAuraEntity);
            CreateUnitCvPanel(unitCvEntity : unitCvEntity);
        }


        /// <summary>
        /// Same copy as CreateDeckUnitInfo for a unit-list unit, whose rarity, style name and
        /// weapon name come from the unit itself. It does not set _unitId; Init sets it for these
        /// callers.
        /// </summary>
        private void CreateUnitInfo(UnitInfo unitInfo)
        {
            UnitParamEntity unitParamEntity = new UnitParamEntity();
            UnitSkillEntity unitSkillEntity = new UnitSkillEntity();
            UnitAuraEntity  unitAuraEntity  = new UnitAuraEntity();
            UnitCvEntity    unitCvEntity    = new UnitCvEntity();
            // パラメータ
            unitParamEntity.unitId        = unitInfo.unit_id;
            unitParamEntity.unitName      = unitInfo.unit_name;
            unitParamEntity.unitLv        = unitInfo.unit_lv;
            unitParamEntity.hpParam       = unitInfo.unit_hp;
            unitParamEntity.spParam       = unitInfo.unit_sp;
            unitParamEntity.atkParam      = unitInfo.unit_atk;
            unitParamEntity.defParam      = unitInfo.unit_def;
            unitParamEntity.agiParam      = unitInfo.unit_agi;
            unitParamEntity.cost          = unitInfo.cost;
            unitParamEntity.rarerity      = unitInfo.unit_rarity;
            unitParamEntity.attributeId   = unitInfo.attribute_id;
            unitParamEntity.attributeName = unitInfo.attribute_name;
            unitParamEntity.styleTypeName = unitInfo.unit_style_type_name;
            unitParamEntity.weaponName    = unitInfo.weapon_name;
            unitParamEntity.imageId       = unitInfo.image_id;
            // スキル
            unitSkillEntity.leaderSkillName           = unitInfo.leader_skill_name;
            unitSkillEntity.leaderSkillDescription    = unitInfo.leader_skill_description;
            unitSkillEntity.activeSkillName           = unitInfo.active_skill_name;
            unitSkillEntity.activeSkillLv             = unitInfo.active_skill_lv;
            unitSkillEntity.activeSkillSp             = unitInfo.active_skill_sp;
            unitSkillEntity.activeSkillDescription    = unitInfo.active_skill_description;
            unitSkillEntity.activeSubSkillName        = unitInfo.active_sub_skill_name;
            unitSkillEntity.activeSubSkillLv          = unitInfo.active_sub_skill_lv;
            unitSkillEntity.activeSubSkillSp          = unitInfo.active_sub_skill_sp;
            unitSkillEntity.activeSubSkillDescription = unitInfo.active_sub_skill_description;
            unitSkillEntity.activeSubSkillOpenFlag    = unitInfo.active_sub_skill_open_flag;
            unitSkillEntity.activeSubSkillOpenLv      = unitInfo.active_sub_skill_open_lv;

            // オーラ
            if (0 < unitInfo.aura_info.Count)
            {
                unitAuraEntity.auraId        = unitInfo.aura_info[0].aura_id;
                unitAuraEntity.auraName      = unitInfo.aura_info[0].aura_name;
                unitAuraEntity.auraSizeName  = unitInfo.aura_info[0].aura_size_name;
                unitAuraEntity.rank          = unitInfo.aura_info[0].rank;
                unitAuraEntity.attributeName = unitInfo.aura_info[0].attribute_name;
                unitAuraEntity.auraTypeName  = unitInfo.aura_info[0].aura_type_name;
                unitAuraEntity.auraLv        = unitInfo.aura_info[0].aura_lv;
                unitAuraEntity.auraMaxLv     = unitInfo.aura_info[0].aura_max_lv;
                unitAuraEntity.effectRate    = unitInfo.aura_info[0].effect_rate;
                unitAuraEntity.effectParam   = unitInfo.aura_info[0].effect_param;
                unitAuraEntity.description   = unitInfo.aura_info[0].description;
                unitAuraEntity.imageId       = unitInfo.aura_info[0].image_id;
            }
            else
            {
                unitAuraEntity.auraId = "0";
            }
            // CV情報
            unitCvEntity.unitId          = unitInfo.unit_id;
            unitCvEntity.unitName        = unitInfo.unit_name;
            unitCvEntity.voiceActor      = unitInfo.voice_actor;
            unitCvEntity.comment         = unitInfo.comment;
            unitCvEntity.unitDescription = unitInfo.unit_description;
            CreateUnitParamPanel(unitParamEntity : unitParamEntity);
            CreateUnitSkillPanel(unitSkillEntity : unitSkillEntity);
            CreateUnitAuraPanel(unitAuraEntity : unitAuraEntity);
            CreateUnitCvPanel(unitCvEntity : unitCvEntity);
        }

        /// <summary>
        /// With a contents list, requests the unit image, registers the unit's voice cue sheet and
        /// looks up the background movie; it then fills the stat labels either way.
        /// </summary>
        private void CreateUnitParamPanel(UnitParamEntity unitParamEntity)
        {
            if (_contentsList != null)
            {
                int i = 372;
                // Loads the image for imageId into the character texture object, passing 372 and
                // the contents list along to the loader.
                SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.TexureLoadSet(unitParamEntity.imageId,
                                                                                                i,
                                                                                                _contentsList,
                                                                                                _charactorDetailTexture.gameObject,
                                                                                                string.Empty);
                // Cue sheet registered here is removed in Close by _unitId.
                CriSoundEffectManager.addUnitCueSheet(contents_list : _contentsList,
                                                      unitId : unitParamEntity.unitId,
                                                      isSkillEntry : true);
                // The movie file name is built from the attribute id, e.g. attribute "3" gives
                // "CharacterDetailBg_3.usm", and matched against each entry's org_name.
                string downLoadName =
                        string.Format("CharacterDetailBg_{0}.usm", unitParamEntity.attributeId);
                foreach (var content in _contentsList)
                {
                    if (downLoadName == content.org_name)
                    {
                        // The stored path is percent-unescaped, e.g. "%20" becomes a space, and
                        // Update later joins it to the download folder. With no matching entry the
                        // path stays as Close last left it, empty, so no movie plays.
                        _backUsmFilePath = WWW.UnEscapeURL(content.file_path);
                        break;
                    }
                }
            }
            else
            {
                // Without a contents list no image, voice or movie is loaded, but the labels below
                // are still filled.
                Debug.Log("コンテンツリストが取れてないよ");
            }
            _unitName.text        = unitParamEntity.unitName;
            _unitLv.text          = unitParamEntity.unitLv;
            _hpParam.text         = unitParamEntity.hpParam;
            _spParam.text         = unitParamEntity.spParam;
            _atkParam.text        = unitParamEntity.atkParam;
            _defParam.text        = unitParamEntity.defParam;
            _agiParam.text        = unitParamEntity.agiParam;
            _cost.text            = unitParamEntity.cost;
            _attribute.text       = unitParamEntity.attributeName;
            _styleTypeName.text   = unitParamEntity.styleTypeName;
            var textRarity = GetTextRarity();
            // Star text is looked up by the rarity string; see GetTextRarity for the accepted
            // keys.
            _rarerity.text = textRarity[unitParamEntity.rarerity];
            // Only null shows the fixed no-equipment text; an empty weapon name shows as empty.
            if (unitParamEntity.weaponName == null)
            {
                _weaponName.text = "装備なし";
            }
            else
            {
                _weaponName.text = unitParamEntity.weaponName;
            }
        }

        /// <summary>
        /// Clears the lock sprites and all sub skill labels first so nothing from the previously
        /// shown unit remains. The leader and active skill are always filled; the sub skill is
        /// shown only when its open flag is not "0".
        /// </summary>
        private void CreateUnitSkillPanel(UnitSkillEntity unitSkillEntity)
        {
            _lockSprite_1.SetActive(false);
            _lockSprite_2.SetActive(false);
            _activeSubSkillName.text        = string.Empty;
            _activeSubSkillLv.text          = string.Empty;
            _activeSubSkillSp.text          = string.Empty;
            _activeSubSkillDescription.text = string.Empty;
            _leaderSkillName.text           = unitSkillEntity.leaderSkillName;
            _leaderSkillDescription.text    = unitSkillEntity.leaderSkillDescription;
            _activeSkillName.text           = unitSkillEntity.activeSkillName;
            // Level and SP are prefixed, e.g. level "5" and SP "20" show as "Lv.5" and "SP 20".
            _activeSkillLv.text             = "Lv." + unitSkillEntity.activeSkillLv;
            _activeSkillSp.text             = "SP " + unitSkillEntity.activeSkillSp;
            _activeSkillDescription.text    = unitSkillEntity.activeSkillDescription;
            // Flag "0" means locked: both lock sprites appear and the description shows the unlock
            // level, e.g. open level "30" gives "Lv.30" followed by the fixed suffix. Any other
            // value, null included, shows the sub skill.
            if (unitSkillEntity.activeSubSkillOpenFlag == "0")
            {
                _lockSprite_1.SetActive(true);
                _lockSprite_2.SetActive(true);
                _activeSubSkillDescription.text = "Lv." + unitSkillEntity.activeSubSkillOpenLv + " で解放 ";
            }
            else
            {
                _activeSubSkillName.text        = unitSkillEntity.activeSubSkillName;
                _activeSubSkillLv.text          = "Lv." + unitSkillEntity.activeSubSkillLv;
                _activeSubSkillSp.text          = "SP " + unitSkillEntity.activeSubSkillSp;
                _activeSubSkillDescription.text = unitSkillEntity.activeSubSkillDescription;
            }
        }

        /// <summary>
        /// Resets the default sprite, rank sprite and aura texture, then fills either the aura
        /// details or, for aura id "0", the no-aura layout.
        /// </summary>
        private void CreateUnitAuraPanel(UnitAuraEntity unitAuraEntity)
        {
            _auraDefult.SetActive(false);
            _auraRank.SetActive(false);
            _aura.GetComponent<UITexture>().mainTexture = null;
            if (unitAuraEntity.auraId != "0")
            {
                if (_contentsList != null)
                {
                    // The aura image is resolved through the contents list with 364 passed as a
                    // string; if nothing comes back the texture stays null from the reset above.
                    Texture2D texture =
                            Helper.ContentsHandler.UnitTextueMaterial(unitAuraEntity.imageId,
                                                                      364.ToString(),
                                                                      _contentsList);
                    if (texture != null)
                    {
                        _aura.GetComponent<UITexture>().mainTexture = texture;
                    }
                }
                _auraName.text       = unitAuraEntity.auraName;
                _auraSizeName.text   = unitAuraEntity.auraSizeName;
                // The rank must be an integer string, since Int32.Parse throws on null or
                // non-numeric text.
                int rankInt = Int32.Parse(unitAuraEntity.rank);
                // Ranks 1 to 4 each set a sprite name and width, all 30 high; any other rank
                // leaves the sprite as last set but still shows it below.
                if (rankInt == 1)
                {
                    _auraRank.GetComponent<UISprite>().width      = 44;
                    _auraRank.GetComponent<UISprite>().height     = 30;
                    _auraRank.GetComponent<UISprite>().spriteName = "rank1";
                }
                else if (rankInt == 2)
                {
                    _auraRank.GetComponent<UISprite>().width      = 44;
                    _auraRank.GetComponent<UISprite>().height     = 30;
                    _auraRank.GetComponent<UISprite>().spriteName = "rank2";
                }
                else if (rankInt == 3)
                {
                    _auraRank.GetComponent<UISprite>().width      = 48;
                    _auraRank.GetComponent<UISprite>().height     = 30;
                    _auraRank.GetComponent<UISprite>().spriteName = "rank3";
                }
                else if (rankInt == 4)
                {
                    _auraRank.GetComponent<UISprite>().width      = 63;
                    _auraRank.GetComponent<UISprite>().height     = 30;
                    _auraRank.GetComponent<UISprite>().spriteName = "rank4";
                }
                _auraRank.SetActive(true);
                _auraAttributeName.text  = unitAuraEntity.attributeName;
                _auraTypeName.text       = unitAuraEntity.auraTypeName;
                _auraLv.text             = unitAuraEntity.auraLv;
                // The maximum level is prefixed with a slash, e.g. "10" shows as "/10" beside the
                // current level label.
                _auraMaxLv.text          = "/" + unitAuraEntity.auraMaxLv;
                _auraEffectRate.text     = unitAuraEntity.effectRate;
                _auraEffectParam.text    = unitAuraEntity.effectParam;
            }
            else
            {
                // No-aura layout: the default sprite and placeholder name are shown and the other
                // aura labels cleared; the rank sprite stays hidden from the reset above.
                _auraDefult.SetActive(true);
                _auraName.text           = "装備なし";
                _auraSizeName.text       = string.Empty;
                _auraAttributeName.text  = string.Empty;
                _auraTypeName.text       = string.Empty;
                _auraLv.text             = string.Empty;
                _auraMaxLv.text          = string.Empty;
                _auraEffectRate.text     = string.Empty;
                _auraEffectParam.text    = string.Empty;
            }
        }

        /// <summary>
        /// The comment label receives the unit description rather than the comment field.
        /// </summary>
        private void CreateUnitCvPanel(UnitCvEntity unitCvEntity)
        {
            _cvUnitName.text = unitCvEntity.unitName;
            _cvName.text     = unitCvEntity.voiceActor;
            _comment.text    = unitCvEntity.unitDescription;
        }

        /// <summary>
        /// Undoes Init: stops the background movie, drops the unit's cue sheet, shows the calling
        /// screen's objects again with scene-specific choices, deactivates this screen and then
        /// reactivates the caller's object list.
        /// </summary>
        public void Close()
        {
            // Clearing the flag and the path stops Update from preparing or playing again until
            // the next unit sets a path.
            _isPrepare = false;
            if (_charactorDetailTexture != null)
            {
                _charactorDetailTexture.mainTexture = null;
            }
            _backUsmFilePath                                    = string.Empty;
            // Relies on Update having built the movie object during this opening.
            _criBackUsmObj.GetComponent<MeshRenderer>().enabled = false;
            _criBackUsmObj.GetComponent<CriManaMovieController>().Stop();
            Helper.FooterLightRender.Instance.Show();
            // Removes the cue sheet that CreateUnitParamPanel added for this unit.
            if (_unitId != null)
            {
                CriSoundEffectManager.removeUnitCueSheet(_unitId);
            }
            if (_Header)
            {
                _Header.SetActive(true);
            }
            if (_footer)
            {
                _footer.SetActive(true);
            }
            // When both lists are set, the quest friend select flag picks exactly one of them,
            // since the second test is the negation of the first; with only the friend list set,
            // that list is shown.
            if (_FriendList != null && _DeckSelectList != null)
            {
                if (QuestFriendSelectView.Instance._isQuestFriendSelectView)
                {
                    _FriendList.SetActive(true);
                }
                else if (!QuestFriendSelectView.Instance._isQuestFriendSelectView)
                {
                    _DeckSelectList.SetActive(true);
                }
            }
            else
            {
                if (_FriendList != null)
                {
                    _FriendList.SetActive(true);
                }
            }
            if (_MapBase)
            {
                _MapBase.SetActive(true);
            }
            if (_ItemButton)
            {
                _ItemButton.SetActive(true);
            }
            if (_DungeonSelect)
            {
                _DungeonSelect.SetActive(true);
            }
            if (_bannerListPanel)
            {
                _bannerListPanel.SetActive(true);
            }
            if (_DissExpedition)
            {
                _DissExpedition.SetActive(true);
            }
            if (_Expedition)
            {
                _Expedition.SetActive(true);
            }
            if (_DomesticAffairs)
            {
                _DomesticAffairs.SetActive(true);
            }
            // Turns the camera off again after the domestic affairs caller turned it on.
            if (_forDomesicAffairsUsmCamera != null)
            {
                _forDomesicAffairsUsmCamera.SetActive(false);
            }
            // In the user status scene the static name says which object opened this screen; a
            // match restores that object and clears the name so a later Close does not reuse it,
            // and no match shows the wait movie and the weapon change view.
            if (Application.loadedLevelName == "05_UserStatus" && _UserStatus && _PartyChange)
            {
                if (UserStatusViewManager._showRegistGameObject == _PartyChange.name)
                {
                    _PartyChange.SetActive(true);
                    UserStatusViewManager._showRegistGameObject = string.Empty;
                    if (_waitUsm != null)
                    {
                        _waitUsm.GetComponent<BoxCollider2D>().enabled = false;
                        _waitUsm.GetComponent<MeshRenderer>().enabled  = false;
                    }
                }
                else if (UserStatusViewManager._showRegistGameObject == _UserStatus.name)
                {
                    _UserStatus.SetActive(true);
                    UserStatusViewManager._showRegistGameObject = string.Empty;
                    // Returning to the status view also re-runs its Init with the current user
                    // status data.
                    _UserStatus.GetComponent<UserStatusView>()
                               .Init(UserStatusViewManager.UserStatusLocalData, 1, false, true);
                }
                else
                {
                    if (_waitUsm != null)
                    {
                        _waitUsm.GetComponent<BoxCollider2D>().enabled = true;
                        _waitUsm.GetComponent<MeshRenderer>().enabled  = true;
                    }
                    if (_userStatusUnitOfWeaponChange != null)
                    {
                        _userStatusUnitOfWeaponChange.SetActive(true);
                    }
                }
            }
            // In the strengthening scene the wait movie is re-enabled, and the anchor value 1 or 2
            // picks whether the weapon change view or the arousal view is shown again.
            if (Application.loadedLevelName == "08_Strengthening")
            {
                if (_waitUsm != null)
                {
                    _waitUsm.GetComponent<BoxCollider2D>().enabled = true;
                    _waitUsm.GetComponent<MeshRenderer>().enabled  = true;
                }
                if (_userStatusUnitOfWeaponChange != null && ButtonManager.CharacterDetailToMoreDetail.
                        _intToMoreDetailAnchor == 1)
                {
                    _userStatusUnitOfWeaponChange.SetActive(true);
                }
                else if (_arousalUnitView != null && ButtonManager.CharacterDetailToMoreDetail._intToMoreDetailAnchor == 2)
                {
                    _arousalUnitView.SetActive(true);
                }
            }

            // Deactivated before the caller's objects come back; while inactive, Unity no longer
            // calls Update, so movie polling stops.
            gameObject.SetActive(false);

            // Objects are reactivated in list order.
            if (_objectList != null)
            {
                foreach (var o in _objectList)
                {
                    o.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Moves one page right, up to _maxDisplayNo; page n scrolls to -(n - 1) × 292, e.g. page 3
        /// gives -584. Reaching the last page hides the right button, and arriving on page 2 shows
        /// the left one.
        /// </summary>
        public void OnRightButton()
        {
            if (_displayNo < _maxDisplayNo)
            {
                ++_displayNo;
                CriSoundManager.sePlayCue(CriSoundManager.SE_AIS.SE_SYS_SCROLL);
                // With a three-page maximum the right button is hidden on page 3, so page 4's
                // offset is reached only when the maximum is 4.
                if (_displayNo == _maxDisplayNo)
                {
                    _rightButton.SetActive(false);
                }

                if (_displayNo == 2)
                {
                    _leftButton.SetActive(true);
                    _scrollView.GetComponent<SpringPanel>().target
                        = new Vector3(-292f, 0, 0);
                    _scrollView.GetComponent<SpringPanel>().enabled = true;
                }
                else if (_displayNo == 3)
                {
                    _scrollView.GetComponent<SpringPanel>().target
                        = new Vector3(-584f, 0, 0);
                    _scrollView.GetComponent<SpringPanel>().enabled = true;
                }
                else if (_displayNo == 4)
                {
                    _scrollView.GetComponent<SpringPanel>().target
                        = new Vector3(-876f, 0, 0);
                    _scrollView.GetComponent<SpringPanel>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Moves one page left, down to page 1, with the same offsets as OnRightButton. Leaving the
        /// last page shows the right button again, e.g. going from 3 to 2 when the maximum is 3,
        /// and landing on page 1 hides the left one.
        /// </summary>
        public void OnLeftButton()
        {
            if (1 < _displayNo)
            {
                --_displayNo;
                CriSoundManager.sePlayCue(CriSoundManager.SE_AIS.SE_SYS_SCROLL);
                if (_displayNo == _maxDisplayNo - 1)
                {
                    _rightButton.SetActive(true);
                }

                if (_displayNo == 1)
                {
                    _leftButton.SetActive(false);
                    _scrollView.GetComponent<SpringPanel>().target
                        = new Vector3(0, 0, 0);
                    _scrollView.GetComponent<SpringPanel>().enabled = true;
                }
                else if (_displayNo == 2)
                {
                    _scrollView.GetComponent<SpringPanel>().target
                        = new Vector3(-292f, 0, 0);
                    _scrollView.GetComponent<SpringPanel>().enabled = true;
                }
                else if (_displayNo == 3)
                {
                    _scrollView.GetComponent<SpringPanel>().target
                        = new Vector3(-584f, 0, 0);
                    _scrollView.GetComponent<SpringPanel>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Toggles the enlarged character view: the first call hides the scroll view, back and page
        /// buttons, saves the texture's world position, centres it locally and scales it to 1.2;
        /// the next call restores them.
        /// </summary>
        public void OnViewUp()
        {
            if (_characterShow)
            {
                _characterShow         = false;
                _scrollView.SetActive(false);
                _backButton.SetActive(false);
                if (_leftButton.activeSelf)
                {
                    _leftButton.SetActive(false);
                }
                if (_rightButton.activeSelf)
                {
                    _rightButton.SetActive(false);
                }
                // Saved as a world position and restored below as a world position, so the texture
                // returns to where it was.
                _positionBackup        = _charactorDetailTexture.gameObject.transform.position;
                _charactorDetailTexture.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                _charactorDetailTexture.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            }
            else
            {
                _characterShow = true;
                _scrollView.SetActive(true);
                _backButton.SetActive(true);
                // Page buttons come back by page: left unless on page 1, right unless on the last
                // page.
                if (_displayNo != 1)
                {
                    _leftButton.SetActive(true);
                }
                if (_displayNo != _maxDisplayNo)
                {
                    _rightButton.SetActive(true);
                }
                _charactorDetailTexture.gameObject.transform.position   = _positionBackup;
                _charactorDetailTexture.gameObject.transform.localScale = new Vector3(1f, 1f, 1);
            }
        }

        /// <summary>
        /// Plays a voice for the shown unit unless the previous one is still sounding, meaning its
        /// status is neither Stop nor PlayEnd. Level 60 or more picks one of two cues at random;
        /// lower levels, or no level label, use CALL_LVUP_00.
        /// </summary>
        public void playVoice()
        {
            if (_unitId != null)
            {
                if (_unitLv != null)
                {
                    if (_criSoundEffectManager != null &&
                        _criSoundEffectManager.atomSourceUnitVoice.status != CriAtomSource.Status.Stop &&
                        _criSoundEffectManager.atomSourceUnitVoice.status != CriAtomSource.Status.PlayEnd)
                    {
                        return;
                    }
                    // The level label text must be an integer, since Int32.Parse throws otherwise;
                    // e.g. "75" takes the random branch and "59" does not.
                    if (Int32.Parse(_unitLv.text) >= 60)
                    {
                        // Integer Random.Range excludes its upper bound, so this yields 0 or 1
                        // with equal chance.
                        int random = Random.Range(0, 2);
                        if (random == 0)
                        {
                            _criSoundEffectManager
                                    = CriSoundEffectManager.unitVoicePlayCueReturn(id : _unitId,
                                                                                   type
                                                                                       :
                                                                                       CriSoundEffectManager
                                                                                           .UnitVoiceType
                                                                                           .CALL_LVUP_01);
                        }
                        else
                        {
                            _criSoundEffectManager
                                    = CriSoundEffectManager.unitVoicePlayCueReturn(id : _unitId,
                                                                                   type
                                                                                       :
                                                                                       CriSoundEffectManager
                                                                                           .UnitVoiceType
                                                                                           .CALL_LVUP_00);
                        }
                    }
                    else
                    {
                        _criSoundEffectManager = CriSoundEffectManager
                                                         .unitVoicePlayCueReturn(id : _unitId,
                                                                                 type
                                                                                     :
                                                                                     CriSoundEffectManager.UnitVoiceType
                                                                                        .CALL_LVUP_00);
                    }
                }
                else
                {
                    _criSoundEffectManager = CriSoundEffectManager
                                                     .unitVoicePlayCueReturn(id : _unitId,
                                                                             type
                                                                                 :
                                                                                 CriSoundEffectManager.UnitVoiceType
                                                                                    .CALL_LVUP_00);
                }
            }
        }

        #region Entity

        /// 《ユニットパラメータ用エンティティ》
        private class UnitParamEntity
        {
            /// <summary>
            /// Every parameter is carried as the string received from the unit data, and
            /// CreateUnitParamPanel writes the values to labels unchanged.
            /// </summary>
            public string unitId;
            public string unitName;
            public string unitLv;
            public string hpParam;
            public string spParam;
            public string atkParam;
            public string defParam;
            public string agiParam;
            public string cost;
            /// <summary>
            /// Key into GetTextRarity, so it must be one of "0" to "8".
            /// </summary>
            public string rarerity;
            /// <summary>
            /// Picks the background movie file by name, e.g. "3" selects "CharacterDetailBg_3.usm".
            /// </summary>
            public string attributeId;
            public string attributeName;
            public string styleTypeName;
            /// <summary>
            /// Null here shows the fixed no-equipment text.
            /// </summary>
            public string weaponName;
            /// <summary>
            /// Passed to the content loader to fetch the character image.
            /// </summary>
            public string imageId;
        }

        /// 《ユニットスキル用エンティティ》
        private class UnitSkillEntity
        {
            /// <summary>
            /// Filled by the two Create*Info methods and read only by CreateUnitSkillPanel.
            /// </summary>
            public string leaderSkillName;
            public string leaderSkillDescription;
            public string activeSkillName;
            public string activeSkillLv;
            public string activeSkillSp;
            public string activeSkillDescription;
            public string activeSubSkillName;
            public string activeSubSkillLv;
            public string activeSubSkillSp;
            public string activeSubSkillDescription;
            /// <summary>
            /// "0" marks the sub skill as locked; any other value shows it.
            /// </summary>
            public string activeSubSkillOpenFlag;
            /// <summary>
            /// Shown only while the sub skill is locked, as the level at which it opens.
            /// </summary>
            public string activeSubSkillOpenLv;
        }

        /// 《ユニットオーラ用エンティティ》
        private class UnitAuraEntity
        {
            /// <summary>
            /// "0" means the unit has no aura; CreateUnitInfo sets it when the aura list is empty.
            /// </summary>
            public string auraId;
            public string auraName;
            public string auraSizeName;
            /// <summary>
            /// Must parse as an integer; ranks 1 to 4 have their own sprite settings.
            /// </summary>
            public string rank;
            public string attributeName;
            public string auraTypeName;
            public string auraLv;
            public string auraMaxLv;
            public string effectRate;
            public string effectParam;
            public string description;
            /// <summary>
            /// Passed with 364 to the content lookup for the aura image.
            /// </summary>
            public string imageId;
        }

        /// 《ユニットCV用エンティティ》
        private class UnitCvEntity
        {
            public string unitId;
            public string unitName;
            public string voiceActor;
            public string comment;
            /// <summary>
            /// Shown in the comment label by CreateUnitCvPanel.
            /// </summary>
            public string unitDescription;
        }

        #endregion
    }
}

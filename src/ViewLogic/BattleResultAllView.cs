/*
 * Runs the quest-clear result screen. It requests the dungeon-end result, fills the screen from
 * the reply, animates the counters, and then sends the player to the item window, the
 * friend-follow flow or the quest-clear fade. Init starts the request and the isHttpFin coroutine.
 * On success, SetQuestResultParameters builds experience cards, hidden level-up movies and
 * material panels, then plays the result animation, and the public Start and End methods move the
 * later stages on. AllResultAnimationEnd may leave for the awakening scene, open the aura screen,
 * or go on to OpenResultGetItemOrFriendRegist. Update handles tap fast-forward, the count-up, the
 * follow-window sprite parade and the _waitTime countdown.
 */
namespace ViewLogic
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Helper;

    /// <summary>
    /// Other classes, and this class's own follow-flow methods, reach this object through
    /// SingletonMonoBehaviourFast&lt;BattleResultAllView&gt;.Instance, so those methods read and
    /// write the Instance's fields such as _friendChara and _CharaSpriteList.
    /// </summary>
    public class BattleResultAllView : SingletonMonoBehaviourFast<BattleResultAllView>
    {
        /// <summary>
        /// isHttpFin switches this camera off for the length of the result request and back on when
        /// the coroutine finishes, so NGUI taps through it are not handled during the wait.
        /// </summary>
        [SerializeField] private UICamera _uiCamera;
        [SerializeField] private GameObject _playersList;
        [SerializeField] private GameObject _playersCardBase;
        [SerializeField] private GameObject _useItem;
        [SerializeField] private GameObject _useItemLastDate;
        /// <summary>
        /// Holds the used-item display. AllResultOpenAnimationEnd halts its TweenRotation and
        /// zeroes its rotation, and any tap in Update hides it.
        /// </summary>
        [SerializeField] private GameObject _useItemParent;
        [SerializeField] private GameObject _itemList;
        [SerializeField] private GameObject _followPanel;
        [SerializeField] private GameObject _followButton;
        [SerializeField] private GameObject _CancelButton;
        [SerializeField] private GameObject _friendCharaSprite;
        [SerializeField] private GameObject _backGroundBlack;

        [SerializeField] private UILabel _totalExpLabel;
        /// <summary>
        /// Shown gold and experience are floats that climb toward the int targets _getGold and
        /// _getExp, so fractional per-frame steps add up; the labels show the truncated int.
        /// </summary>
        private float _countExp = 0;
        private int _getExp = 0;
        [SerializeField] private UILabel _totalGoldLabel;
        private float _countGold = 0;
        private int _getGold = 0;
        [SerializeField] private GameObject _materialBase;

        private bool _GetMaterialListAlreadyPrepare = false;

        /// <summary>
        /// Every entry carries BattleResultCharaExp. StartExpBarCount sets _AnimationStart on all
        /// of them at once, and every tap does the same.
        /// </summary>
        public List<GameObject> _characterResultExpList = new List<GameObject>();
        /// <summary>
        /// Follow-window running sprites in creation order: the hero first, then one per deck unit,
        /// then the friend. Update treats the last entry as the friend's sprite, so the friend
        /// sprite has to stay the last one added.
        /// </summary>
        public List<GameObject> _CharaSpriteList = new List<GameObject>();
        [SerializeField] public GameObject _CharaSpriteBase;
        private bool _countStart = false;
        public bool _resultAllEndOK = false;
        public bool _ObjectClose = false;

        /// <summary>
        /// Material panels built in SetQuestResultParameters. The list's Count at the moment a
        /// panel is built decides its grid slot and its slide start time.
        /// </summary>
        private List<GameObject> _materialList = new List<GameObject>();
        /// <summary>
        /// One hidden, prepared level-up movie for each hero entry or matched unit entry, added in
        /// the order that _heroLevelupCount advances.
        /// </summary>
        public List<GameObject> _LevelUpList = new List<GameObject>();

        public int _tapCount = 0;
        /// <summary>
        /// Starts at 3 seconds, or 1 when the reply awards neither gold nor experience. Update
        /// lowers it by deltaTime once _resultAllEndOK is true, and nothing in this class reads it.
        /// </summary>
        public float _waitTime = 3.0f;
        /// <summary>
        /// The friend's 3D battle model, parented under BattleCharacterManager.
        /// SetQuestResultParameters creates it when the friend can be followed, and the
        /// follow-window code creates it only when it is still null.
        /// </summary>
        public GameObject _friendChara = null;

        public GameObject GetFollowPanel()
        {
            return _followPanel;
        }

        public GameObject GetFriendCharaSprite()
        {
            return _friendCharaSprite;
        }

        public GameObject GetBackGroundObject()
        {
            return _backGroundBlack;
        }

        /// <summary>
        /// Resets the end-of-screen flags and the timer, builds the dungeon-end request for either
        /// the event quest or the normal quest, and starts isHttpFin to wait on it.
        /// HttpErrorOkButton calls this again to retry, so the reset has to stay ahead of the
        /// request. The request object is not kept. isHttpFin polls static state on the same class,
        /// and both places pick the class by QuestFriendFixView._eventQuestFlag, so they must stay
        /// matched.
        /// </summary>
        public void Init()
        {
            _waitTime = 3.0f;
            _countStart = false;
            _resultAllEndOK = false;
            _ObjectClose = false;

            if (QuestFriendFixView._eventQuestFlag == true)
            {
                new Api.EventQuestDungeonEndApplication();
                StartCoroutine(isHttpFin());
            }
            else
            {
                new Api.QuestDungeonEndApplication();
                StartCoroutine(isHttpFin());
            }
        }

        /// <summary>
        /// Arms the gold and experience count-up in Update. Until this is called, the labels stay
        /// at the "0" written by SetQuestResultParameters.
        /// </summary>
        public void StartCountGoldAndExp()
        {
            _countStart = true;
        }

        /// <summary>
        /// Starts every result card's experience bar. Update also calls this on every tap, so it
        /// runs again while the bars are already going.
        /// </summary>
        public void StartExpBarCount()
        {
            foreach (GameObject go in _characterResultExpList)
            {
                go.GetComponent<BattleResultCharaExp>()._AnimationStart = true;
            }
        }

        /// <summary>
        /// Starts the slide-in of each material panel. Their _startTime values were set 0.1 apart
        /// by list index.
        /// </summary>
        public void GetMaterialList()
        {
            foreach (GameObject go in _materialList)
            {
                go.GetComponent<SlideObject>()._StartAnimation = true;
            }
        }

        /// <summary>
        /// Switches from the follow prompt to the success window. The follow and cancel buttons are
        /// hidden, and voice cue 12 plays for the friend unit when friend data exists. Update then
        /// watches the success window for the tap that closes it.
        /// </summary>
        public void ShowSuccessFollowPanel()
        {
            SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowSuccessWindow().SetActive(true);
            _followButton.SetActive(false);
            _CancelButton.SetActive(false);

            if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null)
            {
                CriSoundEffectManager.unitVoicePlayCue(Api.QuestDungeonApplication._localData.friend_info[0].unit_info[0].unit_id, 12);
            }
        }

        /// <summary>
        /// Called at the end of the opening animation. When an item was used, the spinning
        /// used-item display is stopped and its rotation reset to zero. Setting _resultAllEndOK
        /// then starts the _waitTime countdown in Update.
        /// </summary>
        public void AllResultOpenAnimationEnd()
        {
            if (QuestDungeonViewManager.QuestDungeonLocalData.use_item != null)
            {
                _useItemParent.GetComponent<TweenRotation>().enabled = false;
                _useItemParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }

            _resultAllEndOK = true;
        }

        /// <summary>
        /// Decides what follows the result animation. On a first pass it looks for any party member
        /// flagged to awaken and leaves for the awakening scene. Otherwise it opens the aura screen
        /// when aura data exists, or goes on to the item and friend step. BattleView._fromArousal
        /// makes the awake check alternate: when the flag is already true, the check is skipped and
        /// the flag cleared, so a second pass goes on instead of redirecting again.
        /// </summary>
        public void AllResultAnimationEnd()
        {
            if (BattleView._fromArousal == false)
            {
                // Index 0 of exp_info is skipped, and entry i is paired with deck_detail[i - 1]
                // for the log. Example: with three entries, indices 1 and 2 are checked and
                // deck_detail[0] and [1] are logged. The first flagged entry sets the flag and
                // returns at once.
                for (int i = 1; i < Api.QuestDungeonEndApplication._localData.quest_result_data[0].exp_info.Count; i = i + 1)
                {
                    if (Api.QuestDungeonEndApplication._localData.quest_result_data[0].exp_info[i].awake_flag == "1")
                    {
                        Debug.Log("lv. " + Api.QuestDungeonApplication._localData.deck_info[0].deck_detail[i - 1].unit_info[0].unit_lv);
                        Debug.Log("loop " + Api.QuestDungeonEndApplication._localData.quest_result_data[0].exp_info[i].loop_count);
                        BattleView._fromArousal = true;
                        SceneManager.NextSceneRedirect("08_StrengtheningArousalProduction");
                        return;
                    }
                }
            }
            else
            {
                BattleView._fromArousal = false;
            }

            // When aura data exists, the aura manager prefab is built under this view and
            // initialised, and the item and friend step is not started from here.
            if (Api.QuestDungeonEndApplication._localData.user_aura_info != null)
            {
                // SetParent with worldPositionStays false keeps the prefab's local transform
                // relative to this view.
                GameObject _AuraManager = Instantiate(Resources.Load("Prefab/UseBasePrefab/AuraAllControlManager")) as GameObject;
                _AuraManager.transform.SetParent(gameObject.transform, false);
                _AuraManager.GetComponent<BattleResultAllGetAuraItemListManager>().Init();
            }
            else
            {
                OpenResultGetItemOrFriendRegist();
            }
        }

        /// <summary>
        /// Shared step that follows the result and aura screens. When the item list manager's Init
        /// returns true, this method stops. ItemGetOKButton repeats the code below after closing
        /// the item window, so the two copies must be kept in step.
        /// </summary>
        public void OpenResultGetItemOrFriendRegist()
        {
            if (SingletonMonoBehaviourFast<BattleResultAllGetItemListManager>.Instance.GetComponent<BattleResultAllGetItemListManager>().Init() == true)
            {
                return;
            }

            // Three outcomes. A friend with friend_status "0" opens the follow window and its
            // running-sprite parade. A friend with any other status, or no friend data at all,
            // sets QUEST_CLEAR and plays the forward black-out.
            if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null)
            {
                if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].friend_status == "0")
                {
                    // Sets up the follow window: the result view is shown again, the follow panel
                    // and the friend portrait are initialised, the window is shown and the black
                    // background is hidden.
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleResultAllView().gameObject.SetActive(true);
                    SingletonMonoBehaviourFast<BattleResultAllView>.Instance.GetFollowPanel().GetComponent<ButtonManager.BattleFriendFollowPanel>().Init();
                    SingletonMonoBehaviourFast<BattleResultAllView>.Instance.GetFriendCharaSprite().GetComponent<BattleUnitDetailTexture>().Init(Api.QuestDungeonApplication._localData.friend_info[0].unit_info[0], Api.QuestDungeonApplication._localData.contents_list, string.Empty);
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().SetActive(true);
                    SingletonMonoBehaviourFast<BattleResultAllView>.Instance.GetBackGroundObject().SetActive(false);

                    // The friend model is normally made by SetQuestResultParameters. It is built
                    // here only if still null, with the same position, friend flag and raised
                    // first motion, so Update has a model to drive.
                    if (SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara == null)
                    {
                        SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara = new GameObject();
                        SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.transform;
                        SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.transform.localPosition = new Vector3(-7.67f, -1.5f, 1f);
                        BattleCharacterBase _friendCharaPlayer = SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.AddComponent<BattleCharacterPlayer>();
                        _friendCharaPlayer._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0];
                        _friendCharaPlayer._battleHeaderIcon = null;
                        _friendCharaPlayer._battleCharacterManager = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance;
                        _friendCharaPlayer.Init();
                        _friendCharaPlayer._battleParameter._isFriend = true;
                        SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.GetComponent<BattleCharacterBase>()._characterStateMotionList[0].transform.localPosition = new Vector3(0f, 50f, 0f);
                    }

                    // Unity draws cameras with a higher depth over those with a lower depth, so
                    // this value sets where the character camera falls in that order.
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().depth = 2f;

                    // ここから主人公のロード
                    GameObject _hero = new GameObject("hero");
                    _hero.transform.parent = this.gameObject.transform;
                    _hero.transform.localPosition = Vector3.zero;

                    // A throwaway hero character is built from deck_detail[0] only to read its
                    // hero ID for the sprite path. Its motion objects are marked for destruction,
                    // and the object itself is destroyed right after.
                    BattleCharacterBase _player = _hero.AddComponent<BattleCharacterPlayer>();
                    _player._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[0].unit_info[0];
                    _player.Init();
                    string _heroId = _player.GetHeroID();

                    // Each non-null motion object is handed to its own CriManaPlayManager for
                    // destruction before _hero is destroyed.
                    foreach (GameObject go in _hero.GetComponent<BattleCharacterBase>()._characterStateMotionList)
                    {
                        if (go != null)
                        {
                            go.GetComponent<CriManaPlayManager>().SetDestroyGameObject(go);
                        }
                    }

                    Destroy(_hero);

                    // ここから味方のロード
                    string _path;
                    // Sprites start off to the right at 300 + _readPointX plus a random 1 to 149,
                    // spaced 200 apart. Example with a three-unit deck: hero 500, units 700, 900
                    // and 1100, friend 1300, each plus its random offset.
                    int _readPointX = 200;

                    for (int i = 0; i < Api.QuestDungeonEndApplication._localData.deck_info[0].deck_detail.Count; i++)
                    {
                        // The hero sprite is added once, just before the first deck unit, and uses
                        // _heroId rather than a deck unit ID.
                        if (i == 0)
                        {
                            GameObject _chara = Instantiate<GameObject>(_CharaSpriteBase);
                            _chara.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().transform;
                            _chara.transform.localScale = new Vector3(1f, 1f, 1f);
                            _chara.transform.localPosition = new Vector3((300 + _readPointX) + UnityEngine.Random.Range(1, 150), 80f, 0f);
                            _path = ContentsHandler.CriLocalFilePath(_heroId, 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString());
                            // Each sprite texture starts as a 4x4 texture. LoadImage replaces its
                            // size and pixels with the loaded file, and Apply(true, true) uploads
                            // it and makes it no longer readable from script.
                            Texture2D _tex = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
                            var _data = ContentsHandler.GetBinaryLocalLoad(_path);
                            _tex.LoadImage(_data);
                            _tex.Apply(true, true);
                            _chara.GetComponent<UITexture>().mainTexture = _tex;
                            _CharaSpriteList.Add(_chara);
                            _readPointX += 200;
                        }

                        // This local _friendChara is a deck unit's sprite. Inside the loop it
                        // hides the field of the same name.
                        GameObject _friendChara = Instantiate<GameObject>(_CharaSpriteBase);
                        _friendChara.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().transform;
                        _friendChara.transform.localScale = new Vector3(1f, 1f, 1f);
                        _friendChara.transform.localPosition = new Vector3((300 + _readPointX) + UnityEngine.Random.Range(1, 150), 80f, 0f);
                        _path = ContentsHandler.CriLocalFilePath(Api.QuestDungeonEndApplication._localData.deck_info[0].deck_detail[i].unit_info[0].unit_id, 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString());
                        Texture2D _friendtex = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
                        var _frienddata = ContentsHandler.GetBinaryLocalLoad(_path);
                        _friendtex.LoadImage(_frienddata);
                        _friendtex.Apply(true, true);
                        _friendChara.GetComponent<UITexture>().mainTexture = _friendtex;
                        _CharaSpriteList.Add(_friendChara);
                        _readPointX += 200;
                    }

                    // The friend's sprite is added after the loop so it is the last list entry,
                    // the one Update watches.
                    GameObject _chara2 = Instantiate<GameObject>(_CharaSpriteBase);
                    _chara2.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().transform;
                    _chara2.transform.localScale = new Vector3(1f, 1f, 1f);
                    _chara2.transform.localPosition = new Vector3((300 + _readPointX) + UnityEngine.Random.Range(1, 150), 80f, 0f);
                    _path = ContentsHandler.CriLocalFilePath(Api.QuestDungeonEndApplication._localData.friend_info[0].unit_info[0].unit_id, 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString());
                    Texture2D _friendtex2 = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
                    var _frienddata2 = ContentsHandler.GetBinaryLocalLoad(_path);
                    _friendtex2.LoadImage(_frienddata2);
                    _friendtex2.Apply(true, true);
                    _chara2.GetComponent<UITexture>().mainTexture = _friendtex2;
                    _CharaSpriteList.Add(_chara2);

                    // The battle header is hidden while the follow window is up.
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().SetActive(true);
                    SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.gameObject.SetActive(false);
                }
                else
                {
                    // No followable friend: the battle is marked finished as QUEST_CLEAR and the
                    // forward black-out starts.
                    SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.QUEST_CLEAR;
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
                }
            }
            else
            {
                SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.QUEST_CLEAR;
                SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
                SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
            }
        }

        /// <summary>
        /// Per-frame work: tap fast-forward, the gold and experience count-up, the follow-window
        /// parade, closing the success window, and the _waitTime countdown. The parade and
        /// success-window steps run only while friend data exists.
        /// </summary>
        private void Update()
        {
            // Any tap sets the result Animator to 50 times speed, starts all experience bars and
            // hides the used-item display. This repeats on every tap.
            if (Input.GetMouseButtonDown(0) == true)
            {
                GetComponent<Animator>().speed = 50f;

                StartExpBarCount();

                _useItemParent.SetActive(false);
            }

            // Gold and experience each climb at a third of their total per second, so both finish
            // in about 3 seconds and are clamped to the exact total. Example: 900 gold adds 300
            // per second, about 5 per frame at 60 fps, and the label shows the truncated int.
            if (_countStart == true)
            {
                if (_getGold > _countGold)
                {
                    _countGold = _countGold + (Time.deltaTime * (_getGold / 3f));
                    if (_countGold >= _getGold)
                    {
                        _countGold = _getGold;
                    }
                    _totalGoldLabel.text = ((int)_countGold).ToString();
                }
                if (_getExp > _countExp)
                {
                    _countExp = _countExp + (Time.deltaTime * (_getExp / 3f));
                    if (_countExp >= _getExp)
                    {
                        _countExp = _getExp;
                    }
                    _totalExpLabel.text = ((int)_countExp).ToString();
                }
            }

            if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null)
            {
                if (SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().activeSelf == true)
                {
                    // Once the friend's sprite, the last entry, passes below x 100 and the success
                    // window is not up, that sprite is moved to x 100, y 1000. The movement loop
                    // below still shifts it left in the same frame, so on each later frame it
                    // drops under 100 again and is snapped back. This holds it near x 100, off the
                    // y-80 row, while the friend model's movie plays.
                    if (_CharaSpriteList[_CharaSpriteList.Count - 1].transform.localPosition.x < 100)
                    {
                        if (SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowSuccessWindow().activeSelf == false)
                        {
                            Vector3 _setPos = _CharaSpriteList[_CharaSpriteList.Count - 1].transform.localPosition;
                            _setPos.x = 100f;
                            _setPos.y = 1000;
                            _CharaSpriteList[_CharaSpriteList.Count - 1].transform.localPosition = _setPos;
                        }

                        // The friend model's first movie is started once it reports Ready, the
                        // second movie is stopped and its mesh hidden. The first mesh is turned on
                        // only after its movie reports Playing.
                        if (_friendChara.GetComponent<BattleCharacterBase>()._criManaMovieMaterialCharaStateList[0].StatusEqual(CriManaPlayManager.Status.Ready) == true)
                        {
                            _friendChara.GetComponent<BattleCharacterBase>()._criManaMovieMaterialCharaStateList[0].Play();
                            _friendChara.GetComponent<BattleCharacterBase>()._criManaMovieMaterialCharaStateList[1].Stop();
                            _friendChara.GetComponent<BattleCharacterBase>()._characterStateMotionList[1].GetComponent<MeshRenderer>().enabled = false;
                        }

                        if (_friendChara.GetComponent<BattleCharacterBase>()._criManaMovieMaterialCharaStateList[0].StatusEqual(CriManaPlayManager.Status.Playing) == true)
                        {
                            _friendChara.GetComponent<BattleCharacterBase>()._characterStateMotionList[0].GetComponent<MeshRenderer>().enabled = true;
                        }

                        // The first motion object was raised to y 50 when it was created. It is
                        // brought back to the origin, and the model is put in state 0, on every
                        // frame the friend sprite is held.
                        _friendChara.GetComponent<BattleCharacterBase>()._characterStateMotionList[0].transform.localPosition = new Vector3(0f, 0f, 0f);
                        _friendChara.GetComponent<BattleCharacterBase>().ChangeState(0);
                    }

                    // While the success window is hidden, every sprite runs left at 700 units per
                    // second and is deactivated once past x -550. Deactivated sprites stay in the
                    // list and keep being checked.
                    if (SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowSuccessWindow().activeSelf == false)
                    {
                        for (int i = 0; i < _CharaSpriteList.Count; i++)
                        {
                            if (_CharaSpriteList[i].transform.localPosition.x < -550f)
                            {
                                _CharaSpriteList[i].SetActive(false);
                            }
                            else
                            {
                                Vector3 _setPos = _CharaSpriteList[i].transform.localPosition;
                                _setPos.x = _setPos.x - (Time.deltaTime * 700f);
                                _CharaSpriteList[i].transform.localPosition = _setPos;
                            }
                        }
                    }

                    // While the forward black-out is showing, the friend model's hp is set to 0
                    // each frame.
                    if (SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().activeSelf == true)
                    {
                        _friendChara.GetComponent<BattleCharacterBase>()._battleParameter._hp = 0;
                    }
                }

                // In the success window, a tap closes it and ends the battle as QUEST_CLEAR with
                // the black-out. Each frame the friend model is moved to (0, 30, 0), and every
                // sprite is put back on the y-80 row running left at 400 per second. This brings
                // the sprite held at y 1000 back into the parade.
                if (SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowSuccessWindow().activeSelf == true)
                {
                    if (Input.GetMouseButtonDown(0) == true)
                    {
                        SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowSuccessWindow().SetActive(false);
                        SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.QUEST_CLEAR;
                        SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
                        SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
                    }
                    _friendChara.transform.localPosition = new Vector3(0f, 30f, 0f);

                    for (int i = 0; i < _CharaSpriteList.Count; i++)
                    {
                        if (_CharaSpriteList[i].transform.localPosition.x < -550f)
                        {
                            _CharaSpriteList[i].SetActive(false);
                        }
                        else
                        {
                            _CharaSpriteList[i].SetActive(true);
                        }

                        Vector3 _setPos = _CharaSpriteList[i].transform.localPosition;
                        _setPos.x = _setPos.x - (Time.deltaTime * 400f);
                        _setPos.y = 80f;
                        _CharaSpriteList[i].transform.localPosition = _setPos;
                    }
                }
            }

            if (_resultAllEndOK == true)
            {
                _waitTime = _waitTime - Time.deltaTime;
            }
        }

        /// <summary>
        /// Fills the result screen from the dungeon-end reply, then plays
        /// BattleResultAllViewAnimation. For each result entry it stores the gold and experience
        /// totals. It builds a card and a hidden level-up movie for the hero and for each exp entry
        /// whose unit_id matches a player object, and it shows the hero base card only if a hero
        /// entry was seen. It then rebuilds the material panels, turns on drag scrolling for long
        /// lists, and creates the friend model when the friend can be followed.
        /// </summary>
        public void SetQuestResultParameters()
        {
            // A followable friend is one whose friend_status is "0". The follow panel is prepared
            // before any result card is built.
            if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null)
            {
                if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].friend_status == "0")
                {
                    _followPanel.GetComponent<ButtonManager.BattleFriendFollowPanel>().Init();
                }
            }

            GameObject _playersCard;
            GameObject _playersCardData;
            // Passed as a string to UnitTextueMaterial together with each unit's deck image name.
            int _readPointX = 372;
            int _plusNum = 0;
            bool _onAlreadyHero = false;
            int _heroLevelupCount = 0;

            // Card slots: base cards sit at y 10 and result objects at y -20, stepping 63 in x per
            // level-up index.
            var _plusPointY = new Vector3(-96f, 10f, 0f);
            var _plusPointYChild = new Vector3(-96f, -20f, 0f);

            // Each pass overwrites _getExp and _getGold, so when there are several result entries
            // the last one sets the totals. The labels are reset to "0" for the count-up.
            foreach (Api.QuestDungeonEndEntity.QuestResultData m in Api.QuestDungeonEndApplication._localData.quest_result_data)
            {
                _totalExpLabel.text = "0";
                _getExp = int.Parse(m.exp);
                _totalGoldLabel.text = "0";
                _getGold = int.Parse(m.gold);
                // The reply's experience is split evenly over the battle's player objects by
                // integer division, and the same share is handed to every card. Example: exp "300"
                // with 4 player objects gives 75, and 301 still gives 75.
                _plusNum = int.Parse(m.exp) / SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count;

                foreach (Api.QuestDungeonEndEntity.ExpInfo n in m.exp_info)
                {
                    // unit_id "0" marks the hero entry. chara_id "1" picks HeroDeck and "2" picks
                    // HeroineDeck for the base card. Any other chara_id builds no card but still
                    // gets a level-up movie and advances the index.
                    if (n.unit_id == "0")
                    {
                        if (n.chara_id == "1")
                        {
                            // 男
                            Debug.Log("男 - 主人公設定");
                            _playersCardBase.GetComponent<UITexture>().mainTexture = Resources.Load("Texture/HeroDeck") as Texture;

                            _playersCard = Instantiate(Resources.Load("Prefab/UseBasePrefab/ResultCharaObject")) as GameObject;
                            _playersCard.transform.parent = _playersList.transform;
                            _playersCard.transform.localScale = new Vector3(1f, 1f, 1f);
                            _playersCard.transform.localPosition = _plusPointYChild;
                            // The hero card goes wherever _plusPointYChild points at this moment:
                            // (-96, -20) when the hero entry comes first, otherwise the slot of
                            // the last unit card. It gets _index 0 either way.
                            _playersCard.GetComponent<BattleResultCharaExp>().Init(Api.QuestDungeonEndApplication._localData.user_info[0].user_name, 1f, n, _plusNum);// 経験値のみ増やす非表示のスライダー＆レベル数の値
                            _playersCard.GetComponent<BattleResultCharaExp>()._index = 0;
                            _characterResultExpList.Add(_playersCard);
                        }
                        else if (n.chara_id == "2")
                        {
                            // 女
                            Debug.Log("女 - 主人公設定");

                            _playersCardBase.GetComponent<UITexture>().mainTexture = Resources.Load("Texture/HeroineDeck") as Texture;

                            _playersCard = Instantiate(Resources.Load("Prefab/UseBasePrefab/ResultCharaObject")) as GameObject;
                            _playersCard.transform.parent = _playersList.transform;
                            _playersCard.transform.localScale = new Vector3(1f, 1f, 1f);
                            _playersCard.transform.localPosition = _plusPointYChild;
                            _playersCard.GetComponent<BattleResultCharaExp>().Init(Api.QuestDungeonEndApplication._localData.user_info[0].user_name, 1f, n, _plusNum);// 経験値のみ増やす非表示のスライダー＆レベル数の値
                            _playersCard.GetComponent<BattleResultCharaExp>()._index = 0;
                            _characterResultExpList.Add(_playersCard);
                        }

                        // Every hero entry or matched unit gets a level-up movie under
                        // BattleCharacterManager. It is additive and non-looping, uses
                        // _manaPlayerFilePath[20], is prepared now, and keeps its mesh hidden.
                        GameObject _criMana_Friend = Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
                        _criMana_Friend.GetComponent<CriManaPlayManager>().Init();
                        _criMana_Friend.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.gameObject.transform;
                        // x steps by 0.252 per index. Example: index 0 sits at -8.23, and index 2
                        // sits at -7.726.
                        _criMana_Friend.transform.localPosition = new Vector3(-8.23f + (0.25f * _heroLevelupCount) + 0.002f * _heroLevelupCount, -1.6f, -6f);
                        _criMana_Friend.transform.localScale = new Vector3(0.3f, 0.55f, 1f);
                        _criMana_Friend.name = gameObject.name;
                        _criMana_Friend.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
                        _criMana_Friend.GetComponent<CriManaPlayManager>().SetLoop(false);
                        _criMana_Friend.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[20]);
                        _criMana_Friend.GetComponent<CriManaPlayManager>().Prepare();
                        _criMana_Friend.GetComponent<MeshRenderer>().enabled = false;
                        _LevelUpList.Add(_criMana_Friend);
                        _heroLevelupCount++;
                        _onAlreadyHero = true;
                    }
                    else if (n.unit_id != "0")
                    {
                        // The unit is looked up by unit_id among the battle's player objects, and
                        // only the first match is used. An exp entry with no match gets no card,
                        // no movie and no step of the index.
                        for (int j = 0; j < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; j++)
                        {
                            if (n.unit_id == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._unitInfo.unit_id)
                            {
                                Debug.Log(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._unitInfo.unit_name + " - ユニット設定");
                                _playersCardData = Instantiate<GameObject>(_playersCardBase);
                                _playersCardData.transform.parent = _playersList.transform;
                                _playersCardData.transform.localScale = new Vector3(1f, 1f, 1f);
                                // Example: at index 1 the base card goes to (-33, 10) and its
                                // result object to (-33, -20).
                                _plusPointY = new Vector3(-96 + (63 * _heroLevelupCount), 10f, 0f);
                                _playersCardData.transform.localPosition = _plusPointY;
                                // When no deck texture comes back, the cloned card keeps the
                                // texture that _playersCardBase had when it was cloned.
                                Texture2D _texture = ContentsHandler.UnitTextueMaterial(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._unitInfo.unit_id, _readPointX.ToString(), Api.QuestDungeonApplication._localData.contents_list, 80, 138, 0, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._unitInfo.image_id + "_deck.png");
                                if (_texture != null)
                                {
                                    _playersCardData.GetComponent<UITexture>().mainTexture = _texture;
                                }

                                _playersCard = Instantiate(Resources.Load("Prefab/UseBasePrefab/ResultCharaObject")) as GameObject;
                                _playersCard.transform.parent = _playersList.transform;
                                _playersCard.transform.localScale = new Vector3(1f, 1f, 1f);
                                _plusPointYChild = new Vector3(-96 + (63 * _heroLevelupCount), -20f, 0f);
                                _playersCard.transform.localPosition = _plusPointYChild;
                                _playersCard.GetComponent<BattleResultCharaExp>().Init(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._unitInfo.unit_name, 1f, n, _plusNum);// 経験値のみ増やす非表示のスライダー＆レベル数の値
                                // A unit card takes the level-up index before it advances, which
                                // is also its movie's position in _LevelUpList.
                                _playersCard.GetComponent<BattleResultCharaExp>()._index = _heroLevelupCount;

                                GameObject _criMana_Friend = Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
                                _criMana_Friend.GetComponent<CriManaPlayManager>().Init();
                                _criMana_Friend.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.gameObject.transform;
                                _criMana_Friend.transform.localPosition = new Vector3(-8.23f + (0.25f * _heroLevelupCount) + 0.002f * _heroLevelupCount, -1.6f, -6f);
                                _criMana_Friend.transform.localScale = new Vector3(0.3f, 0.55f, 1f);
                                _criMana_Friend.name = gameObject.name;
                                _criMana_Friend.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
                                _criMana_Friend.GetComponent<CriManaPlayManager>().SetLoop(false);
                                _criMana_Friend.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[20]);
                                _criMana_Friend.GetComponent<CriManaPlayManager>().Prepare();
                                _criMana_Friend.GetComponent<MeshRenderer>().enabled = false;
                                _LevelUpList.Add(_criMana_Friend);
                                _heroLevelupCount++;
                                _characterResultExpList.Add(_playersCard);

                                break;
                            }
                        }
                    }
                }

                // The base card doubles as the hero card and is shown only when a hero entry was
                // seen. The flag is not cleared between result entries.
                _playersCardBase.SetActive(_onAlreadyHero);
            }

            // A reply with neither gold nor experience shortens _waitTime to 1 second.
            if (_getExp == 0 && _getGold == 0)
            {
                _waitTime = 1.0f;
            }

            // Panels from an earlier fill are destroyed before the new ones are built.
            for (int i = 0, count = _materialList.Count; i < count; i++)
            {
                Destroy(_materialList[i]);
            }

            // Only quest_result_data[0] supplies materials.
            for (int i = 0, count = Api.QuestDungeonEndApplication._localData.quest_result_data[0].material_list.Count; i < count; i++)
            {
                Debug.Log("GetItemMaterialCount = " + Api.QuestDungeonEndApplication._localData.quest_result_data[0].material_list[i].material_count);
                int _basenum = 0;
                int _getnum = 0;

                int tmp = int.Parse(Api.QuestDungeonEndApplication._localData.quest_result_data[0].material_list[i].material_count);
                _basenum = tmp / 10;
                _getnum = tmp % 10;
                GameObject _basePanel = Instantiate<GameObject>(_materialBase);
                _basePanel.transform.parent = _itemList.transform;
                _basePanel.transform.localScale = new Vector3(1f, 1f, 1f);
                // Panels start at x 400 and slide into a grid of 7 columns, 35 apart. Example:
                // with 8 panels already in the list, the next goes to row 1, column 1, so moved x
                // is -75, y is -9 and start time is 0.8.
                _basePanel.GetComponent<SlideObject>()._basePositionX = 400;
                _basePanel.GetComponent<SlideObject>()._basePositionY = 26 - ((_materialList.Count / 7) * 35);
                _basePanel.GetComponent<SlideObject>()._movedPositionX = -110 + (_materialList.Count % 7 * 35);
                _basePanel.GetComponent<SlideObject>()._movedPositionY = 26 - ((_materialList.Count / 7) * 35);
                _basePanel.GetComponent<SlideObject>()._startTime = 0.1f * _materialList.Count;
                _basePanel.GetComponent<SlideObject>().Init();
                // The panel is initialised with the result group ID. The icon inside shows the
                // material and "x" followed by the parsed count, so a count of "05" shows as x5.
                _basePanel.GetComponent<BattleResultMaterial>().Init(Api.QuestDungeonEndApplication._localData.quest_result_data[0].material_list[i].result_group_id, string.Empty);
                GameObject _material = Instantiate(Resources.Load("Prefab/UseBasePrefab/MaterialIcon")) as GameObject;
                _material.transform.parent = _basePanel.transform;
                _material.transform.localScale = new Vector3(1f, 1f, 1f);
                _material.transform.localPosition = new Vector3(0f, 0f, 0f);
                _material.GetComponent<MaterialIcon>().Init(Api.QuestDungeonEndApplication._localData.quest_result_data[0].material_list[i].material_id, "x" + int.Parse(Api.QuestDungeonEndApplication._localData.quest_result_data[0].material_list[i].material_count).ToString(), Api.QuestDungeonApplication._localData.contents_list);
                _materialList.Add(_basePanel);
            }

            // With 22 or more panels, each collider is enabled and a UIDragScrollView is added so
            // dragging a panel scrolls the list. Shorter lists have their colliders disabled.
            if (_materialList.Count >= 22)
            {
                for (int i = 0, count = _materialList.Count; i < count; i++)
                {
                    _materialList[i].GetComponent<BoxCollider2D>().enabled = true;
                    _materialList[i].AddComponent<UIDragScrollView>();
                }
            }
            else
            {
                for (int i = 0, count = _materialList.Count; i < count; i++)
                {
                    _materialList[i].GetComponent<BoxCollider2D>().enabled = false;
                }
            }

            // The friend model is made here, before the follow flow, at (-7.67, -1.5, 1) with its
            // first motion raised to y 50. Update lowers that motion again once the parade
            // arrives.
            if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null)
            {
                if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].friend_status == "0")
                {
                    _friendChara = new GameObject();
                    _friendChara.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.transform;
                    _friendChara.transform.localPosition = new Vector3(-7.67f, -1.5f, 1f);
                    BattleCharacterBase _friendCharaPlayer = _friendChara.AddComponent<BattleCharacterPlayer>();
                    _friendCharaPlayer._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0];
                    _friendCharaPlayer._battleHeaderIcon = null;
                    _friendCharaPlayer._battleCharacterManager = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance;
                    _friendCharaPlayer.Init();
                    _friendCharaPlayer._battleParameter._isFriend = true;
                    _friendChara.GetComponent<BattleCharacterBase>()._characterStateMotionList[0].transform.localPosition = new Vector3(0f, 50f, 0f);
                }
            }

            // The battle header background is hidden and the result animation starts.
            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetHeaderBG().SetActive(false);
            SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleResultAllView().GetComponent<Animator>().Play("BattleResultAllViewAnimation");
        }

        // 基本情報リクエスト完了待ち
        private IEnumerator isHttpFin()
        {
            // Waits for the dungeon-end request, then fills the screen or shows an error popup.
            // The loading prefab stays up and _uiCamera stays off for the whole wait, and both are
            // restored after either outcome.
            if (_uiCamera == null)
            {
                Debug.LogError("コンポーネントがないですよ");
            }

            _uiCamera.enabled = false;

            // The loader is kept in loadObj so it can be told to destroy itself at the end.
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);

            // ロード開始
            if (QuestFriendFixView._eventQuestFlag == true)
            {
                // Yielding the bool result waits one frame, so the loop checks once per frame
                // until the request finishes.
                while (!Api.EventQuestDungeonEndApplication.isHttpFin())
                {
                    yield return Api.EventQuestDungeonEndApplication.isHttpFin();
                }

                // A null _errorData means success.
                if (Api.EventQuestDungeonEndApplication._errorData == null)
                {
                    // 読み込み完了（成功時の処理）
                    SetQuestResultParameters();
                }
                else
                {
                    // The tagged NGUI camera is switched off under the popup, and MessageOkButton
                    // and HttpErrorOkButton switch it back on.
                    GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;

                    GameObject instance = gameObject;
                    string popupType;
                    string massageTitle;

                    // Error code "9999" gets a two-choice popup whose OK goes to HttpErrorOkButton
                    // to retry and whose cancel goes to HttpErrorCancelButton. Any other code gets
                    // a one-choice popup routed to MessageOkButton. The handlers are passed by
                    // name, so renaming those methods would break the popups.
                    if (Api.EventQuestDungeonEndApplication._errorData.errorCode == "9999")
                    {
                        popupType = "2_PopUp2Choice";
                        massageTitle = "エラーが発生しました";
                        NguiPopupHelper _NguiPopupHelper = new NguiPopupHelper();
                        _NguiPopupHelper.CommonPopUpHelper(massageTitle, Api.EventQuestDungeonEndApplication._errorData.errorMsg, instance, instance, "HttpErrorOkButton", "HttpErrorCancelButton", popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    }
                    else
                    {
                        popupType = "1_PopUp1Choice";
                        massageTitle = "確認";
                        NguiPopupHelper _NguiPopupHelper = new NguiPopupHelper();
                        _NguiPopupHelper.CommonPopUpHelper(massageTitle, Api.EventQuestDungeonEndApplication._errorData.errorMsg, instance, null, "MessageOkButton", string.Empty, popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    }
                }
            }
            else
            {
                while (!Api.QuestDungeonEndApplication.isHttpFin())
                {
                    yield return Api.QuestDungeonEndApplication.isHttpFin();
                }

                if (Api.QuestDungeonEndApplication._errorData == null)
                {
                    // 読み込み完了（成功時の処理）
                    SetQuestResultParameters();
                }
                else
                {
                    GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;

                    GameObject instance = gameObject;
                    string popupType;
                    string massageTitle;

                    if (Api.QuestDungeonEndApplication._errorData.errorCode == "9999")
                    {
                        popupType = "2_PopUp2Choice";
                        massageTitle = "エラーが発生しました";
                        NguiPopupHelper _NguiPopupHelper = new NguiPopupHelper();
                        _NguiPopupHelper.CommonPopUpHelper(massageTitle, Api.QuestDungeonEndApplication._errorData.errorMsg, instance, instance, "HttpErrorOkButton", "HttpErrorCancelButton", popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    }
                    else
                    {
                        popupType = "1_PopUp1Choice";
                        massageTitle = "確認";
                        NguiPopupHelper _NguiPopupHelper = new NguiPopupHelper();
                        _NguiPopupHelper.CommonPopUpHelper(massageTitle, Api.QuestDungeonEndApplication._errorData.errorMsg, instance, null, "MessageOkButton", string.Empty, popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                    }
                }
            }

            // Reached after both success and error. The loader is told to destroy itself.
            _uiCamera.enabled = true;
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
        }

        /// <summary>
        /// OK handler of the item window. It closes the window, plays sound cue 9101, then runs the
        /// same follow-or-finish logic as OpenResultGetItemOrFriendRegist.
        /// </summary>
        public void ItemGetOKButton()
        {
            SingletonMonoBehaviourFast<BattleResultAllGetItemListManager>.Instance.Close();
            CriSoundManager.sePlayCue(9101);

            if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null)
            {
                if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].friend_status == "0")
                {
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleResultAllView().gameObject.SetActive(true);
                    SingletonMonoBehaviourFast<BattleResultAllView>.Instance.GetFollowPanel().GetComponent<ButtonManager.BattleFriendFollowPanel>().Init();
                    SingletonMonoBehaviourFast<BattleResultAllView>.Instance.GetFriendCharaSprite().GetComponent<BattleUnitDetailTexture>().Init(Api.QuestDungeonApplication._localData.friend_info[0].unit_info[0], Api.QuestDungeonApplication._localData.contents_list, string.Empty);
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().SetActive(true);
                    SingletonMonoBehaviourFast<BattleResultAllView>.Instance.GetBackGroundObject().SetActive(false);

                    if (SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara == null)
                    {
                        SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara = new GameObject();
                        SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.transform;
                        SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.transform.localPosition = new Vector3(-7.67f, -1.5f, 1f);
                        BattleCharacterBase _friendCharaPlayer = SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.AddComponent<BattleCharacterPlayer>();
                        _friendCharaPlayer._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0];
                        _friendCharaPlayer._battleHeaderIcon = null;
                        _friendCharaPlayer._battleCharacterManager = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance;
                        _friendCharaPlayer.Init();
                        _friendCharaPlayer._battleParameter._isFriend = true;
                        SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.GetComponent<BattleCharacterBase>()._characterStateMotionList[0].transform.localPosition = new Vector3(0f, 50f, 0f);
                    }

                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().depth = 2f;

                    // ここから主人公のロード
                    GameObject _hero = new GameObject("hero");
                    _hero.transform.parent = this.gameObject.transform;
                    _hero.transform.localPosition = Vector3.zero;

                    BattleCharacterBase _player = _hero.AddComponent<BattleCharacterPlayer>();
                    _player._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[0].unit_info[0];
                    _player.Init();
                    string _heroId = _player.GetHeroID();

                    foreach (GameObject go in _hero.GetComponent<BattleCharacterBase>()._characterStateMotionList)
                    {
                        if (go != null)
                        {
                            go.GetComponent<CriManaPlayManager>().SetDestroyGameObject(go);
                        }
                    }

                    Destroy(_hero);

                    // ここから味方のロード
                    string _path;
                    // Same sprite layout as the parade in OpenResultGetItemOrFriendRegist: spaced
                    // 200 apart from 500 plus a random offset, with the friend last.
                    int _readPointX = 200;

                    for (int i = 0; i < Api.QuestDungeonEndApplication._localData.deck_info[0].deck_detail.Count; i++)
                    {
                        if (i == 0)
                        {
                            GameObject _chara = Instantiate<GameObject>(_CharaSpriteBase);
                            _chara.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().transform;
                            _chara.transform.localScale = new Vector3(1f, 1f, 1f);
                            _chara.transform.localPosition = new Vector3((300 + _readPointX) + UnityEngine.Random.Range(1, 150), 80f, 0f);
                            _path = ContentsHandler.CriLocalFilePath(_heroId, 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString());
                            Texture2D _tex = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
                            var _data = ContentsHandler.GetBinaryLocalLoad(_path);
                            _tex.LoadImage(_data);
                            _tex.Apply(true, true);
                            _chara.GetComponent<UITexture>().mainTexture = _tex;
                            _CharaSpriteList.Add(_chara);
                            _readPointX += 200;
                        }

                        GameObject _friendChara = Instantiate<GameObject>(_CharaSpriteBase);
                        _friendChara.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().transform;
                        _friendChara.transform.localScale = new Vector3(1f, 1f, 1f);
                        _friendChara.transform.localPosition = new Vector3((300 + _readPointX) + UnityEngine.Random.Range(1, 150), 80f, 0f);
                        _path = ContentsHandler.CriLocalFilePath(Api.QuestDungeonEndApplication._localData.deck_info[0].deck_detail[i].unit_info[0].unit_id, 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString());
                        Texture2D _friendtex = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
                        var _frienddata = ContentsHandler.GetBinaryLocalLoad(_path);
                        _friendtex.LoadImage(_frienddata);
                        _friendtex.Apply(true, true);
                        _friendChara.GetComponent<UITexture>().mainTexture = _friendtex;
                        _CharaSpriteList.Add(_friendChara);
                        _readPointX += 200;
                    }

                    GameObject _chara2 = Instantiate<GameObject>(_CharaSpriteBase);
                    _chara2.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().transform;
                    _chara2.transform.localScale = new Vector3(1f, 1f, 1f);
                    _chara2.transform.localPosition = new Vector3((300 + _readPointX) + UnityEngine.Random.Range(1, 150), 80f, 0f);
                    _path = ContentsHandler.CriLocalFilePath(Api.QuestDungeonEndApplication._localData.friend_info[0].unit_info[0].unit_id, 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString());
                    Texture2D _friendtex2 = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
                    var _frienddata2 = ContentsHandler.GetBinaryLocalLoad(_path);
                    _friendtex2.LoadImage(_frienddata2);
                    _friendtex2.Apply(true, true);
                    _chara2.GetComponent<UITexture>().mainTexture = _friendtex2;
                    _CharaSpriteList.Add(_chara2);

                    SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().SetActive(true);
                    SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.gameObject.SetActive(false);
                }
                else
                {
                    SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.QUEST_CLEAR;
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
                }
            }
            else
            {
                SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.QUEST_CLEAR;
                SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
                SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
            }
        }

        // OKボタンを押されたら実行
        public void MessageOkButton()
        {
            // Popup OK after an error that is not retried. It restores the NGUI camera, removes
            // any loading animation still tagged in the scene, clears the dungeon backups and
            // leaves the scene.
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
            if (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null)
            {
                Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
            }

            // ローカルデータ変更
            QuestDungeonView._ReturnFromBattle = false;
            QuestDungeonView._nowStepBackup = 0;
            QuestDungeonView._GoldBackup = 0;
            QuestDungeonView._GetMaterialListBackup = null;
            QuestDungeonView._parameterBackup = null;

            // Routing reads the normal quest's error data. Code "1100", or no error, goes to the
            // main quest map through the loading scene, with the current and target scene names
            // saved under their keys for it. Any other error returns to the start scene.
            if (Api.QuestDungeonEndApplication._errorData != null)
            {
                if (Api.QuestDungeonEndApplication._errorData.errorCode == "1100")
                {
                    Debug.Log("Next to Map");
                    Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                    Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
                    SceneManager.NextSceneRedirect("99_Loading");
                }
                else
                {
                    Debug.Log("Next to Start");
                    SceneManager.NextSceneRedirect("01_Start");
                }
            }
            else
            {
                Debug.Log("Next to Map");
                Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
                SceneManager.NextSceneRedirect("99_Loading");
            }
        }

        /// <summary>
        /// Retry after a "9999" error. It restores input and removes the loader, then calls Init
        /// after 0.3 seconds, which resets the flags and builds a fresh request.
        /// </summary>
        public void HttpErrorOkButton()
        {
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
            if (GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null)
            {
                Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
            }

            StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.3f, () => // 途中でリセットに失敗することがあるので余裕を持ってワンテンポ遅らせる
                           {
                               Init();
                           }));
        }

        /// <summary>
        /// Cancel after a "9999" error. It plays cue 9106, clears the same QuestDungeonView backups
        /// as MessageOkButton and returns to the start scene without retrying.
        /// </summary>
        public void HttpErrorCancelButton()
        {
            CriSoundManager.sePlayCue(9106);

            QuestDungeonView._ReturnFromBattle = false;
            QuestDungeonView._nowStepBackup = 0;
            QuestDungeonView._GoldBackup = 0;
            QuestDungeonView._GetMaterialListBackup = null;
            QuestDungeonView._parameterBackup = null;

            Debug.Log("スタート画面に戻る");
            SceneManager.NextSceneRedirect("01_Start");
        }
    }
}

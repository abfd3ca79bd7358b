/*
 * Shows the main character's status screen: base stats, the bonus and level of the selected style,
 * its skill text, a level-up button, and a looping wait animation of the character. Init fills the
 * labels from a user status object and stores the animation file path in static fields. A
 * per-frame subscription created in Start picks that path up, loads it once, prepares the player
 * and shows it only when playback starts. Init can be called again to switch style; it resets the
 * one-time load guard so the new file is loaded.
 */
using UnityEngine;
using ViewLogic;
using UniRx;

namespace ViewLogic
{
    public class UserStatusView : SingletonMonoBehaviourFast<UserStatusView>
    {

        #region serialize refrerence

        [SerializeField] private UIScrollView _styleScroll;
        [SerializeField] private Transform _styleParent;
        [SerializeField] private GameObject _attribute;

        [SerializeField] private UILabel _styleLv;

        [SerializeField] private UILabel _styleSkillTitle;
        [SerializeField] private UILabel _styleSkillDescripton;
        [SerializeField] private Transform _styleSkillChangeSpriteChange;

        [SerializeField] private UILabel _hp;
        [SerializeField] private UILabel _hpAdd;
        [SerializeField] private UILabel _sp;
        [SerializeField] private UILabel _spAdd;
        [SerializeField] private UILabel _attack;
        [SerializeField] private UILabel _attackAdd;
        [SerializeField] private UILabel _deffence;
        [SerializeField] private UILabel _deffenceAdd;
        [SerializeField] private UILabel _speed;
        [SerializeField] private UILabel _speedAdd;
        [SerializeField] private UILabel _mp;
        [SerializeField] private UILabel _mpAdd;

        [SerializeField] private Transform _styleChangeTexture;

        [SerializeField] private GameObject _styleLvUpButton;
        [SerializeField] private GameObject _styleLvUpButtonLabel;

        [SerializeField] private Transform _arrowLeft;
        [SerializeField] private Transform _arrowRight;

        [SerializeField] private DissDeckListView _deckList;

        [SerializeField] private GameObject _characterUsm;

        #endregion

        /// <summary>
        /// Number of entries in the selected style's style_list, set by Init only when a style_info
        /// entry matches.
        /// </summary>
        public static int _styleCount;
        public string _currentUserStyleLv;
        public string _heroStyleMaxLv;
        /// <summary>
        /// Static fields read by the per-frame subscription; Init writes them and the subscription
        /// uses them on the next frame.
        /// </summary>
        public static string _styleType = string.Empty;
        public static string _waitFilepath = string.Empty;
        /// <summary>
        /// Guards the file load in the subscription so it runs once per Init call; Init sets it
        /// false again.
        /// </summary>
        private bool isFirstOnly;

        public GameObject CharacterUsm
        {
            get
            {
                return _characterUsm;
            }
        }

        void Start()
        {
            HeroinUsmPlay();

            // Gives the main character style a default of "1" only when nothing is stored yet.
            if (string.IsNullOrEmpty(Extention.CommonPlayerPrefs.CommonGetString("mainCharacterStyle")))
            {
                Extention.CommonPlayerPrefs.CommonSetString("mainCharacterStyle", (1).ToString());
                Extention.CommonPlayerPrefs.CommonFlush();
            }
        }

        private void HeroinUsmPlay()
        {
            if (_characterUsm != null)
            {
                CriManaMovieController heroinPlayer = _characterUsm.GetComponent<CriManaMovieController>();
                // The mesh stays hidden until the player reports Playing, so no frame is drawn
                // before playback starts.
                heroinPlayer.GetComponent<MeshRenderer>().enabled = false;

                this.gameObject.AddComponent<UniRx.Triggers.ObservableUpdateTrigger>().UpdateAsObservable()
                    .Subscribe(_set =>
                    {
                        // Runs once after Init supplies a path: the object is renamed to the style
                        // type, and the file is set to loop at half speed.
                        if (!string.IsNullOrEmpty(_waitFilepath) && !isFirstOnly)
                        {
                            _characterUsm.name = _styleType;
                            heroinPlayer.player.SetSpeed(0.5f);
                            heroinPlayer.player.Loop(true);
                            heroinPlayer.player.SetFile(null, _waitFilepath, CriMana.Player.SetMode.New);
                            heroinPlayer.Stop();
                            isFirstOnly = true;
                        }

                        // 再生準備が未完了なら・・・
                        if (heroinPlayer.player.status == CriMana.Player.Status.Stop)
                        {
                            heroinPlayer.player.Prepare(); // 再生準備を開始する。
                        }
                        // 再生準備が済んだなら・・・
                        if (heroinPlayer.player.status == CriMana.Player.Status.Ready)
                        {
                            // Each frame the three status checks run in order, so the player moves
                            // from Stop to prepared to playing across frames as its status
                            // changes; the collider is turned off once it is ready.
                            heroinPlayer.GetComponent<BoxCollider2D>().enabled = false;
                            heroinPlayer.enabled = true;
                            heroinPlayer.Play();
                        }
                        if (heroinPlayer.player.status == CriMana.Player.Status.Playing)
                        {
                            heroinPlayer.GetComponent<MeshRenderer>().enabled = true;
                        }
                    });
            }
        }

        public void Init(Api.UserStatusEntity.UserStatus userStatus, int styleType, bool isStyleIcon = false
            , bool usmReload = true)
        {
            isFirstOnly = false;
            _styleType = styleType.ToString();
            // Builds the wait-motion file name for this style, e.g. chara_id "12" and style 2 give
            // "6120210", and looks it up in the cached contents list.
            _waitFilepath = Helper.ContentsHandler.CriLocalFilePath(this.GetUserMainCharaUsmName(styleType.ToString()),
                                                                    (373).ToString(),
                                                                    UserStatusViewManager.UserStatusLocalData.contents_list,
                                                                    UnitMotionType.Wait.ToString());

            // Each entry overwrites the same labels, so only the last chara_info entry is shown.
            foreach (Api.UserStatusEntity.CharaInfo charaInfo in userStatus.chara_info)
            {
                _hp.text = charaInfo.hp;
                _sp.text = charaInfo.sp;
                _attack.text = charaInfo.atk;
                _deffence.text = charaInfo.def;
                _speed.text = charaInfo.agi;
                _mp.text = charaInfo.mag;
            }

            // Every style indicator is hidden first; the loop below turns on just the one for the
            // current style.
            if (_styleSkillChangeSpriteChange != null)
            {
                for (int i = 0; i < _styleSkillChangeSpriteChange.childCount; i++)
                {
                    _styleSkillChangeSpriteChange.GetChild(i).gameObject.SetActive(false);
                }
            }

            // The button is reset to enabled and white with its normal label before the style
            // check, which may disable it again at max level.
            _styleLvUpButton.GetComponent<BoxCollider2D>().enabled = true;
            _styleLvUpButton.GetComponent<UISprite>().color = Color.white;
            _styleLvUpButtonLabel.GetComponent<UILabel>().text = "レベルアップ";

            foreach (Api.UserStatusEntity.StyleInfo list in userStatus.style_info)
            {
                if (_styleSkillChangeSpriteChange != null)
                {
                    // Child index i stands for style i + 1, so style 2 shows child 1; this repeats
                    // for each style_info entry with the same result.
                    for (int i = 0; i < _styleSkillChangeSpriteChange.childCount; i++)
                    {
                        var picButtonCount = i + 1;
                        if (styleType.ToString() == picButtonCount.ToString())
                        {
                            _styleSkillChangeSpriteChange.GetChild(i).gameObject.SetActive(true);
                            break;
                        }
                    }
                }

                // Only the entry whose style_type_id parses to the requested style fills the bonus
                // labels; int.Parse throws on a non-numeric ID.
                if (int.Parse(list.style_type_id) == styleType)
                {
                    foreach (Api.UserStatusEntity.StyleStatus styleStatus in list.style_status)
                    {
                        // The skill labels are toggled off and on only when the shown title
                        // changes, so an unchanged style keeps them as they are.
                        if (_styleSkillTitle != null && _styleSkillDescripton != null && _styleSkillTitle.text != list.style_type_name)
                        {
                            _styleSkillTitle.gameObject.SetActive(false);
                            _styleSkillDescripton.gameObject.SetActive(false);

                            _styleSkillTitle.text = list.style_type_name;
                            _styleSkillDescripton.text = list.style_type_skill;

                            _styleSkillTitle.gameObject.SetActive(true);
                            _styleSkillDescripton.gameObject.SetActive(true);
                        }
                        _styleLv.text = styleStatus.lv;
                        this._heroStyleMaxLv = styleStatus.max_lv;
                        _hpAdd.text = "+" + styleStatus.hp;
                        _spAdd.text = "+" + styleStatus.sp;
                        _attackAdd.text = "+" + styleStatus.atk;
                        _deffenceAdd.text = "+" + styleStatus.def;
                        _speedAdd.text = "+" + styleStatus.agi;
                        _mpAdd.text = "+" + styleStatus.mag;
                        this._currentUserStyleLv = styleStatus.lv;

                        // Max level is a plain string comparison, so "10" and "010" would not
                        // match; at max the button is disabled, greyed and relabelled.
                        if (styleStatus.lv == styleStatus.max_lv)
                        {
                            _styleLvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                            _styleLvUpButton.GetComponent<UISprite>().color = Color.grey;
                            _styleLvUpButtonLabel.GetComponent<UILabel>().text = "Max Level !!";
                        }
                    }
                    _styleCount = list.style_list.Count;
                }
            }

            // Style icon refreshes skip rebuilding the deck list.
            if (!isStyleIcon)
            {
                _deckList.Init(userStatus);
            }
        }

        private string GetUserMainCharaUsmName(string type)
        {
            // Reads chara_id from the cached UserStatusLocalData rather than the status passed to
            // Init, so that cache must be set first.
            return string.Format("6{0}0{1}10"
                , UserStatusViewManager.UserStatusLocalData.chara_info[0].chara_id, type);
        }
    }
}

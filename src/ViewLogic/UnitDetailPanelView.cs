/*
 * Shows a unit's detail panel: base stats, awakening rank, the main and sub skills, the weapon
 * with its rarity stars, stats and texture, and the aura with its rank sprite and texture. Init
 * fills everything from a UnitInfo, records the shown weapon id and takes the character movie from
 * UserStatusView. SetWeaponInfo later replaces only the weapon section with an entry from the
 * cached weapon_list when a different id is chosen, and moves a focus marker to the chosen item.
 * Update drives the movie every frame once Init has supplied it. Both Init and SetWeaponInfo reset
 * the five rarity stars to fixed positions before lighting them.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;
using Helper;
using ViewLogic;
namespace ViewLogic
{
    public class UnitDetailPanelView : SingletonMonoBehaviourFast<UnitDetailPanelView>
    {

        [SerializeField]
        UILabel _unitLv;
        [SerializeField]
        UILabel _unitMaxLv;
        [SerializeField]
        GameObject _weaponDefult;
        [SerializeField]
        GameObject _weaponTexture;
        [SerializeField]
        UILabel _weaponLv;
        [SerializeField]
        List<GameObject> _weaponRarity;
        [SerializeField]
        UILabel _hp;
        [SerializeField]
        UILabel _addHp;
        [SerializeField]
        UILabel _sp;
        [SerializeField]
        UILabel _addSp;
        [SerializeField]
        UILabel _atk;
        [SerializeField]
        UILabel _addAtk;
        [SerializeField]
        UILabel _def;
        [SerializeField]
        UILabel _addDef;
        [SerializeField]
        UILabel _agi;
        [SerializeField]
        UILabel _addAgi;
        [SerializeField]
        UILabel _cost;
        [SerializeField]
        UILabel _activeSkillName;
        [SerializeField]
        UILabel _activeSkillLv;
        [SerializeField]
        GameObject _activeSkillUp;
        [SerializeField]
        UILabel _activeSubSkillName;
        [SerializeField]
        UILabel _activeSubSkillLv;
        [SerializeField]
        GameObject _activeSubSkillEnable;
        [SerializeField]
        GameObject _activeSubSkillDisable;
        [SerializeField]
        GameObject _activeSubSkillUp;
        [SerializeField]
        GameObject _aura;
        [SerializeField]
        GameObject _auraDefult;
        [SerializeField]
        GameObject _auraLv;
        [SerializeField]
        GameObject _auraLvBg;
        [SerializeField]
        GameObject _auraRank;
        [SerializeField]
        GameObject _unitAwake;
        [SerializeField]
        GameObject _unitMaxAwake;
        /// <summary>
        /// This holds the id of the weapon currently shown, set by Init and by SetWeaponInfo;
        /// SetWeaponInfo does nothing when called with this same id.
        /// </summary>
        public string _weaponId;
        /// <summary>
        /// The movie object is assigned in Init; until then Update skips all work.
        /// </summary>
        GameObject _characterUsm;
        /// <summary>
        /// This is the focus marker last shown by SetWeaponInfo, and it is hidden when another
        /// weapon is chosen.
        /// </summary>
        GameObject _focus;
        /// <summary>
        /// The movie status is read afresh for each check. A stopped player gets its collider
        /// enabled and is prepared, a ready one is played, and a playing one has its renderer
        /// shown. As a result, a movie that stops is prepared and played again on later frames.
        /// </summary>
        void Update()
        {
            if (_characterUsm != null)
            {
                if (_characterUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Stop)
                {
                    _characterUsm.GetComponent<BoxCollider2D>().enabled = true;
                    _characterUsm.GetComponent<CriManaMovieController>().player.Prepare();
                }
                if (_characterUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Ready)
                {
                    _characterUsm.GetComponent<CriManaMovieController>().Play();
                }
                if (_characterUsm.GetComponent<CriManaMovieController>().player.status == CriMana.Player.Status.Playing)
                {
                    _characterUsm.GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }

        /// <summary>
        /// UnitStatusPanel起動時初期化処理
        /// </summary>
        /// <param name="unitInfo"></param>
        /// <param name="unitId"></param>
        public void Init(UnitInfoEntity.UnitInfo unitInfo, string unitId)
        {
            //ローカルからデータだるから持ってきて
            List<ContentsEntity.Contents> contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;
            // Update starts driving this movie from the next frame.
            _characterUsm = SingletonMonoBehaviourFast<UserStatusView>.Instance.CharacterUsm;


            // The star x positions are -16 + i * 8, which gives -16, -8, 0, 8 and 16. Resetting
            // them on each call undoes the +4 shift applied for rarities 2 and 4.
            float _weaponRarityAnchor = -16;

            // This assumes _weaponRarity has at least five entries; fewer make the index throw.
            for (int i = 0; i < 5; i++){
                _weaponRarity[i].SetActive(false);
                Vector3 defaultPos = _weaponRarity[i].transform.localPosition;
                _weaponRarity[i].transform.localPosition =  new Vector3(_weaponRarityAnchor + i * 8, defaultPos.y, defaultPos.z);
            }

            //基礎能力の数字一覧
            _unitLv.text = unitInfo.unit_lv;
            _unitMaxLv.text = unitInfo.unit_max_lv;
            _hp.text = unitInfo.unit_hp;
            _sp.text = unitInfo.unit_sp;
            _atk.text = unitInfo.unit_atk;
            _def.text = unitInfo.unit_def;
            _agi.text = unitInfo.unit_agi;
            _cost.text = unitInfo.cost;

            _unitAwake.GetComponent<UILabel>().text = unitInfo.unit_awake_rank;
            _unitMaxAwake.GetComponent<UILabel>().text = unitInfo.unit_max_awake_rank;
            //アクティブスキルの初期化
            _activeSkillName.text = unitInfo.active_skill_name;
            _activeSkillLv.text = unitInfo.active_skill_lv;

            // The main skill's up button is always enabled here, unlike the sub skill's, which
            // depends on active_sub_skill_open_flag being "1".
            _activeSkillUp.GetComponent<UISprite>().color = Color.white;
            _activeSkillUp.GetComponent<BoxCollider2D>().enabled = true;
            //サブスキル
            if (unitInfo.active_sub_skill_open_flag == "1")
            {
                _activeSubSkillDisable.SetActive(false); 
                _activeSubSkillLv.GetComponent<UILabel>().text = unitInfo.active_sub_skill_lv;
                _activeSubSkillName.GetComponent<UILabel>().text = unitInfo.active_sub_skill_name;
                _activeSubSkillEnable.SetActive(true);
                _activeSubSkillUp.GetComponent<UISprite>().color = Color.white;
                _activeSubSkillUp.GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                _activeSubSkillLv.GetComponent<UILabel>().text = string.Empty;
                _activeSubSkillName.GetComponent<UILabel>().text = string.Empty;
                _activeSubSkillEnable.SetActive(false); 
                _activeSubSkillDisable.SetActive(true);
                _activeSubSkillUp.GetComponent<UISprite>().color = Color.grey;
                _activeSubSkillUp.GetComponent<BoxCollider2D>().enabled = false;
            }
            //武器の初期化
            _weaponTexture.GetComponent<UITexture>().mainTexture = null;
            _weaponLv.text = string.Empty;
            _addHp.text = string.Empty;   
            _addSp.text = string.Empty;  
            _addAtk.text = string.Empty; 
            _addDef.text = string.Empty;  
            _addAgi.text = string.Empty; 
            _weaponId = unitInfo.weapon_id;

            // A weapon counts as equipped when weapon_id is neither null nor "0".
            if (unitInfo.weapon_id != null && unitInfo.weapon_id != "0")
            {
                // Both weapon objects are hidden while stars and texture are set up; the texture
                // object is shown again at the end of this branch.
                _weaponTexture.SetActive(false);
                _weaponDefult.SetActive(false);
                _weaponLv.GetComponent<UILabel>().text = unitInfo.weapon_lv;
                // The lit stars stay centred. Rarity 1 lights index 2 (x 0), 2 lights indices 1
                // and 2 shifted to x -4 and 4, and 3 lights indices 1 to 3 (x -8, 0, 8). Rarity 4
                // lights indices 0 to 3 shifted to x -12, -4, 4 and 12, and 5 lights all five. Any
                // other value lights none, and int.Parse throws on a non-numeric rarity.
                int rarityNum = int.Parse(unitInfo.weapon_rarity);
                for (int i = 0; i < 5; i++)
                {
                    if (rarityNum == 1)
                    {
                        if (i == 2)
                        {
                            _weaponRarity[i].SetActive(true);
                        }
                    }
                    else if (rarityNum == 2)
                    {
                        if (i == 1 || i == 2)
                        {
                            Vector3 weaponDefaultPos = _weaponRarity[i].transform.localPosition;
                            _weaponRarity[i].transform.localPosition = new Vector3(weaponDefaultPos.x + 4, weaponDefaultPos.y, weaponDefaultPos.z);
                            _weaponRarity[i].SetActive(true);
                        }
                    }
                    else if (rarityNum == 3)
                    {
                        if (i == 1 || i == 2 || i == 3)
                        {
                            _weaponRarity[i].SetActive(true);
                        }
                    }
                    else if (rarityNum == 4)
                    {
                        if (i == 0 || i == 1 || i == 2 || i == 3)
                        {
                            Vector3 weaponDefaultPos = _weaponRarity[i].transform.localPosition;
                            _weaponRarity[i].transform.localPosition = new Vector3(weaponDefaultPos.x + 4, weaponDefaultPos.y, weaponDefaultPos.z);
                            _weaponRarity[i].SetActive(true);
                        }
                    }
                    else if(rarityNum == 5)
                    {
                        _weaponRarity[i].SetActive(true);
                    }
                }
                var weaponTexture = _weaponTexture.GetComponent<UITexture>();
                // The texture's GameObject is handed to ContentDownloadEngine, which loads the
                // image for this weapon id using the cached contents list.
                SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.TexureLoadSet(unitInfo.weapon_id, 361, contentsList, weaponTexture.gameObject, "S");
                _addHp.text = unitInfo.weapon_hp;
                _addSp.text = unitInfo.weapon_sp;
                _addAtk.text = unitInfo.weapon_atk;
                _addDef.text =  unitInfo.weapon_def;
                _addAgi.text = unitInfo.weapon_agi;
                _weaponTexture.SetActive(true);
            }
            else
            {
                // With no weapon, a placeholder sprite is chosen by style type "1", "2" or "3";
                // any other style keeps the sprite's current name. The weapon_* stats are still
                // shown.
                _weaponTexture.SetActive(false);
                _weaponDefult.SetActive(false);
                if (unitInfo.unit_style_type_id == 1.ToString())
                {
                    _weaponDefult.GetComponent<UISprite>().spriteName = "sword_blank";
                }
                else if (unitInfo.unit_style_type_id == 2.ToString())
                {
                    _weaponDefult.GetComponent<UISprite>().spriteName = "arrow_blank";
                }
                else if (unitInfo.unit_style_type_id == 3.ToString())
                {
                    _weaponDefult.GetComponent<UISprite>().spriteName = "rod_blank";
                }
                _addHp.text = unitInfo.weapon_hp;
                _addSp.text = unitInfo.weapon_sp;
                _addAtk.text = unitInfo.weapon_atk;
                _addDef.text = unitInfo.weapon_def;
                _addAgi.text = unitInfo.weapon_agi;
                _weaponDefult.SetActive(true);
            }

            //オーラの初期化
            _auraDefult.SetActive(false);
            _aura.SetActive(false);
            _aura.GetComponent<UITexture>().mainTexture = null;

            // Each aura entry overwrites the level label, the rank sprite and the texture, so the
            // last entry wins. Ranks outside 1 to 4 keep the previous rank sprite and size.
            if (unitInfo.aura_info != null)
            {
                foreach (AuraEntity.AuraInfo v in unitInfo.aura_info)
                {
                    _auraLv.GetComponent<UILabel>().text = v.aura_lv;
                    int auraRank = int.Parse( v.rank );
                    if ( auraRank == 1 )
                    {
                        _auraRank.GetComponent<UISprite>().width = 20;
                        _auraRank.GetComponent<UISprite>().height = 14;
                        _auraRank.GetComponent<UISprite>().spriteName = "rank1";
                    }
                    else if ( auraRank == 2 )
                    {
                        _auraRank.GetComponent<UISprite>().width = 20;
                        _auraRank.GetComponent<UISprite>().height = 14;
                        _auraRank.GetComponent<UISprite>().spriteName = "rank2";
                    }
                    else if ( auraRank == 3 )
                    {
                        _auraRank.GetComponent<UISprite>().width = 22;
                        _auraRank.GetComponent<UISprite>().height = 14;
                        _auraRank.GetComponent<UISprite>().spriteName = "rank3";
                    }
                    else if( auraRank == 4)
                    {
                        _auraRank.GetComponent<UISprite>().width = 29;
                        _auraRank.GetComponent<UISprite>().height = 14;
                        _auraRank.GetComponent<UISprite>().spriteName = "rank4";
                    }
                    //オーラ
                    var auraTexture = Helper.ContentsHandler.UnitTextueMaterial(v.image_id, 364.ToString(), contentsList, 0, 0, 0, string.Empty);
                    if (auraTexture != null)
                    {
                        _aura.GetComponent<UITexture>().mainTexture = auraTexture;
                    }

                    _aura.SetActive(true);
                }
                // _aura can only be inactive here when aura_info had no entries, so the default is
                // shown for an empty list as well as for null.
                if (!_aura.activeSelf)
                {
                    _auraDefult.SetActive(true);
                }
            }
            else
            {
                _auraDefult.SetActive(true);
            }
        }
        /// <summary>
        /// When weaponId differs from the shown one, a sound plays, the focus marker moves to
        /// focus, and the weapon section is rebuilt from the first matching weapon_list entry. If
        /// no entry matches, the stars stay off and the placeholder is shown, but the level and
        /// stat labels keep the previous values and _weaponId still becomes weaponId.
        /// </summary>
        public void SetWeaponInfo(string weaponId, GameObject focus)
        {

            if (_weaponId != weaponId)
            {
                CriSoundManager.sePlayCue(9105);
                List<ContentsEntity.Contents> contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;
                // The previous marker is hidden before the new one is recorded, so only the latest
                // chosen item stays marked.
                if (_focus != null)
                {
                    _focus.SetActive(false);
                }
                focus.SetActive(true);
                _focus = focus;
                _weaponId = weaponId;
                _weaponTexture.SetActive(false);
                _weaponDefult.SetActive(false);
                // These are the same star positions as in Init, and they must be reset before the
                // +4 shift is applied again.
                float weaponAnchor = -16;
                for (int i = 0; i < 5; i++)
                {
                    _weaponRarity[i].SetActive(false);
                    Vector3 defaultPos = _weaponRarity[i].transform.localPosition;
                    _weaponRarity[i].transform.localPosition = new Vector3(weaponAnchor + i * 8, defaultPos.y, defaultPos.z);
                }
                foreach (var v in UserStatusViewManager.UserStatusLocalData.weapon_list)
                {
                    if (weaponId == v.weapon_id)
                    {
                        _weaponLv.GetComponent<UILabel>().text = v.weapon_lv;
                        int rarityNum = int.Parse(v.weapon_rarity);
                        for (int i = 0; i < 5; i++)
                        {
                            if (rarityNum == 1)
                            {
                                if (i == 2)
                                {
                                   _weaponRarity[i].SetActive(true);
                                }
                            }
                            else if (rarityNum == 2)
                            {
                                if (i == 1 || i == 2)
                                {
                                    Vector3 weaponDefaultPos = _weaponRarity[i].transform.localPosition;
                                    _weaponRarity[i].transform.localPosition = new Vector3(weaponDefaultPos.x + 4, weaponDefaultPos.y, weaponDefaultPos.z);
                                    _weaponRarity[i].SetActive(true);
                                }
                            }
                            else if (rarityNum == 3)
                            {
                                if (i == 1 || i == 2 || i == 3)
                                {
                                    _weaponRarity[i].SetActive(true);
                                }
                            }
                            else if (rarityNum == 4)
                            {
                                if (i == 0 || i == 1 || i == 2 || i == 3)
                                {
                                    Vector3 weaponDefaultPos = _weaponRarity[i].transform.localPosition;
                                    _weaponRarity[i].transform.localPosition = new Vector3(weaponDefaultPos.x + 4, weaponDefaultPos.y, weaponDefaultPos.z);
                                    _weaponRarity[i].SetActive(true);
                                }
                            }
                            else if(rarityNum == 5)
                            {
                                _weaponRarity[i].SetActive(true);
                            }
                        }
                        var weaponTexture = _weaponTexture.GetComponent<UITexture>();
                        //画像読み込み
                        SingletonMonoBehaviourFast<ContentDownloadEngine>.Instance.TexureLoadSet(v.weapon_id, 361, contentsList, weaponTexture.gameObject, "S");

                        _addHp.text = v.weapon_hp;
                        _addSp.text = v.weapon_sp;
                        _addAtk.text = v.weapon_atk;
                        _addDef.text = v.weapon_def;
                        _addAgi.text = v.weapon_agi;
                        _weaponTexture.SetActive(true);
                        break;
                    }
                }
                //defaultの画像にする
                if (!_weaponTexture.activeSelf)
                {
                    _weaponDefult.SetActive(true);
                }
            }
        }
    }
}

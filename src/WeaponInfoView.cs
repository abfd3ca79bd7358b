/*
 * Drives a singleton weapon-detail panel on the strengthening screen, filling it from weapon
 * records in StrengtheningViewManager's local user data and its weapon level master data. Init
 * handles a tap on a weapon icon: it moves the selection highlight, remembers the tapped icon and
 * record, and draws the image, stats, rarity stars and the soul-release cost of the next level.
 * UpdateInfo later redraws the same panel from the refreshed weapon list and also rebuilds the
 * awakening section, while CreateSoulPanel builds only the awakening section from the record Init
 * stored. The static _weaponId and _soulWeaponId record what is already on screen, so Init and
 * CreateSoulPanel skip work for a weapon that is already drawn. WeaponSortOrder commits the sort
 * pane's pending choices to StrengtheningSortManager, rebuilds the weapon list and closes the
 * pane.
 */
using UnityEngine;
using System.Collections.Generic;
using ViewLogic;
using Api;
using ButtonManager;

/// <summary>
/// 武器情報画面
/// </summary>
public class WeaponInfoView : SingletonMonoBehaviourFast<WeaponInfoView> {
    //武器イメージ
    [SerializeField]
    private GameObject _weapon;
    //武器レベル（現在）
    [SerializeField]
    private GameObject _weaponLv;
    //武器レベル（最大）
    [SerializeField]
    private GameObject _weaponMaxLv;
    //武器レア度
    [SerializeField]
    private List<GameObject> _weaponRarity;
    //武器名
    [SerializeField]
    private GameObject _weaponName;
    //武器HP
    [SerializeField]
    private GameObject _weaponHp;
    // 武器SP
    [SerializeField]
    private GameObject _weaponSp;
    //武器攻撃力
    [SerializeField]
    private GameObject _weaponAtk;
    //武器防御力
    [SerializeField]
    private GameObject _weaponDef;
    //武器敏捷力
    [SerializeField]
    private GameObject _weaponAgi;
    //パッシブスキル
    [SerializeField]
    private GameObject _passiveSkillName;
    //魂の解放素材（通常）
    [SerializeField]
    private GameObject _soulWeaponMaterialA;
    //魂の解放素材（通常）
    [SerializeField]
    private GameObject _soulWeaponMaterialB;
    //魂の解放素材（通常）
    [SerializeField]
    private GameObject _soulWeaponMaterialC;
    //魂の解放素材（ゴールド）
    [SerializeField]
    private GameObject _soulWeaponGold;
    //魂の解放決定ボタン
    [SerializeField]
    private GameObject _soulWeaponButton;
    //覚醒素材（通常）
    [SerializeField]
    private GameObject _soulWeaponAwakeMaterialA;
    //覚醒素材（通常）
    [SerializeField]
    private GameObject _soulWeaponAwakeMaterialB;
    //覚醒素材（通常）
    [SerializeField]
    private GameObject _soulWeaponAwakeMaterialC;
    //覚醒素材（ゴールド）
    [SerializeField]
    private GameObject _soulWeaponAwakeGold;
    //覚醒段階
    [SerializeField]
    private GameObject _soulWeaponAwake;
    /// <summary>
    /// Label for the maximum awakening rank, filled next to _soulWeaponAwake by UpdateInfo and
    /// CreateSoulPanel straight from the record's string value.
    /// </summary>
    [SerializeField]
    private GameObject _soulWeaponMaxAwake;
    //覚醒決定ボタン
    [SerializeField]
    private GameObject _soulWeaponAwakeButton;
    [SerializeField]
    private GameObject _weaponImage;
    /// <summary>
    /// Shown in place of the awakening cost when the awakening rank equals its maximum; every
    /// awakening rebuild hides it first, so it never stays on from a previously shown weapon.
    /// </summary>
    [SerializeField]
    private GameObject _soulWeaponAwakeComplete;
    
    /// <summary>
    /// Icon object passed to the last Init that got past the changed-id check; UpdateInfo writes
    /// the refreshed record into its WeaponIconPanelView, so Init must have run at least once
    /// before UpdateInfo is called.
    /// </summary>
    private GameObject _selectObject;
    /// <summary>
    /// Highlight object of the current selection; Init hides it before showing the new one, so at
    /// most one highlight set by this class is active at a time.
    /// </summary>
    private GameObject _focus;
    /// <summary>
    /// Id of the weapon Init last drew. Being static it is shared by every instance and keeps its
    /// value while the type is loaded; starting at "0" lets the first tap on any weapon whose id is
    /// not "0" pass the check in Init.
    /// </summary>
    public static string _weaponId = "0";
    /// <summary>
    /// Id of the weapon whose awakening section CreateSoulPanel last built; CreateSoulPanel
    /// compares it with _weaponId so the section is rebuilt only after the selection has changed.
    /// </summary>
    public static string _soulWeaponId = "0";
    /// <summary>
    /// Record of the selected weapon, set by Init and replaced by UpdateInfo; CreateSoulPanel reads
    /// its awakening ranks and wakeup_info from here rather than from the weapon list.
    /// </summary>
    public WeaponInfoEntity.WepontList _weaponInfo;

    /// <summary>
    /// Init this instance. 武器情報画面初期化
    /// </summary>
    public void Init(GameObject selectObject, WeaponInfoEntity.WepontList weaponInfo, GameObject focus) {
        //コンテンツリスト取得
        List<ContentsEntity.Contents> localContentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

        // 選択された武器が前回と違う場合
        if (_weaponId != weaponInfo.weapon_id) {
            //SE再生
            CriSoundManager.sePlayCue(9105);

            // Everything in this block runs only when the tapped id differs from _weaponId, so
            // tapping the weapon already on screen plays no sound, moves no highlight and redraws
            // nothing.
            SingletonMonoBehaviourFast<StrengtheningView>.Instance.WeaponMoveArrorwTween(true);

            // On the very first selection _focus is still null, so there is no earlier highlight
            // to switch off.
            if (_focus != null) {
                // エフェクトOFF
                _focus.SetActive(false);
            }

            // エフェクトON
            focus.SetActive(true);

            // 選択武器情報保存
            _weaponInfo = weaponInfo;

            //画面に反映されている武器ID保存
            _weaponId = weaponInfo.weapon_id;

            //タップされたオブジェクト保存
            _selectObject = selectObject;
            // Kept so the next Init can switch this highlight off again, and so UpdateInfo can
            // reach the tapped icon through _selectObject.
            _focus = focus;

            //武器画像
            UITexture weaponTexture = _weapon.GetComponent<UITexture>();
            // Loads the weapon picture by its weapon id, looked up in the local contents list,
            // into the image object; the image is set only here, never in UpdateInfo.
            SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.TexureLoadSet(
                weaponInfo.weapon_id
                , 361
                , localContentsList
                , weaponTexture.gameObject
                , "S");

            //武器レア度
            float xPosi = -16.0f;
            // Puts the five star slots back at x = -16 + i * 8, that is -16, -8, 0, 8 and 16, and
            // hides them. This reset has to come first because the rank 2 and rank 4 cases below
            // add 4 to the current x; without it, each redraw would push those stars another 4 to
            // the right. The loop assumes _weaponRarity holds at least five entries.
            for (int i = 0; i < 5; i++) {
                _weaponRarity[i].gameObject.SetActive(false);
                Vector3 oldPositionWeaponInfo = _weaponRarity[i].gameObject.transform.localPosition;
                _weaponRarity[i].gameObject.transform.localPosition = new Vector3(xPosi + (i * 8), oldPositionWeaponInfo.y, oldPositionWeaponInfo.z);
            }

            //武器名
            UILabel _weaponNameLabel = _weaponName.GetComponent<UILabel>();
            // The name is written only here; UpdateInfo leaves the name and the image as Init drew
            // them.
            _weaponNameLabel.text = weaponInfo.weapon_name;

            //武器レベル（現在）
            UILabel _weaponLvLabel = _weaponLv.GetComponent<UILabel>();    
            // Level and maximum level are strings; the cost section below compares them as strings
            // to detect max level and parses them with int.Parse to find the next level.
            _weaponLvLabel.text = weaponInfo.weapon_lv;

            //武器レベル（最大）
            UILabel _weaponMaxLvLabel = _weaponMaxLv.GetComponent<UILabel>();    
            _weaponMaxLvLabel.text = weaponInfo.weapon_max_lv;

            //武器HP
            UILabel _weaponHpLabel = _weaponHp.GetComponent<UILabel>();            
            _weaponHpLabel.text = weaponInfo.weapon_hp;

            //武器SP
            UILabel _weaponSpLabel = _weaponSp.GetComponent<UILabel>();            
            _weaponSpLabel.text = weaponInfo.weapon_sp;
            
            //武器攻撃力
            UILabel _weaponAtkLabel = _weaponAtk.GetComponent<UILabel>();            
            _weaponAtkLabel.text = weaponInfo.weapon_atk;
            
            //武器防御力
            UILabel _weaponDefLabel = _weaponDef.GetComponent<UILabel>();            
            _weaponDefLabel.text = weaponInfo.weapon_def;
            
            //武器敏捷力
            UILabel _weaponAgiLabel = _weaponAgi.GetComponent<UILabel>();            
            _weaponAgiLabel.text = weaponInfo.weapon_agi;

            //武器パッシブスキル
            UILabel _passiveSkillNameLabel = _passiveSkillName.GetComponent<UILabel>();            
            _passiveSkillNameLabel.text = weaponInfo.passive_skill_name;

            //ランクによって表示するレア度変更
            int rank = int.Parse(weaponInfo.weapon_rarity);
            // The rarity string goes through int.Parse, which throws on text that is not an
            // integer. Stars are centred by count: rank 1 shows slot 2 at x 0; rank 2 shows slots
            // 1 and 2 moved to -4 and 4; rank 3 shows slots 1 to 3 at -8, 0 and 8; rank 4 shows
            // slots 0 to 3 at -12, -4, 4 and 12; rank 5 shows all five. Any other value leaves
            // every star hidden.
            for (int i = 0; i < 5; i++) {
                _weaponRarity[i].gameObject.SetActive(false);
                if (rank == 1) {
                    if (i == 2) {
                        _weaponRarity[i].gameObject.SetActive(true);
                    }
                } else if (rank == 2) {
                    if (i == 1 || i == 2) {
                        Vector3 oldPositionWeaponInfo = _weaponRarity[i].gameObject.transform.localPosition;
                        // Adding 4, half the 8-unit slot spacing, centres an even number of stars
                        // on x 0, just as the odd counts are centred by choosing the middle slots.
                        _weaponRarity[i].gameObject.transform.localPosition = new Vector3(oldPositionWeaponInfo.x + 4.0f, oldPositionWeaponInfo.y, oldPositionWeaponInfo.z);
                        _weaponRarity[i].gameObject.SetActive(true);
                    }
                } else if (rank == 3) {
                    if (i == 1 || i == 2 || i == 3) {
                        _weaponRarity[i].gameObject.SetActive(true);
                    }
                } else if (rank == 4) {
                    if (i == 0 || i == 1 || i == 2 || i == 3) {
                        Vector3 oldPositionWeaponInfo = _weaponRarity[i].gameObject.transform.localPosition;
                        _weaponRarity[i].gameObject.transform.localPosition = new Vector3(oldPositionWeaponInfo.x + 4.0f, oldPositionWeaponInfo.y, oldPositionWeaponInfo.z);
                        _weaponRarity[i].gameObject.SetActive(true);
                    }   
                } else if (rank == 5) {
                    _weaponRarity[i].gameObject.SetActive(true);
                }
            }

            //魂の解放素材A,B,Cを初期化
            _soulWeaponMaterialA.SetActive(false);
            // All three soul-release material panels start hidden and are shown below only for the
            // materials the next level actually needs.
            _soulWeaponMaterialB.SetActive(false);
            _soulWeaponMaterialC.SetActive(false);

            //魂の解放決定ボタンを無効に設定
            _soulWeaponButton.GetComponent<BoxCollider2D>().enabled = false;
            // The confirm button is made untappable by turning off its collider and is tinted
            // grey; it stays that way, with an empty gold label, at max level or when no master
            // row for the next level is found.
            _soulWeaponButton.GetComponent<UISprite>().color = Color.gray;

            //魂の解放素材ゴールドを初期化
            _soulWeaponGold.GetComponent<UILabel>().text = string.Empty;

            //ローカルの素材リストを取得
            List<MaterialListEntity.MaterialList> localMaterialList = StrengtheningViewManager._strengtheningLocalUserData.material_list;

            //武器レベルが最大値ではない場合
            if (weaponInfo.weapon_lv != weaponInfo.weapon_max_lv) {
                //魂の解放に必要な素材情報リストから引いてくる
                foreach (var lvInfo in StrengtheningViewManager._localWeaponLvMasterData) {
                    // Looks for the master row of this weapon's level table whose level is exactly
                    // one above the current one, e.g. a weapon at "9" matches the row with lv
                    // "10". Both sides pass through int.Parse, and the break at the end of this
                    // block means only the first matching row is used.
                    if (lvInfo.lv_type_id == weaponInfo.weapon_lv_type_id
                        && int.Parse(lvInfo.lv) == int.Parse(weaponInfo.weapon_lv) + 1) {
                        //ゴールドをセット
                        _soulWeaponGold.GetComponent<UILabel>().text = lvInfo.gold;

                        //素材IDを格納するための変数
                        string materialId = string.Empty;

                        //素材A
                        if (lvInfo.material_x1 != "0") {
                            // The material id is made by string concatenation of the style type id
                            // and the slot digit, so style "3" gives "31", not an arithmetic sum.
                            materialId =  weaponInfo.weapon_style_type_id + "1";
                            MaterialListEntity.MaterialList materialListInfo = new MaterialListEntity.MaterialList();
                            foreach (MaterialListEntity.MaterialList materialList in localMaterialList) {
                                if (materialId == materialList.material_id) {
                                    // need_count is written into the entry of the shared local
                                    // material list itself, so every holder of that list sees the
                                    // new count. When no entry matches, the panel is given a fresh
                                    // empty MaterialList with no need_count set.
                                    materialList.need_count = lvInfo.material_x1;
                                    materialListInfo = materialList;
                                    break;
                                }
                            }
                            _soulWeaponMaterialA.SetActive(true);
                            _soulWeaponMaterialA.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                        }

                        //素材B
                        if (lvInfo.material_x2 != "0") {
                            materialId =  weaponInfo.weapon_style_type_id + "2";
                            MaterialListEntity.MaterialList materialListInfo = new MaterialListEntity.MaterialList();
                            foreach (MaterialListEntity.MaterialList materialList in localMaterialList) {
                                if (materialId == materialList.material_id) {
                                    materialList.need_count = lvInfo.material_x2;
                                    materialListInfo = materialList;
                                    break;
                                }
                            }

                            //素材Aが存在しなかった場合
                            if (lvInfo.material_x1 == "0") {
                                // Material panels are packed to the left: when material 1 is not
                                // needed, material 2 is shown in panel A instead of panel B.
                                _soulWeaponMaterialA.SetActive(true);
                                _soulWeaponMaterialA.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                            } else {
                                _soulWeaponMaterialB.SetActive(true);
                                _soulWeaponMaterialB.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                            }
                        }

                        //素材C
                        if (lvInfo.material_x3 != "0") {
                            materialId =  weaponInfo.weapon_style_type_id + "3";
                            MaterialListEntity.MaterialList materialListInfo = new MaterialListEntity.MaterialList();
                            foreach (MaterialListEntity.MaterialList materialList in localMaterialList) {
                                if (materialId == materialList.material_id) {
                                    materialList.need_count = lvInfo.material_x3;
                                    materialListInfo = materialList;
                                    break;
                                }
                            }

                            //素材A、Bが存在しなかった場合
                            if (lvInfo.material_x1 == "0" && lvInfo.material_x2 == "0") {
                                // Material 3 goes to panel A when neither 1 nor 2 is needed, to
                                // panel B when exactly one of them is needed (the case where both
                                // are missing is caught by the first branch), and to panel C when
                                // both are needed.
                                _soulWeaponMaterialA.SetActive(true);
                                _soulWeaponMaterialA.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                            } else if (lvInfo.material_x1 == "0" || lvInfo.material_x2 == "0") {
                                _soulWeaponMaterialB.SetActive(true);
                                _soulWeaponMaterialB.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                            } else {
                                _soulWeaponMaterialC.SetActive(true);
                                _soulWeaponMaterialC.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                            }
                        }

                        //魂の解放決定の有効化
                        _soulWeaponButton.GetComponent<BoxCollider2D>().enabled = true;
                        // The button is enabled only here, after a master row for the next level
                        // was found; the break then stops the scan at that first match.
                        _soulWeaponButton.GetComponent<UISprite>().color = Color.white;
                        break;
                    }
                }
            }

            //武器未選択の表示を非表示にする
            if (SingletonMonoBehaviourFast<StrengtheningView>.Instance.NoSelectLabel.activeSelf) {
                // Hides the placeholder shown while no weapon is selected, now that a weapon has
                // been drawn.
                SingletonMonoBehaviourFast<StrengtheningView>.Instance.NoSelectLabel.SetActive(false);
            }

            //武器情報画面の表示に変更
            if (!SingletonMonoBehaviourFast<StrengtheningView>.Instance.WeaponInfo.activeSelf) {
                // Makes the detail panel visible on the first selection; later calls find it
                // active already and leave it as it is.
                SingletonMonoBehaviourFast<StrengtheningView>.Instance.WeaponInfo.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Updates the info. 武器情報更新
    /// </summary>
    /// <param name="weaponId">Weapon identifier.</param>
    public void UpdateInfo(string weaponId) {
        //コンテンツリスト取得
        List<ContentsEntity.Contents> localContentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

        //武器レベルを表示するために武器IDから対象の武器を取得
        foreach (var weaponData in StrengtheningViewManager._strengtheningLocalUserData.weapon_list) {
            // Scans the whole local weapon list for the given id; if no record matches, nothing on
            // the panel changes. Unlike Init there is no changed-id check, so a match is always
            // redrawn.
            if (weaponId == weaponData.weapon_id) {
                // Replacing the stored record lets a later CreateSoulPanel read the refreshed
                // data. _weaponId is not changed here, and the tapped icon's panel receives the
                // same refreshed record.
                _weaponInfo = weaponData;
                //選択した武器アイコンパネルに選択武器データをセット
                _selectObject.GetComponent<WeaponIconPanelView>().WeaponInfo = weaponData;

                //武器レベル（現在）
                UILabel _weaponLvLabel = _weaponLv.GetComponent<UILabel>();    
                // Only values that can change are rewritten here: levels, stats, passive skill,
                // stars and both cost sections; the name and image keep what Init set.
                _weaponLvLabel.text = weaponData.weapon_lv;

                //武器レベル（最大）
                UILabel _weaponMaxLvLabel = _weaponMaxLv.GetComponent<UILabel>();    
                _weaponMaxLvLabel.text = weaponData.weapon_max_lv;

                //武器HP
                UILabel _weaponHpLabel = _weaponHp.GetComponent<UILabel>();            
                _weaponHpLabel.text = weaponData.weapon_hp;

                //武器SP
                UILabel _weaponSpLabel = _weaponSp.GetComponent<UILabel>();            
                _weaponSpLabel.text = weaponData.weapon_sp;
                
                //武器攻撃力
                UILabel _weaponAtkLabel = _weaponAtk.GetComponent<UILabel>();            
                _weaponAtkLabel.text = weaponData.weapon_atk;
                
                //武器防御力
                UILabel _weaponDefLabel = _weaponDef.GetComponent<UILabel>();            
                _weaponDefLabel.text = weaponData.weapon_def;
                
                //武器敏捷力
                UILabel _weaponAgiLabel = _weaponAgi.GetComponent<UILabel>();            
                _weaponAgiLabel.text = weaponData.weapon_agi;

                //武器パッシブスキル
                UILabel _passiveSkillNameLabel = _passiveSkillName.GetComponent<UILabel>();            
                _passiveSkillNameLabel.text = weaponData.passive_skill_name;
            
                //武器レア度
                float xPosi = -16.0f;
                // Same reset as in Init: slots go back to -16 through 16 before the rank layout
                // runs, so the +4 shifts for ranks 2 and 4 do not add up over repeated updates.
                for (int i = 0; i < 5; i++) {
                    _weaponRarity[i].gameObject.SetActive(false);
                    Vector3 oldPositionWeaponInfo = _weaponRarity[i].gameObject.transform.localPosition;
                    _weaponRarity[i].gameObject.transform.localPosition = new Vector3(xPosi + (i *8), oldPositionWeaponInfo.y, oldPositionWeaponInfo.z);
                }

                //ランクによって表示するレア度変更
                int rank = int.Parse(weaponData.weapon_rarity);
                // Same rank-to-star layout as in Init: rank 1 shows one centre star, ranks 2 and 4
                // are shifted by +4, ranks 3 and 5 are not shifted, and any other rank shows none.
                for (int i = 0; i < 5; i++) {
                    _weaponRarity[i].gameObject.SetActive(false);
                    if (rank == 1) {
                        if (i == 2) {
                            _weaponRarity[i].gameObject.SetActive(true);
                        }
                    } else if (rank == 2) {
                        if (i == 1 || i == 2) {
                            Vector3 oldPositionWeaponInfo = _weaponRarity[i].gameObject.transform.localPosition;
                            _weaponRarity[i].gameObject.transform.localPosition = new Vector3(oldPositionWeaponInfo.x + 4.0f, oldPositionWeaponInfo.y, oldPositionWeaponInfo.z);
                            _weaponRarity[i].gameObject.SetActive(true);
                        }
                    } else if (rank == 3) {
                        if (i == 1 || i == 2 || i == 3) {
                            _weaponRarity[i].gameObject.SetActive(true);
                        }
                    } else if (rank == 4) {
                        if (i == 0 || i == 1 || i == 2 || i == 3) {
                            Vector3 oldPositionWeaponInfo = _weaponRarity[i].gameObject.transform.localPosition;
                            _weaponRarity[i].gameObject.transform.localPosition = new Vector3(oldPositionWeaponInfo.x + 4.0f, oldPositionWeaponInfo.y, oldPositionWeaponInfo.z);
                            _weaponRarity[i].gameObject.SetActive(true);
                        }   
                    } else if (rank == 5) {
                        _weaponRarity[i].gameObject.SetActive(true);
                    }
                }

                //魂の解放素材A,B,Cを初期化
                _soulWeaponMaterialA.SetActive(false);
                // The soul-release cost is rebuilt just as in Init, but from the refreshed record,
                // so after a level-up it shows the cost of the following level.
                _soulWeaponMaterialB.SetActive(false);
                _soulWeaponMaterialC.SetActive(false);

                //魂の解放決定ボタンを無効に設定
                _soulWeaponButton.GetComponent<BoxCollider2D>().enabled = false;
                _soulWeaponButton.GetComponent<UISprite>().color = Color.gray;

                //魂の解放素材ゴールドを初期化
                _soulWeaponGold.GetComponent<UILabel>().text = string.Empty;

                //ローカルの素材リストを取得
                List<MaterialListEntity.MaterialList> localMaterialList = StrengtheningViewManager._strengtheningLocalUserData.material_list;

                //武器レベルが最大値ではない場合
                if (weaponData.weapon_lv != weaponData.weapon_max_lv) {
                    //魂の解放に必要な素材情報リストから引いてくる
                    foreach (var lvInfo in StrengtheningViewManager._localWeaponLvMasterData) {
                        // For example, after the weapon rose from 9 to 10 this now matches the row
                        // with lv 11; once the level string equals the maximum, the lookup is
                        // skipped and the button stays grey.
                        if (lvInfo.lv_type_id == weaponData.weapon_lv_type_id
                            && int.Parse(lvInfo.lv) == int.Parse(weaponData.weapon_lv) + 1) {
                            //ゴールドをセット
                            _soulWeaponGold.GetComponent<UILabel>().text = lvInfo.gold;

                            //素材IDを格納するための変数
                            string materialId = string.Empty;

                            //素材A
                            if (lvInfo.material_x1 != "0") {
                                materialId =  weaponData.weapon_style_type_id + "1";
                                MaterialListEntity.MaterialList materialListInfo = new MaterialListEntity.MaterialList();
                                foreach (MaterialListEntity.MaterialList materialList in localMaterialList) {
                                    if (materialId == materialList.material_id) {
                                        // Same write into the shared material entry as in Init; an
                                        // id with no entry leaves the panel with an empty
                                        // MaterialList.
                                        materialList.need_count = lvInfo.material_x1;
                                        materialListInfo = materialList;
                                        break;
                                    }
                                }
                                _soulWeaponMaterialA.SetActive(true);
                                _soulWeaponMaterialA.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                            }

                            //素材B
                            if (lvInfo.material_x2 != "0") {
                                materialId =  weaponData.weapon_style_type_id + "2";
                                MaterialListEntity.MaterialList materialListInfo = new MaterialListEntity.MaterialList();
                                foreach (MaterialListEntity.MaterialList materialList in localMaterialList) {
                                    if (materialId == materialList.material_id) {
                                        materialList.need_count = lvInfo.material_x2;
                                        materialListInfo = materialList;
                                        break;
                                    }
                                }

                                //素材Aが存在しなかった場合
                                if (lvInfo.material_x1 == "0") {
                                    // Same left packing as in Init: material 2 moves into panel A
                                    // when material 1 is not needed.
                                    _soulWeaponMaterialA.SetActive(true);
                                    _soulWeaponMaterialA.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                                } else {
                                    _soulWeaponMaterialB.SetActive(true);
                                    _soulWeaponMaterialB.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                                }
                            }

                            //素材C
                            if (lvInfo.material_x3 != "0") {
                                materialId =  weaponData.weapon_style_type_id + "3";
                                MaterialListEntity.MaterialList materialListInfo = new MaterialListEntity.MaterialList();
                                foreach (MaterialListEntity.MaterialList materialList in localMaterialList) {
                                    if (materialId == materialList.material_id) {
                                        materialList.need_count = lvInfo.material_x3;
                                        materialListInfo = materialList;
                                        break;
                                    }
                                }

                                //素材A、Bが存在しなかった場合
                                if (lvInfo.material_x1 == "0" && lvInfo.material_x2 == "0") {
                                    // Same placement rule for material 3 as in Init: A when 1 and
                                    // 2 are both absent, B when one is absent, C otherwise.
                                    _soulWeaponMaterialA.SetActive(true);
                                    _soulWeaponMaterialA.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                                } else if (lvInfo.material_x1 == "0" || lvInfo.material_x2 == "0") {
                                    _soulWeaponMaterialB.SetActive(true);
                                    _soulWeaponMaterialB.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                                } else {
                                    _soulWeaponMaterialC.SetActive(true);
                                    _soulWeaponMaterialC.GetComponent<MaterialPanelView>().Init(materialListInfo, localContentsList, false);
                                }
                            }

                            //魂の解放決定の有効化
                            _soulWeaponButton.GetComponent<BoxCollider2D>().enabled = true;
                            _soulWeaponButton.GetComponent<UISprite>().color = Color.white;
                            break;
                        }
                    }
                }
                
                //覚醒素材A、B、Cを初期化
                _soulWeaponAwakeComplete.SetActive(false);
                // The awakening section is cleared before each rebuild so that panels, gold or the
                // completion marker from the previously shown state do not stay visible.
                _soulWeaponAwakeMaterialA.SetActive(false);
                _soulWeaponAwakeMaterialB.SetActive(false);
                _soulWeaponAwakeMaterialC.SetActive(false);

                //覚醒決定ボタンを無効に設定
                _soulWeaponAwakeButton.GetComponent<BoxCollider2D>().enabled = false;
                _soulWeaponAwakeButton.GetComponent<UISprite>().color = Color.gray;

                //覚醒素材ゴールドを初期化
                _soulWeaponAwakeGold.GetComponent<UILabel>().text = string.Empty;

                //覚醒段階
                _soulWeaponAwake.GetComponent<UILabel>().text = weaponData.weapon_awake_rank;
                // Both awakening ranks are shown as stored and compared as strings below, so the
                // weapon counts as fully awakened only when the two strings are equal.
                _soulWeaponMaxAwake.GetComponent<UILabel>().text = weaponData.weapon_max_awake_rank;

                //覚醒段階が最大値ではない場合
                if (weaponData.weapon_awake_rank != weaponData.weapon_max_awake_rank) {
                    //覚醒に必要な素材情報リストから引いてくる
                    foreach (var wakeUpInfo in weaponData.wakeup_info) {
                        //ゴールドをセット
                        _soulWeaponAwakeGold.GetComponent<UILabel>().text = wakeUpInfo.gold;

                        //素材をセット
                        int i = 1;
                        // i starts again at 1 for every wakeup_info entry, so each entry fills
                        // panels from A onward; a fourth or later material is not shown, and the
                        // gold label ends up with the last entry's value.
                        foreach (MaterialListEntity.MaterialList materialList in wakeUpInfo.material_list) {
                            if (i == 1) {
                                _soulWeaponAwakeMaterialA.SetActive(true);
                                _soulWeaponAwakeMaterialA.GetComponent<MaterialPanelView>().Init(materialList, localContentsList, false);
                            } else if (i == 2) {
                                _soulWeaponAwakeMaterialB.SetActive(true);
                                _soulWeaponAwakeMaterialB.GetComponent<MaterialPanelView>().Init(materialList, localContentsList, false);
                            } else if (i == 3) {
                                _soulWeaponAwakeMaterialC.SetActive(true);
                                _soulWeaponAwakeMaterialC.GetComponent<MaterialPanelView>().Init(materialList, localContentsList, false);
                            }
                            ++i;
                        }
                    }
                    //覚醒決定の有効化
                    _soulWeaponAwakeButton.GetComponent<BoxCollider2D>().enabled = true;
                    // Once the rank is below its maximum, the awakening button is made tappable
                    // and white after the materials are placed; otherwise the completion marker is
                    // shown and the button stays grey.
                    _soulWeaponAwakeButton.GetComponent<UISprite>().color = Color.white;
                } else {
                    //最大段階だった
                    _soulWeaponAwakeComplete.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// CreateSoulPanel this instance.魂パネルの作成
    /// </summary>
    public void CreateSoulPanel() {
        //コンテンツリスト取得
        List<ContentsEntity.Contents> localContentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

        // 選択された武器が前回と違う場合
        if (_soulWeaponId != _weaponId) {

            //画面に反映されている武器ID保存
            _soulWeaponId = _weaponId;
            
            //覚醒素材A、B、Cを初期化
            _soulWeaponAwakeComplete.SetActive(false);
            // This block runs only when _weaponId has changed since the last build, so reopening
            // the awakening panel for the same weapon keeps what is already shown; _soulWeaponId
            // is updated just before, and the data comes from _weaponInfo, so Init or UpdateInfo
            // must have stored a record first.
            _soulWeaponAwakeMaterialA.SetActive(false);
            _soulWeaponAwakeMaterialB.SetActive(false);
            _soulWeaponAwakeMaterialC.SetActive(false);

            //覚醒決定ボタンを無効に設定
            _soulWeaponAwakeButton.GetComponent<BoxCollider2D>().enabled = false;
            _soulWeaponAwakeButton.GetComponent<UISprite>().color = Color.gray;

            //覚醒素材ゴールドを初期化
            _soulWeaponAwakeGold.GetComponent<UILabel>().text = string.Empty;

            //覚醒段階
            _soulWeaponAwake.GetComponent<UILabel>().text = _weaponInfo.weapon_awake_rank;
            // Ranks come from the stored record as strings; equal strings mean fully awakened and
            // lead to the completion marker rather than a cost.
            _soulWeaponMaxAwake.GetComponent<UILabel>().text = _weaponInfo.weapon_max_awake_rank;

            //覚醒段階が最大値ではない場合
            if (_weaponInfo.weapon_awake_rank != _weaponInfo.weapon_max_awake_rank) {
                //覚醒に必要な素材情報リストから引いてくる
                foreach (var wakeUpInfo in _weaponInfo.wakeup_info) {
                    //ゴールドをセット
                    _soulWeaponAwakeGold.GetComponent<UILabel>().text = wakeUpInfo.gold;

                    //素材をセット
                    int i = 1;
                    // Same placement as in UpdateInfo: the counter restarts for each wakeup_info
                    // entry, materials fill panels A, B and C in list order, and any beyond the
                    // third are not shown.
                    foreach (MaterialListEntity.MaterialList materialList in wakeUpInfo.material_list) {
                        if (i == 1) {
                            _soulWeaponAwakeMaterialA.SetActive(true);
                            _soulWeaponAwakeMaterialA.GetComponent<MaterialPanelView>().Init(materialList, localContentsList, false);
                        } else if (i == 2) {
                            _soulWeaponAwakeMaterialB.SetActive(true);
                            _soulWeaponAwakeMaterialB.GetComponent<MaterialPanelView>().Init(materialList, localContentsList, false);
                        } else if (i == 3) {
                            _soulWeaponAwakeMaterialC.SetActive(true);
                            _soulWeaponAwakeMaterialC.GetComponent<MaterialPanelView>().Init(materialList, localContentsList, false);
                        }
                        ++i;
                    }
                }
                //覚醒決定の有効化
                _soulWeaponAwakeButton.GetComponent<BoxCollider2D>().enabled = true;
                // Enabled after the materials are placed whenever the rank is below its maximum;
                // the else branch shows the completion marker and leaves the button disabled and
                // grey.
                _soulWeaponAwakeButton.GetComponent<UISprite>().color = Color.white;
            } else {
                //最大段階だった
                _soulWeaponAwakeComplete.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 武器ソート順設定
    /// </summary>
    public void WeaponSortOrder() {
        //SE再生
        CriSoundManager.sePlayCue(9105); 

        //選ばれた武器ソートステータスを保存
        SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance._weaponState = (ParameterWeaponSortType)StrengtheningSortManager._weaponSortSelected;

        //選ばれた武器昇順・降順ステータスを保存
        SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance._weaponSortOrder = (ParameterSortOrder)StrengtheningSortManager._weaponAscDescSelected;

        //選ばれた武器属性ステータスを保存
        StrengtheningSortManager._weaponIconFilter = StrengtheningSortManager._weaponTmpIconFilter;

        //武器リストペインを生成のやり直し
        SingletonMonoBehaviourFast<StrengtheningView>.Instance.CreateWeaponList();

        //武器ソート順ペイン非表示
        SingletonMonoBehaviourFast<StrengtheningButtonManager>.Instance.WeaponSortOrderClose(true);
    }
}

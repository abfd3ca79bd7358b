/*
 * Fills a confirmation panel for raising one style's level from the cached
 * UserStatusViewManager.UserStatusLocalData, which must be loaded before Init is called. Init
 * first resets the button, the stat labels and the three material slots, then finds the requested
 * style. It shows the current and next level, the current and next stats with their differences,
 * the gold cost, and up to three required materials. A single flag starts true and is cleared when
 * the style cannot go up a level, when gold is short, or when any material is short. A cleared
 * flag greys the level-up button and disables its collider.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Api;
using ViewLogic;
namespace ViewLogic
{
    /// <summary>
    /// Each stat, gold and material field is a GameObject whose UILabel or MaterialPanelView is
    /// fetched through GetComponent in Init.
    /// </summary>
    public class StyleLvUpConfirmView : SingletonMonoBehaviourFast<StyleLvUpConfirmView>
    {
        //スタイル名
        [SerializeField]
        UILabel _styleName;
        //現在・次のスタイルレベル
        [SerializeField]
        GameObject _nowStyleLv;
        [SerializeField]
        GameObject _nextStyleLv;
        //現在のステータス
        [SerializeField]
        GameObject _beforeParamHp;
        [SerializeField]
        GameObject _beforeParamSp;
        [SerializeField]
        GameObject _beforeParamAtk;
        [SerializeField]
        GameObject _beforeParamDef;
        [SerializeField]
        GameObject _beforeParamAgi;
        [SerializeField]
        GameObject _beforeParamMag;
        //次のステータス
        [SerializeField]
        GameObject _afterParamHp;
        [SerializeField]
        GameObject _afterParamSp;
        [SerializeField]
        GameObject _afterParamAtk;
        [SerializeField]
        GameObject _afterParamDef;
        [SerializeField]
        GameObject _afterParamAgi;
        [SerializeField]
        GameObject _afterParamMag;
        //何が上がるの
        [SerializeField]
        GameObject _addParamHp;
        [SerializeField]
        GameObject _addParamSp;
        [SerializeField]
        GameObject _addParamAtk;
        [SerializeField]
        GameObject _addParamDef;
        [SerializeField]
        GameObject _addParamAgi;
        [SerializeField]
        GameObject _addParamMag;
        //必要ゴールド
        [SerializeField]
        GameObject _needGold;
        //所持ゴールド
        [SerializeField]
        GameObject _userGold;
        //マテリアルA
        [SerializeField]
        GameObject _materialA;
        //マテリアルB
        [SerializeField]
        GameObject _materialB;
        //マテリアルC
        [SerializeField]
        GameObject _materialC;
        //ステータスupボタン
        [SerializeField]
        GameObject _lvUpButton;

        /// <summary>
        /// Only the first style_info entry whose style_type_id equals styleTypeId is used, and of
        /// it only style_status[0]. If none matches, the stats stay "0", the cost stays "-", the
        /// button stays enabled, and the name and level labels keep their previous text.
        /// </summary>
        public void Init(string styleTypeId)
        {
            // The button is re-enabled in white first because an earlier Init may have greyed it;
            // only the flag check at the end can disable it again.
            _lvUpButton.GetComponent<UISprite>().color = new Color(255F / 255F, 255F / 255F, 255F / 255F);
            _lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
            // The material slots are hidden and returned to their three-column positions (x -50,
            // 0, 50) because the two-material layout below moves A and B.
            _materialA.SetActive(false);
            _materialB.SetActive(false);
            _materialC.SetActive(false);

            _materialA.transform.localPosition = new Vector3(-50, 45, 0);
            _materialB.transform.localPosition = new Vector3(0, 45, 0);
            _materialC.transform.localPosition = new Vector3(50, 45, 0);
            // Gold comes from the first user_info entry; that list must be non-empty, and
            // int.Parse throws if gold is not numeric.
            List<UserInfoEntity.UserInfo> userInfo = UserStatusViewManager.UserStatusLocalData.user_info;
            List<ContentsEntity.Contents> contentsList = UserStatusViewManager.UserStatusLocalData.contents_list;
            //ステータスあげちゃうフラグ
            bool flag = true;
            //自分が所持しているゴールド
            int userHaveGold = int.Parse(userInfo[0].gold);
            // The format groups thousands with the current culture's separator; for example, 12345
            // shows as "12,345 G" in a comma culture.
            _userGold.GetComponent<UILabel>().text = string.Format("{0:#,0} G", userHaveGold);
            //必要なゴールド
            _needGold.GetComponent<UILabel>().text = "-";
            // Every stat label is reset so that a style with no match or at max level leaves no
            // numbers from a previous call.
            _beforeParamHp.GetComponent<UILabel>().text = "0";
            _beforeParamSp.GetComponent<UILabel>().text = "0";
            _beforeParamAtk.GetComponent<UILabel>().text = "0";
            _beforeParamDef.GetComponent<UILabel>().text = "0";
            _beforeParamAgi.GetComponent<UILabel>().text = "0";
            _beforeParamMag.GetComponent<UILabel>().text = "0";
            _afterParamHp.GetComponent<UILabel>().text = "0";
            _afterParamSp.GetComponent<UILabel>().text = "0";
            _afterParamAtk.GetComponent<UILabel>().text = "0";
            _afterParamDef.GetComponent<UILabel>().text = "0";
            _afterParamAgi.GetComponent<UILabel>().text = "0";
            _afterParamMag.GetComponent<UILabel>().text = "0";
            _addParamHp.GetComponent<UILabel>().text = "0";
            _addParamSp.GetComponent<UILabel>().text = "0";
            _addParamAtk.GetComponent<UILabel>().text = "0";
            _addParamDef.GetComponent<UILabel>().text = "0";
            _addParamAgi.GetComponent<UILabel>().text = "0";
            _addParamMag.GetComponent<UILabel>().text = "0";
            foreach (var v in UserStatusViewManager.UserStatusLocalData.style_info)
            {
                if (v.style_type_id == styleTypeId)
                {
                    _styleName.GetComponent<UILabel>().text = v.style_type_name;
                    Api.UserStatusEntity.StyleStatus s = v.style_status[0];

                    _nowStyleLv.GetComponent<UILabel>().text = s.lv;
                    // The strings are compared: with lv "4", max_lv "10" and next_lv_flag "1", the
                    // next level shows "5". Any other combination is handled as max level.
                    if (s.lv != s.max_lv && s.next_lv_flag == "1")
                    {
                        _nextStyleLv.GetComponent<UILabel>().text = (int.Parse(s.lv) + 1).ToString();
                    }
                    else
                    {
                        // At max level, the next label shows max_lv and both stat columns show the
                        // same values, while the differences stay "0" and the cost stays "-". The
                        // break leaves the style loop before gold and materials are read, so the
                        // materials stay hidden and the button is disabled.
                        Debug.Log("Maxxじゃ");
                        _nextStyleLv.GetComponent<UILabel>().text = s.max_lv;
                        flag = false;
                        _beforeParamHp.GetComponent<UILabel>().text = s.hp;
                        _beforeParamSp.GetComponent<UILabel>().text = s.sp;
                        _beforeParamAtk.GetComponent<UILabel>().text = s.atk;
                        _beforeParamDef.GetComponent<UILabel>().text = s.def;
                        _beforeParamAgi.GetComponent<UILabel>().text = s.agi;
                        _beforeParamMag.GetComponent<UILabel>().text = s.mag;
                        _afterParamHp.GetComponent<UILabel>().text = s.hp;
                        _afterParamSp.GetComponent<UILabel>().text = s.sp;
                        _afterParamAtk.GetComponent<UILabel>().text = s.atk;
                        _afterParamDef.GetComponent<UILabel>().text = s.def;
                        _afterParamAgi.GetComponent<UILabel>().text = s.agi;
                        _afterParamMag.GetComponent<UILabel>().text = s.mag;
                        break;
                    }

                    // If gold is 800 and need_gold is 1000, the cost is shown in red and the flag
                    // is cleared; otherwise the label is reset to white in case an earlier call
                    // turned it red.
                    _needGold.GetComponent<UILabel>().text = string.Format("{0:#,0} G", int.Parse(s.need_gold));
                    if (userHaveGold < int.Parse(s.need_gold))
                    {
                        Debug.Log("GOLDたりん");
                        flag = false;
                        _needGold.GetComponent<UILabel>().color = Color.red;
                    }
                    else
                    {
                        _needGold.GetComponent<UILabel>().color = Color.white;
                    }

                    // The current stats go into the before column, and the add_* fields, which
                    // hold the values after levelling, go into the after column.
                    _beforeParamHp.GetComponent<UILabel>().text = s.hp;
                    _beforeParamSp.GetComponent<UILabel>().text = s.sp;
                    _beforeParamAtk.GetComponent<UILabel>().text = s.atk;
                    _beforeParamDef.GetComponent<UILabel>().text = s.def;
                    _beforeParamAgi.GetComponent<UILabel>().text = s.agi;
                    _beforeParamMag.GetComponent<UILabel>().text = s.mag;


                    _afterParamHp.GetComponent<UILabel>().text = s.add_hp;
                    _afterParamSp.GetComponent<UILabel>().text = s.add_sp;
                    _afterParamAtk.GetComponent<UILabel>().text = s.add_atk;
                    _afterParamDef.GetComponent<UILabel>().text = s.add_def;
                    _afterParamAgi.GetComponent<UILabel>().text = s.add_agi;
                    _afterParamMag.GetComponent<UILabel>().text = s.add_mag;
                    // Each difference is the after value minus the before value; for example, hp
                    // "120" and add_hp "150" give "30". A non-numeric field makes int.Parse throw.
                    _addParamHp.GetComponent<UILabel>().text = (int.Parse(s.add_hp) - int.Parse(s.hp)).ToString();
                    _addParamSp.GetComponent<UILabel>().text = (int.Parse(s.add_sp) - int.Parse(s.sp)).ToString();
                    _addParamAtk.GetComponent<UILabel>().text = (int.Parse(s.add_atk) - int.Parse(s.atk)).ToString();
                    _addParamDef.GetComponent<UILabel>().text = (int.Parse(s.add_def) - int.Parse(s.def)).ToString();
                    _addParamAgi.GetComponent<UILabel>().text = (int.Parse(s.add_agi) - int.Parse(s.agi)).ToString();
                    _addParamMag.GetComponent<UILabel>().text = (int.Parse(s.add_mag) - int.Parse(s.mag)).ToString();

                    // materialNum is the 1-based position in material_list, and materialMax
                    // chooses the layout. One material goes centred in slot B, two go in A and B
                    // moved to x -25 and 25, and three go in A, B and C at their default
                    // positions. With zero materials, or more than three, every slot stays hidden.
                    int materialNum = 1;
                    int materialMax = s.material_list.Count;
                    bool flagXX = false;

                    //マテリアルの画像設定
                    foreach (var matetal in s.material_list)
                    {
                        // flagXX is reset for each material so a panel is marked short only by its
                        // own material_count and need_count; any short material also clears the
                        // overall flag.
                        flagXX = false;
                        if (materialMax == 1)
                        {
                            if (int.Parse(matetal.material_count) < int.Parse(matetal.need_count))
                            {
                                flagXX = true;
                                flag = false;
                            }
                            _materialB.SetActive(true);
                            _materialB.GetComponent<MaterialPanelView>().Init(matetal, contentsList, flagXX);
                        }
                        else if (materialMax == 2)
                        {
                            if (materialNum == 1)
                            {
                                if (int.Parse(matetal.material_count) < int.Parse(matetal.need_count))
                                {
                                    flagXX = true;
                                    flag = false;
                                }
                                _materialA.transform.localPosition = new Vector3(-25, 45, 0);
                                _materialA.SetActive(true);
                                _materialA.GetComponent<MaterialPanelView>().Init(matetal, contentsList, flagXX);
                            }
                            else if (materialNum == 2)
                            {
                                if (int.Parse(matetal.material_count) < int.Parse(matetal.need_count))
                                {
                                    flagXX = true;
                                    flag = false;
                                }
                                _materialB.transform.localPosition = new Vector3(25, 45, 0);
                                _materialB.SetActive(true);
                                _materialB.GetComponent<MaterialPanelView>().Init(matetal, contentsList, flagXX);
                            }
                        }
                        else if (materialMax == 3)
                        {
                            if (materialNum == 1)
                            {
                                if (int.Parse(matetal.material_count) < int.Parse(matetal.need_count))
                                {
                                    flagXX = true;
                                    flag = false;
                                }
                                _materialA.SetActive(true);
                                _materialA.GetComponent<MaterialPanelView>().Init(matetal, contentsList, flagXX);
                            }
                            else if (materialNum == 2)
                            {
                                if (int.Parse(matetal.material_count) < int.Parse(matetal.need_count))
                                {
                                    flagXX = true;
                                    flag = false;
                                }
                                _materialB.SetActive(true);
                                _materialB.GetComponent<MaterialPanelView>().Init(matetal, contentsList, flagXX);
                            }
                            else if (materialNum == 3)
                            {
                                if (int.Parse(matetal.material_count) < int.Parse(matetal.need_count))
                                {
                                    flagXX = true;
                                    flag = false;
                                }
                                _materialC.SetActive(true);
                                _materialC.GetComponent<MaterialPanelView>().Init(matetal, contentsList, flagXX);
                            }
                        }
                        materialNum++;
                    }
                    // The outer loop stops after the first matching style.
                    break;
                }
            }
            // The flag is false if the style was at max level, gold was short, or any material was
            // short.
            if (!flag)
            {
                Debug.Log("FLAGだめ");
                _lvUpButton.GetComponent<UISprite>().color = Color.gray;
                _lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
            }

        }
    }


}

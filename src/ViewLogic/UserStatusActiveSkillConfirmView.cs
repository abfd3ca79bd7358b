/*
 * Fills a confirmation panel for levelling one of a unit's two active skills and decides which
 * level-up buttons stay usable. Init first resets the buttons, the material slots and the public
 * static fields _skillId, _useOrb and _activeType. It then finds the first unit in the shared
 * unit_list whose id matches and copies either the main skill (activeType 0) or the sub skill
 * (activeType 1) into the labels. It compares the gold and orb costs with the first user_info
 * entry and lays out up to three required materials. The gold button is disabled when gold is
 * short, any material is short, or no gold cost exists; the orb button is disabled only when orbs
 * are short or no orb cost exists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic
{
    public class UserStatusActiveSkillConfirmView : SingletonMonoBehaviourFast<UserStatusActiveSkillConfirmView>
    {
        /// <summary>
        /// スキル名ラベル
        /// </summary>
        [SerializeField]
        private GameObject _skillName;

        /// <summary>
        /// 現在のスキルレベル
        /// </summary>
        [SerializeField]
        private GameObject _nowSkillLv;

        /// <summary>
        /// 次のスキルレベル
        /// </summary>
        [SerializeField]
        private GameObject _nextSkillLv;

        /// <summary>
        /// 現在のパラメータ
        /// </summary>
        [SerializeField]
        private GameObject _nowSkillParam;

        /// <summary>
        /// 次のパラメータ
        /// </summary>
        [SerializeField]
        private GameObject _nextSkillParam;

        /// <summary>
        /// 必要Gold
        /// </summary>
        [SerializeField]
        private GameObject _needGold;

        /// <summary>
        /// 必要オーブ
        /// </summary>
        [SerializeField]
        private GameObject _needOrb;

        /// <summary>
        /// 所持Gold最大値
        /// </summary>
        [SerializeField]
        private GameObject _userGold;

        /// <summary>
        /// レベルアップ可能ボタン
        /// </summary>
        [SerializeField]
        private GameObject _lvUpButton;

        /// <summary>
        /// オーブレベルアップ可能ボタン
        /// </summary>
        [SerializeField]
        private GameObject _lvUpOrbButton;

        /// <summary>
        /// 使用素材ポジションA
        /// </summary>
        [SerializeField]
        private GameObject _awakeMaterialA;

        /// <summary>
        /// 使用素材ポジションB
        /// </summary>
        [SerializeField]
        private GameObject _awakeMaterialB;

        /// <summary>
        /// 使用素材ポジションC
        /// </summary>
        [SerializeField]
        private GameObject _awakeMaterialC;

        /// <summary>
        /// 最大レベルかどうか
        /// </summary>
        private bool _maxFlag;

        /// <summary>
        /// スキルID
        /// </summary>
        public static string _skillId = "0";

        /// <summary>
        /// 使用オーブ数
        /// </summary>
        public static string _useOrb = "0";

        /// <summary>
        /// スキルタイプ
        /// </summary>
        public static int _activeType;

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Init(string unitId, int activeType)
        {
            // _maxFlag is cleared here and set again only when the chosen skill has no next level,
            // so it reflects the latest Init alone.
            this._maxFlag = false;

            //スキルタイプ設定
            _activeType = activeType;

            //値初期化
            _skillId = "0";
            // These statics are public and outlive this call. Resetting them means that if no unit
            // matches, or activeType is neither 0 nor 1, _skillId and _useOrb read "0" rather than
            // the previous unit's values.
            _useOrb = "0";

            //ボタン状態リセット
            this._lvUpButton.GetComponent<UISprite>().color = Color.white;
            // Both buttons go back to white and clickable before any check, because the later
            // steps only ever grey and disable them. Without this reset, a button disabled for an
            // earlier unit would stay disabled.
            this._lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
            this._lvUpOrbButton.GetComponent<UISprite>().color = Color.white;
            this._lvUpOrbButton.GetComponent<BoxCollider2D>().enabled = true;

            //アビリティ用アイテム
            this._awakeMaterialA.SetActive(false);
            this._awakeMaterialB.SetActive(false);
            this._awakeMaterialC.SetActive(false);

            // The slot positions are reset because the two-material layout moves A to x -25 and B
            // to x 25. The defaults of -50, 0 and 50 are what the one- and three-material layouts
            // rely on.
            this._awakeMaterialA.transform.localPosition = new Vector3(-50, 45, 0);
            this._awakeMaterialB.transform.localPosition = new Vector3(0, 45, 0);
            this._awakeMaterialC.transform.localPosition = new Vector3(50, 45, 0);

            //共通ローカルデータ
            List<Api.UserInfoEntity.UserInfo> userInfo = UserStatusViewManager.UserStatusLocalData.user_info;
            List<Api.UnitInfoEntity.UnitInfo> unitInfo = UserStatusViewManager.UserStatusLocalData.unit_list;
            List<Api.ContentsEntity.Contents> contentsInfo = UserStatusViewManager.UserStatusLocalData.contents_list;

            // When no unit matches, the labels keep their earlier text while the buttons and slots
            // stay in the reset state.
            foreach (Api.UnitInfoEntity.UnitInfo unit in unitInfo)
            {
                if (unit.unit_id == unitId)
                {
                    //ユーザーのステータス
                    int userGold = int.Parse(userInfo[0].gold);
                    // Gold and orb balances come from the first user_info entry, so that list must
                    // not be empty. Each value is parsed with int.Parse, which throws on text that
                    // is not a whole number.
                    int useGold = 0;
                    // The format "{0:#,0}" groups thousands with the current culture's separator.
                    // For example, 1234567 shows as "1,234,567 G" under a comma-grouping culture.
                    this._userGold.GetComponent<UILabel>().text = string.Format("{0:#,0} G", userGold); //ユーザー所持Gold
                    int userOrb = int.Parse(userInfo[0].orb);
                    int useOrb = 0;

                    //使用素材リスト作成用
                    List<Api.MaterialListEntity.MaterialList> materialList = new List<Api.MaterialListEntity.MaterialList>();
                    
                    // activeType 0 reads the active_skill_* fields and 1 reads the
                    // active_sub_skill_* fields. Any other value skips both branches, leaving
                    // materialList empty so no material slot is shown.
                    if (activeType == 0)
                    {
                        //スキル名
                        this._skillName.GetComponent<UILabel>().text = unit.active_skill_name;

                        //スキルID
                        _skillId = unit.active_skill_id;

                        //スキルレベル
                        this._nowSkillLv.GetComponent<UILabel>().text = unit.active_skill_lv;

                        // A null next level is taken as the level cap: the label shows "-" and
                        // _maxFlag is set. The next parameter is checked on its own below, so each
                        // label falls back to "-" independently.
                        if (unit.active_skill_next_lv != null)
                        {
                            this._nextSkillLv.GetComponent<UILabel>().text = unit.active_skill_next_lv;
                        }
                        else
                        {
                            this._nextSkillLv.GetComponent<UILabel>().text = "-";
                            this._maxFlag = true;
                        }

                        this._nowSkillParam.GetComponent<UILabel>().text = unit.active_skill_param;

                        if (unit.active_skill_next_param != null)
                        {
                            this._nextSkillParam.GetComponent<UILabel>().text = unit.active_skill_next_param;
                        }
                        else
                        {
                            this._nextSkillParam.GetComponent<UILabel>().text = "-";
                        }

                        //Gold
                        this._needGold.GetComponent<UILabel>().color = Color.white;
                        // When a cost exists, the button is disabled only if the balance is
                        // strictly lower. For example, 4,999 G against a 5,000 G cost greys the
                        // button and turns the cost red, while exactly 5,000 G leaves it enabled.
                        // A null cost shows "-" and disables the button regardless of the balance.
                        if (unit.need_active_skill_gold != null)
                        {
                            useGold = int.Parse(unit.need_active_skill_gold);
                            this._needGold.GetComponent<UILabel>().text = string.Format("{0:#,0} G", useGold);

                            if (userGold < useGold)
                            {
                                this._lvUpButton.GetComponent<UISprite>().color = Color.grey;
                                this._lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                                this._needGold.GetComponent<UILabel>().color = Color.red;
                            }
                        }
                        else
                        {
                            this._needGold.GetComponent<UILabel>().text = "-";
                            this._lvUpButton.GetComponent<UISprite>().color = Color.grey;
                            this._lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                        }
                        
                        //オーブ
                        if (unit.need_active_skill_money != null)
                        {
                            // The raw cost string goes into the public static _useOrb, while the
                            // parsed copy useOrb is used only for the comparison below.
                            _useOrb = unit.need_active_skill_money;
                            useOrb = int.Parse(unit.need_active_skill_money);
                            this._needOrb.GetComponent<UILabel>().text = string.Format("{0:#,0}", useOrb);

                            // This uses the same strict comparison as gold: only a balance below
                            // the cost disables the orb button. Material shortages found later
                            // never touch this button.
                            if (userOrb < useOrb)
                            {
                                this._lvUpOrbButton.GetComponent<UISprite>().color = Color.grey;
                                this._lvUpOrbButton.GetComponent<BoxCollider2D>().enabled = false;
                            }
                        }
                        else
                        {
                            this._needOrb.GetComponent<UILabel>().text = "-";
                            this._lvUpOrbButton.GetComponent<UISprite>().color = Color.grey;
                            this._lvUpOrbButton.GetComponent<BoxCollider2D>().enabled = false;
                        }

                        // The unit's material list is used as-is and must not be null, because its
                        // Count is read below.
                        materialList = unit.active_skill_matrial_list;
                    }
                    else if (activeType == 1)
                    {
                        //スキル名
                        this._skillName.GetComponent<UILabel>().text = unit.active_sub_skill_name;

                        //スキルID
                        _skillId = unit.active_sub_skill_id;

                        //スキルレベル
                        this._nowSkillLv.GetComponent<UILabel>().text = unit.active_sub_skill_lv;

                        // This has the same cap handling as the main skill: no next level shows
                        // "-" and sets _maxFlag.
                        if (unit.active_sub_skill_next_lv != null)
                        {
                            this._nextSkillLv.GetComponent<UILabel>().text = unit.active_sub_skill_next_lv;
                        }
                        else
                        {
                            this._nextSkillLv.GetComponent<UILabel>().text = "-";
                            this._maxFlag = true;
                        }

                        this._nowSkillParam.GetComponent<UILabel>().text = unit.active_sub_skill_param;

                        if (unit.active_sub_skill_next_param != null)
                        {
                            this._nextSkillParam.GetComponent<UILabel>().text = unit.active_sub_skill_next_param;
                        }
                        else
                        {
                            this._nextSkillParam.GetComponent<UILabel>().text = "-";
                        }
                        
                        //Gold
                        if (unit.need_active_sub_skill_gold != null)
                        {
                            // As for the main skill, only a balance strictly below the cost
                            // disables the level-up button, and a null cost shows "-" and disables
                            // it.
                            useGold = int.Parse(unit.need_active_sub_skill_gold);
                            this._needGold.GetComponent<UILabel>().text = string.Format("{0:#,0} G", int.Parse(unit.need_active_sub_skill_gold));

                            if (userGold < useGold)
                            {
                                this._lvUpButton.GetComponent<UISprite>().color = Color.grey;
                                this._lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                            }
                        }
                        else
                        {
                            this._needGold.GetComponent<UILabel>().text = "-";
                            this._lvUpButton.GetComponent<UISprite>().color = Color.grey;
                            this._lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                        }

                        //オーブ
                        if (unit.need_active_sub_skill_money != null)
                        {
                            _useOrb = unit.need_active_sub_skill_money;
                            // The string is parsed here for the comparison and parsed again for
                            // the label; both parses read the same field.
                            useOrb = int.Parse(unit.need_active_sub_skill_money);
                            this._needOrb.GetComponent<UILabel>().text = string.Format("{0:#,0}", int.Parse(unit.need_active_sub_skill_money));

                            if (userOrb < useOrb)
                            {
                                this._lvUpOrbButton.GetComponent<UISprite>().color = Color.grey;
                                this._lvUpOrbButton.GetComponent<BoxCollider2D>().enabled = false;
                            }
                        }
                        else
                        {
                            this._needOrb.GetComponent<UILabel>().text = "-";
                            this._lvUpOrbButton.GetComponent<UISprite>().color = Color.grey;
                            this._lvUpOrbButton.GetComponent<BoxCollider2D>().enabled = false;
                        }

                        materialList = unit.active_sub_skill_matrial_list;
                    }

                    //使用数カウント用
                    int useItemCount = 1;
                    // useItemCount is the 1-based position of the current material. Together with
                    // the total count, it picks which slot receives that material.
                    int materialListCount = materialList.Count;
                    bool itemLack = false;

                    foreach (Api.MaterialListEntity.MaterialList skillMaterial in materialList)
                    {
                        // itemLack is reset for each material, so each MaterialPanelView receives
                        // only its own shortage. The level-up button, once disabled by any
                        // shortage, stays disabled. For example, owning 2 of a material that needs
                        // 3 marks only that slot as lacking.
                        itemLack = false;

                        //アイテム不足データ判定
                        if (int.Parse(skillMaterial.material_count) < int.Parse(skillMaterial.need_count)) { this._lvUpButton.GetComponent<UISprite>().color = Color.grey; this._lvUpButton.GetComponent<BoxCollider2D>().enabled = false; itemLack = true; }

                        // Slots are assigned by the total count. One material goes to B at the
                        // centre. Two materials go to A and B, moved to x -25 and 25. Three fill
                        // A, B and C at -50, 0 and 50. With zero or more than three materials no
                        // slot is activated, although each shortage still disables the level-up
                        // button.
                        if (materialListCount == 1)
                        {
                            this._awakeMaterialB.SetActive(true);
                            this._awakeMaterialB.GetComponent<ViewLogic.MaterialPanelView>().Init(skillMaterial, contentsInfo, itemLack);
                            this._awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(skillMaterial.material_id, 3);
                        }
                        else if (materialListCount == 2)
                        {
                            if (useItemCount == 1)
                            {
                                this._awakeMaterialA.transform.localPosition = new Vector3(-25, 45, 0);
                                this._awakeMaterialA.SetActive(true);
                                this._awakeMaterialA.GetComponent<ViewLogic.MaterialPanelView>().Init(skillMaterial, contentsInfo, itemLack);
                                this._awakeMaterialA.GetComponent<FocusTarget>().SetUniqueId(skillMaterial.material_id, 3);
                            }
                            else if (useItemCount == 2)
                            {
                                this._awakeMaterialB.transform.localPosition = new Vector3(25, 45, 0);
                                this._awakeMaterialB.SetActive(true);
                                this._awakeMaterialB.GetComponent<ViewLogic.MaterialPanelView>().Init(skillMaterial, contentsInfo, itemLack);
                                this._awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(skillMaterial.material_id, 3);
                            }
                        }
                        else if (materialListCount == 3)
                        {
                            if (useItemCount == 1)
                            {
                                this._awakeMaterialA.SetActive(true);
                                this._awakeMaterialA.GetComponent<ViewLogic.MaterialPanelView>().Init(skillMaterial, contentsInfo, itemLack);
                                this._awakeMaterialA.GetComponent<FocusTarget>().SetUniqueId(skillMaterial.material_id, 3);
                            }
                            else if (useItemCount == 2)
                            {
                                this._awakeMaterialB.SetActive(true);
                                this._awakeMaterialB.GetComponent<ViewLogic.MaterialPanelView>().Init(skillMaterial, contentsInfo, itemLack);
                                this._awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(skillMaterial.material_id, 3);
                            }
                            else if (useItemCount == 3)
                            {
                                this._awakeMaterialC.SetActive(true);
                                this._awakeMaterialC.GetComponent<ViewLogic.MaterialPanelView>().Init(skillMaterial, contentsInfo, itemLack);
                                this._awakeMaterialC.GetComponent<FocusTarget>().SetUniqueId(skillMaterial.material_id, 3);
                            }
                        }

                        //アイテム数加算
                        useItemCount++;
                    }

                    // Stops after the first unit whose id matches, so a later entry with the same
                    // unit_id never overwrites the panel.
                    break;
                }
            }
        }
    }
}

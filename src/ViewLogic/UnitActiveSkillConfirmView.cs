/*
 * Fills the confirm panel for levelling up one of a unit's active skills, using the user data held
 * in StrengtheningViewManager, and enables or greys out the two level-up buttons: one paid in gold
 * and one in orbs. Init first resets both buttons and the three material panels, then finds the
 * unit by id. It fills the labels from either the main or the sub skill fields, depending on
 * activeType, and lays out up to three material panels centred on the row. The chosen skill id,
 * skill type and orb cost are kept in public static fields that are set on each Init call.
 */
using UnityEngine;
using static Api.UnitInfoEntity;
using System.Collections.Generic;

namespace ViewLogic
{
    public class UnitActiveSkillConfirmView : SingletonMonoBehaviourFast<UnitActiveSkillConfirmView>
    {
        [SerializeField]
        private GameObject _skillName;

        [SerializeField]
        private GameObject _nowSkillLv;

        [SerializeField]
        private GameObject _nextSkillLv;

        [SerializeField]
        private GameObject _nowSkillParam;

        [SerializeField]
        private GameObject _nextSkillParam;

        [SerializeField]
        private GameObject _needGold;

        [SerializeField]
        private GameObject _needOrb;

        [SerializeField]
        private GameObject _userGold;

        [SerializeField]
        private GameObject _lvUpButton;

        [SerializeField]
        private GameObject _lvUpOrbButton;

        [SerializeField]
        private GameObject _awakeMaterialA;

        [SerializeField]
        private GameObject _awakeMaterialB;

        [SerializeField]
        private GameObject _awakeMaterialC;

        /// <summary>
        /// Set true when the chosen skill has no next level; reset on each Init.
        /// </summary>
        private bool _maxFlag;

        /// <summary>
        /// Static copies of the last Init arguments, plus _useOrb, the orb cost string of the shown
        /// skill, which stays "0" when the skill has no orb cost.
        /// </summary>
        public static string _skillId = "0";
        public static int _activeType;
        public static string _useOrb = "0";


        /// <summary>
        /// activeType 0 reads the active_skill_* fields and 1 reads the active_sub_skill_* fields;
        /// any other value leaves the material list empty, so the skill labels keep their old text
        /// and both buttons stay enabled.
        /// </summary>
        public void Init(string unitId,string skillId, int activeType){
            _maxFlag = false;
            _skillId = skillId;
            _activeType = activeType;
            _useOrb = "0";

            // Both buttons start white and clickable, and every check below can only grey them
            // out, so a button ends up enabled only when none of its checks fails.
            _lvUpButton.GetComponent <UISprite>().color = UnityEngine.Color.white;
            _lvUpButton.GetComponent <BoxCollider2D>().enabled = true;

            _lvUpOrbButton.GetComponent <UISprite>().color = UnityEngine.Color.white;
            _lvUpOrbButton.GetComponent <BoxCollider2D>().enabled = true;

            _awakeMaterialA.SetActive(false);
            _awakeMaterialB.SetActive(false);
            _awakeMaterialC.SetActive(false);

            // Default three-slot layout at x = -50, 0 and 50; the two-material case moves A and B,
            // so these positions must be reset before each layout.
            _awakeMaterialA.transform.localPosition = new Vector3 (-50, 45, 0);
            _awakeMaterialB.transform.localPosition = new Vector3 (0, 45, 0);
            _awakeMaterialC.transform.localPosition = new Vector3 (50, 45, 0);


            // Reads the shared static user data, so Init must not run before
            // StrengtheningViewManager holds it, or these reads throw a NullReferenceException.
            List<Api.UserInfoEntity.UserInfo> tempUserInfoList = StrengtheningViewManager._strengtheningLocalUserData.user_info;
            List<Api.UnitInfoEntity.UnitInfo> tempUnitInfoList = StrengtheningViewManager._strengtheningLocalUserData.unit_list;
            List<Api.ContentsEntity.Contents> tempContents = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

            foreach (Api.UnitInfoEntity.UnitInfo unit in tempUnitInfoList) {
                if (unit.unit_id == unitId) {

                    // Gold and orbs come from the first user_info entry and are parsed with
                    // int.Parse, which throws on a null or non-numeric string.
                    int tempGold = int.Parse (tempUserInfoList[0].gold);
                    int NeedGold = 0;
                    // The {0:#,0} format groups thousands; for example, 1234567 shows as 1,234,567
                    // G in a comma-grouping culture, and 0 shows as 0 G.
                    _userGold.GetComponent<UILabel> ().text = string.Format ("{0:#,0} G", tempGold);

                    int tempOrb = int.Parse (tempUserInfoList[0].orb);
                    int NeedOrb = 0;
                    List<Api.MaterialListEntity.MaterialList> tempMaterialList = new List<Api.MaterialListEntity.MaterialList>();

                    if (activeType == 0) {

                        _skillName.GetComponent<UILabel> ().text = unit.active_skill_name;
                        _nowSkillLv.GetComponent<UILabel> ().text = unit.active_skill_lv;
                        // A null next level means the skill is at its cap: the label shows - and
                        // _maxFlag is set.
                        if (unit.active_skill_next_lv!= null){
                            _nextSkillLv.GetComponent<UILabel> ().text = unit.active_skill_next_lv;
                        } else {
                            _nextSkillLv.GetComponent<UILabel>().text = "-";
                            _maxFlag = true;
                        }

                        _nowSkillParam.GetComponent<UILabel> ().text = unit.active_skill_param;

                        if (unit.active_skill_next_param != null) {
                            _nextSkillParam.GetComponent<UILabel> ().text = unit.active_skill_next_param;
                        } else {
                            _nextSkillParam.GetComponent<UILabel> ().text = "-";
                        }


                        // Reset to white on each call, because a previous Init may have turned
                        // this label red.
                        _needGold.GetComponent<UILabel> ().color = UnityEngine.Color.white;
                        // A null gold cost disables the gold button outright. Otherwise the button
                        // is greyed when gold falls short, for example 900 held against a 1,000
                        // cost, and the cost turns red.
                        if (unit.need_active_skill_gold != null) {
                            NeedGold = int.Parse (unit.need_active_skill_gold);
                            _needGold.GetComponent<UILabel> ().text = string.Format ("{0:#,0} G", NeedGold);
                            if (tempGold < NeedGold){
                                _lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
                                _lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                                _needGold.GetComponent<UILabel> ().color = UnityEngine.Color.red;
                            }
                        } else {
                            _needGold.GetComponent<UILabel> ().text = "-";
                            _lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
                            _lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                        }

                        // The raw cost string goes to _useOrb. The orb button is greyed when orbs
                        // fall short or the cost is null, and the gold button does not depend on
                        // orbs.
                        if (unit.need_active_skill_money != null) {
                            _useOrb = unit.need_active_skill_money;
                            NeedOrb = int.Parse (unit.need_active_skill_money);
                            _needOrb.GetComponent<UILabel> ().text = string.Format ("{0:#,0}", NeedOrb);
                            if (tempOrb < NeedOrb){
                                _lvUpOrbButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
                                _lvUpOrbButton.GetComponent<BoxCollider2D>().enabled = false;
                            }
                        } else {
                            _needOrb.GetComponent<UILabel> ().text = "-";
                            _lvUpOrbButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
                            _lvUpOrbButton.GetComponent<BoxCollider2D>().enabled = false;
                        }

                        tempMaterialList = unit.active_skill_matrial_list;

                    } else if (activeType == 1) {

                        _skillName.GetComponent<UILabel> ().text = unit.active_sub_skill_name;
                        _nowSkillLv.GetComponent<UILabel> ().text = unit.active_sub_skill_lv;
                        if (unit.active_sub_skill_next_lv != null) {
                            _nextSkillLv.GetComponent<UILabel> ().text = unit.active_sub_skill_next_lv;
                        } else {
                            _nextSkillLv.GetComponent<UILabel>().text = "-";
                            _maxFlag = true;
                        }

                        _nowSkillParam.GetComponent<UILabel> ().text = unit.active_sub_skill_param;

                        if (unit.active_sub_skill_next_param != null) {
                            _nextSkillParam.GetComponent<UILabel> ().text = unit.active_sub_skill_next_param;
                        } else {
                            _nextSkillParam.GetComponent<UILabel> ().text = "-";
                        }


                        // Sub-skill costs follow the same button rules, but this branch never sets
                        // the cost label colour, so the label keeps whatever colour it last had.
                        if (unit.need_active_sub_skill_gold != null) {
                            NeedGold = int.Parse (unit.need_active_sub_skill_gold);
                            _needGold.GetComponent<UILabel> ().text = string.Format ("{0:#,0} G", int.Parse (unit.need_active_sub_skill_gold));
                            if (tempGold < NeedGold){
                                _lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
                                _lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                            }
                        } else {
                            _needGold.GetComponent<UILabel> ().text = "-";
                            _lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
                            _lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                        }

                        if (unit.need_active_sub_skill_money != null) {
                            _useOrb = unit.need_active_sub_skill_money;
                            NeedOrb = int.Parse (unit.need_active_sub_skill_money);
                            _needOrb.GetComponent<UILabel> ().text = string.Format ("{0:#,0}", int.Parse (unit.need_active_sub_skill_money));
                            if (tempOrb < NeedOrb){
                                _lvUpOrbButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
                                _lvUpOrbButton.GetComponent<BoxCollider2D>().enabled = false;
                            }
                        } else {
                            _needOrb.GetComponent<UILabel> ().text = "-";
                            _lvUpOrbButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
                            _lvUpOrbButton.GetComponent<BoxCollider2D>().enabled = false;
                        }
                        tempMaterialList = unit.active_sub_skill_matrial_list;
                    }

                    // cnt is the 1-based position of the material in the list and picks the slot;
                    // needMaterialCount picks the layout.
                    int cnt = 1;
                    int needMaterialCount = tempMaterialList.Count;
                    bool mFlag = false;
                    foreach (Api.MaterialListEntity.MaterialList material in tempMaterialList){

                        mFlag = false;
                        // A short material greys only the gold button, not the orb button, and
                        // mFlag is passed to its panel; for example, 2 held against 3 needed sets
                        // mFlag.
                        if (int.Parse(material.material_count) < int.Parse(material.need_count)){
                            _lvUpButton.GetComponent<UISprite>().color = UnityEngine.Color.grey;
                            _lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
                            mFlag = true;
                        }
                        // A single material uses the centre slot B at x = 0.
                        if (needMaterialCount == 1) {
                            _awakeMaterialB.SetActive(true);
                            _awakeMaterialB.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                            // Each panel's FocusTarget gets the material id tagged as a skill
                            // level-up use.
                            _awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.SkillLvUp);
                        } else if (needMaterialCount == 2) {

                            // Two materials sit at x = -25 and 25, centred on 0.
                            if (cnt == 1) {
                                _awakeMaterialA.transform.localPosition = new Vector3 (-25, 45, 0);
                                _awakeMaterialA.SetActive(true);
                                _awakeMaterialA.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                _awakeMaterialA.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.SkillLvUp);
                            } else if (cnt == 2){
                                _awakeMaterialB.transform.localPosition = new Vector3 (25, 45, 0);
                                _awakeMaterialB.SetActive(true);
                                _awakeMaterialB.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                _awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.SkillLvUp);
                            }
                        
                        } else if (needMaterialCount == 3) {
                            // Three materials use the default positions of -50, 0 and 50 set at
                            // the top of Init.
                            if (cnt == 1) {
                                _awakeMaterialA.SetActive(true);
                                _awakeMaterialA.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                _awakeMaterialA.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.SkillLvUp);
                            } else if (cnt == 2) {
                                _awakeMaterialB.SetActive(true);
                                _awakeMaterialB.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                _awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.SkillLvUp);
                            } else if (cnt == 3){
                                _awakeMaterialC.SetActive(true);
                                _awakeMaterialC.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                _awakeMaterialC.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.SkillLvUp);
                            }
                        }
                        // cnt advances even when no slot matches, so a fourth or later material is
                        // still checked for shortage but gets no panel.
                        cnt ++;
                    }
                    // Stops at the first unit with a matching id; if none matches, only the reset
                    // state at the top of Init is applied, and no labels are filled.
                    break;
                }
            }
        }

    }
}

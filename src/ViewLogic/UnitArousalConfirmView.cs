/*
 * Fills the confirm panel for awakening a unit, which raises its level cap, using the shared user
 * data in StrengtheningViewManager, and gates the awaken button on two conditions. Init shows the
 * current and next cap, the gold cost and up to three material panels for the unit's wakeup info.
 * It records in _maxFlag and _goldFlag whether the unit is capped or short of gold. The button
 * starts disabled and is enabled only by SetTrget, when a material is chosen while neither flag is
 * set; the chosen material id lives in a public static field.
 */
using UnityEngine;
using static Api.UnitInfoEntity;
using System.Collections.Generic;

namespace ViewLogic
{
    public class UnitArousalConfirmView : SingletonMonoBehaviourFast<UnitArousalConfirmView>
    {
        [SerializeField]
        private GameObject _unitName;

        [SerializeField]
        private GameObject _nowUnitLv;

        [SerializeField]
        private GameObject _nextUnitLv;

        [SerializeField]
        private GameObject _needGold;

        [SerializeField]
        private GameObject _userGold;

        [SerializeField]
        private GameObject _arousalButton;

        [SerializeField]
        private GameObject _awakeMaterialA;

        [SerializeField]
        private GameObject _awakeMaterialB;

        [SerializeField]
        private GameObject _awakeMaterialC;

        /// <summary>
        /// True when the wakeup info has no add_lv, meaning the unit cannot be awakened further; it
        /// blocks any selection in SetTrget.
        /// </summary>
        private bool _maxFlag;
        /// <summary>
        /// True when gold is short or no cost applies; it keeps the awaken button disabled even
        /// after a selection.
        /// </summary>
        private bool _goldFlag;

        /// <summary>
        /// Id of the material chosen through SetTrget; null until one is chosen, and cleared on
        /// every Init.
        /// </summary>
        public static string _materialId;
        /// <summary>
        /// The focus marker currently shown, kept so that the next selection or Init can hide it.
        /// </summary>
        private GameObject _focus; 

        public void Init(string unitId){
            _maxFlag = false;
            _goldFlag = false;

            // Unlike in the skill confirm view, the button starts disabled here, and only SetTrget
            // can enable it.
            _arousalButton.GetComponent <UISprite>().color = UnityEngine.Color.grey;
            _arousalButton.GetComponent <BoxCollider2D>().enabled = false;

            _awakeMaterialA.SetActive(false);
            _awakeMaterialB.SetActive(false);
            _awakeMaterialC.SetActive(false);

            _awakeMaterialA.transform.localPosition = new Vector3 (-50, 45, 0);
            _awakeMaterialB.transform.localPosition = new Vector3 (0, 45, 0);
            _awakeMaterialC.transform.localPosition = new Vector3 (50, 45, 0);

            // Clearing the selection and hiding the old focus marker means a reopened panel never
            // starts with a material chosen, so SetTrget treats the first pick as a new one.
            if (_materialId != null) {
                _materialId = null;
            }

            if(_focus != null){
                _focus.SetActive(false);
            }

            List<Api.UserInfoEntity.UserInfo> tempUserInfoList = StrengtheningViewManager._strengtheningLocalUserData.user_info;
            List<Api.UnitInfoEntity.UnitInfo> tempUnitInfoList = StrengtheningViewManager._strengtheningLocalUserData.unit_list;
            List<Api.ContentsEntity.Contents> tempContents = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
            
            foreach (Api.UnitInfoEntity.UnitInfo unit in tempUnitInfoList) {
                if (unit.unit_id == unitId) {

                    _unitName.GetComponent<UILabel> ().text = unit.unit_name;
                    // The current max level is shown as the "now" value and is also the base for
                    // the next one; int.Parse throws if it is null or non-numeric.
                    int tempUnitMaxLv = int.Parse(unit.unit_max_lv);
                    _nowUnitLv.GetComponent<UILabel> ().text = unit.unit_max_lv;
                    
                    int tempGold = int.Parse (tempUserInfoList[0].gold);
                    int NeedGold = 0;
                    _userGold.GetComponent<UILabel> ().text = string.Format ("{0:#,0} G", tempGold);

                    // Every wakeup entry rewrites the same labels and panels, so with several
                    // entries the last one is what shows, while a flag set by any entry stays
                    // true.
                    foreach (Api.UnitInfoEntity.WakeupInfo wakeup in unit.wakeup_info){

                        // MaxLvの設定
                        if (wakeup.add_lv != null) {
                            // The next cap is add_lv added to the current cap; for example, max lv
                            // 50 and add_lv "10" show 60.
                            _nextUnitLv.GetComponent<UILabel> ().text = (int.Parse(wakeup.add_lv)+tempUnitMaxLv).ToString();
                        } else {
                            _nextUnitLv.GetComponent<UILabel>().text = "-";
                            _maxFlag = true;
                        }

                        // G(MAX_LVのとき null になるので条件付き)
                        _needGold.GetComponent<UILabel> ().color = UnityEngine.Color.white;
                        // The cost is parsed only when add_lv is present, since gold is null at
                        // max level. A missing cost, or too little gold (for example 800 held
                        // against 1,000), sets _goldFlag.
                        if (wakeup.add_lv != null) {
                            NeedGold = int.Parse (wakeup.gold);
                            _needGold.GetComponent<UILabel> ().text = string.Format ("{0:#,0} G", NeedGold);
                            if (tempGold < NeedGold){
                                _goldFlag = true;
                                _needGold.GetComponent<UILabel> ().color = UnityEngine.Color.red;
                            }
                        } else {
                            _needGold.GetComponent<UILabel> ().text = "-";
                            _goldFlag = true;
                        }

                        // cnt is the 1-based slot index and restarts for each wakeup entry.
                        int cnt = 1;

                        int needMaterialCount = wakeup.material_list.Count;
                        bool mFlag = false;
                        foreach (Api.MaterialListEntity.MaterialList material in wakeup.material_list){
                            
                            mFlag = false;
                            // In each slot, a material the user holds too few of gets its panel
                            // collider disabled and mFlag passed to its panel. Holding enough
                            // re-enables the collider, which an earlier Init may have disabled.
                            if (needMaterialCount == 1) {

                                if (int.Parse(material.material_count) < int.Parse(material.need_count)){
                                    _awakeMaterialB.GetComponent <BoxCollider2D>().enabled = false;
                                    mFlag = true;
                                } else {
                                    _awakeMaterialB.GetComponent <BoxCollider2D>().enabled = true;
                                }

                                _awakeMaterialB.SetActive(true);
                                _awakeMaterialB.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                // The FocusTarget is tagged with the material id as an arousal
                                // use.
                                _awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.UnitArousal);
                            } else if (needMaterialCount == 2) {
                                
                                if (cnt == 1) {

                                    if (int.Parse(material.material_count) < int.Parse(material.need_count)){
                                        _awakeMaterialA.GetComponent <BoxCollider2D>().enabled = false;
                                        mFlag = true;
                                    } else {
                                        _awakeMaterialA.GetComponent <BoxCollider2D>().enabled = true;
                                    }

                                    // Two materials are placed at x = -25 and 25; one uses B at 0,
                                    // and three use the default positions of -50, 0 and 50.
                                    _awakeMaterialA.transform.localPosition = new Vector3 (-25, 45, 0);
                                    _awakeMaterialA.SetActive(true);
                                    _awakeMaterialA.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                    _awakeMaterialA.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.UnitArousal);
                                } else if (cnt == 2){

                                    if (int.Parse(material.material_count) < int.Parse(material.need_count)){
                                        _awakeMaterialB.GetComponent <BoxCollider2D>().enabled = false;
                                        mFlag = true;
                                    } else {
                                        _awakeMaterialB.GetComponent <BoxCollider2D>().enabled = true;
                                    }

                                    _awakeMaterialB.transform.localPosition = new Vector3 (25, 45, 0);
                                    _awakeMaterialB.SetActive(true);
                                    _awakeMaterialB.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                    _awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.UnitArousal);
                                }
                                
                            } else if (needMaterialCount == 3) {
                                if (cnt == 1) {

                                    if (int.Parse(material.material_count) < int.Parse(material.need_count)){
                                        _awakeMaterialA.GetComponent <BoxCollider2D>().enabled = false;
                                        mFlag = true;
                                    } else {
                                        _awakeMaterialA.GetComponent <BoxCollider2D>().enabled = true;
                                    }

                                    _awakeMaterialA.SetActive(true);
                                    _awakeMaterialA.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                    _awakeMaterialA.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.UnitArousal);
                                } else if (cnt == 2) {

                                    if (int.Parse(material.material_count) < int.Parse(material.need_count)){
                                        _awakeMaterialB.GetComponent <BoxCollider2D>().enabled = false;
                                        mFlag = true;
                                    } else {
                                        _awakeMaterialB.GetComponent <BoxCollider2D>().enabled = true;
                                    }

                                    _awakeMaterialB.SetActive(true);
                                    _awakeMaterialB.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                    _awakeMaterialB.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.UnitArousal);
                                } else if (cnt == 3){

                                    if (int.Parse(material.material_count) < int.Parse(material.need_count)){
                                        _awakeMaterialC.GetComponent <BoxCollider2D>().enabled = false;
                                        mFlag = true;
                                    } else {
                                        _awakeMaterialC.GetComponent <BoxCollider2D>().enabled = true;
                                    }

                                    _awakeMaterialC.SetActive(true);
                                    _awakeMaterialC.GetComponent<MaterialPanelView>().Init(material,tempContents,mFlag);
                                    _awakeMaterialC.GetComponent<FocusTarget>().SetUniqueId(material.material_id, (int)FocusTarget.UseType.UnitArousal);
                                }
                            }
                            // With more than three materials, the extra ones get no panel.
                            cnt ++;
                        }
                    }
                    // Stops at the first matching unit; with no match, the panel keeps only the
                    // reset state.
                    break;
                }
            }
        }
        /// <summary>
        /// Takes a material id and its focus marker, and does nothing when that material is already
        /// selected or the unit is at max. Otherwise it plays a sound, moves the focus marker to
        /// the new target and records it. It checks no material counts itself.
        /// </summary>
        public void SetTrget(string materialId, GameObject focus){
            
            if (_materialId != materialId && ! _maxFlag){
                CriSoundManager.sePlayCue(CriSoundManager.CueSheet.SE_9105);
                if(_focus != null){
                    _focus.SetActive(false);
                }
                focus.SetActive(true);
                _materialId = materialId;
                _focus = focus;

                // A selection alone never enables the button while _goldFlag is set, and once the
                // button is enabled, only the next Init disables it again.
                if (! _goldFlag) {
                    _arousalButton.GetComponent <UISprite>().color = UnityEngine.Color.white;
                    _arousalButton.GetComponent <BoxCollider2D>().enabled = true;
                }
            }
        }
    }
}

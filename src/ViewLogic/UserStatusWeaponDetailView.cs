/*
 * Shows the detail panel for one weapon. Init looks the ID up in the cached user status weapon
 * list and fills the image, rarity stars, stats, passive skill and special-attack text from the
 * first match. If no weapon has that ID, nothing on the panel changes. The image is loaded through
 * the content download engine using the cached contents list.
 */
using UnityEngine;
using System.Collections.Generic;
using ViewLogic;

namespace ViewLogic
{
    public class UserStatusWeaponDetailView : SingletonMonoBehaviourFast<UserStatusWeaponDetailView>
    {
        #region serialize variables

        [SerializeField] private Helper.ContentDownloadEngine _contentDownloadEngine;
        [SerializeField] private UITexture _weaponTexture;
        [SerializeField] private UILabel _weaponLv;
        [SerializeField] private UILabel _weaponName;
        [SerializeField] private Transform _rarity;
        [SerializeField] private UILabel _hp;
        [SerializeField] private UILabel _sp;
        [SerializeField] private UILabel _atk;
        [SerializeField] private UILabel _agi;
        [SerializeField] private UILabel _def;
        [SerializeField] private UILabel _passiveSkill;
        [SerializeField] private UILabel _specialTargetName;
        [SerializeField] private UILabel _specialEffect;

        #endregion

        public void Init(string weaponId)
        {
            //枠画像、属性画像、画像
            List<Api.ContentsEntity.Contents> cs = UserStatusViewManager.UserStatusLocalData.contents_list;
            foreach (var l in UserStatusViewManager.UserStatusLocalData.weapon_list)
            {
                if (l.weapon_id == weaponId)
                {
                    if (this._weaponTexture != null)
                    {
                        int contentType = 361;
                        // Clearing the texture first keeps the previous weapon's image from
                        // staying on the panel while the new one is requested.
                        this._weaponTexture.mainTexture = null;

                        _contentDownloadEngine.TexureLoadSet(l.weapon_id, contentType, cs,
                            this._weaponTexture.gameObject, "L");
                    }

                    if (_rarity != null)
                    {
                        // All stars are hidden first so a lower rarity does not keep stars from an
                        // earlier weapon; then the first N are shown, e.g. rarity "3" shows
                        // children 0 to 2.
                        for (int i = 0; i < this._rarity.childCount; i++)
                        {
                            this._rarity.GetChild(i).gameObject.SetActive(false);
                        }

                        // int.Parse throws on a non-numeric rarity, and the rarity must not exceed
                        // the number of star children.
                        for (int i = 0; i < int.Parse(l.weapon_rarity); i++)
                        {
                            this._rarity.GetChild(i).gameObject.SetActive(true);
                        }
                    }
                    _weaponName.text = l.weapon_name;
                    _weaponLv.text = l.weapon_lv;
                    _hp.text = l.weapon_hp;
                    _sp.text = l.weapon_sp;
                    _atk.text = l.weapon_atk;
                    _agi.text = l.weapon_agi;
                    _def.text = l.weapon_def;

                    // Only null gets the "なし" placeholder; an empty description shows as blank.
                    if (l.passive_skill_description == null)
                    {
                        _passiveSkill.text = "なし";
                    }
                    else
                    {
                        _passiveSkill.text = l.passive_skill_description;
                    }

                    //武器特攻 対象と特攻効果表記
                    if (l.special_target_name != null && l.special_target_name != string.Empty)
                    {
                        _specialTargetName.text = "対象："+ l.special_target_name;
                        _specialEffect.text = l.special_effect;
                    }
                    else
	                {
                        _specialTargetName.text = string.Empty;
                        _specialEffect.text = string.Empty;
	                }

                    // Stops at the first matching ID, so duplicates later in the list are ignored.
                    break;
                }
            }
        }
    }
}

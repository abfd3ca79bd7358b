/*
 * Fills the weapon detail panel for one weapon id. It scans the weapon list in the shared
 * StrengtheningViewManager local user data and writes the matching weapon's texture, name, rarity
 * stars, stat bonuses, passive skill text and level. Any widget field left unassigned is skipped.
 * Only the first weapon with that id is shown, and if no weapon matches, the panel keeps whatever
 * it showed before.
 */
using UnityEngine;
using static Api.StrengtheningEntity;
using static Api.ContentsEntity;

namespace ViewLogic
{
    public class StrengtheningWeaponDetailView : SingletonMonoBehaviourFast<StrengtheningWeaponDetailView>
    {

        [SerializeField]
        private UITexture _weaponTexture;

        [SerializeField]
        private UILabel _weaponLv;

        [SerializeField]
        private UILabel _weaponName;

        [SerializeField]
        private Transform _rarity;

        [SerializeField]
        private UILabel _hp;

        [SerializeField]
        private UILabel _sp;

        [SerializeField]
        private UILabel _atk;

        [SerializeField]
        private UILabel _agi;

        [SerializeField]
        private UILabel _def;

        [SerializeField]
        private UILabel _passiveSkill;

        public void Init(string weaponId)
        {
            // The contents list is read once and passed to the texture lookup, which needs it
            // alongside the weapon id and the unit type.
            var contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
            foreach (Api.WeaponInfoEntity.WepontList weapon in StrengtheningViewManager._strengtheningLocalUserData.weapon_list)
            {
                if (weapon.weapon_id == weaponId)
                {
                    if (_weaponTexture != null)
                    {
                        var unitType = 361;
                        // Requests the weapon's texture with unit type 361 and the contents list.
                        // The size, the numeric argument and "L" are passed unchanged to
                        // ContentsHandler.
                        var texture = Helper.ContentsHandler.UnitTextueMaterial(weapon.weapon_id, unitType.ToString(), contentsList, 170, 170, 5, "L");
                        _weaponTexture.mainTexture = texture;
                    }
                    if (_weaponName != null)
                    {
                        _weaponName.text = weapon.weapon_name;
                    }
                    if (_rarity != null)
                    {
                        // Every star child is hidden first, so a weapon with fewer stars doesn't
                        // keep stars left over from the weapon shown before.
                        for (var i = 0; i < _rarity.childCount; i++)
                        {
                            _rarity.GetChild(i).gameObject.SetActive(false);
                        }
                        // weapon_rarity must parse as an integer no larger than the number of star
                        // children. For example, "3" activates children 0, 1 and 2.
                        for (var i = 0; i < int.Parse(weapon.weapon_rarity); i++)
                        {
                            _rarity.GetChild(i).gameObject.SetActive(true);
                        }
                    }
                    if (_hp != null)
                    {
                        // Stats are shown as bonuses with a leading plus, so a weapon_hp of 120
                        // becomes "+120".
                        _hp.text = "+" + weapon.weapon_hp;
                    }
                    if (_sp != null)
                    {
                        _sp.text = "+" + weapon.weapon_sp;
                    }
                    if (_atk != null)
                    {
                        _atk.text = "+" + weapon.weapon_atk;
                    }
                    if (_agi != null)
                    {
                        _agi.text = "+" + weapon.weapon_agi;
                    }
                    if (_def != null)
                    {
                        _def.text = "+" + weapon.weapon_def;
                    }
                    if (_passiveSkill != null)
                    {
                        _passiveSkill.text = weapon.passive_skill_description;
                    }
                    if (_weaponLv != null)
                    {
                        _weaponLv.text = "Lv." + weapon.weapon_lv;
                    }
                    // Stops at the first weapon whose id matches, so a duplicate id later in the
                    // list is never shown.
                    break;
                }
            }
        }
    }
 }

/*
 * Fills the awakening header for one weapon from the cached user data in StrengtheningViewManager.
 * Init scans weapon_list for the matching weapon_id and writes its icon, rarity, level, stats and
 * awakening ranks into the serialized widgets. It then builds the awakening cost panel and picks
 * which of the two buttons is active. If any wakeup_info entry lacks add_lv, the header switches
 * to its fully awakened state and Init returns early. Otherwise the cost and materials come from
 * wakeup_info[0], and the enabled button shows only when both gold and every needed material
 * suffice.
 */
using UnityEngine;

namespace ViewLogic
{
    public class WeaponArousalHeaderView : SingletonMonoBehaviourFast<WeaponArousalHeaderView>
    {
		[SerializeField] private UITexture _weaponIcon;
		[SerializeField] private UILabel _weaponLv;
		[SerializeField] private UILabel _weaponLvMax;
		[SerializeField] private UILabel _weraponName;
		[SerializeField] private UILabel _passiveSkillDescription;
		[SerializeField] private UILabel _hp;
		[SerializeField] private UILabel _sp;
		[SerializeField] private UILabel _atk;
		[SerializeField] private UILabel _def;
		[SerializeField] private UILabel _agi;
		[SerializeField] private UILabel _needsGold;
		[SerializeField] private GameObject _materials;
		[SerializeField] private Transform _rarity;
		[SerializeField] private GameObject _headerLeft;
		[SerializeField] private GameObject _lvMaxLabel;
		[SerializeField] private UILabel _weaponIdLabel;
		[SerializeField] private Transform _weaponList_1;
		[SerializeField] private Transform _weaponList_2;
		[SerializeField] private Transform _weaponArousalButton;
		[SerializeField] private Transform _notWeaponArousalButton;
		[SerializeField] private UILabel _arousalCurrentVariable;
		[SerializeField] private UILabel _arousalMaxVariable;
		[SerializeField] private UILabel _arousalMaxLabel;

        public void Init(string weaponId)
        {
            var contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

            // The loop does not stop at the first match, so every entry with this weapon_id is
            // rendered in turn, each overwriting the last, unless the early return below ends
            // Init.
            foreach (var weaponData in StrengtheningViewManager._strengtheningLocalUserData.weapon_list)
            {
                if (weaponData.weapon_id == weaponId)
                {
					// Button(汎用)
					if( _weaponArousalButton != null && _notWeaponArousalButton != null )
					{						
						// Each call starts with the enabled button showing, and later checks
						// switch to the disabled one, so a previous weapon's button state never
						// carries over.
						_weaponArousalButton.gameObject.SetActive(true);
						_notWeaponArousalButton.gameObject.SetActive(false);
					}

					// id
					if (_weaponIdLabel != null)
					{
                        _weaponIdLabel.gameObject.name = weaponId;
						_weaponIdLabel.text = weaponId;
					}

					// アイコン
					if (_weaponIcon != null)
					{
						var materialId   = 361.ToString();
						// The icon texture is built by Helper.ContentsHandler from contents_list,
						// keyed by weapon_id; the remaining arguments are fixed for this header
						// icon.
						var texture      = Helper.ContentsHandler.UnitTextueMaterial(weaponData.weapon_id, materialId, contentsList, 50, 50, 5, "S");
						_weaponIcon.mainTexture = texture;
					}

					// レア度
					if (_rarity != null)
					{
                        // レア度全削除.
						for (var i = 0; _rarity.childCount > i; ++i)
						{
							_rarity.GetChild(i).gameObject.SetActive(false);
						}
						
						// レア度表示
						for (var i = 0; int.Parse(weaponData.weapon_rarity) > i; ++i)
						{
							var rarity = _rarity.GetChild(i);
							rarity.gameObject.SetActive(true);
						}
					}

					// レベル
					if( _weaponLv != null )
					{
						_weaponLv.text =  weaponData.weapon_lv;
					}

					// レベル上限
					if (_weaponLvMax != null)
					{
						_weaponLvMax.text =  weaponData.weapon_max_lv;
					}

					// 武器名
					if (_weraponName != null)
					{
						_weraponName.text = weaponData.weapon_name;
					}

					// 武器名
					if (_weraponName != null)
					{
						_weraponName.text = weaponData.weapon_name;
					}

					// 解説文
					if (_passiveSkillDescription != null)
					{
						// Only null falls back to the fixed no-skill text; an empty string is
						// shown as is and leaves the label blank.
						if (weaponData.passive_skill_description == null)
						{
							_passiveSkillDescription.text = "パッシブスキルなし";
						}
						else
						{
							_passiveSkillDescription.text = weaponData.passive_skill_description;
						}
					}

					// HP
					if (_hp != null)
					{
						_hp.text = weaponData.weapon_hp;
					}

					// SP
					if (_sp != null)
					{
						_sp.text = weaponData.weapon_sp;
					}

					// ATTACK
					if (_atk != null)
					{
						_atk.text = weaponData.weapon_atk;
					}

					// DEF
					if (_def != null)
					{
						_def.text = weaponData.weapon_def;
					}

					// AGI
					if (_agi != null)
					{
						_agi.text = weaponData.weapon_agi;
					}

					if (_arousalCurrentVariable != null)
					{
						_arousalCurrentVariable.text = weaponData.weapon_awake_rank;
					}

					if (_arousalMaxVariable != null)
					{
						// wakeup_info[0] is read unguarded here, so the weapon must carry at least
						// one awakening entry.
						_arousalMaxVariable.text = weaponData.wakeup_info[0].max_awake_rank;
					}

                    // 素材.
					if (_needsGold != null && _materials != null && _headerLeft != null && _lvMaxLabel != null )
					{
						_materials.SetActive(true);
						_headerLeft.SetActive(true);
						_lvMaxLabel.SetActive(false);

                        // One entry with a null or empty add_lv is enough to treat the weapon as
                        // fully awakened; the return inside ends Init entirely and skips the cost
                        // logic below.
                        for (int i = 0; i < weaponData.wakeup_info.Count; i++)
                        {
                            if (weaponData.wakeup_info[i].add_lv == null || weaponData.wakeup_info[i].add_lv == "")
                            {
								if (_weaponArousalButton != null && _notWeaponArousalButton != null)
								{
									_weaponArousalButton.gameObject.SetActive(false);
									_notWeaponArousalButton.gameObject.SetActive(true);
								}

								if ( _arousalMaxLabel != null )
								{
									_arousalMaxLabel.gameObject.SetActive(true);
								}

								if (_materials != null )
								{
									_materials.SetActive(false);
								}
								_needsGold.text = " --------- ";
								return;
                            }
                        }

						// Both gold values arrive as strings. The cost comes from wakeup_info[0]
						// and the user's gold from user_info[0].
						int _needsMoney = int.Parse(weaponData.wakeup_info[0].gold);
						int _useMoney = int.Parse(StrengtheningViewManager._strengtheningLocalUserData.user_info[0].gold);
						if (_needsMoney > _useMoney)
						{
							// 汎用> ボタン
							if (_weaponArousalButton != null && _notWeaponArousalButton != null )
							{
								_weaponArousalButton.gameObject.SetActive(false);
								_notWeaponArousalButton.gameObject.SetActive(true);
							}
						}
						// "{0:#,0}" adds group separators, so 12345 becomes "12,345" under a
						// culture that uses commas.
						_needsGold.text = string.Format("{0:#,0}", _needsMoney);


						if (_arousalMaxLabel != null)
						{
							_arousalMaxLabel.gameObject.SetActive(false);
						}

						if (_materials != null)
						{
							_materials.SetActive(true);
						}

						// Every material slot is hidden before filling, so slots for materials not
						// needed now stay hidden.
						for (var i = 0; i < _materials.transform.childCount; ++i)
						{
							_materials.transform.GetChild(i).gameObject.SetActive(false);
						}

						// The flag starts as the result of the gold check and the material checks
						// below can only lower it. The button ends enabled only when gold and all
						// materials suffice.
						bool materialCountBool = _needsMoney <= _useMoney;

						for (var targetIndex = 0; targetIndex < weaponData.wakeup_info[0].material_list.Count; targetIndex++)
						{
							// Materials with need_count "0" are skipped and their slot stays
							// hidden. Slots are addressed by targetIndex, so a skipped material
							// leaves a gap at its position, and _materials needs at least as many
							// children as material_list has entries.
							if (weaponData.wakeup_info[0].material_list[targetIndex].need_count == "0")
							{
								continue;
							}

							var needCount = int.Parse(weaponData.wakeup_info[0].material_list[targetIndex].need_count);
							var havingMaterial = int.Parse(weaponData.wakeup_info[0].material_list[targetIndex].material_count);

							if (needCount > havingMaterial)
							{
								materialCountBool = false;
							}

							_materials.transform.GetChild(targetIndex).gameObject.SetActive(true);

							// Each slot expects child 0 to hold a UITexture icon, child 1 the
							// needed-count label and child 2 the owned-count label.
							var icon = _materials.transform.GetChild(targetIndex).GetChild(0).GetComponent<UITexture>();

							var materialId = 363.ToString();
							var texture = Helper.ContentsHandler.UnitTextueMaterial(weaponData.wakeup_info[0].material_list[targetIndex].material_id, materialId, contentsList, 40, 40, 0, "");
							icon.mainTexture = texture;

							var necessaryAmount = _materials.transform.GetChild(targetIndex).GetChild(1).GetComponent<UILabel>();
							necessaryAmount.text = weaponData.wakeup_info[0].material_list[targetIndex].need_count;

							var haveAmount = _materials.transform.GetChild(targetIndex).GetChild(2).GetComponent<UILabel>();
							haveAmount.text = weaponData.wakeup_info[0].material_list[targetIndex].material_count;

							// The grid is enabled inside the loop, so it is switched on only when
							// at least one material is shown.
							_materials.GetComponent<UIGrid>().enabled = true;
						}

						// This final decision overrides the earlier gold-only toggle, using the
						// combined result for gold and materials.
						if (_weaponArousalButton != null && _notWeaponArousalButton != null) {
							if (materialCountBool) {
								_weaponArousalButton.gameObject.SetActive(true);
								_notWeaponArousalButton.gameObject.SetActive(false);
							}
							else if (!materialCountBool) {
								_weaponArousalButton.gameObject.SetActive(false);
								_notWeaponArousalButton.gameObject.SetActive(true);
							}
						}
					}
				}
            }
        }
    }
}

/*
 * Fills the level-up header for one weapon from the cached data in StrengtheningViewManager. Init
 * finds the weapon in weapon_list, writes its icon, rarity, level, stats and description, then
 * builds the cost panel for the next level. GetNextUpNeedsMaterial supplies the matching level
 * master row, NeedsMaterialMake turns that row's three material amounts into material-id keys, and
 * GetUserUseMaterialByKey finds how many of each the user owns. The button starts enabled and
 * switches to the disabled one whenever gold or any material falls short. A weapon already at its
 * maximum level shows the max label instead of materials.
 */
using Api;
using static Api.StrengtheningEntity;
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
    public class WeaponHeaderView : SingletonMonoBehaviourFast<WeaponHeaderView>
    {
		[SerializeField] private UITexture _weaponIcon;
		[SerializeField] private UILabel _weaponLv;
		[SerializeField] private UILabel _weaponMaxLv;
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
		[SerializeField] private Transform _weaponStrengtheningButton;
		[SerializeField] private Transform _notWeaponStrengtheningButton;
		[SerializeField] private Transform _weaponList_1;
		[SerializeField] private Transform _weaponList_2;

		/// <summary>
		/// Holds the owned count of the material being checked. It is overwritten for each
		/// material, so it only carries meaning inside the material loop.
		/// </summary>
		int useCount;

        public void Init(string weaponId)
        {
			// Clears the count left over from a previous call.
			useCount = 0;

            var contentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

            foreach (var weaponData in StrengtheningViewManager._strengtheningLocalUserData.weapon_list)
            {
                if (weaponData.weapon_id == weaponId)
                {
					// Button(汎用)
					if( _weaponStrengtheningButton != null && _notWeaponStrengtheningButton )
					{						
						_weaponStrengtheningButton.gameObject.SetActive(true);
						_notWeaponStrengtheningButton.gameObject.SetActive(false);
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
					if (_weaponMaxLv != null)
					{
						_weaponMaxLv.text =  weaponData.weapon_max_lv;
					}

					// 武器名
					if (_weraponName != null)
					{
						_weraponName.text = weaponData.weapon_name;
					}

					// 解説文
					if (_passiveSkillDescription != null)
					{
						// Only null falls back to the fixed no-skill text; an empty description
						// leaves the label blank.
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

                    // 素材.
					if (_needsGold != null && _materials != null && _headerLeft != null && _lvMaxLabel != null )
					{
						// Both levels are parsed from strings. A current level equal to or above
						// the maximum goes to the max-level branch.
						if( int.Parse(weaponData.weapon_lv) < int.Parse(weaponData.weapon_max_lv) )
						{
							_materials.SetActive(true);
							_headerLeft.SetActive(true);
							_lvMaxLabel.SetActive(false);

							// For example, weapon_lv "9" looks up the master row for level "10"
							// under weapon_lv_type_id.
							var weaponLvUp  = int.Parse(weaponData.weapon_lv) + 1;
							var weaponLvOne = GetNextUpNeedsMaterial(weaponData.weapon_lv_type_id, weaponLvUp.ToString());

							if (weaponLvOne != null) {
								var needMoney = int.Parse(weaponLvOne.gold);
								var userMoney = int.Parse(StrengtheningViewManager._strengtheningLocalUserData.user_info[0].gold);
                                // A gold shortage only ever switches to the disabled button, and
                                // nothing later in Init switches it back, so any shortage found
                                // keeps it disabled.
                                if( needMoney > userMoney )
                                {
									// Button(汎用)
									if (_notWeaponStrengtheningButton != null )
									{
										_notWeaponStrengtheningButton.gameObject.SetActive(true);
										_weaponStrengtheningButton.gameObject.SetActive(false);
									}         
                                }
								_needsGold.text = string.Format("{0:#,0}", needMoney);

								// All slots are hidden first, so slots filled for a previous
								// weapon or level don't linger.
								for (var i = 0; i < _materials.transform.childCount; ++i)
								{
									_materials.transform.GetChild(i).gameObject.SetActive(false);
								}


								// This separate slot counter advances only for shown materials.
								// Needed materials therefore fill slots 0, 1 and 2 without gaps,
								// even when some amount is "0".
								var index = 0;

								if ( NeedsMaterialMake(weaponLvOne, weaponData.weapon_style_type_id).Count > 0 )
								{
									foreach (var necessaryMaterial in NeedsMaterialMake(weaponLvOne, weaponData.weapon_style_type_id))
									{
										// An amount of "0" means the material is not needed at
										// this level, so it gets neither a slot nor an ownership
										// check.
										if ( necessaryMaterial.Value == "0")
										{
											continue;
										}

										var needCount = int.Parse(necessaryMaterial.Value);

										// A material the user lacks comes back as a fresh
										// MaterialList, and a null material_count is treated as
										// owning 0.
										if( GetUserUseMaterialByKey(necessaryMaterial.Key).material_count != null)
										{
											useCount = int.Parse(GetUserUseMaterialByKey(necessaryMaterial.Key).material_count);
										}
										else
										{
											useCount = 0;
										}

										if( needCount > useCount )
										{
											//弾く-> ボタン
											if( _weaponStrengtheningButton != null && _notWeaponStrengtheningButton )
											{						
												_weaponStrengtheningButton.gameObject.SetActive(false);
												_notWeaponStrengtheningButton.gameObject.SetActive(true);
											}   
										}

										// Every needed material's slot is shown with its icon, owned
										// or not, as in the awakening headers.
										_materials.transform.GetChild(index).gameObject.SetActive(true);

										var icon = _materials.transform.GetChild(index).GetChild(0).GetComponent<UITexture>();

										var materialId = 363.ToString();
										var texture = Helper.ContentsHandler.UnitTextueMaterial(necessaryMaterial.Key, materialId, contentsList, 40, 40, 0, "");
										icon.mainTexture = texture;

										var necessaryAmount = _materials.transform.GetChild(index).GetChild(1).GetComponent<UILabel>();
										// The labels show the parsed needed count and useCount, so
										// a material the user lacks reads "0".
										necessaryAmount.text = needCount.ToString();

										var haveAmount = _materials.transform.GetChild(index).GetChild(2).GetComponent<UILabel>();
										haveAmount.text = useCount.ToString();

										index++;
									}
								}

								else
								{
									// 弾く-> ボタン
									if (_weaponStrengtheningButton != null && _notWeaponStrengtheningButton)
									{
										_weaponStrengtheningButton.gameObject.SetActive(false);
										_notWeaponStrengtheningButton.gameObject.SetActive(true);
									}
								}

								// Runs after every slot has been toggled for this level.
								_materials.GetComponent<UIGrid>().enabled = true;
							}
						}
						else if( _headerLeft != null && _lvMaxLabel != null && _materials != null )
						{
							// 弾く-> ボタン
							if (_weaponStrengtheningButton != null && _notWeaponStrengtheningButton)
							{
								// At max level there is nothing to pay: the button is disabled,
								// the gold text cleared, the materials hidden and the max label
								// shown.
								_weaponStrengtheningButton.gameObject.SetActive(false);
								_notWeaponStrengtheningButton.gameObject.SetActive(true);
							}   

							if (_needsGold != null)
							{
								_needsGold.text = string.Empty;
							}
							_materials.SetActive(false);
							_lvMaxLabel.SetActive(true);
							_headerLeft.SetActive(true);
						}
						else
						{
							Debug.LogError(" コンポーネントが、外れています。 ");
						}
					}
				}
            }
        }

		private WepontLvList GetNextUpNeedsMaterial(string lvTypeId, string targetLv)
		{
			// This default is returned when the master data is null or when no row matches both
			// lv_type_id and lv; otherwise the first matching row wins.
			var targetWepoonLv = new WepontLvList();

			if (StrengtheningViewManager._localWeaponLvMasterData != null)
			{
				foreach (var weaponData in StrengtheningViewManager._localWeaponLvMasterData)
				{
					if (weaponData.lv_type_id == lvTypeId && weaponData.lv == targetLv)
					{
						targetWepoonLv = weaponData;
						break;
					}
				}
			}
			return targetWepoonLv;
		}

		private Dictionary<string, string> NeedsMaterialMake(WepontLvList weaponLvList, string styleTypeId)
		{
			// Each key is styleTypeId with the digit 1, 2 or 3 appended as text, so "40" gives
			// "401", "402" and "403", paired with material_x1, material_x2 and material_x3. The
			// distinct suffixes mean Add never meets a duplicate key.
			var dic = new Dictionary<string, string>();

			var key1 = styleTypeId + 1.ToString();
			dic.Add(key1, weaponLvList.material_x1);

			var key2 = styleTypeId + 2.ToString();
			dic.Add(key2, weaponLvList.material_x2);

			var key3 = styleTypeId + 3.ToString();
			dic.Add(key3, weaponLvList.material_x3);

			return dic;
		}

		private MaterialListEntity.MaterialList GetUserUseMaterialByKey(string materialId)
		{
			// Returns the first user material whose material_id matches, or this empty instance
			// when the user data is null or nothing matches.
			var material = new MaterialListEntity.MaterialList();

			if (StrengtheningViewManager._strengtheningLocalUserData != null)
			{
				foreach (var passMaterial in StrengtheningViewManager._strengtheningLocalUserData.material_list)
				{
					if (passMaterial.material_id == materialId)
					{
						material = passMaterial;
						break;
					}
				}
			}
			return material;
		}
    }
}

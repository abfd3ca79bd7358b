/*
 * Fills the weapon-strengthening confirmation panel for the weapon held by WeaponInfoView: current
 * and resulting stats, gold cost and up to three material panels. The strengthen button is enabled
 * only if gold and every required material suffice. Init previews one level above the current
 * level from a single master row. OnLevelUp and OnLevelDown move the target by one level and call
 * CreateLevelUpInfo, which sums every master row between the current level and the target. The
 * target is kept both in the _nextWeaponLv label, which the level buttons read back, and in the
 * static _upLevel string. Required counts are written into need_count of the material entries
 * passed to MaterialPanelView.
 */
using UnityEngine;
using static Api.MaterialListEntity;
using System.Collections.Generic;
using static Api.UserInfoEntity;
using static Api.ContentsEntity;
using static Api.WeaponInfoEntity;
using static Api.StrengtheningEntity;

namespace ViewLogic
{
	/// <summary>
	/// 武器強化確認画面.
	/// </summary>
	public class WeaponStrengthConfirmView : SingletonMonoBehaviourFast<WeaponStrengthConfirmView>
	{
		/// <summary>
		/// The _weapon name.
		/// </summary>
		[SerializeField]
		private GameObject _weaponName;

		/// <summary>
		/// The _now weapon lv.
		/// </summary>
		[SerializeField]
		private GameObject _nowWeaponLv;

		/// <summary>
		/// The _next weapon lv.
		/// </summary>
		[SerializeField]
		private GameObject _nextWeaponLv;

		/// <summary>
		/// The _before param hp.
		/// </summary>
		[SerializeField]
		private GameObject _beforeParamHp;

		/// <summary>
		/// The _before param sp.
		/// </summary>
		[SerializeField]
		private GameObject _beforeParamSp;

		/// <summary>
		/// The _before param atk.
		/// </summary>
		[SerializeField]
		private GameObject _beforeParamAtk;

		/// <summary>
		/// The _before param def.
		/// </summary>
		[SerializeField]
		private GameObject _beforeParamDef;

		/// <summary>
		/// The _before param agi.
		/// </summary>
		[SerializeField]
		private GameObject _beforeParamAgi;

		/// <summary>
		/// The _after param hp.
		/// </summary>
		[SerializeField]
		private GameObject _afterParamHp;

		/// <summary>
		/// The _after param sp.
		/// </summary>
		[SerializeField]
		private GameObject _afterParamSp;

		/// <summary>
		/// The _after param atk.
		/// </summary>
		[SerializeField]
		private GameObject _afterParamAtk;

		/// <summary>
		/// The _after param def.
		/// </summary>
		[SerializeField]
		private GameObject _afterParamDef;

		/// <summary>
		/// The _after param agi.
		/// </summary>
		[SerializeField]
		private GameObject _afterParamAgi;

		/// <summary>
		/// The _add param hp.
		/// </summary>
		[SerializeField]
		private GameObject _addParamHp;

		/// <summary>
		/// The _add param sp.
		/// </summary>
		[SerializeField]
		private GameObject _addParamSp;

		/// <summary>
		/// The _add param atk.
		/// </summary>
		[SerializeField]
		private GameObject _addParamAtk;

		/// <summary>
		/// The _add param def.
		/// </summary>
		[SerializeField]
		private GameObject _addParamDef;

		/// <summary>
		/// The _add param agi.
		/// </summary>
		[SerializeField]
		private GameObject _addParamAgi;

		/// <summary>
		/// The need gold.
		/// </summary>
		[SerializeField]
		private GameObject _needGold;

		/// <summary>
		/// The user gold.
		/// </summary>
		[SerializeField]
		private GameObject _userGold;

		/// <summary>
		/// The _material a.
		/// </summary>
		[SerializeField]
		private GameObject _materialA;

		/// <summary>
		/// The _material b.
		/// </summary>
		[SerializeField]
		private GameObject _materialB;

		/// <summary>
		/// The _material c.
		/// </summary>
		[SerializeField]
		private GameObject _materialC;

		/// <summary>
		/// The _lv up button.
		/// </summary>
		[SerializeField]
		private GameObject _lvUpButton;

		/// <summary>
		/// The _lv down button.
		/// </summary>
		[SerializeField]
		private GameObject _lvDownButton;

		/// <summary>
		/// The _strength button.
		/// </summary>
		[SerializeField]
		private GameObject _strengthButton;

		/// <summary>
		/// The _up level.
		/// </summary>
		public static string _upLevel = "0";

		/// <summary>
		/// Init the specified weaponId.
		/// </summary>
		/// <param name="weaponId">Weapon identifier.</param>
		public void Init(string weaponId)
		{
			// Every call first resets the panel so nothing from an earlier weapon or target
			// remains: up is enabled, down is disabled, and all material panels are hidden and
			// placed at x -50, 0 and 50.
			_upLevel = "0";
			_lvUpButton.GetComponent<UISprite>().color = Color.white;
			_lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
			_lvDownButton.GetComponent<UISprite>().color = Color.gray;
			_lvDownButton.GetComponent<BoxCollider2D>().enabled = false;
			_materialA.SetActive(false);
			_materialB.SetActive(false);
			_materialC.SetActive(false);
			_materialA.transform.localPosition = new Vector3(-50, 45, 0);
			_materialB.transform.localPosition = new Vector3(0, 45, 0);
			_materialC.transform.localPosition = new Vector3(50, 45, 0);

			var userInfo     = StrengtheningViewManager._strengtheningLocalUserData.user_info;
			// The weapon shown is WeaponInfoView's shared _weaponInfo. Gold is read from the first
			// user_info entry, so that list must not be empty.
			var weaponInfo   = SingletonMonoBehaviourFast<WeaponInfoView>.Instance._weaponInfo;
			var materiallist = StrengtheningViewManager._strengtheningLocalUserData.material_list;
			var contentslist = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

			// Stays true unless gold or a material falls short or the weapon is at max level; it
			// decides the strengthen button at the end.
			bool strengthFlg = true;
			// Gold arrives as text and is parsed here; a non-numeric value makes int.Parse throw.
			int nowGold = int.Parse(userInfo[0].gold);

			//所持金設定
			_userGold.GetComponent<UILabel>().text = string.Format("{0:#,0} G", nowGold);

			//現在ステータス
			_weaponName.GetComponent<UILabel>().text    = weaponInfo.weapon_name;
			// Before and after start equal, with zero gains, and that is what stays shown at max
			// level or when no master row matches.
			_beforeParamHp.GetComponent<UILabel>().text = weaponInfo.weapon_hp;
			_beforeParamSp.GetComponent<UILabel>().text = weaponInfo.weapon_sp;
			_beforeParamAtk.GetComponent<UILabel>().text = weaponInfo.weapon_atk;
			_beforeParamDef.GetComponent<UILabel>().text = weaponInfo.weapon_def;
			_beforeParamAgi.GetComponent<UILabel>().text = weaponInfo.weapon_agi;
			
			_afterParamHp.GetComponent<UILabel>().text  = weaponInfo.weapon_hp;
			_afterParamSp.GetComponent<UILabel>().text  = weaponInfo.weapon_sp;
			_afterParamAtk.GetComponent<UILabel>().text = weaponInfo.weapon_atk;
			_afterParamDef.GetComponent<UILabel>().text = weaponInfo.weapon_def;
			_afterParamAgi.GetComponent<UILabel>().text = weaponInfo.weapon_agi;

			//上がり幅
			_addParamHp.GetComponent<UILabel>().text = "0";
			_addParamSp.GetComponent<UILabel>().text = "0";
			_addParamAtk.GetComponent<UILabel>().text = "0";
			_addParamDef.GetComponent<UILabel>().text = "0";
			_addParamAgi.GetComponent<UILabel>().text = "0";

			//最大レベルか
			if (weaponInfo.weapon_lv != weaponInfo.weapon_max_lv)
			{
				// The levels are compared as strings. Below the max, the preview target is always
				// the current level + 1, e.g. level 7 previews 8.
				int nowLv = int.Parse(weaponInfo.weapon_lv);
				_nowWeaponLv.GetComponent<UILabel>().text  = weaponInfo.weapon_lv;
				_nextWeaponLv.GetComponent<UILabel>().text = (nowLv + 1).ToString();
				
				//次レベルの状態
				_upLevel = (nowLv + 1).ToString();
				bool cancelFlg = false;
				// Only the first master row with the weapon's level type and exactly the next
				// level is used. If none matches, the gold label keeps its earlier text and
				// strengthening is not blocked by gold or materials.
				foreach (var info in StrengtheningViewManager._localWeaponLvMasterData)
				{
					if (info.lv_type_id == weaponInfo.weapon_lv_type_id && int.Parse(info.lv) == nowLv+1)
					{
						//強化に必要なゴールド
						_needGold.GetComponent<UILabel>().text = string.Format("{0:#,0} G", int.Parse(info.gold));
						// An unaffordable cost turns the label red and disables strengthening, but
						// the rest of the preview is still filled in.
						if (nowGold < int.Parse(info.gold))
						{
							strengthFlg = false;
							_needGold.GetComponent<UILabel>().color = Color.red;
						}
						else
						{
							_needGold.GetComponent<UILabel>().color = Color.white;
						}

						// After values are the current stat plus this level's increment, e.g. hp
						// "120" with row hp "15" shows 135.
						_afterParamHp.GetComponent<UILabel>().text  = (int.Parse(weaponInfo.weapon_hp) + int.Parse(info.hp)).ToString();
						_afterParamSp.GetComponent<UILabel>().text  = (int.Parse(weaponInfo.weapon_sp) + int.Parse(info.sp)).ToString();
						_afterParamAtk.GetComponent<UILabel>().text = (int.Parse(weaponInfo.weapon_atk) + int.Parse(info.atk)).ToString();
						_afterParamDef.GetComponent<UILabel>().text = (int.Parse(weaponInfo.weapon_def) + int.Parse(info.def)).ToString();
						_afterParamAgi.GetComponent<UILabel>().text = (int.Parse(weaponInfo.weapon_agi) + int.Parse(info.agi)).ToString();
						
						_addParamHp.GetComponent<UILabel>().text = info.hp;
						_addParamSp.GetComponent<UILabel>().text = info.sp;
						_addParamAtk.GetComponent<UILabel>().text = info.atk;
						_addParamDef.GetComponent<UILabel>().text = info.def;
						_addParamAgi.GetComponent<UILabel>().text = info.agi;

						//素材
						var materialCount = 0;
						// A material slot is required when its field is anything other than "0".
						if (info.material_x1 != "0") materialCount++;
						if (info.material_x2 != "0") materialCount++;
						if (info.material_x3 != "0") materialCount++;

						//素材位置調整
						if (materialCount == 2)
						{
							// With exactly two materials, panels A and B move to x -25 and 25 so
							// the pair is centred; one or three materials keep the default
							// positions.
							_materialA.transform.localPosition = new Vector3(-25, 45, 0);
							_materialB.transform.localPosition = new Vector3(25, 45, 0);
						}

						//素材情報表示
						var materialId = string.Empty;
						cancelFlg = false;

						if (info.material_x1 != "0")
						{
							// Material ids are the weapon's style type id with the slot digit
							// appended as text, e.g. style "40" gives "401".
							materialId = weaponInfo.weapon_style_type_id + "1";
							var material = new MaterialList();
							// If no owned entry matches the id, the panel receives an empty
							// MaterialList and that material is counted as short.
							foreach (var mmaterial in materiallist)
							{
								if (materialId == mmaterial.material_id)
								{
									// need_count is written onto the matching entry of
									// StrengtheningViewManager's material list itself, since the
									// foreach variable refers to that object.
									mmaterial.need_count = info.material_x1;
									material = mmaterial;

									// The slot is short when the owned count is below the need,
									// e.g. 2 owned against 3 needed; its panel then gets cancelFlg
									// true and strengthening is disabled.
									if (int.Parse(mmaterial.material_count) < int.Parse(mmaterial.need_count))
									{
										cancelFlg = true;
										strengthFlg = false;
									}
									
									break;
								}
							}
							if (material.material_id != materialId)
							{
								cancelFlg = true;
								strengthFlg = false;
							}

							_materialA.SetActive(true);
							_materialA.GetComponent<MaterialPanelView>().Init(material, contentslist, cancelFlg);
						}

						if (info.material_x2 != "0")
						{
							// Each slot starts with its own shortage flag, so only this slot's
							// panel is marked, while strengthFlg keeps any earlier shortage.
							cancelFlg = false;

							materialId = weaponInfo.weapon_style_type_id + "2";
							var material = new MaterialList();
							foreach (var mmaterial in materiallist)
							{
								if (materialId == mmaterial.material_id)
								{
									mmaterial.need_count = info.material_x2;
									material = mmaterial;

									if (int.Parse(mmaterial.material_count) < int.Parse(mmaterial.need_count))
									{
										cancelFlg = true;
										strengthFlg = false;
									}
									
									break;
								}
							}

							if (material.material_id != materialId)
							{
								cancelFlg = true;
								strengthFlg = false;
							}

							// Panels fill left to right without gaps: slot 2 takes panel A when
							// slot 1 is unused, otherwise panel B.
							if (info.material_x1 == "0")
							{
								_materialA.SetActive(true);
								_materialA.GetComponent<MaterialPanelView>().Init(material, contentslist, cancelFlg);
							}
							else
							{
								_materialB.SetActive(true);
								_materialB.GetComponent<MaterialPanelView>().Init(material, contentslist, cancelFlg);
							}
						}

						if (info.material_x3 != "0")
						{
							cancelFlg = false;

							materialId = weaponInfo.weapon_style_type_id + "3";
							var material = new MaterialList();
							foreach (var mmaterial in materiallist)
							{
								if (materialId == mmaterial.material_id)
								{
									mmaterial.need_count = info.material_x3;
									material = mmaterial;

									if (int.Parse(mmaterial.material_count) < int.Parse(mmaterial.need_count))
									{
										cancelFlg = true;
										strengthFlg = false;
									}
									
									break;
								}
							}

							if (material.material_id != materialId)
							{
								cancelFlg = true;
								strengthFlg = false;
							}

							// Slot 3 takes A when both earlier slots are unused, B when exactly
							// one is, and C when neither is; e.g. x1 "0", x2 "5", x3 "3" puts slot
							// 2 in A at x -25 and slot 3 in B at x 25.
							if (info.material_x1 == "0" && info.material_x2 == "0")
							{
								_materialA.SetActive(true);
								_materialA.GetComponent<MaterialPanelView>().Init(material, contentslist, cancelFlg);
							}
							else if (info.material_x1 == "0" || info.material_x2 == "0")
							{
								_materialB.SetActive(true);
								_materialB.GetComponent<MaterialPanelView>().Init(material, contentslist, cancelFlg);
							}
							else
							{
								_materialC.SetActive(true);
								_materialC.GetComponent<MaterialPanelView>().Init(material, contentslist, cancelFlg);
							}
						}
						
						// Stops after the first matching row, so later rows for the same type and
						// level are ignored.
						break;
					}
				}
			}
			else
			{
				// At max level the target equals the current level, both level buttons are
				// disabled, strengthening is off and _upLevel stays "0".
				_nowWeaponLv.GetComponent<UILabel>().text  = weaponInfo.weapon_lv;
				_nextWeaponLv.GetComponent<UILabel>().text = weaponInfo.weapon_lv;
				_lvUpButton.GetComponent<UISprite>().color = Color.gray;
				_lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
				_lvDownButton.GetComponent<UISprite>().color = Color.gray;
				_lvDownButton.GetComponent<BoxCollider2D>().enabled = false;
				strengthFlg = false;
			}
			
			//強化可能か
			if (strengthFlg)
			{
				// The button is enabled only if no check above cleared strengthFlg.
				_strengthButton.GetComponent<UISprite>().color = Color.white;
				_strengthButton.GetComponent<BoxCollider2D>().enabled = true;
			}
			else
			{
				_strengthButton.GetComponent<UISprite>().color = Color.gray;
				_strengthButton.GetComponent<BoxCollider2D>().enabled = false;
			}
		}

		/// <summary>
		/// Ons the level up.
		/// </summary>
		public void OnLevelUp()
		{
			var weaponInfo = SingletonMonoBehaviourFast<WeaponInfoView>.Instance._weaponInfo;
			int currentLevel  = int.Parse(weaponInfo.weapon_lv);
			int maxlevel      = int.Parse(weaponInfo.weapon_max_lv);
			// The current target is read back from the next-level label, which Init and
			// CreateLevelUpInfo keep in step with _upLevel.
			int targetLevel   = int.Parse(_nextWeaponLv.GetComponent<UILabel>().text);
			
			// Moves only while below max: e.g. current 3, label 5, max 10 recomputes for 6; at
			// label 10 the press does nothing.
			if (targetLevel < maxlevel)
			{
				CriSoundManager.sePlayCue(9107);
				CreateLevelUpInfo(currentLevel, targetLevel + 1);
			}
		}

		/// <summary>
		/// Ons the level down.
		/// </summary>
		public void OnLevelDown()
		{
			var weaponInfo = SingletonMonoBehaviourFast<WeaponInfoView>.Instance._weaponInfo;
			int currentLevel = int.Parse(weaponInfo.weapon_lv);
			int targetLevel  = int.Parse(_nextWeaponLv.GetComponent<UILabel>().text);

			// The target never goes below the current level. Because the down button is disabled
			// when the label shows current + 1, button presses stop there; e.g. label 5 with
			// current 3 gives 4.
			if (currentLevel < targetLevel)
			{
				CriSoundManager.sePlayCue(9107);
				CreateLevelUpInfo(currentLevel, targetLevel - 1);
			}
		}

		/// <summary>
		/// Creates the level up info.
		/// </summary>
		/// <param name="weaponLv">Weapon lv.</param>
		/// <param name="targetLevel">Target level.</param>
		public void CreateLevelUpInfo(int weaponLv, int targetLevel)
		{
			// Recomputes the whole panel for a cumulative upgrade from weaponLv to targetLevel.
			// _upLevel and the label are set first so the level buttons read the new target.
			_upLevel = targetLevel.ToString();
			var userInfo     = StrengtheningViewManager._strengtheningLocalUserData.user_info;
			var weaponInfo   = SingletonMonoBehaviourFast<WeaponInfoView>.Instance._weaponInfo;
			var materiallist = StrengtheningViewManager._strengtheningLocalUserData.material_list;
			var contentslist = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

			_nextWeaponLv.GetComponent<UILabel>().text = targetLevel.ToString();
			var needMaterialList = new List<MaterialList>();
			MaterialList material = null;
			var materialId1 = weaponInfo.weapon_style_type_id + "1";
			var materialId2 = weaponInfo.weapon_style_type_id + "2";
			var materialId3 = weaponInfo.weapon_style_type_id + "3";

			// Three fresh entries, one per slot, carry the owned count ("0" if none is owned) and
			// a need of 0. Unlike Init, the entries in material_list are only read, not changed.
			material = new MaterialList();
			material.material_id = materialId1;
			material.material_count = "0";
			foreach (var mmaterial in materiallist)
			{
				if (material.material_id == mmaterial.material_id)
				{
					material.material_count = mmaterial.material_count;
					break;
				}
			}
			material.need_count = "0";
			needMaterialList.Add(material);

			material = new MaterialList();
			material.material_id = materialId2;
			material.material_count = "0";
			foreach (var mmaterial in materiallist)
			{
				if (material.material_id == mmaterial.material_id)
				{
					material.material_count = mmaterial.material_count;
					break;
				}
			}
			material.need_count = "0";
			needMaterialList.Add(material);

			material = new MaterialList();
			material.material_id = materialId3;
			material.material_count = "0";
			foreach (var mmaterial in materiallist)
			{
				if (material.material_id == mmaterial.material_id)
				{
					material.material_count = mmaterial.material_count;
					break;
				}
			}
			material.need_count = "0";
			needMaterialList.Add(material);

			//強化に必要なゴールド量
			int needHp   = 0;
			int needSp   = 0;
			int needAtk  = 0;
			int needDef  = 0;
			int needAgi  = 0;
			int needMaterial1 = 0;
			int needMaterial2 = 0;
			int needMaterial3 = 0;
			int needGold = 0;
			bool strengthFlg = true;

			foreach (var info in StrengtheningViewManager._localWeaponLvMasterData)
			{
				if (info.lv_type_id == weaponInfo.weapon_lv_type_id)
				{
					// Rows strictly above the current level up to and including the target are
					// summed, e.g. from 3 to 5 rows 4 and 5 are added, and gold 100 + 150 shows
					// "250 G".
					if (weaponLv < int.Parse(info.lv) && int.Parse(info.lv) <= targetLevel)
					{
						needGold += int.Parse(info.gold);
						needHp   += int.Parse(info.hp);
						needSp   += int.Parse(info.sp);
						needAtk  += int.Parse(info.atk);
						needDef  += int.Parse(info.def);
						needAgi  += int.Parse(info.agi);
						needMaterial1 += int.Parse(info.material_x1);
						needMaterial2 += int.Parse(info.material_x2);
						needMaterial3 += int.Parse(info.material_x3);
					}

					// Scanning stops at the target's row, so the sum covers the whole range only
					// if those rows of this type come before it in the master list.
					if (int.Parse(info.lv) == targetLevel)
					{
						break;
					}
				}
			}

			// The #,0 format adds group separators, e.g. 12500 shows as "12,500 G" under a culture
			// that groups with commas.
			_needGold.GetComponent<UILabel>().text = string.Format("{0:#,0} G", needGold);
			int nowGold = int.Parse(userInfo[0].gold);
			// The summed gold for every level in the range is compared with the owned gold.
			if (nowGold < needGold)
			{
				strengthFlg = false;
				_needGold.GetComponent<UILabel>().color = Color.red;
			}
			else
			{
				_needGold.GetComponent<UILabel>().color = Color.white;
			}

			_afterParamHp.GetComponent<UILabel>().text  = (int.Parse(weaponInfo.weapon_hp) + needHp).ToString();
			_afterParamSp.GetComponent<UILabel>().text  = (int.Parse(weaponInfo.weapon_sp) + needSp).ToString();
			_afterParamAtk.GetComponent<UILabel>().text = (int.Parse(weaponInfo.weapon_atk) + needAtk).ToString();
			_afterParamDef.GetComponent<UILabel>().text = (int.Parse(weaponInfo.weapon_def) + needDef).ToString();
			_afterParamAgi.GetComponent<UILabel>().text = (int.Parse(weaponInfo.weapon_agi) + needAgi).ToString();
			
			_addParamHp.GetComponent<UILabel>().text = needHp.ToString();
			_addParamSp.GetComponent<UILabel>().text = needSp.ToString();
			_addParamAtk.GetComponent<UILabel>().text = needAtk.ToString();
			_addParamDef.GetComponent<UILabel>().text = needDef.ToString();
			_addParamAgi.GetComponent<UILabel>().text = needAgi.ToString();

			//必要素材数
			var materialCount = 0;
			// A slot counts when its summed requirement over the range is non-zero.
			if (needMaterial1 != 0) materialCount++;
			if (needMaterial2 != 0) materialCount++;
			if (needMaterial3 != 0) materialCount++;
			
			//素材位置調整
			_materialA.transform.localPosition = new Vector3(-50.0f, 45, 0);
			_materialB.transform.localPosition = new Vector3(0, 45, 0);
			_materialC.transform.localPosition = new Vector3(50, 45, 0);

			if (materialCount == 2)
			{
				_materialA.transform.localPosition = new Vector3(-25, 45, 0);
				_materialB.transform.localPosition = new Vector3(25, 45, 0);
			}
			_materialA.SetActive(false);
			_materialB.SetActive(false);
			_materialC.SetActive(false);

			var cancelFlg = false;
			//素材情報表示
			foreach (var mmaterial in needMaterialList)
			{
				// cancelFlg is reset for each entry so a shortage marks only its own panel, while
				// strengthFlg accumulates across entries.
				cancelFlg = false;

				// With one material only the needed list entry is handled before the loop breaks,
				// and that entry always goes into panel A.
				if (materialCount == 1)
				{
					// With one required slot, only the needed entry gets its total need; the other
					// entries keep need_count "0" and are skipped by the continue below.
					if (needMaterial1 != 0 && mmaterial.material_id == materialId1)
					{
						mmaterial.need_count = needMaterial1.ToString();
						// An owned count below the summed need, e.g. 4 owned against 6 needed over
						// two levels, marks this panel short.
						if (int.Parse(mmaterial.material_count) < needMaterial1)
						{
							cancelFlg = true;
							strengthFlg = false;
						}
					}
					else if (needMaterial2 != 0 && mmaterial.material_id == materialId2)
					{
						mmaterial.need_count = needMaterial2.ToString();
						if (int.Parse(mmaterial.material_count) < needMaterial2)
						{
							cancelFlg = true;
							strengthFlg = false;
						}
					}
					else if (needMaterial3 != 0 && mmaterial.material_id == materialId3)
					{
						mmaterial.need_count = needMaterial3.ToString();
						if (int.Parse(mmaterial.material_count) < needMaterial3)
						{
							cancelFlg = true;
							strengthFlg = false;
						}
					}

					if (mmaterial.need_count == "0") continue;
					_materialA.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
					_materialA.SetActive(true);
					break;
				}
				else if (materialCount == 2)
				{
					// With two slots, the lower-numbered slot goes to panel A and the higher to B,
					// whichever pair it is; the unused slot's entry matches no branch and is left
					// as is.
					if (needMaterial1 != 0 && needMaterial2 != 0)
					{
						if (mmaterial.material_id == materialId1)
						{
							mmaterial.need_count = needMaterial1.ToString();
							if (int.Parse(mmaterial.material_count) < needMaterial1)
							{
								cancelFlg = true;
								strengthFlg = false;
							}

							_materialA.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
							_materialA.SetActive(true);
						}
						else if (mmaterial.material_id == materialId2)
						{
							mmaterial.need_count = needMaterial2.ToString();
							if (int.Parse(mmaterial.material_count) < needMaterial2)
							{
								cancelFlg = true;
								strengthFlg = false;
							}

							_materialB.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
							_materialB.SetActive(true);
						}
					}
					else if (needMaterial2 != 0 && needMaterial3 != 0)
					{
						if (mmaterial.material_id == materialId2)
						{
							mmaterial.need_count = needMaterial2.ToString();
							if (int.Parse(mmaterial.material_count) < needMaterial2)
							{
								cancelFlg = true;
								strengthFlg = false;
							}

							_materialA.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
							_materialA.SetActive(true);
						}
						else if (mmaterial.material_id == materialId3)
						{
							mmaterial.need_count = needMaterial3.ToString();
							if (int.Parse(mmaterial.material_count) < needMaterial3)
							{
								cancelFlg = true;
								strengthFlg = false;
							}

							_materialB.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
							_materialB.SetActive(true);
						}
					}
					else if (needMaterial1 != 0 && needMaterial3 != 0)
					{
						if (mmaterial.material_id == materialId1)
						{
							mmaterial.need_count = needMaterial1.ToString();
							if (int.Parse(mmaterial.material_count) < needMaterial1)
							{
								cancelFlg = true;
								strengthFlg = false;
							}

							_materialA.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
							_materialA.SetActive(true);
						}
						else if (mmaterial.material_id == materialId3)
						{
							mmaterial.need_count = needMaterial3.ToString();
							if (int.Parse(mmaterial.material_count) < needMaterial3)
							{
								cancelFlg = true;
								strengthFlg = false;
							}

							_materialB.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
							_materialB.SetActive(true);
						}
					}
				}
				else if (materialCount == 3)
				{
					// With three slots, each entry goes to its own panel in order: 1 to A, 2 to B,
					// 3 to C. With zero slots no branch runs and all panels stay hidden.
					if (mmaterial.material_id == materialId1)
					{
						mmaterial.need_count = needMaterial1.ToString();
						if (int.Parse(mmaterial.material_count) < needMaterial1)
						{
							cancelFlg = true;
							strengthFlg = false;
						}	
						
						_materialA.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
						_materialA.SetActive(true);
					}
					else if (mmaterial.material_id == materialId2)
					{
						mmaterial.need_count = needMaterial2.ToString();
						if (int.Parse(mmaterial.material_count) < needMaterial2)
						{
							cancelFlg = true;
							strengthFlg = false;
						}

						_materialB.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
						_materialB.SetActive(true);
					}
					else if (mmaterial.material_id == materialId3)
					{
						mmaterial.need_count = needMaterial3.ToString();
						if (int.Parse(mmaterial.material_count) < needMaterial3)
						{
							cancelFlg = true;
							strengthFlg = false;
						}

						_materialC.GetComponent<MaterialPanelView>().Init(mmaterial, contentslist, cancelFlg);
						_materialC.SetActive(true);
					}
				}
			}
			
			//レベル変更ボタン設定
			if (weaponLv + 1 == targetLevel)
			{
				// A target one above current disables down, a target at max disables up, and
				// otherwise both work. If current + 1 is also the max, the first branch leaves up
				// enabled, and OnLevelUp's below-max check ignores the press.
				_lvUpButton.GetComponent<UISprite>().color = Color.white;
				_lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
				_lvDownButton.GetComponent<UISprite>().color = Color.gray;
				_lvDownButton.GetComponent<BoxCollider2D>().enabled = false;
			}
			else if (targetLevel == int.Parse(weaponInfo.weapon_max_lv))
			{
				_lvUpButton.GetComponent<UISprite>().color = Color.gray;
				_lvUpButton.GetComponent<BoxCollider2D>().enabled = false;
				_lvDownButton.GetComponent<UISprite>().color = Color.white;
				_lvDownButton.GetComponent<BoxCollider2D>().enabled = true;
			}
			else
			{
				_lvUpButton.GetComponent<UISprite>().color = Color.white;
				_lvUpButton.GetComponent<BoxCollider2D>().enabled = true;
				_lvDownButton.GetComponent<UISprite>().color = Color.white;
				_lvDownButton.GetComponent<BoxCollider2D>().enabled = true;
			}
			
			//強化可能か
			if (strengthFlg)
			{
				// Strengthening is allowed only if the summed gold and every required material are
				// covered.
				_strengthButton.GetComponent<UISprite>().color = Color.white;
				_strengthButton.GetComponent<BoxCollider2D>().enabled = true;
			}
			else
			{
				_strengthButton.GetComponent<UISprite>().color = Color.gray;
				_strengthButton.GetComponent<BoxCollider2D>().enabled = false;
			}
		}
	}
}

/*
 * Fills a shared confirmation panel for raising one unit's main or sub skill by one level.
 * StrengtheningInit reads the unit from StrengtheningViewManager._strengtheningLocalUserData, and
 * UserStatusInit reads it from UserStatusViewManager.UserStatusLocalData. Each method finds the
 * unit by id and uses activeType to choose the active_skill_* or active_sub_skill_* fields. It
 * then either blanks the panel and greys out both confirm buttons, or fills the level, cost and
 * material slots. It finally shows the gold button when gold and every material suffice, otherwise
 * the orb button. The outcome is left in public static fields, with a separate set for each entry
 * point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using Helper;
using Api;

namespace ViewLogic
{
	/// <summary>
	/// Both Init methods write to the same serialized labels and buttons, so each call first undoes
	/// whatever warnings and flags an earlier call switched on.
	/// </summary>
	public class UnitActionSkillLvUpConfirmView : SingletonMonoBehaviourFast<UnitActionSkillLvUpConfirmView> {

		/// <summary>
		/// 活性化スキル
		/// </summary>
		public enum ActiveSkillType
		{
			/// <summary>
			/// These values are compared against the int activeType argument: 1 selects the unit's
			/// active_skill_* fields and 2 its active_sub_skill_* fields. StrengtheningInit
			/// defaults to 1.
			/// </summary>
			ActionFirstSkill = 1,
			ActionSecondSkill = 2,
		}
		
		/// <summary>
		/// Holds the bare level number. _nextActiveLv shows the next level, or "--" when the panel
		/// is blanked.
		/// </summary>
		[SerializeField]
		UILabel _nowActiveLv;

		[SerializeField]
		UILabel _nextActiveLv;

		[SerializeField]
		UILabel _activeSkillName;
		
		/// <summary>
		/// Holds the same levels as _nowActiveLv/_nextActiveLv with a "Lv." prefix, for example
		/// "Lv.3" and "Lv.4".
		/// </summary>
		[SerializeField]
		UILabel _nowMiniLvLabel;

		[SerializeField]
		UILabel _nextMiniLvLabel;

		[SerializeField]
		UILabel _nowSkillEffectName;

		[SerializeField]
		UILabel _nextSkillEffectName;

		/// <summary>
		/// Parent of the material slots, where slot i shows material entry i. Each slot needs child
		/// 0 with a UITexture, child 1 with a UILabel for the needed count and child 2 with a
		/// UILabel for the owned count.
		/// </summary>
		[SerializeField]
		Transform _materials;

		[SerializeField]
		UILabel _needsGold;

		[SerializeField]
		UILabel _useGold;

		/// <summary>
		/// Only the GameObject's name is used here; it is set to the selected skill's id.
		/// </summary>
		[SerializeField]
		GameObject _skillId;
		
		/// <summary>
		/// After a successful setup only one of these buttons is shown: _existNeedOkButton for the
		/// gold path, _notExistsOkButton for paying with orbs. Both need a BoxCollider2D and a
		/// UISprite, because clicks are blocked by disabling the collider and greying the sprite.
		/// </summary>
		[SerializeField]
		GameObject _existNeedOkButton;
		[SerializeField]
		GameObject _notExistsOkButton;
		/// <summary>
		/// Shows _needActiveSkillMoney on the orb path, or "----" when the panel is blanked.
		/// </summary>
		[SerializeField]
		UILabel _selfOrbNum;

		/// <summary>
		/// Orb cost of the level-up, parsed from need_active_skill_money or
		/// need_active_sub_skill_money. It is only overwritten when that field is non-null.
		/// </summary>
		public int _needActiveSkillMoney;
		[SerializeField]
		UILabel _errorMsgActiveSkillLvUpLabel;

		/// <summary>
		/// Shows the unlock level message when the sub skill is not open yet; it is paired with
		/// _lockSkillOpenBg.
		/// </summary>
		[SerializeField]
		UILabel _openConditionWaraningSkillLabel;

		[SerializeField]
		GameObject _lockSkillOpenBg;

		/// <summary>
		/// These are static, so the last selected type (1 or 2) stays readable after the call and
		/// is shared by every instance. They stay 0 until an Init sets them, and strengthening and
		/// user status each keep their own copy.
		/// </summary>
		public static int _strengtheningActiveSkillType = 0;
		public static int _userStatusActiveSkillType = 0;
		
		int _currentLv;
		public static int _level = 1;
		int _activeSkillLvMax;
		string _unitId;
		bool _isExistsMaterial = false;

		/// <summary>
		/// Material list of the selected skill, kept separately for each entry point; the slot loop
		/// after the skill branch reads it.
		/// </summary>
		List<Api.MaterialListEntity.MaterialList> _strengtheningMaterialList;
		List<Api.MaterialListEntity.MaterialList> _userStatusMaterialList;
		/// <summary>
		/// Level-up mode left for later steps: "1" when gold and materials suffice, "2" when the
		/// orb button is offered. An early return leaves the previous value in place.
		/// </summary>
		public static string _strengtheninglevelUpTypeId = "0";
		public static string _userStatuslevelUpTypeId = "0";

		/// <summary>
		/// StrengtheningInit
		/// </summary>
		/// <param name="unitId">unitId.</param>
		public void StrengtheningInit(string unitId, int activeType = (int)ActiveSkillType.ActionFirstSkill)
		{
			// Resets the reused panel first: materials visible, error label and lock background
			// hidden, and the material flag cleared.
			if(_materials != null)
			{
				_materials.gameObject.SetActive(true);
			}

			if(_errorMsgActiveSkillLvUpLabel != null)
			{
				_errorMsgActiveSkillLvUpLabel.gameObject.SetActive(false);
			}

			if(_lockSkillOpenBg != null)
			{
				_lockSkillOpenBg.SetActive(false);
			}
			_isExistsMaterial = false;

			//現在のシリアルナンバー保存
			_unitId = unitId;

			// This contents list is passed to ContentsHandler.UnitTextueMaterial for each material
			// icon.
			var strengtheningContentsList = StrengtheningViewManager._strengtheningLocalUserData.contents_list;
			// Linear search where the first unit with a matching unit_id is used and the loop then
			// breaks. With no match, the panel keeps only the resets above.
			foreach(var unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list)
			{
				if(unit.unit_id == unitId)
				{
					// Stays 0 unless a skill branch parses a gold cost; the later gold comparison
					// uses it.
					var need_active_skill_gold = 0;//スキルレベル反映したスキル専用の所持金;

					// int.Parse throws on a null or non-numeric string, so gold must be a whole
					// number. "{0:#,0}" adds separators, so 1234567 shows as "所持:1,234,567".
					var have_gold = int.Parse(StrengtheningViewManager._strengtheningLocalUserData.user_info[0].gold);
					if(_useGold != null)
					{
						_useGold.text = "所持:" + string.Format("{0:#,0}",have_gold);
					}

					if(activeType == (int)ActiveSkillType.ActionFirstSkill)
					{
						// The type is recorded before the material check, so it is set even when
						// the panel is blanked and the method returns.
						_strengtheningActiveSkillType = (int)ActiveSkillType.ActionFirstSkill; //確認window表示切り替え用
									
						// 次へも同じ変数使用
						if(unit.need_active_skill_money != null)
						{
							_needActiveSkillMoney = int.Parse(unit.need_active_skill_money);
						}
									
						if(_nowMiniLvLabel != null)
						{
							_nowMiniLvLabel.text = "Lv." + unit.active_skill_lv;
						}
									
						if(_nowActiveLv != null)
						{
							_nowActiveLv.text = unit.active_skill_lv;
						}
						
						if(_skillId != null)
						{
							_skillId.name = unit.active_skill_id;
						}
						
						if(_activeSkillName != null)
						{
							_activeSkillName.text = unit.active_skill_name;
						}
						
						if(_nowSkillEffectName != null)
						{
							_nowSkillEffectName.text = unit.active_skill_param;
						}
						
						// An empty material list means the main skill cannot be raised. Both
						// buttons become unclickable, the next-level fields are blanked, and the
						// method returns before the gold and material checks.
						if(unit.active_skill_matrial_list.Count <= 0)
						{
							//ボタン押せないように変更
							if(_existNeedOkButton != null && _notExistsOkButton != null)
							{
								_existNeedOkButton.GetComponent<BoxCollider2D>().enabled = false;
								_existNeedOkButton.GetComponent<UISprite>().color = Color.gray;
								_notExistsOkButton.GetComponent<BoxCollider2D>().enabled = false;
								_notExistsOkButton.GetComponent<UISprite>().color = Color.gray;
							}

							//warning
							if(_errorMsgActiveSkillLvUpLabel != null && unit.active_skill_lvup_flag == "0")
							{
								// The message is shown only when active_skill_lvup_flag is "0";
								// otherwise the label stays hidden from the reset.
								_errorMsgActiveSkillLvUpLabel.text = "アクティブスキルはレベルが最大値です";
								_errorMsgActiveSkillLvUpLabel.gameObject.SetActive(true);
							}

							if(_materials != null)
							{
								_materials.gameObject.SetActive(false);
							}
									
							if(_nextActiveLv != null)
							{
								_nextActiveLv.text = "--";	
							}
							
							if(_nextMiniLvLabel != null)
							{
								_nextMiniLvLabel.text = "--";
							}
							
							if(_nextSkillEffectName != null)
							{
								_nextSkillEffectName.text = "----";
							}
							
							if(_needsGold != null)
							{
								_needsGold.text = " --------- ";
							}

							if(_selfOrbNum.text != null)
							{
								_selfOrbNum.text = "----";
							}
							// After this return, _strengtheninglevelUpTypeId and which button is
							// active stay as the previous call left them; only colliders and
							// colours changed.
							return;
						}

						if(_materials != null)
						{
							_materials.gameObject.SetActive(true);
						}

						//UPスキル時素材
						_strengtheningMaterialList = unit.active_skill_matrial_list;
									
						// Parsed from the next-level string, so "4" gives 4.
						_activeSkillLvMax = int.Parse(unit.active_skill_next_lv);
						
						//レベル10以下と11以上(11以上は上限解放が必要)
						need_active_skill_gold = int.Parse(unit.need_active_skill_gold);
									
						if(_nextActiveLv != null)
						{
							_nextActiveLv.text = unit.active_skill_next_lv;
						}
						
						if(_nextMiniLvLabel != null)
						{
							_nextMiniLvLabel.text = "Lv." + unit.active_skill_next_lv;
						}
						
						if(_nextSkillEffectName != null)
						{
							_nextSkillEffectName.text = unit.active_skill_next_param;
						}
						
						// The parsed gold cost is shown with separators, so 25000 becomes
						// "25,000".
						if(_needsGold != null)
						{
							_needsGold.text = string.Format("{0:#,0}",need_active_skill_gold);
						}
					}
					else if(activeType == (int)ActiveSkillType.ActionSecondSkill)
					{
						// Mirrors the main branch but reads the active_sub_skill_* fields, and it
						// also stops when the sub skill is not open.
						_strengtheningActiveSkillType = (int)ActiveSkillType.ActionSecondSkill; //確認window表示切り替え用
								
						if(_skillId != null)
						{
							_skillId.name = unit.active_sub_skill_id;
						}
						
						if(_nowActiveLv != null)
						{
							_nowActiveLv.text = unit.active_sub_skill_lv;
						}
									
						if(_activeSkillName != null)
						{
							_activeSkillName.text = unit.active_sub_skill_name;
						}
									
						if(_nowMiniLvLabel != null)
						{
							_nowMiniLvLabel.text = "Lv." + unit.active_sub_skill_lv;
						}
							
						if(_nowSkillEffectName != null)
						{
							_nowSkillEffectName.text = unit.active_sub_skill_param;
						}
									
						// The panel is blanked when there are no materials or
						// active_sub_skill_open_flag is "0"; the two cases differ only in which
						// warning appears below.
						if(unit.active_sub_skill_matrial_list.Count <= 0 || unit.active_sub_skill_open_flag == "0")
						{
							//ボタン押せないように変更
							if(_existNeedOkButton != null && _notExistsOkButton != null)
							{
								_existNeedOkButton.GetComponent<BoxCollider2D>().enabled = false;
								_existNeedOkButton.GetComponent<UISprite>().color = Color.gray;
								_notExistsOkButton.GetComponent<BoxCollider2D>().enabled = false;
								_notExistsOkButton.GetComponent<UISprite>().color = Color.gray;
							}
									
							if(_materials != null)
							{
								_materials.gameObject.SetActive(false);
							}
									
							if(_nextActiveLv != null)
							{
								_nextActiveLv.text = "--";	
							}
									
							if(_nextMiniLvLabel != null)
							{
								_nextMiniLvLabel.text = "--";
							}
									
							if(_nextSkillEffectName != null)
							{
								_nextSkillEffectName.text = "----";
							}
									
							if(_needsGold != null)
							{
								_needsGold.text = " --------- ";
							}

							if(_selfOrbNum.text != null)
							{
								_selfOrbNum.text = "----";
							}

							// スキル開放してない場合
							if(unit.active_sub_skill_open_flag == "0")
							{
								//warning
								if(_lockSkillOpenBg != null)
								{
									// An unopened sub skill takes priority: the lock background
									// and the unlock text are shown, and active_sub_skill_open_lv
									// "30" puts 30 into the message. The max-level message is
									// skipped.
									_lockSkillOpenBg.SetActive(true);
								}

								if(_openConditionWaraningSkillLabel != null)
								{	
									string openConditionSkill = string.Format("ディズレベルが{0}でスキルレベルアップ解放になります", unit.active_sub_skill_open_lv);
									_openConditionWaraningSkillLabel.text = openConditionSkill;
								}
							}
							//スキル解放して＆フラグは最大というケース（スキルすSLv0）
							else if(_errorMsgActiveSkillLvUpLabel != null && unit.active_skill_lvup_flag == "0")
							{
								// Reached only when the sub skill is open, has no materials, and
								// active_skill_lvup_flag is "0".
								_errorMsgActiveSkillLvUpLabel.text = "アクティブスキルはレベルが最大値です";
								_errorMsgActiveSkillLvUpLabel.gameObject.SetActive(true);
							}
							return;
						}							

						//UPスキル時素材
						_strengtheningMaterialList = unit.active_sub_skill_matrial_list;
						
						if(_nextMiniLvLabel != null)
						{
							_nextMiniLvLabel.text = "Lv." + unit.active_sub_skill_next_lv;	
						}

						if(_nextSkillEffectName != null)
						{
							_nextSkillEffectName.text = unit.active_sub_skill_next_param;
						}
									
						if(_nextActiveLv)
						{
							_nextActiveLv.text = unit.active_sub_skill_next_lv;	
						}
									
						if(_materials != null)
						{
							_materials.gameObject.SetActive(true);
						}
									
						// _activeSkillLvMax takes the parsed next level, and
						// need_active_skill_gold takes the parsed sub-skill gold cost.
						_activeSkillLvMax = int.Parse(unit.active_sub_skill_next_lv);
						//レベル10以下と11以上(11以上は上限解放が必要)
						need_active_skill_gold = int.Parse(unit.need_active_sub_skill_gold);
									
						if(unit.need_active_sub_skill_money != null)
						{
							_needActiveSkillMoney = int.Parse(unit.need_active_sub_skill_money);
						}
								
						if(_needsGold != null)
						{
							_needsGold.text = string.Format("{0:#,0}",need_active_skill_gold);
						}
					}

					// First condition of the gold path: 5000 gold against a cost of 3000 sets the
					// flag, while 2000 against 3000 leaves it false. The material loop can only
					// clear it.
					if(have_gold >= need_active_skill_gold)
					{
						_isExistsMaterial = true;
					}
					
					if(_materials != null)
					{
						//表記素材消しとく
						for(int count = 0; count < _materials.childCount; count++)
						{
							// Every slot is hidden first, so slots left over from a skill with
							// more materials don't stay visible.
							_materials.GetChild(count).gameObject.SetActive(false);
						}
						
						for(int cnt = 0; cnt < _strengtheningMaterialList.Count; cnt++)
						{
							// Entries needing zero are skipped but keep their index, so slot cnt
							// always belongs to entry cnt and stays hidden.
							if(_strengtheningMaterialList[cnt].need_count == "0")
							{
								continue;
							}

							// Transform.GetChild throws once cnt reaches childCount, so the
							// container needs at least as many slots as the list has entries.
							_materials.transform.GetChild(cnt).gameObject.SetActive(true);

							var icon      = _materials.transform.GetChild(cnt).GetChild(0).GetComponent<UITexture>();
							// The icon size string and the 40, 40, 0 arguments are passed as they
							// stand, together with the contents list read at the start.
							var unitIconSize = 363;
							var tex       = ContentsHandler.UnitTextueMaterial(
								_strengtheningMaterialList[cnt].material_id,
								unitIconSize.ToString(),
								strengtheningContentsList,
								40,
								40,
								0, 
								string.Empty);
							icon.mainTexture = tex;

							var name = _materials.transform.GetChild(cnt).GetChild(1).GetComponent<UILabel>();
							name.text = "x" + _strengtheningMaterialList[cnt].need_count;

							var owncount = _materials.transform.GetChild(cnt).GetChild(2).GetComponent<UILabel>();
							owncount.text = "所持個数 \n" + _strengtheningMaterialList[cnt].material_count;

							//必要素材が足りてない場合Updateさせない
							int haveMaterial = int.Parse(_strengtheningMaterialList[cnt].material_count);
							int needMaterial = int.Parse(_strengtheningMaterialList[cnt].need_count);
							// Any single shortfall clears the flag, for example owning 1 of 3
							// sends the panel to the orb path even when gold suffices. Later
							// entries cannot set the flag back.
							if(haveMaterial < needMaterial)
							{
								_isExistsMaterial = false;
							}
						}
						//並び変え処理
						var grid = _materials.GetComponent<UIGrid>();
						// The UIGrid is enabled so it can arrange the slots after their visibility
						// has changed.
						grid.enabled = true;
					}

					//画面活性、ガードを設定
					if(_isExistsMaterial)
					{
						// The gold path needs both buttons assigned; if either is null, the type
						// id and the button state are left untouched.
						if(_existNeedOkButton != null && _notExistsOkButton != null)
						{
							//ゴールドのみ使用で成長処理実行フェーズにいくために変数定義する
							_strengtheninglevelUpTypeId = "1";
							
							// Re-enables the collider and white colour, undoing the grey that an
							// earlier blanked call set.
							_existNeedOkButton.SetActive(true);
							_existNeedOkButton.GetComponent<BoxCollider2D>().enabled = true;
							_existNeedOkButton.GetComponent<UISprite>().color = Color.white;
							_notExistsOkButton.SetActive(false);
						}
					}
					else
					{
						//必要なたま数
						_strengtheninglevelUpTypeId = "2";

						// On the orb path, type "2" is set whether or not the buttons are
						// assigned, and the orb label shows the orb cost.
						if(_selfOrbNum != null && _existNeedOkButton != null && _notExistsOkButton != null)
						{
							_selfOrbNum.text = _needActiveSkillMoney.ToString();
							
							_existNeedOkButton.SetActive(false);
							_notExistsOkButton.SetActive(true);
						}

						//保有たま
						int userOrb = int.Parse(StrengtheningViewManager._strengtheningLocalUserData.user_info[0].orb);
						// The orb button is clickable only when the owned orbs cover the cost:
						// cost 50 with 30 owned greys it out, and cost 50 with 50 owned enables
						// it.
						if(_needActiveSkillMoney > userOrb)
						{
							_notExistsOkButton.GetComponent<BoxCollider2D>().enabled = false;
							_notExistsOkButton.GetComponent<UISprite>().color = Color.gray;
						}
						else
						{
							_notExistsOkButton.GetComponent<BoxCollider2D>().enabled = true;
							_notExistsOkButton.GetComponent<UISprite>().color = Color.white;
						}
					}
					// Stops after the first matching unit.
					break;
				}
			}
		}

		/// <summary>
		/// UserStatusInit
		/// </summary>
		/// <param name="unitId">unitId.</param>
		public void UserStatusInit(string unitId, int activeType)
		{
			//初期化
			if(_materials != null)
			{
				// Same reset as in StrengtheningInit, because the panel is shared and the previous
				// call's warnings and material flag must not carry over.
				_materials.gameObject.SetActive(true);
			}

			if(_errorMsgActiveSkillLvUpLabel != null)
			{
				_errorMsgActiveSkillLvUpLabel.gameObject.SetActive(false);
			}

			if(_lockSkillOpenBg != null)
			{
				_lockSkillOpenBg.SetActive(false);
			}
			_isExistsMaterial = false;

			//現在のシリアルナンバー保存
			_unitId = unitId;

			// Reads the user-status store instead; the rest mirrors StrengtheningInit but writes
			// _userStatusMaterialList and the _userStatus* statics.
			var strengtheningContentsList = UserStatusViewManager.UserStatusLocalData.contents_list;
			foreach(var unit in UserStatusViewManager.UserStatusLocalData.unit_list)
			{
				if(unit.unit_id == unitId)
				{
					var need_active_skill_gold = 0;//スキルレベル反映したスキル専用の所持金;

					var have_gold = int.Parse(UserStatusViewManager.UserStatusLocalData.user_info[0].gold);
					if(_useGold != null)
					{
						_useGold.text = "所持:" + string.Format("{0:#,0}",have_gold);
					}

					if(activeType == (int)ActiveSkillType.ActionFirstSkill)
					{
						if(_nowMiniLvLabel != null)
						{
							_nowMiniLvLabel.text = "Lv." + unit.active_skill_lv;
						}
									
						if(_nowActiveLv != null)
						{
							_nowActiveLv.text = unit.active_skill_lv;
						}
						
						if(_skillId != null)
						{
							_skillId.name = unit.active_skill_id;
						}
						
						if(_activeSkillName != null)
						{
							_activeSkillName.text = unit.active_skill_name;
						}
						
						if(_nowSkillEffectName != null)
						{
							_nowSkillEffectName.text = unit.active_skill_param;
						}
						
						// Unlike StrengtheningInit, _userStatusActiveSkillType is set only after
						// this check, so a blanked panel keeps the type from the previous call.
						if(unit.active_skill_matrial_list.Count <= 0)
						{
							//ボタン押せないように変更
							if(_existNeedOkButton != null && _notExistsOkButton != null)
							{
								_existNeedOkButton.GetComponent<BoxCollider2D>().enabled = false;
								_existNeedOkButton.GetComponent<UISprite>().color = Color.gray;
								_notExistsOkButton.GetComponent<BoxCollider2D>().enabled = false;
								_notExistsOkButton.GetComponent<UISprite>().color = Color.gray;
							}

							//warning
							if(_errorMsgActiveSkillLvUpLabel != null && unit.active_skill_lvup_flag == "0")
							{
								// Only shows the label without setting its text here, so it shows
								// whatever text it already holds.
								_errorMsgActiveSkillLvUpLabel.gameObject.SetActive(true);
							}

							if(_materials != null)
							{
								_materials.gameObject.SetActive(false);
							}
									
							if(_nextActiveLv != null)
							{
								_nextActiveLv.text = "--";	
							}
							
							if(_nextMiniLvLabel != null)
							{
								_nextMiniLvLabel.text = "--";
							}
							
							if(_nextSkillEffectName != null)
							{
								_nextSkillEffectName.text = "----";
							}
							
							if(_needsGold != null)
							{
								_needsGold.text = " --------- ";
							}

							if(_selfOrbNum.text != null)
							{
								_selfOrbNum.text = "----";
							}
							return;
						}

						_userStatusActiveSkillType = (int)ActiveSkillType.ActionFirstSkill;//確認window表示切り替え用

						//UPスキル時素材
						_userStatusMaterialList = unit.active_skill_matrial_list;
						
						// Several labels filled before the material check are written again below
						// from the same unit fields.
						_activeSkillLvMax = int.Parse(unit.active_skill_next_lv);
						//レベル10以下と11以上(11以上は上限解放が必要)
						need_active_skill_gold = int.Parse(unit.need_active_skill_gold);
						
						// 次へも同じ変数使用
						if(unit.need_active_skill_money != null)
						{
							_needActiveSkillMoney = int.Parse(unit.need_active_skill_money);
						}

						if(_skillId != null)
						{
							_skillId.name = unit.active_skill_id;
						}
						
						if(_nowActiveLv != null)
						{
							_nowActiveLv.text = unit.active_skill_lv;
						}
						
						if(_nextActiveLv != null)
						{
							_nextActiveLv.text = unit.active_skill_next_lv;
						}
						
						if(_activeSkillName != null)
						{
							_activeSkillName.text = unit.active_skill_name;
						}
						
						if(_nowMiniLvLabel != null)
						{
							_nowMiniLvLabel.text = "Lv." + unit.active_skill_lv;
						}
						
						if(_nextMiniLvLabel != null)
						{
							_nextMiniLvLabel.text = "Lv." + unit.active_skill_next_lv;
						}
						
						if(_nowSkillEffectName != null)
						{
							_nowSkillEffectName.text = unit.active_skill_param;
						}
						
						if(_nextSkillEffectName != null)
						{
							_nextSkillEffectName.text = unit.active_skill_next_param;
						}
						
						if(_needsGold != null)
						{
							_needsGold.text = string.Format("{0:#,0}",need_active_skill_gold);
						}
					}
					else if(activeType == (int)ActiveSkillType.ActionSecondSkill)
					{
						if(_nowMiniLvLabel != null)
						{
							_nowMiniLvLabel.text = "Lv." + unit.active_sub_skill_lv;
						}
									
						if(_nowActiveLv != null)
						{
							_nowActiveLv.text = unit.active_sub_skill_lv;
						}
						
						if(_skillId != null)
						{
							_skillId.name = unit.active_sub_skill_id;
						}
						
						if(_activeSkillName != null)
						{
							_activeSkillName.text = unit.active_sub_skill_name;
						}
						
						if(_nowSkillEffectName != null)
						{
							_nowSkillEffectName.text = unit.active_skill_param;
						}
						_nowSkillEffectName.text = unit.active_sub_skill_param;

						// Same blanking rule as in StrengtheningInit: no materials, or an unopened
						// sub skill.
						if(unit.active_sub_skill_matrial_list.Count <= 0 || unit.active_sub_skill_open_flag == "0")
						{
							//ボタン押せないように変更
							if(_existNeedOkButton != null && _notExistsOkButton != null)
							{
								_existNeedOkButton.GetComponent<BoxCollider2D>().enabled = false;
								_existNeedOkButton.GetComponent<UISprite>().color = Color.gray;
								_notExistsOkButton.GetComponent<BoxCollider2D>().enabled = false;
								_notExistsOkButton.GetComponent<UISprite>().color = Color.gray;
							}
									
							//warning
							if(unit.active_sub_skill_open_flag == "0")
							{
								if(_lockSkillOpenBg != null)
								{
									_lockSkillOpenBg.SetActive(true);
								}
								
								if(_openConditionWaraningSkillLabel != null)
								{	
									string openConditionSkill = string.Format("ディズレベルが{0}でスキルレベルアップ解放になります", unit.active_sub_skill_open_lv);
									_openConditionWaraningSkillLabel.text = openConditionSkill;
								}
							}
							else if(_errorMsgActiveSkillLvUpLabel != null && unit.active_skill_lvup_flag == "0")
							{
								_errorMsgActiveSkillLvUpLabel.gameObject.SetActive(true);
							}

							if(_materials != null)
							{
								_materials.gameObject.SetActive(false);
							}
									
							if(_nextActiveLv != null)
							{
								_nextActiveLv.text = "--";	
							}
									
							if(_nextMiniLvLabel != null)
							{
								_nextMiniLvLabel.text = "--";
							}
									
							if(_nextSkillEffectName != null)
							{
								_nextSkillEffectName.text = "----";
							}
									
							if(_needsGold != null)
							{
								// This blanked gold text carries a "必要GOLD:" prefix, unlike the
								// other blanked cases.
								_needsGold.text = "必要GOLD: --------- ";
							}

							if(_selfOrbNum.text != null)
							{
								_selfOrbNum.text = "----";
							}
							return;
						}

						_userStatusActiveSkillType = (int)ActiveSkillType.ActionSecondSkill;//確認window表示切り替え用

						//UPスキル時素材
						_userStatusMaterialList = unit.active_sub_skill_matrial_list;
						
						_activeSkillLvMax = int.Parse(unit.active_sub_skill_next_lv);
						//レベル10以下と11以上(11以上は上限解放が必要)
						need_active_skill_gold = int.Parse(unit.need_active_sub_skill_gold);
						
						// 次へも同じ変数使用
						if(unit.need_active_sub_skill_money != null)
						{
							_needActiveSkillMoney = int.Parse(unit.need_active_sub_skill_money);
						}
		
						if(_skillId != null)
						{
							_skillId.name = unit.active_sub_skill_id;
						}
						
						if(_nowActiveLv != null)
						{
							_nowActiveLv.text = unit.active_sub_skill_lv;
						}
						
						if(_nextActiveLv)
						{
							_nextActiveLv.text = unit.active_sub_skill_next_lv;
						}
						
						if(_activeSkillName != null)
						{
							_activeSkillName.text = unit.active_sub_skill_name;
						}
						
						if(_nowMiniLvLabel != null)
						{
							_nowMiniLvLabel.text = "Lv." + unit.active_sub_skill_lv;
						}
						
						if(_nextMiniLvLabel != null)
						{
							_nextMiniLvLabel.text = "Lv." + unit.active_sub_skill_next_lv;
						}
						
						if(_nowSkillEffectName != null)
						{
							_nowSkillEffectName.text = unit.active_sub_skill_param;
						}
						
						if(_nextSkillEffectName != null)
						{
							_nextSkillEffectName.text = unit.active_sub_skill_next_param;
						}
						
						if(_needsGold != null)
						{
							_needsGold.text = string.Format("{0:#,0}",need_active_skill_gold);
						}
					}

					// Same gold comparison as in StrengtheningInit; a shortfall in any material
					// below clears the flag again.
					if(have_gold >= need_active_skill_gold)
					{
						_isExistsMaterial = true;
					}
					
					if(_materials != null)
					{
						//表記素材消しとく
						for(int count = 0; count < _materials.childCount; count++)
						{
							_materials.GetChild(count).gameObject.SetActive(false);
						}
						
						// Slot cnt matches list entry cnt, and entries needing zero stay hidden.
						for(int cnt = 0; cnt < _userStatusMaterialList.Count; cnt++)
						{
							if(_userStatusMaterialList[cnt].need_count == "0")
							{
								continue;
							}

							_materials.transform.GetChild(cnt).gameObject.SetActive(true);

							var icon      = _materials.transform.GetChild(cnt).GetChild(0).GetComponent<UITexture>();
							var unitIconSize = 363;
							var tex       = ContentsHandler.UnitTextueMaterial(
								_userStatusMaterialList[cnt].material_id,
								unitIconSize.ToString(),
								strengtheningContentsList,
								40,
								40,
								0, 
								string.Empty);
							icon.mainTexture = tex;

							var name = _materials.transform.GetChild(cnt).GetChild(1).GetComponent<UILabel>();
							name.text = "x" + _userStatusMaterialList[cnt].need_count;

							var owncount = _materials.transform.GetChild(cnt).GetChild(2).GetComponent<UILabel>();
							owncount.text = "所持個数 \n" + _userStatusMaterialList[cnt].material_count;

							//必要素材が足りてない場合Updateさせない
							int haveMaterial = int.Parse(_userStatusMaterialList[cnt].material_count);
							int needMaterial = int.Parse(_userStatusMaterialList[cnt].need_count);
							// A single material short of its need sends this panel to the orb
							// path.
							if(haveMaterial < needMaterial)
							{
								_isExistsMaterial = false;
							}
						}
						//並び変え処理
						var grid = _materials.GetComponent<UIGrid>();
						grid.enabled = true;
					}

					//画面活性、ガードを設定
					if(_isExistsMaterial)
					{
						// Type id "1" and the gold button are set only when both buttons are
						// assigned.
						if(_existNeedOkButton != null && _notExistsOkButton != null)
						{
							//ゴールドのみ使用で成長処理実行フェーズにいくために変数定義する
							_userStatuslevelUpTypeId = "1";
							
							_existNeedOkButton.SetActive(true);
							_existNeedOkButton.GetComponent<BoxCollider2D>().enabled = true;
							_existNeedOkButton.GetComponent<UISprite>().color = Color.white;
							
							_notExistsOkButton.SetActive(false);
						}
					}
					else
					{

						//必要なたま数
						_userStatuslevelUpTypeId = "2";
						// Orb path: _userStatuslevelUpTypeId becomes "2", and the orb label shows
						// the orb cost.
						if(_selfOrbNum != null && _existNeedOkButton != null && _notExistsOkButton != null)
						{
							_selfOrbNum.text = _needActiveSkillMoney.ToString();
							
							_existNeedOkButton.SetActive(false);
							_notExistsOkButton.SetActive(true);
						}

						//保有たま
						int userOrb = int.Parse(UserStatusViewManager.UserStatusLocalData.user_info[0].orb);
						// Compares the cost against the orb count in UserStatusLocalData, so cost
						// 50 with 30 orbs greys the button out.
						if(_needActiveSkillMoney > userOrb)
						{
							_notExistsOkButton.GetComponent<BoxCollider2D>().enabled = false;
							_notExistsOkButton.GetComponent<UISprite>().color = Color.gray;
						}
						else
						{
							_notExistsOkButton.GetComponent<BoxCollider2D>().enabled = true;
							_notExistsOkButton.GetComponent<UISprite>().color = Color.white;
						}
					}
					// Stops after the first unit with the given id.
					break;
				}
			}
		}
	}
}

/*
 * Computes a player-side character's battle numbers: damage against a monster or another unit,
 * aura follow-up damage, heal amounts, and per-target skill totals split into combo hits.
 * CalculateDamage builds an attack value from base stats and percentage buffs read from status
 * turn counts, subtracts the target's adjusted defence, then scales by attribute, style-battle,
 * critical and random factors, with a floor set by _minDamageRate. CalculateAura and
 * SetSkillDamageList both call CalculateDamage, and SetSkillDamageList also calls CalculateHeal.
 * SetSkillDamageList temporarily rewrites _targetIndexes, and the first player object's target
 * list, while applying app effect bonuses, then restores them before splitting damage. Stat fields
 * on _unitInfo, _monsterInfo and the master lists are strings parsed at use, so a malformed value
 * throws.
 */
using UnityEngine;

using System.Collections.Generic;

namespace ViewLogic
{
     public partial class BattleCharacterPlayer : BattleCharacterBase
     {
		/// <summary>
		/// Returns the larger of a computed damage value and a minimum damage value. index selects
		/// the entry in _criticalFlagList for this hit, so callers pass the target's position in
		/// the target list.
		/// </summary>
		public override float CalculateDamage(int index ,GameObject targetChara, string auraAttribute = "")
		{
			// The target must carry a BattleCharacterBase component. A non-null _monsterInfo
			// selects this monster-target path; otherwise the branch below reads the target's
			// _unitInfo stats instead.
			if(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo != null)
			{
				
				//味方から敵への攻撃の場合
				//味方でくくる
				float UnitToEnemyDamage;
				// Base attack comes from the unit record. A living hero adds its own _atk.
				// Otherwise, when the first player object's style_type_id parses to 3 and that
				// object's hero HP is above zero, this character's own _heroParameter._mag is
				// added. _playerObjectList must hold at least one entry.
				float unitatk = float.Parse(_unitInfo.unit_atk);
				if(_isHero == true && _heroParameter._hp > 0)
				{
					unitatk += _heroParameter._atk;
				}
				else
				{
					if(int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.style_type_id) == 3)
					{
						if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0)
						{
							unitatk += _heroParameter._mag;
						}
					}
				}
				//味方のパラメータなのでターンバトルパラメータ
				

				
				float unitAtkUp = 0;
				float unitAtkDown = 0;
				
				// A buff counts only while its turn counter is above zero, and its percentage is
				// then read from the matching "...PARAM" key, which must exist or the lookup
				// throws. A living hero reads _heroParameter; every other case reads
				// _battleParameter.
				if(_isHero == true && _heroParameter._hp > 0)
				{
					if(_heroParameter._statusTurnCount.ContainsKey("ATTACK_UP") == true)
					{
						if(_heroParameter._statusTurnCount["ATTACK_UP"] > 0)
						{
							unitAtkUp = _heroParameter._statusTurnCount["ATTACK_UPPARAM"]*0.01f;
						}
					}
				}
				else
				{
					if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_UP") == true)
					{
						if(_battleParameter._statusTurnCount["ATTACK_UP"] > 0)
						{
							unitAtkUp = _battleParameter._statusTurnCount["ATTACK_UPPARAM"]*0.01f;
						}
					}
				}
				if(_isHero == true && _heroParameter._hp > 0)
				{
					if(_heroParameter._statusTurnCount.ContainsKey("ATTACK_DOWN") == true)
					{
						if(_heroParameter._statusTurnCount["ATTACK_DOWN"] > 0)
						{
							unitAtkDown = _heroParameter._statusTurnCount["ATTACK_DOWNPARAM"]*0.01f;
						}
					}
				}
				else
				{
					if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_DOWN") == true)
					{
						if(_battleParameter._statusTurnCount["ATTACK_DOWN"] > 0)
						{
							unitAtkDown = _battleParameter._statusTurnCount["ATTACK_DOWNPARAM"]*0.01f;
						}
					}
				}
				
				
				// Up and down percentages both act on the same pre-buff value. Example: attack 200
				// with ATTACK_UPPARAM 30 and ATTACK_DOWNPARAM 10 gives 200 + 60 - 20 = 240.
				unitatk = unitatk + (unitatk*unitAtkUp) - (unitatk*unitAtkDown);

				
				
				//スキルの固定加算値
				float SkillDamage = 0;
				// Normal attacks keep a flat bonus of 0. SKILL and SUB_SKILL each add their own
				// effect_param.
				if(_settedCommand == BATTLE_SET_COMMAND.SKILL)
				{
					SkillDamage = float.Parse(_unitInfo.active_skill_effect_param);
				}
				if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
				{
					SkillDamage = float.Parse(_unitInfo.active_sub_skill_effect_param);
				}
				
				//敵のディフェンス下降、上昇をパーセント変換
				//敵なのでシングルパラメータ
				float DefenceUp = 0;
				// The target's defence buffs follow the same hero-or-battle-parameter rule as the
				// attacker's, keyed on the target's own _isHero and hero HP.
				if(targetChara.GetComponent<BattleCharacterBase>()._isHero == true && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount.ContainsKey("DEFENCE_UP") == true)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_UP"] > 0)
						{
							DefenceUp = targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_UPPARAM"]*0.01f;
						}
					}
				}
				else
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount.ContainsKey("DEFENCE_UP") == true)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_UP"] > 0)
						{
							DefenceUp = targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_UPPARAM"]*0.01f;
						}
					}
				}
				
				// Raised defence is def × (1 + up). Example: def 100 with DEFENCE_UPPARAM 20 gives
				// 120.
				float DefenceUpParam = float.Parse(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.def) + float.Parse(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.def) * DefenceUp;
				
				float DefenceDown = 0;
				if(targetChara.GetComponent<BattleCharacterBase>()._isHero == true && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN") == true)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_DOWN"] > 0)
						{
							DefenceDown = targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_DOWNPARAM"]*0.01f;
						}
					}
				}
				else
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN") == true)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWN"] > 0)
						{
							DefenceDown = targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWNPARAM"]*0.01f;
						}
					}
				}
				
				// Lowered defence is a separate amount, def × down, taken away later. With def 100
				// and DEFENCE_DOWNPARAM 50 it is 50, so effective defence becomes 120 - 50 = 70.
				float DefenceDownParam = float.Parse(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.def) * DefenceDown;
				
				
				//属性の計算
				float AttributeCalc = 1;
				// The scan stops at the first master row whose attribute_id equals the attacker's
				// attribute. The strength column is checked first, then the weak column, so
				// weak_param wins if the target matches both. With no matching row, or no match in
				// either column, the multiplier stays 1.
				for(int i = 0; i < Api.QuestDungeonApplication._localData.mst_attribute_list.Count; i++)
				{
					string AListunitAttribute = _unitInfo.attribute_id;
					
					if(Api.QuestDungeonApplication._localData.mst_attribute_list[i].attribute_id == AListunitAttribute)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_attribute_id)
						{
							AttributeCalc = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param);
						}
						
						if(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_attribute_id)
						{
							AttributeCalc = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param);
						}
						break;
					}
				}
				//味方キャラ属性と敵キャラ属性を見て倍率を設定
				
				//スタイルバトル加算値の抽出
				//味方から敵への攻撃
				//味方キャラのスタイルと敵キャラの属性で判断する
				//1がない場合は1のまま
				
				float StyleBattleCalc = 1;

				
				// Uses the first row that pairs the attacker's style_type_id with the target
				// monster's monster_type_id. With no such row the multiplier stays 1.
				for(int i = 0; i < Api.QuestDungeonApplication._localData.mst_style_battle_list.Count; i ++)
				{
					//味方キャラ　スタイル　&　敵キャラ　属性　で比較
					//味方が位置Aで敵がモンスターA
					if(_unitInfo.style_type_id == Api.QuestDungeonApplication._localData.mst_style_battle_list[i].style_type_id && targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.monster_type_id == Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_type_id)
					{

						
						StyleBattleCalc = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param);
						break;
					}
				}
				
				//クリティカルレート
				float Criticalrate = 1f;
				// When _isCritical is set and _criticalFlagList is non-empty, only hits whose flag
				// at index is true get CRITICAL_ADD_RATE, and index must be within the list. An
				// empty list makes every hit critical.
				if(_isCritical == true)
				{
					if(_criticalFlagList.Count != 0)
					{
						if(_criticalFlagList[index] == true)
						{
							Criticalrate = BattleTypeConstFloats.CRITICAL_ADD_RATE;
						}
					}
					else
					{
						Criticalrate = BattleTypeConstFloats.CRITICAL_ADD_RATE;
					}
				}
				
				//baseダメージ = {(攻撃-守備) + 固定値} x 属性 x 位置 x クリティカル
				
				
				float RandFloat = (float)(95 + UnityEngine.Random.Range(0, 11)) / 100;
				
				// 通常のオートモードの攻撃がクリアできないため計算式を調整
				bool isRaidBossEvent = false;
				
				// The raid event flag is set only when raid local data exists and
				// all_user_event_flag is "1".
				if(Api.RaidBossStartApplication._localData != null)
				{
					if(Api.RaidBossStartApplication._localData.all_user_event_flag == "1")
					{
						isRaidBossEvent = true;
					}
				}
				
				
				float ocalcd = 0f;
				
				// Auto battles, and raid battles during the event, halve attack plus skill and
				// subtract only 70% of net defence. Example: attack 240, skill 0, defence 70 gives
				// 120 - 49 = 71 here, against 240 - 70 = 170 on the normal path.
				if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle == true)
				{
					ocalcd  = (unitatk + SkillDamage) * 0.5f - (DefenceUpParam - DefenceDownParam)*0.7f;
				}
				else
				{
					if(BattleView._fromRaid == true && isRaidBossEvent == true)
					{
						ocalcd = (unitatk + SkillDamage) * 0.5f - (DefenceUpParam - DefenceDownParam)*0.7f;
					}
					else
					{
						ocalcd = (unitatk+SkillDamage) - (DefenceUpParam - DefenceDownParam);
					}
				}
				

				// The raw difference is clamped at zero so that high defence cannot make the
				// multiplied result negative.
				if(ocalcd < 0)
				{
					ocalcd = 0;
				}
				
				
				// RandFloat comes from the integer overload of Random.Range(0, 11), which excludes
				// its maximum, so it is 0.95 to 1.05 in steps of 0.01. Example: 170 × attribute
				// 1.5 × style 1 × critical 1 × 1.00 = 255.
				UnitToEnemyDamage = ocalcd * AttributeCalc * StyleBattleCalc * Criticalrate * RandFloat;
				
				// The floor ignores defence, skill bonus, critical and randomness, and it scales
				// the buffed attack. Example: attack 240, attribute 1.5 and _minDamageRate 0.1
				// give 36, which is returned whenever the computed damage is not larger.
				float MinDamage = unitatk * AttributeCalc * StyleBattleCalc * SingletonMonoBehaviourFast<BattleView>.Instance._minDamageRate;
				
				Debug.Log("DamegeCalc UnitToEnemy : " + UnitToEnemyDamage + "/" + MinDamage);
				
				
				Debug.Log("ダメージ : " + UnitToEnemyDamage + "/" + MinDamage);
				
				// The comparison is strict, so a tie returns MinDamage, which is the same value.
				if(MinDamage < UnitToEnemyDamage)
				{
					Debug.Log(UnitToEnemyDamage);
					return UnitToEnemyDamage;
				}
				Debug.Log(MinDamage);
				return MinDamage;
			}
			else
			{
				//味方から味方への攻撃の場合
				//味方でくくる
				float UnitToUnitDamage;
				// The unit-target branch mirrors the monster path for the attacker's side. It
				// reads the target's unit_def and attribute_id, keeps the style multiplier at 1,
				// and has no auto or raid adjustment.
				float unitatk = float.Parse(_unitInfo.unit_atk);
				if(_isHero == true && _heroParameter._hp > 0)
				{
					unitatk += _heroParameter._atk;
				}
				else
				{
					if(int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.style_type_id) == 3)
					{
						if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0)
						{
							unitatk += _heroParameter._mag;
						}
					}
				}
				//味方のパラメータなのでターンバトルパラメータ
				
				float unitAtkUp = 0;
				float unitAtkDown = 0;
				
				if(_isHero == true && _heroParameter._hp > 0)
				{
					if(_heroParameter._statusTurnCount.ContainsKey("ATTACK_UP") == true)
					{
						if(_heroParameter._statusTurnCount["ATTACK_UP"] > 0)
						{
							unitAtkUp = _heroParameter._statusTurnCount["ATTACK_UPPARAM"]*0.01f;
						}
					}
				}
				else
				{
					if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_UP") == true)
					{
						if(_battleParameter._statusTurnCount["ATTACK_UP"] > 0)
						{
							unitAtkUp = _battleParameter._statusTurnCount["ATTACK_UPPARAM"]*0.01f;
						}
					}
				}
				if(_isHero == true && _heroParameter._hp > 0)
				{
					if(_heroParameter._statusTurnCount.ContainsKey("ATTACK_DOWN") == true)
					{
						if(_heroParameter._statusTurnCount["ATTACK_DOWN"] > 0)
						{
							unitAtkDown = _heroParameter._statusTurnCount["ATTACK_DOWNPARAM"]*0.01f;
						}
					}
				}
				else
				{
					if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_DOWN") == true)
					{
						if(_battleParameter._statusTurnCount["ATTACK_DOWN"] > 0)
						{
							unitAtkDown = _battleParameter._statusTurnCount["ATTACK_DOWNPARAM"]*0.01f;
						}
					}
				}
				
				unitatk = unitatk + (unitatk*unitAtkUp) - (unitatk*unitAtkDown);
				
				//スキルの固定加算値
				float SkillDamage = 0;
				if(_settedCommand == BATTLE_SET_COMMAND.SKILL)
				{
					SkillDamage = float.Parse(_unitInfo.active_skill_effect_param);
				}
				if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
				{
					SkillDamage = float.Parse(_unitInfo.active_sub_skill_effect_param);
				}
				
				//敵のディフェンス下降、上昇をパーセント変換
				//敵なのでシングルパラメータ
				float DefenceUp = 0;
				if(targetChara.GetComponent<BattleCharacterBase>()._isHero == true && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount.ContainsKey("DEFENCE_UP") == true)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_UP"] > 0)
						{
							DefenceUp = targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_UPPARAM"]*0.01f;
						}
					}
				}
				else
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount.ContainsKey("DEFENCE_UP") == true)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_UP"] > 0)
						{
							DefenceUp = targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_UPPARAM"]*0.01f;
						}
					}
				}
				
				// Defence here comes from the target unit's unit_def and uses the same (1 + up)
				// scaling as the monster path.
				float DefenceUpParam = float.Parse(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.unit_def) + float.Parse(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.unit_def) * DefenceUp;
				
				float DefenceDown = 0;
				if(targetChara.GetComponent<BattleCharacterBase>()._isHero == true && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN") == true)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_DOWN"] > 0)
						{
							DefenceDown = targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_DOWNPARAM"]*0.01f;
						}
					}
				}
				else
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN") == true)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWN"] > 0)
						{
							DefenceDown = targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWNPARAM"]*0.01f;
						}
					}
				}
				
				float DefenceDownParam = float.Parse(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.unit_def) * DefenceDown;
				
				
				//属性の計算
				float AttributeCalc = 1;
				// Same first-match attribute lookup, compared against the target unit's
				// attribute_id.
				for(int i = 0; i < Api.QuestDungeonApplication._localData.mst_attribute_list.Count; i++)
				{
					if(Api.QuestDungeonApplication._localData.mst_attribute_list[i].attribute_id == _unitInfo.attribute_id)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_attribute_id)
						{
							AttributeCalc = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param);
						}
						
						if(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_attribute_id)
						{
							AttributeCalc = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param);
						}
						break;
					}
				}
				//味方キャラ属性と敵キャラ属性を見て倍率を設定
				
				//スタイルバトル加算値の抽出
				float StyleBattleCalc = 1;

				
				//クリティカルレート
				float Criticalrate = 1f;
				if(_isCritical == true)
				{
					if(_criticalFlagList.Count != 0)
					{
						if(_criticalFlagList[index] == true)
						{
							Criticalrate = BattleTypeConstFloats.CRITICAL_ADD_RATE;
						}
					}
					else
					{
						Criticalrate = BattleTypeConstFloats.CRITICAL_ADD_RATE;
					}
				}
				
				//baseダメージ = {(攻撃-守備) + 固定値} x 属性 x 位置 x クリティカル
				
				
				float RandFloat = (float)(95 + UnityEngine.Random.Range(0, 11)) / 100;
				
				// Applies the full attack-minus-defence difference. The log below runs before the
				// clamp, so it can show a negative value.
				UnitToUnitDamage = (unitatk + SkillDamage) - (DefenceUpParam - DefenceDownParam);
				
				Debug.Log("味方から味方へ攻撃 : " + UnitToUnitDamage);
				
				if(UnitToUnitDamage < 0)
				{
					UnitToUnitDamage = 0;
				}
				
				// Same floor formula as the monster path, with StyleBattleCalc fixed at 1.
				float MinDamage = unitatk * AttributeCalc * StyleBattleCalc * SingletonMonoBehaviourFast<BattleView>.Instance._minDamageRate;
				
				float TotalDamage = UnitToUnitDamage * AttributeCalc * StyleBattleCalc * Criticalrate * RandFloat;
				
				Debug.Log("DamegeCalc UnitToEnemy : " + TotalDamage + "/" + MinDamage);
				
				if(MinDamage < TotalDamage)
				{
					Debug.Log(TotalDamage);
					return TotalDamage;
				}
				Debug.Log(MinDamage);
				return MinDamage;
			}
		}
		
		/// <summary>
		/// Returns 0 when the character has no aura. Otherwise it takes a percentage of a fresh
		/// CalculateDamage roll, which includes its own randomness and critical, scales it by an
		/// aura attribute multiplier and fixRate, and floors the result at 1.
		/// </summary>
		public override float CalculateAura(int index ,GameObject targetChara, string auraAttribute, float fixRate)
		{
			if(_auraInfo == null)
			{
				return 0;
			}
			
			float AttributeCalc = 1;
			for(int i = 0; i < Api.QuestDungeonApplication._localData.mst_attribute_list.Count; i++)
			{
				if(Api.QuestDungeonApplication._localData.mst_attribute_list[i].attribute_id == auraAttribute)
				{
					// Uses continue rather than break, so when the target has no monster info
					// every matching row is skipped and the multiplier stays 1.
					if(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo == null)
					{
						continue;
					}
					
					if(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_attribute_id)
					{
						AttributeCalc = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param);
					}
					
					if(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_attribute_id)
					{
						AttributeCalc = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param);
					}
					break;
				}
			}

			
			// CalculateDamage already applies the attacker's attribute multiplier, so this aura
			// attribute factor stacks on top of it. Example: damage 200, effect_param 30,
			// AttributeCalc 1.5 and fixRate 1 give 200 × 0.3 × 1.5 = 90.
			float AuraCalc = CalculateDamage(index, targetChara) * float.Parse(_auraInfo.effect_param) * 0.01f * AttributeCalc * fixRate;
			if(AuraCalc < 1)
			{
				AuraCalc = 1;
			}
			
			
			Debug.Log("オーラダメージ" + AuraCalc);
			return AuraCalc;
		}
		
     	/// <summary>
     	/// Unlike CalculateDamage, these factors start at 1 and an active buff replaces them with
     	/// param × 0.01 rather than adding to 1. For example, param 150 gives a factor of 1.5 and
     	/// param 30 gives 0.3.
     	/// </summary>
     	public override float CalculateHeal ()
		{
			float unitAtkUp = 1f;
			float unitAtkDown = 1f;
			if(_isHero == true && _heroParameter._hp > 0)
			{
				if(_heroParameter._statusTurnCount.ContainsKey("ATTACK_UP") == true)
				{
					if(_heroParameter._statusTurnCount["ATTACK_UP"] > 0)
					{
						unitAtkUp = _heroParameter._statusTurnCount["ATTACK_UPPARAM"]*0.01f;
					}
				}
			}
			else
			{
				if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_UP") == true)
				{
					if(_battleParameter._statusTurnCount["ATTACK_UP"] > 0)
					{
						unitAtkUp = _battleParameter._statusTurnCount["ATTACK_UPPARAM"]*0.01f;
					}
				}
			}
			if(_isHero == true && _heroParameter._hp > 0)
			{
				if(_heroParameter._statusTurnCount.ContainsKey("ATTACK_DOWN") == true)
				{
					if(_heroParameter._statusTurnCount["ATTACK_DOWN"] > 0)
					{
						unitAtkDown = _heroParameter._statusTurnCount["ATTACK_DOWNPARAM"]*0.01f;
					}
				}
			}
			else
			{
				if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_DOWN") == true)
				{
					if(_battleParameter._statusTurnCount["ATTACK_DOWN"] > 0)
					{
						unitAtkDown = _battleParameter._statusTurnCount["ATTACK_DOWNPARAM"]*0.01f;
					}
				}
			}
			
			// Commands other than SKILL and SUB_SKILL return 1.
			float PlayerHealDamageCalc = 1f;
			
			if(_settedCommand == BATTLE_SET_COMMAND.SKILL)
			{
				if(_isHero == true && _heroParameter._hp > 0)
				{
					// Formula: (attack × up × down × 0.5 × level × 0.01 + skill param) × a random
					// float in [0.9, 1.1]. Example: unit_atk 300, hero _atk 100, level 50, param
					// 200, no buffs: 400 × 0.5 × 0.5 = 100, plus 200 gives 300, so the result is
					// 270 to 330.
					PlayerHealDamageCalc = ((float.Parse(_unitInfo.unit_atk) + _heroParameter._atk) * (unitAtkUp) * (unitAtkDown) * 0.5f * ((float.Parse(_unitInfo.unit_lv) * 0.01f)*1) + float.Parse(_unitInfo.active_skill_effect_param)) * UnityEngine.Random.Range(0.9f, 1.1f);
				}
				else
				{
					PlayerHealDamageCalc = ((float.Parse(_unitInfo.unit_atk) * (unitAtkUp) * (unitAtkDown)) * 0.5f * ((float.Parse(_unitInfo.unit_lv) * 0.01f)*1) + float.Parse(_unitInfo.active_skill_effect_param)) * UnityEngine.Random.Range(0.9f, 1.1f);
				}
				
			}
			
			if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
			{
				if(_isHero == true && _heroParameter._hp > 0)
				{
					// The hero's _atk is added outside the buff product, so the buff factors scale
					// only unit_atk here, which is not the case in the SKILL branch.
					PlayerHealDamageCalc = ((_heroParameter._atk + float.Parse(_unitInfo.unit_atk) * (unitAtkUp) * (unitAtkDown)) * 0.5f * ((float.Parse(_unitInfo.unit_lv) * 0.01f)*1) + float.Parse(_unitInfo.active_sub_skill_effect_param)) * UnityEngine.Random.Range(0.9f, 1.1f);
				}
				else
				{
					PlayerHealDamageCalc = ((float.Parse(_unitInfo.unit_atk) * (unitAtkUp) * (unitAtkDown)) * 0.5f * ((float.Parse(_unitInfo.unit_lv) * 0.01f)*1) + float.Parse(_unitInfo.active_sub_skill_effect_param)) * UnityEngine.Random.Range(0.9f, 1.1f);
				}
				
			}
			return PlayerHealDamageCalc;
		}

		/// <summary>
		/// Rebuilds _skillTotalDamageList with one entry per target, in _targetIndexes order. For
		/// damaging skills it also appends hit lists to _skillDamageList and targets to
		/// _skillDamageCharaList, and neither of those lists is cleared here.
		/// </summary>
		public void SetSkillDamageList() {
			_skillTotalDamageList = new List<int>();
			for(int t = 0; t < _targetIndexes.Count; t++)
			{
				float skillDamageBuffer = 0;
				int skillType = 0;
				float skillParam = 0;
				// For any command other than SKILL or SUB_SKILL, skillType stays 0. That matches
				// no case, so the buffer stays 0 and is later raised to 1.
				if(_settedCommand == BATTLE_SET_COMMAND.SKILL)
				{
					skillType = int.Parse(_unitInfo.active_skill_effect_type_id);
					skillParam = float.Parse(_unitInfo.active_skill_effect_param);
				}
				if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
				{
					skillType = int.Parse(_unitInfo.active_sub_skill_effect_type_id);
					skillParam = float.Parse(_unitInfo.active_sub_skill_effect_param);
				}
				bool isDamage = false;
				// Each listed type either calls CalculateDamage, passing t as the critical index,
				// and marks the value as damage, or calls CalculateHeal. Unlisted types contribute
				// 0.
				switch(skillType)
				{
				case 1001:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 1003:
					skillDamageBuffer = CalculateHeal();
					isDamage = false;
					break;
				case 1005:
					// This case takes a percentage of the target's unit_hp, and the param is
					// parsed with int.Parse, so a value with a decimal point throws. Example:
					// unit_hp 2000 with param 25 gives 500.
					int skillparamBuffer = 1;
					if(_settedCommand == BATTLE_SET_COMMAND.SKILL)
					{
						skillparamBuffer = int.Parse(_unitInfo.active_skill_effect_param);
					}
					if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
					{
						skillparamBuffer = int.Parse(_unitInfo.active_sub_skill_effect_param);
					}
					
					skillDamageBuffer = int.Parse(_targetIndexes[t].GetComponent<BattleCharacterBase>()._unitInfo.unit_hp) * ((skillparamBuffer) * 0.01f);
					isDamage = false;
					break;
				case 2001:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 2002:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 2003:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 2004:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 2005:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 2006:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 3001:	//HP回復
					skillDamageBuffer = CalculateHeal();
					isDamage = false;
					break;
				case 3003:	//HP回復
					skillDamageBuffer = CalculateHeal();
					isDamage = false;
					break;
				case 3005:	//HP回復
					skillDamageBuffer = CalculateHeal();
					isDamage = false;
					break;
				case 3007:	//HP回復
					skillDamageBuffer = CalculateHeal();
					isDamage = false;
					break;
				case 3002:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 3004:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 3006:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 3008:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				case 4001:
					skillDamageBuffer = CalculateDamage(t, _targetIndexes[t]);
					isDamage = true;
					break;
				}

				// Keeps the unmodified base so that every percentage bonus below is computed from
				// it rather than compounding on earlier bonuses.
				float skilldamagebuf = skillDamageBuffer;

				// The effect loop clears and refills _targetIndexes, so the original targets are
				// copied here and restored afterwards.
				var targetsOld = new List<GameObject>() ;
				foreach(var target in _targetIndexes)
				{
					targetsOld.Add(target);
				}
				// Stays null unless a unit-specific effect runs. Only then is the first player
				// object's target list captured and later restored.
				List<GameObject> firstTargetsOld = null;

				
				// Each app effect either names a unit_id, meaning it targets matching player
				// objects, or uses range and target ids resolved by ThinkSkillTargetCases.
				for(int i = 0; i < Api.QuestDungeonApplication._localData.app_effect_list.Count; i++)
				{
					//スキルエフェクトがdungeonユニット対象
					
					//アプリスキルデータにユニットidが存在する場合
					//ダメージ対象を増やす
					
					if(Api.QuestDungeonApplication._localData.app_effect_list[i].unit_id != "0")
					{
						if(firstTargetsOld == null)
						{
							// A new List copy is needed because the original is cleared on the
							// next line. It is captured only on the first unit-specific effect, so
							// later effects do not overwrite it with an already-cleared list.
							firstTargetsOld = new List<GameObject>(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes);
						}
						_targetIndexes.Clear();
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes.Clear();
						// Collects every player object whose unit_id matches. A friend_flag other
						// than "0" keeps only objects whose _isFriend is set.
						for(int j = 0; j < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; j++)
						{
							if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._unitInfo.unit_id == Api.QuestDungeonApplication._localData.app_effect_list[i].unit_id)
							{
								//friend_flagが「0」以上の時は味方、サーバでフラグが入っていない場合は初期値「0」が入る
								if(Api.QuestDungeonApplication._localData.app_effect_list[i].friend_flag != "0")
								{
									//味方のダメージ対象にする
									//自キャラだった場合
									if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._battleParameter._isFriend == true)
									{
										_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j].gameObject);
									}
								}
								else
								{
									_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j].gameObject);
								}
							}
						}
						// The bonus applies only if this character is among the collected targets,
						// and once per occurrence in the list. Types 3009 and 5005 add
						// effect_param as a flat amount (param_cl_id "1") or a percentage of the
						// base (param_cl_id "2"). Example: base 200 plus 50 flat gives 250; plus
						// 10% gives 220.
						for(int j = 0; j < _targetIndexes.Count; j++)
						{
							if(this.gameObject == _targetIndexes[j])
							{
								skillType = int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_type_id);
								switch(skillType)
								{
								case 3009:	//HP回復
									if(Api.QuestDungeonApplication._localData.app_effect_list[i].param_cl_id == "1")
									{
										//固定値
										skillDamageBuffer += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_param);
									}
									if(Api.QuestDungeonApplication._localData.app_effect_list[i].param_cl_id == "2")
									{
										//割合
										skillDamageBuffer += skilldamagebuf * (float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_param)*0.01f);
									}
									break;
								case 5005:	//HP回復
									if(Api.QuestDungeonApplication._localData.app_effect_list[i].param_cl_id == "1")
									{
										//固定値
										skillDamageBuffer += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_param);
									}
									if(Api.QuestDungeonApplication._localData.app_effect_list[i].param_cl_id == "2")
									{
										//割合
										skillDamageBuffer += skilldamagebuf * (float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_param)*0.01f);
									}
									break;
								}
							}
						}
					}
					else
					{
						//スキルエフェクトが敵・味方対象の場合
						//ダメージ対象を絞る
						_targetIndexes.Clear();
						
						// The list is cleared first, so the membership check below sees only what
						// _targetIndexes holds after this call for the current effect's ids.
						ThinkSkillTargetCases(
							Api.QuestDungeonApplication._localData.app_effect_list[i].range_type_id,
							Api.QuestDungeonApplication._localData.app_effect_list[i].target_range_id, 
							Api.QuestDungeonApplication._localData.app_effect_list[i].target_type_id,
							Api.QuestDungeonApplication._localData.app_effect_list[i].target_org_id,
							string.Empty
							);
						
						// Applies the same 3009/5005 flat-or-percentage bonus rules as the
						// unit-specific path.
						foreach(GameObject target in _targetIndexes)
						{
							
							if(this.gameObject == target)
							{
								skillType = int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_type_id);
								switch(skillType)
								{
								case 3009:	//HP回復
									if(Api.QuestDungeonApplication._localData.app_effect_list[i].param_cl_id == "1")
									{
										//固定値
										skillDamageBuffer += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_param);
									}
									if(Api.QuestDungeonApplication._localData.app_effect_list[i].param_cl_id == "2")
									{
										//割合
										skillDamageBuffer += skilldamagebuf * (float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_param)*0.01f);
									}
									break;
								case 5005:	//HP回復
									if(Api.QuestDungeonApplication._localData.app_effect_list[i].param_cl_id == "1")
									{
										//固定値
										skillDamageBuffer += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_param);
									}
									if(Api.QuestDungeonApplication._localData.app_effect_list[i].param_cl_id == "2")
									{
										//割合
										skillDamageBuffer += skilldamagebuf * (float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[i].effect_param)*0.01f);
									}
									break;
								}
							}
						}
					}
				}

				if(firstTargetsOld != null)
				{
					// Restores the first player object's list in place, so other references to
					// that list instance see the original targets again.
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes.Clear();
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes.AddRange(firstTargetsOld);
				}
				// Restoring the original list before the next iteration keeps the outer loop count
				// and the _targetIndexes[t] lookups below aligned with the original targets.
				_targetIndexes = targetsOld;
				
				// Every target records at least 1, including heals and unrecognised skill types.
				if(skillDamageBuffer < 1)
				{
					skillDamageBuffer = 1f;
				}
				
				_skillTotalDamageList.Add((int)skillDamageBuffer);
				
				// Only damaging skills are split into hits. If the total is below _comboAttack,
				// the field is reset to 1, which persists for later targets, and a single hit is
				// stored. Otherwise _comboAttack - 1 small hits are carved off and the remainder
				// becomes the last hit.
				if(isDamage){
					List<int> _skillDamageListBuffer = new List<int>();
					if(skillDamageBuffer < _comboAttack)
					{
						_comboAttack = 1;
						_skillDamageListBuffer.Add((int)skillDamageBuffer);
						_skillDamageList.Add(_skillDamageListBuffer);
						_skillDamageCharaList.Add(_targetIndexes[t].GetComponent<BattleCharacterBase>());
					}
					else
					{
						float skilldamage = skillDamageBuffer;
						for(int j = 0; j < _comboAttack -1; j++)
						{
							// The integer overload of Random.Range(8, 15) yields a divisor from 8
							// to 14, and every small hit is based on the untouched total. Example:
							// total 300 with _comboAttack 3 could give 30 and 25, leaving 245.
							float buf = skilldamage / UnityEngine.Random.Range(8,15);
							if(buf < 1)
							{
								buf = 1;
							}
							
							// Subtracting the truncated amount keeps the fractional part in the
							// remainder, so the stored hits add up to the truncated total.
							skillDamageBuffer -= (int)(buf);
							_skillDamageListBuffer.Add((int)buf);
						}
						_skillDamageListBuffer.Add((int)skillDamageBuffer);
						_skillDamageList.Add(_skillDamageListBuffer);
						_skillDamageCharaList.Add(_targetIndexes[t].GetComponent<BattleCharacterBase>());
					}
					
				}
			}
		}
     }
}

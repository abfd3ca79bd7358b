/*
 * Computes the damage an enemy deals and turns it into on-screen hits. CalculateDamage takes one
 * of two paths, depending on whether the target carries _unitInfo (a player unit) or only
 * _monsterInfo. CalculateAura scales that result by the aura's effect and attribute.
 * SetSkillDamageList runs the skill-type dispatch for each entry in _targetIndexes, applies the
 * app-effect damage reductions and splits each damaging total into _comboAttack hits.
 * ShowComboSkillDamage then reads the _skillDamageList and _skillDamageCharaList entries that
 * SetSkillDamageList appends in pairs, and paces them against video playback using _comboTime.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;

namespace ViewLogic
{
	public partial class BattleCharacterEnemy : BattleCharacterBase
	{
		/// <summary>
		/// The index argument only selects a flag in _criticalFlagList. The target's
		/// BattleCharacterBase decides the branch: the unit path ends with a minimum-damage floor,
		/// while the monster path adds a bonus based on attack instead.
		/// </summary>
		public override float CalculateDamage(int index , GameObject targetChara,string auraAttribute="")
		{
			if(targetChara.GetComponent<BattleCharacterBase>()._unitInfo != null)
			{
				//攻撃力・ステータス異常
				float attackUpParam = 0.0f;
				float attackDownParam = 0.0f;
				// Each buff uses two keys in _statusTurnCount. "ATTACK_UP" holds the remaining
				// turns and "ATTACK_UPPARAM" holds the percentage, which is read only while the
				// turn count is above 0.
				if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_UP") && _battleParameter._statusTurnCount["ATTACK_UP"] > 0)
				{
					attackUpParam = (float)_battleParameter._statusTurnCount["ATTACK_UPPARAM"] * 0.01f;
				}
				if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_DOWN")  && _battleParameter._statusTurnCount["ATTACK_DOWN"] > 0)
				{
					attackDownParam = (float)_battleParameter._statusTurnCount["ATTACK_DOWNPARAM"] * 0.01f;
				}
				// Buffs add and subtract linearly rather than multiplying: atk "200" with up 20
				// and down 10 gives 200 + 40 - 20 = 220.
				float ATTACK = float.Parse(_monsterInfo.atk) + (float.Parse(_monsterInfo.atk) * attackUpParam) - (float.Parse(_monsterInfo.atk) * attackDownParam);
				Debug.Log("Monster Attack Parameter : " + _monsterInfo.atk);
				
				//技とか補正
				float skillParam = 0.0f;
				// SKILL and SUB_SKILL add a flat bonus from monster data to ATTACK before defence
				// is subtracted; any other command adds 0.
				if (_settedCommand == BATTLE_SET_COMMAND.SKILL)
				{
					skillParam = float.Parse(_monsterInfo.active_skill_param);
				}
				if (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
				{
					skillParam = float.Parse(_monsterInfo.active_sub_skill_param);
				}

				//味方防御力ステータス異常
				float defenceUpParam = 0.0f;
				float defenceDownParam = 0.0f;
				// A living hero takes its defence buffs from _heroParameter. Every other target,
				// including a hero at 0 hp, uses its _battleParameter.
				if(targetChara.GetComponent<BattleCharacterBase>()._isHero && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount.ContainsKey("DEFENCE_UP")  && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_UP"] > 0)
					{
						defenceUpParam = (float)targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_UPPARAM"] * 0.01f;
					}
					if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN")  && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_DOWN"] > 0)
					{
						defenceDownParam = (float)targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_DOWNPARAM"] * 0.01f;
					}
				}
				else
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount.ContainsKey("DEFENCE_UP")  && targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_UP"] > 0)
					{
						defenceUpParam = (float)targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_UPPARAM"] * 0.01f;
					}
					if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN")  && targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWN"] > 0)
					{
						defenceDownParam = (float)targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWNPARAM"] * 0.01f;
					}
				}

				//味方防御力
				float UDEF = float.Parse(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.unit_def);
				// Both hero defence bonuses below apply only once chara_info has been loaded.
				if(Api.QuestDungeonApplication._localData.chara_info != null)
				{
					// The bonus reads _playerObjectList[0]'s hero stats, not the target's, and
					// only while that first player's hero is alive.
					if(targetChara.GetComponent<BattleCharacterBase>()._isHero && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0)
					{
						UDEF += SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._def;
					}

					//スタイルが魔法のキャラは操作キャラから補正分の魔力引く
					if(!targetChara.GetComponent<BattleCharacterBase>()._isHero && int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.style_type_id) == 3
					   && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0)
					{
						// The multipliers start at 1, so absent magic buffs leave _mag unchanged.
						// For example, _mag 100 with MAGIC_UP 20 and MAGIC_DOWN 10 adds 100 * 1.2
						// * 0.9 = 108.
						float magicupparam = 1.0f;
						float magicdownparam = 1.0f;
						if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._statusTurnCount.ContainsKey("MAGIC_UP") && 
						   SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._statusTurnCount["MAGIC_UP"] > 0)
						{
							magicupparam = 1.0f + (float)SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._statusTurnCount["MAGIC_UPPARAM"] * 0.01f;
						}
						if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._statusTurnCount.ContainsKey("MAGIC_DOWN") && 
						   SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._statusTurnCount["MAGIC_DOWN"] > 0)
						{
							magicdownparam = 1.0f - (float)SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._statusTurnCount["MAGIC_DOWNPARAM"] * 0.01f;
						}	
						UDEF += SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._mag * magicupparam * magicdownparam;
					}
				}
				// Defence buffs apply after the hero bonuses, so they scale the combined value:
				// 150 with a 10% up and no down becomes 165.
				UDEF = UDEF + (UDEF * defenceUpParam) - (UDEF * defenceDownParam);

				//属性補正
				float attributeParam = 1.0f;
				// Only the first master row for the attacker's attribute is used, and the break
				// stops the scan even when neither id matches. If the target matches both strength
				// and weak ids, weak wins because it is checked second. With no matching row the
				// multiplier stays 1.0.
				for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_attribute_list.Count ; i++)
				{
					if(Api.QuestDungeonApplication._localData.mst_attribute_list[i].attribute_id == _monsterInfo.attribute_id)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_attribute_id)
						{
							//得意
							attributeParam = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param);
						}
						if(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_attribute_id)
						{
							//苦手
							attributeParam = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param);
						}
						break;
					}
				}

				//相性補正
				float styleParam = 1.0f;
				// The style table is keyed on the pair of target style_type_id and attacker
				// monster_type_id. The first match wins, and with no match the multiplier stays
				// 1.0.
				for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_style_battle_list.Count ; i++)
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.style_type_id == Api.QuestDungeonApplication._localData.mst_style_battle_list[i].style_type_id 
					   && _monsterInfo.monster_type_id == Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_type_id)
					{
						styleParam = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_attack_param);
						break;
					}
				}

				//クリティカル
				float cirticalParam = 1.0f;
				// With _isCritical set and an empty _criticalFlagList every hit is critical.
				// Otherwise only hits whose flag at index is true are critical, and index must lie
				// inside the list.
				if(_isCritical)
				{
					if(_criticalFlagList.Count != 0)
					{
						if(_criticalFlagList[index])
						{
							cirticalParam = BattleTypeConstFloats.CRITICAL_ADD_RATE;
						}
					}
					else
					{
						cirticalParam = BattleTypeConstFloats.CRITICAL_ADD_RATE;
					}
				}
				//ランダム
				float randomParam = (float)(95 + Random.Range(0,11)) / 100.0f;
				//ガードステータス
				float guardParam = 1.0f;
				// A guarding target takes 80% of the computed damage.
				if (targetChara.GetComponent<BattleCharacterBase>()._isGuard)
				{
					guardParam = 0.8f;
				}

				//ダメージ計算
				bool isPVP = false;
				// PVP is recognised only when raid-boss data exists and its all_user_event_flag is
				// exactly "1".
				if(Api.RaidBossStartApplication._localData != null && Api.RaidBossStartApplication._localData.all_user_event_flag == "1")
				{
					isPVP = true;
				}

				float result = 0.0f;
				// Auto battle and raid PVP share a harsher formula. For example, with ATTACK 220,
				// no skill and UDEF 165, it gives 88 - 82.5 = 5.5, while the normal formula gives
				// (220 - 82.5) / 2 = 68.75.
				if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
				{
					result = ((ATTACK + skillParam) * 0.4f ) - ( UDEF * 0.5f);
				}
				else if(BattleView._fromRaid != false && isPVP != false)
				{
					//レイド・コロッセオPVP用
					result = ((ATTACK + skillParam) * 0.4f ) - ( UDEF * 0.5f);
				}
				else
				{
					result = ((ATTACK + skillParam) - ( UDEF/2))/2.0f;
				}
				Debug.Log("モンスターから味方に攻撃 : " + result );
				
				// The clamp keeps the multipliers below from producing a negative value; the
				// minimum-damage comparison still guarantees a positive result.
				if(result < 0)
				{
					result = 0;
				}
				
				float damage = result * attributeParam * styleParam * cirticalParam * randomParam * guardParam;

				// The floor ignores defence, critical, random and guard. With ATTACK 220, neutral
				// multipliers and _minDamageRate 0.05 it is 11, so an auto-battle result of 5.5
				// returns 11.
				float minDamage = ATTACK * attributeParam * styleParam * SingletonMonoBehaviourFast<BattleView>.Instance._minDamageRate;
				Debug.Log("DamegeCalc EnemyToUnit : " + damage + "/" + minDamage);

				// 最低ダメージ計算式ダメージ + か ATTACK値に応じたダメージ大きい方を返す
				if(minDamage < damage)
				{
					Debug.Log(damage);
					return damage;
				}
				else
				{
					Debug.Log(minDamage);
					return minDamage;
				}

			}
			else
			{

				//攻撃力
				//攻撃力・ステータス異常
				float attackUpParam = 0.0f;
				// This monster-target path repeats the attacker buff and skill steps, but takes
				// defence from the target's _monsterInfo.def with no hero or magic additions.
				float attackDownParam = 0.0f;
				if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_UP") && _battleParameter._statusTurnCount["ATTACK_UP"] > 0)
				{
					attackUpParam = (float)_battleParameter._statusTurnCount["ATTACK_UPPARAM"] * 0.01f;
				}
				if(_battleParameter._statusTurnCount.ContainsKey("ATTACK_DOWN")  && _battleParameter._statusTurnCount["ATTACK_DOWN"] > 0)
				{
					attackDownParam = (float)_battleParameter._statusTurnCount["ATTACK_DOWNPARAM"] * 0.01f;
				}
				float ATTACK = float.Parse(_monsterInfo.atk) + (float.Parse(_monsterInfo.atk) * attackUpParam) - (float.Parse(_monsterInfo.atk) * attackDownParam);
				
				//技とか補正
				float skillParam = 0.0f;
				if (_settedCommand == BATTLE_SET_COMMAND.SKILL)
				{
					skillParam = float.Parse(_monsterInfo.active_skill_param);
				}
				if (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
				{
					skillParam = float.Parse(_monsterInfo.active_sub_skill_param);
				}
				
				
				//敵防御力ステータス異常
				float defenceUpParam = 0.0f;
				float defenceDownParam = 0.0f;
				if(targetChara.GetComponent<BattleCharacterBase>()._isHero && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount.ContainsKey("DEFENCE_UP")  && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_UP"] > 0)
					{
						defenceUpParam = (float)targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_UPPARAM"] * 0.01f;
					}
					if(targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN")  && targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_DOWN"] > 0)
					{
						defenceDownParam = (float)targetChara.GetComponent<BattleCharacterBase>()._heroParameter._statusTurnCount["DEFENCE_DOWNPARAM"] * 0.01f;
					}
				}
				else
				{
					if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount.ContainsKey("DEFENCE_UP")  && targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_UP"] > 0)
					{
						defenceUpParam = (float)targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_UPPARAM"] * 0.01f;
					}
					if(targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount.ContainsKey("DEFENCE_DOWN")  && targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWN"] > 0)
					{
						defenceDownParam = (float)targetChara.GetComponent<BattleCharacterBase>()._battleParameter._statusTurnCount["DEFENCE_DOWNPARAM"] * 0.01f;
					}
				}
				
				//敵防御力
				float UDEF = float.Parse(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.def);
				UDEF = UDEF + (UDEF * defenceUpParam) - (UDEF * defenceDownParam);
				
				//属性補正
				float attributeParam = 1.0f;
				// The lookup matches the target's _monsterInfo.attribute_id rather than a unit
				// attribute.
				for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_attribute_list.Count ; i++)
				{
					if(Api.QuestDungeonApplication._localData.mst_attribute_list[i].attribute_id == _monsterInfo.attribute_id)
					{
						if(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_attribute_id)
						{
							//得意
							attributeParam = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param);
						}
						if(targetChara.GetComponent<BattleCharacterBase>()._monsterInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_attribute_id)
						{
							//苦手
							attributeParam = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param);
						}
						break;
					}
				}
				
				//相性補正
				float styleParam = 1.0f;
				
				float cirticalParam = 1.0f;
				if(_isCritical)
				{
					if(_criticalFlagList.Count != 0)
					{
						if(_criticalFlagList[index])
						{
							cirticalParam = BattleTypeConstFloats.CRITICAL_ADD_RATE;
						}
					}
					else
					{
						cirticalParam = BattleTypeConstFloats.CRITICAL_ADD_RATE;
					}
				}
				
				//ランダム
				float randomParam = (float)(95 + Random.Range(0,11)) / 100.0f;
				
				//ガードステータス
				float guardParam = 1.0f;
				if (targetChara.GetComponent<BattleCharacterBase>()._isGuard)
				{
					guardParam = 0.8f;
				}
				
				//ダメージ計算
				float result =  ((ATTACK + skillParam) - ( UDEF/2))/2;
				Debug.Log("モンスターからモンスターに攻撃 : " + result );
				
				// Clamping here keeps only the flat 10% ATTACK term when defence outweighs attack.
				if(result < 0)
				{
					result = 0;
				}
				
				// This path has no max against a floor; it adds 10% of ATTACK and then applies the
				// guard to the sum. For example, 68.75 with neutral multipliers and ATTACK 220
				// gives 68.75 + 22 = 90.75, and 72.6 when guarding.
				return ((result * attributeParam * styleParam * cirticalParam * randomParam) + (ATTACK * attributeParam * styleParam * 0.1f)) * guardParam;
			}
		}
		
		/// <summary>
		/// Returns 0 without aura data. Otherwise it multiplies a fresh CalculateDamage roll by the
		/// aura's effect_param percent, an attribute factor looked up by auraAttribute, and
		/// fixRate, with a floor of 1.
		/// </summary>
		public override float CalculateAura(int index , GameObject targetChara, string auraAttribute, float fixRate)
		{
			if(_auraInfo == null)
			{
				return 0.0f;
			}

			float attributeParam = 1.0f;
			for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_attribute_list.Count ; i++)
			{
				if(Api.QuestDungeonApplication._localData.mst_attribute_list[i].attribute_id == auraAttribute)
				{
					//味方の場合
					if(targetChara.GetComponent<BattleCharacterBase>()._unitInfo == null)
					{
						// For a target without _unitInfo every matching row is skipped, so
						// attributeParam stays 1.0.
						continue;
					}
					if(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_attribute_id)
					{
						//得意
						attributeParam =  float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param);
					}
					if(targetChara.GetComponent<BattleCharacterBase>()._unitInfo.attribute_id == Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_attribute_id)
					{
						//苦手
						attributeParam =  float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param);
					}
					break;
				}
			}
			
			// Example: a base damage of 90 with effect_param "50", attribute 1.5 and fixRate 1
			// gives 90 * 0.5 * 1.5 = 67.5.
			float result = CalculateDamage(index , targetChara) * float.Parse(_auraInfo.effect_param) * 0.01f * attributeParam * fixRate;
			if(result < 1)
			{
				result = 1;
			}
			
			return result;
		}
		
		/// <summary>
		/// Recreates _skillTotalDamageList with one entry per target, in _targetIndexes order.
		/// _skillDamageList and _skillDamageCharaList are only appended to here, one pair per
		/// damaging target.
		/// </summary>
		public void SetSkillDamageList()
		{
			_skillTotalDamageList = new List<int>();
			
			for(int  i = 0 , max = _targetIndexes.Count ; max > i ; i++)
			{
				float totalDamage = 0.0f;
				bool calcFlag = true;
				
				// When the command is neither SKILL nor SUB_SKILL, skillType stays 0, the default
				// case leaves totalDamage at 0, and the floor below turns it into 1.
				int skillType = 0;
				float skillParam = 0.0f;
				
				if (_settedCommand == BATTLE_SET_COMMAND.SKILL)
				{
					skillType = int.Parse(_monsterInfo.active_skill_effect_type_id);
					skillParam = float.Parse(_monsterInfo.active_skill_param);
				}
				if (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
				{
					skillType = int.Parse(_monsterInfo.active_sub_skill_effect_type_id);
					skillParam = float.Parse(_monsterInfo.active_skill_param);
				}
				
				//効果タイプがダメージの場合
				switch(skillType)
				{
				// The damage types (1001, 4001, 2001-2006, 3002/3004/3006/3008) call
				// CalculateDamage with the target position as index and set calcFlag, so they are
				// split into combo hits. The heal types only record a total.
				case 1001:
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 1003:
					//回復
					totalDamage = CalculateHeal();
					calcFlag = false;
					break;
				case 1005:
					{
						//HPの割合ダメージ
						int hpRate = 1;
						if (_settedCommand == BATTLE_SET_COMMAND.SKILL)
						{
							hpRate = int.Parse(_monsterInfo.active_skill_param);
						}
						if (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
						{
							hpRate = int.Parse(_monsterInfo.active_sub_skill_param);
						}
						// The damage is a percentage of the target's _monsterInfo.hp: hp "5000" at
						// a rate of 10 gives 500. It leaves calcFlag false, so no combo split is
						// made.
						totalDamage = int.Parse(_targetIndexes[i].GetComponent<BattleCharacterBase>()._monsterInfo.hp) * (hpRate * 0.01f);
						calcFlag = false;
					}
					break;
				case 4001:
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 2001:
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 2002:
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 2003:
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 2004:
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 2005:
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 2006:
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 3001:
					//減少回復
					totalDamage = CalculateHeal();
					calcFlag = false;
					break;
				case 3003:
					//増幅回復
					totalDamage = CalculateHeal();
					calcFlag = false;
					break;
				case 3005:
					//増幅2回復
					totalDamage = CalculateHeal();
					calcFlag = false;
					break;
				case 3007:
					//増幅3回復
					totalDamage = CalculateHeal();
					calcFlag = false;
					break;
				case 3002:
					//増幅攻撃
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 3004:
					//増幅2攻撃
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 3006:
					//増幅3攻撃
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				case 3008:
					//増幅4攻撃
					totalDamage =  CalculateDamage(i  , _targetIndexes[i]);
					calcFlag = true;
					break;
				default:
					break;
				}
				
				// Percentage reductions are taken from this pre-reduction value. For example, two
				// 10% effects on 200 give 200 - 20 - 20 = 160, not 162.
				float orgDamage = totalDamage;

				//モンスターの魔法ダメージ減少効果
				List<GameObject> oldTargetIndexes = new List<GameObject>();
				// These are copies because the effect loop clears this enemy's list and then
				// rebinds _targetIndexes to the first player's list. Without the copies, the
				// per-target check at oldTargetIndexes[i] and the restore at the end would see
				// emptied lists.
				foreach(var target in _targetIndexes)
				{
					oldTargetIndexes.Add(target);
				}
				List<GameObject> targetIndexesOld = new List<GameObject>();
				foreach(var target in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes)
				{
					targetIndexesOld.Add(target);
				}
				List<GameObject> targetIndexesDummyOld = new List<GameObject>();
				foreach(var target in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexesDummy)
				{
					targetIndexesDummyOld.Add(target);
				}

				Debug.Log("エフェクトパラム　判定するよ");

				Debug.Log("もとダメージ　" + totalDamage.ToString());
				// Each app effect has its range resolved by
				// _playerObjectList[0].ThinkSkillTargetCases into that player's _targetIndexes,
				// which this enemy then reads as its own.
				for(int j = 0 ; j < Api.QuestDungeonApplication._localData.app_effect_list.Count ; j++)
				{
					_targetIndexes.Clear();

					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes.Clear();

					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].ThinkSkillTargetCases(Api.QuestDungeonApplication._localData.app_effect_list[j].range_type_id , Api.QuestDungeonApplication._localData.app_effect_list[j].target_range_id , Api.QuestDungeonApplication._localData.app_effect_list[j].target_type_id , Api.QuestDungeonApplication._localData.app_effect_list[j].target_org_id , "");
					
					_targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes;
					
					// A single resolved target paired with a non-"0" unit_id is replaced by every
					// player object with that unit_id. When friend_flag is not "0", only those
					// marked _isFriend are kept.
					if(_targetIndexes.Count == 1 && Api.QuestDungeonApplication._localData.app_effect_list[j].unit_id != "0")
					{
						_targetIndexes.Clear();
						
						
						for(int k = 0 ; k < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count ; k++)
						{
							if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._unitInfo.unit_id == Api.QuestDungeonApplication._localData.app_effect_list[j].unit_id)
							{
								if(Api.QuestDungeonApplication._localData.app_effect_list[j].friend_flag != "0")
								{
									if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._battleParameter._isFriend)
									{
										_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k].gameObject);
									}
								}
								else
								{
									_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k].gameObject);
								}
							}
						}
					}
					
					// An effect applies only when its resolved targets include the target at
					// position i of the original list.
					for(int k = 0 ; k < _targetIndexes.Count ; k++)
					{
						//自分が影響を受けた時
						if(oldTargetIndexes[i] == _targetIndexes[k])
						{
							skillType = int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_type_id);
							switch(skillType)
							{
							// Type 5006 reduces damage. With param_cl_id "1" it subtracts the flat
							// effect_param, so 200 minus 30 gives 170. With "2" it subtracts that
							// percentage of orgDamage. Any other id leaves the damage unchanged.
							case 5006:
								Debug.Log(" cl_id = " + Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id);
								if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == "1")
								{
									//固定ダメージ
									totalDamage -= int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param);
									Debug.Log("減算 ダメージ減ったあと　" + totalDamage.ToString());
								}
								else if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == "2")
								{
									//パーセントダメージ
									totalDamage -= orgDamage * (float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param) * 0.01f);
									Debug.Log("rate ダメージ減ったあと　" + totalDamage.ToString());
								}
								Debug.LogWarning("skill damage decrease !");
								Debug.LogWarning("対象者 " + oldTargetIndexes[i].GetComponent<BattleCharacterBase>()._unitInfo.unit_name);
								break;
							default:
								break;
							}
						}
					}
				}
				
				// This restores the copied snapshots, so afterwards both characters hold new list
				// objects with the original contents.
				_targetIndexes = oldTargetIndexes;
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexes = targetIndexesOld;
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexesDummy = targetIndexesDummyOld;
				
				Debug.Log("エフェクトパラム　判定おわったよ");
				
				// The floor means a reduction larger than the damage, or a zero result, still
				// records 1.
				if(totalDamage < 1)
				{
					totalDamage= 1;
				}

				Debug.Log("ダメージチェック : " + totalDamage);
				_skillTotalDamageList.Add((int)totalDamage);
				if(calcFlag)
				{
					//延べのリスト
					List<int> damageList = new List<int>();
					
					// _comboAttack is a shared field. When the total is smaller than the hit count
					// it is reset to 1, which affects every later target and ShowComboSkillDamage.
					// For example, a total of 3 against 5 hits becomes the single list [3].
					if(totalDamage < (float)_comboAttack)
					{
						_comboAttack = 1;

						damageList.Add((int)totalDamage);
						_skillDamageList.Add(damageList);
						_skillDamageCharaList.Add(_targetIndexes[i].GetComponent<BattleCharacterBase>());
					}
					else
					{
						// remainDamage keeps the full total, so each early hit is that total
						// divided by a random int from 8 to 14. The truncated hits come off
						// totalDamage, and the last entry takes the rest, so the hits sum to the
						// truncated total. For example, 100 over 3 hits might give [10, 8, 82].
						float remainDamage = totalDamage;

						for(int j = 0 ; j < _comboAttack - 1 ; j++)
						{
							float attack = remainDamage / Random.Range(8,15);
							
							//小数点以下切り捨てなので
							if(attack < 1)
							{
								attack = 1;
							}
							
							totalDamage -= (int)attack;
							
							damageList.Add((int)attack);
						}
						
						damageList.Add((int)totalDamage);
						_skillDamageList.Add(damageList);
						_skillDamageCharaList.Add(_targetIndexes[i].GetComponent<BattleCharacterBase>());
					}
					
				}
				
			}
		}
		
		/// <summary>
		/// Maps the playback time of the first video player onto a hit index, then spawns text for
		/// each recorded target's hits from _comboTime up to that index. The hit at _comboAttack -
		/// 1 is not displayed; it is queued in _attackValueList and _attackCharaList.
		/// </summary>
		public override void ShowComboSkillDamage()
		{
			if(_playManaPlayerList.Count > 0)
			{
				//一コマの時間
				float framePeriod =  (float)_playManaPlayerList[0].GetTotalFrames()/(_playManaPlayerList[0].GetFrameRate()/1000.0f);;
				
				// Example: GetTotalFrames 120 and GetFrameRate 30000 give 120 / 30 = 4 time units,
				// and with 4 combo hits each period is 1. A scaled time of 2.5 then yields
				// currentCombo 2.
				framePeriod = framePeriod / (float)_comboAttack;
				
				float currentTime = _playManaPlayerList[0].GetTime() * 0.000001f;
				
				int currentCombo = 0;
				currentCombo = (int)(currentTime/framePeriod );
				// skiperror is the count of hits already handled. With _comboTime 1 and
				// currentCombo 3, this call handles hit indexes 1 and 2.
				int skiperror = (int)_comboTime;
				for(int i = 0 , max = _skillDamageList.Count ; max > i ; i++)
				{
					for(int j = 0; j < _targetIndexesDummy.Count ; j++)
					{
						//自分が影響を受けた時
						if(_targetIndexesDummy[j] == _skillDamageCharaList[i])
						{
							Debug.Log("dummychara");
						}
					}

					for(int j = 0 ; j < currentCombo-skiperror  ; j++)
					{
						//ダメージデータがない場合はスキップ
						if(skiperror+j >= _skillDamageList[i].Count)
						{
							// A target with fewer hits, such as a single-hit list after a combo
							// reset, skips the indexes it lacks.
							continue;
						}
						
						// Viewport coordinates are recentred on x and scaled to 280 wide and 500
						// high, then used as a local position under BattleView.
						Vector3 tempVec3 = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(_skillDamageCharaList[i].transform.localPosition);
						tempVec3.x -= 0.5f;
						tempVec3.x = 280.0f * tempVec3.x;
						tempVec3.y = tempVec3.y * 500.0f;
						
						//最後のコンボの場合は通常ダメージ
						if(skiperror+j != _comboAttack-1)
						{
							//プレイヤー側はテキストを右上に逃がす。
							if(_skillDamageCharaList[i].GetComponent<BattleCharacterBase>()._unitInfo != null)
							{
								// Random.Range with ints excludes the maximum. Unit targets get an
								// x offset of +11 to +50, monsters -89 to -50, and both get a y
								// offset of -29 to +30.
								tempVec3.y +=  (30 - Random.Range(0,60));
								tempVec3.x +=  (50 - Random.Range(0,40));
							}
							else
							{
								tempVec3.y += 	(30 - Random.Range(0,60));
								tempVec3.x +=  (-50 - Random.Range(0,40));
							}

							GameObject tempObject = new GameObject("skilldamagetext"); 
							tempObject.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
							tempObject.transform.localScale = new Vector3(1,1,1);
							
							Vector3 dmgPos = tempVec3;
							tempObject.transform.localPosition = dmgPos;
							tempObject.AddComponent<BattleDamageTextAnimation>();
							
							
							// Skills of effect type 1003 initialise the text with 12 and
							// false/true flags; every other skill uses 8 with true/false.
							if(_settedCommand == BATTLE_SET_COMMAND.SKILL && int.Parse(_monsterInfo.active_skill_effect_type_id) == 1003)
							{
								tempObject.GetComponent<BattleDamageTextAnimation>().Init(_skillDamageList[i][skiperror+j].ToString() , 12 , false , this , _skillDamageCharaList[i] , true , -1);
							}else if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL && int.Parse(_monsterInfo.active_sub_skill_effect_type_id) == 1003)
							{
								tempObject.GetComponent<BattleDamageTextAnimation>().Init(_skillDamageList[i][skiperror+j].ToString() , 12 , false , this , _skillDamageCharaList[i] , true , -1);
							}
							else
							{
								tempObject.GetComponent<BattleDamageTextAnimation>().Init(_skillDamageList[i][skiperror+j].ToString() , 8 , true , this , _skillDamageCharaList[i] , false , -1);
							}
						}
						else
						{
							//ダメージをためておく
							_attackValueList.Add(_skillDamageList[i][skiperror+j]);
							_attackCharaList.Add(_skillDamageCharaList[i]);
						}
						// The next call starts from currentCombo, so hits already spawned are not
						// shown again.
						_comboTime = currentCombo;
					}
				}
			}
		}
	}
}

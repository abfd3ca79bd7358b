/*
 * Resolves a player character's weapon passive skill on each attack, and plays that character's
 * skill voice and sound effect. PassiveSkillCasesOfAttack makes one activation roll and lets a
 * monster target's resistance cancel it. It then branches on the weapon's effect type to set
 * status bits, scale the damage, drain HP back to the attacker, or simply hit. Every hitting
 * branch plays the same hit reaction, applies damage through the target's ChangeHp and returns the
 * damage figure it used. PlaySkillVoiceAndSE is independent of it: it chooses a voice id and a
 * style-based effect cue and plays both through CriSoundEffectManager.
 */
using System;
using UnityEngine;

namespace ViewLogic
{
	public partial class BattleCharacterPlayer : BattleCharacterBase
	{
		/// <summary>
		/// Returns the damage applied to the target. That value is scaled for 2001–2006 and 4001
		/// and is the input unchanged for every other case. The target's HP has already been
		/// changed by the time the method returns.
		/// </summary>
		public int PassiveSkillCasesOfAttack(BattleCharacterBase target, int damage)
		{
			// Without weapon info there is no passive skill, so the target just plays its hit
			// reaction and loses the full damage.
			if (this._weaponInfo == null)
			{
				// In raid battles with an animation combo, the hit reaction (set _isActionNow,
				// then ChangeState(2)) fires only on even combo counts: counts 0, 2 and 4 react,
				// while 1 and 3 do not. Outside raids, or with a combo of 0, it fires on every
				// hit. The same block repeats in every damaging branch below.
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				// Damage is applied even on hits where the reaction above was skipped.
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				return damage;
			}
			// All four fields are parsed before the switch. A non-numeric value in any of them
			// makes int.Parse throw a FormatException, even for effect types that never use that
			// field.
			int effectType = int.Parse(this._weaponInfo.passive_skill_effect_type_id);
			int stateRate = int.Parse(this._weaponInfo.passive_skill_state_rate);
			int stateTurn = int.Parse(this._weaponInfo.passive_skill_state_turn);
			int effectParam = int.Parse(this._weaponInfo.passive_skill_effect_param);
			bool targetsAlly = false;
			// These five target types count as allies. targetsAlly is passed to ChangeHp in case
			// 1003 and, inverted, to every StatusChangeNotAnd call.
			if (this._weaponInfo.passive_skill_target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT || this._weaponInfo.passive_skill_target_type_id == BATTLE_TARGET_TYPE.UNIT || this._weaponInfo.passive_skill_target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER || this._weaponInfo.passive_skill_target_type_id == BATTLE_TARGET_TYPE.FRIEND || this._weaponInfo.passive_skill_target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
			{
				targetsAlly = true;
			}
			int activationRate = int.Parse(this._weaponInfo.passive_skill_state_rate);
			// Random.Range with int bounds excludes the maximum, so the roll is 1 to 100
			// inclusive. A rate of 30 activates on rolls 1–30; a rate of 0 never activates, and
			// 100 or more always does.
			int activationRoll = UnityEngine.Random.Range(1, 101);
			// The logs before and after the resistance check show whether activation survived it;
			// they do not affect the outcome.
			Debug.Log("発動率 : " + activationRate);
			Debug.Log("発動判定 : " + activationRoll);
			if (activationRoll <= activationRate)
			{
				Debug.Log("耐性判定前 発動!!");
			}
			else
			{
				Debug.Log("耐性判定前 残念!!");
			}
			// Resistance is rolled only when the skill activated and the target has monster info.
			// A second 1–100 roll at or below the monster's skill_state_rate sets activationRate
			// to 0. Every later "roll <= activationRate" test then fails, because the roll is at
			// least 1.
			if (activationRoll <= activationRate && target.GetComponent<BattleCharacterBase>()._monsterInfo != null)
			{
				int resistRate = int.Parse(target.GetComponent<BattleCharacterBase>()._monsterInfo.skill_state_rate);
				int resistRoll = UnityEngine.Random.Range(1, 101);
				if (resistRoll <= resistRate)
				{
					activationRate = 0;
				}
			}
			if (activationRoll <= activationRate)
			{
				Debug.Log("耐性判定後 発動!!");
			}
			else
			{
				Debug.Log("耐性判定後 残念!!");
			}
			// Only 2001–2006 look at the activation result. 1001, the 3xxx cases, 4001 and the
			// default apply their effect on every hit.
			switch (effectType)
			{
			// Plain hit with the full, unscaled damage.
			case 1001:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			// No hit reaction here. The target's ChangeHp receives damage as a positive amount
			// with targetsAlly as the second argument, and damage is returned unchanged.
			case 1003:
				target.GetComponent<BattleCharacterBase>().ChangeHp(damage, targetsAlly, this._battleParameter._ID, false, true, true, false);
				break;
			// Cases 2001–2004 share one pattern. On activation, the case's own bit among 1, 2, 4
			// and 8 is set for stateTurn turns with passive_skill_state_param, and the other three
			// bits are cleared. 2001 passes 0f as the last StatusChange argument; the others pass
			// the unscaled damage.
			case 2001:
				if (activationRoll <= activationRate)
				{
					target.StatusChange(1u, stateTurn, int.Parse(this._weaponInfo.passive_skill_state_param), 0f);
					target.StatusChangeNotAnd(4u, !targetsAlly);
					target.StatusChangeNotAnd(2u, !targetsAlly);
					target.StatusChangeNotAnd(8u, !targetsAlly);
				}
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				// Damage is scaled by effectParam percent and truncated toward zero. For example,
				// damage 200 with effectParam 150 deals and returns 300, and damage 15 with
				// effectParam 50 gives 7.5, which becomes 7. The product is computed twice: once
				// for ChangeHp and once for the returned value.
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)((float)damage * ((float)effectParam * 0.01f)), false, this._battleParameter._ID, true, true, true, false);
				damage = (int)((float)damage * ((float)effectParam * 0.01f));
				break;
			case 2002:
				if (activationRoll <= activationRate)
				{
					target.StatusChangeNotAnd(4u, !targetsAlly);
					target.StatusChangeNotAnd(8u, !targetsAlly);
					target.StatusChangeNotAnd(1u, !targetsAlly);
					// StatusChange receives the damage before the scaling below is applied.
					target.StatusChange(2u, stateTurn, int.Parse(this._weaponInfo.passive_skill_state_param), (float)damage);
				}
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)((float)damage * ((float)effectParam * 0.01f)), false, this._battleParameter._ID, true, true, true, false);
				damage = (int)((float)damage * ((float)effectParam * 0.01f));
				break;
			case 2003:
				if (activationRoll <= activationRate)
				{
					target.StatusChangeNotAnd(2u, !targetsAlly);
					target.StatusChangeNotAnd(8u, !targetsAlly);
					target.StatusChangeNotAnd(1u, !targetsAlly);
					target.StatusChange(4u, stateTurn, int.Parse(this._weaponInfo.passive_skill_state_param), (float)damage);
				}
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)((float)damage * ((float)effectParam * 0.01f)), false, this._battleParameter._ID, true, true, true, false);
				damage = (int)((float)damage * ((float)effectParam * 0.01f));
				break;
			case 2004:
				if (activationRoll <= activationRate)
				{
					target.StatusChangeNotAnd(4u, !targetsAlly);
					target.StatusChangeNotAnd(2u, !targetsAlly);
					target.StatusChangeNotAnd(1u, !targetsAlly);
					target.StatusChange(8u, stateTurn, int.Parse(this._weaponInfo.passive_skill_state_param), (float)damage);
				}
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)((float)damage * ((float)effectParam * 0.01f)), false, this._battleParameter._ID, true, true, true, false);
				damage = (int)((float)damage * ((float)effectParam * 0.01f));
				break;
			// Bit 16 is applied only if the target does not already carry bit 32. Which status
			// word is checked depends on the target's hero HP: above 0 it reads
			// _heroParameter._statusBit, otherwise it reads _battleParameter._statusBit.
			case 2005:
				if (activationRoll <= activationRate)
				{
					if (target.GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
					{
						if ((target.GetComponent<BattleCharacterBase>()._heroParameter._statusBit & 32u) == 0u)
						{
							target.StatusChange(16u, stateTurn, 0, 0f);
						}
					}
					else if ((target.GetComponent<BattleCharacterBase>()._battleParameter._statusBit & 32u) == 0u)
					{
						target.StatusChange(16u, stateTurn, 0, 0f);
					}
				}
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)((float)damage * ((float)effectParam * 0.01f)), false, this._battleParameter._ID, true, true, true, false);
				damage = (int)((float)damage * ((float)effectParam * 0.01f));
				break;
			// Counterpart of 2005: applying bit 32 first clears bit 16, and 2005 refuses to set
			// bit 16 while bit 32 is present. Together the two cases keep these bits apart.
			case 2006:
				if (activationRoll <= activationRate)
				{
					target.StatusChangeNotAnd(16u, !targetsAlly);
					target.StatusChange(32u, stateTurn, 0, 0f);
				}
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)((float)damage * ((float)effectParam * 0.01f)), false, this._battleParameter._ID, true, true, true, false);
				damage = (int)((float)damage * ((float)effectParam * 0.01f));
				break;
			// Cases 3001–3008 behave exactly like 1001 and the default in this method: full damage
			// with the usual hit reaction.
			case 3001:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			case 3002:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			case 3003:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			case 3004:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			case 3005:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			case 3006:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			case 3007:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			case 3008:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			// Life drain, applied without any activation roll. The target takes damage scaled by
			// effectParam percent, and the attacker's own HP changes by the original damage times
			// passive_skill_state_param percent. For example, damage 200, effectParam 120 and a
			// state param of 10 give 240 to the target, +20 to the attacker, and 240 returned.
			case 4001:
			{
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)((float)damage * ((float)effectParam * 0.01f)), false, this._battleParameter._ID, true, true, true, false);
				this.ChangeHp((int)((float)damage * ((float)int.Parse(this._weaponInfo.passive_skill_state_param) * 0.01f)), false, this._battleParameter._ID, false, true, true, false);
				// The drained amount is shown as floating text near the attacker. Its viewport
				// position is centred horizontally (x - 0.5), stretched to 280 by 500 units, and
				// shifted right by 50. It is then jittered by -25 to 24 on each axis and used as a
				// local position under the BattleView transform.
				Vector3 textPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
				textPosition.x -= 0.5f;
				textPosition.x *= 280f;
				textPosition.y *= 500f;
				textPosition.x += 50f;
				textPosition.y += (float)UnityEngine.Random.Range(-25, 25);
				textPosition.x += (float)UnityEngine.Random.Range(-25, 25);
				GameObject textObject = new GameObject("skilldamagetext");
				textObject.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
				textObject.transform.localScale = new Vector3(1f, 1f, 1f);
				textObject.transform.localPosition = textPosition;
				textObject.AddComponent<BattleDamageTextAnimation>();
				// The label recomputes the drain amount from the still unscaled damage, so the
				// reassignment of damage must stay after this call.
				textObject.GetComponent<BattleDamageTextAnimation>().Init(((int)((float)damage * ((float)int.Parse(this._weaponInfo.passive_skill_state_param) * 0.01f))).ToString(), 12, false, this, null, true, -1);
				damage = (int)((float)damage * ((float)effectParam * 0.01f));
				break;
			}
			// Unknown effect types fall back to the plain full-damage hit.
			default:
				if (BattleView._fromRaid)
				{
					if (this._raidAttackAnimationCombo > 0)
					{
						if (this._raidAttackAnimationComboCount % 2 == 0)
						{
							target._isActionNow = true;
							target.ChangeState(2);
						}
					}
					else
					{
						target._isActionNow = true;
						target.ChangeState(2);
					}
				}
				else
				{
					target._isActionNow = true;
					target.ChangeState(2);
				}
				target.GetComponent<BattleCharacterBase>().ChangeHp(-damage, false, this._battleParameter._ID, true, true, true, false);
				break;
			}
			return damage;
		}

		/// <summary>
		/// Plays the character's style-based sound effect first, then its skill voice.
		/// </summary>
		public void PlaySkillVoiceAndSE()
		{
			string id = string.Empty;
			// A living hero uses one of two fixed voice ids, chosen by whether the first
			// chara_info entry in the dungeon's local data has chara_id "1". A hero with HP of 0
			// or less, and every non-hero, uses its own unit_id.
			if (this._isHero && this._heroParameter._hp > 0)
			{
				if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
				{
					id = "1100020";
				}
				else
				{
					id = "1100030";
				}
			}
			else
			{
				id = this._unitInfo.unit_id;
			}
			// style_type_id is read from _unitInfo even for a hero, so _unitInfo must be set.
			// Styles 1, 2 and 3 each map to one cue; any other value plays no sound effect, but
			// the voice below still plays, with 4 as its second argument.
			int styleType = int.Parse(this._unitInfo.style_type_id);
			if (styleType != 1)
			{
				if (styleType != 2)
				{
					if (styleType == 3)
					{
						CriSoundEffectManager.sePlayCue(SoundEffectCue.prof3_control);
					}
				}
				else
				{
					CriSoundEffectManager.sePlayCue(SoundEffectCue.prof2_attack);
				}
			}
			else
			{
				CriSoundEffectManager.sePlayCue(SoundEffectCue.prof1_special);
			}
			CriSoundEffectManager.unitVoicePlayCue(id, 4);
		}
	}
}

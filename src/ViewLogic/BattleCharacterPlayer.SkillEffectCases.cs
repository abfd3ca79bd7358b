/*
 * Resolves one hit of a player character's active skill or sub-skill on one target, choosing the
 * effect by the type id that _unitInfo holds for the command in _settedCommand. It parses the
 * effect, turn, parameter and rate strings, then rolls one 1–100 chance that all the chance-based
 * status cases share. It applies the amount from _skillTotalDamageList[index] through ChangeHp,
 * sets or clears status bits through StatusChange and StatusChangeNotAnd, and spawns number labels
 * under BattleView. Afterwards it may play a hit or death voice for the target, records this unit
 * as the finisher when no enemy has HP left, and reports the amounts for raid or auto battles. The
 * returned flag tells the caller whether a requested voice is still unplayed.
 */
using Api;
using UnityEngine;

namespace ViewLogic
{
	public partial class BattleCharacterPlayer : BattleCharacterBase
	{
		/// <summary>
		/// index picks this hit's precomputed amount in _skillTotalDamageList, so it must be valid
		/// for that list. The heal, revive and buff cases force playvoice to false. attackvoiceplay
		/// makes the damage cases call PlaySkillVoiceAndSE before dealing damage.
		/// </summary>
		public override bool SkillEffectCases(BattleCharacterBase target, int index, bool playvoice = false, bool attackvoiceplay = false)
		{
			// Outside raids both strings stay empty. They are only passed on to
			// SetBattleStateParameter at the end.
			string hitUserId = string.Empty;
			string battleSetCommand = string.Empty;
			if (BattleView._fromRaid)
			{
				hitUserId = RaidBossStartApplication._localData.user_id;
				// A friend's character reports under the first friend_info entry's user id instead
				// of the local user's id.
				if (_battleParameter._isFriend)
				{
					hitUserId = RaidBossStartApplication._localData.friend_info[0].user_id;
				}
				// SKILL is reported as "2" and SUB_SKILL as "3". Any other command leaves the
				// string empty.
				if (_settedCommand == BATTLE_SET_COMMAND.SKILL)
				{
					battleSetCommand = 2.ToString();
				}
				if (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
				{
					battleSetCommand = 3.ToString();
				}
			}
			// All four stay 0 when the command is neither SKILL nor SUB_SKILL. effectType 0 then
			// falls to the default case, so no effect is applied.
			int effectType = 0;
			int stateTurn = 0;
			int effectParam = 0;
			int stateParam = 0;
			if (_settedCommand == BATTLE_SET_COMMAND.SKILL)
			{
				// These fields are strings. int.Parse throws on an empty or non-numeric value,
				// which aborts the whole hit before any effect is applied.
				effectType = int.Parse(_unitInfo.active_skill_effect_type_id);
				stateTurn = int.Parse(_unitInfo.active_skill_state_turn);
				effectParam = int.Parse(_unitInfo.active_skill_effect_param);
				stateParam = int.Parse(_unitInfo.active_skill_state_param);
			}
			else if (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
			{
				effectType = int.Parse(_unitInfo.active_sub_skill_effect_type_id);
				stateTurn = int.Parse(_unitInfo.active_sub_skill_state_turn);
				effectParam = int.Parse(_unitInfo.active_sub_skill_effect_param);
				stateParam = int.Parse(_unitInfo.active_sub_skill_state_param);
			}
			// targetsAlly is true only for the listed ally target types. It is passed to ChangeHp
			// in the revive and heal cases. Its negation is passed to StatusChangeNotAnd when
			// clearing ailments.
			bool targetsAlly = false;
			if (_settedCommand == BATTLE_SET_COMMAND.SKILL)
			{
				if (_unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT || _unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.UNIT || _unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER || _unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.FRIEND || _unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
				{
					targetsAlly = true;
				}
			}
			if (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL && (_unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT || _unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.UNIT || _unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER || _unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.FRIEND || _unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT))
			{
				targetsAlly = true;
			}
			// probability is a percent chance, read per command like the effect fields above.
			int probability = 0;
			if (_settedCommand == BATTLE_SET_COMMAND.SKILL)
			{
				probability = int.Parse(_unitInfo.active_skill_state_rate);
			}
			else if (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
			{
				probability = int.Parse(_unitInfo.active_sub_skill_state_rate);
			}
			// Random.Range with int bounds excludes the upper bound, so rand is 1 to 100. The
			// check rand <= probability therefore passes on exactly probability percent of rolls:
			// with 30, rolls 1–30 pass.
			int rand = Random.Range(1, 101);
			// A monster gets a resist roll only after the first roll has passed. A successful
			// resist sets probability to 0, and because rand is at least 1, every later rand <=
			// probability check in this call fails. Example: skill rate 40, monster
			// skill_state_rate 25, rand 12 passes, enemyRand 20 resists, so no status is applied.
			// Targets without _monsterInfo never resist.
			if (rand <= probability && target.GetComponent<BattleCharacterBase>()._monsterInfo != null)
			{
				int enemyEffectProbability = int.Parse(target.GetComponent<BattleCharacterBase>()._monsterInfo.skill_state_rate);
				int enemyRand = Random.Range(1, 101);
				if (enemyRand <= enemyEffectProbability)
				{
					probability = 0;
				}
			}
			// _damage feeds the voice ratio and the raid and auto reports. _absorbdamage holds the
			// healed or displayed amount. Both stay 0 in cases that don't set them.
			float _damage = 0f;
			float _absorbdamage = 0f;
			// isHeroRevive marks a hero target whose _heroParameter HP was above 0 before the hit,
			// so the kill check reads _heroParameter instead of _battleParameter. isHeroKilled
			// blocks the ailment when the checked HP ends at 0 or below.
			bool isHeroRevive = false;
			bool isHeroKilled = false;
			switch (effectType)
			{
			case 1005:
				playvoice = false;
				// A revive only works on a target whose HP is 0 or below. A living target gets a
				// "MISS" label and no HP change.
				if (target.GetComponent<BattleCharacterBase>()._battleParameter._hp > 0)
				{
					Debug.Log("蘇生技だけど生きてるから無効");
					_absorbdamage = 0f;
					// Label placement, shared by every label in this method: viewport x (0 to 1)
					// is shifted to centre on 0 and scaled by 280, and y is scaled by 500. Targets
					// with _unitInfo then move right by 50, others left by 40. Example: viewport
					// (0.75, 0.4) for a unit gives (0.25 × 280 + 50, 0.4 × 500) = (120, 200).
					Vector3 misstargetPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(target.transform.localPosition);
					misstargetPosition.x -= 0.5f;
					misstargetPosition.x *= 280f;
					misstargetPosition.y *= 500f;
					if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
					{
						misstargetPosition.x += 50f;
					}
					else
					{
						misstargetPosition.x -= 40f;
					}
					// Each label is a new GameObject parented under BattleView at unit scale, with
					// its text shown through BattleDamageTextAnimation.Init.
					GameObject resurrectionmisstext = new GameObject("resurrectionmisstext");
					resurrectionmisstext.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
					resurrectionmisstext.transform.localScale = new Vector3(1f, 1f, 1f);
					resurrectionmisstext.transform.localPosition = misstargetPosition;
					resurrectionmisstext.AddComponent<BattleDamageTextAnimation>();
					resurrectionmisstext.GetComponent<BattleDamageTextAnimation>().Init("MISS", 12, false, this, null, true, -1);
				}
				else
				{
					_absorbdamage = _skillTotalDamageList[index];
					// The revive passes targetsAlly and true as the last ChangeHp argument. The
					// plain heal in 1003 passes false there.
					target.GetComponent<BattleCharacterBase>().ChangeHp((int)_absorbdamage, targetsAlly, _battleParameter._ID, false, true, true, true);
					// A self-targeted revive leaves this character's _isActionNow and state
					// untouched. Any other target is put in state 1.
					if (target != this)
					{
						target.GetComponent<BattleCharacterBase>()._isActionNow = true;
						target.GetComponent<BattleCharacterBase>().ChangeState(1);
						if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
						{
							string voiceid = string.Empty;
							// A hero whose _heroParameter HP is still above 0 uses one of two
							// fixed voice ids, chosen by whether the first chara_info entry's
							// chara_id is "1". Other units use their own unit_id. Cue 3 is played
							// either way.
							if (target.GetComponent<BattleCharacterBase>()._isHero && target.GetComponent<BattleCharacterBase>()._heroParameter._hp > 0)
							{
								if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
								{
									voiceid = "1100020";
								}
								else
								{
									voiceid = "1100030";
								}
							}
							else
							{
								voiceid = target.GetComponent<BattleCharacterBase>()._unitInfo.unit_id;
							}
							CriSoundEffectManager.unitVoicePlayCue(voiceid, 3);
						}
						target.GetComponent<BattleCharacterBase>().CreateHPGauge(true);
					}
					// The revived target is made fully opaque again: _CharaAlpha is set to 1 and
					// copied into the "_Alpha" float of the first state motion's material.
					target.GetComponent<BattleCharacterBase>()._CharaAlpha = 1f;
					target.GetComponent<BattleCharacterBase>()._characterStateMotionList[0].GetComponent<MeshRenderer>().material.SetFloat("_Alpha", target.GetComponent<BattleCharacterBase>()._CharaAlpha);
					// A leftover death movie is handed to CriManaPlayManager.SetDestroyGameObject,
					// and the reference is cleared so this check no longer finds it.
					if (target.GetComponent<BattleCharacterBase>()._DeathMovie != null)
					{
						target.GetComponent<BattleCharacterBase>()._DeathMovie.GetComponent<CriManaPlayManager>().SetDestroyGameObject(target.GetComponent<BattleCharacterBase>()._DeathMovie);
						target.GetComponent<BattleCharacterBase>()._DeathMovie = null;
					}
					Vector3 resurrectionpointtargetPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(target.transform.localPosition);
					resurrectionpointtargetPosition.x -= 0.5f;
					resurrectionpointtargetPosition.x *= 280f;
					resurrectionpointtargetPosition.y *= 500f;
					if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
					{
						resurrectionpointtargetPosition.x += 50f;
					}
					else
					{
						resurrectionpointtargetPosition.x -= 40f;
					}
					GameObject resurrectionpointtext = new GameObject("resurrectionpointtext");
					resurrectionpointtext.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
					resurrectionpointtext.transform.localScale = new Vector3(1f, 1f, 1f);
					resurrectionpointtext.transform.localPosition = resurrectionpointtargetPosition;
					resurrectionpointtext.AddComponent<BattleDamageTextAnimation>();
					resurrectionpointtext.GetComponent<BattleDamageTextAnimation>().Init(((int)_absorbdamage).ToString(), 12, false, this, null, true, -1);
				}
				break;
			// Plain heal: adds the precomputed amount with ChangeHp and shows it as a label at the
			// target. There is no chance roll.
			case 1003:
				playvoice = false;
				_absorbdamage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>().ChangeHp((int)_absorbdamage, targetsAlly, _battleParameter._ID, false, true, true, false);
				if (target != this)
				{
					target.GetComponent<BattleCharacterBase>()._isActionNow = true;
					target.GetComponent<BattleCharacterBase>().ChangeState(1);
				}
				Vector3 heottargetPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(target.transform.localPosition);
				heottargetPosition.x -= 0.5f;
				heottargetPosition.x *= 280f;
				heottargetPosition.y *= 500f;
				if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
				{
					heottargetPosition.x += 50f;
				}
				else
				{
					heottargetPosition.x -= 40f;
				}
				GameObject skillhealtext = new GameObject("skillhealtext");
				skillhealtext.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
				skillhealtext.transform.localScale = new Vector3(1f, 1f, 1f);
				skillhealtext.transform.localPosition = heottargetPosition;
				skillhealtext.AddComponent<BattleDamageTextAnimation>();
				skillhealtext.GetComponent<BattleDamageTextAnimation>().Init(((int)_absorbdamage).ToString(), 12, false, this, null, true, -1);
				break;
			// Effect 4001 damages the target, then heals this character by stateParam
			// percent of the damage. Example: 400 damage with a value of 25 heals 400 × 0.25 =
			// 100. The result is truncated toward zero.
			case 4001:
			{
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				// _absorbdamage keeps the full damage here, not the healed share. That full value
				// is what SetBattleStateParameter receives as the absorb figure.
				_absorbdamage = _skillTotalDamageList[index];
				ChangeHp((int)(_damage * ((float)stateParam * 0.01f)), false, _battleParameter._ID, false, true, true, false);
				// The heal label sits over this character, always with the unit offset of +50. It
				// also gets a jitter: Random.Range(-25, 25) on ints gives −25 to 24 on each axis.
				Vector3 absorbtargetPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(base.gameObject.transform.localPosition);
				absorbtargetPosition.x -= 0.5f;
				absorbtargetPosition.x *= 280f;
				absorbtargetPosition.y *= 500f;
				absorbtargetPosition.x += 50f;
				absorbtargetPosition.x += Random.Range(-25, 25);
				absorbtargetPosition.y += Random.Range(-25, 25);
				GameObject absorb = new GameObject("absorb");
				absorb.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
				absorb.transform.localScale = new Vector3(1f, 1f, 1f);
				absorb.transform.localPosition = absorbtargetPosition;
				absorb.AddComponent<BattleDamageTextAnimation>();
				absorb.GetComponent<BattleDamageTextAnimation>().Init(((int)(_damage * ((float)stateParam * 0.01f))).ToString(), 12, false, this, null, true, -1);
				break;
			}
			// Plain damage with no status roll.
			case 1001:
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				break;
			// Cases 2001 to 2004 share one pattern. Damage lands first. Then, if the target
			// survived and the roll passed, the other three of ailment bits 1, 2, 4 and 8 are
			// cleared and this case's own bit is set, so this method leaves at most one of those
			// four on the target. 2001 passes 0 as the last StatusChange argument; 2002 to 2004
			// pass _damage.
			case 2001:
			{
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				// Captured before the damage, so the hero test sees the HP as it was when the hit
				// landed.
				if (target._isHero && 0 < target._heroParameter._hp)
				{
					isHeroRevive = true;
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				if (isHeroRevive)
				{
					if (target._heroParameter._hp <= 0)
					{
						isHeroKilled = true;
					}
				}
				else if (target._battleParameter._hp <= 0)
				{
					isHeroKilled = true;
				}
				// Uses the same rand as the resist step, so a monster that resisted never gets the
				// ailment. ChangeState(2) is called again after the status change.
				if (!isHeroKilled && rand <= probability)
				{
					target.StatusChangeNotAnd(4u, !targetsAlly);
					target.StatusChangeNotAnd(2u, !targetsAlly);
					target.StatusChangeNotAnd(8u, !targetsAlly);
					target.StatusChange(1u, stateTurn, stateParam, 0f);
					target.GetComponent<BattleCharacterBase>()._isActionNow = true;
					target.GetComponent<BattleCharacterBase>().ChangeState(2);
				}
				break;
			}
			case 2002:
			{
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				if (target._isHero && 0 < target._heroParameter._hp)
				{
					isHeroRevive = true;
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				if (isHeroRevive)
				{
					if (target._heroParameter._hp <= 0)
					{
						isHeroKilled = true;
					}
				}
				else if (target._battleParameter._hp <= 0)
				{
					isHeroKilled = true;
				}
				if (!isHeroKilled && rand <= probability)
				{
					target.StatusChangeNotAnd(4u, !targetsAlly);
					target.StatusChangeNotAnd(8u, !targetsAlly);
					target.StatusChangeNotAnd(1u, !targetsAlly);
					target.StatusChange(2u, stateTurn, stateParam, _damage);
					target.GetComponent<BattleCharacterBase>()._isActionNow = true;
					target.GetComponent<BattleCharacterBase>().ChangeState(2);
				}
				break;
			}
			case 2003:
			{
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				if (target._isHero && 0 < target._heroParameter._hp)
				{
					isHeroRevive = true;
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				if (isHeroRevive)
				{
					if (target._heroParameter._hp <= 0)
					{
						isHeroKilled = true;
					}
				}
				else if (target._battleParameter._hp <= 0)
				{
					isHeroKilled = true;
				}
				if (!isHeroKilled && rand <= probability)
				{
					target.StatusChangeNotAnd(2u, !targetsAlly);
					target.StatusChangeNotAnd(8u, !targetsAlly);
					target.StatusChangeNotAnd(1u, !targetsAlly);
					target.StatusChange(4u, stateTurn, stateParam, _damage);
					target.GetComponent<BattleCharacterBase>()._isActionNow = true;
					target.GetComponent<BattleCharacterBase>().ChangeState(2);
				}
				break;
			}
			case 2004:
			{
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				if (target._isHero && 0 < target._heroParameter._hp)
				{
					isHeroRevive = true;
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				if (isHeroRevive)
				{
					if (target._heroParameter._hp <= 0)
					{
						isHeroKilled = true;
					}
				}
				else if (target._battleParameter._hp <= 0)
				{
					isHeroKilled = true;
				}
				if (!isHeroKilled && rand <= probability)
				{
					target.StatusChangeNotAnd(4u, !targetsAlly);
					target.StatusChangeNotAnd(2u, !targetsAlly);
					target.StatusChangeNotAnd(1u, !targetsAlly);
					target.StatusChange(8u, stateTurn, stateParam, _damage);
					target.GetComponent<BattleCharacterBase>()._isActionNow = true;
					target.GetComponent<BattleCharacterBase>().ChangeState(2);
				}
				break;
			}
			// 2005 deals damage, then may add status 16 with stateParam forced to 0. Unlike
			// 2001–2004 it clears no bits, and it tests HP directly instead of going through
			// isHeroKilled.
			case 2005:
			{
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				if (target._isHero && 0 < target._heroParameter._hp)
				{
					isHeroRevive = true;
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				if (isHeroRevive)
				{
					// Effect 2005 applies status 16 only while the target lives, the roll passes,
					// and STATUS_PARALYZE is not set. STATUS_PARALYZE is the status that 2006 sets
					// while it clears 16, so the two exclude each other.
					if (0 < target._heroParameter._hp && rand <= probability && (target.GetComponent<BattleCharacterBase>()._heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_PARALYZE) == 0)
					{
						target.StatusChange(16u, stateTurn, 0, 0f);
					}
				}
				else if (0 < target._battleParameter._hp && rand <= probability && (target.GetComponent<BattleCharacterBase>()._heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_PARALYZE) == 0)
				{
					target.StatusChange(16u, stateTurn, 0, 0f);
				}
				break;
			}
			// 2006 deals damage. If the target survives and the roll passes, status 16 is replaced
			// by 32, with stateParam passed as 0. There is no second ChangeState call.
			case 2006:
			{
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				if (target._isHero && 0 < target._heroParameter._hp)
				{
					isHeroRevive = true;
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				if (isHeroRevive)
				{
					if (target._heroParameter._hp <= 0)
					{
						isHeroKilled = true;
					}
				}
				else if (target._battleParameter._hp <= 0)
				{
					isHeroKilled = true;
				}
				if (!isHeroKilled && rand <= probability)
				{
					target.StatusChangeNotAnd(16u, !targetsAlly);
					target.StatusChange(32u, stateTurn, 0, 0f);
				}
				break;
			}
			// 3001 always applies status 64 to this character itself, not the target, with no
			// roll. It then adds the precomputed amount to the target's HP, with targetsAlly fixed
			// to false, and shows that amount.
			case 3001:
				playvoice = false;
				StatusChange(64u, stateTurn, stateParam, 0f);
				_absorbdamage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>().ChangeHp((int)_absorbdamage, false, _battleParameter._ID, true, true, true, false);
				if (target != this)
				{
					target.GetComponent<BattleCharacterBase>()._isActionNow = true;
					target.GetComponent<BattleCharacterBase>().ChangeState(1);
				}
				Vector3 atkuptargetPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(target.transform.localPosition);
				atkuptargetPosition.x -= 0.5f;
				atkuptargetPosition.x *= 280f;
				atkuptargetPosition.y *= 500f;
				if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
				{
					atkuptargetPosition.x += 50f;
				}
				else
				{
					atkuptargetPosition.x -= 40f;
				}
				GameObject atkup = new GameObject("atkup");
				atkup.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
				atkup.transform.localScale = new Vector3(1f, 1f, 1f);
				atkup.transform.localPosition = atkuptargetPosition;
				atkup.AddComponent<BattleDamageTextAnimation>();
				atkup.GetComponent<BattleDamageTextAnimation>().Init(((int)_absorbdamage).ToString(), 12, false, this, null, true, -1);
				break;
			// 3003, 3005 and 3007 apply 128, 256 and 512 to the target with no roll. Like 3001,
			// they then add the precomputed amount to the target's HP and show it.
			case 3003:
				playvoice = false;
				target.StatusChange(128u, stateTurn, stateParam, 0f);
				_absorbdamage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>().ChangeHp((int)_absorbdamage, false, _battleParameter._ID, true, true, true, false);
				if (target != this)
				{
					target.GetComponent<BattleCharacterBase>()._isActionNow = true;
					target.GetComponent<BattleCharacterBase>().ChangeState(1);
				}
				Vector3 mgiuptargetPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(target.transform.localPosition);
				mgiuptargetPosition.x -= 0.5f;
				mgiuptargetPosition.x *= 280f;
				mgiuptargetPosition.y *= 500f;
				if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
				{
					mgiuptargetPosition.x += 50f;
				}
				else
				{
					mgiuptargetPosition.x -= 40f;
				}
				GameObject atkup2 = new GameObject("atkup");
				atkup2.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
				atkup2.transform.localScale = new Vector3(1f, 1f, 1f);
				atkup2.transform.localPosition = mgiuptargetPosition;
				atkup2.AddComponent<BattleDamageTextAnimation>();
				atkup2.GetComponent<BattleDamageTextAnimation>().Init(((int)_absorbdamage).ToString(), 12, false, this, null, true, -1);
				break;
			case 3005:
				playvoice = false;
				target.StatusChange(256u, stateTurn, stateParam, 0f);
				_absorbdamage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>().ChangeHp((int)_absorbdamage, false, _battleParameter._ID, true, true, true, false);
				if (target != this)
				{
					target.GetComponent<BattleCharacterBase>()._isActionNow = true;
					target.GetComponent<BattleCharacterBase>().ChangeState(1);
				}
				Vector3 speeduptargetPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(target.transform.localPosition);
				speeduptargetPosition.x -= 0.5f;
				speeduptargetPosition.x *= 280f;
				speeduptargetPosition.y *= 500f;
				if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
				{
					speeduptargetPosition.x += 50f;
				}
				else
				{
					speeduptargetPosition.x -= 40f;
				}
				GameObject atkup3 = new GameObject("atkup");
				atkup3.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
				atkup3.transform.localScale = new Vector3(1f, 1f, 1f);
				atkup3.transform.localPosition = speeduptargetPosition;
				atkup3.AddComponent<BattleDamageTextAnimation>();
				atkup3.GetComponent<BattleDamageTextAnimation>().Init(((int)_absorbdamage).ToString(), 12, false, this, null, true, -1);
				break;
			case 3007:
				playvoice = false;
				target.StatusChange(512u, stateTurn, stateParam, 0f);
				_absorbdamage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>().ChangeHp((int)_absorbdamage, false, _battleParameter._ID, true, true, true, false);
				if (target != this)
				{
					target.GetComponent<BattleCharacterBase>()._isActionNow = true;
					target.GetComponent<BattleCharacterBase>().ChangeState(1);
				}
				Vector3 atkdowntargetPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(target.transform.localPosition);
				atkdowntargetPosition.x -= 0.5f;
				atkdowntargetPosition.x *= 280f;
				atkdowntargetPosition.y *= 500f;
				if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
				{
					atkdowntargetPosition.x += 50f;
				}
				else
				{
					atkdowntargetPosition.x -= 40f;
				}
				GameObject atkup4 = new GameObject("atkup");
				atkup4.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.transform;
				atkup4.transform.localScale = new Vector3(1f, 1f, 1f);
				atkup4.transform.localPosition = atkdowntargetPosition;
				atkup4.AddComponent<BattleDamageTextAnimation>();
				atkup4.GetComponent<BattleDamageTextAnimation>().Init(((int)_absorbdamage).ToString(), 12, false, this, null, true, -1);
				break;
			// 3002, 3004, 3006 and 3008 set 1024, 2048, 4096 and 8192 on a passed roll before
			// dealing damage. No survival check is made, so the status is applied even when the
			// hit then drops the target to 0 HP.
			case 3002:
			{
				if (rand <= probability)
				{
					target.StatusChange(1024u, stateTurn, stateParam, 0f);
				}
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				break;
			}
			case 3004:
			{
				if (rand <= probability)
				{
					target.StatusChange(2048u, stateTurn, stateParam, 0f);
				}
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				break;
			}
			case 3006:
			{
				if (rand <= probability)
				{
					target.StatusChange(4096u, stateTurn, stateParam, 0f);
				}
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				break;
			}
			case 3008:
			{
				if (rand <= probability)
				{
					target.StatusChange(8192u, stateTurn, stateParam, 0f);
				}
				if (attackvoiceplay)
				{
					PlaySkillVoiceAndSE();
				}
				_damage = _skillTotalDamageList[index];
				target.GetComponent<BattleCharacterBase>()._isActionNow = true;
				target.GetComponent<BattleCharacterBase>().ChangeState(2);
				target.GetComponent<BattleCharacterBase>().ChangeHp(-(int)_damage, false, _battleParameter._ID, true, true, true, false);
				break;
			}
			// Any other effect id, including 0, changes nothing. _damage and _absorbdamage then
			// stay 0 for the voice and report steps below.
			default:
				break;
			}
			// isplayvoice is set to false whenever a voice plays below. It stays true only if
			// playvoice was true and the target matched none of the voice branches, e.g. a monster
			// whose file_id does not start with "2".
			bool isplayvoice = playvoice;
			if (playvoice)
			{
				string voicetargetId = string.Empty;
				float voicetargetHp = 0f;
				// For unit targets, this picks the voice id and the share of max HP lost in this
				// hit, voicetargetHp = _damage / max HP. Example: 300 damage on a unit_hp of 500
				// gives 0.6.
				if (target._unitInfo != null)
				{
					if (target._isHero)
					{
						if (Api.QuestDungeonApplication._localData.chara_info != null)
						{
							// A living hero hit by a non-ally skill is voiced by one of two fixed
							// ids, chosen by the first chara_info entry's chara_id. The ratio is
							// taken against that entry's hp.
							if (target._heroParameter._hp > 0 && !targetsAlly)
							{
								if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
								{
									voicetargetId = "1100020";
								}
								else
								{
									voicetargetId = "1100030";
								}
								voicetargetHp = _damage / (float)int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].hp);
							}
							else
							{
								voicetargetId = target._unitInfo.unit_id;
								voicetargetHp = _damage / (float)int.Parse(target.GetComponent<BattleCharacterBase>()._unitInfo.unit_hp);
							}
						}
						else
						{
							voicetargetId = target._unitInfo.unit_id;
							voicetargetHp = _damage / (float)int.Parse(target.GetComponent<BattleCharacterBase>()._unitInfo.unit_hp);
						}
					}
					else
					{
						voicetargetId = target._unitInfo.unit_id;
						voicetargetHp = _damage / (float)int.Parse(target.GetComponent<BattleCharacterBase>()._unitInfo.unit_hp);
					}
				}
				// At 0 HP or below, the target's HP is clamped to 0 and cue 8 is played.
				if (target.GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
				{
					target.GetComponent<BattleCharacterBase>()._battleParameter._hp = 0;
					if (target.GetComponent<BattleCharacterBase>()._monsterInfo != null)
					{
						// Only monsters whose file_id starts with "2" are voiced here, under their
						// full file_id. Substring(0, 1) requires file_id to have at least one
						// character.
						string fileId = target.GetComponent<BattleCharacterBase>()._monsterInfo.file_id.Substring(0, 1);
						if (fileId == "2")
						{
							isplayvoice = false;
							CriSoundEffectManager.unitVoicePlayCue(target.GetComponent<BattleCharacterBase>()._monsterInfo.file_id, 8);
						}
					}
					if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
					{
						isplayvoice = false;
						CriSoundEffectManager.unitVoicePlayCue(voicetargetId, 8);
					}
				}
				else
				{
					if (target.GetComponent<BattleCharacterBase>()._monsterInfo != null)
					{
						string voicefileId = target.GetComponent<BattleCharacterBase>()._monsterInfo.file_id.Substring(0, 1);
						if (voicefileId == "2")
						{
							voicetargetId = target.GetComponent<BattleCharacterBase>()._monsterInfo.file_id;
							voicetargetHp = 0f;
							voicetargetHp = _damage / (float)int.Parse(target.GetComponent<BattleCharacterBase>()._monsterInfo.hp);
							// A monster that lost at least half its hp in this hit plays cue 6,
							// otherwise cue 5. Example: 250 damage on hp 400 is 0.625, giving cue
							// 6; 150 damage is 0.375, giving cue 5.
							if (voicetargetHp >= 0.5f)
							{
								CriSoundEffectManager.unitVoicePlayCue(voicetargetId, 6);
							}
							else
							{
								CriSoundEffectManager.unitVoicePlayCue(voicetargetId, 5);
							}
							isplayvoice = false;
						}
					}
					// Unit targets use the id and ratio chosen above, with the same 0.5 threshold.
					if (target.GetComponent<BattleCharacterBase>()._unitInfo != null)
					{
						if (voicetargetHp >= 0.5f)
						{
							CriSoundEffectManager.unitVoicePlayCue(voicetargetId, 6);
						}
						else
						{
							CriSoundEffectManager.unitVoicePlayCue(voicetargetId, 5);
						}
						isplayvoice = false;
					}
				}
			}
			// The flag starts true, so an empty _enemyObjectList also counts as every enemy
			// defeated. The loop stops at the first enemy with HP above 0.
			bool allenemydeathflag = true;
			foreach (BattleCharacterBase item in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
			{
				if (item._battleParameter._hp > 0)
				{
					allenemydeathflag = false;
					break;
				}
			}
			if (allenemydeathflag)
			{
				// This unit's info is recorded as the character that finished the battle. A later
				// hit that also finds no enemy alive overwrites it.
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = _unitInfo;
			}
			if (BattleView._fromRaid)
			{
				// Raid hits report the raid monster as the target whatever target was passed, with
				// both amounts truncated to int. The damage and the friend flag are then passed to
				// BattleRaidBossInfoManager.ChangeParameter.
				SetBattleStateParameter(hitUserId, battleSetCommand, _unitInfo.unit_id, RaidBossStartApplication._localData.raid_info.monster_id, (int)_damage, (int)_absorbdamage);
				SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.ChangeParameter((int)_damage, _battleParameter._isFriend);
			}
			// Auto battles replace hitUserId with the quest user id. battleSetCommand keeps its
			// raid-only value, so it is empty unless the battle is also a raid. A monster target
			// is reported by monster_id; any other target is reported by this unit's own unit_id.
			if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
			{
				hitUserId = QuestDungeonViewManager.QuestDungeonLocalData.user_id;
				if (target.GetComponent<BattleCharacterBase>()._monsterInfo != null)
				{
					SetBattleStateParameter(hitUserId, battleSetCommand, _unitInfo.unit_id, target.GetComponent<BattleCharacterBase>()._monsterInfo.monster_id, (int)_damage, (int)_absorbdamage);
				}
				else
				{
					SetBattleStateParameter(hitUserId, battleSetCommand, _unitInfo.unit_id, _unitInfo.unit_id, (int)_damage, (int)_absorbdamage);
				}
			}
			// True means a voice was requested for this hit but none was played here.
			return isplayvoice;
		}
	}
}

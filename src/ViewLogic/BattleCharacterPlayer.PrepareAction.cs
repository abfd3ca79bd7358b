/*
 * Turns the command a player-side battle character has set into the start of its action. It fixes
 * up targets, charges SP, rolls critical hits and aura triggers, spawns hit, aura and skill movie
 * objects, and opens the state window. PrepareAction returns true when the action should go on to
 * play out. It returns false when the turn was skipped, the command was changed to a plain attack,
 * or a skill cut-in movie was started. The skip paths advance
 * BattleSequenceControl._NowBattleTurnCharacter and wrap it to 0 after the last entry of
 * _ActionPriorityList. Results are left in shared fields such as _targetIndexes,
 * _targetIndexesDummy and the mana player lists, not returned.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;

namespace ViewLogic
{
	public partial class BattleCharacterPlayer : BattleCharacterBase
	{
		/// <summary>
		/// Dispatches on _settedCommand. True comes only from falling out of the switch after
		/// ATTACK, GUARD, or a SKILL or SUB_SKILL call that got past its cut-in step. Every early
		/// return gives false and leaves one of three states: the turn pointer advanced, the
		/// command changed to ATTACK, or the sequence state moved to BATTLE_CUTIN_MOVING.
		/// </summary>
		public override bool PrepareAction()
		{
			// Runs before any branch, so this character's command label in the header is hidden
			// even on the paths that skip the turn.
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandTextActive(_battleParameter._ID, false);
			switch(_settedCommand)
			{
				// 通常攻撃
			case BATTLE_SET_COMMAND.ATTACK:
				// ATTACK, GUARD, NONE and ACTION_DISABLE reset the combo counter to 1 at their
				// start. SKILL and SUB_SKILL reset it just before SetSkillDamageList. DEATH and
				// the default case leave it as it was.
				_comboAttack = 1;
				// _attackRange is a bit set. The block for the ALL bit further down is a separate
				// if, not an else. A range with both the ONE and ALL bits set runs this block and
				// then that one, and the second rebuilds _targetIndexes from scratch.
				if((_battleParameter._attackRange & (uint)BATTLE_ATTACK_TARGET_RANGE_BIT.ONE) != 0)
				{
					// ノーターゲットならば適当な敵タゲ
					if(_targetIndexes.Count == 0)
					{
						_settedCommand = BATTLE_SET_COMMAND.ATTACK;
						_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0].gameObject);
					}
					// 味方攻撃ならば適当な敵タゲ
					if(_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
					{
						// The test treats a target whose BattleCharacterBase has a non-null
						// _unitInfo as an ally and swaps it for the first enemy. This relies on
						// _unitInfo being set on player-side objects and null on enemies.
						_targetIndexes.Clear();
						_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0].gameObject);	
					}
					// サーバーAPIに沿うように複数味方対象だったら適当であり得るタゲに変更
					if(_targetIndexes.Count > 1)
					{
						// A single-target attack keeps exactly one target. A list longer than one
						// is replaced by the first enemy, whatever entries it held.
						_targetIndexes.Clear();
						_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0].gameObject);
					}
					// From here on _targetIndexes holds exactly one object. If that object is
					// dead, the first enemy in list order with HP above 0 takes its place.
					// Example: enemies with HP [0, 0, 40] give the third enemy.
					var firstTarget = _targetIndexes[0];
					// 攻撃対象のＨＰが０なら再度タゲ
					if(firstTarget.GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
					{
						_targetIndexes.Clear();
						for(int i = 0,iLen = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i < iLen; i++)
						{
							if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0)
							{
								_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
								break;
							}
						}
						// 攻撃可能対象が居なくなったならやめる
						if(_targetIndexes.Count == 0)
						{
							// No living enemy is left, so the attack is dropped: the command
							// becomes NONE and the turn pointer moves on. With four entries in
							// _ActionPriorityList, the pointer going from 3 to 4 wraps to 0 and
							// returns the sequence to player command select.
							_settedCommand = BATTLE_SET_COMMAND.NONE;
							SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
							if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
							{
								SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
								SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
							}
							return false;
						}
					}


					// Cleared before the aura logic. The later test on this field chooses between
					// aura target effects and plain attribute hit movies, so a value left from an
					// earlier action must not carry over.
					_auraEffectSelf = null;
					if(BattleView._fromRaid)
					{
						// Raid battles skip the random roll: an aura fires while _auraInfo exists
						// and _auraActionForRaid is set. Each path that creates the self effect
						// also clears _auraActionForRaid, so the aura fires at most once until
						// that flag is set again.
						if(_auraInfo != null && _auraActionForRaid)
						{
							// _auraPlayWaitOneTime marks a non-ADD aura that triggered on an
							// earlier attack. This attack consumes the mark and creates the self
							// effect.
							if(_auraPlayWaitOneTime)
							{
								_auraActionForRaid = false;
								_auraPlayWaitOneTime = false;
								CreateAuraEffectSelf();
							}
							// いきなり発動
							else
							{
								// ADD auras create their self effect on the attack that triggers
								// them. Every other type only sets _auraPlayWaitOneTime and leaves
								// _auraActionForRaid set, so its effect appears on this
								// character's next attack through the branch above.
								if(_auraInfo.aura_type_id == AURA_TYPE.ADD)
								{
									_auraPlayWaitOneTime = false;
								}
								else
								{
									_auraPlayWaitOneTime = true;
								}
								// The trigger voice plays for both aura types, before the check
								// below decides whether the effect appears now or next time.
								CriSoundEffectManager.unitVoicePlayCue(_unitInfo.unit_id, 11);
								if(!_auraPlayWaitOneTime)
								{
									_auraActionForRaid = false;
									CreateAuraEffectSelf();
								}
							}
						}
					}
					else if(_auraInfo != null)
					{
						// Outside raids, a pending non-ADD aura from the previous attack is
						// completed first, without a new roll and without the voice or name
						// display.
						if(_auraPlayWaitOneTime)
						{
							_auraPlayWaitOneTime = false;
							CreateAuraEffectSelf();
						}
						else
						{
							// Adds 5 points to the trigger chance. It applies only while
							// _heroParameter exists with HP above 0 and this unit's style_type_id
							// parses to 3.
							var tmpMagicianBonus = 0.0f;
							if(_heroParameter != null && _heroParameter._hp > 0)
							{
								if(int.Parse(_unitInfo.style_type_id) == 3)
								{
									Debug.Log("マジシャン発動率アップ");
									tmpMagicianBonus = 5.0f;
								}
							}
							// Random.Range with int arguments returns 0 to 99, so the chance is
							// effect_rate plus the bonus, in percent. Example: effect_rate "30"
							// plus the bonus of 5 makes rolls 0 to 34 succeed, 35 in 100.
							// float.Parse throws on a non-numeric rate.
							if(UnityEngine.Random.Range(0,100) < float.Parse(_auraInfo.effect_rate) + tmpMagicianBonus)
							{
								// On a trigger the background gray-out is switched on and the aura
								// name goes to the description panel, before the voice plays.
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
								if(_auraInfo != null)
								{
									SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
									SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(true);
									SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText(_auraInfo.aura_name);
								}
								// The voice id defaults to this unit's own unit_id. A living hero
								// uses one of two fixed ids instead, chosen by whether
								// chara_info[0].chara_id is "1".
								var voiceText = _unitInfo.unit_id;
								if(_isHero && _heroParameter != null && _heroParameter._hp > 0)
								{
									if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
									{
										voiceText = "1100020";
									}
									else
									{
										voiceText = "1100030";
									}
								}
								CriSoundEffectManager.unitVoicePlayCue(voiceText, 11);

								// Same ADD rule as in the raid branch: ADD creates the self effect
								// at once, and other types defer it to the next attack through
								// _auraPlayWaitOneTime.
								if(_auraInfo.aura_type_id == AURA_TYPE.ADD)
								{
									_auraPlayWaitOneTime = false;
								}
								else
								{
									_auraPlayWaitOneTime = true;
								}
								if(!_auraPlayWaitOneTime)
								{
									CreateAuraEffectSelf();
								}
							}
						}
					}
					

					

					
					// tmpCriticalValue gathers the bonuses while tmpCriticalMax stays at the base
					// _Critical. Percentage bonuses are therefore always taken from the base value
					// and do not compound.
					var tmpCriticalValue = _battleParameter._Critical;
					var tmpCriticalMax = _battleParameter._Critical;

					#region 攻撃処理前にちょい補正入れる


					
					// 一体攻撃なのでターゲットの数は一体のはずだが・・・防御の都合上キープしておいた方が良い

					
					var criEffectDummy = new List<GameObject>();
					// Copies the target aside. The effect loop below reuses _targetIndexes as a
					// scratch list, clearing and refilling it for every entry, and this copy is
					// put back afterwards.
					foreach(var obj in _targetIndexes)
					{
						criEffectDummy.Add(obj);
					}
					// Each entry of app_effect_list is tested for whether this character lies
					// inside its range. An entry with a unit_id other than "0" covers the player
					// units whose unit_id matches. An entry with unit_id "0" gets its range from
					// ThinkSkillTargetCases.
					for(int roop = 0; roop < Api.QuestDungeonApplication._localData.app_effect_list.Count; roop++)
					{
						// 発動者しかかかないので味方には関係ない
						if(Api.QuestDungeonApplication._localData.app_effect_list[roop].unit_id != 0.ToString())
						{
							_targetIndexes.Clear();
							
							for(int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
							{
								if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.unit_id == Api.QuestDungeonApplication._localData.app_effect_list[roop].unit_id)
								{
									// フレンドフラグが1なら絞り込み
									if(Api.QuestDungeonApplication._localData.app_effect_list[roop].friend_flag != 0.ToString())
									{
										// With a friend_flag other than "0", only matching units
										// marked _isFriend count. Otherwise every player unit with
										// that unit_id counts.
										if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._isFriend)
										{
											_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										}
									}
									else
									{
										_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
									}
								}
							}
							foreach(var obj in _targetIndexes)
							{
								// 発動範囲にいたら
								if(this.gameObject == obj)
								{
									// Only effect type 6002 changes the value. Type 6003 is
									// matched and leaves it as is, and any other type falls out of
									// the switch unchanged. int.Parse throws on a non-numeric
									// effect_type_id.
									switch(int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_type_id))
									{
									case 6002:
										if(Api.QuestDungeonApplication._localData.app_effect_list[roop].param_cl_id == 1.ToString())
										{
											Debug.Log("criticalrateup  add = " + Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
											// With param_cl_id "1", effect_param is added as a
											// flat value. Example: base 20 with "15" gives 35.
											tmpCriticalValue += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
										}
										if(Api.QuestDungeonApplication._localData.app_effect_list[roop].param_cl_id == 2.ToString())
										{
											Debug.Log("criticalrateup  multipulication = " + Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
											// With param_cl_id "2", effect_param is a percentage
											// of the base, truncated to int. Example: base 20 and
											// "50" add (int)(20 * 0.5) = 10, giving 30.
											tmpCriticalValue += (int)((float)tmpCriticalMax * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param)) * 0.01f));
										}
										// The cap is applied after every matching entry, so
										// several bonuses together stop at 100.
										if(tmpCriticalValue > 100)
										{
											tmpCriticalValue = 100;
										}
										break;
									case 6003:
										// 低確率クリティカルは固定値
										break;
									}
								}
							}
						}
						else
						{
							// For unit_id "0", the range is resolved by ThinkSkillTargetCases with
							// the entry's range, target and origin ids. Its result is read back
							// from the just-cleared _targetIndexes.
							_targetIndexes.Clear();
							ThinkSkillTargetCases(
								Api.QuestDungeonApplication._localData.app_effect_list[roop].range_type_id,
								Api.QuestDungeonApplication._localData.app_effect_list[roop].target_range_id,
								Api.QuestDungeonApplication._localData.app_effect_list[roop].target_type_id,
								Api.QuestDungeonApplication._localData.app_effect_list[roop].target_org_id,
								string.Empty);
							foreach(var obj in _targetIndexes)
							{
								// 発動範囲にいたら
								if(this.gameObject == obj)
								{
									
									switch(int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_type_id))
									{
									case 6002:
										// どういう処理かというと・・・発動者以外でクリティカル率増加を探して足している、発動は複数いても発動者のみ付与で今のところ固定なのでヨシ！
										if(Api.QuestDungeonApplication._localData.app_effect_list[roop].param_cl_id == 1.ToString())
										{
											Debug.Log("criticalrateup  add = " + Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
											tmpCriticalValue += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
										}
										if(Api.QuestDungeonApplication._localData.app_effect_list[roop].param_cl_id == 2.ToString())
										{
											Debug.Log("criticalrateup  multipulication = " + Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
											tmpCriticalValue += (int)((float)tmpCriticalMax * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param)) * 0.01f));
										}
										if(tmpCriticalValue > 100)
										{
											tmpCriticalValue = 100;
										}
										break;
									case 6003:
										// 低確率クリティカルは固定値
										break;
									}
								}
							}
						}
					}
					// Puts the saved target back. Without this, the attack would go on against
					// whatever the last effect entry left in _targetIndexes.
					_targetIndexes = criEffectDummy;
					#endregion
					
					
					// クリティカル出るかどうかチェック
					var tmpRandomNum = UnityEngine.Random.Range(0,BattleTypeConstFloats.BASE_CRITICAL_RATE);
					// A roll less than or equal to the adjusted value is a critical. Example: with
					// a value of 35, rolls 0 through 35 count.
					if(tmpRandomNum <= tmpCriticalValue)
					{
						_isCritical = true;
						// A critical adds one to a limit break gauge. A living hero's gain goes to
						// _heroParameter and the hero header icon; anyone else's goes to its own
						// _battleParameter and header icon. Unlike the all-target branch, this one
						// does not check auto battle.
						if(_isHero && _heroParameter._hp > 0)
						{
							_heroParameter._LimitBreak += 1;
							SingletonMonoBehaviourFast<BattleHeaderManager>.Instance._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(_heroParameter._LimitBreak);
						}
						else
						{
							_battleParameter._LimitBreak += 1;
							_battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(_battleParameter._LimitBreak);
						}

					}
					else
					{
						_isCritical = false;
					}

					// With an aura self effect present, the hit is shown through
					// CreateAuraEffectTarget(0) and a 0.5 second wait, in place of the attribute
					// hit movie built in the else branch.
					if(_auraEffectSelf != null)
					{
						if(BattleView._fromRaid)
						{
							// ターゲットポジションとエフェクトのポジションを同時に加算して調整する一枚絵アニメ
							// そんなことしても奥行き被りは解消できないままです。
							_attackPositionForAuraList.Clear();
							// The raid view positions these effects by hand.
							// _attackPositionForAuraList receives the effect offset and
							// _attackPositionList the matching screen-space point. Both are
							// cleared first so they hold only this attack's entry.
							_attackPositionList.Clear();
							var targetPosition = new Vector3(0,0,0);
							var targetPosition2 = new Vector3(0,0,0);
							
							if(int.Parse(_unitInfo.style_type_id) == 1)
							{
								// For style_type_id 1, the local position of this character's
								// parent is used as is. Other styles take a random offset of -0.3
								// to 0.2 on x and -0.4 to 0.3 on y at depth -6, and then add the
								// target's local position.
								targetPosition = transform.parent.transform.localPosition;
								_attackPositionForAuraList.Add(targetPosition);
							}
							else
							{
								targetPosition = new Vector3(UnityEngine.Random.Range(-3,3) * 0.1f,UnityEngine.Random.Range(-4,4) * 0.1f, -6);
								_attackPositionForAuraList.Add(targetPosition);
								targetPosition =  _targetIndexes[0].transform.localPosition + targetPosition;
							}
							
							// The viewport x is shifted so the screen centre is 0 and scaled by
							// 280; the viewport y is scaled by 500. Example: viewport (0.75, 0.4)
							// becomes (70, 200).
							targetPosition2 = _battleCharacterManager. GetCamera().WorldToViewportPoint(targetPosition);
							targetPosition2.x = targetPosition2.x - 0.5f;
							targetPosition2.x = 280f * targetPosition2.x;
							targetPosition2.y = 500f * targetPosition2.y;
							_attackPositionList.Add(targetPosition2);
						}
						
						
						CreateAuraEffectTarget(0);
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime = 0.5f;
					}
					else
					{
						// Units with ATTRIBUTE_NONE get no hit movie.
						if(int.Parse(_unitInfo.attribute_id) != BattleTypeConstFloats.ATTRIBUTE_NONE)
						{
							GameObject cmcpObject;
							cmcpObject = (Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject);
							cmcpObject.GetComponent<CriManaPlayManager>().Init();
							cmcpObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
							cmcpObject.GetComponent<MeshRenderer>().enabled = false;
							// The movie file depends on attribute and critical. Fire, wind and
							// water use entries 9, 11 and 13 of _manaPlayerFilePath on a critical,
							// and 10, 12 and 14 otherwise.
							if(_isCritical)
							{
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[9]);
								}
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[11]);
								}
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[13]);
								}
							}
							else
							{
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[10]);
								}
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[12]);
								}
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[14]);
								}
							}
							cmcpObject.GetComponent<CriManaPlayManager>().Prepare();
							cmcpObject.GetComponent<BoxCollider>().enabled = false;
							
							// Setting transform.parent keeps the world position, so scale and
							// local position are written again afterwards to put the movie at
							// local (0, 0, -6) on the target.
							cmcpObject.transform.parent = _targetIndexes[0].transform;
							cmcpObject.transform.localScale = new Vector3(1,1,1);
							cmcpObject.transform.localPosition = new Vector3(0,0,-6);
							
							if(BattleView._fromRaid)
							{
								// ターゲットポジションとエフェクトのポジションを同時に加算して調整する一枚絵アニメ

								
								_attackPositionForAuraList.Clear();
								_attackPositionList.Clear();
								var targetPosition = new Vector3(0,0,0);
								var targetPosition2 = new Vector3(0,0,0);
								if(int.Parse(_unitInfo.style_type_id) == 1)
								{
									// For style_type_id 1, the movie is first placed relative to
									// this character and then reparented to the target. Because
									// reparenting keeps the world position, its local position
									// becomes that attacker-side spot in the target's space.
									// Adding the target's local position gives the point passed to
									// the viewport mapping.
									cmcpObject.transform.parent = this.gameObject.transform;
									cmcpObject.transform.localScale = new Vector3(1,1,1);
									cmcpObject.transform.localPosition = new Vector3(-0.1f,0f,-6);
									cmcpObject.transform.parent = _targetIndexes[0].transform;
									cmcpObject.transform.localScale = new Vector3(1,1,1);
									
									targetPosition = cmcpObject.transform.localPosition;
									targetPosition += cmcpObject.transform.parent.transform.localPosition;
									
									
								}
								else
								{
									// Other styles use the same random offset range as the aura
									// branch, applied directly as the movie's local position on
									// the target.
									targetPosition = new Vector3(UnityEngine.Random.Range(-3,3) * 0.1f,UnityEngine.Random.Range(-4,4) * 0.1f, -6);
									cmcpObject.transform.localPosition = targetPosition;
									targetPosition =  _targetIndexes[0].transform.localPosition + targetPosition;
								}
								
								targetPosition2 = _battleCharacterManager. GetCamera().WorldToViewportPoint(targetPosition);
								targetPosition2.x = targetPosition2.x - 0.5f;
								targetPosition2.x = 280f * targetPosition2.x;
								targetPosition2.y = 500f * targetPosition2.y;
								_attackPositionList.Add(targetPosition2);
							}
							
							// Registered in _hitEffectManaPlayerList so other code can reach the
							// prepared movie after this method returns.
							_hitEffectManaPlayerList.Add(cmcpObject.GetComponent<CriManaPlayManager>());
						}
					}

					// The state window voice stays empty for non-hero units. A living hero gets
					// one of two fixed ids by chara_info[0].chara_id; any id other than "1" or "2"
					// only logs a warning and keeps the empty voice.
					var tmpVoiceText = string.Empty;
					if(_isHero && _heroParameter._hp > 0)
					{
						if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
						{
							tmpVoiceText = 1100020.ToString();
						}
						else if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 2.ToString())
						{
							tmpVoiceText = 1100030.ToString();
						}
						else
						{
							Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
						}
						if(_heroParameter._hp <= 0)
						{
							tmpVoiceText = string.Empty;
						}
						
						
					}
					
					// Successful actions end by labelling and opening the state window. For
					// ATTACK, SKILL and GUARD, only the label text differs in these three calls.
					SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "ATTACK";
					SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Init(_unitInfo, QuestDungeonViewManager.QuestDungeonLocalData.contents_list,tmpVoiceText);
					// レイド戦の通常攻撃回数が０のときはエフェクトによるのと倍率的な問題が発生するので制限を付けておく
					// つまりここに来るのは１回目の時だけですよ
					if(BattleView._fromRaid)
					{
						if(_raidAttackAnimationComboCount == 0)
						{
							SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.OpenReverse();
						}
					}
					else
					{
						SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.OpenReverse();
					}
					
				}
				// 全体範囲アタック
				if((_battleParameter._attackRange & (uint)BATTLE_ATTACK_TARGET_RANGE_BIT.ALL) != 0)
				{

					// Targets every enemy with HP above 0, in list order. The new list replaces
					// _targetIndexes outright, so any target chosen in the command phase is
					// dropped.
					var chkList = new List<GameObject>();
					foreach(var obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
					{
						// 死亡者チェック
						if(obj.GetComponent<BattleCharacterBase>()._battleParameter._hp > 0)
						{
							chkList.Add(obj.gameObject);
						}
					}
					_targetIndexes = chkList;
					
					

					
					// With _FinishCharaInfo set, the attack is abandoned and the turn moves on
					// with the same wrap rule. This test runs after the list was rebuilt, so
					// _targetIndexes keeps the living enemies.
					if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo != null)
					{
						_settedCommand = BATTLE_SET_COMMAND.NONE;
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
						if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
						{
							SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
							SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
						}
						return false;
					}
					
					_auraEffectSelf = null;
					// Raid aura handling works as in the single-target branch, except that no
					// voice plays here.
					if(BattleView._fromRaid)
					{
						if(_auraInfo != null && _auraActionForRaid)
						{
							if(_auraPlayWaitOneTime)
							{
								_auraPlayWaitOneTime = false;
								_auraActionForRaid = false;
								CreateAuraEffectSelf();
							}
							// いきなり発動
							else
							{
								if(_auraInfo.aura_type_id == AURA_TYPE.ADD)
								{
									_auraPlayWaitOneTime = false;
								}
								else
								{
									_auraPlayWaitOneTime = true;
								}
								if(!_auraPlayWaitOneTime)
								{
									_auraActionForRaid = false;
									CreateAuraEffectSelf();
								}
							}
						}
					}
					else if(_auraInfo != null)
					{
						// Outside raids the roll here has no style bonus, unlike the single-target
						// branch.
						if(_auraPlayWaitOneTime)
						{
							_auraPlayWaitOneTime = false;
							CreateAuraEffectSelf();
						}
						else if(UnityEngine.Random.Range(0,100) < float.Parse(_auraInfo.effect_rate))
						{
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
							if(_auraInfo != null)
							{
								SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
								SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(true);
								SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText(_auraInfo.aura_name);
							}
							// Voice choice matches the single-target branch: the unit's own id, or
							// a fixed id for a living hero.
							var voiceText = _unitInfo.unit_id;
							if(_isHero && _heroParameter != null && _heroParameter._hp > 0)
							{
								if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
								{
									voiceText = "1100020";
								}
								else
								{
									voiceText = "1100030";
								}
							}
							CriSoundEffectManager.unitVoicePlayCue(voiceText, 11);
							
							// エフェクト再生前に全エフェクトを消す
							for(int i = 0; i < _auraEffectManaPlayerList.Count; i++)
							{
								// Before a freshly triggered aura plays, every aura movie still in
								// the list is destroyed through SetDestroyGameObject and the list
								// is emptied. Null entries are skipped.
								if(_auraEffectManaPlayerList[i] != null)
								{
									_auraEffectManaPlayerList[i].SetDestroyGameObject(_auraEffectManaPlayerList[i].gameObject);
								}
							}
							_auraEffectManaPlayerList.Clear();
							
							if(_auraInfo.aura_type_id == AURA_TYPE.ADD)
							{
								_auraPlayWaitOneTime = false;
							}
							else
							{
								_auraPlayWaitOneTime = true;
							}
							
							if(!_auraPlayWaitOneTime)
							{
								CreateAuraEffectSelf();
							}
						}
					}

					#region 攻撃処理前にちょい補正入れる

					// Same critical adjustment as the single-target branch, run over the
					// living-enemy list. criEffectDummy again protects that list from the scratch
					// use below.
					var tmpCriticalValue = _battleParameter._Critical;
					var tmpCriticalMax = _battleParameter._Critical;
					
					// ノーマル攻撃の値で決定するので注意(スキルにかかわる)
					var criEffectDummy = new List<GameObject>();
					foreach(var obj in _targetIndexes)
					{
						criEffectDummy.Add(obj);
					}
					for(int roop = 0; roop < Api.QuestDungeonApplication._localData.app_effect_list.Count; roop++)
					{
						// 発動者しかかかないので味方には関係ない
						if(Api.QuestDungeonApplication._localData.app_effect_list[roop].unit_id != 0.ToString())
						{
							_targetIndexes.Clear();
							
							for(int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
							{
								if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.unit_id == Api.QuestDungeonApplication._localData.app_effect_list[roop].unit_id)
								{
									// フレンドフラグが1なら絞り込み
									if(Api.QuestDungeonApplication._localData.app_effect_list[roop].friend_flag != 0.ToString())
									{
										if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._isFriend)
										{
											_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										}
									}
									else
									{
										_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
									}
								}
							}
							foreach(var obj in _targetIndexes)
							{
								// 発動範囲にいたら
								if(this.gameObject == obj)
								{
									switch(int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_type_id))
									{
									case 6002:
										if(Api.QuestDungeonApplication._localData.app_effect_list[roop].param_cl_id == 1.ToString())
										{
											Debug.Log("criticalrateup  add = " + Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
											tmpCriticalValue += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
										}
										if(Api.QuestDungeonApplication._localData.app_effect_list[roop].param_cl_id == 2.ToString())
										{
											Debug.Log("criticalrateup  multipulication = " + Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
											tmpCriticalValue += (int)((float)tmpCriticalMax * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param)) * 0.01f));
										}
										if(tmpCriticalValue > 100)
										{
											tmpCriticalValue = 100;
										}
										break;
									case 6003:
										// 低確率クリティカルは固定値
										break;
									}
								}
							}
						}
						else
						{
							_targetIndexes.Clear();
							ThinkSkillTargetCases(
								Api.QuestDungeonApplication._localData.app_effect_list[roop].range_type_id,
								Api.QuestDungeonApplication._localData.app_effect_list[roop].target_range_id,
								Api.QuestDungeonApplication._localData.app_effect_list[roop].target_type_id,
								Api.QuestDungeonApplication._localData.app_effect_list[roop].target_org_id,
								string.Empty);
							foreach(var obj in _targetIndexes)
							{
								// 発動範囲にいたら
								if(this.gameObject == obj)
								{
									switch(int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_type_id))
									{
									case 6002:
										// どういう処理かというと・・・発動者以外でクリティカル率増加を探して足している、発動は複数いても発動者のみ付与で今のところ固定なのでヨシ！
										if(Api.QuestDungeonApplication._localData.app_effect_list[roop].param_cl_id == 1.ToString())
										{
											Debug.Log("criticalrateup  add = " + Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
											tmpCriticalValue += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
										}
										if(Api.QuestDungeonApplication._localData.app_effect_list[roop].param_cl_id == 2.ToString())
										{
											Debug.Log("criticalrateup  multipulication = " + Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param);
											tmpCriticalValue += (int)((float)tmpCriticalMax * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[roop].effect_param)) * 0.01f));
										}
										if(tmpCriticalValue > 100)
										{
											tmpCriticalValue = 100;
										}
										break;
									case 6003:
										// 低確率クリティカルは固定値
										break;
									}
								}
							}
						}
					}
					// Restores the living-enemy list saved before the effect loop.
					_targetIndexes = criEffectDummy;

					#endregion




					// クリティカル出るかどうかチェック
					_isCritical = false;
					// One flag per target goes into _criticalFlagList in target order, so index i
					// matches _targetIndexes[i] in the hit movie loop below. _isCritical ends up
					// true if any target rolled a critical.
					_criticalFlagList.Clear();
					foreach(var obj in _targetIndexes)
					{
						var p = false;
						// Each target gets its own roll against the adjusted value divided by the
						// number of targets. Example: a value of 30 against 3 enemies succeeds on
						// rolls up to 10 for each of them.
						var tmpRandomNum = UnityEngine.Random.Range(0,BattleTypeConstFloats.BASE_CRITICAL_RATE);
						// 全体攻撃は殴っている数で確率を除算します
						if(tmpRandomNum <= tmpCriticalValue / _targetIndexes.Count)
						{
							_isCritical = true;
							p = true;
						}
						
						_criticalFlagList.Add(p);
					}
					// The limit break gain happens once per attack, however many targets rolled a
					// critical, and not at all in auto battle.
					if(_isCritical && SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle == false)
					{
						if(_isHero && _heroParameter._hp > 0 )
						{
							_heroParameter._LimitBreak += 1;
							SingletonMonoBehaviourFast<BattleHeaderManager>.Instance._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(_heroParameter._LimitBreak);
						}
						else
						{
							_battleParameter._LimitBreak += 1;
							_battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(_battleParameter._LimitBreak);
						}
					}

					
					if(_auraEffectSelf != null)
					{
						// Each target gets its own CreateAuraEffectTarget(i) call. In raids the
						// position lists are cleared inside the loop, so each call sees only the
						// offset for target i: (-0.1, 0, -6) for style_type_id 1, or a random
						// offset for other styles.
						for(int i = 0, iLen = _targetIndexes.Count; i < iLen; i++)
						{
							if(BattleView._fromRaid)
							{
								// ターゲットポジションとエフェクトのポジションを同時に加算して調整する一枚絵アニメ
								// そんなことしても奥行き被りは解消できないままです。
								_attackPositionForAuraList.Clear();
								_attackPositionList.Clear();
								var targetPosition2 = new Vector3(0,0,0);
								
								if(int.Parse(_unitInfo.style_type_id) == 1)
								{
									_attackPositionForAuraList.Add(new Vector3(-0.1f,0f, -6));
								}
								else
								{
									targetPosition2 = new Vector3(UnityEngine.Random.Range(-3,3) * 0.1f,UnityEngine.Random.Range(-4,4) * 0.1f, -6);
									_attackPositionForAuraList.Add(targetPosition2);
								}
							}
							
							CreateAuraEffectTarget(i);
						}
						// One 0.5 second wait covers all the aura target effects together.
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime = 0.5f;
					}
					else
					{
						for(int i = 0, iLen = _targetIndexes.Count; i < iLen; i++)
						{
							
							// ATTRIBUTE_NONE breaks on the first pass, so no target gets a movie.
							if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_NONE)
							{
								break;
							}
							var cmcpObject = (Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject);
							cmcpObject.GetComponent<CriManaPlayManager>().Init();
							cmcpObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
							cmcpObject.GetComponent<MeshRenderer>().enabled = false;
							// Each target's movie uses that target's own critical flag, so
							// critical and normal hit movies can mix within one attack.
							if(_criticalFlagList[i])
							{
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[9]);
								}
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[11]);
								}
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[13]);
								}
							}
							else
							{
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[10]);
								}
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[12]);
								}
								if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
								{
									cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[14]);
								}
							}
							cmcpObject.GetComponent<CriManaPlayManager>().Prepare();
							
							cmcpObject.GetComponent<BoxCollider>().enabled = false;

							// Each movie is parented to its own target at local (0, 0, -6), with
							// scale reset after the reparent.
							cmcpObject.transform.parent = _targetIndexes[i].gameObject.transform;
							cmcpObject.transform.localScale = new Vector3(1,1,1);
							cmcpObject.transform.localPosition = new Vector3(0,0,-6);
							
							
							
							_hitEffectManaPlayerList.Add(cmcpObject.GetComponent<CriManaPlayManager>());
						}
					}
					
					
					
					
					
					

					// Same voice choice as the single-target branch.
					var tmpVoiceText = string.Empty;
					if(_isHero && _heroParameter._hp > 0)
					{
						if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
						{
							tmpVoiceText = 1100020.ToString();
						}
						else if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 2.ToString())
						{
							tmpVoiceText = 1100030.ToString();
						}
						else
						{
							Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
						}
						if(_heroParameter._hp <= 0)
						{
							tmpVoiceText = string.Empty;
						}
						
						
					}
					
					SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "ATTACK";
					SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Init(_unitInfo, QuestDungeonViewManager.QuestDungeonLocalData.contents_list,tmpVoiceText);
					// The all-target branch opens the window unconditionally, even in raids.
					SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.OpenReverse();
					
					
				}
				
				
				// A lone target is copied into _targetIndexesDummyForHisoryCommand as a separate
				// list, so later changes to _targetIndexes do not reach it. Zero or several
				// targets leave the stored history as it was.
				if(_targetIndexes.Count == 1)
				{
					_targetIndexesDummyForHisoryCommand.Clear();
					for(int i = 0; i < _targetIndexes.Count; i++)
					{
						_targetIndexesDummyForHisoryCommand.Add(_targetIndexes[i]);
					}
				}
				break;
				
				// スキル発動
			case BATTLE_SET_COMMAND.SKILL:
			{
				// Skills do not roll critical hits, so the flag is cleared up front for every path
				// that follows.
				_isCritical = false;
				// With _FinishCharaInfo set, the skill is abandoned before any SP is spent. The
				// command becomes NONE, the turn pointer moves on and wraps as in the attack
				// branch, and the targets are cleared.
				if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo != null)
				{
					_settedCommand = BATTLE_SET_COMMAND.NONE;
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
					if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
					{
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
					}
					_targetIndexes.Clear();
					return false;
				}
				// Auto battle only: in two cases the skill is swapped for a plain attack.
				// Returning false with the command set to ATTACK leaves the turn pointer where it
				// is.
				if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
				{
					// ＨＰ全回復ならば味方全体のＨＰがＭＡＸならばキャンセル
					if(int.Parse(_unitInfo.active_skill_effect_type_id) == 1003)
					{
						// The full-heal check ignores fallen allies: only a player with HP above 0
						// and below its parsed unit_hp keeps the skill. Example: HP 0, 120 of 120
						// and 80 of 80 counts as full and switches to attack.
						var tmpDecideFull = true;
						foreach(var obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
						{
							if(obj._battleParameter._hp > 0 && obj._battleParameter._hp < int.Parse(obj._unitInfo.unit_hp))
							{
								tmpDecideFull = false;
								break;
							}
						}
						if(tmpDecideFull)
						{
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							
							_targetIndexes.Clear();
							_targetIndexesDummy.Clear();
							return false;
						}
					}
					
					// シングルスキルで対象が一体しかいなかったら攻撃を促す
					if(int.Parse(_unitInfo.active_skill_effect_type_id) == 1005 && int.Parse(_unitInfo.active_skill_target_range_id) == BATTLE_ATTACK_TARGET_RANGE.ONE)
					{
						// For effect type 1005 with range ONE, a single living entry in
						// _targetIndexesDummy also switches to attack.
						if(_targetIndexesDummy.Count == 1 && _targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._battleParameter._hp > 0)
						{
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							
							_targetIndexes.Clear();
							_targetIndexesDummy.Clear();
							return false;
						}
					}
				}


				// SP is charged on the call that starts the cut-in: once _isSkillCutInMoviePlayed
				// is set, the next call skips this block. _limitBreakBonus skips the charge
				// altogether.
				if(!_limitBreakBonus && !_isSkillCutInMoviePlayed)
				{
					if(_isHero && _heroParameter._hp > 0)
					{
						// A living hero pays from _heroParameter._sp. For effect type 1005 the
						// price is active_skill_state_param instead of active_skill_sp. Holding
						// exactly the price is enough, since the test is >=.
						var tmpSp = 0;
						if(int.Parse(_unitInfo.active_skill_effect_type_id) == 1005)
						{
							tmpSp = int.Parse(_unitInfo.active_skill_state_param);
						}
						else
						{
							tmpSp = int.Parse(_unitInfo.active_skill_sp);
						}
						
						if(_heroParameter._sp >= tmpSp)
						{
							// ChangeSp receives the negated cost. Example: 40 SP and a cost of 30
							// lead to ChangeSp(-30).
							ChangeSp(-tmpSp);
						}
						else
						{
							// In auto battle a shortage falls back to a silent plain attack, with
							// no text, no voice and no _skillFailedShortageSP.
							if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
							{
								_settedCommand = BATTLE_SET_COMMAND.ATTACK;

								_targetIndexes.Clear();
								return false;
							}
							
							// The SHORTAGE!SP text uses the same viewport mapping as the hit
							// effects, moved 20 units right. Example: viewport (0.5, 0.3) becomes
							// (20, 150).
							var tmpShortage = _battleCharacterManager. GetCamera().WorldToViewportPoint(this.gameObject.transform.localPosition);
							tmpShortage.x = tmpShortage.x - 0.5f;
							tmpShortage.x = 280f * tmpShortage.x;
							tmpShortage.y = tmpShortage.y * 500f;
							tmpShortage.x = tmpShortage.x + 20f;
							var tmpShortageObject = new GameObject("shortagesp");
							// The text object is parented to the battle view object from
							// BattleButtonManager, so its position is in that object's local
							// space.
							tmpShortageObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
							tmpShortageObject.transform.localScale = new Vector3(1,1,1);
							tmpShortageObject.transform.localPosition = tmpShortage;
							
							if(BattleView._fromRaid)
							{
								// Raids place the text at the fixed point (50, -50, 0) instead.
								tmpShortageObject.transform.localPosition = new Vector3(50,-50,0);
							}
							
							// On a shortage a non-hero uses its own unit_id as the voice, and a
							// living hero uses one of its two fixed ids.
							var voiceText = string.Empty;
							if(_isHero && _heroParameter._hp > 0)
							{
								if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
								{
									voiceText = "1100020";
								}
								else
								{
									voiceText = "1100030";
								}
								
							}
							else
							{
								voiceText = _unitInfo.unit_id;
							}
							
							CriSoundEffectManager.unitVoicePlayCue(voiceText, 5);
							
							
							// On a manual shortage _skillFailedShortageSP is raised and the
							// command becomes ATTACK. On this hero path the targets are cleared
							// only for effect types 1003 and 1005; any other skill keeps its
							// targets for the attack.
							_skillFailedShortageSP = true;
							tmpShortageObject.AddComponent<BattleDamageTextAnimation>();
							tmpShortageObject.GetComponent<BattleDamageTextAnimation>().Init("SHORTAGE!SP",8);
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							if(int.Parse(_unitInfo.active_skill_effect_type_id) == 1003)
							{
								_targetIndexes.Clear();
							}
							if(int.Parse(_unitInfo.active_skill_effect_type_id) == 1005  )
							{
								_targetIndexes.Clear();
							}
							
							return false;
						}
					}
					else
					{
						// Non-hero units always pay active_skill_sp from their own
						// _battleParameter, whatever the effect type.
						if(_battleParameter._sp >= int.Parse(_unitInfo.active_skill_sp))
						{
							ChangeSp(-int.Parse(_unitInfo.active_skill_sp));
						}
						else
						{
							if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
							{
								_settedCommand = BATTLE_SET_COMMAND.ATTACK;

								_targetIndexes.Clear();
								return false;
							}
							
							var tmpShortage = _battleCharacterManager. GetCamera().WorldToViewportPoint(this.gameObject.transform.localPosition);
							tmpShortage.x = tmpShortage.x - 0.5f;
							tmpShortage.x = 280f * tmpShortage.x;
							tmpShortage.y = tmpShortage.y * 500f;
							tmpShortage.x = tmpShortage.x + 20f;
							var tmpShortageObject = new GameObject("shortagesp");
							tmpShortageObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
							tmpShortageObject.transform.localScale = new Vector3(1,1,1);
							tmpShortageObject.transform.localPosition = tmpShortage;
							
							if(BattleView._fromRaid)
							{
								tmpShortageObject.transform.localPosition = new Vector3(50,-50,0);
							}
							
							var voiceText = string.Empty;
							if(_isHero && _heroParameter._hp > 0)
							{
								if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
								{
									voiceText = "1100020";
								}
								else
								{
									voiceText = "1100030";
								}
							}
							else
							{
								voiceText = _unitInfo.unit_id;
							}
							
							CriSoundEffectManager.unitVoicePlayCue(voiceText, 5);

							_skillFailedShortageSP = true;
							tmpShortageObject.AddComponent<BattleDamageTextAnimation>();
							tmpShortageObject.GetComponent<BattleDamageTextAnimation>().Init("SHORTAGE!SP",8);
							// On the non-hero path only effect type 1003 clears the targets.
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							if(int.Parse(_unitInfo.active_skill_effect_type_id) == 1003)
							{
								_targetIndexes.Clear();
							}
							
							return false;
						}
					}
				}
				
				
				// Outside raids a skill takes two calls. The first, with _isSkillCutInMoviePlayed
				// false, hides the limit break manager, grays the background and spawns the cut-in
				// movie. It then sets the flag, moves the sequence to BATTLE_CUTIN_MOVING and
				// returns false. A call with the flag already set clears it and carries on. Raids
				// never play the cut-in.
				if(!BattleView._fromRaid)
				{
					// スキルカットインムービー再生
					if(!_isSkillCutInMoviePlayed)
					{
						SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleLimitBreakManager().gameObject.SetActive(false);
						
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
						
						var tmpManaPlayerObject = (Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject);
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().Init();
						tmpManaPlayerObject.GetComponent<MeshRenderer>().enabled = false;
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().SetSpeed(1.0f);
						// The cut-in file comes from the unit's image_id with the fixed argument
						// 373 and the CutIn motion name, looked up in the application's contents
						// list.
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath(_unitInfo.image_id.ToString(),373.ToString(),Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.CutIn.ToString()));
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().Prepare();
						tmpManaPlayerObject.GetComponent<BoxCollider>().enabled = false;
						tmpManaPlayerObject.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().transform;
						// The movie is parented to the camera at local z 2 and its y scale is
						// multiplied by WINDOW_SIZE_HEIGHT_RATE.
						tmpManaPlayerObject.transform.localScale = new Vector3(1.17f,1.17f * BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1);
						tmpManaPlayerObject.transform.localPosition = new Vector3(0,0,2);
						_playManaPlayerList.Add(tmpManaPlayerObject.GetComponent<CriManaPlayManager>());
						
						
						_isSkillCutInMoviePlayed = true;
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_CUTIN_MOVING;
						return false;
					}
					
					// Clearing the flag here means the next use of a skill plays the cut-in again.
					_isSkillCutInMoviePlayed = false;
					
				}


				
				// For single-target skills, ThinkSkillTargetCasesForCommandDummy fills
				// _targetIndexesDummy first. The assignment copies the reference, not the list:
				// both fields name one List object until either is reassigned.
				if(_unitInfo.active_skill_target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					ThinkSkillTargetCasesForCommandDummy(
						_unitInfo.active_skill_target_range_type_id,
						_unitInfo.active_skill_target_range_id,
						_unitInfo.active_skill_target_type_id,
						_unitInfo.active_skill_target_org_id,
						_unitInfo.active_skill_effect_type_id);
					// ターゲットをダミーに入れた方のタゲにする、これ以外の方法が分からんが面倒すぎる・・・
					_targetIndexes = _targetIndexesDummy;
				}
				
				// Runs for every range and resolves the skill's targets from the target range,
				// type and origin ids plus the effect type id.
				ThinkSkillTargetCases(
					_unitInfo.active_skill_target_range_type_id,
					_unitInfo.active_skill_target_range_id,
					_unitInfo.active_skill_target_type_id,
					_unitInfo.active_skill_target_org_id,
					_unitInfo.active_skill_effect_type_id);
				
				
				// A single dummy target becomes the history target; other counts leave the
				// previous history in place.
				if(_targetIndexesDummy.Count == 1)
				{
					_targetIndexesDummyForHisoryCommand.Clear();
					for(int i = 0; i < _targetIndexesDummy.Count; i++)
					{
						_targetIndexesDummyForHisoryCommand.Add(_targetIndexesDummy[i]);
					}
				}
				
				
				
				// For range ONE, when both lists hold exactly one object: if the objects differ,
				// the effect list is emptied and the dummy keeps its target. If they match, the
				// dummy is emptied instead.
				if(_unitInfo.active_skill_target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					// ダミーの方のタゲを詰める、これはエフェクトを発動する為
					if(_targetIndexesDummy.Count == 1 && _targetIndexes.Count == 1)
					{
						// もしエフェクトのタゲとダミーのタゲが一緒じゃなかったらエフェクトタゲを削除、一緒だったらダミーの方を消す
						// 今は単体ダメージスキルも単体補助スキルも問題無く処理出来るようになった筈です
						if(_targetIndexes[0] != _targetIndexesDummy[0])
						{
							_targetIndexes.Clear();
						}
						else
						{
							_targetIndexesDummy.Clear();
						}
						
					}
				}
				else
				{
					// For other ranges the dummy list is rebuilt with only the objects that are
					// not in _targetIndexes and have HP above 0. Example: dummy [A, B, C], targets
					// [B] and C at 0 HP give [A]. Both tests sit inside the inner loop, so with an
					// empty _targetIndexes every dummy entry is kept.
					var tmpTargetAddList = new List<GameObject>();
					for(int i = 0; i < _targetIndexesDummy.Count; i++)
					{
						var tmpJudgeDoAction = true;
						for(int i2 = 0; i2 < _targetIndexes.Count; i2++)
						{
							if(_targetIndexesDummy[i] == _targetIndexes[i2])
							{
								tmpJudgeDoAction = false;
							}
							// 死亡者リスト洗浄
							if(_targetIndexesDummy[i].GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
							{
								tmpJudgeDoAction = false;
							}
						}
						if(tmpJudgeDoAction)
						{
							tmpTargetAddList.Add(_targetIndexesDummy[i]);
						}
					}
					_targetIndexesDummy = tmpTargetAddList;
				}
				
				
				Debug.Log("発動スキルID : " + _unitInfo.active_skill_effect_id);
				// One skill effect movie is spawned per call from active_skill_effect_id with the
				// fixed argument 323. It is scaled 3 by 3 and parented to BattleCharacterManager,
				// and the branches below set its position.
				GameObject cmcpObject = (Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject);
				cmcpObject.GetComponent<CriManaPlayManager>().Init();
				cmcpObject.GetComponent<MeshRenderer>().enabled = false;
				cmcpObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
				cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath(_unitInfo.active_skill_effect_id,323.ToString(),QuestDungeonViewManager.QuestDungeonLocalData.contents_list, string.Empty));
				cmcpObject.GetComponent<CriManaPlayManager>().Prepare();
				cmcpObject.GetComponent<BoxCollider>().enabled = false;
				cmcpObject.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.gameObject.transform;
				cmcpObject.transform.localScale = new Vector3(3,3,1);
				
				// Placement uses the first object of _targetIndexes, else of _targetIndexesDummy,
				// else the caster. The third character of active_skill_effect_id picks the spot,
				// at z -5.5. "3" puts the movie on the target, "2" puts it 0.55 left of the
				// caster, and anything else 0.20 left. The id must be at least three characters
				// long, or Substring throws.
				if(_targetIndexes.Count > 0)
				{
					
					var rangeChk = _unitInfo.active_skill_effect_id.Substring(2,1);
					if(rangeChk == "3")
					{
						var effectPosition = _targetIndexes[0].transform.localPosition;
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					else
					{
						var effectPosition = this.gameObject.transform.localPosition;
						if(rangeChk == "2")
						{
							effectPosition.x = effectPosition.x - 0.55f;
						}
						else
						{
							effectPosition.x = effectPosition.x - 0.20f;
						}
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					
					// Raids override the spot chosen above and always put the movie on the target.
					if(BattleView._fromRaid)
					{
						var effectPosition = _targetIndexes[0].transform.localPosition;
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}


					// 回復系統ならターゲット位置で発生
					rangeChk = _unitInfo.active_skill_effect_id.Substring(1,1);
					// A second character of "4", or effect type 1005, overrides both earlier
					// placements and moves the movie onto the target, 0.1 to the right.
					if(rangeChk == "4" || int.Parse(_unitInfo.active_skill_effect_type_id) == 1005)
					{
						Debug.Log ("heal");
						var effectPosition = _targetIndexes[0].transform.localPosition;
						effectPosition.z = -5.5f;
						effectPosition.x = effectPosition.x + 0.1f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					
				}
				else if(_targetIndexesDummy.Count > 0)
				{
					// Same placement rules as above, using the first dummy target when the effect
					// list is empty.
					var rangeChk = _unitInfo.active_skill_effect_id.Substring(2,1);
					if(rangeChk == "3")
					{
						var effectPosition = _targetIndexesDummy[0].transform.localPosition;
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					else
					{
						var effectPosition = this.gameObject.transform.localPosition;
						if(rangeChk == "2")
						{
							effectPosition.x = effectPosition.x - 0.55f;
						}
						else
						{
							effectPosition.x = effectPosition.x - 0.20f;
						}
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					
					if(BattleView._fromRaid)
					{
						var effectPosition = _targetIndexesDummy[0].transform.localPosition;
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					
					// 回復系統ならターゲット位置で発生
					rangeChk = _unitInfo.active_skill_effect_id.Substring(1,1);
					if(rangeChk == "4"  || int.Parse(_unitInfo.active_skill_effect_type_id) == 1005)
					{
						Debug.Log ("heal");
						var effectPosition = _targetIndexesDummy[0].transform.localPosition;
						effectPosition.z = -5.5f;
						effectPosition.x = effectPosition.x + 0.1f;
						cmcpObject.transform.localPosition = effectPosition;
					}
				}
				else
				{
					// With no target in either list, the movie stays beside the caster. A "???"
					// text is shown 35 units right of and 35 units above the caster's mapped
					// screen point.
					var rangeChk = _unitInfo.active_skill_effect_id.Substring(2,1);
					var effectPosition = this.gameObject.transform.localPosition;
					if(rangeChk == "2")
					{
						effectPosition.x = effectPosition.x - 0.55f;
					}
					else
					{
						effectPosition.x = effectPosition.x - 0.20f;
					}
					effectPosition.z = -5.5f;
					cmcpObject.transform.localPosition = effectPosition;
					
					var tmpDamage = _battleCharacterManager. GetCamera().WorldToViewportPoint(this.gameObject.transform.localPosition);
					tmpDamage.x = tmpDamage.x - 0.5f;
					tmpDamage.x = 280f * tmpDamage.x;
					tmpDamage.y = tmpDamage.y * 500f;
					tmpDamage.x = tmpDamage.x + 35f;
					tmpDamage.y = tmpDamage.y + 35f;
					var tmpAttackText = new GameObject("damagetext");
					tmpAttackText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
					tmpAttackText.transform.localScale = new Vector3(1,1,1);
					tmpAttackText.transform.localPosition = tmpDamage;
					tmpAttackText.AddComponent<BattleDamageTextAnimation>();
					tmpAttackText.GetComponent<BattleDamageTextAnimation>().Init("???",12);
					
					
				}
				// Registered in _playManaPlayerList, the same list that receives the cut-in movie.
				_playManaPlayerList.Add(cmcpObject.GetComponent<CriManaPlayManager>());
				
				// ボタンの文字ＷＩＮＤＯＷが出てくる
				var tmpVoiceText = string.Empty;
				// Same voice choice as the attack branches.
				if(_isHero && _heroParameter._hp > 0)
				{
					if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
					{
						tmpVoiceText = 1100020.ToString();
					}
					else if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 2.ToString())
					{
						tmpVoiceText = 1100030.ToString();
					}
					else
					{
						Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
					}
					if(_heroParameter._hp <= 0)
					{
						tmpVoiceText = string.Empty;
					}
					
					
				}
				
				
				
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "SKILL";
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Init(_unitInfo, QuestDungeonViewManager.QuestDungeonLocalData.contents_list,tmpVoiceText);
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.OpenReverse();
				
				
				// For ALLIANCE skills every object still in _targetIndexes is appended to
				// _healCharaList; this method does not clear that list.
				if(_unitInfo.active_skill_target_type_id ==	BATTLE_TARGET_TYPE.ALLIANCE)
				{
					foreach(var obj in _targetIndexes)
					{
						_healCharaList.Add(obj.GetComponent<BattleCharacterBase>());
					}
				}
				
				_comboAttack = 1;
				// SetSkillDamageList runs last, after the targets, the SP charge and the effects
				// are settled.
				SetSkillDamageList();
				break;
			}
				
				// サブスキル発動
				
			case BATTLE_SET_COMMAND.SUB_SKILL:
			{
				// SUB_SKILL follows the SKILL flow with the active_sub_skill_* fields. It differs
				// in these ways: _limitBreakBonus does not skip the SP charge, and a hero's
				// shortage clears targets only for type 1003. Also, the on-target heal placement
				// in the first branch has no x shift.
				_isCritical = false;
				if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo != null)
				{
					_settedCommand = BATTLE_SET_COMMAND.NONE;
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
					if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
					{
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
					}
					_targetIndexes.Clear();
					return false;
				}
				// Same auto battle swaps as the main skill, tested against the sub skill's effect
				// type and range.
				if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
				{
					// ＨＰ全回復ならば味方全体のＨＰがＭＡＸならばキャンセル
					if(int.Parse(_unitInfo.active_sub_skill_effect_type_id) == 1003)
					{
						var tmpDecideFull = true;
						foreach(var obj in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
						{
							if(obj._battleParameter._hp > 0 && obj._battleParameter._hp < int.Parse(obj._unitInfo.unit_hp))
							{
								tmpDecideFull = false;
								break;
							}
						}
						if(tmpDecideFull)
						{
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							_targetIndexes.Clear();
							_targetIndexesDummy.Clear();
							return false;
						}
					}
					
					// シングルスキルで対象が一体しかいなかったときも攻撃を促す
					if(int.Parse(_unitInfo.active_sub_skill_effect_type_id) == 1005 && int.Parse(_unitInfo.active_sub_skill_target_range_id) == BATTLE_ATTACK_TARGET_RANGE.ONE)
					{
						if(_targetIndexesDummy.Count == 1 && _targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._battleParameter._hp > 0)
						{
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							
							_targetIndexes.Clear();
							_targetIndexesDummy.Clear();
							return false;
						}
					}
				}


				// Only _isSkillCutInMoviePlayed gates the SP charge here.
				if(!_isSkillCutInMoviePlayed)
				{
					if(_isHero && _heroParameter._hp > 0)
					{
						// A hero's price for sub skill type 1005 is active_sub_skill_state_param;
						// otherwise it is active_sub_skill_sp.
						var tmpSpR = 0;
						if(int.Parse(_unitInfo.active_sub_skill_effect_type_id) == 1005)
						{
							tmpSpR = int.Parse(_unitInfo.active_sub_skill_state_param);
						}
						else
						{
							tmpSpR = int.Parse(_unitInfo.active_sub_skill_sp);
						}
						
						if(_heroParameter._sp >= tmpSpR)
						{
							ChangeSp(-tmpSpR);
						}
						else
						{
							// In auto battle a shortage again turns silently into a plain attack.
							if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
							{
								_settedCommand = BATTLE_SET_COMMAND.ATTACK;

								_targetIndexes.Clear();
								return false;
							}
							
							// Shortage text placement and the raid override match the main skill.
							var tmpShortage = _battleCharacterManager. GetCamera().WorldToViewportPoint(this.gameObject.transform.localPosition);
							tmpShortage.x = tmpShortage.x - 0.5f;
							tmpShortage.x = 280f * tmpShortage.x;
							tmpShortage.y = tmpShortage.y * 500f;
							tmpShortage.x = tmpShortage.x + 20f;
							var tmpShortageObject = new GameObject("shortagesp");
							tmpShortageObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
							tmpShortageObject.transform.localScale = new Vector3(1,1,1);
							tmpShortageObject.transform.localPosition = tmpShortage;
							
							if(BattleView._fromRaid)
							{
								tmpShortageObject.transform.localPosition = new Vector3(50,-50,0);
							}
							
							var voiceText = string.Empty;
							if(_isHero && _heroParameter._hp > 0)
							{
								if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
								{
									voiceText = "1100020";
								}
								else
								{
									voiceText = "1100030";
								}
							}
							else
							{
								voiceText = _unitInfo.unit_id;
							}
							
							CriSoundEffectManager.unitVoicePlayCue(voiceText, 5);

							_skillFailedShortageSP = true;
							tmpShortageObject.AddComponent<BattleDamageTextAnimation>();
							tmpShortageObject.GetComponent<BattleDamageTextAnimation>().Init("SHORTAGE!SP",8);
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							if(int.Parse(_unitInfo.active_sub_skill_effect_type_id) == 1003)
							{
								_targetIndexes.Clear();
							}
							
							return false;
						}
					}
					else
					{
						// Non-hero units pay active_sub_skill_sp from their own _battleParameter.
						if(_battleParameter._sp >= int.Parse(_unitInfo.active_sub_skill_sp))
						{
							ChangeSp(-int.Parse(_unitInfo.active_sub_skill_sp));
						}
						else
						{
							if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
							{
								_settedCommand = BATTLE_SET_COMMAND.ATTACK;

								_targetIndexes.Clear();
								return false;
							}
							
							var tmpShortage = _battleCharacterManager. GetCamera().WorldToViewportPoint(this.gameObject.transform.localPosition);
							tmpShortage.x = tmpShortage.x - 0.5f;
							tmpShortage.x = 280f * tmpShortage.x;
							tmpShortage.y = tmpShortage.y * 500f;
							tmpShortage.x = tmpShortage.x + 20f;
							var tmpShortageObject = new GameObject("shortagesp");
							tmpShortageObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
							tmpShortageObject.transform.localScale = new Vector3(1,1,1);
							tmpShortageObject.transform.localPosition = tmpShortage;
							
							if(BattleView._fromRaid)
							{
								tmpShortageObject.transform.localPosition = new Vector3(50,-50,0);
							}
							
							var voiceText = string.Empty;
							if(_isHero && _heroParameter._hp > 0)
							{
								if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
								{
									voiceText = "1100020";
								}
								else
								{
									voiceText = "1100030";
								}
							}
							else
							{
								voiceText = _unitInfo.unit_id;
							}
							
							CriSoundEffectManager.unitVoicePlayCue(voiceText, 5);

							_skillFailedShortageSP = true;
							
							_skillFailedShortageSP = true;
							tmpShortageObject.AddComponent<BattleDamageTextAnimation>();
							tmpShortageObject.GetComponent<BattleDamageTextAnimation>().Init("SHORTAGE!SP",8);
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							// こっちは絶対コピースキル!!
							if(int.Parse(_unitInfo.active_sub_skill_effect_type_id) == 1003)
							{
								_targetIndexes.Clear();
							}
							
							return false;
						}
					}
				}
				
				
				// Same two-call cut-in as the main skill. The movie uses the unit's image_id, so
				// main and sub skills show the same cut-in.
				if(!BattleView._fromRaid)
				{
					// スキルカットインムービー再生
					if(!_isSkillCutInMoviePlayed)
					{
						SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleLimitBreakManager().gameObject.SetActive(false);
						
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
						
						var tmpManaPlayerObject = (Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject);
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().Init();
						tmpManaPlayerObject.GetComponent<MeshRenderer>().enabled = false;
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().SetSpeed(1.0f);
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath(_unitInfo.image_id.ToString(),373.ToString(),Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.CutIn.ToString()));
						tmpManaPlayerObject.GetComponent<CriManaPlayManager>().Prepare();
						tmpManaPlayerObject.GetComponent<BoxCollider>().enabled = false;
						tmpManaPlayerObject.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().transform;
						tmpManaPlayerObject.transform.localScale = new Vector3(1.17f,1.17f * BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1);
						tmpManaPlayerObject.transform.localPosition = new Vector3(0,0,2);
						_playManaPlayerList.Add(tmpManaPlayerObject.GetComponent<CriManaPlayManager>());
						
						
						_isSkillCutInMoviePlayed = true;
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_CUTIN_MOVING;
						return false;
					}
					
					_isSkillCutInMoviePlayed = false;
				}


				
				// As in the main skill, the assignment makes both fields name one list until
				// either is reassigned.
				if(_unitInfo.active_sub_skill_target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					ThinkSkillTargetCasesForCommandDummy(
						_unitInfo.active_sub_skill_target_range_type_id,
						_unitInfo.active_sub_skill_target_range_id,
						_unitInfo.active_sub_skill_target_type_id,
						_unitInfo.active_sub_skill_target_org_id,
						_unitInfo.active_sub_skill_effect_type_id);
					// ターゲットをダミーに入れた方のタゲにする、これ以外の方法が分からんが面倒すぎる・・・
					_targetIndexes = _targetIndexesDummy;
				}
				
				ThinkSkillTargetCases(
					_unitInfo.active_sub_skill_target_range_type_id,
					_unitInfo.active_sub_skill_target_range_id,
					_unitInfo.active_sub_skill_target_type_id,
					_unitInfo.active_sub_skill_target_org_id,
					_unitInfo.active_sub_skill_effect_type_id);
				
				// A single dummy target is stored as the history target.
				if(_targetIndexesDummy.Count == 1)
				{
					_targetIndexesDummyForHisoryCommand.Clear();
					for(int i = 0; i < _targetIndexesDummy.Count; i++)
					{
						_targetIndexesDummyForHisoryCommand.Add(_targetIndexesDummy[i]);
					}
				}
				
				// Same one-target reconciliation as the main skill: only one of the two lists
				// keeps a shared target.
				if(_unitInfo.active_sub_skill_target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					// ダミーの方のタゲを詰める、これはエフェクトを発動する為
					if(_targetIndexesDummy.Count == 1 && _targetIndexes.Count == 1)
					{
						// もしエフェクトのタゲとダミーのタゲが一緒じゃなかったらエフェクトタゲを削除、一緒だったらダミーの方を消す
						// 今は単体ダメージスキルも単体補助スキルも問題無く処理出来るようになった筈です
						if(_targetIndexes[0] != _targetIndexesDummy[0])
						{
							_targetIndexes.Clear();
						}
						else
						{
							_targetIndexesDummy.Clear();
						}
						
					}
				}
				else
				{
					// Same rebuild of the dummy list, keeping only living objects that are not
					// already in _targetIndexes.
					var tmpTargetAddList = new List<GameObject>();
					for(int i = 0; i < _targetIndexesDummy.Count; i++)
					{
						var tmpJudgeDoAction = true;
						for(int i2 = 0; i2 < _targetIndexes.Count; i2++)
						{
							if(_targetIndexesDummy[i] == _targetIndexes[i2])
							{
								tmpJudgeDoAction = false;
							}
							if(_targetIndexesDummy[i].GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
							{
								tmpJudgeDoAction = false;
							}
						}
						
						if(tmpJudgeDoAction)
						{
							Debug.Log("dummydamage");
							tmpTargetAddList.Add(_targetIndexesDummy[i]);
						}
					}
					_targetIndexesDummy = tmpTargetAddList;
				}
				Debug.Log("発動スキルID : " + _unitInfo.active_sub_skill_effect_id);
				GameObject cmcpObject = (Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject);
				cmcpObject.GetComponent<CriManaPlayManager>().Init();
				
				cmcpObject.GetComponent<MeshRenderer>().enabled = false;
				cmcpObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
				// The sub skill movie path is looked up in
				// Api.QuestDungeonApplication._localData.contents_list, while the main skill used
				// QuestDungeonViewManager's contents_list.
				cmcpObject.GetComponent<CriManaPlayManager>().SetFileModeNew(Helper.ContentsHandler.CriLocalFilePath(_unitInfo.active_sub_skill_effect_id,323.ToString(),Api.QuestDungeonApplication._localData.contents_list, string.Empty));
				cmcpObject.GetComponent<CriManaPlayManager>().Prepare();
				cmcpObject.GetComponent<BoxCollider>().enabled = false;
				cmcpObject.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.gameObject.transform;
				cmcpObject.transform.localScale = new Vector3(3,3,1);
				
				
				// Same three-way placement as the main skill, driven by the characters of
				// active_sub_skill_effect_id.
				if(_targetIndexes.Count > 0)
				{
					
					var rangeChk = _unitInfo.active_sub_skill_effect_id.Substring(2,1);
					if(rangeChk == "3")
					{
						var effectPosition = _targetIndexes[0].transform.localPosition;
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					else
					{
						var effectPosition = this.gameObject.transform.localPosition;
						if(rangeChk == "2")
						{
							effectPosition.x = effectPosition.x - 0.55f;
						}
						else
						{
							effectPosition.x = effectPosition.x - 0.20f;
						}
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					
					if(BattleView._fromRaid)
					{
						var effectPosition = _targetIndexes[0].transform.localPosition;
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}

					
					
					// 回復系統ならターゲット位置で発生
					rangeChk = _unitInfo.active_sub_skill_effect_id.Substring(1,1);
					// In this branch the heal placement puts the movie exactly on the first
					// target, with no x shift.
					if(rangeChk == "4" || int.Parse(_unitInfo.active_sub_skill_effect_type_id) == 1005)
					{
						Debug.Log ("heal");
						var effectPosition = _targetIndexes[0].transform.localPosition;
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					
				}
				else if(_targetIndexesDummy.Count > 0)
				{
					
					var rangeChk = _unitInfo.active_sub_skill_effect_id.Substring(2,1);
					if(rangeChk == "3")
					{
						var effectPosition = _targetIndexesDummy[0].transform.localPosition;
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					else
					{
						var effectPosition = this.gameObject.transform.localPosition;
						if(rangeChk == "2")
						{
							effectPosition.x = effectPosition.x - 0.55f;
						}
						else
						{
							effectPosition.x = effectPosition.x - 0.20f;
						}
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					
					if(BattleView._fromRaid)
					{
						var effectPosition = _targetIndexesDummy[0].transform.localPosition;
						effectPosition.z = -5.5f;
						cmcpObject.transform.localPosition = effectPosition;
					}
					// 回復系統ならターゲット位置で発生
					rangeChk = _unitInfo.active_sub_skill_effect_id.Substring(1,1);
					// With only dummy targets, the heal placement adds 0.1 on x as in the main
					// skill.
					if(rangeChk == "4" || int.Parse(_unitInfo.active_sub_skill_effect_type_id) == 1005)
					{
						Debug.Log ("heal");
						var effectPosition = _targetIndexesDummy[0].transform.localPosition;
						effectPosition.z = -5.5f;
						effectPosition.x = effectPosition.x + 0.1f;
						cmcpObject.transform.localPosition = effectPosition;
					}
				}
				else
				{
					// No targets in either list: the movie sits beside the caster and the "???"
					// text appears at the same offset as in the main skill.
					var rangeChk = _unitInfo.active_sub_skill_effect_id.Substring(2,1);
					var effectPosition = this.gameObject.transform.localPosition;
					if(rangeChk == "2")
					{
						effectPosition.x = effectPosition.x - 0.55f;
					}
					else
					{
						effectPosition.x = effectPosition.x - 0.20f;
					}
					effectPosition.z = -5.5f;
					cmcpObject.transform.localPosition = effectPosition;
					
					var tmpDamage = _battleCharacterManager.GetCamera().WorldToViewportPoint(this.gameObject.transform.localPosition);
					tmpDamage.x = tmpDamage.x - 0.5f;
					tmpDamage.x = 280f * tmpDamage.x;
					tmpDamage.y = tmpDamage.y * 500f;
					tmpDamage.x = tmpDamage.x + 35f;
					tmpDamage.y = tmpDamage.y + 35f;
					var tmpAttackText = new GameObject("damagetext");
					tmpAttackText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
					tmpAttackText.transform.localScale = new Vector3(1,1,1);
					tmpAttackText.transform.localPosition = tmpDamage;
					tmpAttackText.AddComponent<BattleDamageTextAnimation>();
					tmpAttackText.GetComponent<BattleDamageTextAnimation>().Init("???",12);
					
				}
				_playManaPlayerList.Add(cmcpObject.GetComponent<CriManaPlayManager>());
				
				
				
				// The sub skill voice follows the same hero rule as the other branches.
				var tmpVoiceText = string.Empty;
				if(_isHero && _heroParameter._hp > 0)
				{
					if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
					{
						tmpVoiceText = 1100020.ToString();
					}
					else if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 2.ToString())
					{
						tmpVoiceText = 1100030.ToString();
					}
					else
					{
						Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
					}
					
				}
				
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "SKILL";
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Init(_unitInfo, QuestDungeonViewManager.QuestDungeonLocalData.contents_list,tmpVoiceText);
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.OpenReverse();
				
				
				// ALLIANCE sub skills also append their targets to _healCharaList.
				if(_unitInfo.active_sub_skill_target_type_id ==	BATTLE_TARGET_TYPE.ALLIANCE)
				{
					foreach(var obj in _targetIndexes)
					{
						_healCharaList.Add(obj.GetComponent<BattleCharacterBase>());
					}
				}
				
				_comboAttack = 1;
				SetSkillDamageList();
				break;
			}
				
				// 防御
			case BATTLE_SET_COMMAND.GUARD:
				_comboAttack = 1;
				
				
				// With _FinishCharaInfo set, the guard is dropped and the turn moves on with the
				// usual wrap.
				if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo != null)
				{
					_settedCommand = BATTLE_SET_COMMAND.NONE;
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
					if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
					{
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
					}
					_targetIndexes.Clear();
					return false;
				}
				GameObject cmcpObject2;
				// Guard shows an attribute movie on the guarding character itself, at local (0.15,
				// 0, -6). It always uses the critical entries 9, 11 and 13, and ATTRIBUTE_NONE
				// skips it.
				if(int.Parse(_unitInfo.attribute_id) != BattleTypeConstFloats.ATTRIBUTE_NONE)
				{
					cmcpObject2 = (Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject);
					cmcpObject2.GetComponent<CriManaPlayManager>().Init();
					cmcpObject2.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
					if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
					{
						cmcpObject2.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[9]);
					}
					if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
					{
						cmcpObject2.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[11]);
					}
					if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
					{
						cmcpObject2.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[13]);
					}
					cmcpObject2.GetComponent<CriManaPlayManager>().Prepare();
					cmcpObject2.GetComponent<BoxCollider>().enabled = false;
					cmcpObject2.GetComponent<MeshRenderer>().enabled = false;
					cmcpObject2.transform.parent = this.gameObject.transform;
					cmcpObject2.transform.localScale = new Vector3(1,1,1);
					cmcpObject2.transform.localPosition = new Vector3(0.15f,0f, -6);
					_hitEffectManaPlayerList.Add(cmcpObject2.GetComponent<CriManaPlayManager>());
				}
				
				// The GUARD! text is placed 30 units right of the mapped point. cmcpObject2 is
				// reused for the text object only after the movie was added to
				// _hitEffectManaPlayerList, so that list keeps the movie.
				var gd = _battleCharacterManager. GetCamera().WorldToViewportPoint(this.gameObject.transform.localPosition);
				gd.x = gd.x - 0.5f;
				gd.x = 280f * gd.x;
				gd.y = gd.y * 500f;
				gd.x = gd.x + 30f;
				cmcpObject2 = new GameObject("guardtext");
				cmcpObject2.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
				cmcpObject2.transform.localScale = new Vector3(1,1,1);
				cmcpObject2.transform.localPosition = gd;
				cmcpObject2.AddComponent<BattleDamageTextAnimation>();
				cmcpObject2.GetComponent<BattleDamageTextAnimation>().Init("GUARD!",8);
				// The guard sound is a fixed cue played directly, apart from the state window
				// voice.
				CriSoundEffectManager.sePlayCue(9514);
				
				var tmpVoiceText2 = string.Empty;
				if(_isHero && _heroParameter._hp > 0)
				{
					if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
					{
						
						tmpVoiceText2 = 1100020.ToString();
					}
					else if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 2.ToString())
					{
						tmpVoiceText2 = 1100030.ToString();
					}
					else
					{
						Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
					}
					
				}
				
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "GUARD";
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Init(_unitInfo, QuestDungeonViewManager.QuestDungeonLocalData.contents_list , tmpVoiceText2);
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.OpenReverse();
				break;
				
			case BATTLE_SET_COMMAND.NONE:
				_comboAttack = 1;
				
				// No action: the turn passes to the next entry, wrapping to 0 and player command
				// select after the last one.
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
				if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
				{
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
				}
				_targetIndexes.Clear();
				return false;

			case BATTLE_SET_COMMAND.ACTION_DISABLE:
				_comboAttack = 1;
				
				
				// An action-disabled character is skipped in the same way as NONE.
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
				if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
				{
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
				}
				_targetIndexes.Clear();
				return false;
				
			// A dead character releases _actionFreeze and moves the turn pointer on without the
			// wrap check. It hands the sequence to BATTLE_PLAYING_TIME_WAITING instead of command
			// select.
			case BattleCharacterBase.BATTLE_SET_COMMAND.DEATH:
				_actionFreeze = false;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter++;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
				return false;
			default:
				// Any other command value is logged and then skipped in the same way as NONE.
				Debug.LogWarning(""+_settedCommand);
				Debug.LogWarning("ありえないはずの条件になってる？");
				
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
				if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
				{
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
				}
				_targetIndexes.Clear();
				return false;

			}
			// Reached only by ATTACK, GUARD, and SKILL or SUB_SKILL once past the cut-in step,
			// which outside raids is the call after the movie started.
			return true;
		}
	}
}

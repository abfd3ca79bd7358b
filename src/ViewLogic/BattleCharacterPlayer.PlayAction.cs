/*
 * Runs one allied character's chosen command for a battle turn. A guard only sets a short wait,
 * clears the critical flags and reports the action for raid or auto battles, then returns early.
 * An attack plays voice and sound cues and moves the character into its action state. Then, for
 * each target, it computes base damage, aura damage and damage-up effects from the dungeon effect
 * list, splits raid damage across combo hits, records the results in the attack and aura value
 * lists and reports them. A skill attaches attribute hit movies to each target and hands each
 * target to SkillEffectCases, after which surviving dummy targets show zero-damage text and the
 * dummy and critical lists are cleared.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ViewLogic {
    public partial class BattleCharacterPlayer : BattleCharacterBase {
		
		/// <summary>
		/// 味方キャラごとのアクション
		/// </summary>
		public override void PlayAction() {
			
			// アクション中にする
			_isActionNow = true;
			
			// ガードの場合はターゲットがいないので特別にまとめて処理しちゃうよ
			if (_settedCommand == BATTLE_SET_COMMAND.GUARD) {
				
				// ガード時のアクションは無い
				_isActionNow = false;
				
				// アクション終了までの時間
				BattleSequenceControl.Instance._ActionCharaWaitTime = 0.15f;
				
				// クリティカルフラグリストをクリア
				_criticalFlagList.Clear();
				
				// NOTE: API(パラメーター)送信
				if(BattleView._fromRaid) {
					// レイドコンテンツの場合のAPI送信(攻撃時用とスキル用ではAPIが異なる)
					string userId = Api.RaidBossStartApplication._localData.user_id;
					// For a friend's unit, the report is filed under the first friend entry's user
					// id instead of the local user's.
					if(_battleParameter._isFriend) {
						userId = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
					}
					// A guard carries no damage, so both numeric arguments are zero, and the raid
					// monster id is passed as the target.
					SetBattleStateParameter(userId, ((int)Api.RaidBattleStateEntity.ACTION_TYPE_ID.GUARD).ToString(), _unitInfo.unit_id, Api.RaidBossStartApplication._localData.raid_info.monster_id, 0, 0);
				} else if (BattleView.Instance._fromAutoBattle) {

					// 自動おまかせの場合のAPI送信(攻撃時用とスキル用ではAPIが異なる)
					string userId = "";
					userId = QuestDungeonViewManager.QuestDungeonLocalData.user_id;
					// Unlike the raid call, the monster id is passed as "0"; the damage values
					// stay zero here as well.
					SetBattleStateParameter(userId, ((int)Api.RaidBattleStateEntity.ACTION_TYPE_ID.GUARD).ToString(), _unitInfo.unit_id, "0", 0, 0);
				}
				// Returning here skips the attack, skill and dummy handling below, so
				// _targetIndexesDummy is not cleared on a guard turn.
				return;
			}

			if (_settedCommand == BATTLE_SET_COMMAND.ATTACK) {
				
				// The voice cue depends on who attacks. A living hero uses one of two fixed ids,
				// chosen by comparing the first chara_info entry to the male gender id. Every
				// other case, including a hero with zero hp, uses the unit's own id.
				string voiceId = string.Empty;
				if(_isHero && _heroParameter._hp > 0) {
					if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == ((int)BattleTypeConstInts.HERO_GENDER.MALE).ToString()) {
						voiceId = "1100020";
					} else {
						voiceId = "1100030";
					}
				}
				else {
					voiceId = _unitInfo.unit_id;
				}
				
				// The attack voice plays only when no aura effect is active on self and the
				// one-time aura wait flag is not set.
				if (_auraEffectSelf == null && !_auraPlayWaitOneTime) {
					if(BattleView._fromRaid) {
						// In a raid combo the voice plays only on even combo counts. With a combo
						// of 4 it sounds on counts 0 and 2 and is silent on 1 and 3; without a
						// combo it plays on every attack.
						if(_raidAttackAnimationCombo > 0) {
							if(_raidAttackAnimationComboCount % 2 == 0) {
								if (_isCritical) {
									CriSoundEffectManager.unitVoicePlayCue(voiceId, (int)BattleTypeConst.unit_atack_division_id.CRITICAL);
						        } else {
									CriSoundEffectManager.unitVoicePlayCue(voiceId, (int)BattleTypeConst.unit_atack_division_id.NORMAL);
						        }
							}
						} else {
							if (_isCritical) {
								CriSoundEffectManager.unitVoicePlayCue(voiceId, (int)BattleTypeConst.unit_atack_division_id.CRITICAL);
					        } else {
								CriSoundEffectManager.unitVoicePlayCue(voiceId, (int)BattleTypeConst.unit_atack_division_id.NORMAL);
					        }
						}
					} else {
						if (_isCritical) {
							CriSoundEffectManager.unitVoicePlayCue(voiceId, (int)BattleTypeConst.unit_atack_division_id.CRITICAL);
				        } else {
							CriSoundEffectManager.unitVoicePlayCue(voiceId, (int)BattleTypeConst.unit_atack_division_id.NORMAL);
				        }
					}
				}
				
				// The sound effect follows the style id, and critical hits use the stronger cue. A
				// style id outside the three cases plays no effect, and a non-numeric id makes
				// int.Parse throw.
				switch(int.Parse(_unitInfo.style_type_id)) {
				case (int)BATTLE_STYLE_ID.BATTLE_STYLE_FIGHTER:
					if(_isCritical) {
						CriSoundEffectManager.sePlayCue((int)(BattleTypeConstFloats.CueSheet_GAME_SE.BuStrBtlAtk3));
					} else {
						CriSoundEffectManager.sePlayCue((int)(BattleTypeConstFloats.CueSheet_GAME_SE.BuStrBtlAtk));	
					}
					break;
				case (int)BATTLE_STYLE_ID.BATTLE_STYLE_ARCHER:
					if(_isCritical) {
						CriSoundEffectManager.sePlayCue((int)(BattleTypeConstFloats.CueSheet_GAME_SE.PiStrBtlAtk3));
					} else {
						CriSoundEffectManager.sePlayCue((int)(BattleTypeConstFloats.CueSheet_GAME_SE.PiStrBtlAtk));	
					}
					break;
				case (int)BATTLE_STYLE_ID.BATTLE_STYLE_MAGICIAN:
					if(_isCritical) {
						CriSoundEffectManager.sePlayCue((int)(BattleTypeConstFloats.CueSheet_GAME_SE.SaStrBtlAtk3));
					} else {
						CriSoundEffectManager.sePlayCue((int)(BattleTypeConstFloats.CueSheet_GAME_SE.SaStrBtlAtk));
					}
					break;
				}
				
				// アクション進行
				ChangeState((int)ENUM_COMMAND_STATE.Action);
			}
			
			// スキルの場合
			if (_settedCommand == BATTLE_SET_COMMAND.SKILL || _settedCommand == BATTLE_SET_COMMAND.SUB_SKILL) {
				
				// アクション終了までの時間(アクションは無いので待機は0.5秒)
				BattleSequenceControl.Instance._ActionCharaWaitTime = 0.5f;
				
				// アクション中にするのは中断
				_isActionNow = false;
				
				// One hit movie is made per target. The attribute is re-checked on each pass, so a
				// unit with no attribute gets none at all.
				for(int i = 0; i < _targetIndexes.Count; i++) {
					
					// 属性に応じたマナプレーヤーを生成
					if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_NONE) {
						continue;
					}
					// Each player is instantiated fresh from Resources, set to additive blending
					// and starts with its mesh renderer hidden.
					GameObject manaPlayer = Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
					
					// 初期化
					manaPlayer.GetComponent<CriManaPlayManager>().Init();
					
					// アルファを加算合成にする
					manaPlayer.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);

					// キャラの属性にあったhitエフェクト
					manaPlayer.GetComponent<MeshRenderer>().enabled = false;
					// Fire, wind and water each pick their big hit movie; any other attribute id
					// leaves the player prepared with no file chosen here.
					if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE) {
						manaPlayer.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[(int)BattleView.BATTLE_MANAPLAYER_ID.HIT_RED_BIG]);
					}
					if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND) {
						manaPlayer.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[(int)BattleView.BATTLE_MANAPLAYER_ID.HIT_GREEN_BIG]);
					}
					if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER) {
						manaPlayer.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[(int)BattleView.BATTLE_MANAPLAYER_ID.HIT_BLUE_BIG]);
					}

					// Prepare
					manaPlayer.GetComponent<CriManaPlayManager>().Prepare();
					
					// ターゲットにタップされないようにボックスコライダーを切る
					manaPlayer.GetComponent<BoxCollider>().enabled = false;
					
					// ターゲットの子オブジェクトに
					manaPlayer.transform.parent = _targetIndexes[i].gameObject.transform;
					// Parenting to the target makes the positions below relative to it, with the
					// same local z of -6 for every target.
					manaPlayer.transform.localScale = new Vector3(1, 1, 1);
					
					// ターゲットの子オブジェクトにするのでターゲットからのローカル座標を入れる
					manaPlayer.transform.localPosition = new Vector3(0, 0, -6);
					
					// 味方専用の場合はオフセット
					if(_settedCommand == BATTLE_SET_COMMAND.SKILL && _unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE) {
						// Skills aimed at allies shift the movie 0.15 along local x. The check
						// reads the skill or sub skill target type that matches the current
						// command.
						manaPlayer.transform.localPosition = new Vector3(0.15f, 0, -6);
					} else if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL && _unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE) {
						manaPlayer.transform.localPosition = new Vector3(0.15f, 0, -6);
					}

					// ターゲットにエフェクトを進行させるために、スキルでないように見せかけてエフェクト再生のクラスにマナプレーヤを渡す
					_hitEffectManaPlayerList.Add(manaPlayer.GetComponent<CriManaPlayManager>());
					
				}
			}
			
			// isSousa is passed through every SkillEffectCases call and replaced by its result;
			// isCalled is true only for the first target's call.
			bool isSousa = true;
			bool isCalled = true;

			// ターゲットの数だけ回す(敵の配列を自分の引数にしてきた連中)
			for(int i = 0, n = _targetIndexes.Count; i < n; i++) {
				// n is read once before the loop while _targetIndexes is swapped during the effect
				// pass below. Restoring the saved list at the end of that pass keeps index i
				// pointing at the same target.
				float tmpDamage = 0f;
				
				// Only an attack takes this branch; any other command reaching the loop is handled
				// as a skill in the else branch.
				if (_settedCommand == BATTLE_SET_COMMAND.ATTACK) {

					// ダメージを計算する
					tmpDamage = CalculateDamage(i, _targetIndexes[i], "");
					
					// オーラダメージを入れるリスト
					List<int> auraDamageList = new List<int>();

					// Aura damage is computed once per character of the aura's attribute id. The
					// first character uses 0.7 power and each later one 0.3, so a two-character id
					// yields two entries, at 0.7 and 0.3.
					if (_auraEffectSelf != null) { // オーラの元の属性の数だけ回してる
						for(int j = 0; j < _auraInfo.attribute_id.Length; j++) {
							
							// 加算オーラの場合はもとの攻撃力の元で追加する
							string auraType = _auraInfo.attribute_id.Substring(j, 1);
							
							// オーラの攻撃力
							float auraPower = 0.7f;
							if(j != 0) {
								auraPower = 0.3f;
							}
							
							// オーラでのダメージを計算する
							int tmpAuraDamage = (int)CalculateAura(i, _targetIndexes[i], auraType, auraPower);
							
							// オーラダメージを入れる
							auraDamageList.Add(tmpAuraDamage);
							
						}
					}

					// 加算オーラとか複数の場合もあるからこの攻撃用にCalculateして入れないとだめだと思うよ
					float damage = tmpDamage;
					// tmpTmpDamage keeps the pre-buff base, so every percent effect is taken from
					// the same value. With a base of 200, effects of 10 and 15 percent add 20 and
					// 30 for a total of 250, not a compounded amount.
					float tmpTmpDamage = tmpDamage;
					
					// バックアップのリストを作る
					List<GameObject> backupList = new List<GameObject>();
					// The current targets are copied because each effect entry below clears
					// _targetIndexes and refills it with that entry's own targets.
					foreach(GameObject tmpBackupList in _targetIndexes){
						backupList.Add(tmpBackupList);
					}

					// エフェクトのデータでループを回す
					for(int j = 0; j < Api.QuestDungeonApplication._localData.app_effect_list.Count; j++) {
						// An entry whose unit id is not "0" targets player characters with that
						// unit id, limited to friend units when friend_flag is not "0". Other
						// entries get their targets from ThinkSkillTargetCases using their range,
						// target range, type and origin ids.
						if(Api.QuestDungeonApplication._localData.app_effect_list[j].unit_id != "0") {
							
							// ターゲットを初期化する
							_targetIndexes.Clear();
							
							// 自分の場合は自分に入れる
							for (int k = 0; k < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; k++){
								if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._unitInfo.unit_id == Api.QuestDungeonApplication._localData.app_effect_list[j].unit_id) {
									
									// targetTypeなら
									if(Api.QuestDungeonApplication._localData.app_effect_list[j].friend_flag != "0") {
										
										if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._battleParameter._isFriend) {
											_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k].gameObject);
										}
									} else {
										_targetIndexes.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k].gameObject);
									}
								}
							}
							
							// 対象がプレイヤーの場合は自分に入れた対象に自分が入っていないとおかしい
							foreach(GameObject tmpTarget in _targetIndexes) {
								// An effect counts only if this character is among the entry's
								// targets, and it is applied once for each time the character
								// appears there.
								if(gameObject == tmpTarget) {
									
									// スキルの場合(効果の場合)
									switch(int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_type_id)) {
									// ADD adds the parameter as an integer, while PERCENT adds the
									// base times the parameter over 100. A param_cl_id matching
									// neither adds nothing.
									case (int)BATTLE_EFFECT_TYPE.DAMAGE_UP: // 加算(%加算のケースと、数値加算のケースはどちらもあるので、ifで分けて計算)
										if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.ADD).ToString()) {
											damage += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param);
										} 
										if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.PERCENT).ToString()) {
											damage += tmpTmpDamage * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param))  * 0.01f);
										}
										break;
									case (int)BATTLE_EFFECT_TYPE.CRITICAL_DAMAGE_UP: // クリティカル時のダメージ加算
										
										// クリティカルかどうかの処理
										if(_criticalFlagList.Count > 1) {
											// With more than one critical flag, the per-target
											// flag at i decides; with one flag or none, the
											// character's single _isCritical decides.
											if(_criticalFlagList[i]) {
												if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.ADD).ToString()) {
													damage += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param);
												}
												if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.PERCENT).ToString()) {
													damage += tmpTmpDamage * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param))  * 0.01f);
												}
											}
										} else if(_isCritical){
											
											if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.ADD).ToString()) {
												damage += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param);
											}
											if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.PERCENT).ToString()) {
												damage += tmpTmpDamage * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param))  * 0.01f);
											}
										}
										break;
									default:
										break;
									}
								}
							}
						} else { // targetについて設定されいる場合は(味方単体とかにバフエフェクトをかける)
							
							// ターゲットを初期化する
							_targetIndexes.Clear();
							
							// ターゲット設定に応じて処理を分ける
							ThinkSkillTargetCases(
								Api.QuestDungeonApplication._localData.app_effect_list[j].range_type_id,
								Api.QuestDungeonApplication._localData.app_effect_list[j].target_range_id,
								Api.QuestDungeonApplication._localData.app_effect_list[j].target_type_id,
								Api.QuestDungeonApplication._localData.app_effect_list[j].target_org_id,
								"");
							
							// 対象がプレイヤーの場合は自分に入れた対象に自分が入っていないとおかしい
							foreach(GameObject tmpTarget in _targetIndexes) {
								if(gameObject == tmpTarget) {
									
									// スキルの場合(効果の場合)
									switch(int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_type_id)) {
									// The same damage-up and critical rules apply as for
									// unit-targeted entries above.
									case (int)BATTLE_EFFECT_TYPE.DAMAGE_UP: // 加算(%加算のケースと、数値加算のケースはどちらもあるので、ifで分けて計算)
										if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.ADD).ToString()) {
											damage += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param);
										} 
										if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.PERCENT).ToString()) {
											damage += tmpTmpDamage * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param))  * 0.01f);
										}
										break;
									case (int)BATTLE_EFFECT_TYPE.CRITICAL_DAMAGE_UP: // クリティカル時のダメージ加算
										
										// クリティカルかどうかの処理
										if(_criticalFlagList.Count > 1) {
											if(_criticalFlagList[i]) {
												if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.ADD).ToString()) {
													damage += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param);
												}
												if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.PERCENT).ToString()) {
													damage += tmpTmpDamage * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param))  * 0.01f);
												}
											}
										} else if(_isCritical){
											
											if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.ADD).ToString()) {
												damage += int.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param);
											}
											if(Api.QuestDungeonApplication._localData.app_effect_list[j].param_cl_id == ((int)BattleTypeConstStrings.EFFECT_PARAMETER_INCLEMENT_TYPE.PERCENT).ToString()) {
												damage += tmpTmpDamage * ((float.Parse(Api.QuestDungeonApplication._localData.app_effect_list[j].effect_param))  * 0.01f);
											}
										}
										break;
									default:
										break;
									}
								}
							}
						}
					}
					
					// The saved targets are put back before the indexing below; the backup list
					// object replaces the field's list.
					_targetIndexes = backupList;
					
					// ダメージが0以下だったら最終判定で1にしとく
					if(damage < 1){
						// Final damage never drops below 1, even when the base or the effects give
						// zero or less.
						damage = 1;
					}
					
					if(BattleView._fromRaid) {
						// レイドの攻撃力はレイド用のやつ
						float raidPower = 0f;
						
						// A zero total marks the first hit of a raid combo: the total and the
						// remaining amount are both set from this hit's damage and kept for the
						// later hits.
						if(_raidAttackAnimationDamage == 0) {
							_raidAttackAnimationDamage = (int)damage;
							_raidAttackAnimationComboDelta = (int)damage;
						}
						
						// コンボできる回数で余りが出ることがあるので処理を切り替える
						if(_raidAttackAnimationComboDelta > _raidAttackAnimationDamage) {
							// When the remaining amount exceeds the total, the full total is used;
							// otherwise each hit takes an even share, the total divided by the
							// combo count.
							raidPower = (float)_raidAttackAnimationDamage;			
						} else {
							raidPower = (float)_raidAttackAnimationDamage / (float)_raidAttackAnimationCombo;
						}
						
						// コンボの回数を足す
						_raidAttackAnimationComboCount++;
						
						// コンボの最後の攻撃で相手にダメージを与えるのでここでダメージの差分をとっておく
						if(_raidAttackAnimationComboCount >= _raidAttackAnimationCombo) {
							// The final hit takes whatever remains, so truncation is absorbed. A
							// total of 100 over 3 hits gives 33 (67 left), 33 (34 left), then 34,
							// summing to 100.
							raidPower = _raidAttackAnimationComboDelta;
						} else {
							_raidAttackAnimationComboDelta -= (int)raidPower;
						}
						
						// ダメージからダメージを起こす追撃オーラの追加ダメージ
						raidPower = PassiveSkillCasesOfAttack(_targetIndexes[i].GetComponent<BattleCharacterBase>(), (int)raidPower);
						
						// Only a positive result is recorded, which keeps _attackValueList and
						// _attackCharaList paired entry for entry.
						bool isRaidRecorded = raidPower > 0;
						if(isRaidRecorded){
							_attackValueList.Add((int)raidPower);
							_attackCharaList.Add(_targetIndexes[i].GetComponent<BattleCharacterBase>());
						}
						
						// オーラダメージがあれば足す
						if(auraDamageList.Count > 0) {
							for(int j = 0; j < auraDamageList.Count; j++) {
								// Each aura hit lowers the target's hp directly, separately from
								// the recorded attack value.
								_targetIndexes[i].GetComponent<BattleCharacterBase>().ChangeHp(-auraDamageList[j], false, _battleParameter._ID, true, true, true);
									
								// 強化オーラだったらレイド用のに足す
								if(_auraInfo.aura_type_id == AURA_TYPE.ADD) {
									// For an additive aura the amount is folded into both the last
									// recorded value and raidPower, so it is reported and gauged
									// together with the main hit. With 50 plus auras of 20 and 10,
									// both end at 80. Other aura types go to _auraValueList to be
									// shown separately.
									if(isRaidRecorded) _attackValueList[_attackValueList.Count - 1] = (int)raidPower + auraDamageList[j];
									raidPower += auraDamageList[j];
									Debug.Log("強化オーラ分加算表示ダメージ : " + raidPower);
								} else {
									// 表示判定のための追撃ダメージの量を入れなおす
									Debug.Log("追撃オーラダメージ : " + auraDamageList[j]);
									_auraValueList.Add(auraDamageList[j]);
								}
							}
						}
						
						// The attack report is filed under the friend's user id when the attacker
						// is a friend unit.
						string userId = Api.RaidBossStartApplication._localData.user_id;
						if(_battleParameter._isFriend) {
							userId = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
						}
						
						// NOTE: API(パラメーター)送信
						SetBattleStateParameter(
							userId,
							((int)Api.RaidBattleStateEntity.ACTION_TYPE_ID.ATTACK).ToString(),
							_unitInfo.unit_id,
							Api.RaidBossStartApplication._localData.raid_info.monster_id,
							(int)raidPower,
							0
						);
						
						// ゲージを動かす
						SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.ChangeParameter((int)raidPower, _battleParameter._isFriend);
						
						// Divide-type auras were not folded into raidPower, so each one is
						// reported and moved on the gauge as its own attack.
						if(auraDamageList.Count > 0 && _auraInfo.aura_type_id == AURA_TYPE.DIVIDE){ // 追撃オーラの場合は行動記録用に別に記録
							for(int j = 0; j < auraDamageList.Count; j++) {
								SetBattleStateParameter(
								userId,
								((int)Api.RaidBattleStateEntity.ACTION_TYPE_ID.ATTACK).ToString(),
								_unitInfo.unit_id,
								Api.RaidBossStartApplication._localData.raid_info.monster_id,
								auraDamageList[j],
								0
								);
								
								// ゲージを動かす
								SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.ChangeParameter(auraDamageList[j], _battleParameter._isFriend);
							}
						}
					} else {
						
						// Outside raids the passive-adjusted damage is recorded whole with no
						// combo split, and only auto battle reports it, using the target's monster
						// id.
						damage = PassiveSkillCasesOfAttack(_targetIndexes[i].GetComponent<BattleCharacterBase>(), (int)damage);
						
						if(damage > 0){
							_attackValueList.Add((int)damage);
							_attackCharaList.Add(_targetIndexes[i].GetComponent<BattleCharacterBase>());
						}
						
						// NOTE: API(パラメーター)送信
						string userId = QuestDungeonViewManager.QuestDungeonLocalData.user_id;
						if(BattleView.Instance._fromAutoBattle) {
							SetBattleStateParameter(
								userId,
								((int)Api.RaidBattleStateEntity.ACTION_TYPE_ID.ATTACK).ToString(),
								_unitInfo.unit_id,
								_targetIndexes[i].GetComponent<BattleCharacterBase>()._monsterInfo.monster_id,
								(int)damage,
								0
								);
						}
						
						// オーラダメージがあれば足す
						if(auraDamageList.Count > 0) {
							for(int j = 0; j < auraDamageList.Count; j++) {
								_targetIndexes[i].GetComponent<BattleCharacterBase>().ChangeHp(-auraDamageList[j], false, _battleParameter._ID, true, true, true);
								
								// 強化オーラだったらプレイヤー用のに足す
								if(_auraInfo.aura_type_id == AURA_TYPE.ADD) {
									// The last recorded value becomes the main damage plus this
									// aura value; damage itself is not raised, so with two
									// additive entries the record ends as damage plus the last
									// one.
									if(damage > 0) _attackValueList[_attackValueList.Count - 1] = (int)damage + auraDamageList[j];
								} else {
									// 表示判定のための追撃ダメージ(回復)の量を入れなおす
									_auraValueList.Add(auraDamageList[j]);
								}
							}
						}
					}

					// 死亡してるならHPを0にしちゃってください
					if(_targetIndexes[i].GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0){
						// Overkill is clamped so hp never stays negative. A defeated monster whose
						// file id starts with the monster file type digit plays its defeat voice.
						_targetIndexes[i].GetComponent<BattleCharacterBase>()._battleParameter._hp = 0;
						if(_targetIndexes[i].GetComponent<BattleCharacterBase>()._monsterInfo != null) {
							string tmpFolder = _targetIndexes[i].GetComponent<BattleCharacterBase>()._monsterInfo.file_id.Substring(0,1);
							if(tmpFolder == ((int)BattleTypeConst.UNIT_BTL_FILE_TYPE.MONSTER).ToString()){ // 敵モンスターが倒されたとき
								CriSoundEffectManager.unitVoicePlayCue(_targetIndexes[i].GetComponent<BattleCharacterBase>()._monsterInfo.file_id, (int)BattleTypeConst.unit_atack_division_id.EATH); // やられた
							}
						}
					}
					
					// 生存している敵入れる
					bool isFinish = true;
					// The finish check runs after every target. When no entry in the enemy list
					// has hp above 0, which includes an empty list, this unit's info is stored in
					// _FinishCharaInfo.
					foreach(BattleCharacterBase tmpEnemy in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList) {
						if(tmpEnemy._battleParameter._hp > 0){
							isFinish = false;
							break;
						}
					}
					
					if(isFinish){
						 SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = _unitInfo;
					}
										
				} else { // 16.8.14 スキルのケースはスキルをまとめるクラスを作る方法に切り替えます(なんか状態ごとに処理をわけて再生時間とかかぶらないようにすう)
					
					// Each skill target is passed to SkillEffectCases with its index, and the
					// returned flag feeds the next call.
					isSousa = SkillEffectCases(_targetIndexes[i].GetComponent<BattleCharacterBase>(), i, isSousa, isCalled);
					isCalled = false;
				}
			}
			
			// ダミーを削除しちゃうよ
			for(int i = 0, n = _targetIndexesDummy.Count; i < n; i++) {
				// Dummy targets still alive get a floating "0" on skill turns; defeated dummies
				// and attack turns show nothing.
				if(_targetIndexesDummy[i].GetComponent<BattleCharacterBase>()._battleParameter._hp > 0) { // 倒されたことの表現もできちゃうこのif文
					
					if(_settedCommand == BATTLE_SET_COMMAND.SKILL || _settedCommand == BATTLE_SET_COMMAND.SUB_SKILL) {
						
						// ゼロダメージを出す
						Vector3 pos = _battleCharacterManager.GetCamera().WorldToViewportPoint(_targetIndexesDummy[i].transform.localPosition);
						// The viewport x is centred on 0 by subtracting 0.5, then x is scaled by
						// 280 and y by 500. A viewport point of (0.75, 0.4) becomes (70, 200).
						pos.x = pos.x - 0.5f;
						
						pos.x = 280 * pos.x;
						pos.y = pos.y * 500;
						
						// Dummies with unit info shift 30 to the right and the others 20 to the
						// left, so an x of 70 becomes 100 or 50.
						if(_targetIndexesDummy[i].GetComponent<BattleCharacterBase>()._unitInfo != null) {
							pos.x = pos.x + 30;
						} else {
							pos.x = pos.x - 20;
						}
						
						// ダメージ表示を出す
						GameObject zeroDamage = new GameObject("zerodamagetext");
						// The text object is parented under the battle view object, so pos is
						// applied as a local position there.
						zeroDamage.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
						zeroDamage.transform.localScale = new Vector3(1, 1, 1);
						zeroDamage.transform.localPosition = pos;
						zeroDamage.AddComponent<BattleDamageTextAnimation>().Init("0", 13, true);
					}
				}
			}
			// 初期化
			_targetIndexesDummy.Clear();
			// クリティカルフラグリストをクリア
			_criticalFlagList.Clear();
		}
	}
}

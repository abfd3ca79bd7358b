/*
 * Sets up one enemy's action for its turn in battle, based on the command already stored in
 * _settedCommand. PrepareAction first refreshes targets through BattleEnemyAIManager. It then
 * either advances the shared turn index in BattleSequenceControl and returns false, or builds the
 * attack or skill: critical rolls, aura, hit and skill effect movies, dummy targets and the damage
 * list. A skill can take two calls: the first starts a cut-in movie, sets the sequence state and
 * returns false, and a later call with _isSkillCutInMoviePlayed set skips the cut-in and carries
 * on. A true return means the action is ready and the state window has been filled.
 */
using Helper;
using UnityEngine;
using ButtonManager;
using System.Collections.Generic;

namespace ViewLogic
{
	/// <summary>
	/// 敵キャラのクラス
	/// </summary>
	public partial class BattleCharacterEnemy : BattleCharacterBase
	{
		/// <summary>
		/// 行動選択
		/// </summary>
		public override bool PrepareAction()
		{
			//ターゲットを更新
			if(!_auraPlayWaitOneTime)
			{
				// Targets are refreshed only while no skill cut-in is pending, so a call made
				// after a cut-in started keeps the targets chosen before it. Hate-based narrowing
				// always runs before the enemy-only targeting. In the else branch, an aura waiting
				// one turn keeps its targets unless the first one has HP at zero or below.
				if(!_isSkillCutInMoviePlayed)
				{
					//ヘイト値より、ターゲットを絞り込む処理
					SingletonMonoBehaviourFast<BattleEnemyAIManager>.Instance.SetTargetThinkFromHate(this);

					//ヘイト値あるなしに関わらず、敵専用のターゲット指定を行う
					SingletonMonoBehaviourFast<BattleEnemyAIManager>.Instance.SetTargetThinkEnemyToEnemy(this);
				}
			}
			else
			{
				//一度オーラが抽選で当たったが、1ターン待機でまだ未発動で、ターゲットのHPがゼロの時。
				if(_targetIndexes.Count > 0 && _targetIndexes[0].GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
				{
					//ターゲットを選び直しする。オーラ発動するまで繰り返す
					//ヘイト値より、ターゲットを絞り込む処理
					SingletonMonoBehaviourFast<BattleEnemyAIManager>.Instance.SetTargetThinkFromHate(this);

					//ヘイト値あるなしに関わらず、敵専用のターゲット指定を行う
					SingletonMonoBehaviourFast<BattleEnemyAIManager>.Instance.SetTargetThinkEnemyToEnemy(this);
				}
			}

			// An enemy with no command gives up its turn here. The shared turn index moves on and
			// false is returned, so none of the switch below runs.
			if (_settedCommand == BATTLE_SET_COMMAND.NONE){
				//敵からいらん
				SingletonMonoBehaviourFast< BattleSequenceControl >.Instance._NowBattleTurnCharacter++;
				// Wrap-around example: with five entries in _ActionPriorityList, index 4 becomes
				// 5, which is not below the count. The index resets to 0 and control goes back to
				// player command selection.
				if (SingletonMonoBehaviourFast< BattleSequenceControl >.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast< BattleCharacterManager >.Instance._ActionPriorityList.Count)
				{
					SingletonMonoBehaviourFast< BattleSequenceControl >.Instance._NowBattleTurnCharacter = 0;
					SingletonMonoBehaviourFast< BattleSequenceControl >.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
				}
				// False tells the caller that no action was prepared in this call.
				return false;
			}


			//どのアクションを実行するか選ぶ
			switch(_settedCommand)
			{
			// Attack: roll criticals per target, resolve the aura, then create either the aura
			// effects or one hit movie per target.
			case BATTLE_SET_COMMAND.ATTACK:
				//クリティカル判定　タゲ次第で二回もでるんだぜ
				_isCritical = false;
				// Cleared on each call so _criticalFlagList holds exactly one flag per target, in
				// _targetIndexes order. The hit-movie loop below reads it by the same index i.
				_criticalFlagList.Clear();
				foreach(GameObject target in _targetIndexes)
				{
					bool thisCritical = false;
					// Random.Range with int arguments excludes the upper bound, so the roll runs
					// from 0 to BASE_CRITICAL_RATE minus 1.
					int RandomValue = UnityEngine.Random.Range(0,BattleTypeConstFloats.BASE_CRITICAL_RATE);
					// The critical chance is split across the targets. With _Critical at 30 and
					// two targets, the threshold is 15, so rolls 0 through 15 are critical for
					// each target. With no targets the loop never runs and nothing is divided.
					if(RandomValue <= _battleParameter._Critical / _targetIndexes.Count)
					{
						_isCritical = true;//このターンにクリティカルが出たかどうか判定する用
						thisCritical = true;//誰にクリティカルが出たかを判定する用
					}
					_criticalFlagList.Add(thisCritical);
				}

				// Reset so that only this call's aura logic can send the check further down onto
				// the aura path. In a raid it stays null and the normal hit effects are used.
				_auraEffectSelf = null;
				//PVPの時はオーラの処理はしない
				if(BattleView._fromRaid)
				{
				}
				else if(_auraInfo != null)
				{
					// An aura held over from an earlier turn fires now without a new roll. The
					// wait flag is cleared so it does not fire again.
					if(_auraPlayWaitOneTime)
					{
						_auraPlayWaitOneTime = false;

						CreateAuraEffectSelf();
					}
					else if(UnityEngine.Random.Range(0,100) < float.Parse(_auraInfo.effect_rate))
					{
						// The roll is an integer from 0 to 99, compared with effect_rate parsed as
						// a float, so an effect_rate of "30" succeeds on 30 of the 100 values. On
						// success the background gray-out is shown, and the aura name is put up as
						// text with the attribute object hidden.
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
						//オーラ名を表示する
						if (_auraInfo != null){
							SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
							SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(true);
							SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText(_auraInfo.aura_name);
						}
						// Only monsters whose file_id starts with "2" play voice cue 11 for the
						// aura.
						string aura_file_id_head = _monsterInfo.file_id.Substring(0,1);
						if(aura_file_id_head == "2"){

							CriSoundEffectManager.unitVoicePlayCue( _monsterInfo.monster_id, 11 );
						}
						//味方・・・時間を置いて発動
						if(_auraInfo.aura_type_id == AURA_TYPE.ADD)
						{
					// An ADD aura takes effect within this same call.
					_auraPlayWaitOneTime = false;
						}
						//敵・・・味方達に連絡して回るので、このターンが終わったら発動
						else
						{
							// Any other aura type is held for one turn. The flag makes the next
							// call keep its targets unless the first one has died, and that call
							// then fires the aura through the branch above.
							_auraPlayWaitOneTime = true;
						}
						//今のターンに出来ないかどうかの判定したやつにここを移動した
						//ここで、待機している時間量を設定すると、いろんなメソッドからの影響で
						//勝利演出が終わらないとか、そういうことになったので、
						//仕方なく、表示演出的なものを先に出す処理に変えた
						if(!_auraPlayWaitOneTime)
						{
							// The self effect is created now only when the aura is not waiting; a
							// waiting aura gets it on the later call.
							CreateAuraEffectSelf();
						}
					}
				}

				// When an aura effect exists, the target-side aura effect replaces the per-target
				// hit movies, and the acting character waits 0.5 seconds.
				if(_auraEffectSelf != null)
				{
					CreateAuraEffectTarget(0);

					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime = 0.5f;
				}
				else
				{
					// One hit movie per target, placed by index so that target i uses critical
					// flag i.
					for(int i = 0; i < _targetIndexes.Count; i++)
					{
						// Monsters with ATTRIBUTE_NONE get no hit movie for any target.
						if(int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_NONE)
						{
							continue;
						}

						//通常攻撃のエフェクトはここ////////////////////
						GameObject moLoadMoviePlayManager = GameObject.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
						// Each movie is set up in a fixed order: Init, renderer hidden, additive
						// blending, file chosen, then Prepare.
						moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().Init();
						moLoadMoviePlayManager.GetComponent<MeshRenderer>().enabled = false;
						moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
						// The file comes from BattleView._manaPlayerFilePath, chosen by the
						// monster's attribute and by whether this particular target was critical.
						// Critical and normal hits use different entries for each attribute.
						if(_criticalFlagList[i])
						{
							if(int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
							{
								moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetFileModeNew ( BattleView._manaPlayerFilePath[9] );
							}
							if(int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
							{
								moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetFileModeNew ( BattleView._manaPlayerFilePath[11] );					
							}
							if(int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
							{
								moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetFileModeNew ( BattleView._manaPlayerFilePath[13] );				
							}
						}
						else
						{
							if(int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
							{
								moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetFileModeNew ( BattleView._manaPlayerFilePath[10] );
							}
							if(int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
							{
								moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetFileModeNew ( BattleView._manaPlayerFilePath[12] );					
							}
							if(int.Parse(_monsterInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
							{
								moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetFileModeNew ( BattleView._manaPlayerFilePath[14] );				
							}
						}
						moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().Prepare();
						moLoadMoviePlayManager.GetComponent<BoxCollider>().enabled = false;//updateのなかで有効になるので機能している時だけColliderがON
						// Parenting to the target makes the local position (0.15, 0, -6) relative
						// to that target, so the effect follows it.
						moLoadMoviePlayManager.transform.parent = _targetIndexes[i].transform;
						moLoadMoviePlayManager.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
						moLoadMoviePlayManager.transform.localPosition = new Vector3(0.15f,0.0f, -6.0f);
						// Kept in _hitEffectManaPlayerList; this method only adds to that list.
						_hitEffectManaPlayerList.Add(moLoadMoviePlayManager.GetComponent<CriManaPlayManager>());

					}
				}
				// The attack and both skill paths set _comboAttack to 1 before leaving the switch.
				_comboAttack = 1;
				break;
			// Skill: pay SP or fall back to attack, check whether the skill is worth using, play
			// the cut-in, then pick targets, place the effect movie and build the damage list.
			case BATTLE_SET_COMMAND.SKILL:
				//クリティカル判定
				_isCritical = false;//enemyは1度だけ判定する
				//自動の時スキル判定
				if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
				{
					// SP is paid only in auto battle and only before the cut-in, so a skill that
					// spans two calls is charged once. With _sp at 50 and active_skill_sp of "40",
					// 40 is taken and 10 remains.
					if(!_isSkillCutInMoviePlayed)
					{

						//敵の時
						if(_monsterInfo.active_skill_sp != null)
						{
							if(_battleParameter._sp >= int.Parse (_monsterInfo.active_skill_sp))
							{
								ChangeSp(-int.Parse(_monsterInfo.active_skill_sp), false);
							}
							else
							{
								//自動バトルだったらスキルコマンド設定しちゃって~～の～あああ～ぷっちゃったああああ
								if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
								{
									Debug.Log( "敵　ｓｐたりないから攻撃にした" );
									// Not enough SP: the command becomes ATTACK and false is
									// returned without any attack set-up in this call. For effect
									// type 1003 the targets are also emptied.
									_settedCommand = BATTLE_SET_COMMAND.ATTACK;
									//味方いない
									if(int.Parse(_monsterInfo.active_skill_effect_type_id) == 1003)
									{
										_targetIndexes.Clear();
									}
									return false;
								}
							}
						}
					}
				}
				// The auto-battle checks and the cut-in below apply only when file_id starts with
				// "2".
				string file_id_head = _monsterInfo.file_id.Substring(0,1);
				if(file_id_head == "2")
				{
					//自動の時スキル判定
					if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
					{
						//どの効果のスキルでどの効果対象の時に強攻撃にするか
						//味方専用スキルで攻撃キャンセル無しの時に場にモンスターが誰もいなかったら攻撃に切り替える
						if(int.Parse(_monsterInfo.active_skill_effect_type_id) == 1003)
						{
							// Stays true unless some living enemy is below its max HP. Enemies at
							// 100/100 and 0/80 leave it true, so the skill is dropped for an
							// attack with targets cleared. One enemy at 60/100 sets it false and
							// the skill goes ahead.
							bool curatate_check = true;
							foreach(BattleCharacterBase enemy in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
							{
								Debug.Log("HP : " + enemy._battleParameter._hp.ToString() + "/" + enemy._monsterInfo.hp);
								if(0 < enemy._battleParameter._hp && enemy._battleParameter._hp != int.Parse(enemy._monsterInfo.hp))
								{
									curatate_check = false;
									break;
								}
							}
							if(curatate_check)
							{
								_settedCommand = BATTLE_SET_COMMAND.ATTACK;
								_targetIndexes.Clear();
								return false;
							}
						}
						//回復効果の味方単体対象スキルの時、もともとの狙いが死んでいたら、通常攻撃へ移行する
						if(int.Parse(_monsterInfo.active_skill_effect_type_id) == 1005 &&
                           int.Parse(_monsterInfo.active_skill_target_range_id) == BATTLE_ATTACK_TARGET_RANGE.ONE &&
						   _targetIndexes.Count == 1 &&
						   _targetIndexes[0].GetComponent<BattleCharacterBase>()._battleParameter._hp > 0)
						{
							// Reached for effect type 1005 with a single-target range when the one
							// target still has HP above zero. Both target lists are emptied and
							// the command becomes ATTACK.
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							//ダミーは使わんと思うけどね
							_targetIndexes.Clear();
							_targetIndexesDummy.Clear();
							return false;
						}
					}
					// Raids skip the cut-in entirely, so the flag is never set on that path.
					if(!BattleView._fromRaid)
					{
						// First pass: the limit break UI is hidden, the background grayed out and
						// a cut-in movie prepared. The sequence then enters BATTLE_CUTIN_MOVING
						// with a 0.2 second wait and false is returned.
						if(!_isSkillCutInMoviePlayed)
						{
							//リミットブレイクを非表示に！
							SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleLimitBreakManager().gameObject.SetActive(false);
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
							GameObject moLoadMoviePlayManager = GameObject.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().Init();
							moLoadMoviePlayManager.GetComponent<MeshRenderer>().enabled = false;
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetSpeed ( 1.0f );

							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetFileModeNew ( Helper.ContentsHandler.CriLocalFilePath( _monsterInfo.file_id.ToString(), 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.CutIn.ToString() ) );
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().Stop();
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().Prepare();
							moLoadMoviePlayManager.GetComponent<BoxCollider>().enabled = false;//updateのなかで有効になるので機能している時だけColliderがON
							// Parented to the camera at local z 2 so it sits in front of the view.
							// Its height is the 1.17 scale multiplied by WINDOW_SIZE_HEIGHT_RATE.
							moLoadMoviePlayManager.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().transform;
							moLoadMoviePlayManager.transform.localScale = new Vector3(1.17f,1.17f * BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1.0f);
							moLoadMoviePlayManager.transform.localPosition = new Vector3(0.0f,0.0f, 2.0f);
							_playManaPlayerList.Add(moLoadMoviePlayManager.GetComponent<CriManaPlayManager>());
							// With this flag set, the next call skips the target refresh, SP
							// payment and this block, and falls through to the flag reset below.
							_isSkillCutInMoviePlayed = true;

							SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_CUTIN_MOVING;
							SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime = 0.2f;
							return false;
						}
						// Cleared once the second pass gets here, so the next use of a skill
						// starts a new cut-in.
						_isSkillCutInMoviePlayed = false;
					}
				}
				// Dummy targets are worked out first, then the real targets, both from the same
				// five skill fields.
				ThinkSkillTargetCasesForCommandDummy(_monsterInfo.active_skill_target_range_type_id, _monsterInfo.active_skill_target_range_id, _monsterInfo.active_skill_target_type_id, _monsterInfo.active_skill_target_org_id, _monsterInfo.active_skill_effect_type_id);
				ThinkSkillTargetCases(_monsterInfo.active_skill_target_range_type_id, _monsterInfo.active_skill_target_range_id, _monsterInfo.active_skill_target_type_id, _monsterInfo.active_skill_target_org_id, _monsterInfo.active_skill_effect_type_id);

				//_targetIndexesDummyのうち、_targetIndexesに含まれているやつは削除
				List<GameObject> danniLis = new List<GameObject>();
				// Keeps only dummies that are not real targets and have HP above zero. The HP test
				// sits inside the inner loop, so when _targetIndexes is empty every dummy is kept,
				// dead or not.
				for (int i=0;i<_targetIndexesDummy.Count;i++) {
					bool can_this_add = true;
					for(int far=0;far<_targetIndexes.Count;far++)
					{
						if(_targetIndexesDummy[i] == _targetIndexes[far])
						{
							can_this_add = false;
						}
						//死んだ奴も外す
						if(_targetIndexesDummy[i].GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
						{
							can_this_add = false;
						}
					}
					if(can_this_add)
					{
						danniLis.Add(_targetIndexesDummy[i]);
					}
				}
				// The filtered copy replaces the list. A single-target range then clears it
				// entirely, so no dummy damage is added.
				_targetIndexesDummy = danniLis;
				//単体対象の攻撃系スキルだった場合はダメージ挿入を行わない
				if(_monsterInfo.active_skill_target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					_targetIndexesDummy.Clear();
				}

				//エフェクトを追加するぜ＾ｑ＾
				Debug.Log ("発動スキルID : " + _monsterInfo.active_skill_effect_id);
				// One skill effect movie, loaded by effect id and parented to
				// BattleCharacterManager. The -3 x scale mirrors it horizontally.
				GameObject loadMoviePlayManagerSkill = GameObject.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				loadMoviePlayManagerSkill.GetComponent<CriManaPlayManager>().Init();
				loadMoviePlayManagerSkill.GetComponent<MeshRenderer>().enabled = false;
				loadMoviePlayManagerSkill.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
				loadMoviePlayManagerSkill.GetComponent<CriManaPlayManager>().SetFileModeNew ( Helper.ContentsHandler.CriLocalFilePath( _monsterInfo.active_skill_effect_id, 323.ToString(), QuestDungeonViewManager.QuestDungeonLocalData.contents_list, string.Empty ) );
				loadMoviePlayManagerSkill.GetComponent<CriManaPlayManager>().Stop();
				loadMoviePlayManagerSkill.GetComponent<CriManaPlayManager>().Prepare();
				loadMoviePlayManagerSkill.GetComponent<BoxCollider>().enabled = false;//updateのなかで有効になるので機能している時だけColliderがON
				loadMoviePlayManagerSkill.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.transform;
				loadMoviePlayManagerSkill.transform.localScale = new Vector3(-3.0f,3.0f,1.0f);
				GameObject obj = null;
				// Placement uses the first real target if there is one, else the first dummy, else
				// the caster. The effect id's third character decides it: "3" puts it on the
				// target, "2" at the caster shifted 0.55 in x, anything else at the caster shifted
				// 0.1; z is always -5.5.
				if(_targetIndexes.Count > 0)
				{
					string emit_pos = _monsterInfo.active_skill_effect_id.Substring(2,1);
					if(emit_pos == "3")
					{
						Debug.Log ("magic");
						Vector3 cccPos = _targetIndexes[0].transform.localPosition;
						cccPos.z = -5.5f;
						loadMoviePlayManagerSkill.transform.localPosition = cccPos;
					}
					else
					{
						Debug.Log ("archerorFiter");
						Vector3 cccPos = this.gameObject.transform.localPosition;
						if(emit_pos == "2")
						{
							cccPos.x = cccPos.x + 0.55f;
						}
						else
						{
							cccPos.x = cccPos.x + 0.1f;
						}
						cccPos.z = -5.5f;
						loadMoviePlayManagerSkill.transform.localPosition = cccPos;
					}

					emit_pos = _monsterInfo.active_skill_effect_id.Substring(1,1);
					// For effect types 1003 and 1005 the position is overridden to the first
					// target, 0.1 to the left, whatever the third character said.
					if(_monsterInfo.active_skill_effect_type_id == 1003.ToString()||
					   _monsterInfo.active_skill_effect_type_id == 1005.ToString())
					{
						Debug.Log ("heal");
						Vector3 cccPos = _targetIndexes[0].transform.localPosition;
						cccPos.z = -5.5f;
						cccPos.x = cccPos.x - 0.1f;
						loadMoviePlayManagerSkill.transform.localPosition = cccPos;
					}

				}
				else if(_targetIndexesDummy.Count > 0)
				{
					string emit_pos = _monsterInfo.active_skill_effect_id.Substring(2,1);
					if(emit_pos == "3")
					{
						Debug.Log ("magic");
						Vector3 cccPos = _targetIndexesDummy[0].transform.localPosition;
						cccPos.z = -5.5f;
						loadMoviePlayManagerSkill.transform.localPosition = cccPos;
					}
					else
					{
						Debug.Log ("archerorFiter");
						Vector3 cccPos = this.gameObject.transform.localPosition;
						if(emit_pos == "2")
						{
							cccPos.x = cccPos.x + 0.55f;
						}
						else
						{
							cccPos.x = cccPos.x + 0.1f;
						}
						cccPos.z = -5.5f;
						loadMoviePlayManagerSkill.transform.localPosition = cccPos;
					}

					emit_pos = _monsterInfo.active_skill_effect_id.Substring(1,1);
					if(_monsterInfo.active_skill_effect_type_id == 1003.ToString()||
					   _monsterInfo.active_skill_effect_type_id == 1005.ToString())
					{
						Debug.Log ("heal");
						Vector3 cccPos = _targetIndexesDummy[0].transform.localPosition;
						cccPos.z = -5.5f;
						cccPos.x = cccPos.x - 0.1f;
						loadMoviePlayManagerSkill.transform.localPosition = cccPos;
					}
				}
				else
				{
					// No target of either kind: the effect sits at the caster and a "???" text
					// object is shown over it.
					Vector3 cccPos = this.gameObject.transform.localPosition;
					string emit_pos = _monsterInfo.active_skill_effect_id.Substring(2,1);
					if(emit_pos == "2")
					{
						cccPos.x = cccPos.x + 0.55f;
					}
					else
					{
						cccPos.x = cccPos.x + 0.1f;
					}
					cccPos.z = -5.5f;
					loadMoviePlayManagerSkill.transform.localPosition = cccPos;


					// Viewport x is centred and scaled by 280, y is scaled by 500, and both are
					// then offset. A viewport point of (0.75, 0.5) gives x = 0.25 × 280 − 25 = 45
					// and y = 0.5 × 500 + 40 = 290.
					Vector3 ospPos = _battleCharacterManager.GetCamera().WorldToViewportPoint(this.gameObject.transform.localPosition);
					ospPos.x = ospPos.x - 0.5f;

					ospPos.x = 280.0f * ospPos.x;
					ospPos.y = ospPos.y * 500.0f;

					ospPos.x = ospPos.x - 25;
					ospPos.y = ospPos.y + 40;
					//damageTextobject
					obj = new GameObject( "damagetext" );
					obj.transform.parent = SingletonMonoBehaviourFast< BattleButtonManager >.Instance._battleViewObject.transform;
					obj.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					obj.transform.localPosition = ospPos;
					obj.AddComponent< BattleDamageTextAnimation >();
					obj.GetComponent< BattleDamageTextAnimation >().Init("???",12,false);
				}

				// Added to _playManaPlayerList, the same list that holds the cut-in movie from the
				// earlier call.
				_playManaPlayerList.Add(loadMoviePlayManagerSkill.GetComponent<CriManaPlayManager>());

				// For ally-targeting skills, each target is also recorded in _healCharaList before
				// SetSkillDamageList runs.
				if(_monsterInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
				{
					foreach(GameObject go in _targetIndexes)
					{
						_healCharaList.Add(go.GetComponent<BattleCharacterBase>());
					}
				}
				_comboAttack = 1;

				// Called last, after the targets, dummies and heal list are settled.
				SetSkillDamageList();
				break;
			// Follows the same flow as SKILL, reading the active_sub_skill_* fields for SP, effect
			// type, range, targets and effect id.
			case BATTLE_SET_COMMAND.SUB_SKILL://ミニスキルEXなど
				//クリティカル判定
				_isCritical = false;//enemyは1度だけ判定する
				//自動の時スキル判定
				if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
				{
					if(!_isSkillCutInMoviePlayed)
					{

						//敵の時
						if(_monsterInfo.active_sub_skill_sp != null)
						{
							// Pays the active_sub_skill_sp cost, not the main skill cost.
							if(_battleParameter._sp >= int.Parse (_monsterInfo.active_sub_skill_sp))
							{
								ChangeSp(-int.Parse(_monsterInfo.active_sub_skill_sp), false);
							}
							else
							{
								//自動バトルだったらスキルコマンド設定しちゃって~～の～あああ～ぷっちゃったああああ
								if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
								{
									Debug.Log( "敵がｓｐたりなかったからこうげきにしたよ" );
									_settedCommand = BATTLE_SET_COMMAND.ATTACK;
									//味方いない
									if(int.Parse(_monsterInfo.active_skill_effect_type_id) == 1003)
									{
										_targetIndexes.Clear();
									}
									return false;
								}
							}
						}
					}
				}
				string file_id_head_sub = _monsterInfo.file_id.Substring(0,1);
				if(file_id_head_sub == "2")
				{
					//敵の時
					//自動の時スキル判定
					if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
					{
						//どの効果のスキルでどの効果対象の時に強攻撃にするか
						//味方専用スキルで攻撃キャンセル無しの時に場にモンスターが誰もいなかったら攻撃に切り替える
						if(int.Parse(_monsterInfo.active_sub_skill_effect_type_id) == 1003)
						{
							bool curatate_check = true;
							foreach(BattleCharacterBase enemy in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
							{
								Debug.Log("HP : " + enemy._battleParameter._hp.ToString() + "/" + enemy._monsterInfo.hp);
								if(0 < enemy._battleParameter._hp && enemy._battleParameter._hp != int.Parse(enemy._monsterInfo.hp))
								{
									curatate_check = false;
									break;
								}
							}
							if(curatate_check)
							{
								_settedCommand = BATTLE_SET_COMMAND.ATTACK;
								_targetIndexes.Clear();
								return false;
							}
						}
						//回復効果の味方単体対象スキルの時、もともとの狙いが死んでいたら、通常攻撃へ移行する
						if(int.Parse(_monsterInfo.active_sub_skill_effect_type_id) == 1005 &&
                           int.Parse(_monsterInfo.active_sub_skill_target_range_id) == BATTLE_ATTACK_TARGET_RANGE.ONE &&
						   _targetIndexes.Count == 1 &&
						   _targetIndexes[0].GetComponent<BattleCharacterBase>()._battleParameter._hp > 0)
						{
							_settedCommand = BATTLE_SET_COMMAND.ATTACK;
							//ダミーは使わんと思うけどね
							_targetIndexes.Clear();
							_targetIndexesDummy.Clear();
							return false;
						}
					}
					if(!BattleView._fromRaid)
					{
						if(!_isSkillCutInMoviePlayed)
						{
							//リミットブレイクを非表示に！
							SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleLimitBreakManager().gameObject.SetActive(false);
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
							GameObject moLoadMoviePlayManager = GameObject.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().Init();
							moLoadMoviePlayManager.GetComponent<MeshRenderer>().enabled = false;
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetSpeed ( 1.0f );
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().SetFileModeNew ( Helper.ContentsHandler.CriLocalFilePath( _monsterInfo.file_id.ToString(), 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.CutIn.ToString() ) );
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().Stop();
							moLoadMoviePlayManager.GetComponent<CriManaPlayManager>().Prepare();
							moLoadMoviePlayManager.GetComponent<BoxCollider>().enabled = false;//updateのなかで有効になるので機能している時だけColliderがON
							moLoadMoviePlayManager.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().transform;
							moLoadMoviePlayManager.transform.localScale = new Vector3(1.17f,1.17f * BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1.0f);
							moLoadMoviePlayManager.transform.localPosition = new Vector3(0.0f,0.0f, 2.0f);
							_playManaPlayerList.Add(moLoadMoviePlayManager.GetComponent<CriManaPlayManager>());
							_isSkillCutInMoviePlayed = true;

							SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_CUTIN_MOVING;
							SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime = 0.2f;
							return false;
						}
						_isSkillCutInMoviePlayed = false;
					}
				}
				ThinkSkillTargetCasesForCommandDummy(_monsterInfo.active_sub_skill_target_range_type_id, _monsterInfo.active_sub_skill_target_range_id, _monsterInfo.active_sub_skill_target_type_id, _monsterInfo.active_sub_skill_target_org_id, _monsterInfo.active_sub_skill_effect_type_id);
				ThinkSkillTargetCases(_monsterInfo.active_sub_skill_target_range_type_id, _monsterInfo.active_sub_skill_target_range_id, _monsterInfo.active_sub_skill_target_type_id, _monsterInfo.active_sub_skill_target_org_id, _monsterInfo.active_sub_skill_effect_type_id);

				//_targetIndexesDummyのうち、_targetIndexesに含まれているやつは削除
				List<GameObject> danniLisSub = new List<GameObject>();
				// Same filtering as for the main skill, logging each dummy that is kept.
				for (int i=0;i<_targetIndexesDummy.Count;i++) {
					bool can_this_add = true;
					for(int far=0;far<_targetIndexes.Count;far++)
					{
						if(_targetIndexesDummy[i] == _targetIndexes[far])
						{
							can_this_add = false;
						}
						//死んだ奴も外す
						if(_targetIndexesDummy[i].GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
						{
							can_this_add = false;
						}
					}
					if(can_this_add)
					{
						Debug.Log("dummydamage");
						danniLisSub.Add(_targetIndexesDummy[i]);
					}
				}
				_targetIndexesDummy = danniLisSub;
				//単体対象の攻撃系スキルだった場合はダメージ挿入を行わない
				if(_monsterInfo.active_sub_skill_target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					_targetIndexesDummy.Clear();
				}

				//エフェクトを追加するぜ＾ｑ＾
				Debug.Log ("発動スキルID : " + _monsterInfo.active_skill_effect_id);
				GameObject loadMoviePlayManagerSkillB = GameObject.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				loadMoviePlayManagerSkillB.GetComponent<CriManaPlayManager>().Init();
				loadMoviePlayManagerSkillB.GetComponent<MeshRenderer>().enabled = false;
				loadMoviePlayManagerSkillB.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
				loadMoviePlayManagerSkillB.GetComponent<CriManaPlayManager>().SetFileModeNew ( Helper.ContentsHandler.CriLocalFilePath( _monsterInfo.active_sub_skill_effect_id, 323.ToString(), QuestDungeonViewManager.QuestDungeonLocalData.contents_list, string.Empty ) );
				loadMoviePlayManagerSkillB.GetComponent<CriManaPlayManager>().Stop();
				loadMoviePlayManagerSkillB.GetComponent<CriManaPlayManager>().Prepare();
				loadMoviePlayManagerSkillB.GetComponent<BoxCollider>().enabled = false;//updateのなかで有効になるので機能している時だけColliderがON
				loadMoviePlayManagerSkillB.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.transform;
				loadMoviePlayManagerSkillB.transform.localScale = new Vector3(-3.0f,3.0f,1.0f);
				GameObject objB = null;
				// Placement follows the same rules as for the main skill, using the sub skill
				// effect id.
				if(_targetIndexes.Count > 0)
				{
					string emit_pos = _monsterInfo.active_sub_skill_effect_id.Substring(2,1);
					if(emit_pos == "3")
					{
						Debug.Log ("magic");
						Vector3 cccPos = _targetIndexes[0].transform.localPosition;
						cccPos.z = -5.5f;
						loadMoviePlayManagerSkillB.transform.localPosition = cccPos;
					}
					else
					{
						Debug.Log ("archerorFiter");
						Vector3 cccPos = this.gameObject.transform.localPosition;
						if(emit_pos == "2")
						{
							cccPos.x = cccPos.x + 0.55f;
						}
						else
						{
							cccPos.x = cccPos.x + 0.1f;
						}
						cccPos.z = -5.5f;
						loadMoviePlayManagerSkillB.transform.localPosition = cccPos;
					}

					emit_pos = _monsterInfo.active_sub_skill_effect_id.Substring(1,1);
					if(_monsterInfo.active_sub_skill_effect_type_id == 1003.ToString()||
						_monsterInfo.active_sub_skill_effect_type_id == 1005.ToString())
					{
						Debug.Log ("heal");
						Vector3 cccPos = _targetIndexes[0].transform.localPosition;
						cccPos.z = -5.5f;
						cccPos.x = cccPos.x - 0.1f;
						loadMoviePlayManagerSkillB.transform.localPosition = cccPos;
					}

				}
				else if(_targetIndexesDummy.Count > 0)
				{
					string emit_pos = _monsterInfo.active_sub_skill_effect_id.Substring(2,1);
					if(emit_pos == "3")
					{
						Debug.Log ("magic");
						Vector3 cccPos = _targetIndexesDummy[0].transform.localPosition;
						cccPos.z = -5.5f;
						loadMoviePlayManagerSkillB.transform.localPosition = cccPos;
					}
					else
					{
						Debug.Log ("archerorFiter");
						Vector3 cccPos = this.gameObject.transform.localPosition;
						if(emit_pos == "2")
						{
							cccPos.x = cccPos.x + 0.55f;
						}
						else
						{
							cccPos.x = cccPos.x + 0.1f;
						}
						cccPos.z = -5.5f;
						loadMoviePlayManagerSkillB.transform.localPosition = cccPos;
					}

					emit_pos = _monsterInfo.active_sub_skill_effect_id.Substring(1,1);
					if(_monsterInfo.active_sub_skill_effect_type_id == 1003.ToString()||
						_monsterInfo.active_sub_skill_effect_type_id == 1005.ToString())
					{
						Debug.Log ("heal");
						Vector3 cccPos = _targetIndexesDummy[0].transform.localPosition;
						cccPos.z = -5.5f;
						cccPos.x = cccPos.x - 0.1f;
						loadMoviePlayManagerSkillB.transform.localPosition = cccPos;
					}
				}
				else
				{
					Vector3 cccPos = this.gameObject.transform.localPosition;
					string emit_pos = _monsterInfo.active_sub_skill_effect_id.Substring(2,1);
					if(emit_pos == "2")
					{
						cccPos.x = cccPos.x + 0.55f;
					}
					else
					{
						cccPos.x = cccPos.x + 0.1f;
					}
					cccPos.z = -5.5f;
					loadMoviePlayManagerSkillB.transform.localPosition = cccPos;


					// Same viewport-to-UI mapping as the main skill: x = (vx − 0.5) × 280 − 25 and
					// y = vy × 500 + 40.
					Vector3 ospPos = _battleCharacterManager.GetCamera().WorldToViewportPoint(this.gameObject.transform.localPosition);
					ospPos.x = ospPos.x - 0.5f;

					ospPos.x = 280.0f * ospPos.x;
					ospPos.y = ospPos.y * 500.0f;

					ospPos.x = ospPos.x - 25;
					ospPos.y = ospPos.y + 40;
					//damageTextobject
					objB = new GameObject( "damagetext" );
					objB.transform.parent = SingletonMonoBehaviourFast< BattleButtonManager >.Instance._battleViewObject.transform;
					objB.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					objB.transform.localPosition = ospPos;
					objB.AddComponent< BattleDamageTextAnimation >();
					objB.GetComponent< BattleDamageTextAnimation >().Init("???",12,false);
				}

				_playManaPlayerList.Add(loadMoviePlayManagerSkillB.GetComponent<CriManaPlayManager>());

				// This check uses the sub skill's target type.
				if(_monsterInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
				{
					foreach(GameObject go in _targetIndexes)
					{
						_healCharaList.Add(go.GetComponent<BattleCharacterBase>());
					}
				}
				_comboAttack = 1;

				SetSkillDamageList();
				break;
			case BATTLE_SET_COMMAND.NONE:
				_comboAttack = 1;
				// A skipped turn advances and wraps the index like the no-command case above, then
				// drops the targets.
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
				if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
				{
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
					SingletonMonoBehaviourFast< BattleSequenceControl >.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
				}
				_targetIndexes.Clear();
				return false;
			case BATTLE_SET_COMMAND.ACTION_DISABLE:
				_comboAttack = 1;
				// A disabled action passes the turn the same way.
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter += 1;
				if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
				{
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
				}
				_targetIndexes.Clear();
				return false;
			// A dead enemy unfreezes, advances the turn index without wrapping, and hands control
			// to BATTLE_PLAYING_TIME_WAITING.
			case BATTLE_SET_COMMAND.DEATH:
				_actionFreeze = false;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter++;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
				return false;
			default:
				// Any other command value logs a warning and passes the turn like NONE.
				Debug.LogWarning(_settedCommand.ToString());
				Debug.LogWarning("ありえないはずの条件になってる？");
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter++;
				if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
				{
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter = 0;
					SingletonMonoBehaviourFast< BattleSequenceControl >.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
				}
				_targetIndexes.Clear();
				return false;
			}

			//アクションステータスウィンドウの処理
			if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
			{
				//何をしたか
				if(_settedCommand == BATTLE_SET_COMMAND.ATTACK)
				{
					// Only ATTACK, SKILL or SUB_SKILL reach this point; both skill kinds show
					// "SKILL".
					SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "ATTACK";
				}
				if(_settedCommand == BATTLE_SET_COMMAND.SKILL)
				{
					SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "SKILL";
				}
				if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)
				{
					SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "SKILL";
				}


				//モンスターの情報を表示

				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Init(_monsterInfo, QuestDungeonViewManager.QuestDungeonLocalData.contents_list);

				// In auto battle the window shows this enemy's own monster info.
				SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Open();
			}
			else
			{
				// Outside auto battle the window shows the first target instead, labelled
				// "DAMAGE", and only if that target has _unitInfo.
				if(_targetIndexes.Count > 0)
				{
					if(_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
					{
						//何してたかとかじゃなくて何だったかを調べて、該当するモンスターの情報を表示
						string unit_id = string.Empty;
						if(Api.QuestDungeonApplication._localData.chara_info != null &&
							_targetIndexes[0].GetComponent<BattleCharacterBase>()._isHero)
						{
							// For the hero, unit_id is picked from the chara_id of the first
							// chara_info entry. Any other chara_id leaves it empty and logs a
							// warning.
							if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
							{
								unit_id = 1100020.ToString();
							}
							else if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 2.ToString())
							{
								unit_id = 1100030.ToString();
							}
							else
							{
								Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
							}
							// A hero at zero HP or below gets an empty unit_id.
							if(_targetIndexes[0].GetComponent<BattleCharacterBase>()._heroParameter._hp <= 0)
							{
								unit_id = string.Empty;
							}
						}

						SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "DAMAGE";
						// unit_id stays empty for targets that are not the hero.
						SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Init(_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo, QuestDungeonViewManager.QuestDungeonLocalData.contents_list, unit_id);

						SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Open();
					}
				}
			}
			// True only after a fully prepared attack or skill.
			return true;
		}
	}
}

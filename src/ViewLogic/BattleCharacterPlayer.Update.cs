/*
 * Runs each frame for one player-side battle character. Outside the tutorial it waits for loading
 * to finish. It starts CRI Mana movie effects once Ready and shows their meshes once Playing,
 * spawns floating damage texts for queued hits, fades out and tears down dead units, and returns
 * finished motions to state 0. Hits arrive in parallel lists (targets in _attackCharaList, amounts
 * in _attackValueList, per-attribute aura amounts in _auraValueList), which are drawn, cleared and
 * paired with a _comboAttack reset to 1. Hero and ordinary characters take mirrored branches that
 * differ mainly in which state movie list they read. Counter attacks and aura follow-ups are
 * staged through flags across several frames.
 */
using UnityEngine;

namespace ViewLogic
{
	public partial class BattleCharacterPlayer : BattleCharacterBase
	{
		//	ここから動画マナ
		private void Update()
		{
			// The loading gate applies only outside the tutorial; during the tutorial the frame
			// proceeds even if BattleCharacterManager has not set _loadFinish.
			if (SingletonMonoBehaviourFast<BattleView>.Instance._nowTutorial == false)
			{
				if(!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._loadFinish)
				{
					return;
				}
			}
			//----動画が読み込み終わっているかの確認-----
			CheckPlayendManaPlayer ();

			// These checks run before any Ready/Playing test below, so each list is inspected
			// after its finished players have been handled for this frame.
			CheckHitEffectEndManaPlayer ();

			CheckAuraEffectEndManaPlayer ();

			//	ガードしている時はヒット音を入れる
			if (_settedCommand == BATTLE_SET_COMMAND.GUARD) {
				// While guarding, each hit effect is started the frame it reports Ready, and its
				// MeshRenderer is switched on only once it reports Playing, so no frame of an
				// unstarted movie is drawn.
				for (int i = 0, max = _hitEffectManaPlayerList.Count; i < max; i++) {
					//	ここを同期させるためにエフェクトは上にずらす
					if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
						_hitEffectManaPlayerList [i].Play ();
					}
					if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
						_hitEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
					}
				}
			}


			//	攻撃スキル時のヒット動画開始
			if (_settedCommand == BATTLE_SET_COMMAND.SKILL ||
			    _settedCommand == BATTLE_SET_COMMAND.SUB_SKILL ||
				_limitBreakAfterShowEffect == true) 

			{

				// Skills, sub skills and the post limit-break flag share the guard's pattern: Play
				// on Ready, then enable the renderer once Playing.
				for (int i = 0, max = _hitEffectManaPlayerList.Count; i < max; i++) {
					if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
						_hitEffectManaPlayerList [i].Play ();
					}
					if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
						_hitEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
					}
				}

				//	ダメージのUIを表示
				if(_attackCharaList.Count != 0 && _attackCharaList[0]._state == 0)
				{
					// Runs only when at least one target is queued and the first target's _state
					// is 0; index j pairs each target in _attackCharaList with its amount in
					// _attackValueList, so both lists must stay the same length.
					for (int j = 0, max = _attackCharaList.Count; j < max; j++) 
					{
							//	３D位置をビューポートの位置に変化
							Vector3 cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackCharaList[j].transform.localPosition);

							// Viewport x (0 to 1) is centred and scaled to -140..140, and y (0 to
							// 1) is scaled to 0..500; for example, viewport (0.75, 0.4) becomes
							// local (70, 200) under the battle view object.
							cViewPos.x = cViewPos.x - 0.5f;
							cViewPos.x = 280f * cViewPos.x;
							cViewPos.y = cViewPos.y * 500f;
							//	生成位置の調整
							if(_settedCommand == BATTLE_SET_COMMAND.SKILL && _unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE )
							{
								// A skill aimed at allies shifts the text 30 units right, so the
								// example above lands at x 100.
								cViewPos.x = cViewPos.x + 30;
							}
							if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL && _unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
							{
								cViewPos.x = cViewPos.x + 30;
							}
							// Each number is a new GameObject parented to the battle view; its
							// position is local, which is why the scaled viewport values are
							// assigned directly.
							GameObject cDamageText = new GameObject("damagetext");
							cDamageText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
							cDamageText.transform.localScale = new Vector3(1, 1, 1);
							cDamageText.transform.localPosition = cViewPos;
							cDamageText.AddComponent<BattleDamageTextAnimation>();
						// An effect type id of 1003 is logged as a heal and passes true as the
						// sixth Init argument; every other skill passes false. int.Parse throws if
						// the id string is not numeric.
						if(_settedCommand == BATTLE_SET_COMMAND.SKILL && int.Parse(_unitInfo.active_skill_effect_type_id) ==  1003 )
						{
							cDamageText.GetComponent<BattleDamageTextAnimation>().Init(_attackValueList[j].ToString(),15,true,this,_attackCharaList[j],true,-1);
							Debug.Log ("skillheal = " + _attackValueList[j].ToString());
						}
						else if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL && int.Parse(_unitInfo.active_sub_skill_effect_type_id) ==  1003)
						{
							cDamageText.GetComponent<BattleDamageTextAnimation>().Init(_attackValueList[j].ToString(),15,true,this,_attackCharaList[j],true,-1);
							Debug.Log ("skillheal = " + _attackValueList[j].ToString());
						}
						else
						{
							cDamageText.GetComponent<BattleDamageTextAnimation> ().Init (_attackValueList [j].ToString (), 15, true, this, _attackCharaList [j],false,-1);
							Debug.Log ("skilldamage = " + _attackValueList[j].ToString());
						}
					}
					// After the texts are spawned, the queue is emptied and the combo count reset,
					// so the same hits are not drawn again next frame.
					_comboAttack = 1;
					_attackCharaList.Clear();
					_attackValueList.Clear();
				}


		
			}

			//	主人公死亡判定
			if (Api.QuestDungeonApplication._localData.chara_info != null && _isHero == true)
			{
				// The fade below needs chara_info to exist and this unit to be the hero.
				if(_heroParameter._hp <= 0)
				{
					// _alreadyDieHero is set only in a frame with positive HP, so the fade runs
					// only for a hero seen alive earlier.
					if(_heroCharaAlpha > 0 && _alreadyDieHero)
					{
						if(_criManaMovieMaterialHeroStateList[0].StatusEqual(CriManaPlayManager.Status.Playing))
						{
							// Alpha falls by the frame time only while state movie 0 is Playing;
							// from 1.0 the fade takes about one second of playback.
							_heroCharaAlpha-= Time.deltaTime;
							_HeroStateMotionList[0].GetComponent<MeshRenderer>().material.SetFloat("_Alpha",_heroCharaAlpha);
						}
						// Alpha is clamped to 0; the mesh is hidden and the movie stopped, and the
						// outer check then keeps this from repeating.
						if(_heroCharaAlpha <= 0)
						{
							_heroCharaAlpha = 0;
							_HeroStateMotionList[0].GetComponent<MeshRenderer>().enabled = false;
							_criManaMovieMaterialHeroStateList[0].Stop();
							Debug.Log("主人公死亡判定");
						}
					}
				}
				else
				{
					// Marks the hero as having been alive, which arms the death fade above.
					_alreadyDieHero = true;
				}
			}



			//	味方が死んだ時と死体の表示
			if (_battleParameter._hp <= 0 && _state == 0) 
			{
				// The dead-unit path runs only in state 0; a unit at 0 HP in another state keeps
				// going through the normal logic until it returns to 0.
				_isActionNow = false;
				if (_hpGaugeObject != null) 
				{
					// The HP gauge is destroyed only after its first child's TweenAlpha has faded
					// to 0 or below; the field is then nulled so the check is skipped on later
					// frames.
					if(_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().value <= 0)
					{
					Destroy (_hpGaugeObject);
					_hpGaugeObject = null;
					}
				}

				//	プレイマナプレイヤー片付け
				if (_playManaPlayerList.Count != 0) {
					// Each player hands its own GameObject to SetDestroyGameObject, and clearing
					// the list means later frames skip this block.
					foreach (CriManaPlayManager criManaPlayManager in _playManaPlayerList) {
						criManaPlayManager.SetDestroyGameObject (criManaPlayManager.gameObject);
					}
					_playManaPlayerList.Clear ();
				}

				//	バフマナプレイヤー片付け
				if (_auraEffectManaPlayerList.Count != 0) {
					// Null entries are skipped here, as they are everywhere
					// _auraEffectManaPlayerList is read.
					foreach (CriManaPlayManager criManaPlayManager in _auraEffectManaPlayerList) {
						if (criManaPlayManager != null) {
							criManaPlayManager.SetDestroyGameObject (criManaPlayManager.gameObject);
						}
					}
					_auraEffectManaPlayerList.Clear ();
				}

				// Like the hero, the fade needs a frame with positive HP first.
				// ChangeStateDelayUpdateCheck is called here because the return below skips its
				// regular call.
				if (_CharaAlpha > 0 && _alreadyDieChara) {
					ChangeStateDelayUpdateCheck ();
					_CharaAlpha -= Time.deltaTime;
					if (_CharaAlpha <= 0) {
						_CharaAlpha = 0;
						_characterStateMotionList [0].GetComponent<MeshRenderer> ().enabled = false;
						_criManaMovieMaterialCharaStateList [0].Stop ();
						Debug.Log ("ディズ死亡判定");
					}
					// _state is 0 inside this block, so this writes the same material whose
					// renderer index 0 controls.
					_characterStateMotionList [_state].GetComponent<MeshRenderer> ().material.SetFloat ("_Alpha", _CharaAlpha);
				}
				// The death movie is started once Ready and drawn once Playing, the same two-step
				// pattern the effects use.
				if (null != _DeathMovie) {
					if (_DeathMovie.GetComponent<CriManaPlayManager> ().StatusEqual (CriManaPlayManager.Status.Playing)) {
						_DeathMovie.GetComponent<MeshRenderer> ().enabled = true;
					}
					if (_DeathMovie.GetComponent<CriManaPlayManager> ().StatusEqual (CriManaPlayManager.Status.Ready)) {
						_DeathMovie.GetComponent<CriManaPlayManager> ().Play ();
					}
				}

				// Returning here skips counter attacks, the state check, damage display and
				// StatusShowUpdate for a dead unit in state 0.
				return;
			} 
			else if(_battleParameter._hp > 0)
			{
				// Arms the character fade above; it is never reset in this method.
				_alreadyDieChara = true;
			}


			// Counter attacks are processed only outside auto battle.
			if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle == false) {
				CounterAttack ();
			}




			// 状態遷移の確認（ほかスレッドで走っているので、遅延で実行する）
			ChangeStateDelayUpdateCheck();
		
				
				//	ステートがATTACKの時
				//	ATTACKモーション終了直前のフレームで、キャラクターが攻撃エフェクトを表示する
				//	ほかスレッドでモーション制御しているので、アニメーションで表示タイミング決めるとパフォーマンスが
				//	ちょっと悪かったりする
				//	まあぶっちゃけあんまり変わらないんだけど・・・・	
				if (_isHero && _heroParameter._hp > 0) {
					// Uses the hero's attack movie (index 1) whatever the current state. Its time
					// is scaled by 1e-6 and must exceed 0.4, so a raw time of 400,001 passes and
					// 400,000 does not.
					if (_criManaMovieMaterialHeroStateList [1].GetTime () * 1e-6f > 0.4f) {
						// Effects attach to the attack motion only while the state is 1.
						if (_state == 1) {
							//	ヒットマナプレイヤー表示
							for (int i = 0, max = _hitEffectManaPlayerList.Count; i < max; i++) {
								//	ここを同期させるためにエフェクトは上にずらす
								if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
									_hitEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
								}
								if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
									_hitEffectManaPlayerList [i].Play ();
								}
							}
							//	バフマナプレイヤー表示
							for (int i = 0, max = _auraEffectManaPlayerList.Count; i < max; i++) {
								if (_auraEffectManaPlayerList [i] != null) {
									if (_auraEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
										_auraEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
									}
									if (_auraEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
										_auraEffectManaPlayerList [i].Play();

										//サウンドが未再生ならサウンドを流す
										if (_auraTargetSoundPlay) {
											// The flag is cleared before the cue plays, so the
											// aura sound fires once even when several aura players
											// become Ready in the same frame. int.Parse throws on
											// a non-numeric sound_id.
											_auraTargetSoundPlay = false;
											CriSoundEffectManager.seSkillPlayCue (int.Parse (_auraInfo.sound_id));
										}

									}
								}
							}
						}
						// A counter attack needs both the flag and a target; with the target null
						// the flag stays set and nothing is drawn.
						if (_CounterAttackAction) {
							if (_CounterAttackChara != null) {
								//	ヒットマナプレイヤー表示
								for (int i = 0, max = _hitEffectManaPlayerList.Count; i < max; i++) {
									//	ここを同期させるためにエフェクトは上にずらす
									if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
										_hitEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
									}
									if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
										_hitEffectManaPlayerList [i].Play ();
									}
								}
								//	バフマナプレイヤー表示
								for (int i = 0, max = _auraEffectManaPlayerList.Count; i < max; i++) {
									if (_auraEffectManaPlayerList [i] != null) {
										if (_auraEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
											_auraEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
										}
										if (_auraEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
											_auraEffectManaPlayerList [i].Play();

										//サウンドが未再生ならサウンドを流す
										if (_auraTargetSoundPlay) {
																	_auraTargetSoundPlay = false;
											CriSoundEffectManager.seSkillPlayCue (int.Parse (_auraInfo.sound_id));
										}

									}
									}
								}

								//	パフォーマンス向上のため交代の攻撃モーションより少し速めにダメージを表示
								if(_auraPlayWaitOneTime == false)
								{
									//	ダメージのUIを表示
									Vector3 cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_CounterAttackChara.transform.localPosition);
									
									// Same viewport-to-local mapping as the skill damage texts,
									// applied to the counter target.
									cViewPos.x = cViewPos.x - 0.5f;
									cViewPos.x = 280f * cViewPos.x;
									cViewPos.y = cViewPos.y * 500f;
									GameObject cDamageText = new GameObject ("damagetext");
									cDamageText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
									cDamageText.transform.localScale = new Vector3 (1, 1, 1);
									cDamageText.transform.localPosition = cViewPos;
									cDamageText.AddComponent<BattleDamageTextAnimation> ();
									// The counter text uses the same size of 15 as other hit
									// numbers. Aura numbers below use 10.
									cDamageText.GetComponent<BattleDamageTextAnimation> ().Init (_CounterAttackDamage.ToString (), 15, true, this, _CounterAttackChara,false);
									//	オーラエフェクトがあり、それがダメージを与えるなら
									if (_auraEffectSelf != null && _auraValueList.Count > 0) {
										//	属性ごとに
										for (int i = 0; i < _auraInfo.attribute_id.Length; i++) {
											cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_CounterAttackChara.transform.localPosition);
											cViewPos.x = cViewPos.x - 0.5f;
											cViewPos.x = 280f * cViewPos.x;
											cViewPos.y = cViewPos.y * 500f;
											GameObject cAuraDamageText = new GameObject ("damagetext");
											cAuraDamageText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
											cAuraDamageText.transform.localScale = new Vector3 (1, 1, 1);
											// Each aura attribute text sits 30 units higher than
											// the previous one, so for two attributes they are at
											// +30 and +60. _auraValueList[i] is read for every
											// character of attribute_id, so it needs at least that
											// many entries.
											cViewPos.y = cViewPos.y + 30 * (i + 1);
											cAuraDamageText.transform.localPosition = cViewPos;
											cAuraDamageText.AddComponent<BattleDamageTextAnimation> ();
											// Each character of _auraInfo.attribute_id is treated
											// as one attribute. The unit's own attribute_id is
											// swapped to that character for the Init call and
											// restored afterwards from skillkey, so it keeps its
											// own value once the loop ends.
											string skillkey = _unitInfo.attribute_id;
											_unitInfo.attribute_id = _auraInfo.attribute_id.Substring (i, 1);
											BattleCharacterBase unit = new BattleCharacterBase ();
											unit._unitInfo = new Api.QuestDungeonEntity.UnitInfo ();
											unit._unitInfo.style_type_id = _unitInfo.style_type_id;
											unit._unitInfo.attribute_id = _auraInfo.attribute_id.Substring (i, 1);
											cAuraDamageText.GetComponent<BattleDamageTextAnimation> ().Init (_auraValueList [i].ToString (), 10, true, this, _CounterAttackChara.GetComponent<BattleCharacterBase> (), false);
											_unitInfo.attribute_id = skillkey;
										}
									}
									// Clearing every counter field, including
									// _CounterAttackAction, ends the counter sequence, so the next
									// frame draws nothing more for it.
									_auraValueList.Clear ();
									_CounterAttackTime = 0;
									_CounterAttackChara = null;
									_CounterAttackDamage = 0;
									_CounterAttackAction = false;

									Debug.Log ("カウンターキャラぬるった");
								}
							}
						}
					

						//	ダメージのUIを表示
						if (_attackCharaList.Count > 0 && _settedCommand == BATTLE_SET_COMMAND.ATTACK) {

							//	みんなの攻撃数
							for (int j = 0, max = _attackCharaList.Count; j < max; j++) {
								//	通常攻撃を入れたフラグのコンボ回数スキルは追加の通常攻撃が起きるように
								for (int k = 0; k < _comboAttack; k++) {
									//	３D位置をビューポートの位置に変化
									Vector3 cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackCharaList [j].transform.localPosition);
								
										// Each target's amount is drawn _comboAttack times at the
										// same spot, so with a combo of 3 and two targets, six
										// texts are spawned before the reset below.
										cViewPos.x = cViewPos.x - 0.5f;
										cViewPos.x = 280f * cViewPos.x;
										cViewPos.y = cViewPos.y * 500f;
										GameObject cDamageText = new GameObject ("damagetext");
										cDamageText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
										cDamageText.transform.localScale = new Vector3 (1, 1, 1);
										cDamageText.transform.localPosition = cViewPos;
										cDamageText.AddComponent<BattleDamageTextAnimation> ();
										cDamageText.GetComponent<BattleDamageTextAnimation> ().Init (_attackValueList [j].ToString (), 15, true, this, _attackCharaList [j],false);
								}
								//	オーラエフェクトがあり、それがダメージを与えるなら
								if (_auraEffectSelf != null && _auraValueList.Count > 0) {
									//	属性ごとに
									for (int i = 0; i < _auraInfo.attribute_id.Length; i++) {
										Vector3 cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackCharaList [j].transform.localPosition);
										cViewPos.x = cViewPos.x - 0.5f;
										cViewPos.x = 280f * cViewPos.x;
										cViewPos.y = cViewPos.y * 500f;
										GameObject cAuraDamageText = new GameObject ("damagetext");
										cAuraDamageText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
										cAuraDamageText.transform.localScale = new Vector3 (1, 1, 1);
										if (BattleView._fromRaid) {
											//	キャラごとの座標
											if (1 == int.Parse (_unitInfo.style_type_id)) {
												// In raid battles the aura text uses the stored
												// per-target position: directly when style_type_id
												// parses to 1, otherwise offset by the target's
												// local position. Index j needs
												// _attackPositionForAuraList to be at least as long
												// as the target list.
												cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackPositionForAuraList [j]);
											} else {
												cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackPositionForAuraList [j] + _attackCharaList [j].transform.localPosition);
											}
											cViewPos.x = cViewPos.x - 0.5f;
											cViewPos.x = 280f * cViewPos.x;
											cViewPos.y = cViewPos.y * 500f;
										}
										// The raid position is computed after the default one, so
										// the raid path overwrites it before the per-attribute
										// lift is added.
										cViewPos.y = cViewPos.y + 30 * (i + 1);
										cAuraDamageText.transform.localPosition = cViewPos;
										cAuraDamageText.AddComponent<BattleDamageTextAnimation> ();
										string skillkey = _unitInfo.attribute_id;
										_unitInfo.attribute_id = _auraInfo.attribute_id.Substring (i, 1);
										BattleCharacterBase unit = new BattleCharacterBase ();
										unit._unitInfo = new Api.QuestDungeonEntity.UnitInfo ();
										unit._unitInfo.style_type_id = _unitInfo.style_type_id;
										unit._unitInfo.attribute_id = _auraInfo.attribute_id.Substring (i, 1);
										cAuraDamageText.GetComponent<BattleDamageTextAnimation> ().Init (_auraValueList [i].ToString (), 10, true, this, _attackCharaList [j].GetComponent<BattleCharacterBase> (), false);
										_unitInfo.attribute_id = skillkey;
									}
								}
							}

							//	ダメージ表示の時クリティカルだったら画面を揺らす
							if (_isCritical) {
								// Auto battle shakes the camera for the arena duration, and manual
								// battles for the normal one.
								if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
									SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera (BattleTypeConstFloats.BattleArenaShakeTime);
								} else {
									SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera (BattleTypeConstFloats.BattleShakeTime);	
								}
								
							}

							// The hero branch drains the queue only for the ATTACK command.
							_comboAttack = 1;
							_attackCharaList.Clear ();
							_attackValueList.Clear ();
							_auraValueList.Clear ();


						}
					}

					// インターバルが終わっていれば次のステートへ（注：アニメーション切り替えの瞬間ステートはDAMGEDに入っている）
					//自動バトルの時は待機しない
					if (_damageMotionPlayEnd && _state == 2) {
						// Leaving the damaged state (2) needs _damageMotionPlayEnd; the else-if
						// below instead ends any state whose movie has reached PlayEnd.
						_damageMotionPlayEnd = false;

						// 行動終了
						_isActionNow = false;

						// The unit returns to state 0 before any follow-up is queued.
						ChangeState (0);
						//	主人公用オーラ処理
						if (_auraPlayWaitOneTime && _CounterAttackChara != null) {
							Debug.Log ("主人公　追撃したよ");
							// A deferred aura follow-up restarts the action. Clearing
							// _auraPlayWaitOneTime lets the counter-damage block above draw it in
							// a later frame, once the attack movie passes the time threshold.
							_isActionNow = true;
							_counterEffectPrepare = true;
							_auraPlayWaitOneTime = false;

							CreateAuraEffectSelf ();
							CreateAuraEffectTarget (0);

						}

						// 回復させる場合
						if (_healCharaList.Count > 0) {

							// Each entry's ID is compared with this unit's, and the list is then
							// emptied so the same entries are not seen again.
							foreach (BattleCharacterBase unit in _healCharaList) {
								if (unit.GetComponent<BattleCharacterBase> ()._battleParameter._ID == _battleParameter._ID) {
								}
							}
							_healCharaList.Clear ();
						}
					} else if (_criManaMovieMaterialHeroStateList [_state] != null && _criManaMovieMaterialHeroStateList [_state].StatusEqual (CriManaPlayManager.Status.PlayEnd)) {

						_damageMotionPlayEnd = false;

						// 行動終了
						_isActionNow = false;

						ChangeState (0);
						//	主人公用オーラ処理
						if (_auraPlayWaitOneTime && _CounterAttackChara != null) {
							Debug.Log ("主人公　追撃したよ");
							_isActionNow = true;
							_counterEffectPrepare = true;
							_auraPlayWaitOneTime = false;

							CreateAuraEffectSelf ();
							CreateAuraEffectTarget (0);

						}

						// 回復させる場合
						if (_healCharaList.Count > 0) {

							foreach (BattleCharacterBase unit in _healCharaList) {
								if (unit.GetComponent<BattleCharacterBase> ()._battleParameter._ID == _battleParameter._ID) {
								}
							}
							_healCharaList.Clear ();
						}
					}
				} else {
					// The non-hero branch mirrors the hero one but reads
					// _criManaMovieMaterialCharaStateList, with the same 0.4 threshold on state
					// movie 1.
					if (_criManaMovieMaterialCharaStateList [1].GetTime () * 1e-6f > 0.4f) {
						if (_state == 1) {
							//	ヒットマナプレイヤー表示
							for (int i = 0, max = _hitEffectManaPlayerList.Count; i < max; i++) {
								//	ここを同期させるためにエフェクトは上にずらす
								if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
									_hitEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
								}
								if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
									_hitEffectManaPlayerList [i].Play ();
								}
							}
							//	バフマナプレイヤー表示
							for (int i = 0, max = _auraEffectManaPlayerList.Count; i < max; i++) {
								if (_auraEffectManaPlayerList [i] != null) {
									if (_auraEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
										_auraEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
									}
									if (_auraEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
										_auraEffectManaPlayerList [i].Play();
										//サウンドが未再生ならサウンドを流す
										if (_auraTargetSoundPlay) {
											_auraTargetSoundPlay = false;
											CriSoundEffectManager.seSkillPlayCue (int.Parse (_auraInfo.sound_id));
										}
									}
								}
							}
						}
						// The counter handling matches the hero branch; the extra log marks a
						// Ready hit effect being started.
						if (_CounterAttackAction) {
							if (_CounterAttackChara != null) {
								//	ヒットマナプレイヤー表示
								for (int i = 0, max = _hitEffectManaPlayerList.Count; i < max; i++) {
									//	ここを同期させるためにエフェクトは上にずらす
									if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
										_hitEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
									}
									if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
										Debug.Log ("モーション終わったのでノーマル表示");
										_hitEffectManaPlayerList [i].Play ();
									}
								}
								//	バフマナプレイヤー表示
								for (int i = 0, max = _auraEffectManaPlayerList.Count; i < max; i++) {
									if (_auraEffectManaPlayerList [i] != null) {
										if (_auraEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
											_auraEffectManaPlayerList [i].GetComponent<MeshRenderer>().enabled = true;
										}
										if (_auraEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) {
											_auraEffectManaPlayerList [i].Play();

										//サウンドが未再生ならサウンドを流す
										if (_auraTargetSoundPlay) {
																	_auraTargetSoundPlay = false;
											CriSoundEffectManager.seSkillPlayCue (int.Parse (_auraInfo.sound_id));
										}

									}
									}
								}

								//	パフォーマンス向上のため交代の攻撃モーションより少し速めにダメージを表示
								if(_auraPlayWaitOneTime == false)
								{
									//	ダメージのUIを表示
									Vector3 cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_CounterAttackChara.transform.localPosition);
									
									cViewPos.x = cViewPos.x - 0.5f;
									cViewPos.x = 280f * cViewPos.x;
									cViewPos.y = cViewPos.y * 500f;
									GameObject cDamageText = new GameObject ("damagetext");
									cDamageText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
									cDamageText.transform.localScale = new Vector3 (1, 1, 1);
									cDamageText.transform.localPosition = cViewPos;
									cDamageText.AddComponent<BattleDamageTextAnimation> ();
									cDamageText.GetComponent<BattleDamageTextAnimation> ().Init (_CounterAttackDamage.ToString (), 15, true, this, _CounterAttackChara,false);
									//	オーラエフェクトがあり、それがダメージを与えるなら
									if (_auraEffectSelf != null && _auraValueList.Count > 0) {
										//	属性ごとに
										for (int i = 0; i < _auraInfo.attribute_id.Length; i++) {
											cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_CounterAttackChara.transform.localPosition);
											cViewPos.x = cViewPos.x - 0.5f;
											cViewPos.x = 280f * cViewPos.x;
											cViewPos.y = cViewPos.y * 500f;
											GameObject cAuraDamageText = new GameObject ("damagetext");
											cAuraDamageText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
											cAuraDamageText.transform.localScale = new Vector3 (1, 1, 1);
											cViewPos.y = cViewPos.y + 30 * (i + 1);
											cAuraDamageText.transform.localPosition = cViewPos;
											cAuraDamageText.AddComponent<BattleDamageTextAnimation> ();
											string skillkey = _unitInfo.attribute_id;
											_unitInfo.attribute_id = _auraInfo.attribute_id.Substring (i, 1);
											BattleCharacterBase unit = new BattleCharacterBase ();
											unit._unitInfo = new Api.QuestDungeonEntity.UnitInfo ();
											unit._unitInfo.style_type_id = _unitInfo.style_type_id;
											unit._unitInfo.attribute_id = _auraInfo.attribute_id.Substring (i, 1);
											cAuraDamageText.GetComponent<BattleDamageTextAnimation> ().Init (_auraValueList [i].ToString (), 10, true, this, _CounterAttackChara.GetComponent<BattleCharacterBase> (), false);
											_unitInfo.attribute_id = skillkey;
										}
									}
									_auraValueList.Clear ();
									_CounterAttackTime = 0;
									_CounterAttackChara = null;
									_CounterAttackDamage = 0;
									_CounterAttackAction = false;

									Debug.Log ("カウンターキャラぬるった");
								}
							}
						}
						//	ダメージのUIを表示
						if (_attackCharaList.Count > 0) {

							//	みんなの攻撃数
							for (int j = 0, max = _attackCharaList.Count; j < max; j++) {
								//	通常攻撃を入れたフラグのコンボ回数スキルは追加の通常攻撃が起きるように
								for (int k = 0; k < _comboAttack; k++) {
									//	３D位置をビューポートの位置に変化
									Vector3 cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackCharaList [j].transform.localPosition);

										cViewPos.x = cViewPos.x - 0.5f;
										cViewPos.x = 280f * cViewPos.x;
										cViewPos.y = cViewPos.y * 500f;
										//	攻撃位置をの調整
										if (BattleView._fromRaid && _attackPositionList.Count - 1 >= j) {
											// In raids, a stored attack position replaces the
											// computed one whenever index j exists. It is used as
											// a local position without viewport mapping, and this
											// branch drains the queue whatever the command.
											cViewPos = _attackPositionList [j];
										}
										GameObject cDamageText = new GameObject ("damagetext");
										cDamageText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
										cDamageText.transform.localScale = new Vector3 (1, 1, 1);
										cDamageText.transform.localPosition = cViewPos;

										cDamageText.AddComponent<BattleDamageTextAnimation> ();

										cDamageText.GetComponent<BattleDamageTextAnimation> ().Init (_attackValueList [j].ToString (), 15, true, this, _attackCharaList [j],false);
								}
								//	オーラエフェクトがあり、それがダメージを与えるなら
								if (_auraEffectSelf != null && _auraValueList.Count > 0) {
									//	属性ごとに
									for (int i = 0; i < _auraInfo.attribute_id.Length; i++) {
										Vector3 cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackCharaList [j].transform.localPosition);
										cViewPos.x = cViewPos.x - 0.5f;
										cViewPos.x = 280f * cViewPos.x;
										cViewPos.y = cViewPos.y * 500f;
										GameObject cAuraDamageText = new GameObject ("damagetext");
										cAuraDamageText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
										cAuraDamageText.transform.localScale = new Vector3 (1, 1, 1);
										if (BattleView._fromRaid) {
											//	キャラごとの座標
											if (1 == int.Parse (_unitInfo.style_type_id)) {
												cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackPositionForAuraList [j]);
												cViewPos.x = cViewPos.x - 0.5f;
												cViewPos.x = 280f * cViewPos.x;
												cViewPos.y = cViewPos.y * 500f;
											} else {
												cViewPos = _battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackPositionForAuraList [j] + _attackCharaList [j].transform.localPosition);
												cViewPos.x = cViewPos.x - 0.5f;
												cViewPos.x = 280f * cViewPos.x;
												cViewPos.y = cViewPos.y * 500f;
											}
										}
										// Non-hero aura texts are stacked 25 units apart rather
										// than 30.
										cViewPos.y = cViewPos.y + 25 * (i + 1);
										cAuraDamageText.transform.localPosition = cViewPos;
										cAuraDamageText.AddComponent<BattleDamageTextAnimation> ();
										string skillkey = _unitInfo.attribute_id;
										_unitInfo.attribute_id = _auraInfo.attribute_id.Substring (i, 1);
										BattleCharacterBase unit = new BattleCharacterBase ();
										unit._unitInfo = new Api.QuestDungeonEntity.UnitInfo ();
										unit._unitInfo.style_type_id = _unitInfo.style_type_id;
										unit._unitInfo.attribute_id = _auraInfo.attribute_id.Substring (i, 1);
										cAuraDamageText.GetComponent<BattleDamageTextAnimation> ().Init (_auraValueList [i].ToString (), 10, true, this, _attackCharaList [j].GetComponent<BattleCharacterBase> (), false);
										_unitInfo.attribute_id = skillkey;
									}
								}
							}

							//	ダメージ表示の時クリティカルだったら画面を揺らす
							if (_isCritical) {
								// The shake and queue reset below match the hero branch.
								if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
									SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera (BattleTypeConstFloats.BattleArenaShakeTime);
								} else {
									SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera (BattleTypeConstFloats.BattleShakeTime);	
								}
								
							}

							_comboAttack = 1;
							_attackCharaList.Clear ();
							_attackValueList.Clear ();
							_auraValueList.Clear ();
						}
					}

					// インターバルが終わっていれば次のステートへ（注：アニメーション切り替えの瞬間ステートはDAMGEDに入っている）
					//自動バトルの時は待機しない
					if (_damageMotionPlayEnd && _state == 2) {
						// The return to state 0 matches the hero branch, except that the follow-up
						// is not logged.
						_damageMotionPlayEnd = false;

						// 行動終了
						_isActionNow = false;

						ChangeState (0);
						//	主人公用オーラ処理
						if (_auraPlayWaitOneTime && _CounterAttackChara != null) {
							_isActionNow = true;
							_counterEffectPrepare = true;
							_auraPlayWaitOneTime = false;

							CreateAuraEffectSelf ();
							CreateAuraEffectTarget (0);

						}

						// 回復させる場合
						if (_healCharaList.Count > 0) {

							foreach (BattleCharacterBase unit in _healCharaList) {
								if (unit.GetComponent<BattleCharacterBase> ()._battleParameter._ID == _battleParameter._ID) {
								}
							}
							_healCharaList.Clear ();
						}
					} else if (_criManaMovieMaterialCharaStateList [_state] != null && _criManaMovieMaterialCharaStateList [_state].StatusEqual (CriManaPlayManager.Status.PlayEnd)) {

						// Runs when state 2 has not been confirmed ended but the current state's
						// movie has reached PlayEnd.
						_damageMotionPlayEnd = false;

						// 行動終了
						_isActionNow = false;

						ChangeState (0);
						//	主人公用オーラ処理
						if (_auraPlayWaitOneTime && _CounterAttackChara != null) {
							_isActionNow = true;
							_counterEffectPrepare = true;
							_auraPlayWaitOneTime = false;

							CreateAuraEffectSelf ();
							CreateAuraEffectTarget (0);

						}

						// 回復させる場合
						if (_healCharaList.Count > 0) {

							foreach (BattleCharacterBase unit in _healCharaList) {
								if (unit.GetComponent<BattleCharacterBase> ()._battleParameter._ID == _battleParameter._ID) {
								}
							}
							_healCharaList.Clear ();
						}
					}
				}
			// Runs every frame that did not return early for loading or for a dead unit in state
			// 0.
			StatusShowUpdate ();
		}


	}
}

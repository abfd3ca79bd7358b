/*
 * Applies HP changes, drives per-state movie playback, and triggers the limit-break sequence for a
 * player-side battle character. That character is either the living hero, which uses
 * _heroParameter and the hero movie lists, or a regular unit, which uses _battleParameter and the
 * chara lists. The hero branch is taken only while _isHero is set and hero HP is above 0, so a
 * downed hero falls through to the unit fields. ChangeHp clamps HP, refreshes the header icon and
 * handles death; guarded hits add limit-break points, which LimitBreakCheck spends once they reach
 * 5. ChangeState records the new state but starts its movie only if it is already Ready.
 * ChangeStateDelayUpdateCheck advances with Time.deltaTime, so it must be called every frame: it
 * runs the damage shake, re-prepares stopped movies, plays the pending one and toggles the
 * MeshRenderers.
 */
using System;
using UnityEngine;
using ButtonManager;
namespace ViewLogic{
	public partial class BattleCharacterPlayer : BattleCharacterBase {

		/// <summary>
		/// Does nothing unless BattleView._fromAutoBattle is set. Each call rebuilds the floating
		/// gauge from the prefab under the BattleView object and sets up fade tweens on its first
		/// four children, so the prefab must have at least four children with TweenAlpha, and
		/// children 0 and 1 must also have a UISprite.
		/// </summary>
		public override void CreateHPGauge(bool reset = false){
			if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
				// The old gauge is destroyed first so that repeated calls never leave stacked
				// gauges behind.
				if (_hpGaugeObject != null) {
					UnityEngine.Object.Destroy (_hpGaugeObject);
					_hpGaugeObject = null;
				}
				var gauge = UnityEngine.Object.Instantiate (Resources.Load ("Prefab/UseBasePrefab/BattleHPGauge")) as GameObject;
				gauge.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.gameObject.transform;
				gauge.transform.localScale = new Vector3 (1f, 1f, 1f);
				// Maps the viewport point to local offsets: x is centred on 0 and scaled by 280,
				// and y is scaled by 500. For example, viewport (0.75, 0.4) gives x = 0.25*280 -
				// 30 + 85 = 125 and y = 0.4*500 + 10 + 32 = 242.
				Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager> .Instance.GetCamera ().WorldToViewportPoint (transform.localPosition);
				position.x = position.x - 0.5f;
				position.x = 280 * position.x;
				position.y = position.y * 500;
				//位置調整
				position.x = position.x - 30f;
				if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
					position.x = position.x + 85f;
					position.y = position.y + 10f;
				}
				position.y = position.y + 32f;
				gauge.transform.localPosition = position;

				// The field is set before the child setup below, and ChangeHp uses a non-null
				// _hpGaugeObject to decide whether to update this gauge.
				_hpGaugeObject = gauge;

				// The header status icon component is reused on the gauge and initialised with the
				// unit's level.
				_hpGaugeObject.GetComponent<BattleUnitHeaderStatusIcon>().Init(_unitInfo.unit_lv);

				// Children 0 and 1 are anchored on their right edge and mirrored horizontally.
				_hpGaugeObject.transform.GetChild(0).GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
				_hpGaugeObject.transform.GetChild(0).GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
				_hpGaugeObject.transform.GetChild(1).GetComponent<UISprite>().pivot = UIWidget.Pivot.Right;
				_hpGaugeObject.transform.GetChild(1).GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;

				// All four children fade from fully opaque to fully transparent.
				_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().from = 1.0f;
				_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().from = 1.0f;

				_hpGaugeObject.transform.GetChild(2).GetComponent<TweenAlpha>().from = 1.0f;
				_hpGaugeObject.transform.GetChild(3).GetComponent<TweenAlpha>().from = 1.0f;

				_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().to = 0.0f;
				_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().to = 0.0f;

				_hpGaugeObject.transform.GetChild(2).GetComponent<TweenAlpha>().to = 0.0f;
				_hpGaugeObject.transform.GetChild(3).GetComponent<TweenAlpha>().to = 0.0f;

				// Children 0 and 1 get a 2 second fade here, and the reset branch below overrides
				// it.
				_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().duration = 2.0f;
				_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().duration = 2.0f;

				// With reset, all four durations become 0 so the fade finishes at once. Otherwise
				// children 2 and 3 also fade over 2 seconds.
				if(reset){
					_hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().duration = 0.0f;
					_hpGaugeObject.transform.GetChild(1).GetComponent<TweenAlpha>().duration = 0.0f;

					_hpGaugeObject.transform.GetChild(2).GetComponent<TweenAlpha>().duration = 0.0f;
					_hpGaugeObject.transform.GetChild(3).GetComponent<TweenAlpha>().duration = 0.0f;
				}else{
					_hpGaugeObject.transform.GetChild(2).GetComponent<TweenAlpha>().duration = 2.0f;
					_hpGaugeObject.transform.GetChild(3).GetComponent<TweenAlpha>().duration = 2.0f;
				}
			
				if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
					// Each tween is rewound to its from value (alpha 1) before it plays, so the
					// fade always starts visible.
					_hpGaugeObject.transform.GetChild (0).GetComponent<TweenAlpha>().ResetToBeginning ();
					_hpGaugeObject.transform.GetChild (1).GetComponent<TweenAlpha>().ResetToBeginning ();
					_hpGaugeObject.transform.GetChild (2).GetComponent<TweenAlpha>().ResetToBeginning ();
					_hpGaugeObject.transform.GetChild (3).GetComponent<TweenAlpha>().ResetToBeginning ();
					_hpGaugeObject.transform.GetChild (0).GetComponent<TweenAlpha> ().PlayForward ();
					_hpGaugeObject.transform.GetChild (1).GetComponent<TweenAlpha> ().PlayForward ();
					_hpGaugeObject.transform.GetChild (2).GetComponent<TweenAlpha> ().PlayForward ();
					_hpGaugeObject.transform.GetChild (3).GetComponent<TweenAlpha> ().PlayForward ();
				} else {
					
					_hpGaugeObject.transform.GetChild (0).GetComponent<TweenAlpha>().value = 0.0f;
					_hpGaugeObject.transform.GetChild (1).GetComponent<TweenAlpha>().value = 0.0f;
					_hpGaugeObject.transform.GetChild (2).GetComponent<TweenAlpha>().value = 0.0f;
					_hpGaugeObject.transform.GetChild (3).GetComponent<TweenAlpha>().value = 0.0f;
				}


			}
		}
		/// <summary>
		/// hpValue is a signed delta: negative is damage, positive is healing. The hero path runs
		/// for a living hero unless disableHero is set. The unit path runs only if unit HP is above
		/// 0 or isAlreadyDeathCalculate is true; otherwise the call changes nothing. hateIndex and
		/// hateAdd are not read in this method.
		/// </summary>
		public override void ChangeHp (int hpValue, bool disableHero = false, int hateIndex = 0, bool hateAdd = true, bool SwoonHeal = true, bool isDeath = true, bool isAlreadyDeathCalculate = false){

			if (_isHero && 0 < _heroParameter._hp && ! disableHero) {
				int style_hp = 0;
				int style_sp = 0;
				int style_atk = 0;
				int style_def = 0;
				int style_agi = 0;
				int style_mag = 0;
				// A linear search finds the first style_status entry matching the unit's style
				// type. If none matches, every style bonus stays 0, so the hero's max HP is just
				// chara_info[0].hp.
				for (int i = 0; i < Api.QuestDungeonApplication._localData.style_status.Count; i++) {
					if(Api.QuestDungeonApplication._localData.style_status[i].style_type_id == _unitInfo.style_type_id){
						// int.Parse throws a FormatException if any of these stat strings is not
						// numeric.
						style_hp = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].hp);
						style_sp = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].sp);
						style_atk = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].atk);
						style_def = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].def);
						style_agi = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].agi);
						style_mag = int.Parse(Api.QuestDungeonApplication._localData.style_status[i].mag);
						break;
					}
				}

				Debug.Log("主人公HP : " + _heroParameter._hp + "/" + int.Parse(Api.QuestDungeonApplication._localData.chara_info[0].hp) + style_hp);
				Debug.Log("ダメージ : " + hpValue);
				// The delta is applied first; clamping to the range 0 (or 1) up to max HP follows.
				_heroParameter._hp = _heroParameter._hp + (hpValue);

				Debug.Log("残 HP : " + _heroParameter._hp);
				//HPチェック
				if (_heroParameter._hp < 0) {
					// Only a negative result is clamped. With isDeath false the hero is left on 1
					// HP, so the hit is not lethal. A result of exactly 0 is left as it is and
					// still counts as death below, whatever isDeath says.
					if (isDeath){
						_heroParameter._hp = 0;
					}
					else{
						_heroParameter._hp = 1;
					}
				
				}


				// Max HP is the base chara HP plus the style bonus. For example, base 500 and
				// bonus 50 give 550, so a hero on 540 healed by 30 reaches 570 and is clamped to
				// 550.
				if(int.Parse(Api.QuestDungeonApplication._localData.chara_info[0].hp)+style_hp < _heroParameter._hp){
					_heroParameter._hp = int.Parse(Api.QuestDungeonApplication._localData.chara_info[0].hp) + style_hp;
				}

				// float.Parse makes the division a float, so the icon gets a 0..1 fill ratio; for
				// example 275 / 550 gives 0.5.
				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconHP (_heroParameter._hp / (float.Parse(Api.QuestDungeonApplication._localData.chara_info[0].hp) + style_hp) );
				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager>()._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ()._hpChangeValue = _heroParameter._hp;

				// On death, a voice cue is queued, the attack is reset to a single hit on a single
				// target, selection is cleared, the hero is frozen, and all status ailments are
				// wiped.
				if(_heroParameter._hp <= 0){
					string voiceCueID = string.Empty;
					// A chara_id of "1" selects the first cue; any other id selects the second.
					if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].chara_id == (1).ToString()) {
						voiceCueID = "1100020";
					} else {
						voiceCueID = "1100030";
					}
					CriSoundEffectManager.RegistVoiceForStatusControl(voiceCueID,8);
					CriSoundEffectManager.RegistVoiceStart(0);

					_battleParameter._attackCombo = 1;
					_battleParameter._attackRange = BATTLE_ATTACK_TARGET_RANGE_BIT.ONE;

					SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.ResetSelectCharacter ();
					//アクション停止
					_actionFreeze = true;
					// Resets the first player name label to the first player unit's name.
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._playerNameList [0].GetComponent<UILabel> ().text = SingletonMonoBehaviourFast<BattleCharacterManager> .Instance._playerObjectList [0]._unitInfo.unit_name;
					//ステータスの更新

					_heroParameter._statusBit = 0;
					// The status bits, action lock and turn counters are cleared before each
					// ailment is removed one by one. The hero path passes true as the second
					// argument, and the unit path passes false.
					_heroParameter._actionDisable = false;
					_heroParameter._statusTurnCount.Clear ();
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_FREEZE,true);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_POISON,true);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_ELECTRIC_SHOCK,true);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_PARALYZE,true);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_SWOON,true);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_BURN,true);
				}else{

					// A guarded hit that does not kill adds one limit-break point. Once the count
					// reaches 5, LimitBreakCheck starts the sequence. A CHARGE! text is spawned at
					// the same viewport mapping used for the gauge, but shifted +30 on x.
					if(_isGuard && hpValue < 0){
						_heroParameter._LimitBreak ++;
						SingletonMonoBehaviourFast<BattleHeaderManager>.Instance._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(_heroParameter._LimitBreak);
						Vector3 chargeTextPosition = _battleCharacterManager.GetCamera().WorldToViewportPoint(gameObject.transform.localPosition);
						chargeTextPosition.x = chargeTextPosition.x - 0.5f;
						chargeTextPosition.x = 280 * chargeTextPosition.x;
						chargeTextPosition.y = chargeTextPosition.y * 500;
						chargeTextPosition.x = chargeTextPosition.x + 30f;
						GameObject damageObject = new GameObject("chargetext");
						damageObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
						damageObject.transform.localScale = new Vector3(1f,1f,1f);
						damageObject.transform.localPosition = chargeTextPosition;
						damageObject.AddComponent<BattleDamageTextAnimation> ();
						damageObject.GetComponent<BattleDamageTextAnimation> ().Init ("CHARGE!",(int)BATTLE_TEXT_KINDS.DEFENSE_CHARGE_TEXT,false,null,null,false,-1);
					}

					if(hpValue < 0){
						//気絶から復帰
						if(SwoonHeal) {
							StatusChangeNotAnd( (int)BATTLE_STATUS_BIT.STATUS_SWOON, true);
						}
					}

		
				}
			} else if (0 < _battleParameter._hp || isAlreadyDeathCalculate) {
				
				// Unit path: the same clamping as the hero path, but max HP is _unitInfo.unit_hp
				// and there is no style bonus.
				_battleParameter._hp = _battleParameter._hp + (hpValue);

				if (_battleParameter._hp < 0) {
					// Only a result below 0 with isDeath set clears this unit's slot in every
					// enemy's _hate array, indexed by _ID. A hit landing exactly on 0 kills the
					// unit but leaves hate untouched.
					if (isDeath){
						_battleParameter._hp = 0;
						//敵視対象から抹消
						for(var i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++){
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hate[_battleParameter._ID] = 0;
						}
					}
					else{
						_battleParameter._hp = 1;
					}
				}

				if (int.Parse(_unitInfo.unit_hp) < _battleParameter._hp) {
					_battleParameter._hp = int.Parse(_unitInfo.unit_hp);
				}

				_battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconHP (_battleParameter._hp / float.Parse (_unitInfo.unit_hp));
				_battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon> ()._hpChangeValue = _battleParameter._hp;

				// On death, the unit_id string itself is passed as the voice cue, and a looping
				// death movie is prepared on this object.
				if (_battleParameter._hp <= 0) {

					//敵が死んだときの声
					string voiceCueID = _unitInfo.unit_id;
					CriSoundEffectManager.unitVoicePlayCue(voiceCueID, 8);


					// Any earlier death movie is handed to SetDestroyGameObject before it is
					// replaced, so at most one stays attached through this field.
					if (_DeathMovie != null) {
						_DeathMovie.GetComponent<CriManaPlayManager> ().SetDestroyGameObject (_DeathMovie);
						_DeathMovie = null;
					}
					//死亡動画
					_DeathMovie = UnityEngine.Object.Instantiate (Resources.Load ("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
					_DeathMovie.GetComponent<CriManaPlayManager> ().Init ();
					_DeathMovie.transform.parent = this.gameObject.transform;
					_DeathMovie.transform.localPosition = new Vector3(0.15f,0f,0f);
					_DeathMovie.transform.localScale = new Vector3(BattleTypeConstFloats.CHARACTER_DEATH_MOVIE_SIZE,BattleTypeConstFloats.CHARACTER_DEATH_MOVIE_SIZE,1f);
					_DeathMovie.name = "DeathMovie";
					_DeathMovie.GetComponent<CriManaPlayManager> ().SetAdditiveMode (true);
					_DeathMovie.GetComponent<CriManaPlayManager> ().SetLoop (true);
					_DeathMovie.GetComponent<CriManaPlayManager> ().SetSpeed (2.0f);
					_DeathMovie.GetComponent<CriManaPlayManager> ().SetFileModeNew (BattleView._manaPlayerFilePath [(int)BattleView.BATTLE_MANAPLAYER_ID.CHARA_DEATH].ToString ());
					_DeathMovie.GetComponent<CriManaPlayManager> ().Prepare ();
					_DeathMovie.GetComponent<MeshRenderer> ().enabled = false;
					//ステータスの更新
					_battleParameter._statusBit = 0;
					_battleParameter._actionDisable = false;
					_battleParameter._statusTurnCount.Clear ();
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_FREEZE,false);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_POISON,false);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_ELECTRIC_SHOCK,false);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_PARALYZE,false);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_SWOON,false);
					StatusChangeNotAnd ((int)BATTLE_STATUS_BIT.STATUS_BURN,false);

					// In auto battle the unit is removed from the action list and its wait time is
					// zeroed. Otherwise it is only frozen in place.
					if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
						_nowActionWaitTime = 0f;
						//死亡したキャラクターはリストから除外
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.pvpActionListDeleteChara (this);
					} else {
						//アクション停止
						_actionFreeze = true;
					}

				}else{

					if(_isGuard && hpValue < 0){
						_battleParameter._LimitBreak ++;
						_battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(_battleParameter._LimitBreak);
							
						Vector3 chargeTextPosition = _battleCharacterManager.GetCamera().WorldToViewportPoint(gameObject.transform.localPosition);
						chargeTextPosition.x = chargeTextPosition.x - 0.5f;
						chargeTextPosition.x = 280 * chargeTextPosition.x;
						chargeTextPosition.y = chargeTextPosition.y * 500;
						chargeTextPosition.x = chargeTextPosition.x + 30f;
						GameObject damageObject = new GameObject("chargetext");
						damageObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
						damageObject.transform.localScale = new Vector3(1f,1f,1f);
						damageObject.transform.localPosition = chargeTextPosition;
						damageObject.AddComponent<BattleDamageTextAnimation> ();
						damageObject.GetComponent<BattleDamageTextAnimation> ().Init ("CHARGE!",(int)BATTLE_TEXT_KINDS.DEFENSE_CHARGE_TEXT,false,null,null,false,-1);
					}

					if(hpValue < 0){
						//気絶から復帰
						if(SwoonHeal) {
							StatusChangeNotAnd( (int)BATTLE_STATUS_BIT.STATUS_SWOON, false);
						}
					}




				}

				// The floating gauge exists only if CreateHPGauge built it, so outside auto battle
				// this update is skipped. It runs after both the death and the alive branches.
				if(_hpGaugeObject != null){
					_hpGaugeObject.GetComponent<BattleUnitHeaderStatusIcon>().ChangeHeaderIconHP (_battleParameter._hp / float.Parse (_unitInfo.unit_hp));
					ShowHpGauge(false, 2.0f);
				}

			}
		}

		/// <summary>
		/// Picks a fixed ID from chara_id ("1" or anything else) and style_type_id. A style type
		/// outside 1 to 3 returns "0", and a non-numeric style type makes int.Parse throw.
		/// </summary>
		public override string GetHeroID(){
			int unitId = 0;
			if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].chara_id == (1).ToString()) {
				switch (int.Parse(_unitInfo.style_type_id)) {//スタイルタイプ
				case 1: unitId = 610110;break;
				case 2: unitId = 610210;break;
				case 3: unitId = 610310;break;
				}
			} else {
				switch (int.Parse(_unitInfo.style_type_id)) {//スタイルタイプ
				case 1: unitId = 620110;break;
				case 2: unitId = 620210;break;
				case 3: unitId = 620310;break;
				}
			}
			return unitId.ToString ();
		}

		//アクションステートを変更
		public override void ChangeState(int state){
			// Asking for the current state again returns early, so a movie that is already playing
			// is not restarted.
			if (state == _state) {
				return;
			}
			// Damage switches no movies. It saves the Standby motion's position and resets the
			// timer, and ChangeStateDelayUpdateCheck then shakes around that base for 0.5 seconds.
			if (state == (int)ENUM_COMMAND_STATE.Damage) {
				//ダメージモーション遅延の際に、位置を算出するために基本位置を保存しておく
				_nowDamageMotionTime = 0;
				_state = state;
				if (_isHero && _heroParameter._hp > 0) {
					_damageMotionBasePosition = _HeroStateMotionList [(int)ENUM_COMMAND_STATE.Standby].transform.localPosition;
				} else {
					_damageMotionBasePosition = _characterStateMotionList [(int)ENUM_COMMAND_STATE.Standby].transform.localPosition;
				}
			} else {
				if (_isHero && _heroParameter._hp > 0) {
					// If the target movie is not Ready (still preparing, or already playing), only
					// _state is recorded. ChangeStateDelayUpdateCheck plays the movie once it
					// becomes Ready. The target entry is indexed without a null check, so it must
					// exist.
					if(_criManaMovieMaterialHeroStateList[state].StatusNotEqual(CriManaPlayManager.Status.Ready)){
						_state = state;
						return;
					}
					// Plays the target movie and stops every other non-null movie that is not
					// Ready. Movies that are already Ready stay prepared so a later switch can
					// start at once.
					for (int i = 0; i < _criManaMovieMaterialHeroStateList.Count; i++) {
						if (_criManaMovieMaterialHeroStateList [i] != null) {
							if (i == state) {
								_criManaMovieMaterialHeroStateList [state].Play ();
							} else {
								//動画隠し
								if(_criManaMovieMaterialHeroStateList[i].StatusNotEqual(CriManaPlayManager.Status.Ready)){
									_criManaMovieMaterialHeroStateList[i].Stop();
								}
							}
						}
					}
					_state = state;

				} else {
					if(_criManaMovieMaterialCharaStateList[state].StatusNotEqual(CriManaPlayManager.Status.Ready)){
						_state = state;
						return;
					}
					for (int i = 0; i < _criManaMovieMaterialCharaStateList.Count; i++) {
						if (_criManaMovieMaterialCharaStateList [i] != null) {
							if (i == state) {
								_criManaMovieMaterialCharaStateList [state].Play ();
							} else {
								//動画隠し
								if(_criManaMovieMaterialCharaStateList[i].StatusNotEqual(CriManaPlayManager.Status.Ready)){
									_criManaMovieMaterialCharaStateList[i].Stop();
								}
							}
						}
					}
					_state = state;
				}
			}
		}

		//ステートの変更を遅延実行を必要とするときのアップデート　※ダメージモーション以外遅延する必要ないです
		public override void ChangeStateDelayUpdateCheck () {
			// The per-frame counterpart of ChangeState. It uses the same hero-or-unit branch
			// choice, so it must be called with the same HP conditions the state was set under.
			if (_isHero && _heroParameter._hp > 0) {
				if(_state == (int)ENUM_COMMAND_STATE.Damage) {	//ダメージ	#2
					// Each frame within 0.5 seconds, the Standby motion is jittered by up to ±0.01
					// on x and y around the saved base. At 60 fps that is about 30 frames, after
					// which the base is restored and _damageMotionPlayEnd is set.
					_nowDamageMotionTime += Time.deltaTime;
					if(_nowDamageMotionTime >= 0.5f){
						_nowDamageMotionTime = 0;
						_damageMotionPlayEnd = true;
						_HeroStateMotionList [(int)ENUM_COMMAND_STATE.Standby].transform.localPosition = _damageMotionBasePosition;
					}else{
						_HeroStateMotionList [(int)ENUM_COMMAND_STATE.Standby].transform.localPosition = _damageMotionBasePosition + new Vector3(UnityEngine.Random.Range(-0.01f,0.01f),UnityEngine.Random.Range(-0.01f,0.01f),0);
					}
				}else{
					// Any stopped movie is prepared again so that it is Ready for a later
					// ChangeState.
					for (int i = 0; i < _criManaMovieMaterialHeroStateList.Count; i++) {
						if(_criManaMovieMaterialHeroStateList[i] != null && _criManaMovieMaterialHeroStateList[i].StatusEqual(CriManaPlayManager.Status.Stop)){
							_criManaMovieMaterialHeroStateList[i].Prepare();
						}
					}

					// Completes a switch that ChangeState deferred: once the current state's movie
					// is Ready, it plays it and stops the others.
					if (_criManaMovieMaterialHeroStateList [_state].StatusEqual (CriManaPlayManager.Status.Ready)) {
						for (int i = 0; i < _criManaMovieMaterialHeroStateList.Count; i++) {
							if (_criManaMovieMaterialHeroStateList [i] != null) {
								if (i == _state) {
									_criManaMovieMaterialHeroStateList [_state].Play ();
								} else {
									//動画隠し
									if(_criManaMovieMaterialHeroStateList[i].StatusNotEqual(CriManaPlayManager.Status.Ready)){
										_criManaMovieMaterialHeroStateList[i].Stop();
									}
								}
							}
						}
					}

					// Outside the continue pose, only the first playing movie found gets its
					// renderer enabled. If one was found, every movie that is not playing is
					// hidden, and the method returns.
					if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state != BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE) {
						//モデルが有効になっていたらビデオを表示
						bool modelEnable = false;
						for (int i = 0; i < _criManaMovieMaterialHeroStateList.Count; i++) {
							if (_criManaMovieMaterialHeroStateList [i] != null && _criManaMovieMaterialHeroStateList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
								_HeroStateMotionList[i].GetComponent<MeshRenderer> ().enabled = true;
								modelEnable = true;
								break;
							}
						}
						if(modelEnable){
							//ビデオが終わったらそのステートを無効に
							for (int i = 0; i < _criManaMovieMaterialHeroStateList.Count; i++) {
								if(_criManaMovieMaterialHeroStateList[i] != null && _criManaMovieMaterialHeroStateList[i].StatusNotEqual(CriManaPlayManager.Status.Playing)) {
									_HeroStateMotionList [i].GetComponent<MeshRenderer> ().enabled = false;
								}
							}
						}
						return;
					} else {
						//アイキャッチ中はおしまい
						if (_BattleEndScrollOutSprite.activeSelf) {
							// While this sprite is active, movie and renderer handling stops for
							// the frame.
							return;
						}
						// In the continue pose, only the current state's movie is started and
						// shown, and every other renderer is hidden.
						if (_criManaMovieMaterialHeroStateList [_state].StatusEqual (CriManaPlayManager.Status.Ready)) {
							_criManaMovieMaterialHeroStateList [_state].Play ();
							for (int i = 0; i < _criManaMovieMaterialHeroStateList.Count; i++) {
								if(_criManaMovieMaterialHeroStateList[i] != null && i != _state){
									if(_criManaMovieMaterialHeroStateList[i].StatusNotEqual(CriManaPlayManager.Status.Ready)) {
										_criManaMovieMaterialHeroStateList [i].Stop ();
									}
								}
							}
						}
						//モデルが有効になっていたらビデオを表示

						if (_criManaMovieMaterialHeroStateList [_state].StatusEqual (CriManaPlayManager.Status.Playing)) {
							// Shows the current state's model and hides every other non-null state
							// model.
							_HeroStateMotionList [_state].GetComponent<MeshRenderer> ().enabled = true;
							for (int i = 0; i < _criManaMovieMaterialHeroStateList.Count; i++) {
								if (_criManaMovieMaterialHeroStateList [i] != null && i != _state) {
									_HeroStateMotionList [i].GetComponent<MeshRenderer> ().enabled = false;
								}
							}
						}
					}
				}

			} else {
				// Mirrors the hero branch above, but uses the chara movie list and
				// _characterStateMotionList.
				if(_state == (int)ENUM_COMMAND_STATE.Damage) {	//ダメージ	#2
					_nowDamageMotionTime += Time.deltaTime;
					if(_nowDamageMotionTime >= 0.5f){
						_nowDamageMotionTime = 0;
						_damageMotionPlayEnd = true;
						_characterStateMotionList [(int)ENUM_COMMAND_STATE.Standby].transform.localPosition = _damageMotionBasePosition;
					}else{
						_characterStateMotionList [(int)ENUM_COMMAND_STATE.Standby].transform.localPosition = _damageMotionBasePosition + new Vector3(UnityEngine.Random.Range(-0.01f,0.01f),UnityEngine.Random.Range(-0.01f,0.01f),0);
					}
				}else{
					for (int i = 0; i < _criManaMovieMaterialCharaStateList.Count; i++) {
						if(_criManaMovieMaterialCharaStateList[i] != null && _criManaMovieMaterialCharaStateList[i].StatusEqual(CriManaPlayManager.Status.Stop)){
							_criManaMovieMaterialCharaStateList[i].Prepare();
						}
					}

					if (_criManaMovieMaterialCharaStateList [_state].StatusEqual (CriManaPlayManager.Status.Ready)) {

						for (int i = 0; i < _criManaMovieMaterialCharaStateList.Count; i++) {
							if (_criManaMovieMaterialCharaStateList [i] != null) {
								if (i == _state) {
									_criManaMovieMaterialCharaStateList [_state].Play ();
								} else {
									//動画隠し
									if(_criManaMovieMaterialCharaStateList[i].StatusNotEqual(CriManaPlayManager.Status.Ready)){
										_criManaMovieMaterialCharaStateList[i].Stop();
									}
								}
							}
						}
					}

					if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state != BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE) {
						//モデルが有効になっていたらビデオを表示
						bool modelEnable = false;
						for (int i = 0; i < _criManaMovieMaterialCharaStateList.Count; i++) {
							if (_criManaMovieMaterialCharaStateList [i] != null && _criManaMovieMaterialCharaStateList [i].StatusEqual (CriManaPlayManager.Status.Playing)) {
								_characterStateMotionList[i].GetComponent<MeshRenderer> ().enabled = true;
								modelEnable = true;
								break;
							}
						}
						if(modelEnable){
							//ビデオが終わったらそのステートを無効に
							for (int i = 0; i < _criManaMovieMaterialCharaStateList.Count; i++) {
								if(_criManaMovieMaterialCharaStateList[i] != null && _criManaMovieMaterialCharaStateList[i].StatusNotEqual(CriManaPlayManager.Status.Playing)) {
									_characterStateMotionList [i].GetComponent<MeshRenderer> ().enabled = false;
								}
							}
						}
						return;
					} else {
						//アイキャッチ中はおしまい
						if (_BattleEndScrollOutSprite.activeSelf) {
							return;
						}
						if (_criManaMovieMaterialCharaStateList [_state].StatusEqual (CriManaPlayManager.Status.Ready)) {
							_criManaMovieMaterialCharaStateList [_state].Play ();
							for (int i = 0; i < _criManaMovieMaterialCharaStateList.Count; i++) {
								if(_criManaMovieMaterialCharaStateList[i] != null && i != _state){
									if(_criManaMovieMaterialCharaStateList[i].StatusNotEqual(CriManaPlayManager.Status.Ready)) {
										_criManaMovieMaterialCharaStateList [i].Stop ();
									}
								}
							}
						}
						//モデルが有効になっていたらビデオを表示

						if (_criManaMovieMaterialCharaStateList [_state].StatusEqual (CriManaPlayManager.Status.Playing)) {
							_characterStateMotionList [_state].GetComponent<MeshRenderer> ().enabled = true;
							for (int i = 0; i < _criManaMovieMaterialCharaStateList.Count; i++) {
								if (_criManaMovieMaterialCharaStateList [i] != null && i != _state) {
									_characterStateMotionList [i].GetComponent<MeshRenderer> ().enabled = false;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true only when it has started a limit-break sequence. It returns false without
		/// changes if a finish character is already set, or if the relevant counter is below 5.
		/// </summary>
		public override bool LimitBreakCheck(){
			if (SingletonMonoBehaviourFast<BattleCharacterManager> .Instance._FinishCharaInfo != null) {
				return false;
			}

			if (this._isHero && _heroParameter._hp > 0) {
				if (_heroParameter._LimitBreak >= 5) {
					//バトルシーケンスのステートを変更
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_LIMIT_BREAK_SKILL_TAPACTION;
					/////////////背景
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
					var heroID = string.Empty;
					if(this._isHero && _heroParameter._hp > 0){
						if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].chara_id == (1).ToString()){
							unchecked{
							heroID = (1100020).ToString ();
							}
						 }else if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].chara_id == (2).ToString()){
							heroID = (1100030).ToString ();
						}else{
							Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
						}
					}
					//キャラクターのリミットブレイクのセグメントを表示
					SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleLimitBreakManager ().Init (_unitInfo,string.Empty);
					// The counter is reset to 0, and the header icon is updated to match, so the
					// next sequence needs five more guarded hits.
					_heroParameter._LimitBreak = 0;
					SingletonMonoBehaviourFast<BattleHeaderManager>.Instance._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(_heroParameter._LimitBreak);
					//リミブレ発動時の音鳴らす
					CriSoundManager.sePlayCue("cv_av_1100010_801");
					//リミブレ発動時の音鳴らす
					CriSoundEffectManager.sePlayCue((int)SE.LIMIT_BREAK_ACTIVATE);

					//リミットブレイクスキルの演出用のシーケンスの素材を配置　初期化
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.PrepareLimitBreakMovie();

					//リミブレシーケンス開始
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._TapTime = 0;

					// Sets the bonus flag and zeroes the acting character's wait time, alongside
					// the state and tap-time changes above.
					_limitBreakBonus = true;
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime = 0.0f;

					return true;
				}
				return false;
			} else {
				//静音石が撃てる状態で敵が行動をしたら問答無用で静音石に確定
				if (_battleParameter._LimitBreak >= 5) {	//トリガー確認
					//バトルシーケンスのステートを変更
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
					// This is the unit branch, which a downed hero also reaches. It makes the same
					// changes as the hero branch but reads _battleParameter, updates
					// _battleHeaderIcon instead of the hero icon, and switches on the grey-out
					// background before changing the sequence state.
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_LIMIT_BREAK_SKILL_TAPACTION;
					//キャラクターのリミットブレイクのセグメントを表示
					SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleLimitBreakManager ().Init (_unitInfo,string.Empty);
					_battleParameter._LimitBreak = 0;
					_battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon>().SetLimitBreak(_battleParameter._LimitBreak);
					//リミブレ発動時の音鳴らす
					CriSoundManager.sePlayCue("cv_av_1100010_801");
					//リミブレ発動時の音鳴らす
					CriSoundEffectManager.sePlayCue((int)SE.LIMIT_BREAK_ACTIVATE);

					//リミットブレイクスキルの演出用のシーケンスの素材を配置　初期化
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.PrepareLimitBreakMovie();

					//リミブレシーケンス開始
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._TapTime = 0;

					_limitBreakBonus = true;
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime = 0.0f;

					return true;
				}
				// Below the threshold, nothing is changed.
				return false;
			}

		}
	}
}

/*
 * Runs the enemy's per-frame battle view. It first runs three checks on the movie players, then
 * handles skill hits, then death. On death it either plays the raid death movie or fades the enemy
 * out, and it returns early so nothing later runs. Otherwise it spawns damage text once the action
 * movie passes 0.4, runs a raid-only hit pass, and goes back to Standby when a motion ends. Last,
 * it shows or hides status icons based on the battle sequence state. _attackCharaList and
 * _attackValueList are parallel lists read by the same index i. They are consumed and cleared here
 * so each hit's text is spawned once.
 */
using System;
using UnityEngine;

namespace ViewLogic
{
	public partial class BattleCharacterEnemy : BattleCharacterBase
	{
        /// <summary>
        ///  敵キャラクターのアップデート
        /// </summary>
		public void Update()
		{
			CheckPlayendManaPlayer();
			CheckHitEffectEndManaPlayer();
			CheckAuraEffectEndManaPlayer();
			///////////////////////////////////////////////////////////////////////////
			if ((_settedCommand == BATTLE_SET_COMMAND.SKILL) 
				|| (_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL)) 
			{
				// Ready players are started and Playing players are made visible in the same pass.
				// A player started here is shown this frame only if Play has already set its
				// status to Playing; otherwise it is shown on a later frame.
				for(int i = 0; i < _hitEffectManaPlayerList.Count; i++)
				{
					if(_hitEffectManaPlayerList[i].StatusEqual(CriManaPlayManager.Status.Ready))
					{
						_hitEffectManaPlayerList[i].Play();
					}
					if(_hitEffectManaPlayerList[i].StatusEqual(CriManaPlayManager.Status.Playing))
					{
						_hitEffectManaPlayerList[i].GetComponent<MeshRenderer>().enabled = true;
					}
				}
				
				if(_attackCharaList.Count != 0)
				{			
					// Only the first attacker's state is checked. The texts for every attacker
					// wait until that one is back in Standby, and then all of them are spawned in
					// a single frame.
					if(_attackCharaList[0]._state == (int)BattleCharacterBase.ENUM_COMMAND_STATE.Standby)
					{
						for(int i = 0; i < _attackCharaList.Count; i++)
						{
							Vector3 transratedPosition  = 
								_battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackCharaList [i].transform.localPosition);
							// Converts the viewport point to local UI units. For example, a
							// viewport point (0.75, 0.4) gives x = (0.75 - 0.5) * 280 = 70 and y =
							// 0.4 * 500 = 200.
							transratedPosition.x = transratedPosition.x - 0.5f; 
							transratedPosition.x = 280 * transratedPosition.x;
							transratedPosition.y = transratedPosition.y * 500;							
							// The x offset depends on the target. Continuing the example, a target
							// with _unitInfo ends at x = 70 + 55 = 125, and one without ends at 70
							// - 25 = 45.
							if(_attackCharaList[i].GetComponent<BattleCharacterBase>()._unitInfo != null)
							{
								transratedPosition.x = transratedPosition.x + 55;	
							}
							else
							{
								transratedPosition.x = transratedPosition.x - 25;	
							}
							
							// Each hit gets its own new object under the battle view object. It is
							// given unit scale so it takes only the parent's scaling.
							GameObject damageTextObj =  new  GameObject("damagetext") as GameObject;
							damageTextObj.transform.parent = ButtonManager.BattleButtonManager.Instance._battleViewObject.transform;
							damageTextObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);							
							damageTextObj.transform.localPosition = transratedPosition;							
							// Damegeのテキストの挙動を作る
							damageTextObj.AddComponent<BattleDamageTextAnimation> ();
							Debug.Log("Display Damege");
							// _attackValueList must hold at least as many entries as
							// _attackCharaList, or indexing by i throws.
							int damageValue = _attackValueList[i];
							Debug.Log(damageValue.ToString());
							// The healing flag, the sixth Init argument, is true only when the
							// effect type of the command in use is HEALING. int.Parse throws if
							// the stored id is not numeric.
							if(_settedCommand == BATTLE_SET_COMMAND.SKILL && int.Parse(_monsterInfo.active_skill_effect_type_id) == (int)BATTLE_EFFECT_TYPE.HEALING)
							{
								damageTextObj.GetComponent<BattleDamageTextAnimation>().Init(_attackValueList[i].ToString(),15,true,this,_attackCharaList[i],true,-1);
							}
							else if(_settedCommand == BATTLE_SET_COMMAND.SUB_SKILL && int.Parse(_monsterInfo.active_sub_skill_effect_type_id) == (int)BATTLE_EFFECT_TYPE.HEALING)
							{
								damageTextObj.GetComponent<BattleDamageTextAnimation>().Init(_attackValueList[i].ToString(),15,true,this,_attackCharaList[i],true,-1);
							}
							else
							{
								damageTextObj.GetComponent<BattleDamageTextAnimation>().Init(_attackValueList[i].ToString(),15,true,this,_attackCharaList[i],false,-1);
							}
							// ヘイトの減算
							_battleParameter._hate[_attackCharaList[i]._battleParameter._ID] = _battleParameter._hate[_attackCharaList[i]._battleParameter._ID] - (int)(_battleParameter._hate[_attackCharaList[i]._battleParameter._ID] * (0.3f));	
						}
						/////////////////////////////////////////////////////////////////////////
						//
						// スキルでのコンボ表示を入れる場合はスキルのエフェクトとダメージの同時表示を
						// 処理するフラグ作る必要があり 取り急ぎ初期化は 1攻撃とする
						//
						/////////////////////////////////////////////////////////////////////////
						_comboAttack = 1;
						/////////////////////////////////////////////////////////////////////////
						_attackCharaList.Clear();
						// Clearing both lists after the texts are spawned stops the same hits from
						// spawning text again on the next frame.
						_attackValueList.Clear();							
					}
				}
			}

			// Runs every frame before the death checks, so it still runs on frames that return
			// early below.
			ChangeStateDelayUpdateCheck();

			// In raid mode a dead enemy in Standby plays the death movie. Because the non-raid
			// death branch is an else-if, a raid enemy never fades out that way, and a living raid
			// enemy falls through to the code below.
			if(BattleView._fromRaid)
			{
				// レイド専用演出
				if((_battleParameter._hp <= 0) && (_state == (int)BattleCharacterBase.ENUM_COMMAND_STATE.Standby))
				{
					// エフェクトが起動していないとき
					if(_raidBossDeathUsm == null)
					{
						// Fixed id passed as the second argument to CriLocalFilePath, together
						// with the RaidEnd motion type, to build the movie path.
						int monsterId = 373;
						
						string usmFile = Helper.ContentsHandler.CriLocalFilePath (_monsterInfo.file_id,monsterId.ToString(),Api.QuestDungeonApplication._localData.contents_list,UnitMotionType.RaidEnd.ToString());		
						UnityEngine.Object UsmResource = Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab");
						// This setup runs on one frame only, because _raidBossDeathUsm is non-null
						// on every frame after it.
						GameObject CriManaObject  = Instantiate (UsmResource) as GameObject;				
						CriManaObject.GetComponent<CriManaPlayManager>().Init();
						CriManaObject.transform.parent =  this.gameObject.transform;
						CriManaObject.transform.localPosition =  new Vector3(0.0f,0.0f,0.0f); 
						CriManaObject.transform.localScale =  new Vector3 (BattleTypeConstFloats.CHARACTER_SIZE, 
						                                          BattleTypeConstFloats.CHARACTER_SIZE, 
						                                          1.0f);
						
						// The movie object takes the enemy's own object name.
						CriManaObject.name = this.gameObject.name;									
						CriManaObject.GetComponent<BoxCollider>().center=new Vector3(-0.25f,0.0f,0);				
						CriManaObject.GetComponent<BoxCollider>().size=new Vector3(0.5f,0.5f,1);							
						CriManaObject.transform.localScale=new Vector3(1.17f,2.01f,1);	
						// Only x and y of this enemy's local position are replaced with fixed
						// values, and z is kept.
						Vector3 pos = this.transform.localPosition ;
						pos.x = -7.853f;
						pos.y = -1.75f;
						this.transform.localPosition = pos;
						CriManaObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
						CriManaObject.GetComponent<CriManaPlayManager>().SetFileModeNew(usmFile);							
						// プリペアのみやっておく
						CriManaObject.GetComponent<CriManaPlayManager>().Prepare();
						// The movie stays hidden until it is Playing, so the still image stays on
						// screen while it loads.
						CriManaObject.GetComponent<MeshRenderer>().enabled=false;
						_raidBossDeathUsm = CriManaObject;
						
						// SE発動
						CriSoundEffectManager.sePlayCue(9801);						
					}
					
					// このセットアップが終わってから動き出す
				 	if(_raidBossDeathUsm.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
					{
						// スタート
						_raidBossDeathUsm.GetComponent<CriManaPlayManager>().Play();
					}
					
					// 再生が開始されていたら
					if(_raidBossDeathUsm.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
					{
						// ステータスは通常画像をオフにして
						// マナ動画をオンにする
						_characterStateMotionList[0].GetComponent<MeshRenderer>().enabled = false;							
						// Swaps the first state motion for the movie. The return below then stops
						// every later step for as long as the raid boss is dead.
						_raidBossDeathUsm.GetComponent<MeshRenderer>().enabled = true;							
					}										
					// ここまでしか実行しない
					return;							
				}				
			}
			// 死んでたらストップ
			// ここから
			else if(_battleParameter._hp <= 0 && _state == (int)BattleCharacterBase.ENUM_COMMAND_STATE.Standby)
			{
				///////////////////////////////////////////////////////////////////////////
                //死亡時にHPゲージが残ってる可能性がある
				///////////////////////////////////////////////////////////////////////////
				if(null != _hpGaugeObject)
				{
					// The HP gauge is destroyed only after the TweenAlpha on its first child
					// reaches 0. Setting the field to null keeps it from being destroyed twice.
					// The gauge must have at least one child.
					if(0.0f >= _hpGaugeObject.transform.GetChild(0).GetComponent<TweenAlpha>().value)
					{
						GameObject.Destroy(_hpGaugeObject);
						_hpGaugeObject = null;
					}
				}
				
				_isActionNow = false;					
				// タイムデルタ分引く
				_CharaAlpha -= Time.deltaTime;			
				// _CharaAlpha falls by one frame's time each frame. Starting at 1.0 at 60 fps, it
				// takes about 60 frames before the renderer is switched off.
				if(_CharaAlpha > 0)
				{
					_characterStateMotionList[_state].GetComponent<MeshRenderer>().material.SetFloat("_Alpha", _CharaAlpha);				
				}
				else
				{
					_characterStateMotionList[_state].GetComponent<MeshRenderer>().enabled = false;			
				}
				
				if(_playManaPlayerList.Count != 0)
				{				
					// Each playing manager is handed its own object to destroy. Clearing the list
					// means this runs only once after death.
					foreach(CriManaPlayManager playManager in _playManaPlayerList)
					{
						playManager.SetDestroyGameObject(playManager.gameObject);
					}
					_playManaPlayerList.Clear();
				}
				// A dead, non-raid enemy in Standby skips everything below, including state
				// changes and status icons.
				return;
			}			
			/////////////////////////////////////////////////////////////////////////
			//
			// ここで ダメージテキストを生成する為に
			// モデルの表示時間がある分前にダメージを与える
			//（0.4は数値が感覚で決められてて変えるとダメージ数の表示が変になる）
			/////////////////////////////////////////////////////////////////////////	
			if ((_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action] != null) &&
				(_criManaMovieMaterialCharaStateList[(int)ENUM_COMMAND_STATE.Action].GetTime() * 0.000001f > 0.4f)) 
			{
				//攻撃中
				if( _state == (int)BattleCharacterBase.ENUM_COMMAND_STATE.Action) 
				{
					// The whole block runs only when the Action-state movie exists and its time,
					// scaled by 0.000001, exceeds 0.4. For example, a raw time of 500000 gives 0.5
					// and passes. Hit effects are started only while this enemy is in Action, but
					// auras and damage text are handled in any state.
					for (int i = 0; i <_hitEffectManaPlayerList.Count ; i++) 
					{
						if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Ready)) 
						{
							_hitEffectManaPlayerList [i].Play ();
						}
						if (_hitEffectManaPlayerList [i].StatusEqual (CriManaPlayManager.Status.Playing)) 
						{
							_hitEffectManaPlayerList [i].GetComponent<MeshRenderer> ().enabled = true;
						}							
					}						
				}
				// Null aura entries are skipped. _auraTargetSoundPlay is set to false on the first
				// aura that starts, so the aura cue plays once even when several auras become
				// Ready.
				for (int i = 0; i < _auraEffectManaPlayerList.Count; i++) 
				{
					if(_auraEffectManaPlayerList[i] != null)
					{								
						if(_auraEffectManaPlayerList[i].StatusEqual(CriManaPlayManager.Status.Ready))
						{
							_auraEffectManaPlayerList[i].Play();
							if (_auraTargetSoundPlay) 
							{
								_auraTargetSoundPlay = false;
								CriSoundEffectManager.seSkillPlayCue (int.Parse (_auraInfo.sound_id));
							}
						}
						if(_auraEffectManaPlayerList[i].StatusEqual(CriManaPlayManager.Status.Playing))
						{
							_auraEffectManaPlayerList[i].GetComponent<MeshRenderer>().enabled = true;
						}
					}
				}				
				/////////////////////////////////////////////////////////////////////////
				//
				// 攻撃者のデータがあるかどうか
				//
				/////////////////////////////////////////////////////////////////////////					
				if(_attackCharaList.Count > 0)
				{
					for (int i = 0; i < _attackCharaList.Count; i++) 
					{			
						Vector3 transratedPosition  = 
							_battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackCharaList [i].transform.localPosition);											
						transratedPosition.x = transratedPosition.x - 0.5f; 
						transratedPosition.x = 280 * transratedPosition.x;
						transratedPosition.y = transratedPosition.y * 500;
						// Unlike the skill path, this path always adds 55 to x, without checking
						// _unitInfo.
						transratedPosition.x = transratedPosition.x + 55;					
						
						GameObject damageTextObj =  new  GameObject("damagetext") as GameObject;
						damageTextObj.transform.parent = ButtonManager.BattleButtonManager.Instance._battleViewObject.transform;
						damageTextObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);							
						damageTextObj.transform.localPosition = transratedPosition;							
						// Damegeのテキストの挙動を作る
						damageTextObj.AddComponent<BattleDamageTextAnimation> ();						
						
						//敵から攻撃
						//ダメージのテキストを出す
						damageTextObj.GetComponent<BattleDamageTextAnimation>().Init(_attackValueList[i].ToString(),15,true,this,_attackCharaList[i],false,-1);
							
						// Hate toward this attacker, found by its _ID, loses 30% rounded down
						// toward zero. For example, 100 becomes 100 - 30 = 70 and 7 becomes 7 - 2
						// = 5, while 1 stays 1 because (int)0.3 is 0.
						_battleParameter._hate[_attackCharaList[i]._battleParameter._ID] = _battleParameter._hate[_attackCharaList[i]._battleParameter._ID] - (int)(_battleParameter._hate[_attackCharaList[i]._battleParameter._ID] * (0.3f));											
							
						// For each attacker, one extra text is spawned per character of
						// _auraInfo.attribute_id. _auraValueList is read by that same index j, so
						// it must hold at least that many values.
						if((_auraEffectSelf != null) && (_auraValueList.Count > 0))
						{
							// 属性の数だけダメージを表示させる						
							for(int j = 0; j < _auraInfo.attribute_id.Length; j++)
							{	
								// 攻撃対象の座標を取る
								transratedPosition  = 
									_battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackCharaList [i].transform.localPosition);
								transratedPosition.x = transratedPosition.x - 0.5f; 
								transratedPosition.x = 280 * transratedPosition.x;
								transratedPosition.y = transratedPosition.y * 500;
								GameObject auraDamageTextObj =  new  GameObject("damagetext") as GameObject;
								auraDamageTextObj.transform.parent = ButtonManager.BattleButtonManager.Instance._battleViewObject.transform;
								auraDamageTextObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);							
								// 途中で座標に發って少しずつ上にあげる
								transratedPosition.y = transratedPosition.y + 25 * (j+1);	
								// Aura texts get no x offset and are stacked upward: j = 0 sits 25
								// units above the hit point, j = 1 sits 50 above, and so on.
								auraDamageTextObj.transform.localPosition = transratedPosition;							
								// Damegeのテキストの挙動を作る
								auraDamageTextObj.AddComponent<BattleDamageTextAnimation> ();	
								// 	そのオーラ属性の色を反映させる
								string savedAttributeId = _monsterInfo.attribute_id;
								// The swap of _monsterInfo.attribute_id to one attribute character
								// lasts only across the Init call, which receives this. The saved
								// value is put back right after.
								_monsterInfo.attribute_id = _auraInfo.attribute_id.Substring(j,1);
								auraDamageTextObj.GetComponent<BattleDamageTextAnimation>().Init(_auraValueList[j].ToString(),10,true,this,_attackCharaList[i].GetComponent<BattleCharacterBase>(),false,-1);
								_monsterInfo.attribute_id = savedAttributeId;	
							}
						}						
					}							
					// どれかがクリティカルしていたら
					if(_isCritical)				
					{										
						// The shake time depends on whether the battle is an auto battle.
						// _isCritical is read here but not reset.
						if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
						{	
							//画面を振動させるエフェクト
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleArenaShakeTime);
						}
						else
						{
							//画面を振動させるエフェクト
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);							
						}
					}
					
					// Clearing all three lists ends this hit, so the next frame's gated pass finds
					// no attackers.
					_attackCharaList.Clear();
					_attackValueList.Clear();					
					_auraValueList.Clear();
				}
			}					

			// This raid pass does not wait for the 0.4 gate. If the gated block above already
			// cleared the lists this frame, its loop finds no attackers, and only the hit effects
			// are driven here.
			if(BattleView._fromRaid)
			{
				for (int i = 0; i < _hitEffectManaPlayerList.Count; i++) 
				{
					if(_hitEffectManaPlayerList[i].StatusEqual(CriManaPlayManager.Status.Ready))
					{
						_hitEffectManaPlayerList[i].Play();
					}
					if(_hitEffectManaPlayerList[i].StatusEqual(CriManaPlayManager.Status.Playing))
					{
						_hitEffectManaPlayerList[i].GetComponent<MeshRenderer>().enabled = true;
					}
				}				
				if(_attackCharaList.Count > 0)
				{
					for (int i = 0; i < _attackCharaList.Count; i++) 
					{			
						Vector3 transratedPosition  = 
							_battleCharacterManager.GetCamera ().WorldToViewportPoint (_attackCharaList [i].transform.localPosition);											
						transratedPosition.x = transratedPosition.x - 0.5f; 
						transratedPosition.x = 280 * transratedPosition.x;
						transratedPosition.y = transratedPosition.y * 500;
						// Same conversion and fixed +55 offset as above. This pass spawns no aura
						// texts.
						transratedPosition.x = transratedPosition.x + 55;					
						
						GameObject damageTextObj =  new  GameObject("damagetext") as GameObject;
						damageTextObj.transform.parent = ButtonManager.BattleButtonManager.Instance._battleViewObject.transform;
						damageTextObj.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);							
						damageTextObj.transform.localPosition = transratedPosition;							
						// Damegeのテキストの挙動を作る
						damageTextObj.AddComponent<BattleDamageTextAnimation> ();						
						
						//敵から攻撃
						damageTextObj.GetComponent<BattleDamageTextAnimation>().Init(_attackValueList[i].ToString(),15,true,this,_attackCharaList[i],false,-1);
						
						_battleParameter._hate[_attackCharaList[i]._battleParameter._ID] = _battleParameter._hate[_attackCharaList[i]._battleParameter._ID] - (int)(_battleParameter._hate[_attackCharaList[i]._battleParameter._ID] * (0.3f));											
					}							
					// どれかがクリティカルしていたら
					if(_isCritical)				
					{										
						if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
						{	
							//画面を振動させるエフェクト
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleArenaShakeTime);
						}
						else
						{
							//画面を振動させるエフェクト
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);							
						}
					}
					
					_attackCharaList.Clear();
					_attackValueList.Clear();					
				}
			}			
			/////////////////////////////////////////////////////////////////////////
			//
			// ダメージモーションが終わったら
			// 待機モーションに行く
			//
			/////////////////////////////////////////////////////////////////////////
			if((_damageMotionPlayEnd == true) && (_state == (int)ENUM_COMMAND_STATE.Damage))
			{
				// The damage motion finished while in Damage, so the enemy goes back to Standby
				// and the flag is reset for the next hit.
				_damageMotionPlayEnd = false;
				ChangeState((int)ENUM_COMMAND_STATE.Standby);
				_isActionNow = false;
				//回復リストがあれば
				if(_healCharaList.Count > 0)
				{
					_healCharaList.Clear();
				}
			}
			else if((_characterStateMotionList.Count > 0))
			{
				// Otherwise, the movie of whatever state is current, including Standby, reaching
				// PlayEnd sends the enemy to Standby. The list must have an entry at index _state.
				if((_criManaMovieMaterialCharaStateList[_state] != null) 
					&& (_criManaMovieMaterialCharaStateList[_state].StatusEqual(CriManaPlayManager.Status.PlayEnd)))
				{
					_damageMotionPlayEnd = false;
					ChangeState((int)ENUM_COMMAND_STATE.Standby);
					_isActionNow = false;
					//回復リストがあれば
					if(_healCharaList.Count > 0)
					{
						_healCharaList.Clear();
					}
					
				}
			}			
			
			//////////////////////////////////////////////////////////		
			// ボスバトルは毎フレーム行う
			// サーチエリアバトルは中段時だけでいい
			//////////////////////////////////////////////////////////				

				
			if(BattleView._fromRaid)
			{
				// In raid mode status icons update only during target selection. Otherwise all
				// four icon lists are hidden, skipping null entries.
				if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state 
					== BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT)
				{
					StatusShowUpdate();
				}
				else
				{				
				// ステータス表示が要らないとき
					foreach(GameObject obj in _battleParameter._StatusShowDamageIconList)
					{
						if(obj != null)
						{			
							obj.SetActive(false);
						}
					}
					
					foreach(GameObject obj in _battleParameter._StatusShowActionDisableIconList)
					{
						if(obj != null)
						{			
							obj.SetActive(false);
						}
					}
					
					foreach(GameObject obj in _battleParameter._StatusShowUpIconList)
					{
						if(obj != null)
						{			
							obj.SetActive(false);
						}
					}
					
					foreach(GameObject obj in _battleParameter._StatusShowDownIconList)
					{
						if(obj != null)
						{			
							obj.SetActive(false);
						}
					}
				}
			}
			else
			{
				// Outside raids, status icons also update during player command selection, and in
				// every other sequence state the same four lists are hidden.
				if(SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state 
					== BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT 		
					|| SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state 
					== BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT)	
				{
					StatusShowUpdate();			
				}
				else
				{				
				// ステータス表示が要らないとき
					foreach(GameObject obj in _battleParameter._StatusShowDamageIconList)
					{
						if(obj != null)
						{			
							obj.SetActive(false);
						}
					}
					
					foreach(GameObject obj in _battleParameter._StatusShowActionDisableIconList)
					{
						if(obj != null)
						{			
							obj.SetActive(false);
						}
					}
					
					foreach(GameObject obj in _battleParameter._StatusShowUpIconList)
					{
						if(obj != null)
						{			
							obj.SetActive(false);
						}
					}
					
					foreach(GameObject obj in _battleParameter._StatusShowDownIconList)
					{
						if(obj != null)
						{			
							obj.SetActive(false);
						}
					}
				}
			}							
						
		}		
	}
}

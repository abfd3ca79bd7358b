/*
 * Drives a battle character's counter-attack one frame at a time, and clears status-effect bits
 * together with their icons. CounterAttack is a small state machine built on shared fields. While
 * a target is set, a mouse press starts the counter: it rolls for an aura, spawns effects and
 * shifts the standby pose; frames without a press run a timeout instead. Once
 * _counterEffectPrepare is set, later calls wait for the aura movie, then deal damage, play voices
 * and sounds, and pick a new target when needed. StatusChangeNotAnd removes bits from the hero or
 * battle parameter mask and then re-syncs every status icon and turn counter against the resulting
 * mask.
 */
using UnityEngine;
using System.Collections.Generic;
using ButtonManager;

namespace ViewLogic
{
    /// <summary>
    /// バトルに出現してくるキャラクターを動かしたりするためのコンポーネント
    /// </summary>
    public partial class BattleCharacterPlayer : BattleCharacterBase
    {
        /// <summary>
        /// Runs once per call and does one step, since it adds Time.deltaTime and polls the mouse
        /// each time. The first branch handles the phase after a press; the rest waits for a press
        /// or a timeout. Nothing happens until _CounterAttackChara has been assigned, because the
        /// press branch returns when it is null.
        /// </summary>
        public override void CounterAttack()
        {
            // Resolution phase. The press below sets this flag and it is cleared once the hit is
            // resolved, so the damage code runs at most once per press.
            if(_counterEffectPrepare)
            {
                // flowprepare decides whether this frame may resolve the hit. Until it turns true,
                // the call only advances the aura movie and returns at the end of this block.
                bool flowprepare = false;

                // With the party-wide aura flag set, no movie of the character's own is waited
                // for, and the hit resolves on the first frame of this phase.
                if(_auraPlayWaitOneTime)
                {
                    flowprepare = true;
                }
                else if(_auraEffectSelf != null)
                {
                    //1秒以内に終了するようにエフェクトのタイミングを調整しているが
                    //プレイ開始処理にかかった時間だけ延びてしまうのでそこの調整します
                    if(_auraEffectSelf.GetTime() * 0.000001f > 0.2f)
                    {
                        // GetTime is scaled by 0.000001 and compared with 0.2, so the hit is
                        // released once the movie has passed that mark while the effect keeps
                        // playing. For example, a raw time of 250000 gives 0.25 and passes, while
                        // 150000 gives 0.15 and waits another frame.
                        flowprepare = true;
                    }

                    //常にプレイステータスを見ているのは負担なのでREADYの時に再生させます
                    if(_auraEffectSelf.StatusEqual(CriManaPlayManager.Status.Ready))
                    {
                        string soundid = string.Empty;
                        if(_unitInfo != null)
                        {
                            if(_isHero == true)
                            {
                                if(_heroParameter._hp > 0)
                                {                                    
                                    // 1.ToString() is "1", so this compares the first chara_info
                                    // entry's chara_id with "1" to choose between the two fixed
                                    // ids.
                                    if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
                                    {
                                        soundid =  "1100020";
                                    }
                                    else
                                    {
                                        soundid  =  "1100030";

                                    }

                                }
                                else
                                {
                                    soundid = _unitInfo.unit_id;
                                }
                            }else{
                                soundid = _unitInfo.unit_id;
                            }
                        }
                        else
                        {
                            soundid = _monsterInfo.file_id;
                        }

                        // Cue 9901 only plays when an aura was assigned, and only on frames where
                        // the movie reports Ready.
                        if(_auraInfo != null )
                        {
                            CriSoundEffectManager.sePlayCue(9901);
                        }


                        // Play is issued from inside the Ready check, so it is never called before
                        // the movie has finished preparing.
                        _auraEffectSelf.Play();
                    }


                    // The movie mesh becomes visible only once playback reports Playing; until
                    // then the renderer keeps whatever state it had.
                    if(_auraEffectSelf.StatusEqual(CriManaPlayManager.Status.Playing))
                    {
                        _auraEffectSelf.gameObject.GetComponent<MeshRenderer>().enabled = true;
                    }
                }
                else
                {
                    // No aura movie at all, so there is nothing to wait for.
                    flowprepare = true;
                }

                if(flowprepare == true)
                {

                    // Cleared first, so later calls fall back into the press/timeout branch, which
                    // then returns at once because _CounterAttackAction is still true.
                    _counterEffectPrepare = false;

                    // The target may have reached zero hp since the press, so the first enemy in
                    // list order with hp above zero replaces it. If no enemy is alive, the target
                    // stays null.
                    if(_CounterAttackChara._battleParameter._hp <= 0)
                    {
                        _CounterAttackChara = null;

                        //カウンターを受けた相手が倒されている可能性があるのでどのキャラかを探しなおす
                        for(int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                        {
                            if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0)
                            {
                                _CounterAttackChara = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i];
                                break;
                            }
                        }
                        
                    }

                    // No living enemy remains. Every counter field is reset, all aura and hit
                    // effect objects are passed to SetDestroyGameObject, and the call ends without
                    // dealing damage. This is the only path in this method that sets
                    // _CounterAttackAction back to false.
                    if(_CounterAttackChara == null)
                    {
                        _isActionNow = false;
                        _auraValueList.Clear();
                        _CounterAttackTime = 0;
                        _CounterAttackChara = null;
                        _CounterAttackDamage = 0;
                        _CounterAttackAction = false;
                        for(int i = 0; i < _auraEffectManaPlayerList.Count; i++)
                        {
                            if(_auraEffectManaPlayerList[i] != null)
                            {
                                _auraEffectManaPlayerList[i].SetDestroyGameObject(_auraEffectManaPlayerList[i].gameObject);
                                _auraEffectManaPlayerList[i] = null;
                            }
                        }

                        _auraEffectManaPlayerList.Clear();

                foreach(CriManaPlayManager tmp in _hitEffectManaPlayerList) 
                {
                    tmp.SetDestroyGameObject(tmp.gameObject);
                }

                _hitEffectManaPlayerList.Clear();

                        return;
                    }

                    // From here the target is alive. This character switches to its Action state
                    // and the battle state window shows the counter label.
                    _isActionNow = true;
                    ChangeState((int)ENUM_COMMAND_STATE.Action);
                    SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.GetStateLabel().text = "COUNTER";
        
                    // The target only enters its Damage motion when it is in Standby and that
                    // standby mesh is visible. A target in any other state, or with a hidden
                    // standby mesh, keeps its current motion.
                    if(_CounterAttackChara._state == (int)BattleCharacterBase.ENUM_COMMAND_STATE.Standby && _CounterAttackChara.GetComponent<BattleCharacterBase>()._characterStateMotionList[(int)BattleCharacterBase.ENUM_COMMAND_STATE.Standby].GetComponent<MeshRenderer>().enabled == true)
                    {
                        _CounterAttackChara._isActionNow = true;
                        _CounterAttackChara.ChangeState((int)ENUM_COMMAND_STATE.Damage);
                    }

                    // _settedCommand is swapped to ATTACK only around the CalculateDamage call and
                    // then restored, so the counter is computed as an attack without changing the
                    // command the character has set.
                    var tmpc = _settedCommand;
                    _settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK;
                    float damage = CalculateDamage(0,_CounterAttackChara.gameObject,string.Empty);
                    _settedCommand = tmpc;
                    // The float result is truncated to an int; for example, 123.9 becomes 123.
                    // That value is both subtracted from the target's hp and kept in
                    // _CounterAttackDamage.
                    _CounterAttackDamage = (int)damage;
                    _CounterAttackChara.GetComponent<BattleCharacterBase>().ChangeHp(-_CounterAttackDamage,false,_battleParameter._ID,false,true,true,false);
        

                    // Only under the party-wide aura flag does floating damage text spawn here.
                    // Its position is the target's viewport point, centred horizontally and scaled
                    // by 280 across and 500 up. For example, a viewport point of (0.75, 0.4) gives
                    // a local position of (70, 200) under the battle view object.
                    if(_auraPlayWaitOneTime == true)
                    {
                        Vector3 viewpos = _battleCharacterManager.GetCamera().WorldToViewportPoint(_CounterAttackChara.transform.localPosition);
                        viewpos.x = viewpos.x - 0.5f;
                        viewpos.x = 280 * viewpos.x;
                        viewpos.y = viewpos.y * 500;

                        GameObject textObject = new GameObject("damagetext");
                        textObject.transform.parent = BattleButtonManager.Instance._battleViewObject.transform;
                        textObject.transform.localScale = new Vector3(1f,1f,1f);
                        textObject.transform.localPosition = viewpos;
                        textObject.AddComponent<BattleDamageTextAnimation>();
                        textObject.GetComponent<BattleDamageTextAnimation>().Init(_CounterAttackDamage.ToString(),15,true,this,_CounterAttackChara,false,-1);

                    }


        
                    int childadd = 0;

                    List<int> auravaluelist = new List<int>();
        
                    // Aura bonus damage is computed only when this character has its own aura
                    // movie and the party-wide flag is off. This matches the single ADD aura setup
                    // made at press time.
                    if(_auraEffectSelf != null && _auraPlayWaitOneTime == false)
                    {
                        for (int i = 0; i < _auraInfo.attribute_id.Length; ++i) 
                        {
                            // Each character of attribute_id is treated as one attribute. The
                            // first gets weight 0.7 and every later one 0.3, so an attribute_id of
                            // length 3 yields three CalculateAura results weighted 0.7, 0.3 and
                            // 0.3.
                            string resId = _auraInfo.attribute_id.Substring(i, 1);
                            float value = 0.7f;
                            if (i != 0)
                      {
                          value = 0.3f;
                      }
        
        
                        // CalculateAura's float result is truncated to an int before it is stored.
                        childadd = (int)CalculateAura(0,_CounterAttackChara.gameObject,resId,value);
        
                            auravaluelist.Add(childadd);
          
                        }
                    }

                    

                    if(auravaluelist.Count > 0)
                    {
                          //単体オーラの場合レベル分ダメージ増加
                          if(_auraInfo.aura_type_id == AURA_TYPE.ADD)
                          {
                              // ADD auras use only the first computed value. It is subtracted from
                              // the target and added to _CounterAttackDamage, so the recorded
                              // counter damage includes it.
                              _CounterAttackChara.GetComponent<BattleCharacterBase>().ChangeHp(-auravaluelist[0],false,_battleParameter._ID,false,true,true,false);
                              _CounterAttackDamage += auravaluelist[0];
                              auravaluelist.Clear();
                          }
                          //全体オーラの場合は各敵に反映
                          else
                          {
                              // For other aura types, each value is subtracted from the same
                              // target and also kept in _auraValueList. In this method that list
                              // is only cleared on the no-target reset path. The loop bound is
                              // attribute_id.Length, which equals the number of values added
                              // above.
                              for (int i = 0; i < _auraInfo.attribute_id.Length; ++i) 
                              {
                                  _CounterAttackChara.GetComponent<BattleCharacterBase>().ChangeHp(-auravaluelist[i],false,_battleParameter._ID,false,true,true,false);
                                _auraValueList.Add(auravaluelist[i]);
                              }
                          }
                    }


                    // Voice choice uses the first character of the target's file_id. Only ids
                    // starting with "2" get an enemy voice: cue 8 on defeat, otherwise cue 6 or 5.
                    string voiceid = _CounterAttackChara._monsterInfo.file_id.Substring(0,1);

                    //敵を倒した場合敵のボイス
                    if(_CounterAttackChara.GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
                    {

                        if(voiceid == "2")
                        {
                            string enemyid = _CounterAttackChara.GetComponent<BattleCharacterBase>()._monsterInfo.file_id;
                            CriSoundEffectManager.unitVoicePlayCue(enemyid,8);
                        }
                  }
                    //敵にダメージを与えた場合
                    else
                    {
                        if(voiceid == "2")
                        {
                            string enemyid = _CounterAttackChara.GetComponent<BattleCharacterBase>()._monsterInfo.file_id;
                            
                            //ダメージの割合を計算
                            
                            float ratio = 0f;
                            // ratio divides the base damage from CalculateDamage, which excludes
                            // aura values, by the number parsed from the _monsterInfo.hp string,
                            // not by current hp. For example, 600 damage against "1000" gives 0.6
                            // and cue 6, while 300 gives 0.3 and cue 5. A non-numeric string makes
                            // int.Parse throw.
                            ratio = damage / int.Parse(_CounterAttackChara._monsterInfo.hp);
        
                            //敵のhpが50%以上だったら
                            if(ratio >= 0.5f)
                            {
                                CriSoundEffectManager.unitVoicePlayCue(enemyid,6);
                            }
                            //50%以下だったら
                            else
                            {
                                CriSoundEffectManager.unitVoicePlayCue(enemyid,5);
                            }
                        }
                    }

                    // finish stays true only when no enemy in the list has hp above zero,
                    // including when the list is empty. In that case this unit's info is recorded
                    // as _FinishCharaInfo.
                    bool finish = true;
                    foreach(BattleCharacterBase chara in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
                    {
                        if(chara._battleParameter._hp > 0)
                        {
                            finish = false;
                            break;
                        }
                    }

                    if(finish == true)
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = _unitInfo;
                    }

                    // The "!" marker uses the same projection as the damage text, moved 40 up and
                    // 20 left. With viewport (0.75, 0.4) it lands at (50, 240).
                    if(_auraPlayWaitOneTime == true)
                    {
                        Vector3 viewpos = _battleCharacterManager.GetCamera().WorldToViewportPoint(_CounterAttackChara.transform.localPosition);
                        viewpos.x = viewpos.x - 0.5f;
                        viewpos.x = 280 * viewpos.x;
                        viewpos.y = viewpos.y * 500;
                        viewpos.y = viewpos.y + 40;
                        viewpos.x = viewpos.x - 20;


                        GameObject textObject = new GameObject("counterattack");
                        textObject.transform.parent = BattleButtonManager.Instance._battleViewObject.transform;
                        textObject.transform.localScale = new Vector3(1f,1f,1f);
                        textObject.transform.localPosition = viewpos;
                        textObject.AddComponent<BattleDamageTextAnimation>();
                        textObject.GetComponent<BattleDamageTextAnimation>().Init("!",12,false,null,null,false,-1);

                    }


                    //自分にオーラがない場合
                    if(_auraEffectSelf == null && _auraPlayWaitOneTime == false)
                  {
                        // With no aura at all, this character's own voice plays cue 2. A living
                        // hero uses one of two fixed ids chosen by the first chara_info entry;
                        // otherwise unit_id is used. _unitInfo is read here without a null check,
                        // so this path needs unit info to be set.
                        string soundid = string.Empty;
                        if(_isHero == true)
                        {
                            if(_heroParameter._hp > 0)
                            {                                    
                                if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
                                {
                                    soundid =  "1100020";
                                }
                                else
                                {
                                    soundid  =  "1100030";

                                }

                            }
                            else
                            {
                                soundid = _unitInfo.unit_id;
                            }
                        }else{
                            soundid = _unitInfo.unit_id;
                        }
                        
                        CriSoundEffectManager.unitVoicePlayCue(soundid,2);
                        
                  }

                    //スタイルごとのカウンター音
                    int typeid = int.Parse(_unitInfo.style_type_id);
                    // Style types 1, 2 and 3 each play their own sound cue, and any other style id
                    // plays nothing. style_type_id must parse as an integer, or int.Parse throws
                    // before this switch.
                    switch(typeid)
                    {
                        case 1:
                        {
                            CriSoundEffectManager.sePlayCue(9621);
                        }
                        break;

                        case 2:
                        {
                            CriSoundEffectManager.sePlayCue(9611);
                        }
                        break;

                        case 3:
                        {
                            CriSoundEffectManager.sePlayCue(9631);
                        }
                        break;
                    }

        
                    // With a DIVIDE aura under the party-wide flag, a target killed by this hit is
                    // replaced by the first living enemy. If none is alive, the dead target is
                    // kept.
                    if(_auraInfo != null && _auraInfo.aura_type_id == AURA_TYPE.DIVIDE && _auraPlayWaitOneTime == true)
                    {
                        if(_CounterAttackChara._battleParameter._hp <= 0)
                  {
                            for(int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                            {

                                if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0)
                                {
                                    _CounterAttackChara = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i];
                                    break;
                                }
                            }

                        }
                    }

                }

                // Both the waiting frames and the resolution frame end here, so the press branch
                // below never runs in the same call.
                return;
            }
            

            


            // After a press has been resolved, further calls do nothing until the no-target reset
            // clears this flag.
            if(_CounterAttackAction == true)
            {
                return;
            }

            //カウンターアタック対象がいなかったら処理をしない
            if(_CounterAttackChara == null)
            {
                return;
            }
            
            // A press on this frame starts the counter. Frames without a press count toward the
            // timeout in the else branch below.
            if(Input.GetMouseButtonDown(0))
            {
                // In raid battles the press is ignored and no flag is set. Later frames without a
                // press still advance the timeout.
                if(BattleView._fromRaid == true) 
            {
                    return;
                }

                // Both flags are set together. The next call enters the resolution phase, and
                // after that phase clears _counterEffectPrepare, this flag stops the press branch
                // from firing again.
                _counterEffectPrepare = true;
                _CounterAttackAction = true;


            SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
            SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("カウンター");
            SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(true);
            
            
            // oneAura is true only when an ADD aura passes its roll. It selects between the
            // character's own aura effects and the plain attribute hit effect below.
            bool oneAura= false;
            //オーラがあるか
            if(_auraInfo != null)
            {
                
                // magicianup adds 5 when the hero parameter exists, is alive, and style_type_id is
                // 3. Random.Range(0, 100) with ints returns 0 to 99, so the aura fires when the
                // roll is below effect_rate plus this bonus. For example, "20" plus 5 gives 25, so
                // rolls 0 to 24 pass, a 25 in 100 chance.
                float magicianup = 0;
                //マジシャンが居たら発動確立にプラス
                if(_heroParameter != null && _heroParameter._hp > 0)
                {
                    if(int.Parse(_unitInfo.style_type_id) == 3)
                    {
                        Debug.Log("マジシャン発動率アップ");
                        magicianup = 5;
                    }
                    
                }

                //発動するか判定
                if(Random.Range(0, 100) < float.Parse(_auraInfo.effect_rate) + magicianup)
                {
                    //マジック発動エフェクトの待ち時間中はグレーアウトオブジェクトを起動する
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);

                    // The voice id defaults to unit_id and is replaced by one of two fixed ids
                    // only for a living hero, chosen by the first chara_info entry's chara_id. The
                    // aura voice then plays cue 11.
                    string VoiceID = _unitInfo.unit_id;

                    if(_isHero == true)
                    {
                        if(_heroParameter != null && _heroParameter._hp > 0)
                        {                                    
                            if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
                            {
                                VoiceID =  "1100020";
                            }
                            else
                            {
                                VoiceID =  "1100030";

                            }

                        }
                    } 
                    

                    CriSoundEffectManager.unitVoicePlayCue(VoiceID,11);

                    // ADD auras run this character's own movie with the wait flag off. Every other
                    // aura type sets _auraPlayWaitOneTime, which drives the damage text, the "!"
                    // marker and DIVIDE retargeting in the resolution phase. When the roll fails
                    // or there is no aura, this flag is not written here and keeps its previous
                    // value.
                    if(_auraInfo.aura_type_id == AURA_TYPE.ADD)
                    {
                        _auraPlayWaitOneTime = false;
                        oneAura = true;
                    }
                    else
                    {
                        _auraPlayWaitOneTime = true;
                        oneAura = false;
                    }

                }
               
            }

            //発動したのが一人だった場合
            if(oneAura == true)
            {
                //自身に対して専用のエフェクトを流す
                CreateAuraEffectSelf();

                //相手に対しては正入場で流れるエフェクトを流す
                CreateAuraEffectTarget(0);
                    
            }
            else
            {
                // Without a single ADD aura, _auraEffectSelf is cleared, so the resolution phase
                // waits on no movie and skips aura bonus damage.
                _auraEffectSelf = null;

                //カウンターの属性が無属性だった場合はエフェクトはありません
                   if(int.Parse(_unitInfo.attribute_id) != BattleTypeConstFloats.ATTRIBUTE_NONE)
                   {
                   //素体オーラ対象者へのカウンターエフェクトを設定
                   GameObject eftCounter = (GameObject)Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab"));
                   // For a non-neutral attribute, a movie prefab is created hidden and in additive
                   // mode. It takes path index 10, 12 or 14 of BattleView._manaPlayerFilePath for
                   // fire, wind or water, is prepared, and is parented to the target at local z
                   // -6. Any other non-neutral attribute gets no file set before Prepare.
                   eftCounter.GetComponent<CriManaPlayManager>().Init();
                   eftCounter.GetComponent<MeshRenderer>().enabled = false;
                   eftCounter.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);

                   if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_FIRE)
                   {
                       eftCounter.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[10]);
                   }
                   if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WIND)
                   {
                       eftCounter.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[12]);
                   }         
                   if(int.Parse(_unitInfo.attribute_id) == BattleTypeConstFloats.ATTRIBUTE_WATER)
                   {
                       eftCounter.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[14]);
                   }

                   eftCounter.GetComponent<CriManaPlayManager>().Prepare();
                   eftCounter.GetComponent<BoxCollider>().enabled = false;
                   eftCounter.transform.parent = _CounterAttackChara.transform;
                   eftCounter.transform.localScale = new Vector3(1f,1f,1f);
                   eftCounter.transform.localPosition = new Vector3(0f,0f,-6f);

                   // Registering the effect here lets both the timeout and the no-target reset
                   // destroy it.
                   _hitEffectManaPlayerList.Add(eftCounter.GetComponent<CriManaPlayManager>());
                   }
                    
            }

            
            //足を曲げる演出
            if(_isHero == true && _heroParameter._hp > 0)
            {
                // The standby pose moves left by COUNTER_BACK_POSX, on the hero motion list for a
                // living hero and otherwise on the character list. The timeout branch applies the
                // same subtraction.
                Vector3 tmp = _HeroStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localPosition;
                tmp.x -=  BattleTypeConstFloats.COUNTER_BACK_POSX;
                _HeroStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localPosition = tmp;

            }
            else
            {
                Vector3 tmp = _characterStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localPosition;
                tmp.x -=  BattleTypeConstFloats.COUNTER_BACK_POSX;
                _characterStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localPosition = tmp;


            }
        }
            else
            {
                // Each frame without a press adds its delta time. Once the total exceeds
                // COUNTER_ATTACK_WAIT_TIME, the counter chance ends.
                _CounterAttackTime += Time.deltaTime;

                if(_CounterAttackTime > BattleTypeConstFloats.COUNTER_ATTACK_WAIT_TIME)
                {
                    // Timing out clears the target and the timer, so the null-target guard above
                    // returns on later calls. It also shifts the standby pose and destroys pending
                    // hit effects; _CounterAttackAction and the aura lists are not touched.
                    _isActionNow = false;
                    _CounterAttackChara = null;
                    _CounterAttackTime = 0;
                    _CounterAttackDamage = 0;
                    
                    //足を曲げる演出
                    if(_isHero == true && _heroParameter._hp > 0)
                    {
                        Vector3 tmp = _HeroStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localPosition;
                        tmp.x -=  BattleTypeConstFloats.COUNTER_BACK_POSX;
                        _HeroStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localPosition = tmp;
                    }
                    else
                    {
                        Vector3 tmp = _characterStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localPosition;
                        tmp.x -=  BattleTypeConstFloats.COUNTER_BACK_POSX;
                        _characterStateMotionList[(int)ENUM_COMMAND_STATE.Standby].gameObject.transform.localPosition = tmp;
                    }

                    
                    foreach(CriManaPlayManager tmp in _hitEffectManaPlayerList) 
                    {
                        tmp.SetDestroyGameObject(tmp.gameObject);
                    }
                    
                    _hitEffectManaPlayerList.Clear();

                    return;
                    }
                }
            
        }

        /// <summary>
        /// Removes the bits in changevalue from one status mask: the hero's when toHero is true,
        /// otherwise the battle parameter's. It then walks the fixed icon slots and, for each
        /// status whose bit is now zero, resets its turn counter and hides its icon. The check uses
        /// the whole mask, so clearing POISON while BURN is already off also re-zeroes BURN's
        /// counter and hides its icon again.
        /// </summary>
        public override void StatusChangeNotAnd(uint changevalue,bool toHero)
        {
            if(toHero == true)
            {
              // &= ~changevalue clears only the given bits. For example, mask 0b1011 with
              // changevalue 0b0010 becomes 0b1001, and a changevalue of 0 leaves the mask
              // unchanged.
              _heroParameter._statusBit &= ~changevalue;

              // For a non-hero character the hero mask is still updated, but no icons or turn
              // counters change.
              if(_isHero == false)
              {
                  return;
              }

              
              // Each icon list is guarded only by Count > 0, yet fixed slots are indexed. The
              // damage, up and down lists therefore need four entries, and the action-disable list
              // needs two. Here, damage slots 0 to 3 are POISON, BURN, FREEZE and ELECTRIC_SHOCK.
              if(_heroParameter._StatusShowDamageIconList.Count > 0)
              {

              if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_POISON) == 0)
              {
                  if(_heroParameter._StatusShowDamageIconList[0] != null)
                {
                      _heroParameter._statusTurnCount["POISON"] = 0;
                        _heroParameter._StatusShowDamageIconList[0].SetActive(false);
                }
              }

              if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_BURN) == 0)
              {
                if(_heroParameter._StatusShowDamageIconList[1] != null)
                {
                      _heroParameter._statusTurnCount["BURN"] = 0;
                        _heroParameter._StatusShowDamageIconList[1].SetActive(false);
                }
                }

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_FREEZE) == 0)
                {
                  if(_heroParameter._StatusShowDamageIconList[2] != null)
                  {
                       _heroParameter._statusTurnCount["FREEZE"] = 0;
                        _heroParameter._StatusShowDamageIconList[2].SetActive(false);
                  }
                }

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_ELECTRIC_SHOCK) == 0)
                {
                  if(_heroParameter._StatusShowDamageIconList[3] != null)
                  {
                       _heroParameter._statusTurnCount["ELECTRIC_SHOCK"] = 0;
                        _heroParameter._StatusShowDamageIconList[3].SetActive(false);
                  }
                }
            }

            // Action-disable slot 0 is SWOON.
            if(_heroParameter._StatusShowActionDisableIconList.Count > 0)
            {


                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_SWOON) == 0)
                {    
                    if(_heroParameter._StatusShowActionDisableIconList[0] != null)
                    {
                        _heroParameter._statusTurnCount["SWOON"] = 0;
                        _heroParameter._StatusShowActionDisableIconList[0].SetActive(false);
                    }
                }

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_PARALYZE) == 0)
                {    
                    // The paralyze icon is hidden here whenever slot 1 of the action-disable
                    // list exists.
                    if(_heroParameter._StatusShowActionDisableIconList[1] != null)
                    {
                        _heroParameter._statusTurnCount["PARALYZE"] = 0;
                        _heroParameter._StatusShowActionDisableIconList[1].SetActive(false);
                    }
                }

                // _actionDisable is lowered only when both the SWOON and PARALYZE bits are clear.
                // It is never raised here, and it is left alone when the action-disable icon list
                // is empty.
                if( (_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_PARALYZE ) == 0 &&
                (  _heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_SWOON ) == 0)
                {
                    _heroParameter._actionDisable = false;
                }
            }

            // Buff slots 0 to 3 are ATTACK_UP, DEFENCE_UP, AGILITY_UP and MAGIC_UP.
            if(_heroParameter._StatusShowUpIconList.Count > 0)
            {

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_ATTACK_UP) == 0)
                {    
                    if(_heroParameter._StatusShowUpIconList[0] != null)
                    {
                        _heroParameter._statusTurnCount["ATTACK_UP"] = 0;
                        _heroParameter._StatusShowUpIconList[0].SetActive(false);
                    }
                }

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_UP) == 0)
                {    
                    if(_heroParameter._StatusShowUpIconList[1] != null)
                    {
                        _heroParameter._statusTurnCount["DEFENCE_UP"] = 0;
                        _heroParameter._StatusShowUpIconList[1].SetActive(false);
                    }
                }

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_AGILITY_UP) == 0)
                {    
                    if(_heroParameter._StatusShowUpIconList[2] != null)
                    {
                        _heroParameter._statusTurnCount["AGILITY_UP"] = 0;
                        _heroParameter._StatusShowUpIconList[2].SetActive(false);
                    }
                }

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_MAGIC_UP) == 0)
                {    
                    if(_heroParameter._StatusShowUpIconList[3] != null)
                    {
                        _heroParameter._statusTurnCount["MAGIC_UP"] = 0;
                        _heroParameter._StatusShowUpIconList[3].SetActive(false);
                    }
                }
            }

            // Debuff slots follow the same order for ATTACK_DOWN, DEFENCE_DOWN, AGILITY_DOWN and
            // MAGIC_DOWN.
            if(_heroParameter._StatusShowDownIconList.Count > 0)
            {

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_ATTACK_DOWN) == 0)
                {    
                    if(_heroParameter._StatusShowDownIconList[0] != null)
                    {
                        _heroParameter._statusTurnCount["ATTACK_DOWN"] = 0;
                        _heroParameter._StatusShowDownIconList[0].SetActive(false);
                    }
                }

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_DOWN) == 0)
                {    
                    if(_heroParameter._StatusShowDownIconList[1] != null)
                    {
                        _heroParameter._statusTurnCount["DEFENCE_DOWN"] = 0;
                        _heroParameter._StatusShowDownIconList[1].SetActive(false);
                    }
                }

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_AGILITY_DOWN) == 0)
                {    
                    if(_heroParameter._StatusShowDownIconList[2] != null)
                    {
                        _heroParameter._statusTurnCount["AGILITY_DOWN"] = 0;
                        _heroParameter._StatusShowDownIconList[2].SetActive(false);
                    }
                }

                if((_heroParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_MAGIC_DOWN) == 0)
                {    
                    if(_heroParameter._StatusShowDownIconList[3] != null)
                    {
                        _heroParameter._statusTurnCount["MAGIC_DOWN"] = 0;
                        _heroParameter._StatusShowDownIconList[3].SetActive(false);
                    }
                }
            }     
            }
            else
            {
            // The same sync runs on _battleParameter with no _isHero check, so it applies to any
            // character, and the same slot counts are required.
            _battleParameter._statusBit &= ~changevalue;

            if(_battleParameter._StatusShowDamageIconList.Count > 0)
            {
            if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_POISON) == 0)
            {
                if(_battleParameter._StatusShowDamageIconList[0] != null)
                {
                    _battleParameter._statusTurnCount["POISON"] = 0;
                    _battleParameter._StatusShowDamageIconList[0].SetActive(false);
                }
            }

            if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_BURN) == 0)
            {
                if(_battleParameter._StatusShowDamageIconList[1] != null)
                {
                    _battleParameter._statusTurnCount["BURN"] = 0;
                    _battleParameter._StatusShowDamageIconList[1].SetActive(false);
                }
                }

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_FREEZE) == 0)
                {
                  if(_battleParameter._StatusShowDamageIconList[2] != null)
                  {
                       _battleParameter._statusTurnCount["FREEZE"] = 0;
                        _battleParameter._StatusShowDamageIconList[2].SetActive(false);
                  }
                }

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_ELECTRIC_SHOCK) == 0)
                {
                  if(_battleParameter._StatusShowDamageIconList[3] != null)
                  {
                       _battleParameter._statusTurnCount["ELECTRIC_SHOCK"] = 0;
                        _battleParameter._StatusShowDamageIconList[3].SetActive(false);
                  }
                }
            }

            // SWOON is slot 0 and PARALYZE slot 1, as in the hero branch.
            if(_battleParameter._StatusShowActionDisableIconList.Count > 0)
            {


                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_SWOON) == 0)
                {    
                    if(_battleParameter._StatusShowActionDisableIconList[0] != null)
                    {
                        _battleParameter._statusTurnCount["SWOON"] = 0;
                        _battleParameter._StatusShowActionDisableIconList[0].SetActive(false);
                        Debug.Log("notand swoop");
                    }
                }

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_PARALYZE) == 0)
                {    
                    if(_battleParameter._StatusShowActionDisableIconList[1] != null)
                    {
                        _battleParameter._statusTurnCount["PARALYZE"] = 0;
                        _battleParameter._StatusShowActionDisableIconList[1].SetActive(false);
                    }
                }

                // As in the hero branch, action is re-enabled only when neither SWOON nor PARALYZE
                // remains in the mask.
                if( (_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_PARALYZE ) == 0 &&
                (  _battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_SWOON ) == 0)
                {
                    _battleParameter._actionDisable = false;
                }
            }

            // Buff slots use the same order as in the hero branch.
            if(_battleParameter._StatusShowUpIconList.Count > 0)
            {

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_ATTACK_UP) == 0)
                {    
                    if(_battleParameter._StatusShowUpIconList[0] != null)
                    {
                        _battleParameter._statusTurnCount["ATTACK_UP"] = 0;
                        _battleParameter._StatusShowUpIconList[0].SetActive(false);
                    }
                }

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_UP) == 0)
                {    
                    if(_battleParameter._StatusShowUpIconList[1] != null)
                    {
                        _battleParameter._statusTurnCount["DEFENCE_UP"] = 0;
                        _battleParameter._StatusShowUpIconList[1].SetActive(false);
                    }
                }

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_AGILITY_UP) == 0)
                {    
                    if(_battleParameter._StatusShowUpIconList[2] != null)
                    {
                        _battleParameter._statusTurnCount["AGILITY_UP"] = 0;
                        _battleParameter._StatusShowUpIconList[2].SetActive(false);
                    }
                }

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_MAGIC_UP) == 0)
                {    
                    if(_battleParameter._StatusShowUpIconList[3] != null)
                    {
                        _battleParameter._statusTurnCount["MAGIC_UP"] = 0;
                        _battleParameter._StatusShowUpIconList[3].SetActive(false);
                    }
                }
            }

            // Debuff slots use the same order as in the hero branch.
            if(_battleParameter._StatusShowDownIconList.Count > 0)
            {

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_ATTACK_DOWN) == 0)
                {    
                    if(_battleParameter._StatusShowDownIconList[0] != null)
                    {
                        _battleParameter._statusTurnCount["ATTACK_DOWN"] = 0;
                        _battleParameter._StatusShowDownIconList[0].SetActive(false);
                    }
                }

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_DEFENCE_DOWN) == 0)
                {    
                    if(_battleParameter._StatusShowDownIconList[1] != null)
                    {
                        _battleParameter._statusTurnCount["DEFENCE_DOWN"] = 0;
                        _battleParameter._StatusShowDownIconList[1].SetActive(false);
                    }
                }

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_AGILITY_DOWN) == 0)
                {    
                    if(_battleParameter._StatusShowDownIconList[2] != null)
                    {
                        _battleParameter._statusTurnCount["AGILITY_DOWN"] = 0;
                        _battleParameter._StatusShowDownIconList[2].SetActive(false);
                    }
                }

                if((_battleParameter._statusBit & (uint)BATTLE_STATUS_BIT.STATUS_MAGIC_DOWN) == 0)
                {    
                    if(_battleParameter._StatusShowDownIconList[3] != null)
                    {
                        _battleParameter._statusTurnCount["MAGIC_DOWN"] = 0;
                        _battleParameter._StatusShowDownIconList[3].SetActive(false);
                    }
                }
            }    
        }
        }
    }
}

/*
 * Runs the raid part of the battle sequence state machine once a raid-end request has been sent. A
 * coroutine blocks UI input and shows a loading overlay. It polls the request until it finishes,
 * then either reconciles the boss HP with the server and picks the next BATTLE_SEQUENCE_STATE, or
 * handles the server's error code. RaidEndRetryConnect builds the raid-end request and then starts
 * that coroutine, so each attempt begins there. AlreadyFinishedRaidBossBattle is the method named
 * to the popup for error 1000; it prepares the finish movie and moves the sequence to BATTLE_WIN.
 * All of them read and write the shared _state, _turnCount and several manager singletons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable 0618

namespace ViewLogic
{

    public partial class BattleSequenceControl : SingletonMonoBehaviourFast<BattleSequenceControl>
    {
        //  シーケンス制御のstate
        public enum BATTLE_SEQUENCE_STATE
        {
            /// <summary>
            /// The explicit 0 gives SCENE_INIT the integer value 0, with each later entry one
            /// higher; the code in this file assigns states by name only.
            /// </summary>
            SCENE_INIT = 0,                                 // シーン開始直後の下準備
            BATTLE_VS_PLAY,                                 // vsFadeの再生
            OPEN_SCENE,                                     // シーン演出開始状態
            PLAYER_COMMAND_SELECT,                          // プレイヤー操作のコマンド選択
            TARGET_SELECT,                                  // プレイヤー操作のターゲット選択
            BATTLE_ACTION_MOVIE_PLAY,                       // キャラごとのおめめキョロキョロムービー
            BATTLE_PREPARE_OBJECT,                          // 表示物の更新
            BATTLE_PREPARE_ACTION_MOVIE,                    // ムービーの再生を始める前
            BATTLE_PLAYING_TIME_WAITING,                    // ムービー再生中
            BATTLE_PLAYING_ALL_FINISH_WAIT,                 // ムービー再生が全部終わったっぽいけど、バトンが生きてて念のため待つ
            BATTLE_PLAYING_ALL_FINISH,                      // ムービー再生が終了して、表示の演出を行っているけど、バトンは再生状態
            BATTLE_SKILL_MOVIE_PLAYING_WAIT,                // スキルムービー再生中
            BATTLE_PLAYING,                                 // アタックandスキル再生中
            BATTLE_LIMIT_BREAK_SKILL_TAPACTION,             // LBスキル発動時のタップアクション
            BATTLE_CUTIN_MOVING,                            // カットインの流れムービー中＋スキル名振り表示中
            BATTLE_LOSE,                                    // 戦闘に負けた
            BATTLE_WIN,                                     // 戦闘に勝った
            BATTLE_WIN_RAID_END_WAIT,                       // 戦闘には勝ったがレイド終了通信待ち
            BATTLE_WIN_POSE,                                // 戦闘に勝った後のポーズ演出中
            BATTLE_WIN_SCROLL_OUT,                          // 戦闘に勝って、スクロールオウト演出
            VS_BATTLE_FINISH,                               // バトル終了演出中
            TO_BATTLE_RESULT,                               // バトルリザルト画面移行終了
            TO_BATTLE_ALL_RESULT,                           // 全体のバトル終了（リザルト表示）
            NOW_BATTLE_RESULT_SHOW,                         // リザルト演出中
            BATTLE_CONTINUE_POSE,                           // リザルト演出中（コンティニュー）
            BATTLE_ENEMY_DESCRIPTION,                       // 敵の説明演出
            BATTLE_STATE_HTTP_SENDING,
            BATTLE_RAID_PLAYER_TURN,                        // レイドバトルプレイヤーターン（普通のとおなじ）
            BATTLE_RAID_PLAYER_TURN_ACTION,                 // レイドバトルプレイヤーターンダメージ演算中（通常のとおなじ）
            BATTLE_RAID_PLAYER_TURN_WAIT,                   // レイドバトルプレイヤーターン通信終了待ち
            BATTLE_RAID_PLAYER_TURN_END,                    // レイドバトルプレイヤーターン通信終了
            BATTLE_RAID_ENEMY_TURN,                         // レイドバトルエネミーターン開始(待機)
            BATTLE_RAID_ENEMY_TURN_ACTION,                  // レイドバトルエネミーターンムービー再生とかする
            BATTLE_RAID_ENEMY_EFFECT_PLAYSTART,             // 演出スタート
            BATTLE_RAID_ENEMY_EFFECT_PLAYING,               // たーにんげーんんん〜
            /// <summary>
            /// Chosen when the server HP matches the local HP and the last entry of
            /// _ActionPriorityList is either a player unit or an action-disabled monster.
            /// </summary>
            BATTLE_RAID_FROM_ENEMY_TO_PLAYER_END,
            /// <summary>
            /// Entered on error 1200 while the boss still has HP locally; _stateBlackOutAfter holds
            /// the state that should follow it, BATTLE_RAID_ENEMY_TURN on that path.
            /// </summary>
            BATTLE_RAID_BLACK_OUT_WAIT,                     // レイドバトルなどで画面の全体演出が重なるときに起こる画面が動かない間隙を許容するために待つ
            /// <summary>
            /// Entered after the three floating texts are spawned for HP that other users took off
            /// the boss.
            /// </summary>
            BATTLE_RAID_OTHER_ATTACK_WAITING,               //　人が巻いたアタック演出
            NONE,                                           // NULL
        }

        #region private method

        /// <summary>
        /// Coroutine started by RaidEndRetryConnect. It hides the reconnect dialog, disables the UI
        /// camera and shows a loading prefab, then waits for the raid-end HTTP call and restores
        /// input. After that it branches on whether Api.RaidBossEndApplication._errorData is null.
        /// The success path syncs the boss HP and sets the next state; the error path handles codes
        /// 1200, 1000 and any other code as a disconnect.
        /// </summary>
        private IEnumerator isHttpRaidStateFin()
        {
            // 再接続ダイアログを強制的に消す
            SingletonMonoBehaviourFast<BattleView>.Instance.GetDisConnectDialog().SetActive(false);
            

            // これで触れないように
            if (null == SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera())
            {
                Debug.LogError("コンポーネントがないですよ");
            }
            // Disabling the UI camera stops NGUI from taking touches while the request is in
            // flight; it is enabled again after the wait loop, before either the success or the
            // error branch runs.
            SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera().enabled = false;
            // ローディングアニメーション
            GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            // Placed 20 units below the centre in local space, and left alive until
            // SetSelfDestroyObject is called after the wait.
            loadObj.transform.localPosition = new Vector3(0, -20, 0);


            // 待つ
            while (!Api.RaidBossEndApplication.isHttpFin())
            {
                // A bool is not a YieldInstruction, so Unity simply resumes on the next frame; the
                // loop therefore polls isHttpFin once per frame until the request reports that it
                // has finished.
                yield return Api.RaidBossEndApplication.isHttpFin();
            }
            // 解除
            SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera().enabled = true;

            // ローディングアニメーションの後始末
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

            // A null _errorData means the raid-end call succeeded.
            if (null == Api.RaidBossEndApplication._errorData)
            {
                // 再接続ダイアログを強制的に消す
                SingletonMonoBehaviourFast<BattleView>.Instance.GetDisConnectDialog().SetActive(false);

                // 起動中は接続中にする
                _disconnect = false;
                
                // ここでHPチェック
                Debug.Log("tuusin hp = " + Api.RaidBossStartApplication._localData.monster_list[0].hp);
                Debug.Log("raid now hp = " + SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._battleParameter._hp.ToString());
                // The server HP arrives as a string and is parsed; a non-numeric value makes
                // int.Parse throw and ends the coroutine here.
                int returnHp = int.Parse(Api.RaidBossStartApplication._localData.monster_list[0].hp);

                // A mismatch between server and local boss HP is shown as damage dealt by other
                // users.
                if (returnHp != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._battleParameter._hp)
                {
                    // Example: local HP 5000 and server HP 4200 give damage 800; subtracting it
                    // leaves local HP at exactly the server's 4200, and the boss info bar receives
                    // the 800.
                    int damage = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._battleParameter._hp - returnHp;
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._battleParameter._hp -= damage;
                    SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.ChangeParameter(damage, true);

                    // Three floating texts are stacked under the battle view at y 80, 55 and 30:
                    // two labels at size 15, then the damage number at size 18 with the extra true
                    // flag.
                    GameObject attack1 = new GameObject("otherattack");
                    attack1.transform.parent = ButtonManager.BattleButtonManager.Instance._battleViewObject.transform;
                    attack1.transform.localScale = new Vector3(1, 1, 1);
                    attack1.transform.localPosition = new Vector3(0, 80, 0);
                    attack1.AddComponent<BattleDamageTextAnimation>();
                    attack1.GetComponent<BattleDamageTextAnimation>().Init("OTHER USERS", 15);

                    GameObject attack2 = new GameObject("otherattack");
                    attack2.transform.parent = ButtonManager.BattleButtonManager.Instance._battleViewObject.transform;
                    attack2.transform.localScale = new Vector3(1, 1, 1);
                    attack2.transform.localPosition = new Vector3(0, 55, 0);
                    attack2.AddComponent<BattleDamageTextAnimation>();
                    attack2.GetComponent<BattleDamageTextAnimation>().Init("ATTACK!", 15);

                    GameObject attack3 = new GameObject("otherattack");
                    attack3.transform.parent = ButtonManager.BattleButtonManager.Instance._battleViewObject.transform;
                    attack3.transform.localScale = new Vector3(1, 1, 1);
                    attack3.transform.localPosition = new Vector3(0, 30, 0);
                    attack3.AddComponent<BattleDamageTextAnimation>();
                    attack3.GetComponent<BattleDamageTextAnimation>().Init(damage.ToString(), 18, true);
                    Debug.Log("他ユーザーが攻撃した");
                    // Setting this state hands control to the wait for these texts instead of
                    // starting the player's turn.
                    _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_OTHER_ATTACK_WAITING;
                    
                }
                else
                {
                    // The acting-character index goes back to 0 before the next state is chosen.
                    _NowBattleTurnCharacter = 0;

                    // Checks the last entry of _ActionPriorityList, which is the final actor of
                    // the round; a non-null _unitInfo marks a player unit. Count - 1 requires the
                    // list to be non-empty.
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count - 1]._unitInfo != null)
                    {
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_FROM_ENEMY_TO_PLAYER_END;
                    }
                    else
                    {
                        // 最後の行動者が行動不能のモンスターだったら
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count - 1]._battleParameter._actionDisable &&
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count - 1]._monsterInfo != null)
                        {
                            // An action-disabled monster in the last slot also routes to
                            // BATTLE_RAID_FROM_ENEMY_TO_PLAYER_END; any other last actor leads
                            // into player command selection.
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_FROM_ENEMY_TO_PLAYER_END;
                        }
                        else
                        {
                            // プレイヤーキャラに
                            _state = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;

                            // The turn counter advances only on this path; the other-user damage
                            // path and the enemy-to-player paths leave it unchanged.
                            _turnCount++;

                            // 一定以上のターン数を超えたときの処理
                            if (_turnCount > _limitTurn)
                            {
                                // The limit is hit once _turnCount exceeds _limitTurn, e.g. with a
                                // limit of 10 the eleventh increment triggers it. The raid ID goes
                                // into RaidBossView._fromBattleDefeatedRaidID, the same field the
                                // error paths set.
                                RaidBossView._fromBattleDefeatedRaidID = SingletonMonoBehaviourFast<BattleView>.Instance._backupRaidID;
                                GameObject attack = new GameObject("turnlimit");
                                attack.transform.parent = ButtonManager.BattleButtonManager.Instance._battleViewObject.transform;
                                attack.transform.localScale = new Vector3(1, 1, 1);
                                attack.transform.localPosition = new Vector3(0, 0, 0);
                                attack.AddComponent<BattleDamageTextAnimation>();
                                attack.GetComponent<BattleDamageTextAnimation>().Init("TURN LIMIT!", 18);

                                // Every living player unit switches to the Action command state,
                                // and one of them, picked at random, plays its win voice.
                                // Random.Range with int bounds excludes the upper bound, so the
                                // index always falls inside the list.
                                List<string> alivecharalist = new List<string>();
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                {
                                    if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                    {
                                        alivecharalist.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.unit_id);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState((int)BattleCharacterBase.ENUM_COMMAND_STATE.Action);
                                    }
                                        
                                }
                                // With no survivors, no voice plays.
                                if(alivecharalist.Count > 0)
                                {
                                    int random = Random.Range(0, alivecharalist.Count);
                                    CriSoundEffectManager.unitVoicePlayCue(alivecharalist[random], (int)BattleCharacterBase.UNIT_VOICE_TYPE.BATTLE_WIN);
                                }
                                    
                                RaidBossView._fromBattleDefeatedRaidID = SingletonMonoBehaviourFast<BattleView>.Instance._backupRaidID;
                            }
                            else
                            {
                                // 終了したキャラがいなければ表示を更新する
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo == null)
                                {
                                    // 生存者がいればターン表示
                                    for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                    {
                                        // The turn banner appears once, and only if at least one
                                        // player has HP left; break stops the loop at the first
                                        // survivor.
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                        {
                                            GameObject attack = new GameObject("TurnCount");
                                            attack.transform.parent = ButtonManager.BattleButtonManager.Instance._battleViewObject.transform;
                                            attack.transform.localScale = new Vector3(1, 1, 1);
                                            attack.transform.localPosition = new Vector3(0, 100, 0);
                                            attack.AddComponent<BattleDamageTextAnimation>();
                                            // The text reads e.g. "TURN 3", using the counter
                                            // after its increment.
                                            attack.GetComponent<BattleDamageTextAnimation>().Init("TURN " + _turnCount.ToString(), 20);
                                            break;
                                        }
                                    }

                                    // 各種表示
                                    foreach (BattleCharacterBase chara in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                    {
                                        // とりあえず生きていたら行動可能になるまでの操作を行えるように
                                        if (0 < chara._battleParameter._hp)
                                        {
                                            // Only the first living character is handled, because
                                            // of the break below: the command UI opens and focus
                                            // moves to that character.
                                            SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(true);

                                            // 主人公が行動可能ならアイコンのオープンアニメを起動する
                                            if (0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._actionDisable)
                                            {
                                                // Slot 0 is read through _heroParameter, so the icon
                                                // only opens when the hero is alive and able to act.
                                                SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationOpen");
                                            }

                                            // 自動操作コマンドがONだったら動作させない
                                            if (false == SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._AutoBattleCommand)
                                            {
                                                // フォーカスが出て、説明がコマンド選択になるようにする
                                                // 全員がActionDisableの場合は除く！
                                                bool AllCharaActiveDisable = true;
                                                // Slot 0 is the hero: while hero HP is above 0 it
                                                // counts as able when the hero's actionDisable is
                                                // false, otherwise it is judged by its battle HP and
                                                // battle actionDisable. Every other slot needs
                                                // battle HP above 0 and actionDisable false. Any one
                                                // able character clears the flag.
                                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                                {
                                                    // フレンド主人公を一番最初に持ってくるというつくりなので、こんななりました
                                                    if (0 == i)
                                                    {
                                                        if (0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp)
                                                        {
                                                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._actionDisable == false)
                                                            {
                                                                AllCharaActiveDisable = false;
                                                                break;
                                                            }
                                                        }
                                                        else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable == false && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp)
                                                        {
                                                            AllCharaActiveDisable = false;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable == false && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp)
                                                        {
                                                            AllCharaActiveDisable = false;
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (AllCharaActiveDisable == false)
                                                {
                                                    // Runs only when someone can act. It slides in the
                                                    // character selector and shows "コマンド選択" with no
                                                    // attribute icon. It then places the focus marker at
                                                    // the character's local position, x raised and z
                                                    // lowered by the CHARACTER_FOCUS_POS constants.
                                                    SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
                                                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
                                                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
                                                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
                                                    Vector3 pos = chara.gameObject.transform.localPosition;
                                                    pos.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
                                                    pos.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
                                                    _FocusObject.transform.localPosition = pos;
                                                    _FocusObject.GetComponent<Animator>().Play("FocusAnimation");
                                                    _FocusObject.SetActive(true);

                                                    SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ChangeFocusColor(chara);
                                                }
                                            }
                                            // フォーカス制御を行う
                                            _SelectCharacterID = 0;
                                            // Resetting the selection index and clearing the
                                            // header text happen for the first survivor whether or
                                            // not auto battle is on.
                                            SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.AllClearCommandText();
                                            break;
                                        }
                                    }

                                    // 全員が行動不能だったら、コマンド画面をどける
                                    bool AllActiveDisable = true;
                                    // Unlike the check above, this one ignores HP and uses _isHero
                                    // to choose hero or battle parameters, so a character with no
                                    // HP but actionDisable false still counts as able.
                                    foreach (BattleCharacterBase chara in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                    {
                                        if (chara._isHero)
                                        {
                                            if (chara._heroParameter._actionDisable == false)
                                            {
                                                AllActiveDisable = false;
                                            }
                                        }
                                        else
                                        {
                                            if (chara._battleParameter._actionDisable == false)
                                            {
                                                AllActiveDisable = false;
                                            }
                                        }
                                    }
                                    if (AllActiveDisable)
                                    {
                                        // When nobody can act, the command panel is hidden and the
                                        // focus marker closes, undoing what the loop above may
                                        // have opened.
                                        SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(false);
                                        _FocusObject.GetComponent<Animator>().Play("FocusAnimationClose");
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs after every success branch, including other-user damage and the turn limit,
                // and refreshes the participant count from join_count.
                SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.SetActiveUser(Api.RaidBossStartApplication._localData.raid_info.join_count);
            }     
            else
            {
                // エラーコードチェック
                Debug.Log("errorcode = " + Api.RaidBossEndApplication._errorData.errorCode);

                // Error 1200: the code's own comments treat this as the boss having already been
                // defeated; the local boss HP decides whether the win still has to be staged here.
                if ("1200" == Api.RaidBossEndApplication._errorData.errorCode)
                {
                    //入力を防ぐ
                    UICamera target_UICameraScript = GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>();
                    // Input stays off on this branch; the UI camera found by the NguiCamera tag is
                    // not enabled again here.
                    target_UICameraScript.enabled = false;

                    // 既に倒されていたという事態なら、修正を行う
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._battleParameter._hp > 0)
                    {
                        // 敵のHPを全て0にする
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                        {
                            // Every enemy's HP is set to 0, not just the boss at index 0.
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp = 0;
                        }

                        if (null == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo)
                        {
                            // There is no break, so the last living player in list order becomes
                            // _FinishCharaInfo; if nobody is alive, the next step falls back to
                            // player 0's unit info.
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo;
                                }
                            }
                        }
                        // 本当になにもなかった時の応急処置
                        if (null == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo;
                        }

                        // ビューのUIを反映
                        SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.ChangeParameter(int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._monsterInfo.hp), true);

                        // Routes through the blackout wait, with BATTLE_RAID_ENEMY_TURN stored as
                        // the state that follows and the blackout manager put into RIGHT_START.
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_BLACK_OUT_WAIT;

                        _stateBlackOutAfter = BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_TURN;
                        SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance._state = BattleOnRaidBlackOutManager.FADE_STATE.RIGHT_START;

                        RaidBossView._fromBattleDefeatedRaidID = SingletonMonoBehaviourFast<BattleView>.Instance._backupRaidID;
                    }
                    else // 既に倒されててちょうど終わったときの処理
                    {
                        // レイド終了したら勝利したボイス
                        if (null != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo)
                        {
                            // When the boss is already at 0 locally, only the finisher's win voice
                            // plays (if a finisher is set) and the state returns to
                            // PLAYER_COMMAND_SELECT.
                            CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo.unit_id, (int)BattleCharacterBase.UNIT_VOICE_TYPE.BATTLE_WIN);
                        }

                        _state = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
                        RaidBossView._fromBattleDefeatedRaidID = SingletonMonoBehaviourFast<BattleView>.Instance._backupRaidID;
                    }
                }
                // 既に倒されてた場合
                else if ("1000" == Api.RaidBossEndApplication._errorData.errorCode)
                {
                    //入力を防ぐ
                    UICamera target_UICameraScript = GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>();
                    // Error 1000: input is blocked and a one-choice popup shows the server's
                    // message. The popup receives this GameObject, the method name
                    // AlreadyFinishedRaidBossBattle and an empty second name.
                    target_UICameraScript.enabled = false;

                    // このインスタンスを受け取り
                    GameObject go = gameObject;

                    // ポップアップ
                    string popupType = "1_PopUp1Choice";
                    string massageTitle = "確認";

                    var popupHelper = new Helper.NguiPopupHelper();
                    popupHelper.CommonPopUpHelper(massageTitle, Api.RaidBossEndApplication._errorData.errorMsg, go, null, "AlreadyFinishedRaidBossBattle", string.Empty, popupType, "O K", "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                }
                else
                {
                    // 再接続ダイアログ
                    Debug.Log("disconnect...");
                    // Any other error code is treated as a dropped connection: the reconnect
                    // dialog is shown, _disconnect is set and _connectRetry starts again from 0.
                    // The UI camera was already enabled above, so the dialog can be tapped.
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetDisConnectDialog().SetActive(true);
                    _disconnect = true;
                    _connectRetry = 0f;
                }
            }
        }

        // 再接続処理
        public void RaidEndRetryConnect()
        {
            // uid stays empty unless some player character is flagged as a friend; in that case it
            // takes the user_id of the first friend entry.
            string uid = System.String.Empty;
            foreach (BattleCharacterBase chara in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
            {
                if (chara._battleParameter._isFriend)
                {
                    uid = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
                }
            }

            // The request is built from uid, raid id, battle id and the current turn count as a
            // string before the coroutine starts, because the coroutine only polls the static
            // RaidBossEndApplication state.
            Api.RaidBossEndApplication raid = new Api.RaidBossEndApplication(uid, Api.RaidBossStartApplication._localData.raid_info.raid_id, Api.RaidBossStartApplication._localData.raid_info.battle_id, _turnCount.ToString());

            StartCoroutine(isHttpRaidStateFin());

        }
        
        #endregion



        #region public method

        // 既に倒されていたっていうエラー文言ポップアップにおける処理
        public void AlreadyFinishedRaidBossBattle()
        {
            // レイド終了したら勝利したボイス
            List<string> alivecharalist = new List<string>();
            // Handles survivors the same way as the turn-limit path: living units switch to Action
            // and a random one plays its win voice.
            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
            {
                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                {
                    alivecharalist.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.unit_id);
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState((int)BattleCharacterBase.ENUM_COMMAND_STATE.Action);
                }

            }
            if (alivecharalist.Count > 0)
            {
                int random = Random.Range(0, alivecharalist.Count);
                CriSoundEffectManager.unitVoicePlayCue(alivecharalist[random], (int)BattleCharacterBase.UNIT_VOICE_TYPE.BATTLE_WIN);
            }


            // ワイプ再生開始
            _BattleFinishMovie = Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
            // The finish movie object is initialised, parented under this object, then positioned
            // and scaled. It is set to the FINISH file, then stopped and prepared with its
            // MeshRenderer off, so it is ready to play but not yet visible.
            _BattleFinishMovie.GetComponent<CriManaPlayManager>().Init();
            // リザルトとなる特定動画のオブジェクトを保存する
            _BattleFinishMovie.transform.parent = gameObject.transform;
            _BattleFinishMovie.transform.localPosition = new Vector3(-7.84f, -1.78f, 0.0f + -4.0f);
            _BattleFinishMovie.transform.localScale = new Vector3(1.17f, 2.08f, 1.0f);
            _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
            _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[(int)BattleView.BATTLE_MANAPLAYER_ID.FINISH].ToString());
            _BattleFinishMovie.GetComponent<CriManaPlayManager>().Stop();
            _BattleFinishMovie.GetComponent<CriManaPlayManager>().Prepare();
            _BattleFinishMovie.GetComponent<MeshRenderer>().enabled = false;
            // コマンド封印
            SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
            // スクロールウィンドウ封印
            SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Close();
            // フォーカス封印
            _FocusObject.GetComponent<Animator>().Play("FocusAnimationClose");
            // ステートを最終局面まで送る
            _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN;
        }

        #endregion

    }

}

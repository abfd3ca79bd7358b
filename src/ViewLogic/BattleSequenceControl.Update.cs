/*
 * Runs the battle screen one frame at a time as a state machine keyed on _state. Each frame it
 * first waits for BattleCharacterManager._loadFinish. It then shows or hides the disconnect dialog
 * and runs the single case for the current BATTLE_SEQUENCE_STATE. The cases go from the opening
 * movies through enemy introduction and command entry, then act out each character in
 * _ActionPriorityList order at index _NowBattleTurnCharacter, and end in win, lose, result and
 * server-report states. Raid battles add black-out, player-turn and enemy-turn states linked
 * through _stateBlackOutAfter. Many states share the _ActionCharaWaitTime timer and reset it
 * before leaving.
 */
namespace ViewLogic
{
    public partial class BattleSequenceControl : SingletonMonoBehaviourFast<BattleSequenceControl>
    {
        /// <summary>
        /// Unity calls this once per frame. The method keeps nothing in locals between frames, so
        /// every wait is held in fields such as _ActionCharaWaitTime, _connectRetry and _TapTime,
        /// or in a movie player's own status. Only one switch case runs per call. A case that
        /// assigns _state takes effect on the next frame, so a new state's first check always runs
        /// at least one frame after the transition.
        /// </summary>
        private void Update()
        {
            // Nothing runs until the character manager reports that loading has finished, not even
            // the disconnect dialog check. The cases index freely into _playerObjectList,
            // _enemyObjectList and _ActionPriorityList, so this guard is what keeps them from
            // reading lists that are not yet set up.
            if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._loadFinish)
            {
                return;
            }
            // _connectRetry only grows here and this method never clears it. Seconds of
            // disconnection therefore add up across separate disconnect periods. Once the total
            // has passed the threshold, a later disconnect shows the dialog on its first frame.
            if (_disconnect)
            {
                _connectRetry += UnityEngine.Time.deltaTime;
                // The dialog appears only after more than 2 seconds of disconnected frames have
                // built up. For example, at a steady deltaTime of 1/60, the total first exceeds 2
                // on the 121st disconnected frame.
                if (_connectRetry > 2f)
                {
                    SingletonMonoBehaviourFast<BattleView>.Instance.GetDisConnectDialog().SetActive(true);
                }
            }
            else
            {
                // While _disconnect is false the dialog is turned off on every frame. Clearing the
                // flag therefore hides the dialog on the next Update.
                SingletonMonoBehaviourFast<BattleView>.Instance.GetDisConnectDialog().SetActive(false);
            }
            switch (_state)
            {
                // SCENE_INIT does nothing in this method. The sequence stays here until _state is
                // given another value.
                case BATTLE_SEQUENCE_STATE.SCENE_INIT:
                    break;
                // Steps the versus movie through an else-if chain, so at most one step runs per
                // frame. Ready starts playback, turns on the start-movie camera and plays sound
                // cue 9811. Playing turns on the movie mesh. PlayEnd hides the versus view and
                // loads the next movie into the same player object.
                case BATTLE_SEQUENCE_STATE.BATTLE_VS_PLAY:
                    if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
                    {
                        _BattleStartMovie.GetComponent<CriManaPlayManager>().Play();
                        _startmovieCamera.gameObject.SetActive(true);
                        CriSoundEffectManager.sePlayCue(9811);
                    }
                    else if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
                    {
                        // The mesh renderer is enabled on each frame that reports Playing, not at
                        // the moment Play is called. Whatever state the renderer had before stays
                        // in place until the player leaves Ready.
                        _BattleStartMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                    }
                    else if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                    {
                        SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleVersusView().SetActive(false);
                        // Loads file path entry 24 into the same _BattleStartMovie component, then
                        // stops and prepares it. OPEN_SCENE starts its own work only when this
                        // player reports Ready again, so this sequence (set file, stop, prepare)
                        // is what re-arms the player for the next state.
                        _BattleStartMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[24].ToString());
                        _BattleStartMovie.GetComponent<CriManaPlayManager>().Stop();
                        _BattleStartMovie.GetComponent<CriManaPlayManager>().Prepare();
                        // The movie is hidden again until OPEN_SCENE sees it Playing.
                        _BattleStartMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                        // The battle character camera is switched on before the state change, so
                        // the opening movie and the characters share the camera setup that
                        // follows.
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().gameObject.SetActive(true);
                        // OPEN_SCENE takes over next frame with the same movie object, which now
                        // holds the second file.
                        _state = BATTLE_SEQUENCE_STATE.OPEN_SCENE;
                    }
                    break;
                // Drives the opening movie. On Ready it starts playback, with camera, voice and
                // mesh setup for manual battles, and creates HP gauges for every player and enemy.
                // On the first Playing frame it shows the backdrop and, in raids, lowers the
                // enemies. The exit test after that runs on every frame whatever the movie status.
                // A raid leaves at PlayEnd. Other battles leave once the scaled movie time passes
                // 0.8 or the movie ends.
                case BATTLE_SEQUENCE_STATE.OPEN_SCENE:
                    if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
                    {
                        // Auto battle only starts playback. It skips the UI camera, the background
                        // camera, the focus cursor and the voice line that the manual path sets
                        // up.
                        if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                        {
                            _BattleStartMovie.GetComponent<CriManaPlayManager>().Play();
                        }
                        else
                        {
                            // The UI camera is turned on through its Camera component's enabled
                            // flag, not by activating its GameObject.
                            SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera().gameObject.GetComponent<UnityEngine.Camera>().enabled = true;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBGCamera().gameObject.SetActive(true);
                            // The focus cursor stays hidden through the opening.
                            // BATTLE_CONTINUE_POSE turns it back on when command entry opens.
                            _FocusObject.SetActive(false);
                            _BattleStartMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                            _BattleStartMovie.GetComponent<CriManaPlayManager>().Play();
                            // Outside raids the opening voice and the hiding of the motion meshes
                            // happen here. Raids make the same random voice pick later, in
                            // BATTLE_ENEMY_DESCRIPTION, when the black-out starts.
                            if (!BattleView._fromRaid)
                            {
                                // Gathers players whose _battleParameter._hp is above zero,
                                // keeping their order in _playerObjectList. Dead members can never
                                // be chosen to speak.
                                var aliveMembers = new System.Collections.Generic.List<BattleCharacterBase>();
                                foreach (BattleCharacterBase item in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                {
                                    if (item._battleParameter._hp > 0)
                                    {
                                        aliveMembers.Add(item);
                                    }
                                }
                                string voiceId = string.Empty;
                                // Random.Range with int arguments excludes the upper bound, so
                                // voiceIndex runs from 0 to aliveMembers.Count inclusive. The
                                // extra top value maps to the first alive member, which gives that
                                // member two chances. For example, with 3 alive members the rolls
                                // 0 to 3 are possible, and member 0 speaks on both 0 and 3, a
                                // 2-in-4 chance.
                                int voiceIndex = UnityEngine.Random.Range(0, aliveMembers.Count + 1);
                                if (voiceIndex == aliveMembers.Count)
                                {
                                    voiceId = aliveMembers[0]._unitInfo.unit_id;
                                }
                                else if (aliveMembers[voiceIndex]._isHero && aliveMembers[voiceIndex]._heroParameter._hp > 0)
                                {
                                    // 1.ToString() produces "1", so this compares the first
                                    // chara_info entry's chara_id text with "1" to pick between
                                    // the two fixed ids.
                                    if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
                                    {
                                        voiceId = "1100020";
                                    }
                                    else
                                    {
                                        voiceId = "1100030";
                                    }
                                }
                                else
                                {
                                    voiceId = aliveMembers[voiceIndex]._unitInfo.unit_id;
                                }
                                CriSoundEffectManager.unitVoicePlayCue(voiceId, 1);
                                // Hides motion entry 0 of every player; for heroes both the hero
                                // mesh and the character mesh are hidden. BATTLE_CONTINUE_POSE
                                // treats a disabled renderer as not yet shown. Its allVisible
                                // check stays false until these renderers are enabled again, for
                                // members whose camera-in entry is positive.
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isHero)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._HeroStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                    }
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                }
                            }
                        }
                        // HP gauges are created, with argument false, for all players and all
                        // enemies in every Ready frame of this state, in auto, raid and quest
                        // battles alike.
                        for (int j = 0; j < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; j++)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j].CreateHPGauge(false);
                        }
                        for (int k = 0; k < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; k++)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[k].CreateHPGauge(false);
                        }
                    }
                    else if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
                    {
                        // The renderer is re-enabled on every Playing frame. The rest of this
                        // branch is gated on _bgSprite being inactive and ends by activating it,
                        // so that part runs on the first Playing frame only.
                        _BattleStartMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                        // _feeder is destroyed once and the field is set to null, so later frames
                        // skip this step.
                        if (_feeder != null)
                        {
                            UnityEngine.Object.Destroy(_feeder);
                            _feeder = null;
                        }
                        if (!_bgSprite.activeSelf)
                        {
                            // Raid enemies drop 10 units in local y during the opening. The
                            // BATTLE_CONTINUE_POSE target of the black-out handler later raises
                            // them 10 again. These offsets must stay paired, or characters drift a
                            // little further each time.
                            if (BattleView._fromRaid)
                            {
                                for (int l = 0; l < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; l++)
                                {
                                    // Vector3 is a struct. The position is copied, rebuilt with y
                                    // lowered by 10, and then assigned back; changing only the
                                    // local copy would not move the enemy.
                                    UnityEngine.Vector3 localPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[l].transform.localPosition;
                                    localPosition = new UnityEngine.Vector3(localPosition.x, localPosition.y - 10f, localPosition.z);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[l].transform.localPosition = localPosition;
                                }
                                SingletonMonoBehaviourFast<BattleView>.Instance.GetRaidBossInfo().SetActive(true);
                            }
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().gameObject.SetActive(true);
                            _startmovieCamera.gameObject.SetActive(true);
                            _bgSprite.SetActive(true);
                        }
                    }
                    // This exit logic runs on every OPEN_SCENE frame, whatever the movie status,
                    // including the frame that just called Play.
                    if (BattleView._fromRaid)
                    {
                        // The raid boss voice fires once. It plays when the scaled movie time
                        // passes _startRaidVoiceTime while _startRaidVoice is still true, and the
                        // flag is cleared before the cue so later frames skip it. The first
                        // enemy's file_id is the voice id.
                        if (_startRaidVoiceTime < _BattleStartMovie.GetComponent<CriManaPlayManager>().GetTime() * 1E-06f && _startRaidVoice)
                        {
                            _startRaidVoice = false;
                            CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._monsterInfo.file_id, 100);
                        }
                        // A raid leaves OPEN_SCENE only at PlayEnd. It prepares the sprite-in
                        // animation, hides the start-movie camera and moves on to
                        // BATTLE_ENEMY_DESCRIPTION.
                        if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.PrepareCharacterSpriteInAnimation();
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_ENEMY_DESCRIPTION;
                            _startmovieCamera.gameObject.SetActive(false);
                            // Comments are queued only when raid start data exists,
                            // comment_battle_flag is the string "1" and comment_list is not null.
                            // Each entry is passed in list order, and an empty list adds nothing.
                            if (Api.RaidBossStartApplication._localData != null && Api.RaidBossStartApplication._localData.comment_battle_flag == "1" && Api.RaidBossStartApplication._localData.comment_list != null)
                            {
                                for (int commentIndex = 0; commentIndex < Api.RaidBossStartApplication._localData.comment_list.Count; commentIndex++)
                                {
                                    SingletonMonoBehaviourFast<RandomLabelHelper>.Instance.AddCommentAndStart(Api.RaidBossStartApplication._localData.comment_list[commentIndex].comment);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-raid battles stay in this state while the scaled time is not above
                        // 0.8 and the movie has not ended. GetTime() is multiplied by 1E-06 before
                        // the comparison, so a raw value of 800000 still waits and 900000 (0.9)
                        // passes. The comparison is negated, so a time of exactly 0.8 keeps
                        // waiting.
                        if (!(0.8f < _BattleStartMovie.GetComponent<CriManaPlayManager>().GetTime() * 1E-06f) && !_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                        {
                            break;
                        }
                        // Auto battle also needs PlayEnd. After the 0.8 mark it keeps waiting,
                        // frame by frame, until the movie has finished.
                        if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                        {
                            if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                            {
                                // Rebuilds both camera timing lists with one -1 entry per player.
                                // BATTLE_CONTINUE_POSE indexes both lists by player index and
                                // skips entries not above zero. With every entry at -1 it skips
                                // all members and moves on at once to opening the battle UI.
                                _cameraInTimeCount.Clear();
                                _cameraInTime.Clear();
                                for (int m = 0; m < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; m++)
                                {
                                    SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._cameraInTimeCount.Add(-1f);
                                    SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._cameraInTime.Add(-1f);
                                }
                                _state = BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().gameObject.SetActive(true);
                                _startmovieCamera.gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            // Manual non-raid battles leave as soon as the 0.8 mark is passed,
                            // without waiting for PlayEnd, and they do not rebuild the camera
                            // timing lists. BATTLE_CONTINUE_POSE then uses whatever _cameraInTime
                            // and _cameraInTimeCount already hold, and both must have an entry for
                            // every player.
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.PrepareCharacterSpriteInAnimation();
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().gameObject.SetActive(true);
                            _startmovieCamera.gameObject.SetActive(true);
                            // Plays a voice for the first enemy whose file_id starts with "2",
                            // then stops looking. Substring(0, 1) needs a file_id of at least one
                            // character. The Count check only avoids starting the loop on an empty
                            // list.
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count >= 1)
                            {
                                foreach (BattleCharacterBase enemyObject in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
                                {
                                    if (enemyObject._monsterInfo.file_id.Substring(0, 1) == "2")
                                    {
                                        CriSoundEffectManager.unitVoicePlayCue(enemyObject._monsterInfo.file_id, 1);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    break;
                // Introduces the enemies. A raid waits 1.5 seconds, lowers the players, plays a
                // random party voice and fades into BATTLE_CONTINUE_POSE. Other battles step
                // _enemyDescriptionCount through the enemy list and aim the description camera at
                // each enemy in turn.
                case BATTLE_SEQUENCE_STATE.BATTLE_ENEMY_DESCRIPTION:
                    if (BattleView._fromRaid)
                    {
                        // The raid timer grows by plain deltaTime. The comparison is strictly
                        // greater than 1.5, so exactly 1.5 waits one more frame.
                        _ActionCharaWaitTime += UnityEngine.Time.deltaTime;
                        if (_ActionCharaWaitTime > 1.5f)
                        {
                            // Players drop 10 units in y, matching the enemies' drop in
                            // OPEN_SCENE. BATTLE_PREPARE_OBJECT and the black-out handler later
                            // restore them from _charaPositionBackUp or raise them again.
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition;
                                position = new UnityEngine.Vector3(position.x, position.y - 10f, position.z);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                            }
                            _ActionCharaWaitTime = 0f;
                            // This is the raid black-out handshake. _state becomes
                            // BATTLE_RAID_BLACK_OUT_WAIT, _stateBlackOutAfter records where to go
                            // next, and the fade manager is told to begin its LEFT fade. The wait
                            // state switches to the stored target after half a second and does
                            // position fix-ups for that target.
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_BLACK_OUT_WAIT;
                            _stateBlackOutAfter = BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE;
                            SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance._state = BattleOnRaidBlackOutManager.FADE_STATE.LEFT_START;
                            if (BattleView._fromRaid)
                            {
                                // Makes the same voice pick as the opening. There is one roll over
                                // Count plus one slots, and the extra slot goes to the first alive
                                // member.
                                var aliveMembers = new System.Collections.Generic.List<BattleCharacterBase>();
                                foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                {
                                    if (member._battleParameter._hp > 0)
                                    {
                                        aliveMembers.Add(member);
                                    }
                                }
                                string voiceId = string.Empty;
                                int voiceIndex = UnityEngine.Random.Range(0, aliveMembers.Count + 1);
                                if (voiceIndex == aliveMembers.Count)
                                {
                                    voiceId = aliveMembers[0]._unitInfo.unit_id;
                                }
                                else if (aliveMembers[voiceIndex]._isHero && aliveMembers[voiceIndex]._heroParameter._hp > 0)
                                {
                                    if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
                                    {
                                        voiceId = "1100020";
                                    }
                                    else
                                    {
                                        voiceId = "1100030";
                                    }
                                }
                                else
                                {
                                    voiceId = aliveMembers[voiceIndex]._unitInfo.unit_id;
                                }
                                CriSoundEffectManager.unitVoicePlayCue(voiceId, 1);
                            }
                            break;
                        }
                        // The raid branch always ends in a break, so raids never run the non-raid
                        // description logic that follows.
                        break;
                    }
                    // Each enemy gets two phases. While _ActionCharaWaitTime is at most 1 it rises
                    // at four times deltaTime and is passed as the camera blend argument. After
                    // that it rises at twice deltaTime and the camera is held with argument 1
                    // until the timer reaches 2 plus extraWait.
                    if (_ActionCharaWaitTime > 1f)
                    {
                        _ActionCharaWaitTime += UnityEngine.Time.deltaTime * 2f;
                        float extraWait = 0f;
                        // A single enemy gets 2 extra, so its hold lasts until the timer reaches
                        // 4. Starting from just over 1 and rising at 2 per second, that takes
                        // about 1.5 seconds instead of 0.5.
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count == 1)
                        {
                            extraWait = 2f;
                        }
                        // During the hold, the break keeps waiting only while another enemy
                        // follows the current index. Otherwise the first hold frame falls through
                        // and advances. Starting from -1 with two enemies, index -1 holds (0 < 2)
                        // and index 0 holds (1 < 2). Index 1 falls through right after its blend
                        // phase, pushing the count to 2 and ending the introduction.
                        if (_ActionCharaWaitTime < 2f + extraWait)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.SetCameraForDescriptionEnemy(_enemyDescriptionCount, 1f, false);
                            if (_enemyDescriptionCount + 1 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count)
                            {
                                break;
                            }
                        }
                        // Moving to the next index restarts the timer at 0. Each enemy therefore
                        // begins with a fresh fast blend phase before its hold.
                        _enemyDescriptionCount++;
                        _ActionCharaWaitTime = 0f;
                        // Once the index passes the last enemy, the state moves to
                        // BATTLE_CONTINUE_POSE. The camera is reset through index 0 with the true
                        // flag, and _enemyDescriptionCount returns to -1 for the next
                        // introduction.
                        if (_enemyDescriptionCount >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count)
                        {
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.SetCameraForDescriptionEnemy(0, 1f, true);
                            _enemyDescriptionCount = -1;
                            _ActionCharaWaitTime = 0f;
                        }
                        else
                        {
                            // The newly current enemy speaks only when its file_id begins with
                            // "2", the same test the opening voice uses.
                            string fileHead = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[_enemyDescriptionCount]._monsterInfo.file_id.Substring(0, 1);
                            if (fileHead == "2")
                            {
                                CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[_enemyDescriptionCount]._monsterInfo.file_id, 16);
                            }
                        }
                    }
                    else
                    {
                        // Blend phase: with the timer rising at 4 per second, it passes 1 after
                        // about 0.25 seconds. The growing value is passed as the camera blend
                        // argument, so the camera moves over that short window.
                        _ActionCharaWaitTime += UnityEngine.Time.deltaTime * 4f;
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.SetCameraForDescriptionEnemy(_enemyDescriptionCount, _ActionCharaWaitTime, false);
                    }
                    break;
                // Waits until every player whose _cameraInTime entry is positive shows its motion
                // mesh again, then opens command entry. The first loop runs each member's
                // scroll-out sprite and restore step. The second loop only checks visibility.
                case BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE:
                    {
                        // _cameraInTime and _cameraInTimeCount are indexed by player index, so
                        // both must hold at least as many entries as _playerObjectList.
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            // Entries at or below zero, such as the -1 written on the auto-battle
                            // path, are skipped in both loops. Such members never delay the
                            // transition.
                            if (!(_cameraInTime[i] > 0f))
                            {
                                continue;
                            }
                            // Each member's counter advances at five times deltaTime. For example,
                            // a _cameraInTime of 1 keeps the member in the sliding step for about
                            // 0.2 seconds.
                            _cameraInTimeCount[i] += UnityEngine.Time.deltaTime * 5f;
                            // While the counter has not passed the target, the member's motion
                            // mesh is kept hidden and its scroll-out sprite slides left.
                            if (_cameraInTime[i] >= _cameraInTimeCount[i])
                            {
                                // Member 0 may be a hero. With a living hero the hero mesh is
                                // hidden; otherwise the character mesh is. Every other member uses
                                // its character mesh.
                                if (i == 0)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isHero && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp > 0)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._HeroStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                    }
                                    else
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                    }
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                }
                                // Position is a struct copy. The x value drops by 5 units per
                                // second and the vector is written back to move the sprite.
                                UnityEngine.Vector3 scrollPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition;
                                scrollPosition.x -= UnityEngine.Time.deltaTime * 5f;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition = scrollPosition;
                                // _charaMoveWindowOut is used once. It is cleared before the
                                // member drops 10 units in y, so the drop happens a single time.
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._charaMoveWindowOut)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._charaMoveWindowOut = false;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition += new UnityEngine.Vector3(0f, -10f, 0f);
                                }
                            }
                            else if (i == 0)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isHero && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp > 0)
                                {
                                    // The sprite's activeSelf acts as a run-once flag. Once the
                                    // sprite is deactivated, this restore step does not repeat for
                                    // the member.
                                    if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._HeroStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.activeSelf)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(false);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition = UnityEngine.Vector3.zero;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState(1);
                                        // Any alpha left below 1 is set back to 1, both in the
                                        // field and through the material's _Alpha float. The
                                        // renderer stays disabled, and the visibility loop keeps
                                        // waiting until it is enabled again.
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroCharaAlpha < 1f)
                                        {
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroCharaAlpha = 1f;
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._HeroStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().material.SetFloat("_Alpha", 1f);
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._HeroStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                        }
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._CharaAlpha < 1f)
                                        {
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._CharaAlpha = 1f;
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().material.SetFloat("_Alpha", 1f);
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                        }
                                    }
                                }
                                else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.activeSelf)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(false);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition = UnityEngine.Vector3.zero;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState(1);
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._CharaAlpha < 1f)
                                    {
                                        UnityEngine.Debug.Log("chara2");
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._CharaAlpha = 1f;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().material.SetFloat("_Alpha", 1f);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                    }
                                }
                            }
                            else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.activeSelf)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(false);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition = UnityEngine.Vector3.zero;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState(1);
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._CharaAlpha < 1f)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._CharaAlpha = 1f;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().material.SetFloat("_Alpha", 1f);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                }
                            }
                        }
                        // allVisible starts true and any counted member with a disabled renderer
                        // clears it. When no entry is positive, nothing is counted and command
                        // entry opens on the first frame.
                        bool allVisible = true;
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            if (!(_cameraInTime[i] > 0f))
                            {
                                continue;
                            }
                            if (i == 0)
                            {
                                // Member 0 is checked with the same hero-or-character rule as the
                                // first loop, so both loops look at the same renderer.
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isHero && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp > 0)
                                {
                                    if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._HeroStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled)
                                    {
                                        allVisible = false;
                                    }
                                }
                                else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled)
                                {
                                    allVisible = false;
                                }
                            }
                            else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].GetComponent<UnityEngine.MeshRenderer>().enabled)
                            {
                                allVisible = false;
                            }
                        }
                        // Opens command entry on the frame every counted mesh is enabled. It turns
                        // on the header, the header effect movie, the header background, the
                        // command manager and the focus cursor. It also resets each player's
                        // _commandHistory to NONE.
                        if (allVisible)
                        {
                            SingletonMonoBehaviourFast<BattleView>.Instance.GetHeaderManager().gameObject.SetActive(true);
                            if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                            {
                                SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleArenaButtonView().SetActive(true);
                            }
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._headerPossesionEffect != null)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._headerPossesionEffect.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                                // The header effect movie is restarted only when it is not already
                                // Playing, so a running effect is not cut off.
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._headerPossesionEffect.GetComponent<CriManaPlayManager>().StatusNotEqual(CriManaPlayManager.Status.Playing))
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._headerPossesionEffect.GetComponent<CriManaPlayManager>().Play();
                                }
                            }
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetHeaderBG().SetActive(true);
                            if (BattleView._fromRaid)
                            {
                                // Raids move the header background to sorting layer id 0.
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetHeaderBG().GetComponent<UnityEngine.SpriteRenderer>().sortingLayerID = 0;
                            }
                            SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(true);
                            _FocusObject.SetActive(true);
                            // Command input starts at the first player. PLAYER_COMMAND_SELECT
                            // reads _SelectCharacterID to find which member to focus on.
                            _SelectCharacterID = 0;
                            SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().ResetSelectCharacter();
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._commandHistory = BattleCharacterBase.BATTLE_SET_COMMAND.NONE;
                            }
                            if (!SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(true);
                                SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.SetActive(true);
                                // The possession icon panel opens only when player 0's hero HP is
                                // positive and the hero is not action-disabled. In every other
                                // case it plays the close animation.
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0)
                                {
                                    if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._actionDisable)
                                    {
                                        SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.GetComponent<UnityEngine.Animator>().Play("BattlePossesionStateIconAnimationOpen");
                                    }
                                    else
                                    {
                                        SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.GetComponent<UnityEngine.Animator>().Play("BattlePossesionStateIconAnimationClose");
                                    }
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.GetComponent<UnityEngine.Animator>().Play("BattlePossesionStateIconAnimationClose");
                                }
                                SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.gameObject.SetActive(true);
                                SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
                                // Sets the banner text used during command entry, with the
                                // attribute object hidden and fade-out off.
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
                                // The turn counter starts at 1 and a floating "TURN 1" label is
                                // made under the battle view at local y 100. Later turns spawn
                                // their labels the same way in BATTLE_PLAYING_ALL_FINISH and the
                                // raid black-out handler.
                                _turnCount = 1;
                                var turnCountObject = new UnityEngine.GameObject("TurnCount");
                                turnCountObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
                                turnCountObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                turnCountObject.transform.localPosition = new UnityEngine.Vector3(0f, 100f, 0f);
                                turnCountObject.AddComponent<BattleDamageTextAnimation>();
                                turnCountObject.GetComponent<BattleDamageTextAnimation>().Init("TURN " + _turnCount.ToString(), 20, false, null, null, false, -1);
                                // The start movie is handed to its manager for destruction and the
                                // field is set to null. Later null checks, in
                                // PLAYER_COMMAND_SELECT and TARGET_SELECT, then treat it as gone.
                                if (_BattleStartMovie != null)
                                {
                                    _BattleStartMovie.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_BattleStartMovie);
                                    _BattleStartMovie = null;
                                }
                                _state = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
                            }
                            else
                            {
                                // Auto battle hides the command UI and focus but still enters
                                // PLAYER_COMMAND_SELECT. That state runs the win and lose checks
                                // and then stops without handling input.
                                UnityEngine.Debug.Log("AutoBattle");
                                SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(false);
                                _FocusObject.SetActive(false);
                                _state = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
                            }
                        }
                        break;
                    }
                // Each frame checks the end conditions first: all players down, then all enemies
                // down, then the raid turn limit. Only when none applies does it handle manual
                // command input.
                case BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT:
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ClearEnemyDescription();
                        // Disposes of a start movie that is still set once it reports PlayEnd, and
                        // hides its camera.
                        if (_BattleStartMovie != null && _BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                        {
                            _BattleStartMovie.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_BattleStartMovie);
                            _BattleStartMovie = null;
                            _startmovieCamera.gameObject.SetActive(false);
                        }
                        // allPlayersDead stays true when no player has positive HP, and also when
                        // the player list is empty.
                        bool allPlayersDead = true;
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                            {
                                allPlayersDead = false;
                            }
                        }
                        if (allPlayersDead)
                        {
                            // In a raid, all_user_event_flag "1" turns a wipe-out into the win
                            // route, using finish movie entry 8 and BATTLE_WIN. Otherwise the
                            // wipe-out leads to entry 21 and BATTLE_LOSE.
                            bool allUserEvent = false;
                            if (Api.RaidBossStartApplication._localData != null && Api.RaidBossStartApplication._localData.all_user_event_flag == "1")
                            {
                                allUserEvent = true;
                            }
                            if (BattleView._fromRaid)
                            {
                                if (allUserEvent)
                                {
                                    // A "FINISH!" label is created at the centre of the battle
                                    // view.
                                    var finishText = new UnityEngine.GameObject("turnlimit");
                                    finishText.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
                                    finishText.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                    finishText.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
                                    finishText.AddComponent<BattleDamageTextAnimation>();
                                    finishText.GetComponent<BattleDamageTextAnimation>().Init("FINISH!", 18, false, null, null, false, -1);
                                    RaidBossView._fromBattleDefeatedRaidID = SingletonMonoBehaviourFast<BattleView>.Instance._backupRaidID;
                                    // The finish movie prefab is loaded from Resources and made a
                                    // child of this object at fixed local offsets. It is set
                                    // non-additive, loaded with a file entry and prepared with its
                                    // renderer off. BATTLE_WIN or BATTLE_LOSE then plays it once
                                    // it reports Ready.
                                    _BattleFinishMovie = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as UnityEngine.GameObject);
                                    _BattleFinishMovie.GetComponent<CriManaPlayManager>().Init();
                                    _BattleFinishMovie.transform.parent = base.gameObject.transform;
                                    _BattleFinishMovie.transform.localPosition = new UnityEngine.Vector3(-7.84f, -1.78f, -4f);
                                    _BattleFinishMovie.transform.localScale = new UnityEngine.Vector3(1.17f, 2.08f, 1f);
                                    _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
                                    _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[8].ToString());
                                    _BattleFinishMovie.GetComponent<CriManaPlayManager>().Prepare();
                                    _BattleFinishMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                    SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
                                    SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Close();
                                    _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                                    CriSoundEffectManager.AllClearAndStopVoiceStatus();
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(false);
                                    CriSoundEffectManager.AllClearAndStopVoiceStatus();
                                    // Clears each player's battle status bits and calls
                                    // StatusChange with zeros. This branch leaves _heroParameter
                                    // bits untouched, unlike the lose and win cleanups.
                                    for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._statusBit = 0u;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].StatusChange(0u, 0, 0, 0f);
                                    }
                                    _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN;
                                    // The break leaves the switch, so the lose setup that follows
                                    // does not also run.
                                    break;
                                }
                            }
                            // Reached by every non-raid wipe-out and by raid wipe-outs without the
                            // all-user flag. It prepares finish movie entry 21 and ends in
                            // BATTLE_LOSE.
                            _BattleFinishMovie = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as UnityEngine.GameObject);
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().Init();
                            _BattleFinishMovie.transform.parent = base.gameObject.transform;
                            _BattleFinishMovie.transform.localPosition = new UnityEngine.Vector3(-7.84f, -1.78f, -4f);
                            _BattleFinishMovie.transform.localScale = new UnityEngine.Vector3(1.17f, 2.08f, 1f);
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[21].ToString());
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().Prepare();
                            _BattleFinishMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                            // The description manager is null-checked here before it is hidden.
                            if (SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance != null)
                            {
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
                            }
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(false);
                            SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
                            SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Close();
                            _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                            // A raid loss also records the raid id in
                            // RaidBossView._fromBattleDefeatedRaidID, as the win routes do.
                            if (BattleView._fromRaid)
                            {
                                RaidBossView._fromBattleDefeatedRaidID = SingletonMonoBehaviourFast<BattleView>.Instance._backupRaidID;
                            }
                            CriSoundEffectManager.AllClearAndStopVoiceStatus();
                            // Clears status bits, including a hero's _heroParameter bits, then
                            // resets each player with StatusChange.
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isHero)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._statusBit = 0u;
                                }
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._statusBit = 0u;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].StatusChange(0u, 0, 0, 0f);
                            }
                            // Auto battle destroys every HP gauge and sets the references to null.
                            // Manual battle only fades enemy gauges whose first child sprite still
                            // has non-zero alpha, through ShowHpGauge(false, 0.1f).
                            if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                            {
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject != null)
                                    {
                                        UnityEngine.Object.Destroy(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject = null;
                                    }
                                }
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._hpGaugeObject != null)
                                    {
                                        UnityEngine.Object.Destroy(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._hpGaugeObject);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._hpGaugeObject = null;
                                    }
                                }
                            }
                            else
                            {
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject != null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject.transform.GetChild(0).GetComponent<UISprite>().color.a != 0f)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ShowHpGauge(false, 0.1f);
                                    }
                                }
                            }
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_LOSE;
                            break;
                        }
                        // The enemy check runs only when at least one player is alive, so losing
                        // every player counts as a loss even if the enemies are also down.
                        bool allEnemiesDead = true;
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0)
                            {
                                allEnemiesDead = false;
                            }
                        }
                        if (allEnemiesDead)
                        {
                            // A raid win waits in BATTLE_WIN_RAID_END_WAIT for the boss death
                            // movie before it builds the finish movie. Non-raid wins build it now
                            // with entry 8 and go to BATTLE_WIN.
                            if (BattleView._fromRaid)
                            {
                                _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN_RAID_END_WAIT;
                                SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
                                SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Close();
                                _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                            }
                            else
                            {
                                _BattleFinishMovie = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as UnityEngine.GameObject);
                                _BattleFinishMovie.GetComponent<CriManaPlayManager>().Init();
                                _BattleFinishMovie.transform.parent = base.gameObject.transform;
                                _BattleFinishMovie.transform.localPosition = new UnityEngine.Vector3(-7.84f, -1.78f, -4f);
                                _BattleFinishMovie.transform.localScale = new UnityEngine.Vector3(1.17f, 2.08f, 1f);
                                _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
                                _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[8].ToString());
                                _BattleFinishMovie.GetComponent<CriManaPlayManager>().Prepare();
                                _BattleFinishMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                                SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
                                SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Close();
                                _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                                _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN;
                            }
                            // This cleanup is shared by both win routes. It hides the description
                            // and grey-out background, stops voices and clears status bits,
                            // including hero bits.
                            if (SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance != null)
                            {
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
                            }
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(false);
                            CriSoundEffectManager.AllClearAndStopVoiceStatus();
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isHero)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._statusBit = 0u;
                                }
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._statusBit = 0u;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].StatusChange(0u, 0, 0, 0f);
                            }
                        }
                        else if (BattleView._fromRaid && _turnCount > _limitTurn)
                        {
                            _BattleFinishMovie = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as UnityEngine.GameObject);
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().Init();
                            _BattleFinishMovie.transform.parent = base.gameObject.transform;
                            _BattleFinishMovie.transform.localPosition = new UnityEngine.Vector3(-7.84f, -1.78f, -4f);
                            _BattleFinishMovie.transform.localScale = new UnityEngine.Vector3(1.17f, 2.08f, 1f);
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[8].ToString());
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().Prepare();
                            _BattleFinishMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                            SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
                            SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Close();
                            _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                            CriSoundEffectManager.AllClearAndStopVoiceStatus();
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(false);
                            CriSoundEffectManager.AllClearAndStopVoiceStatus();
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._statusBit = 0u;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].StatusChange(0u, 0, 0, 0f);
                            }
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN;
                        }
                        else
                        {
                            // Auto battle handles no input in this state. It leaves after the end
                            // checks on every frame.
                            if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                            {
                                break;
                            }
                            // Input is handled only when _SelectCharacterID lies in 0 to Count
                            // minus 1. A value of -1 or one past the end does nothing on that
                            // frame.
                            if (_SelectCharacterID >= 0 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count > _SelectCharacterID)
                            {
                                // A dead selected member calls DeathCommand on every frame it
                                // stays selected. An action-disabled one calls
                                // ActionDisableCommand. Both stop the frame before the focus is
                                // placed.
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_SelectCharacterID]._battleParameter._hp <= 0)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DeathCommand();
                                    break;
                                }
                                if (CheckActionDisableCommand())
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ActionDisableCommand();
                                    break;
                                }
                                // The focus is placed only while its renderer is disabled. It is
                                // offset from the member by CHARACTER_FOCUS_POS_X added to x and
                                // CHARACTER_FOCUS_POS_Z taken from z. While the renderer is
                                // enabled this block is skipped, so the focus is not moved every
                                // frame.
                                if (!_FocusObject.GetComponent<UnityEngine.MeshRenderer>().enabled)
                                {
                                    UnityEngine.Vector3 focusPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_SelectCharacterID].gameObject.transform.localPosition;
                                    focusPosition.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
                                    focusPosition.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
                                    _FocusObject.transform.localPosition = focusPosition;
                                    _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimation");
                                    SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ChangeFocusColor(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_SelectCharacterID]);
                                }
                            }
                        }
                        break;
                    }
                // Only hides the start-movie camera while _BattleStartMovie is still set. Choosing
                // a target does not advance _state in this method.
                case BATTLE_SEQUENCE_STATE.TARGET_SELECT:
                    if (_BattleStartMovie != null)
                    {
                        _startmovieCamera.gameObject.SetActive(false);
                    }
                    break;
                // Hides the command UI on every frame and plays the action movie. When the movie
                // ends, or at once when _AutoBattleCommand is set, it orders the actors, sets
                // guard flags and history, and moves to BATTLE_PREPARE_OBJECT.
                case BATTLE_SEQUENCE_STATE.BATTLE_ACTION_MOVIE_PLAY:
                    SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.AllNameListClear();
                    SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
                    // These are separate if statements, not an else-if chain. Each status test
                    // reads the status after the previous step has run in the same frame.
                    if (_BattleActionMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
                    {
                        _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                        _BattleActionMovie.GetComponent<CriManaPlayManager>().Play();
                    }
                    if (_BattleActionMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
                    {
                        _BattleActionMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                    }
                    // With _AutoBattleCommand set, the movie is disposed without waiting for
                    // PlayEnd, so auto turns skip it.
                    if (SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._AutoBattleCommand || _BattleActionMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                    {
                        _BattleActionMovie.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_BattleActionMovie);
                        if (BattleView._fromRaid)
                        {
                            // In raids, each player that has a fighter animation object plays its
                            // entry clip before the turn begins.
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._animationForRaidFighter != null)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("entry");
                                }
                            }
                        }
                        // ActionPriorityCalculate runs before the guard flags are set and before
                        // BATTLE_PREPARE_OBJECT reads _ActionPriorityList at
                        // _NowBattleTurnCharacter.
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ActionPriorityCalculate();
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            // _isGuard is set true exactly for GUARD and false for every other
                            // command, so a guard from an earlier turn does not carry over.
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.GUARD)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isGuard = true;
                            }
                            else
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isGuard = false;
                            }
                        }
                        // Copies this turn's command into _commandHistory for every player.
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._commandHistory = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._settedCommand;
                        }
                        // The history view starts at player 0's _ID and is moved with
                        // MoveHistoryCommand(false).
                        SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowSelectPossessionCharacterForHistoryIndex = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._ID;
                        SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.MoveHistoryCommand(false);
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_OBJECT;
                    }
                    break;
                // Decides what the actor at _NowBattleTurnCharacter does. Raids branch only on the
                // list's first entry: entries with _unitInfo are handled as the party's side, and
                // others go through the enemy fade. Other battles run the pause, skip and
                // PrepareAction steps for the current actor.
                case BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_OBJECT:
                    if (BattleView._fromRaid)
                    {
                        // When the first actor is a unit, enemies rise 10 units, players go back
                        // to _charaPositionBackUp, the next living unit from the current index
                        // speaks, and the state becomes BATTLE_RAID_PLAYER_TURN. Otherwise a RIGHT
                        // fade leads to BATTLE_RAID_ENEMY_TURN.
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[0]._unitInfo != null)
                        {
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                            {
                                UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition;
                                position = new UnityEngine.Vector3(position.x, position.y + 10f, position.z);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition = position;
                            }
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._charaPositionBackUp;
                            }
                            for (int i = _NowBattleTurnCharacter; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count; i++)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[i]._unitInfo != null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[i]._battleParameter._hp > 0)
                                {
                                    CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[i]._unitInfo.unit_id, 3);
                                    break;
                                }
                            }
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN;
                        }
                        else
                        {
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_BLACK_OUT_WAIT;
                            _stateBlackOutAfter = BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_TURN;
                            SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance._state = BattleOnRaidBlackOutManager.FADE_STATE.RIGHT_START;
                        }
                        break;
                    }
                    // _actionDisableWaitTime is a per-actor pause. CheckActionDisable starts it at
                    // 0.5 and this branch counts it down. When it reaches zero, the freeze is
                    // cleared and the turn moves to the next index through
                    // BATTLE_PLAYING_TIME_WAITING. At a deltaTime of 1/60 the pause lasts 30
                    // frames.
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime > 0f)
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime -= UnityEngine.Time.deltaTime;
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime <= 0f)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime = 0f;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionFreeze = false;
                            _NowBattleTurnCharacter++;
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                        }
                        break;
                    }
                    // A true CheckActionDisable only starts the pause. The countdown branch takes
                    // over from the next frame.
                    if (CheckActionDisable())
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime = 0.5f;
                        break;
                    }
                    // Dead or frozen actors are skipped. _actionFreeze is cleared on the way, so a
                    // freeze costs the actor one turn only.
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._battleParameter._hp <= 0 || SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionFreeze)
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionFreeze = false;
                        _NowBattleTurnCharacter++;
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                    }
                    else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].PrepareAction())
                    {
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                    }
                    break;
                // Raid player lead-in lasting a little over one second. While the timer has not
                // passed 1, players are animated according to style_type_id. After that a RIGHT
                // fade leads to BATTLE_RAID_PLAYER_TURN_ACTION.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN:
                    if (_ActionCharaWaitTime > 1f)
                    {
                        _ActionCharaWaitTime = 0f;
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_BLACK_OUT_WAIT;
                        _stateBlackOutAfter = BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_ACTION;
                        SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance._state = BattleOnRaidBlackOutManager.FADE_STATE.RIGHT_START;
                    }
                    else
                    {
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            // style_type_id is parsed for each player on every frame, so it must
                            // be numeric text. Style 1 raises a living member 10 units and shows
                            // its scroll sprite once, then slides it left at 4 units per second.
                            // Styles 2 and 3 call ChangeState(1) only during the first 0.1
                            // seconds. Any other value does nothing.
                            switch (int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.style_type_id))
                            {
                                case 1:
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                    {
                                        UnityEngine.Vector3 position;
                                        // The scroll sprite's activeSelf makes the raise-and-show
                                        // step happen once per member. The sprite is placed at
                                        // local y -10, so it stays level with the member's old
                                        // position after the member is raised.
                                        if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.activeSelf)
                                        {
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(true);
                                            position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition;
                                            position = new UnityEngine.Vector3(position.x, position.y + 10f, position.z);
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition = new UnityEngine.Vector3(0f, -10f, 0f);
                                        }
                                        position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition;
                                        position = new UnityEngine.Vector3(position.x - UnityEngine.Time.deltaTime * 4f, position.y, position.z);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                                    }
                                    // Inside this for loop, continue skips straight to the next
                                    // player. Only case 3 uses break, which leaves the switch and
                                    // reaches the shared ChangeState code after it.
                                    continue;
                                case 2:
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 && _ActionCharaWaitTime < 0.1f)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState(1);
                                    }
                                    continue;
                                case 3:
                                    break;
                                default:
                                    continue;
                            }
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 && _ActionCharaWaitTime < 0.1f)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState(1);
                            }
                        }
                        _ActionCharaWaitTime += UnityEngine.Time.deltaTime;
                    }
                    break;
                // Runs the same pause and skip checks as BATTLE_PREPARE_OBJECT. It then sets up
                // the current actor's raid attack according to style_type_id.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_ACTION:
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime > 0f)
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime -= UnityEngine.Time.deltaTime;
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime <= 0f)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime = 0f;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionFreeze = false;
                            _NowBattleTurnCharacter++;
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                        }
                    }
                    else if (CheckActionDisable())
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime = 0.5f;
                    }
                    else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._battleParameter._hp <= 0 || SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionFreeze)
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionFreeze = false;
                        _NowBattleTurnCharacter++;
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                    }
                    else
                    {
                        switch (int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.style_type_id))
                        {
                            case 1:
                                // Style 1 acts only once its scroll sprite is active, which
                                // happens in the lead-in. An ATTACK reparents the actor under
                                // _animationForRaidFighter at local y 10 and zeroes the combo
                                // counters. It then picks one of five attack clips.
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._BattleEndScrollOutSprite.activeSelf)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.transform;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localPosition = new UnityEngine.Vector3(0f, 10f, 0f);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._BattleEndScrollOutSprite.transform.localPosition = new UnityEngine.Vector3(0f, -10f, 0f);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage = 0;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 0;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount = 0;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta = 0;
                                        // Random.Range(0, 5) yields 0 to 4, one value per clip.
                                        // Values 2 and 4 set three hits and the others set two.
                                        switch (UnityEngine.Random.Range(0, 5))
                                        {
                                            case 0:
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 2;
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("BattleRaidAttackCharaAnimation");
                                                break;
                                            case 1:
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 2;
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("BattleRaidAttackCharaAnimationHalfCircle");
                                                break;
                                            case 2:
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 3;
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("BattleRaidAttackCharaAnimationThreeStroke");
                                                break;
                                            case 3:
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 2;
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("BattleRaidAttackCharaAnimationHighJumpCut");
                                                break;
                                            case 4:
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 3;
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("BattleRaidAttackCharaAnimationLeftRightStroke");
                                                break;
                                        }
                                        // Random.Range(0, 100) yields 0 to 99 and is compared with
                                        // effect_rate parsed as a float. For example, a rate of 30
                                        // succeeds on rolls 0 to 29, 30 in 100. On success the
                                        // combo becomes 1 and the skill clip replaces the attack
                                        // clip.
                                        if (UnityEngine.Random.Range(0, 100) < float.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraInfo.effect_rate))
                                        {
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraActionForRaid = true;
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 1;
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("BattleOnRaidForSkillAnimation");
                                        }
                                        // Only the ATTACK branch moves to
                                        // BATTLE_RAID_PLAYER_TURN_WAIT. The non-attack branch
                                        // plays the skill clip and leaves _state unchanged.
                                        _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_WAIT;
                                    }
                                    else
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.transform;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localPosition = new UnityEngine.Vector3(0f, 10f, 0f);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._BattleEndScrollOutSprite.transform.localPosition = new UnityEngine.Vector3(0f, -10f, 0f);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage = 0;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 0;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount = 0;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta = 0;
                                        // The combo is zeroed with the other counters and then set
                                        // to 1, so a non-attack action counts as one hit.
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 1;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("BattleOnRaidForSkillAnimation");
                                    }
                                }
                                break;
                            // A style 2 attack gets 3 to 5 hits from Random.Range(3, 6) and
                            // neither reparents the actor nor starts a clip. The aura roll can
                            // still reduce it to one hit.
                            case 2:
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = UnityEngine.Random.Range(3, 6);
                                    if (UnityEngine.Random.Range(0, 100) < float.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraInfo.effect_rate))
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraActionForRaid = true;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 1;
                                    }
                                    _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_WAIT;
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.transform;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localPosition = new UnityEngine.Vector3(0f, 10f, 0f);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._BattleEndScrollOutSprite.transform.localPosition = new UnityEngine.Vector3(0f, -10f, 0f);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 1;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("BattleOnRaidForSkillArcherAnimation");
                                }
                                break;
                            // A style 3 attack gets 2 to 4 hits from Random.Range(2, 5). The aura
                            // roll and the non-attack branch match style 2.
                            case 3:
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = UnityEngine.Random.Range(2, 5);
                                    if (UnityEngine.Random.Range(0, 100) < float.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraInfo.effect_rate))
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraActionForRaid = true;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 1;
                                    }
                                    _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_WAIT;
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.transform;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localPosition = new UnityEngine.Vector3(0f, 10f, 0f);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._BattleEndScrollOutSprite.transform.localPosition = new UnityEngine.Vector3(0f, -10f, 0f);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta = 0;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo = 1;
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().Play("BattleOnRaidForSkillArcherAnimation");
                                }
                                break;
                        }
                    }
                    break;
                // Does nothing once _raidAttackAnimationComboCount has reached
                // _raidAttackAnimationCombo. Only styles 2 and 3 have cases here, and only for
                // ATTACK. They end the actor's turn if all enemies are down, or otherwise wait out
                // the timer and limit-break effect before preparing the next hit.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_WAIT:
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo)
                    {
                        break;
                    }
                    switch (int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.style_type_id))
                    {
                        case 2:
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK)
                            {
                                // The enemy scan is repeated here so the actor stops attacking as
                                // soon as the last enemy is gone.
                                bool allEnemiesDead = true;
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0)
                                    {
                                        allEnemiesDead = false;
                                    }
                                }
                                if (allEnemiesDead)
                                {
                                    // With no enemy left, the turn passes to the next index
                                    // through BATTLE_PLAYING_TIME_WAITING, written through the
                                    // singleton instance.
                                    SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                                    SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter++;
                                }
                                else
                                {
                                    // Counts the timer down. The next hit is prepared only once
                                    // the timer is not above zero and _limitBreakAfterShowEffect
                                    // is false.
                                    _ActionCharaWaitTime -= UnityEngine.Time.deltaTime;
                                    if (_ActionCharaWaitTime > 0f || SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._limitBreakAfterShowEffect)
                                    {
                                        UnityEngine.Debug.Log("時間待ち");
                                    }
                                    else
                                    {
                                        _ActionCharaWaitTime = 0f;
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].PrepareAction())
                                        {
                                            SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                                            allEnemiesDead = false;
                                        }
                                        else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK && !allEnemiesDead && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].PrepareAction())
                                        {
                                            SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                                        }
                                        // While more than one hit remains (combo greater than
                                        // count plus one), motion player 1 runs at speed 3 and the
                                        // fighter Animator is frozen at speed 0. On the last hit
                                        // both run at normal speed. For example, with combo 3 and
                                        // count 0 it runs fast; at count 2 it runs normally.
                                        // BATTLE_PLAYING reads the frozen Animator as a sign that
                                        // more hits are pending.
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo > SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount + 1)
                                        {
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialCharaStateList[1].SetSpeed(3f);
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().speed = 0f;
                                        }
                                        else
                                        {
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialCharaStateList[1].SetSpeed(1f);
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().speed = 1f;
                                        }
                                    }
                                }
                            }
                            break;
                        case 3:
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK)
                            {
                                bool allEnemiesDead = true;
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0)
                                    {
                                        allEnemiesDead = false;
                                    }
                                }
                                if (allEnemiesDead)
                                {
                                    SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                                    SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter++;
                                }
                                else
                                {
                                    _ActionCharaWaitTime -= UnityEngine.Time.deltaTime;
                                    // Style 3 uses the same wait as style 2, with the condition
                                    // written in negated form.
                                    if (!(_ActionCharaWaitTime > 0f) && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._limitBreakAfterShowEffect)
                                    {
                                        _ActionCharaWaitTime = 0f;
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].PrepareAction())
                                        {
                                            SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                                            allEnemiesDead = false;
                                        }
                                        else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK && !allEnemiesDead && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].PrepareAction())
                                        {
                                            SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                                        }
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo > SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount + 1)
                                        {
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialCharaStateList[1].SetSpeed(3f);
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().speed = 0f;
                                        }
                                        else
                                        {
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialCharaStateList[1].SetSpeed(1f);
                                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().speed = 1f;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                    break;
                // Closes a raid player turn in about a quarter second, as the timer rises at 4 per
                // second. Living style 1 members whose scroll sprite is off are raised 10 units
                // and the sprite is placed at (0.1, -9.95). All players slide right at 5 units per
                // second. The state then goes straight to BATTLE_RAID_ENEMY_TURN with no fade.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_END:
                    _ActionCharaWaitTime += UnityEngine.Time.deltaTime * 4f;
                    if (_ActionCharaWaitTime > 1f)
                    {
                        _ActionCharaWaitTime = 0f;
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_TURN;
                    }
                    else
                    {
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.activeSelf && int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.style_type_id) == 1 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                            {
                                UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition;
                                position = new UnityEngine.Vector3(position.x, position.y + 10f, position.z);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(true);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition = new UnityEngine.Vector3(0.1f, -9.95f, 0f);
                            }
                        }
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition;
                            position = new UnityEngine.Vector3(position.x + UnityEngine.Time.deltaTime * 5f, position.y, position.z);
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                        }
                    }
                    break;
                // Once a finisher is recorded in _FinishCharaInfo, the state moves to the raid end
                // wait. Otherwise it runs the shared pause and skip checks, then calls
                // RaidAttackPrepare on every frame until RaidAttackPlay returns true.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_TURN:
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo != null)
                    {
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN_RAID_END_WAIT;
                        break;
                    }
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime > 0f)
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime -= UnityEngine.Time.deltaTime;
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime <= 0f)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime = 0f;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionFreeze = false;
                            _NowBattleTurnCharacter++;
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                        }
                    }
                    else if (CheckActionDisable())
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionDisableWaitTime = 0.5f;
                    }
                    else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._battleParameter._hp <= 0 || SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionFreeze)
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._actionFreeze = false;
                        _NowBattleTurnCharacter++;
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                    }
                    else
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].RaidAttackPrepare();
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].RaidAttackPlay())
                        {
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_TURN_ACTION;
                        }
                    }
                    break;
                // When the enemy attack ends, a LEFT fade is started with
                // BATTLE_PREPARE_ACTION_MOVIE as the target. The black-out handler replaces that
                // target with BATTLE_RAID_ENEMY_EFFECT_PLAYSTART, so the enemy's effect stage
                // always follows.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_TURN_ACTION:
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].RaidAttackPlayEndCheck())
                    {
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_BLACK_OUT_WAIT;
                        _stateBlackOutAfter = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                        SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance._state = BattleOnRaidBlackOutManager.FADE_STATE.LEFT_START;
                    }
                    break;
                // Takes one frame: it prepares the raid attack effect and moves on to the playing
                // state.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_EFFECT_PLAYSTART:
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].RaidAttackEffectPrepare();
                    _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_EFFECT_PLAYING;
                    break;
                // Plays the effect on every frame. After it ends, PrepareAction is retried each
                // frame until it succeeds and the action movie stage begins.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_EFFECT_PLAYING:
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].RaidAttackEffectPlay();
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].RaidAttackEffectPlayEndCheck())
                    {
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].PrepareAction())
                        {
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                        }
                    }
                    break;
                // Moves from the enemy side back to the party. The timer rises at 2 per second, so
                // this takes about half a second, twice as long as the player turn end. The scroll
                // sprite goes to (0, -10). It ends with a LEFT fade into PLAYER_COMMAND_SELECT,
                // where the black-out handler restores positions and advances the turn.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_FROM_ENEMY_TO_PLAYER_END:
                    _ActionCharaWaitTime += UnityEngine.Time.deltaTime * 2f;
                    if (_ActionCharaWaitTime > 1f)
                    {
                        _ActionCharaWaitTime = 0f;
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_BLACK_OUT_WAIT;
                        _stateBlackOutAfter = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
                        SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance._state = BattleOnRaidBlackOutManager.FADE_STATE.LEFT_START;
                    }
                    else
                    {
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.activeSelf && int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.style_type_id) == 1 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                            {
                                UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition;
                                position = new UnityEngine.Vector3(position.x, position.y + 10f, position.z);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(true);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition = new UnityEngine.Vector3(0f, -10f, 0f);
                            }
                        }
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition;
                            position = new UnityEngine.Vector3(position.x + UnityEngine.Time.deltaTime * 5f, position.y, position.z);
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                        }
                    }
                    break;
                // Handles ATTACK, SKILL and SUB_SKILL, GUARD and NONE in independent if blocks
                // rather than one chain. When the ATTACK block changes _state, the later blocks
                // still test the same _settedCommand in the same frame.
                case BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE:
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK)
                    {
                        // Aura gate for attacks. When the aura effect is Playing it is shown and
                        // the state waits until its scaled time reaches 0.2. When it is Ready,
                        // sound 9901 plays only if _auraInfo exists and the effect is started. Any
                        // status other than Playing keeps the state here for the frame.
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraEffectSelf != null)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraEffectSelf.StatusEqual(CriManaPlayManager.Status.Playing))
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraEffectSelf.gameObject.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraEffectSelf.GetTime() * 1E-06f < 0.2f)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraEffectSelf.StatusEqual(CriManaPlayManager.Status.Ready))
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraInfo != null)
                                    {
                                        CriSoundEffectManager.sePlayCue(9901);
                                    }
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraEffectSelf.Play();
                                }
                                break;
                            }
                        }
                        // Insufficient SP holds the actor for half a second on
                        // _ActionCharaWaitTime, then clears the flag and the timer and moves on to
                        // PlayAction.
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._skillFailedShortageSP)
                        {
                            _ActionCharaWaitTime += UnityEngine.Time.deltaTime;
                            if (_ActionCharaWaitTime < 0.5f)
                            {
                                break;
                            }
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._skillFailedShortageSP = false;
                            _ActionCharaWaitTime = 0f;
                        }
                        else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._isHero && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._heroParameter._hp > 0)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialHeroStateList[1].StatusNotEqual(CriManaPlayManager.Status.Ready) && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialHeroStateList[1].StatusNotEqual(CriManaPlayManager.Status.Playing))
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialHeroStateList[1].StatusEqual(CriManaPlayManager.Status.Stop))
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialHeroStateList[1].Prepare();
                                }
                                break;
                            }
                            _ActionCharaWaitTime = 0f;
                        }
                        else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._characterStateMotionList[1] != null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialCharaStateList[1].StatusNotEqual(CriManaPlayManager.Status.Ready) && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialCharaStateList[1].StatusNotEqual(CriManaPlayManager.Status.Playing))
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialCharaStateList[1].StatusEqual(CriManaPlayManager.Status.Stop))
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._criManaMovieMaterialCharaStateList[1].Prepare();
                            }
                            break;
                        }
                        // PlayAction starts the action, and BATTLE_PLAYING then waits for every
                        // actor's _isActionNow to clear.
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].PlayAction();
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING;
                    }
                    // Skills wait for CheckReadyManaPlayer, which is checked again on each frame
                    // the state persists.
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].CheckReadyManaPlayer())
                    {
                        // For units, raids add a voice cue. The skill sound id is parsed from the
                        // unit info, and the background shakes unless the skill's target type is
                        // ALLIANCE or the battle is auto. Monster skills use the same rules
                        // without the voice.
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
                            {
                                if (BattleView._fromRaid)
                                {
                                    CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.unit_id, 3);
                                }
                                CriSoundEffectManager.seSkillPlayCue(int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.active_skill_sound_id));
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.active_skill_target_type_id != BATTLE_TARGET_TYPE.ALLIANCE && !SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);
                                }
                            }
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo != null)
                            {
                                CriSoundEffectManager.seSkillPlayCue(int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_skill_sound_id));
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_skill_target_type_id != BATTLE_TARGET_TYPE.ALLIANCE && !SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);
                                }
                            }
                            // The skill name banner is shown for units outside raids. For monsters
                            // it is shown only in auto battle outside raids, when the name is not
                            // null.
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
                            {
                                if (!BattleView._fromRaid)
                                {
                                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
                                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(true);
                                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.active_skill_name);
                                }
                            }
                            else if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo != null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_skill_name != null && !BattleView._fromRaid)
                            {
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(true);
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_skill_name);
                            }
                            // Turns on the grey-out background and puts the actor in state 1. The
                            // first movie player starts with its renderer off, and
                            // BATTLE_SKILL_MOVIE_PLAYING_WAIT shows it once it reports Playing.
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].ChangeState(1);
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList[0].gameObject.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList[0].Play();
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_SKILL_MOVIE_PLAYING_WAIT;
                        }
                        // SUB_SKILL mirrors SKILL, using the sub-skill sound, target type and name
                        // fields.
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
                            {
                                if (BattleView._fromRaid)
                                {
                                    CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.unit_id, 3);
                                }
                                CriSoundEffectManager.seSkillPlayCue(int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.active_sub_skill_sound_id));
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.active_sub_skill_target_type_id != BATTLE_TARGET_TYPE.ALLIANCE && !SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);
                                }
                            }
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo != null)
                            {
                                CriSoundEffectManager.seSkillPlayCue(int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_sub_skill_sound_id));
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_sub_skill_target_type_id != BATTLE_TARGET_TYPE.ALLIANCE && !SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);
                                }
                            }
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
                            {
                                if (!BattleView._fromRaid)
                                {
                                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
                                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(true);
                                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.active_sub_skill_name);
                                }
                            }
                            else if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo != null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_sub_skill_name != null && !BattleView._fromRaid)
                            {
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(true);
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_sub_skill_name);
                            }
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].ChangeState(1);
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList[0].gameObject.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList[0].Play();
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_SKILL_MOVIE_PLAYING_WAIT;
                        }
                    }
                    // GUARD in a raid first waits 0.4 seconds on _ActionCharaWaitTime. Then
                    // PlayAction runs and the state becomes BATTLE_PLAYING.
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.GUARD)
                    {
                        if (BattleView._fromRaid)
                        {
                            _ActionCharaWaitTime += UnityEngine.Time.deltaTime;
                            if (_ActionCharaWaitTime < 0.4f)
                            {
                                break;
                            }
                            _ActionCharaWaitTime = 0f;
                        }
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].PlayAction();
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING;
                    }
                    // NONE clears the targets, hands each movie player to its manager for
                    // destruction and empties the list. _state is not changed in this block.
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.NONE)
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._targetIndexes.Clear();
                        foreach (CriManaPlayManager manaPlayer in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList)
                        {
                            manaPlayer.SetDestroyGameObject(manaPlayer.gameObject);
                        }
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList.Clear();
                    }
                    break;
                // Shows combo damage on every frame and reveals the skill movie once it is
                // Playing. At the end of the movie it shakes the background, clears combo data and
                // the grey-out, calls PlayAction and moves to BATTLE_PLAYING.
                case BATTLE_SEQUENCE_STATE.BATTLE_SKILL_MOVIE_PLAYING_WAIT:
                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].ShowComboSkillDamage();
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList[0].StatusEqual(CriManaPlayManager.Status.Playing))
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList[0].gameObject.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                    }
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].CheckPlayendManaPlayer())
                    {
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
                        {
                            // Auto battle uses the arena shake time and manual battle the normal
                            // one. Unit skills shake unless their target type is ALLIANCE; monster
                            // skills shake unless it is AGAINST.
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.active_skill_target_type_id != BATTLE_TARGET_TYPE.ALLIANCE)
                            {
                                if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleArenaShakeTime);
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);
                                }
                            }
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.active_sub_skill_target_type_id != BATTLE_TARGET_TYPE.ALLIANCE)
                            {
                                if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleArenaShakeTime);
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);
                                }
                            }
                        }
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo != null)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_skill_target_type_id != BATTLE_TARGET_TYPE.AGAINST)
                            {
                                if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleArenaShakeTime);
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);
                                }
                            }
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.active_sub_skill_target_type_id != BATTLE_TARGET_TYPE.AGAINST)
                            {
                                if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleArenaShakeTime);
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ShakeBgCamera(BattleTypeConstFloats.BattleShakeTime);
                                }
                            }
                        }
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._comboTime = 0f;
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._skillDamageList.Clear();
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._skillDamageCharaList.Clear();
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(false);
                        SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].PlayAction();
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING;
                        // Auto battle sets the timer to 1, so BATTLE_PLAYING_TIME_WAITING holds
                        // for about one second before the next actor.
                        if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                        {
                            SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime = 1f;
                        }
                    }
                    break;
                // Waits until no entry in _ActionPriorityList has _isActionNow set. If
                // _auraPlayWaitOneTime is set, a raid continues its combo and other battles return
                // to BATTLE_PREPARE_OBJECT. Otherwise it checks for a limit break and then passes
                // the turn on.
                case BATTLE_SEQUENCE_STATE.BATTLE_PLAYING:
                    {
                        bool noneActing = true;
                        foreach (BattleCharacterBase character in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList)
                        {
                            if (character._isActionNow)
                            {
                                noneActing = false;
                            }
                        }
                        if (noneActing)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._auraPlayWaitOneTime)
                            {
                                if (BattleView._fromRaid)
                                {
                                    // Combo damage bookkeeping. When the count has reached the
                                    // combo, the delta restarts from this hit's damage; otherwise
                                    // the damage is added. For example, hits of 100 and 120 with
                                    // the count below the combo give a delta of 220. The count
                                    // then drops by one and PrepareAction is retried.
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage;
                                    }
                                    else
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta += SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage;
                                    }
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount--;
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter].PrepareAction())
                                    {
                                        SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                                    }
                                }
                                else
                                {
                                    _state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_OBJECT;
                                }
                            }
                            else
                            {
                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(false);
                                // When LimitBreakCheck returns true, the state window is closed
                                // and _state is left unchanged in this method.
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].LimitBreakCheck())
                                {
                                    SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Close();
                                }
                                else
                                {
                                    // A pending limit-break bonus after a SKILL sets
                                    // _limitBreakAfterShowEffect, which holds
                                    // BATTLE_RAID_PLAYER_TURN_WAIT. The command returns to ATTACK
                                    // and the targets are restored from
                                    // _targetIndexesLimitbreakBackup. Assigning the list makes
                                    // both fields refer to the same list object.
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._limitBreakBonus && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._limitBreakAfterShowEffect = true;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._limitBreakBonus = false;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexesLimitbreakBackup;
                                    }
                                    // Auto battle goes back to PLAYER_COMMAND_SELECT for the end
                                    // checks, without advancing _NowBattleTurnCharacter.
                                    if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                                    {
                                        _state = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
                                    }
                                    else if (BattleView._fromRaid)
                                    {
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter != null)
                                        {
                                            // An Animator frozen at speed 0 by the combo pacing
                                            // means more hits remain. It is resumed and control
                                            // goes back to the wait state for the next hit.
                                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().speed <= 0f)
                                            {
                                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._animationForRaidFighter.GetComponent<UnityEngine.Animator>().speed = 1f;
                                                _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_WAIT;
                                            }
                                            else
                                            {
                                                // Otherwise the turn advances. A two-voice exchange,
                                                // cues 13 then 12, is queued when both the current
                                                // and the next actor are units and the next one is
                                                // alive.
                                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count > _NowBattleTurnCharacter + 1 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter + 1]._unitInfo != null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter + 1]._battleParameter._hp > 0)
                                                {
                                                    CriSoundEffectManager.RegistVoiceForStatusControl(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.unit_id, 13);
                                                    CriSoundEffectManager.RegistVoiceForStatusControl(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter + 1]._unitInfo.unit_id, 12);
                                                    CriSoundEffectManager.RegistVoiceStart(0);
                                                }
                                                _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                                                _NowBattleTurnCharacter++;
                                            }
                                        }
                                        else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo != null)
                                        {
                                            _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                                            _NowBattleTurnCharacter++;
                                        }
                                    }
                                    else
                                    {
                                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING;
                                        _NowBattleTurnCharacter++;
                                    }
                                }
                            }
                        }
                        break;
                    }
                // Counts the shared timer down. The next step runs once the timer drops below
                // zero, so a zero timer costs one frame and a timer of 1 costs about a second.
                case BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_TIME_WAITING:
                    _ActionCharaWaitTime -= UnityEngine.Time.deltaTime;
                    if (_ActionCharaWaitTime < 0f)
                    {
                        _ActionCharaWaitTime = 0f;
                        // Once every actor has had its turn, the state moves to the finish wait.
                        // The timer there equals ten of this frame's deltaTime, about 1/6 second
                        // at 60 frames per second. TurnEndCheckStatus runs on every player and
                        // enemy.
                        if (_NowBattleTurnCharacter >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count)
                        {
                            _ActionCharaWaitTime += UnityEngine.Time.deltaTime * 10f;
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_ALL_FINISH_WAIT;
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].TurnEndCheckStatus();
                            }
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].TurnEndCheckStatus();
                            }
                        }
                        else if (BattleView._fromRaid)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
                            {
                                bool allEnemiesDead = true;
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0)
                                    {
                                        allEnemiesDead = false;
                                    }
                                }
                                if (allEnemiesDead)
                                {
                                    // _state becomes BATTLE_STATE_HTTP_SENDING before the request
                                    // is built. This method does nothing in that state, so later
                                    // frames wait while the coroutine runs.
                                    _state = BATTLE_SEQUENCE_STATE.BATTLE_STATE_HTTP_SENDING;
                                    var friendUserId = string.Empty;
                                    // The friend id is taken from friend_info[0] when any player
                                    // carries _isFriend; otherwise it stays empty.
                                    foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                    {
                                        if (member._battleParameter._isFriend)
                                        {
                                            friendUserId = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
                                        }
                                    }
                                    // When the raid battle state list is empty, player 0 records
                                    // an entry with the user id, the literal 4, its unit id and
                                    // the raid monster id, so the list has at least one entry
                                    // before the request.
                                    if (Api.RaidBattleStateEntity._RaidBattleStateList.Count == 0)
                                    {
                                        var userId = Api.RaidBossStartApplication._localData.user_id;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].SetBattleStateParameter(userId, 4.ToString(), SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.unit_id, Api.RaidBossStartApplication._localData.raid_info.monster_id, 0, 0);
                                    }
                                    // The end request carries the friend id, raid id, battle id
                                    // and _turnCount as text, and isHttpRaidStateFin is started
                                    // right after it. The return also skips the state window Close
                                    // at the end of this case.
                                    new Api.RaidBossEndApplication(friendUserId, Api.RaidBossStartApplication._localData.raid_info.raid_id, Api.RaidBossStartApplication._localData.raid_info.battle_id, _turnCount.ToString());
                                    StartCoroutine(isHttpRaidStateFin());
                                    return;
                                }
                                else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter - 1]._monsterInfo != null)
                                {
                                    bool allPlayersDead = true;
                                    for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                    {
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                        {
                                            allPlayersDead = false;
                                        }
                                    }
                                    if (allPlayersDead)
                                    {
                                        _state = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
                                    }
                                    else
                                    {
                                        for (int i = _NowBattleTurnCharacter; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count; i++)
                                        {
                                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[i]._unitInfo != null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[i]._battleParameter._hp > 0)
                                            {
                                                CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[i]._unitInfo.unit_id, 3);
                                                break;
                                            }
                                        }
                                        _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN;
                                    }
                                }
                                else
                                {
                                    _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_ACTION;
                                }
                            }
                            else
                            {
                                // When the next actor is a monster, a unit that just acted leads
                                // to BATTLE_RAID_PLAYER_TURN_END and a monster leads to
                                // BATTLE_RAID_ENEMY_TURN. If every enemy is then down, the end
                                // request replaces that choice. No return follows, so Close still
                                // runs.
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter - 1]._unitInfo != null)
                                {
                                    _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_END;
                                }
                                else
                                {
                                    _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_TURN;
                                }
                                bool allEnemiesDead = true;
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0)
                                    {
                                        allEnemiesDead = false;
                                    }
                                }
                                if (allEnemiesDead)
                                {
                                    _state = BATTLE_SEQUENCE_STATE.BATTLE_STATE_HTTP_SENDING;
                                    var friendUserId = string.Empty;
                                    foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                    {
                                        if (member._battleParameter._isFriend)
                                        {
                                            friendUserId = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
                                        }
                                    }
                                    if (Api.RaidBattleStateEntity._RaidBattleStateList.Count == 0)
                                    {
                                        var userId = Api.RaidBossStartApplication._localData.user_id;
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].SetBattleStateParameter(userId, 4.ToString(), SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.unit_id, Api.RaidBossStartApplication._localData.raid_info.monster_id, 0, 0);
                                    }
                                    new Api.RaidBossEndApplication(friendUserId, Api.RaidBossStartApplication._localData.raid_info.raid_id, Api.RaidBossStartApplication._localData.raid_info.battle_id, _turnCount.ToString());
                                    StartCoroutine(isHttpRaidStateFin());
                                }
                            }
                        }
                        else
                        {
                            // Outside raids, the next actor goes straight to
                            // BATTLE_PREPARE_OBJECT.
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_OBJECT;
                        }
                        // The state window closes on every completed wait except the raid path
                        // that returns early.
                        SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Close();
                    }
                    break;
                // Waits out the short timer set when the last actor finished, then moves to
                // BATTLE_PLAYING_ALL_FINISH.
                case BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_ALL_FINISH_WAIT:
                    _ActionCharaWaitTime -= UnityEngine.Time.deltaTime;
                    if (_ActionCharaWaitTime < 0f)
                    {
                        _ActionCharaWaitTime = 0f;
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_ALL_FINISH;
                    }
                    break;
                // A raid sends the battle end and jumps the score display. Other battles reset the
                // actor index, add one to _turnCount, go to PLAYER_COMMAND_SELECT and, when no
                // finisher is recorded, reopen command entry.
                case BATTLE_SEQUENCE_STATE.BATTLE_PLAYING_ALL_FINISH:
                    if (BattleView._fromRaid)
                    {
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_STATE_HTTP_SENDING;
                        var friendUserId = string.Empty;
                        foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                        {
                            if (member._battleParameter._isFriend)
                            {
                                friendUserId = Api.RaidBossStartApplication._localData.friend_info[0].user_id;
                            }
                        }
                        if (Api.RaidBattleStateEntity._RaidBattleStateList.Count == 0)
                        {
                            var userId = Api.RaidBossStartApplication._localData.user_id;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].SetBattleStateParameter(userId, 4.ToString(), SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.unit_id, Api.RaidBossStartApplication._localData.raid_info.monster_id, 0, 0);
                        }
                        new Api.RaidBossEndApplication(friendUserId, Api.RaidBossStartApplication._localData.raid_info.raid_id, Api.RaidBossStartApplication._localData.raid_info.battle_id, _turnCount.ToString());
                        StartCoroutine(isHttpRaidStateFin());
                        SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.InstantlyScoreTransition();
                    }
                    else
                    {
                        _NowBattleTurnCharacter = 0;
                        _state = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
                        _turnCount++;
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo == null)
                        {
                            // The turn label is shown only without auto commands, and only once,
                            // for the first living player found.
                            if (!SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._AutoBattleCommand)
                            {
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                    {
                                        var turnCountObject = new UnityEngine.GameObject("TurnCount");
                                        turnCountObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
                                        turnCountObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                        turnCountObject.transform.localPosition = new UnityEngine.Vector3(0f, 100f, 0f);
                                        turnCountObject.AddComponent<BattleDamageTextAnimation>();
                                        turnCountObject.GetComponent<BattleDamageTextAnimation>().Init("TURN " + _turnCount.ToString(), 20, false, null, null, false, -1);
                                        break;
                                    }
                                }
                            }
                            // Uses the first living member. It turns on the command manager, puts
                            // the focus on that member and then stops looking.
                            foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                            {
                                if (member._battleParameter._hp > 0)
                                {
                                    SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(true);
                                    if (!SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._AutoBattleCommand)
                                    {
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0 && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._actionDisable)
                                        {
                                            SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.GetComponent<UnityEngine.Animator>().Play("BattlePossesionStateIconAnimationOpen");
                                        }
                                        // member 0 with a living hero uses the hero's
                                        // _actionDisable. Otherwise it needs a battle flag that is
                                        // clear and positive HP. Other members always use that
                                        // second test. The first member able to act ends the scan
                                        // with allDisabled false.
                                        bool allDisabled = true;
                                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                        {
                                            if (i == 0)
                                            {
                                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp > 0)
                                                {
                                                    if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._actionDisable)
                                                    {
                                                        allDisabled = false;
                                                        break;
                                                    }
                                                }
                                                else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                                {
                                                    allDisabled = false;
                                                    break;
                                                }
                                            }
                                            else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                            {
                                                allDisabled = false;
                                                break;
                                            }
                                        }
                                        // When anyone can act, the select panel moves in, the
                                        // banner is set and the focus goes to the first living
                                        // member found earlier, which may be unable to act.
                                        if (!allDisabled)
                                        {
                                            SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
                                            SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
                                            SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
                                            SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
                                            UnityEngine.Vector3 focusPosition = member.gameObject.transform.localPosition;
                                            focusPosition.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
                                            focusPosition.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
                                            _FocusObject.transform.localPosition = focusPosition;
                                            _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimation");
                                            _FocusObject.SetActive(true);
                                            SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ChangeFocusColor(member);
                                        }
                                    }
                                    else
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
                                    }
                                    _SelectCharacterID = 0;
                                    SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.AllClearCommandText();
                                    break;
                                }
                            }
                            // This scan ignores HP: heroes use the hero flag and others the battle
                            // flag. Command UI and focus close only when every member is
                            // action-disabled, so a dead member with a clear flag keeps them open.
                            bool allActionDisabled = true;
                            foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                            {
                                if (member._isHero)
                                {
                                    if (!member._heroParameter._actionDisable)
                                    {
                                        allActionDisabled = false;
                                    }
                                }
                                else if (!member._battleParameter._actionDisable)
                                {
                                    allActionDisabled = false;
                                }
                            }
                            if (allActionDisabled)
                            {
                                SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(false);
                                _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                            }
                        }
                    }
                    break;
                // Plays the limit-break telop and counts taps. Ten or more taps turn the command
                // into SKILL. If _TapTime passes 3 seconds first, the command returns to ATTACK
                // and the bonus is dropped.
                case BATTLE_SEQUENCE_STATE.BATTLE_LIMIT_BREAK_SKILL_TAPACTION:
                    {
                        if (_BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
                        {
                            _BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().Play();
                        }
                        if (_BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
                        {
                            _BattleLimitBreakTelop.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                        }
                        if (SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleLimitBreakManager().GetLimitBreakCharaTexture().GetComponent<BattleUnitDetailTexture>().TapCount >= 10)
                        {
                            SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleLimitBreakManager().gameObject.SetActive(false);
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
                            // Success sets SKILL and destroys the telop. _BattleLimitBreakTelop
                            // becomes null, so the state must change before the telop is read
                            // again.
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SKILL;
                            _BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_BattleLimitBreakTelop);
                            _BattleLimitBreakTelop = null;
                            // The backup list is cleared and refilled item by item, making a
                            // separate copy of the targets. BATTLE_PLAYING restores the targets
                            // from it after the skill.
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexesLimitbreakBackup.Clear();
                            foreach (UnityEngine.GameObject target in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexes)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexesLimitbreakBackup.Add(target);
                            }
                            // _targetIndexesDummy receives the same list object as _targetIndexes,
                            // not a copy. Clearing it when it holds more than one entry also
                            // empties _targetIndexes.
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexesDummy = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexes;
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexesDummy.Count > 1)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexesDummy.Clear();
                            }
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._unitInfo != null)
                            {
                                // Effect types 1003 and 1005 send the dummy target to the player
                                // with the lowest HP ratio. lowestRate starts at 1 and the
                                // comparison is strict, so ties keep the earliest member and a
                                // full-HP party picks index 0. For example, ratios 1, 0.4 and 0.4
                                // pick index 1.
                                if (int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._unitInfo.active_skill_effect_type_id) == 1003 || int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._unitInfo.active_skill_effect_type_id) == 1005)
                                {
                                    float lowestRate = 1f;
                                    int lowestIndex = 0;
                                    int index = 0;
                                    foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                    {
                                        float rate = 1f;
                                        if (member._isHero)
                                        {
                                            if (member._heroParameter._hp > 0)
                                            {
                                                // A living hero's ratio is its hero HP over the
                                                // first chara_info HP, parsed as a float, so the
                                                // division gives a fraction.
                                                rate = member._heroParameter._hp / float.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].hp);
                                            }
                                            else if (member._battleParameter._hp > 0 || int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._unitInfo.active_skill_effect_type_id) == 1005)
                                            {
                                                rate = member._battleParameter._hp / float.Parse(member._unitInfo.unit_hp);
                                            }
                                        }
                                        else if (member._battleParameter._hp > 0 || int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._unitInfo.active_skill_effect_type_id) == 1005)
                                        {
                                            rate = member._battleParameter._hp / float.Parse(member._unitInfo.unit_hp);
                                        }
                                        if (lowestRate > rate)
                                        {
                                            lowestIndex = index;
                                            lowestRate = rate;
                                        }
                                        index++;
                                    }
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexesDummy.Clear();
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter]._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[lowestIndex].gameObject);
                                }
                            }
                            // Reads five active-skill targeting fields from the actor's unit info
                            // and passes them to ThinkSkillTargetCasesForCommandDummy.
                            string active_skill_target_range_type_id = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter].GetComponent<BattleCharacterBase>()._unitInfo.active_skill_target_range_type_id;
                            string active_skill_target_range_id = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter].GetComponent<BattleCharacterBase>()._unitInfo.active_skill_target_range_id;
                            string active_skill_target_type_id = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter].GetComponent<BattleCharacterBase>()._unitInfo.active_skill_target_type_id;
                            string active_skill_target_org_id = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter].GetComponent<BattleCharacterBase>()._unitInfo.active_skill_target_org_id;
                            string active_skill_effect_type_id = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter].GetComponent<BattleCharacterBase>()._unitInfo.active_skill_effect_type_id;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter].GetComponent<BattleCharacterBase>().ThinkSkillTargetCasesForCommandDummy(active_skill_target_range_type_id, active_skill_target_range_id, active_skill_target_type_id, active_skill_target_org_id, active_skill_effect_type_id);
                            // A raid prepares the action directly. Other battles return to
                            // BATTLE_PREPARE_OBJECT, which runs the actor's turn with the new
                            // SKILL command.
                            if (BattleView._fromRaid)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter].PrepareAction())
                                {
                                    SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                                }
                            }
                            else
                            {
                                _state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_OBJECT;
                            }
                            break;
                        }
                        // _TapTime grows only on frames with fewer than ten taps, since the
                        // success branch breaks out first.
                        _TapTime += UnityEngine.Time.deltaTime;
                        if (_TapTime > 3f)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(false);
                            SingletonMonoBehaviourFast<BattleLimitBreakManager>.Instance.GetLimitBreakCharaTexture().GetComponent<BattleUnitDetailTexture>()._TapFailed = true;
                            _BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_BattleLimitBreakTelop);
                            _BattleLimitBreakTelop = null;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._limitBreakBonus = false;
                            // A failed tap in a raid uses the same combo bookkeeping as
                            // BATTLE_PLAYING before preparing the action.
                            if (BattleView._fromRaid)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationCombo)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage;
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboDelta += SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationDamage;
                                }
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._raidAttackAnimationComboCount--;
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._NowBattleTurnCharacter].PrepareAction())
                                {
                                    SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE;
                                }
                            }
                            else
                            {
                                _state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_OBJECT;
                            }
                        }
                        break;
                    }
                // Once the cut-in is ready, the character camera depth becomes 2 and the header
                // background and possession effect move to layer 5. When it ends, the depth
                // returns to -1 and the layers to 0.
                case BATTLE_SEQUENCE_STATE.BATTLE_CUTIN_MOVING:
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].CheckReadyManaPlayer())
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().depth = 2f;
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList[0].Play();
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetHeaderBG().layer = 5;
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._headerPossesionEffect != null)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._headerPossesionEffect.layer = 5;
                        }
                        CriSoundEffectManager.sePlayCue(9605);
                        var voiceId = string.Empty;
                        // A living hero uses one of two fixed voice ids chosen by chara_id. A dead
                        // hero or other unit uses its unit_id, and a monster uses its file_id.
                        // SKILL plays cue 9 and SUB_SKILL cue 10.
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._isHero)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._heroParameter._hp > 0)
                                {
                                    if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
                                    {
                                        voiceId = "1100020";
                                    }
                                    else
                                    {
                                        voiceId = "1100030";
                                    }
                                }
                                else
                                {
                                    voiceId = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.unit_id;
                                }
                            }
                            else
                            {
                                voiceId = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.unit_id;
                            }
                        }
                        else
                        {
                            voiceId = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.file_id;
                        }
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL)
                        {
                            CriSoundEffectManager.unitVoicePlayCue(voiceId, 9);
                        }
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL)
                        {
                            CriSoundEffectManager.unitVoicePlayCue(voiceId, 10);
                        }
                    }
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList[0].StatusEqual(CriManaPlayManager.Status.Playing))
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._playManaPlayerList[0].gameObject.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                    }
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].CheckPlayendManaPlayer())
                    {
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().depth = -1f;
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetHeaderBG().layer = 0;
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._headerPossesionEffect != null)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._headerPossesionEffect.layer = 0;
                        }
                        // Anything other than SUB_SKILL becomes SKILL once the cut-in ends, and
                        // the actor's turn restarts at BATTLE_PREPARE_OBJECT.
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand != BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL)
                        {
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SKILL;
                        }
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_OBJECT;
                    }
                    break;
                // Clears command text on every frame and plays the finish movie. At the end it
                // disposes of the movie, changes the BGM and then offers a continue or retires.
                case BATTLE_SEQUENCE_STATE.BATTLE_LOSE:
                    SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.AllClearCommandText();
                    if (_BattleFinishMovie != null)
                    {
                        if (_BattleFinishMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
                        {
                            _BattleFinishMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                        }
                        if (_BattleFinishMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
                        {
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().Play();
                        }
                        if (_BattleFinishMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                        {
                            _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_BattleFinishMovie);
                            _BattleFinishMovie = null;
                            CriSoundManager.bgmPlayCue("bgm_70001");
                            // continue_flag "1" opens the orb popup with the stock orb count and a
                            // required "5". It names ContinueBattle and RetireBattle as callbacks,
                            // with this GameObject as the target for both.
                            if (Api.QuestDungeonApplication._localData.continue_flag == "1")
                            {
                                var stockOrb = Api.BattleContinueApplication._stockOrb.ToString();
                                var requiredOrb = "5";
                                var callbackTarget = base.gameObject;
                                var nguiPopupHelper = new Helper.NguiPopupHelper();
                                nguiPopupHelper.UseOrbPopupGeneralPurpose("ContinueBattle", "RetireBattle", UseOrbType.QuestContinue, stockOrb, requiredOrb, callbackTarget, callbackTarget, "O K", "キャンセル");
                            }
                            else
                            {
                                RetireBattle();
                            }
                        }
                    }
                    break;
                // Hides the battle UI on every frame. This case reads _BattleFinishMovie without a
                // null check, so every route into it first builds that movie.
                case BATTLE_SEQUENCE_STATE.BATTLE_WIN:
                    SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.AllClearCommandText();
                    SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.gameObject.SetActive(false);
                    SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.SetActive(false);
                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
                    if (_BattleFinishMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
                    {
                        _BattleFinishMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                    }
                    // On Ready, all HP gauges are destroyed before playback starts, so none stay
                    // on screen over the finish movie.
                    if (_BattleFinishMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
                    {
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject != null)
                            {
                                UnityEngine.Object.Destroy(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject);
                            }
                        }
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._hpGaugeObject != null)
                            {
                                UnityEngine.Object.Destroy(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._hpGaugeObject);
                            }
                        }
                        _BattleFinishMovie.GetComponent<CriManaPlayManager>().Play();
                    }
                    if (_BattleFinishMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                    {
                        _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_BattleFinishMovie);
                        // Auto battle builds a new start movie from entry 25 in additive mode,
                        // sets _battleVersusResult to "1" and goes to VS_BATTLE_FINISH. Other
                        // battles go to BATTLE_WIN_POSE.
                        if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                        {
                            if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                            {
                                UnityEngine.Object.Destroy(UnityEngine.GameObject.FindWithTag("NGUI_COMMON_POPUP"));
                                SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleArenaButtonView().SetActive(false);
                            }
                            _BattleStartMovie = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as UnityEngine.GameObject);
                            _BattleStartMovie.GetComponent<CriManaPlayManager>().Init();
                            _BattleStartMovie.transform.parent = base.gameObject.transform;
                            _BattleStartMovie.transform.localPosition = new UnityEngine.Vector3(-7.84f, -1.78f, -11f);
                            _BattleStartMovie.transform.localScale = new UnityEngine.Vector3(1.17f, 2.08f, 1f);
                            _BattleStartMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
                            _BattleStartMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[25].ToString());
                            _BattleStartMovie.GetComponent<CriManaPlayManager>().Prepare();
                            _BattleStartMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                            _battleVersusResult = "1";
                            _state = BATTLE_SEQUENCE_STATE.VS_BATTLE_FINISH;
                        }
                        else
                        {
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN_POSE;
                        }
                        SingletonMonoBehaviourFast<BattleSequenceControl>.instance.gameObject.GetComponent<BattleSequenceControl>().GetFocusObject().SetActive(false);
                        SingletonMonoBehaviourFast<BattleView>.instance.GetCancelButton().SetActive(false);
                    }
                    break;
                // Waits for the first enemy's boss death movie to end. It then builds the finish
                // movie from entry 8 and continues in BATTLE_WIN.
                case BATTLE_SEQUENCE_STATE.BATTLE_WIN_RAID_END_WAIT:
                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._raidBossDeathUsm != null && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._raidBossDeathUsm.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                    {
                        _BattleFinishMovie = (UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as UnityEngine.GameObject);
                        _BattleFinishMovie.GetComponent<CriManaPlayManager>().Init();
                        _BattleFinishMovie.transform.parent = base.gameObject.transform;
                        _BattleFinishMovie.transform.localPosition = new UnityEngine.Vector3(-7.84f, -1.78f, -4f);
                        _BattleFinishMovie.transform.localScale = new UnityEngine.Vector3(1.17f, 2.08f, 1f);
                        _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
                        _BattleFinishMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[8].ToString());
                        _BattleFinishMovie.GetComponent<CriManaPlayManager>().Prepare();
                        _BattleFinishMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = false;
                        SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
                        SingletonMonoBehaviourFast<BattleStateWindowView>.Instance.Close();
                        _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN;
                    }
                    break;
                // Quest battles back up each player's parameters and add the first drop's gold and
                // materials. Auto battle sends the arena end once, guarded by _arenaApiFlag.
                // Otherwise the result view opens and this component and BattleCharacterManager
                // are disabled.
                case BATTLE_SEQUENCE_STATE.TO_BATTLE_RESULT:
                    if (!BattleView._fromRaid && !SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                    {
                        // The backup list is cleared first and then receives one ParameterBackUp
                        // per player, in list order.
                        QuestDungeonView._parameterBackup.Clear();
                        for (int k = 0; k < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; k++)
                        {
                            var parameterBackUp = new QuestDungeonView.ParameterBackUp();
                            parameterBackUp._battleParameter = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._battleParameter;
                            parameterBackUp._heroBattleParameter = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._heroParameter;
                            parameterBackUp._unitInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._unitInfo;
                            parameterBackUp._weaponInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._weaponInfo;
                            parameterBackUp._auraInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._auraInfo;
                            QuestDungeonView._parameterBackup.Add(parameterBackUp);
                        }
                        // _nowStepBackup selects the quest step. Only drop_list[0] contributes
                        // gold and materials.
                        if (QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list != null)
                        {
                            QuestDungeonView._GoldBackup += int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].gold);
                            if (QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list != null)
                            {
                                for (int l = 0; l < QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list.Count; l++)
                                {
                                    // Each material id is added once per unit of its parsed
                                    // material_count. For example, a count of "3" adds the id
                                    // three times.
                                    for (int m = 0; m < int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[l].material_count); m++)
                                    {
                                        if (QuestDungeonView._GetMaterialListBackup != null)
                                        {
                                            QuestDungeonView._GetMaterialListBackup.Add(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].drop_list[0].material_list[l].material_id);
                                        }
                                        else
                                        {
                                            UnityEngine.Debug.LogWarning("持ってるマテリアルリストが初期化されてないよ？？");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                UnityEngine.Debug.LogWarning("マテリアルリストヌルだよ");
                            }
                        }
                    }
                    if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
                    {
                        if (!_arenaApiFlag)
                        {
                            _arenaApiFlag = true;
                            new Api.BattleArenaEndApplication(_battleVersusResult);
                            StartCoroutine(isHttpFinArenaResult());
                        }
                    }
                    else
                    {
                        SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleResultView().gameObject.SetActive(true);
                        SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleResultView().Init();
                        SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleResultView().GetComponent<UnityEngine.Animator>().Play("BattleResultViewAnimation");
                        SingletonMonoBehaviourFast<BattleSequenceControl>.instance.gameObject.GetComponent<BattleSequenceControl>().GetFocusObject().SetActive(false);
                        // Disabling this component stops Unity from calling Update. The
                        // NOW_BATTLE_RESULT_SHOW value set just after is therefore never run by
                        // this method.
                        SingletonMonoBehaviourFast<BattleSequenceControl>.instance.gameObject.GetComponent<BattleSequenceControl>().enabled = false;
                        SingletonMonoBehaviourFast<BattleSequenceControl>.instance.gameObject.GetComponent<BattleCharacterManager>().enabled = false;
                        SingletonMonoBehaviourFast<BattleView>.instance.GetCancelButton().SetActive(false);
                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetHeaderBG().layer = 5;
                        _state = BATTLE_SEQUENCE_STATE.NOW_BATTLE_RESULT_SHOW;
                    }
                    break;
                // Plays the versus finish movie. On its first Playing frame it reads
                // _battleVersusResult: "1" goes to the win pose, "2" hides the players and goes to
                // results, and any other value logs and stays.
                case BATTLE_SEQUENCE_STATE.VS_BATTLE_FINISH:
                    if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Ready))
                    {
                        _BattleStartMovie.GetComponent<CriManaPlayManager>().Play();
                    }
                    else if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.Playing))
                    {
                        _startmovieCamera.gameObject.SetActive(true);
                        _BattleStartMovie.GetComponent<UnityEngine.MeshRenderer>().enabled = true;
                        if (_battleVersusResult == "1")
                        {
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN_POSE;
                        }
                        else if (_battleVersusResult == "2")
                        {
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject.SetActive(false);
                            }
                            _state = BATTLE_SEQUENCE_STATE.TO_BATTLE_RESULT;
                        }
                        else
                        {
                            UnityEngine.Debug.Log("勝敗が不明だよ");
                        }
                    }
                    else if (_BattleStartMovie.GetComponent<CriManaPlayManager>().StatusEqual(CriManaPlayManager.Status.PlayEnd))
                    {
                        _startmovieCamera.gameObject.SetActive(false);
                        _BattleStartMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
                    }
                    break;
                // A raid with a finisher goes to results. Without one it sets the RETIRE finish id
                // and plays the forward black-out. Other battles pose the survivors, voice the
                // finisher and load a scroll-out texture for each survivor.
                case BATTLE_SEQUENCE_STATE.BATTLE_WIN_POSE:
                    {
                        if (BattleView._fromRaid)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo != null)
                            {
                                _state = BATTLE_SEQUENCE_STATE.TO_BATTLE_RESULT;
                            }
                            else
                            {
                                SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.RETIRE;
                                SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().SetActive(true);
                                SingletonMonoBehaviourFast<BattleView>.Instance.GetForwardBlackOutBG().GetComponent<UnityEngine.Animator>().Play("BattleForwardBlackOutAnimation");
                            }
                            break;
                        }
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState(1);
                            }
                        }
                        // When no finisher is recorded, the last living player in list order
                        // becomes it, since the loop does not stop early. For example, with
                        // players 0 and 2 alive, player 2's unit info is used.
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo == null)
                        {
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo;
                                }
                            }
                        }
                        // This voice line needs _FinishCharaInfo to be set, either beforehand or
                        // by the loop.
                        var finishUnitId = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo.unit_id;
                        CriSoundEffectManager.unitVoicePlayCue(finishUnitId, 14);
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp <= 0)
                            {
                                continue;
                            }
                            // The file path uses the hero id for a living hero at index 0 and
                            // unit_id otherwise, with the literal 373 and the Run motion.
                            // LoadImage resizes the 4x4 placeholder texture to the image's size,
                            // and Apply(true, true) updates mipmaps and makes the texture no
                            // longer readable.
                            string filePath;
                            if (i == 0)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp > 0)
                                {
                                    filePath = Helper.ContentsHandler.CriLocalFilePath(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].GetHeroID(), 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString());
                                }
                                else
                                {
                                    filePath = Helper.ContentsHandler.CriLocalFilePath(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.unit_id, 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString());
                                }
                            }
                            else
                            {
                                filePath = Helper.ContentsHandler.CriLocalFilePath(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.unit_id, 373.ToString(), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString());
                            }
                            var texture = new UnityEngine.Texture2D(4, 4, Helper.TextureFormatHelper.TextureFormat(), false, false);
                            var bytes = Helper.ContentsHandler.GetBinaryLocalLoad(filePath);
                            texture.LoadImage(bytes);
                            texture.Apply(true, true);
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.GetComponent<UnityEngine.MeshRenderer>().material.mainTexture = texture;
                        }
                        // The pose setup takes one frame and then the scroll-out state begins.
                        _state = BATTLE_SEQUENCE_STATE.BATTLE_WIN_SCROLL_OUT;
                        break;
                    }
                // Dead members' sprites are hidden. A living member whose _state is not 0 holds
                // the transition. Members in state 0 have their motion mesh moved to y 30 and
                // their sprite shown, sliding left at 2 units per second.
                case BATTLE_SEQUENCE_STATE.BATTLE_WIN_SCROLL_OUT:
                    {
                        bool allScrolledOut = true;
                        for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                        {
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp <= 0)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(false);
                                continue;
                            }
                            if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._state == 0)
                            {
                                if (i == 0)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0)
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._HeroStateMotionList[0].transform.localPosition = new UnityEngine.Vector3(0f, 30f, 0f);
                                    }
                                    else
                                    {
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].transform.localPosition = new UnityEngine.Vector3(0f, 30f, 0f);
                                    }
                                }
                                else
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._characterStateMotionList[0].transform.localPosition = new UnityEngine.Vector3(0f, 30f, 0f);
                                }
                            }
                            else
                            {
                                allScrolledOut = false;
                                continue;
                            }
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(true);
                            UnityEngine.Vector3 scrollPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition;
                            scrollPosition.x -= 2f * UnityEngine.Time.deltaTime;
                            SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition = scrollPosition;
                            // The sprite's local position is passed to WorldToViewportPoint. While
                            // the resulting x is above 6 the state keeps waiting.
                            UnityEngine.Vector3 viewportPoint = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.transform.localPosition);
                            if (viewportPoint.x > 6f)
                            {
                                allScrolledOut = false;
                            }
                        }
                        // Once all members are done, the sprites are hidden, the death movies
                        // destroyed and nulled, and the state goes to TO_BATTLE_RESULT.
                        if (allScrolledOut)
                        {
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite != null)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(false);
                                }
                                if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._DeathMovie != null)
                                {
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._DeathMovie.GetComponent<CriManaPlayManager>().SetDestroyGameObject(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._DeathMovie);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._DeathMovie = null;
                                }
                            }
                            _state = BATTLE_SEQUENCE_STATE.TO_BATTLE_RESULT;
                        }
                        break;
                    }
                // After half a second _state becomes _stateBlackOutAfter and the fade manager is
                // told to finish. A LEFT_IN fade ends with LEFT_OUT and every other state with
                // RIGHT_OUT. Position fix-ups then follow for each target.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_BLACK_OUT_WAIT:
                    _ActionCharaWaitTime += UnityEngine.Time.deltaTime;
                    if (_ActionCharaWaitTime > 0.5f)
                    {
                        _ActionCharaWaitTime = 0f;
                        _state = _stateBlackOutAfter;
                        if (SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance._state == BattleOnRaidBlackOutManager.FADE_STATE.LEFT_IN)
                        {
                            SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance._state = BattleOnRaidBlackOutManager.FADE_STATE.LEFT_OUT;
                        }
                        else
                        {
                            SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance._state = BattleOnRaidBlackOutManager.FADE_STATE.RIGHT_OUT;
                        }
                        // Before a raid player attack, enemies return to their backup positions in
                        // state 0. Style 1 players sit at backup plus 1.5 in x and 10 in y; the
                        // others sit at backup plus 10 in y.
                        if (_stateBlackOutAfter == BATTLE_SEQUENCE_STATE.BATTLE_RAID_PLAYER_TURN_ACTION)
                        {
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._charaPositionBackUp;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ChangeState(0);
                            }
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                if (int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.style_type_id) == 1)
                                {
                                    UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._charaPositionBackUp;
                                    position = new UnityEngine.Vector3(position.x + 1.5f, position.y + 10f, position.z);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                                }
                                else
                                {
                                    UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._charaPositionBackUp;
                                    position = new UnityEngine.Vector3(position.x, position.y + 10f, position.z);
                                    SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                                }
                            }
                        }
                        // A PREPARE_ACTION_MOVIE target is replaced by
                        // BATTLE_RAID_ENEMY_EFFECT_PLAYSTART, after players are restored and
                        // enemies are raised in state 2.
                        if (_stateBlackOutAfter == BATTLE_SEQUENCE_STATE.BATTLE_PREPARE_ACTION_MOVIE)
                        {
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(false);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._charaPositionBackUp;
                            }
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ChangeState(2);
                                UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._charaPositionBackUp;
                                position = new UnityEngine.Vector3(position.x, position.y + 10f, position.z);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition = position;
                            }
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_EFFECT_PLAYSTART;
                        }
                        // Before BATTLE_CONTINUE_POSE, enemies rise 10 units, which undoes the
                        // opening drop, and are set to state 0. The enemy description is cleared
                        // once per enemy in the loop.
                        if (_stateBlackOutAfter == BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE)
                        {
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                            {
                                UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition;
                                position = new UnityEngine.Vector3(position.x, position.y + 10f, position.z);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition = position;
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ClearEnemyDescription();
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ChangeState(0);
                            }
                        }
                        // Before an enemy turn, players rise 10 units and enemies return to their
                        // backup positions.
                        if (_stateBlackOutAfter == BATTLE_SEQUENCE_STATE.BATTLE_RAID_ENEMY_TURN)
                        {
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition;
                                position = new UnityEngine.Vector3(position.x, position.y + 10f, position.z);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = position;
                            }
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._charaPositionBackUp;
                            }
                        }
                        // Before command select, players are restored and enemies sit 10 units
                        // above their backup positions. _turnCount grows by one. Past _limitTurn a
                        // TURN LIMIT label appears and a random survivor speaks; otherwise the
                        // turn label and command UI reopen.
                        if (_stateBlackOutAfter == BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT)
                        {
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                            {
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._BattleEndScrollOutSprite.SetActive(false);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._charaPositionBackUp;
                            }
                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
                            {
                                UnityEngine.Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._charaPositionBackUp;
                                position = new UnityEngine.Vector3(position.x, position.y + 10f, position.z);
                                SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition = position;
                            }
                            _state = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
                            _turnCount++;
                            if (_turnCount > _limitTurn)
                            {
                                var turnLimitObject = new UnityEngine.GameObject("turnlimit");
                                turnLimitObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
                                turnLimitObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                turnLimitObject.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
                                turnLimitObject.AddComponent<BattleDamageTextAnimation>();
                                turnLimitObject.GetComponent<BattleDamageTextAnimation>().Init("TURN LIMIT!", 18, false, null, null, false, -1);
                                var aliveUnitIds = new System.Collections.Generic.List<string>();
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                    {
                                        aliveUnitIds.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.unit_id);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState(1);
                                    }
                                }
                                // Random.Range(0, Count) picks evenly among living unit ids. The
                                // Count check skips the voice when none are alive.
                                if (aliveUnitIds.Count > 0)
                                {
                                    int voiceIndex = UnityEngine.Random.Range(0, aliveUnitIds.Count);
                                    CriSoundEffectManager.unitVoicePlayCue(aliveUnitIds[voiceIndex], 14);
                                }
                                RaidBossView._fromBattleDefeatedRaidID = SingletonMonoBehaviourFast<BattleView>.Instance._backupRaidID;
                            }
                            else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo == null)
                            {
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                    {
                                        var turnCountObject = new UnityEngine.GameObject("TurnCount");
                                        turnCountObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
                                        turnCountObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                        turnCountObject.transform.localPosition = new UnityEngine.Vector3(0f, 100f, 0f);
                                        turnCountObject.AddComponent<BattleDamageTextAnimation>();
                                        turnCountObject.GetComponent<BattleDamageTextAnimation>().Init("TURN " + _turnCount.ToString(), 20, false, null, null, false, -1);
                                        break;
                                    }
                                }
                                foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                {
                                    if (member._battleParameter._hp > 0)
                                    {
                                        SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(true);
                                        // Here the possession icon opens before the auto-command
                                        // check, unlike the non-raid turn change, where it opens
                                        // only without auto commands.
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0 && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._actionDisable)
                                        {
                                            SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.GetComponent<UnityEngine.Animator>().Play("BattlePossesionStateIconAnimationOpen");
                                        }
                                        if (!SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._AutoBattleCommand)
                                        {
                                            bool allDisabled = true;
                                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                            {
                                                if (i == 0)
                                                {
                                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp > 0)
                                                    {
                                                        if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._actionDisable)
                                                        {
                                                            allDisabled = false;
                                                            break;
                                                        }
                                                    }
                                                    else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                                    {
                                                        allDisabled = false;
                                                        break;
                                                    }
                                                }
                                                else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                                {
                                                    allDisabled = false;
                                                    break;
                                                }
                                            }
                                            if (!allDisabled)
                                            {
                                                SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
                                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
                                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
                                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
                                                UnityEngine.Vector3 focusPosition = member.gameObject.transform.localPosition;
                                                focusPosition.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
                                                focusPosition.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
                                                _FocusObject.transform.localPosition = focusPosition;
                                                _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimation");
                                                _FocusObject.SetActive(true);
                                                SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ChangeFocusColor(member);
                                            }
                                        }
                                        _SelectCharacterID = 0;
                                        SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.AllClearCommandText();
                                        break;
                                    }
                                }
                                bool allActionDisabled = true;
                                foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                {
                                    if (member._isHero)
                                    {
                                        if (!member._heroParameter._actionDisable)
                                        {
                                            allActionDisabled = false;
                                        }
                                    }
                                    else if (!member._battleParameter._actionDisable)
                                    {
                                        allActionDisabled = false;
                                    }
                                }
                                if (allActionDisabled)
                                {
                                    SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(false);
                                    _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                                }
                            }
                        }
                    }
                    break;
                // Moves straight on to NOW_BATTLE_RESULT_SHOW.
                case BATTLE_SEQUENCE_STATE.TO_BATTLE_ALL_RESULT:
                    _state = BATTLE_SEQUENCE_STATE.NOW_BATTLE_RESULT_SHOW;
                    break;
                // NOW_BATTLE_RESULT_SHOW and BATTLE_STATE_HTTP_SENDING are idle. No case leaves
                // them, so this method just waits while they hold.
                case BATTLE_SEQUENCE_STATE.NOW_BATTLE_RESULT_SHOW:
                    break;
                case BATTLE_SEQUENCE_STATE.BATTLE_STATE_HTTP_SENDING:
                    break;
                // After 2 seconds the actor index resets to 0 and the last entry of
                // _ActionPriorityList is checked. A unit, or an action-disabled monster, leads to
                // BATTLE_RAID_FROM_ENEMY_TO_PLAYER_END. Otherwise the turn advances straight into
                // command select with the turn-limit check.
                case BATTLE_SEQUENCE_STATE.BATTLE_RAID_OTHER_ATTACK_WAITING:
                    _ActionCharaWaitTime += UnityEngine.Time.deltaTime;
                    if (_ActionCharaWaitTime > 2f)
                    {
                        _ActionCharaWaitTime = 0f;
                        _NowBattleTurnCharacter = 0;
                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count - 1]._unitInfo != null)
                        {
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_FROM_ENEMY_TO_PLAYER_END;
                        }
                        else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count - 1]._battleParameter._actionDisable && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList.Count - 1]._monsterInfo != null)
                        {
                            _state = BATTLE_SEQUENCE_STATE.BATTLE_RAID_FROM_ENEMY_TO_PLAYER_END;
                        }
                        else
                        {
                            _state = BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
                            _turnCount++;
                            if (_turnCount > _limitTurn)
                            {
                                // The raid id is recorded before the turn-limit label and again
                                // after the voice.
                                RaidBossView._fromBattleDefeatedRaidID = SingletonMonoBehaviourFast<BattleView>.Instance._backupRaidID;
                                var turnLimitObject = new UnityEngine.GameObject("turnlimit");
                                turnLimitObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
                                turnLimitObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                turnLimitObject.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
                                turnLimitObject.AddComponent<BattleDamageTextAnimation>();
                                turnLimitObject.GetComponent<BattleDamageTextAnimation>().Init("TURN LIMIT!", 18, false, null, null, false, -1);
                                var aliveUnitIds = new System.Collections.Generic.List<string>();
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                    {
                                        aliveUnitIds.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._unitInfo.unit_id);
                                        SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].ChangeState(1);
                                    }
                                }
                                if (aliveUnitIds.Count > 0)
                                {
                                    int voiceIndex = UnityEngine.Random.Range(0, aliveUnitIds.Count);
                                    CriSoundEffectManager.unitVoicePlayCue(aliveUnitIds[voiceIndex], 14);
                                }
                                RaidBossView._fromBattleDefeatedRaidID = SingletonMonoBehaviourFast<BattleView>.Instance._backupRaidID;
                            }
                            else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._FinishCharaInfo == null)
                            {
                                for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                {
                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                    {
                                        var turnCountObject = new UnityEngine.GameObject("TurnCount");
                                        turnCountObject.transform.parent = SingletonMonoBehaviourFast<ButtonManager.BattleButtonManager>.Instance._battleViewObject.transform;
                                        turnCountObject.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
                                        turnCountObject.transform.localPosition = new UnityEngine.Vector3(0f, 100f, 0f);
                                        turnCountObject.AddComponent<BattleDamageTextAnimation>();
                                        turnCountObject.GetComponent<BattleDamageTextAnimation>().Init("TURN " + _turnCount.ToString(), 20, false, null, null, false, -1);
                                        break;
                                    }
                                }
                                foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                {
                                    if (member._battleParameter._hp > 0)
                                    {
                                        SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(true);
                                        // In this copy the focus is placed on the first living
                                        // member before the auto-command check, so it moves even
                                        // when auto commands are on.
                                        UnityEngine.Vector3 focusPosition = member.gameObject.transform.localPosition;
                                        focusPosition.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
                                        focusPosition.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
                                        _FocusObject.transform.localPosition = focusPosition;
                                        _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimation");
                                        _FocusObject.SetActive(true);
                                        SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ChangeFocusColor(member);
                                        if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > 0 && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._actionDisable)
                                        {
                                            SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.GetComponent<UnityEngine.Animator>().Play("BattlePossesionStateIconAnimationOpen");
                                        }
                                        if (!SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._AutoBattleCommand)
                                        {
                                            bool allDisabled = true;
                                            for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
                                            {
                                                if (i == 0)
                                                {
                                                    if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp > 0)
                                                    {
                                                        if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._actionDisable)
                                                        {
                                                            allDisabled = false;
                                                            break;
                                                        }
                                                    }
                                                    else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                                    {
                                                        allDisabled = false;
                                                        break;
                                                    }
                                                }
                                                else if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0)
                                                {
                                                    allDisabled = false;
                                                    break;
                                                }
                                            }
                                            if (!allDisabled)
                                            {
                                                SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
                                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
                                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
                                                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
                                            }
                                        }
                                        _SelectCharacterID = 0;
                                        SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.AllClearCommandText();
                                        break;
                                    }
                                }
                                // All members are action-disabled: command UI and focus close, as
                                // in the other turn-change paths.
                                bool allActionDisabled = true;
                                foreach (BattleCharacterBase member in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
                                {
                                    if (member._isHero)
                                    {
                                        if (!member._heroParameter._actionDisable)
                                        {
                                            allActionDisabled = false;
                                        }
                                    }
                                    else if (!member._battleParameter._actionDisable)
                                    {
                                        allActionDisabled = false;
                                    }
                                }
                                if (allActionDisabled)
                                {
                                    SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(false);
                                    _FocusObject.GetComponent<UnityEngine.Animator>().Play("FocusAnimationClose");
                                }
                            }
                        }
                    }
                    break;
            }
        }
    }
}

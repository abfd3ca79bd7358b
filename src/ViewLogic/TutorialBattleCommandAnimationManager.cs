/*
 * Drives the battle-command part of the tutorial as a step machine. _nowStep holds an
 * ANIMATION_STATE value, Update reacts to it each frame, and left-button taps or the private
 * AnimationEnd methods move it forward. Update and those methods play named clips on this object's
 * Animator and change the title and description labels and the four command icon objects. From the
 * attack step on, a demo hero and enemy exist under the BattleCharacterManager and are driven by
 * ChangeState, voice cues and movie players. At DESCRIPTION_END a tap destroys them and
 * TutorialBattleViewManager starts the possession description.
 */
using UnityEngine;

namespace ViewLogic
{
    public class TutorialBattleCommandAnimationManager : MonoBehaviour
    {
		/// <summary>
		/// Order matters: _nowStep stores these as ints, and COMMAND_DESCRIPTION_START is advanced
		/// with ++ to reach COMMAND_DESCRIPTION_CLOSE. NONE has no case in Update, so setting it
		/// leaves Update idle.
		/// </summary>
		private enum ANIMATION_STATE 
		{
				START,
				COMMAND_DESCRIPTION_START,
				COMMAND_DESCRIPTION_CLOSE,
				ATTACK_DESCRIPTION_START,
				SKILL_DESCRIPTION,
				GUARD_DESCRIPTION,
				ALL_ATTACK_DESCRIPTION,
				DESCRIPTION_END,
				NONE,
		}
        
		[SerializeField]
		private UILabel _descriptionText;
		
		[SerializeField]
		private UILabel _titleText;

		[SerializeField]
		private GameObject _attack;
		
		[SerializeField]
		private GameObject _skill;

		[SerializeField]
		private GameObject _guard;

		[SerializeField]
		private GameObject _allAttack;

		/// <summary>
		/// Demo hero built in BattleCommandDescriptionCloseAnimationEnd. Update reads its _state to
		/// pace actions, and it is destroyed and nulled at DESCRIPTION_END.
		/// </summary>
		private BattleCharacterBase			_playerCharaMovie;
		private BattleCharacterBase			_playerCharaMovie2;
		private BattleCharacterBase			_playerCharaMovie3;	
		private BattleCharacterBase			_playerCharaMovie4;

		/// <summary>
		/// Demo enemy built alongside the hero, with the same lifetime.
		/// </summary>
		private BattleCharacterBase			_enemyCharaMovie;
		private BattleCharacterBase			_enemyCharaMovie2;
		private BattleCharacterBase			_enemyCharaMovie3;
		private BattleCharacterBase			_enemyCharaMovie4;
		/// <summary>
		/// Countdown in seconds shared by the attack, skill, guard and all-attack steps. Each step
		/// reloads it at zero or on entry (1, 3, 0.5 then 3, or 2 seconds). The skill step starts
		/// with whatever the attack step left.
		/// </summary>
		private float						_actionWaitTime = 1.0f;

		/// <summary>
		/// Set when the all-attack step closes. After that, the two description AnimationEnd
		/// handlers return at once, so they can no longer rewind _nowStep or build a second pair of
		/// demo characters.
		/// </summary>
		private bool						_DescriptionEndClose;
		private int							_nowStep;
		/// <summary>
		/// Must be 0 for the guard and all-attack steps to act; it is reset to 0 on entering the
		/// all-attack step.
		/// </summary>
		private int							_attackCharaIndex;

        /// <summary>
        /// Starts at START (0), where Update only shows the battle title until
        /// BattleCommandDescriptionAnimationEnd moves the step on.
        /// </summary>
        void Start()
		{
			_DescriptionEndClose = false;
			_nowStep = 0; 
			_actionWaitTime = 1.0f;
        }

		/// <summary>
		/// Moves to the command-listing step, where the next tap shows all four icons. Does nothing
		/// once _DescriptionEndClose is set.
		/// </summary>
		private void  BattleCommandDescriptionAnimationEnd()
		{
			if( _DescriptionEndClose ) return;
			this._nowStep = (int)ANIMATION_STATE.COMMAND_DESCRIPTION_START;
		}
		
		/// <summary>
		/// Starts the attack explanation: plays its open clip, sets the texts, builds the demo hero
		/// and enemy, and shows only the attack icon. The _DescriptionEndClose guard keeps it from
		/// running the spawn again after the all-attack step has closed.
		/// </summary>
		private void BattleCommandDescriptionCloseAnimationEnd()
		{
			if( _DescriptionEndClose ) return;
			
			this.gameObject.GetComponent<Animator>().Play("BattleTutorialAttackOpen");
			this._nowStep = (int)ANIMATION_STATE.ATTACK_DESCRIPTION_START;
			
			_titleText.text = "攻撃について";
			_descriptionText.text = "対象に通常攻撃します。主人公のみ、現在のスタイルによって攻撃方法が変化します。";

			// キャラクター
			var playerobj = new GameObject("tutorialplayerchara");
			// Both characters hang under the BattleCharacterManager singleton, placed at offsets
			// from the BattleTypeConstFloats base positions.
			playerobj.transform.parent = SingletonMonoBehaviourFast< BattleCharacterManager >.Instance.transform;
			playerobj.transform.localPosition = new Vector3( BattleTypeConstFloats.CHARACTER_POS_X - 0.1f, BattleTypeConstFloats.CHARA_BASE_POS_Y + 0.3f, 0.0f );
			BattleCharacterBase player_script;
			player_script = playerobj.AddComponent<BattleCharacterPlayer>();
			player_script._isHero = true;
			// Takes the first unit of the first deck detail of the first deck; this throws if any
			// of those collections is empty.
			player_script._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[0].unit_info[0];
			// No header icon or manager is attached. Init runs with only the hero flag and the
			// unit info set.
			player_script._battleHeaderIcon = null;
			player_script._battleCharacterManager = null;
			player_script.Init();
			_playerCharaMovie = player_script;
	           // キャラクター
			var enemyobj = new GameObject("enemy");
			enemyobj.transform.parent = SingletonMonoBehaviourFast< BattleCharacterManager >.Instance.transform;
			// Z is the current quest step's monster count plus one; for example, 3 monsters gives
			// z = 4.
			enemyobj.transform.localPosition = new Vector3( BattleTypeConstFloats.ENEMY_POS_X + 0.1f , BattleTypeConstFloats.ENEMY_BASE_POS_Y + 0.4f, (float)QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].monster_list.Count+1);
			BattleCharacterBase enemy_script;
			enemy_script = enemyobj.AddComponent<BattleCharacterEnemy>();
			// float.Parse throws if monster_size is not a number in the current culture's format.
			enemy_script._sizeForUSM = float.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].monster_list[0].monster_size);
			enemy_script._monsterInfo = QuestDungeonViewManager.QuestDungeonLocalData.quest_data[QuestDungeonView._nowStepBackup].monster_list[0];
			enemy_script._battleCharacterManager = null;
			enemy_script.Init();
			this._enemyCharaMovie = enemy_script;

			// Turns on the battle camera and raises its depth to 2, so it draws after cameras with
			// lower depth.
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().gameObject.SetActive(true);
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().depth = 2.0f;
			_attack.SetActive(true);
			_skill.SetActive(false);
			_guard.SetActive(false);			
			_allAttack.SetActive(false);
		}
		
		private void BattleAllAttackDescriptionAnimationEnd()
		{
			_titleText.text = string.Empty;
			_descriptionText.text = "状況に合わせたコマンドを選択し、勝利を掴みましょう。";
			this.gameObject.GetComponent<Animator>().Play("BattleTutorialCommandOpen");

			_attack.SetActive(false);
			_skill.SetActive(false);
			_guard.SetActive(false);			
			_allAttack.SetActive(false);
		}


		void Update()
		{
			// Input.GetMouseButtonDown(0) is true only in the frame the button goes down, so each
			// tap advances at most one step.
			switch( this._nowStep )
			{
				case (int)ANIMATION_STATE.START:
					_titleText.text = "バトルについて";
					_descriptionText.text = string.Empty;
				break;
					
				case (int)ANIMATION_STATE.COMMAND_DESCRIPTION_START:
					if( Input.GetMouseButtonDown(0) )
					{
						_titleText.text = "タップコマンド";
						_descriptionText.text = "左から順に「攻撃」「スキル」「防御」「全員攻撃」になります。";
						// Relies on enum order: 1 becomes 2, COMMAND_DESCRIPTION_CLOSE.
						++_nowStep;
						_attack.SetActive(true);
						_skill.SetActive(true);
						_guard.SetActive(true);
						_allAttack.SetActive(true);
					}
				break;

				case (int)ANIMATION_STATE.COMMAND_DESCRIPTION_CLOSE:
					if( Input.GetMouseButtonDown(0) )
					{
						// Only plays the close clip and leaves _nowStep unchanged. The step stays
						// here until BattleCommandDescriptionCloseAnimationEnd sets the attack
						// step, so repeated taps replay the clip.
						this.gameObject.GetComponent<Animator>().Play("BattleTutorialCommandClose");
					}
				break;

				case (int)ANIMATION_STATE.ATTACK_DESCRIPTION_START:
					// Acts only when both characters are back in Standby, so no new attack starts
					// mid-animation. The timer then runs 1 second before each attack, giving a
					// loop of attack, recover and wait.
					if(this._playerCharaMovie._state == (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Standby && this._enemyCharaMovie._state == (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Standby){
						
						if( this._actionWaitTime > 0 )
						{
							this._actionWaitTime -= Time.deltaTime;
						}
						else
						{
							this._actionWaitTime = 1.0f;
							string PlayerVoice = string.Empty;
							// chara_id is compared with the string "1"; any other id picks the
							// second voice set.
							if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
							{	
							//クロウ
							PlayerVoice = CriDefine.UNIT_VOICE_1100020;	
							}
							else
							{
							//リリー
							PlayerVoice = CriDefine.UNIT_VOICE_1100030;	
							}
							//プレイヤー攻撃
							CriSoundEffectManager.unitVoicePlayCue(PlayerVoice,(int)CriDefine.UNIT_2D_VOICE_LIST.ATTACK_01);	
							this._playerCharaMovie.ChangeState( (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Action  );
							this._enemyCharaMovie.ChangeState( (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Damage );
						}
					}
					// A tap moves to the skill step without waiting for the current attack to
					// finish.
					if( Input.GetMouseButtonDown(0) )
					{
						_titleText.text = "スキルについて";
						_descriptionText.text = "対象にSPを消費してスキルを発動します。SPが足りない場合、通常攻撃をします";
						this._nowStep = (int)ANIMATION_STATE.SKILL_DESCRIPTION;
						_attack.SetActive(false);
						_skill.SetActive(true);
					}
				break;
					
				case (int)ANIMATION_STATE.SKILL_DESCRIPTION:		
					// While both characters stand by, the countdown runs only when no skill movie
					// is queued. At zero it is reloaded to 3 seconds, and a hidden movie player
					// for the hero's active skill effect is created and queued.
					if(this._playerCharaMovie._state == (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Standby && this._enemyCharaMovie._state == (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Standby){
						if( this._actionWaitTime > 0 )
						{
							/////プレイヤーのスキルアニメーションが再生されてたら待機///
                   			if( this._playerCharaMovie._playManaPlayerList.Count <= 0)
							{							
								this._actionWaitTime -= Time.deltaTime;
							}
							
						}
						else
						{
							//スキルは３秒置き//
							this._actionWaitTime = 3.0f;
							string PlayerVoice = string.Empty;
							if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
							{	
							//クロウ
							PlayerVoice = CriDefine.UNIT_VOICE_1100020;	
							}
							else
							{
							//リリー
							PlayerVoice = CriDefine.UNIT_VOICE_1100030;	
							}
							//プレイヤースキル
						    CriSoundEffectManager.unitVoicePlayCue(PlayerVoice,(int)CriDefine.UNIT_2D_VOICE_LIST.SKILL);		
							Debug.Log("発動スキルID : " + this._playerCharaMovie._unitInfo.active_skill_effect_id );
							// The movie object starts with its renderer and collider off. It is
							// parented to the battle camera at 3x scale and becomes visible only
							// once playback starts below.
							var obj = GameObject.Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab") ) as GameObject;
							obj.GetComponent<CriManaPlayManager>().Init();
							obj.GetComponent<MeshRenderer>().enabled = false;
							obj.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
							obj.GetComponent<CriManaPlayManager>().SetFileModeNew( Helper.ContentsHandler.CriLocalFilePath( this._playerCharaMovie._unitInfo.active_skill_effect_id, "323", QuestDungeonViewManager.QuestDungeonLocalData.contents_list ) );
							obj.GetComponent<CriManaPlayManager>().Prepare();
							obj.GetComponent<BoxCollider>().enabled = false;
							obj.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().gameObject.transform;
							obj.transform.localScale = new Vector3( 3.0f , 3.0f , 1.0f );
							obj.transform.localPosition = new Vector3( -0.2f, 0.15f , 2.0f );
							this._playerCharaMovie._playManaPlayerList.Add( obj.GetComponent<CriManaPlayManager>() );
							// Marks the pending command, so the playback block below fires for
							// this queued movie.
							this._playerCharaMovie._settedCommand = BattleCharacterEnemy.BATTLE_SET_COMMAND.SKILL;
						}									
					}
					if( this._playerCharaMovie._playManaPlayerList.Count > 0 )
					{
						/////ムービー再生///
						if( this._playerCharaMovie.CheckReadyManaPlayer() && this._playerCharaMovie._settedCommand == BattleCharacterEnemy.BATTLE_SET_COMMAND.SKILL )
						{
							if( this._playerCharaMovie._unitInfo != null )
							{
								//スキル音再生///
								CriSoundEffectManager.seSkillPlayCue( int.Parse(this._playerCharaMovie._unitInfo.active_skill_sound_id) );
							}
							this._playerCharaMovie.ChangeState( (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Action );
							this._playerCharaMovie._playManaPlayerList[0].Play();
							this._enemyCharaMovie.ChangeState( (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Damage );
						}
		
						// The renderer turns on only after the player reports Playing, so the quad
						// stays hidden before playback.
						if( this._playerCharaMovie._playManaPlayerList[0].StatusEqual( CriManaPlayManager.Status.Playing ) )
						{
							this._playerCharaMovie._playManaPlayerList[0].gameObject.GetComponent<MeshRenderer>().enabled = true;
						}
					}
					if( Input.GetMouseButtonDown(0) )
					{
						_titleText.text = "防御について";
						_descriptionText.text = "ダメージを軽減します。防御中のキャラクターが攻撃を受けると、リミットブレイクゲージが貯まります。";
							
						this._nowStep = (int)ANIMATION_STATE.GUARD_DESCRIPTION;

						if( this._playerCharaMovie._playManaPlayerList.Count > 0 )
						{
							// Each queued skill movie is given its own object through
							// SetDestroyGameObject before the step changes.
							for( int i = 0 ; i < this._playerCharaMovie._playManaPlayerList.Count ; ++i )
							{
								this._playerCharaMovie._playManaPlayerList[i].SetDestroyGameObject( this._playerCharaMovie._playManaPlayerList[i].gameObject );
							}
						}
						// The first enemy attack in the guard step comes after 0.5 seconds.
						this._actionWaitTime = 0.5f;
						this._nowStep = (int)ANIMATION_STATE.GUARD_DESCRIPTION;
						_skill.SetActive(false);
						_guard.SetActive(true);

					}
				break;
				case (int)ANIMATION_STATE.GUARD_DESCRIPTION:
					// The tap is checked first, so the countdown does not advance in the frame
					// that leaves the step.
					if( Input.GetMouseButtonDown(0) )
					{
						this._attackCharaIndex = 0;
						this._actionWaitTime = 0.5f;
						_titleText.text = "全員攻撃について";
						_descriptionText.text = "全キャラクターが「攻撃」を選択します。";
							
						this._nowStep = (int)ANIMATION_STATE.ALL_ATTACK_DESCRIPTION;
						_guard.SetActive(false);
						_allAttack.SetActive(true);

					}
					else if( this._actionWaitTime > 0 )
					{
						this._actionWaitTime -= Time.deltaTime;
					}
					else
					{	
						// Reloaded to 3 seconds whether or not an attack happens, so the enemy is
						// checked again every 3 seconds.
						this._actionWaitTime = 3.0f;
						if(this._attackCharaIndex == 0 && this._enemyCharaMovie._state == (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Standby )
						{	
							this._enemyCharaMovie.ChangeState( (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Action );
					
							if(this._playerCharaMovie._state == (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Standby)
							{	
								string PlayerVoice = string.Empty;
								if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
								{	
								//クロウ
								PlayerVoice = CriDefine.UNIT_VOICE_1100020;	
								}
								else
								{
								//リリー
								PlayerVoice = CriDefine.UNIT_VOICE_1100030;	
								}
								// Random.Range with int bounds excludes the maximum, so this
								// yields 0 or 1 and picks one of two damage voices.
								int randomVoice = Random.Range(0,2);
								if(randomVoice == 0)
								{
								//プレイヤーダメージ	
								CriSoundEffectManager.unitVoicePlayCue(PlayerVoice,(int)CriDefine.UNIT_2D_VOICE_LIST.DAMAGE_01);
								}
								else if(randomVoice == 1)
								{
								CriSoundEffectManager.unitVoicePlayCue(PlayerVoice,(int)CriDefine.UNIT_2D_VOICE_LIST.DAMAGE_02);
								}
								else
								{
								CriSoundEffectManager.unitVoicePlayCue(PlayerVoice,(int)CriDefine.UNIT_2D_VOICE_LIST.DAMAGE_01);
								}
								// The hit effect uses a path from BattleView's file-path table. It
								// is attached to the hero at z -6 and stored in the enemy's
								// _hitEffectManaPlayerList.
								var effectobj = GameObject.Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab") ) as GameObject;
								effectobj.GetComponent<CriManaPlayManager>().Init();
								effectobj.GetComponent<MeshRenderer>().enabled = false;
								effectobj.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
								effectobj.GetComponent<CriManaPlayManager>().SetFileModeNew( BattleView._manaPlayerFilePath[9] );
								effectobj.GetComponent<CriManaPlayManager>().Prepare();
								effectobj.GetComponent<BoxCollider>().enabled = false;

								effectobj.transform.parent = this._playerCharaMovie.transform;
								effectobj.transform.localScale = new Vector3( 1.0f,1.0f,1.0f );
								effectobj.transform.localPosition = new Vector3( 0.15f, 0.0f ,- 6.0f );
								this._enemyCharaMovie._hitEffectManaPlayerList.Add( effectobj.GetComponent<CriManaPlayManager>() );	
								this._playerCharaMovie.ChangeState( (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Damage );
							}
						}
					}
				break;
					
				case (int)ANIMATION_STATE.ALL_ATTACK_DESCRIPTION:
					// A tap ends the demo. It hides the motion and hit-effect renderers of both
					// characters, plays the attack close clip and sets DESCRIPTION_END and
					// _DescriptionEndClose. It then moves both characters to y = 100 and zeroes
					// their hp.
					if( Input.GetMouseButtonDown(0) )
					{
						if( this._playerCharaMovie != null )
						{
							// Indexes 0 to 2 assume each motion list holds at least three entries.
							for( int i = 0; i < 3; ++i )
							{	
								if( this._playerCharaMovie._HeroStateMotionList[i] != null )
								{
									this._playerCharaMovie._characterStateMotionList[i].GetComponent<MeshRenderer>().enabled = false;
									this._playerCharaMovie._HeroStateMotionList[i].GetComponent<MeshRenderer>().enabled = false;
								}
							}
							
							if( this._playerCharaMovie._hitEffectManaPlayerList.Count > 0 )
							{
								for( int i = 0,max = this._playerCharaMovie._hitEffectManaPlayerList.Count; i < max; ++i )
								{
									this._playerCharaMovie._hitEffectManaPlayerList[i].GetComponent<MeshRenderer>().enabled = false;
								}
							} 
						}
						
						if( this._enemyCharaMovie != null )
						{
							for( int i = 0; i < 3; ++i )
							{
								if( this._enemyCharaMovie._characterStateMotionList[i] != null )
								{
									this._enemyCharaMovie._characterStateMotionList[i].GetComponent<MeshRenderer>().enabled = false;
								}
							}
							if( this._enemyCharaMovie._hitEffectManaPlayerList.Count > 0 )
							{
								for( int i = 0, max = this._enemyCharaMovie._hitEffectManaPlayerList.Count; i < max; ++i )
								{
									this._enemyCharaMovie._hitEffectManaPlayerList[i].GetComponent<MeshRenderer>().enabled = false;
								}
							} 
						}
						this.gameObject.GetComponent<Animator>().Play("BattleTutorialAttackClose");
						this._nowStep = (int)ANIMATION_STATE.DESCRIPTION_END;
						this._DescriptionEndClose = true;
						//消す
						if( this._enemyCharaMovie != null )
						{
							// The enemy is moved far above its place rather than destroyed;
							// destruction waits for the next tap in DESCRIPTION_END.
							this._enemyCharaMovie.transform.localPosition = new Vector3( 0 , 100.0f , 0.0f );
							for( int i = 0; i < 3; ++i )
							{
								if( this._enemyCharaMovie._characterStateMotionList[i] != null )
								{
									this._enemyCharaMovie._characterStateMotionList[i].GetComponent<MeshRenderer>().enabled = false;
									this._enemyCharaMovie._battleParameter._hp = 0;
								}
							}
						}
						if( this._playerCharaMovie != null )
						{	
							this._playerCharaMovie.transform.localPosition = new Vector3( 0 , 100.0f , 0.0f );
							for( int i = 0; i < 3; ++i )
							{
								if( this._playerCharaMovie._characterStateMotionList[i] != null )
								{
									this._playerCharaMovie._battleParameter._hp = 0;
								}
								
								if( this._playerCharaMovie._HeroStateMotionList[i] != null )
								{
									this._playerCharaMovie._HeroStateMotionList[i].GetComponent<MeshRenderer>().enabled = false;
									this._playerCharaMovie._heroParameter._hp = 0;
								}
							}
						}
					} else if( this._actionWaitTime > 0 ){
						
						this._actionWaitTime -= Time.deltaTime;
						
					} else {
						
						// Every 2 seconds the hero attacks if it is in Standby, and the enemy
						// takes damage only if it is also in Standby.
						this._actionWaitTime = 2.0f;
						//プレイヤー攻撃//
						if(this._attackCharaIndex == 0 && this._playerCharaMovie != null && this._playerCharaMovie._state == (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Standby )
						{
							this._playerCharaMovie.ChangeState( (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Action );
							
							string PlayerVoice = string.Empty;
							if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
								{	
								//クロウ
								PlayerVoice = CriDefine.UNIT_VOICE_1100020;	
								}
								else
								{
								//リリー
								PlayerVoice = CriDefine.UNIT_VOICE_1100030;	
								}
							//プレイヤー攻撃
							CriSoundEffectManager.unitVoicePlayCue(PlayerVoice,(int)CriDefine.UNIT_2D_VOICE_LIST.ATTACK_02);
							
						
							if( this._enemyCharaMovie._state == (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Standby )
							{
								this._enemyCharaMovie.ChangeState( (int)BattleCharacterEnemy.ENUM_COMMAND_STATE.Damage );
							}
						}
					}
				break;
				case (int)ANIMATION_STATE.DESCRIPTION_END:
					// Destroys and nulls both demo characters, closes the command panel, hands
					// over to the possession description and parks the machine in NONE.
					if(Input.GetMouseButtonDown(0))
					{
						if(this._enemyCharaMovie != null)
						{
							GameObject.Destroy( this._enemyCharaMovie.gameObject );
							this._enemyCharaMovie = null;
						}
						if( this._playerCharaMovie != null )
						{
							GameObject.Destroy( this._playerCharaMovie.gameObject );
							this._playerCharaMovie = null;
						}
						this.gameObject.GetComponent<Animator>().Play("BattleTutorialCommandClose");
						SingletonMonoBehaviourFast<TutorialBattleViewManager>.Instance.StartPossesionDescription();
						this._nowStep = (int)ANIMATION_STATE.NONE;
					}
				break;
			}
			

		}

		
    }
}

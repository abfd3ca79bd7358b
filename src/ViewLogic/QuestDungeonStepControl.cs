/*
 * Runs the quest dungeon screen as a per-frame state machine over movie players
 * (CriManaPlayManager instances made from one prefab), advancing one step of
 * QuestDungeonLocalData.quest_data at a time. Init resolves every movie path from the contents
 * list, prepares the opening movie and two background players (current and next), and picks the
 * first state from static values that survive scene loads. Update then moves through the opening,
 * one of two step branches, and a background swap that advances the step. A step with an action
 * list lays out tappable looping movies, resolves the tap through a raycast, and plays burst and
 * reward movies. A step without one plays enemy-appear and battle-sequence movies and then
 * redirects to a battle or story scene, after storing the step, gold, materials and parameters in
 * QuestDungeonView's static backups and setting _ReturnFromBattle so the next Init resumes with a
 * background swap.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Api;

namespace ViewLogic
{
	/// <summary>
	/// Singleton MonoBehaviour whose Update drives the screen; the states in Update read the path
	/// table, player lists and background players that Init fills, so Init has to run before the
	/// state machine leaves SCENE_START.
	/// </summary>
	public class QuestDungeonStepControl : SingletonMonoBehaviourFast<QuestDungeonStepControl>
	{
		/// <summary>
		/// Camera used in TAP_WAIT to turn the pointer position into a ray; hits are matched by
		/// GameObject name against the looping event movies.
		/// </summary>
		[SerializeField]
		private Camera _camera;

		/// <summary>
		/// Only handed out through GetCollisionDisablePanel; nothing in this class toggles it.
		/// </summary>
		[SerializeField]
		private GameObject _collisionDisablePanel;

		/// <summary>
		/// Index into _BgFileNameList of the background now shown; the next player already holds
		/// index+1, and each swap preloads index+2, e.g. index 0 plays BG_1, BG_2 waits, and the
		/// swap loads BG_3.
		/// </summary>
		public int _nowBGIndex = 0;
		/// <summary>
		/// Zero-based index into quest_data; restored from QuestDungeonView._nowStepBackup in Init,
		/// shown to the player as _nowStep+1, and incremented in BG_MOVING or when a battle step
		/// has no monsters.
		/// </summary>
		public int _nowStep = 0;
		/// <summary>
		/// Holds a QuestDungeonState value cast to int, so the plain 0 written in Init means
		/// SCENE_START.
		/// </summary>
		public int _state = 0;

		/// <summary>
		/// In BURST_MOVING and RARE_ENEMY_OFF the current player is destroyed and the next one is
		/// promoted into this field, so only these two background players exist at a time.
		/// </summary>
		private CriManaPlayManager _nowBgManaPlayer;	//今回再生する背景用のマナプレイヤー
		private CriManaPlayManager _nextBgManaPlayer;	//次回再生する背景用のマナプレイヤー

		/// <summary>
		/// Static so the battle-sequence player outlives the scene load into battle;
		/// MONSTER_ENCOUNT and RARE_ENEMY_ON store it here, and the next Init destroys it and
		/// clears the field.
		/// </summary>
		public static CriManaPlayManager _battleSequenceUSMBackup = null;

		/// <summary>
		/// Set in TAP_WAIT when a RARE_BATTLE event is tapped. While set, BURST_MOVING keeps an
		/// ended movie alive instead of destroying it, and a further tap plays the rare-battle
		/// movie and heads to RARE_ENEMY_ON.
		/// </summary>
		private bool _rareEnemyFlag = false;

		/// <summary>
		/// Filled in Init with the BG_1 to BG_6 paths in order, so it holds six entries and the
		/// swap logic stops preloading once _nowBGIndex+2 reaches six.
		/// </summary>
		private List<string> _BgFileNameList = new List<string>();	//背景用マナプレイヤーのファイルパスリスト

		/// <summary>
		/// Indexed by QUEST_DUNGEON_MANAPLAYER_ID and rebuilt by CreatePlayList; slots whose movie
		/// is missing from the contents list stay null.
		/// </summary>
		public static string[] _manaPlayerFilePath = null;

		/// <summary>
		/// Init fills only slot QUEST_START here, and puts null in that slot when resuming
		/// mid-quest; MOVIE_PLAYING nulls it once the opening has ended.
		/// </summary>
		private List<CriManaPlayManager> _manaPlayerList = new List<CriManaPlayManager>();	//マナプレイヤーのリスト一時プレイヤー

		/// <summary>
		/// During the opening this holds the opening movie; from STEP_CHECK on it holds one looping
		/// selectable movie per action, at the same index as the action and named "MainEffect" plus
		/// that index.
		/// </summary>
		public List<CriManaPlayManager> _nowPlayingWaitManaPlayerList = new List<CriManaPlayManager>();	//今プレイ中かつ自動で再生してくれない一時再生リスト

		/// <summary>
		/// Order inside this list carries meaning: MONSTER_ENCOUNT expects the enemy-appear movie
		/// at 0 and the battle sequence at 1, and RARE_ENEMY_ON and RARE_ENEMY_OFF expect the
		/// previous movie at 0 and the one to play at 1.
		/// </summary>
		private List<CriManaPlayManager> _temporaryPlayManaPlayerList = new List<CriManaPlayManager>();	//マナを用いた演出に使用する一時プレイヤーリスト

		/// <summary>
		/// Circles are added in APPIER_MOVING as each event movie starts; TAP_WAIT keeps the one
		/// whose index equals the tapped action and destroys the rest, and BURST_MOVING destroys
		/// whatever remains.
		/// </summary>
		private List<GameObject> _effectTargetCircleList = new List<GameObject>();	//エフェクト再生中に表示されるモンスターエフェクトを再生するオブジェクトリスト

		/// <summary>
		/// Compared as a string against contents.file_type_id in CreatePlayList and passed as a
		/// string to ContentsHandler.CriLocalFilePath for the rare-battle movies.
		/// </summary>
		private const int MOVIE_USM_FILE_TYPE_ID = 322;	//USMムービーのファイルタイプID

		/// <summary>
		/// Values are stored in _state as ints; SCENE_START is 0, which is why Init can assign a
		/// literal 0 for it.
		/// </summary>
		private enum QuestDungeonState
		{
			SCENE_START,		//シーン開始
			STEP_CHECK,			//ステップ確認
			MONSTER_ENCOUNT,	//モンスターエンカウント演出
			APPIER_MOVING,		//アピアー移動開始
			TAP_WAIT,			//タップしてね待ち
			BURST_MOVING,		//バースト移動開始
			BG_MOVING,			//背景移動
			RARE_ENEMY_ON,		//レア演出はじめる
			RARE_ENEMY_OFF,		//レア演出終わる
			MOVIE_PLAYING,		//ムービー再生中
		}

		/// <summary>
		/// Server data carries these ids as strings: TAP_WAIT parses action_type_id with int.Parse,
		/// while MONSTER_ENCOUNT compares it with the enum value turned into a string, so boss
		/// steps must carry exactly "1".
		/// </summary>
		public enum QUEST_ACTION_TYPE_ID
		{
			BOSS_BATTLE = 1,	//ボス戦
			NORMAL_BATTLE = 2,	//通常戦闘
			RARE_BATTLE = 3,	//レア戦闘
			HP_HEAL_EVENT = 11,	//HP回復イベント
			SP_HEAL_EVENT = 12,	//SP回復イベント
			ITEM_GET = 21,		//アイテム取得
			GOLD_GET = 31,		//ゴールド取得
			EMPTY = 99,		//なにもない
		}

		/// <summary>
		/// Values run from 0 to 35 in declaration order. CreatePlayList sizes the path array by the
		/// member count, and GetManaPlayerIndex relies on BG_1 to BG_6 being consecutive, so new
		/// members must keep these blocks contiguous.
		/// </summary>
		public enum QUEST_DUNGEON_MANAPLAYER_ID
		{
			QUEST_START = 0,
			LINE_EFFECT,
			APPIER_ENEMY,
			BATTLE_SEQUENCE,
			APPIER,
			APPIER_BIG,
			BG_1,
			BG_2,
			BG_3,
			BG_4,
			BG_5,
			BG_6,
			QUEST_DUNGEON_HEAL_HP,
			QUEST_DUNGEON_HEAL_HP_EF,
			QUEST_DUNGEON_HEAL_SP,
			QUEST_DUNGEON_HEAL_SP_EF,
			QUEST_DUNGEON_GET_GOLD,
			QUEST_DUNGEON_GET_ITEM,
			BURST_SMALL,
			BURST_MIDDLE,
			BURST_BIG,
			BURST_GOLD_SMALL,
			BURST_GOLD_MIDDLE,
			BURST_GOLD_BIG,
			BURST_RECOVERY_SMALL,
			BURST_RECOVERY_MIDDLE,
			BURST_RECOVERY_BIG,
			MAIN_SMALL,
			MAIN_MIDDLE,
			MAIN_BIG,
			MAIN_GOLD_SMALL,
			MAIN_GOLD_MIDDLE,
			MAIN_GOLD_BIG,
			MAIN_RECOVERY_SMALL,
			MAIN_RECOVERY_MIDDLE,
			MAIN_RECOVERY_BIG,
		}

		/// <summary>
		/// Accessor for the serialized panel; no other member here reads it.
		/// </summary>
		public GameObject GetCollisionDisablePanel() { return _collisionDisablePanel; }

		/// <summary>
		/// Restores progress, may leave at once for the start story scene, builds the path table
		/// and the opening and background players, and chooses the first state; it returns early
		/// without building anything when it redirects.
		/// </summary>
		public void Init()
		{
			// Clears the raid flag on BattleView whenever this screen initializes.
			BattleView._fromRaid = false;

			_nowBGIndex = 0;
			// Restored from the static backup written before the last battle, so a return from
			// battle resumes at the step that started it.
			_nowStep = QuestDungeonView._nowStepBackup;
			// At step 0 the start story plays once per scene flow: only when facechat_id is not
			// "0", clear_count is "0", and the story flag is still false; otherwise the flag is
			// set so later inits skip this check.
			if( _nowStep == 0 )
			{
				if(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].start_facechat_info != null)//クイック開始準備演出ストーリー登録
				{
					if(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].start_facechat_info.facechat_id != "0"
						&& QuestDungeonViewManager.QuestDungeonLocalData.clear_count == "0"
						&& BattleStoryManager._isPlayStartStory == false)
					{
						// Releases the movie players before leaving for the story scene, keeping a
						// BATTLE_SEQUENCE slot aside in the static backup.
						ClearBackupManaPlayerList();
						BattleStoryManager._facechatTypeId = (int)STORY_TYPE.STORY_TYPE_START;
						SceneManager.NextSceneRedirect( "04_BattleStory" );
						return;
					}
					else
					{
						// Marking the story as played here means a quest already cleared, or with
						// facechat "0", never redirects; when start_facechat_info is null the flag
						// is left unchanged.
						BattleStoryManager._isPlayStartStory = true;
					}
				}
			}

			// Back from the start story (not from a battle), the screen starts at step 0 and the
			// backup is reset to match.
			if(BattleStoryManager._isPlayStartStory && !QuestDungeonView._ReturnFromBattle)
			{
				_nowStep = 0;
					QuestDungeonView._nowStepBackup = _nowStep;
			}

			// Starts the dungeon background music cue on every Init, including returns from
			// battle.
			CriSoundManager.bgmPlayCue( "bgm_20001" );


			//マナプレイヤーリストを生成するメソッド
			CreatePlayList();

			// A fresh start (backup step 0 and not returning from battle) begins at SCENE_START.
			// Every other case begins at BURST_MOVING, which with no pending movies just waits for
			// the next background, swaps it in, and BG_MOVING then advances the step, e.g.
			// returning from the battle at step 2 continues at step 3.
			if( QuestDungeonView._nowStepBackup == 0 )
			{
				if(QuestDungeonView._ReturnFromBattle)
				{
					_state = (int)QuestDungeonState.BURST_MOVING;
				}
				else
				{
					_state = 0;
					SingletonMonoBehaviourFast<QuestDungeonView>.Instance._FirstStepAnimation = false;
				}
			}
			else
			{
				_state = (int)QuestDungeonState.BURST_MOVING;
			}

			// The battle-sequence player kept alive across the previous scene load is destroyed
			// here and the static reference cleared.
			if(_battleSequenceUSMBackup != null)
			{
				_battleSequenceUSMBackup.SetDestroyGameObject(_battleSequenceUSMBackup.gameObject);
				_battleSequenceUSMBackup = null;
			}

			//リスト初期化
			_manaPlayerList.Clear();
			// Both lists are cleared so no stale players from a former run remain before new ones
			// are added.
			_nowPlayingWaitManaPlayerList.Clear();
			_temporaryPlayManaPlayerList.Clear();

			//初期クエストなので初回の演出分だけ最初から生成する
			for( int i = 0;i <= (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START;i++ )
			{
				// The loop bound is QUEST_START, so it runs once for index 0; when resuming
				// mid-quest the slot is filled with null so the opening movie is not created
				// again.
				if(QuestDungeonView._nowStepBackup != 0 && i == (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START)
				{
					_manaPlayerList.Add(null);
					continue;
				}
				// Every movie in this class comes from the same prefab, which carries a
				// CriManaPlayManager, a MeshRenderer and a BoxCollider that the code configures
				// per use.
				_manaPlayerList.Add( ((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")))
				                    .GetComponent<CriManaPlayManager>() );
				_manaPlayerList[i].Init();
				_manaPlayerList[i].SetAdditiveMode(true);
				_manaPlayerList[i].transform.parent = this.gameObject.transform;
				_manaPlayerList[i].transform.localPosition = new Vector3( 0f,0f,0f );
				_manaPlayerList[i].transform.localScale = new Vector3(0.5f,0.5f,1f);
				_manaPlayerList[i].gameObject.transform.localPosition = new Vector3( 0f,-2.35f,0f);
				_manaPlayerList[i].SetLoop(false);
				// Renderer and collider start disabled; the renderer is switched on only once the
				// player reports Playing, so an unprepared frame is never shown.
				_manaPlayerList[i].GetComponent<MeshRenderer>().enabled = false;
				_manaPlayerList[i].GetComponent<BoxCollider>().enabled = false;
				_manaPlayerList[i].SetFileModeNew( _manaPlayerFilePath[i]);
				// Prepare is issued here so SCENE_START can wait for the Ready status of this
				// player and of the current background before playing both together.
				_manaPlayerList[i].Prepare();

				//3Dモデル用レイヤーに変更
				_manaPlayerList[i].gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;

				if(i == (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START)
					_manaPlayerList[i].SetAdditiveMode(false);

				if(i == (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_HP_EF)
				{
					_manaPlayerList[i].transform.localPosition = new Vector3( 0f,-1.5f,0f );
					_manaPlayerList[i].gameObject.layer = 0;
				}

				if(i == (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_SP_EF)
				{
					_manaPlayerList[i].transform.localPosition = new Vector3( 0f,-1.5f,0f );
					_manaPlayerList[i].gameObject.layer = 0;
				}


				if(i == (int)QUEST_DUNGEON_MANAPLAYER_ID.APPIER_ENEMY)
				{
					_manaPlayerList[i].gameObject.transform.localScale = new UnityEngine.Vector3(1.17f,1.17f*BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1f);
				}

				if(i == (int)QUEST_DUNGEON_MANAPLAYER_ID.BATTLE_SEQUENCE)
				{
					_manaPlayerList[i].SetAdditiveMode(false);
					_manaPlayerList[i].gameObject.transform.localScale = new UnityEngine.Vector3(1.17f,1.17f*BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1f);
				}

				// The opening movie is stretched to the screen width scale and moved to z -1, in
				// front of the backgrounds placed at z 0.
				if( i == (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START)
				{
					_manaPlayerList[i].gameObject.transform.localScale = new UnityEngine.Vector3(1.17f,1.17f*BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1f);
					_manaPlayerList[i].gameObject.transform.localPosition = new Vector3( 0f,-2.35f, -1f);
				}

				// The range covers the four heal and two get IDs, which reset to unit scale.
				if(i >= (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_HP && i <= (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_GET_ITEM)
				{
					_manaPlayerList[i].gameObject.transform.localScale = new UnityEngine.Vector3(1f,1f,1f);
				}
			}

			//BG演出用のみ特殊処理
			//背景用のマナUSMのアタッチを行うメソッド
			_BgFileNameList.Add(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BG_1]);
			// The six background paths are copied in BG_1 to BG_6 order; the first two are loaded
			// into players right away and later ones are loaded during swaps.
			_BgFileNameList.Add(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BG_2]);
			_BgFileNameList.Add(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BG_3]);
			_BgFileNameList.Add(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BG_4]);
			_BgFileNameList.Add(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BG_5]);
			_BgFileNameList.Add(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BG_6]);

			//ごりおしの背景サイズ対応
			_nowBgManaPlayer = ((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")))
				.GetComponent<CriManaPlayManager>();
			// The current background is prepared with the first path and kept hidden; SCENE_START
			// plays and shows it together with the opening movie.
			_nowBgManaPlayer.Init();
			_nowBgManaPlayer.SetAdditiveMode(true);
			_nowBgManaPlayer.transform.parent = gameObject.transform;
			_nowBgManaPlayer.transform.localPosition = new Vector3( 0f,0f,0f );
			_nowBgManaPlayer.gameObject.transform.localScale = new UnityEngine.Vector3(1.17f,1.17f*BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1f);
			_nowBgManaPlayer.gameObject.transform.localPosition = new Vector3( 0f,-2.35f,0f);
			_nowBgManaPlayer.SetAdditiveMode(false);
			_nowBgManaPlayer.SetLoop(false);
			_nowBgManaPlayer.GetComponent<MeshRenderer>().enabled = false;
			_nowBgManaPlayer.GetComponent<BoxCollider>().enabled = false;
			_nowBgManaPlayer.SetFileModeNew(_BgFileNameList[0]);
			_nowBgManaPlayer.Prepare();

			//3Dモデル用レイヤーに変更
			_nowBgManaPlayer.gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;

			// The next background is prepared in advance with the second path; BURST_MOVING will
			// not swap until this player reports Ready.
			_nextBgManaPlayer = ((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")))
				.GetComponent<CriManaPlayManager>();
			_nextBgManaPlayer.Init();
			_nextBgManaPlayer.SetAdditiveMode(true);
			_nextBgManaPlayer.transform.parent = gameObject.transform;
			_nextBgManaPlayer.transform.localPosition = new Vector3( 0f,0f,0f );
			_nextBgManaPlayer.gameObject.transform.localScale = new UnityEngine.Vector3(1.17f,1.17f*BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1f);
			_nextBgManaPlayer.gameObject.transform.localPosition = new Vector3( 0f,-2.35f,0f);
			_nextBgManaPlayer.SetAdditiveMode(false);
			_nextBgManaPlayer.SetLoop(false);
			_nextBgManaPlayer.GetComponent<MeshRenderer>().enabled = false;
			_nextBgManaPlayer.GetComponent<BoxCollider>().enabled = false;
			_nextBgManaPlayer.SetFileModeNew(_BgFileNameList[1]);
			_nextBgManaPlayer.Prepare();

			//3Dモデル用レイヤーに変更
			_nextBgManaPlayer.gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;

			// Step labels are one-based, e.g. _nowStep 0 of a 5-entry quest_data shows "1" and
			// "5".
			SingletonMonoBehaviourFast<QuestDungeonView>.Instance.GetNowStepLabel().text = (_nowStep+1).ToString();
			SingletonMonoBehaviourFast<QuestDungeonView>.Instance.GetMaxStepLabel().text = QuestDungeonViewManager.QuestDungeonLocalData.quest_data.Count.ToString();
			// Enables the UI camera found on QuestDungeonView.
			SingletonMonoBehaviourFast<QuestDungeonView>.Instance.GetUICamera().GetComponent<Camera>().enabled = true;
		}

		/// <summary>
		/// Destroys every non-null entry of _manaPlayerList and nulls its slot, except the
		/// BATTLE_SEQUENCE slot, whose player is parked in _battleSequenceUSMBackup so it survives
		/// the scene change; the list keeps its length.
		/// </summary>
		public void ClearBackupManaPlayerList()
		{
			for( int i = 0; i < _manaPlayerList.Count; i ++)
			{
				if( _manaPlayerList[i] != null )
				{
					if( i != (int)QUEST_DUNGEON_MANAPLAYER_ID.BATTLE_SEQUENCE )
					{
						_manaPlayerList[i].SetDestroyGameObject(_manaPlayerList[i].gameObject);
						_manaPlayerList[i] = null;
					}
					else
					{
						_battleSequenceUSMBackup = _manaPlayerList[i];
					}
				}
			}
		}

		/// <summary>
		/// One pass of the state machine per frame; each case checks player statuses and moves
		/// _state forward when its movies have reached the needed status.
		/// </summary>
		private void Update()
		{
			// Nothing runs until the dungeon data has been set.
			if( QuestDungeonViewManager.QuestDungeonLocalData == null )
				return;

			//クエスト終わってたらクエスト出てるのでなんとか
			if( _nowStep >= QuestDungeonViewManager.QuestDungeonLocalData.quest_data.Count)
			{
				// A step index past the end of quest_data resets the static backups, stores the
				// current scene name and "03_MainQuest" under the two queue keys, and redirects to
				// "99_Loading"; this runs before any state handling.
				Debug.Log("なんか意図しない処理にはいってる？");
				QuestDungeonView._nowStepBackup = 0;
				QuestDungeonView._GoldBackup = 0;
				QuestDungeonView._GetMaterialListBackup = null;
				QuestDungeonView._parameterBackup = null;
				// Application.loadedLevelName is the name of the scene now loaded.
				Extention.CommonPlayerPrefs.CommonSetString( "SCENE_BEFORE_QUEUE_SAVE_KEY",Application.loadedLevelName ) ;
				Extention.CommonPlayerPrefs.CommonSetString( "SCENE_AFTER_QUEUE_SAVE_KEY","03_MainQuest") ;
				SceneManager.NextSceneRedirect( "99_Loading");
				return;
			}

			//まず開幕演出
			switch( _state )
			{
				// Waits until both the opening movie and the current background are Ready, starts
				// them in the same frame, then switches to MOVIE_PLAYING once the opening reports
				// Playing.
				case (int)QuestDungeonState.SCENE_START:
				{
					//演出再生開始
					if( _manaPlayerList!=null && (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START < _manaPlayerList.Count )
					{
						// The guard above keeps this from indexing an empty list; both players
						// must be Ready in the same frame before anything plays.
						if( _manaPlayerList[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START].StatusEqual( CriManaPlayManager.Status.Ready) && _nowBgManaPlayer.StatusEqual( CriManaPlayManager.Status.Ready) )
						{
							Debug.Log("_nowBgManaPlayer.status");
                            _manaPlayerList[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START].Play();
							// The opening is moved to layer 0 when it starts, leaving the dungeon
							// layer it was created on.
							_manaPlayerList[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START].gameObject.layer = 0;
							// Registering the opening in the wait list is what MOVIE_PLAYING
							// polls; the background is not registered and keeps playing on its
							// own.
							_nowPlayingWaitManaPlayerList.Add(_manaPlayerList[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START]);
							_nowBgManaPlayer.Play();

							string id = string.Empty;
							//3月25日現在, 現行仕様では相棒は最初の配列に格納されているので決め打ちで指定する
							//配列参照かつ相棒固定(Helper.CommunicationList.GAME_BTLE_PARTNER_INDEX = 0)ですが厳密には共同スカウトチェックが必要です(;'∀')
							int randomChara = UnityEngine.Random.Range(0 , (QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count+1) );
							if( randomChara == QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count )
							{
								id = QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[0].unit_info[0].unit_id;
							}
							else if( QuestDungeonViewManager.QuestDungeonLocalData.chara_info != null  )
							{
								// The choice between the two fixed ids depends only on whether
								// chara_info[0].chara_id equals "1".
								if(randomChara == 0)
								{
									if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
									{
										id = "1100020";
									}
									else
									{
										id = "1100030";
									}
								}
								else
								{
									id = QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[randomChara].unit_info[0].unit_id;
								}
							}
							else
							{
								id = QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[randomChara].unit_info[0].unit_id;
							}

							// Plays the chosen unit's voice cue once, in the frame the opening
							// starts.
							CriSoundEffectManager.unitVoicePlayCue(id, 1);

							SingletonMonoBehaviourFast<QuestDungeonView>.Instance.StartAnimationPlay();
						}

						// Once the opening reports Playing, both renderers are shown, so neither
						// appears before its first decoded frame.
						if( _manaPlayerList[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START].StatusEqual( CriManaPlayManager.Status.Playing) && _manaPlayerList[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START].StatusEqual( CriManaPlayManager.Status.Playing) )
						{
							_manaPlayerList[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START].gameObject.GetComponent<MeshRenderer>().enabled = true;
							_nowBgManaPlayer.gameObject.GetComponent<MeshRenderer>().enabled = true;

							_state = (int)QuestDungeonState.MOVIE_PLAYING;
						}
					}
				}
				break;
				
				// Holds until every player in the wait list has reached PlayEnd or Ready; one
				// still running makes Update return early for this frame.
				case (int)QuestDungeonState.MOVIE_PLAYING:
				{
					bool _playFlag = true;

					// The return leaves Update entirely, so nothing after this switch runs while
					// the opening is still playing.
					foreach(CriManaPlayManager _manaPlayer in _nowPlayingWaitManaPlayerList)
					{
						if(_manaPlayer.StatusNotEqual( CriManaPlayManager.Status.PlayEnd)
						   && _manaPlayer.StatusNotEqual( CriManaPlayManager.Status.Ready))
						{
							return;
						}
					}

					if(_playFlag)
					{
						// Finished players are hidden and re-prepared before the list is cleared.
						for( int i = 0,ie=_nowPlayingWaitManaPlayerList.Count;i < ie;i++)
						{
							_nowPlayingWaitManaPlayerList[i].gameObject.GetComponent<MeshRenderer>().enabled = false;
							_nowPlayingWaitManaPlayerList[i].Prepare();
						}

						// Clearing the wait list lets STEP_CHECK reuse it for the step's
						// selectable movies.
						_nowPlayingWaitManaPlayerList.Clear();

						//ひとまずマナプレイヤー消す
						_manaPlayerList[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START] = null;
						_state = (int)QuestDungeonState.STEP_CHECK;
					}
				}
				break;
				
				// Decides the step's branch: an action list produces selectable event movies,
				// otherwise the step is treated as a battle or skipped.
				case (int)QuestDungeonState.STEP_CHECK:
				{
					// When QuestDungeonView requests its first-step animation, the continue-quest
					// animation is started on entering this state.
					if(SingletonMonoBehaviourFast<QuestDungeonView>.Instance._FirstStepAnimation)
					{
						SingletonMonoBehaviourFast<QuestDungeonView>.Instance.StartAnimationContinueQuest();
					}

					 
					//イベント内容に応じて再生動画を決める
					if(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list != null)
					{
						// Sound cue played when the selectable events are laid out.
						CriSoundEffectManager.sePlayCue( 9501 );
					
						// Cleared so the wait-list index of each new movie equals its action
						// index, which TAP_WAIT relies on.
						_nowPlayingWaitManaPlayerList.Clear();
						// Movies are spaced MAIN_EFFECT_SPACE apart starting one space left of
						// centre, e.g. three actions sit at -S, 0 and +S.
						float _effectPositionX = -QuestDungeonType.MAIN_EFFECT_SPACE;
						//エフェクトの再生を行うメインループ
						for( int i = 0,ie=QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list.Count;i < ie;i++)
						{
							//同じタイプの動画を2つ生成してメイン側の方を今のイベント種別、もう一個を次のでヒョウ
							GameObject _eventMovieObject = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
							// The name "MainEffect" plus the action index is what TAP_WAIT matches
							// against the raycast hit to learn which action was chosen.
							_eventMovieObject.GetComponent<CriManaPlayManager>().Init();
							_eventMovieObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
							_eventMovieObject.name = "MainEffect"+i.ToString();
							// Looping keeps the selectable movie running until a tap destroys it.
							_eventMovieObject.GetComponent<CriManaPlayManager>().SetLoop(true);
							_eventMovieObject.GetComponent<MeshRenderer>().enabled = false;

							GameObject _fieldEfffect = null;
							//レアリティに応じて盤面と各UIの動画も変える
							switch(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_rarity))
							{
								// Rarity picks the field movie (APPIER for 1 and 2, APPIER_BIG for
								// 3) and a size; burst_type_id then picks the balloon: RECOVERY
								// uses MAIN, PATRON uses MAIN_GOLD, PRESENT uses MAIN_RECOVERY. A
								// rarity outside 1 to 3 creates no field movie and sets no file;
								// int.Parse throws on a non-numeric string.
								case (int)QuestDungeonType.QUEST_RARITY.RARITY_1:
									_fieldEfffect = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
									_fieldEfffect.GetComponent<CriManaPlayManager>().Init();
									_fieldEfffect.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
									_fieldEfffect.GetComponent<MeshRenderer>().enabled = false;
									_fieldEfffect.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QuestDungeonStepControl.QUEST_DUNGEON_MANAPLAYER_ID.APPIER].ToString());
									_fieldEfffect.GetComponent<CriManaPlayManager>().Prepare();
									_fieldEfffect.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
									_fieldEfffect.GetComponent<BoxCollider>().enabled = false;
									_fieldEfffect.transform.parent = this.gameObject.transform;
									// Each field movie sits one unit further forward per action,
									// e.g. z -2 for the first and -3 for the second, ahead of the
									// balloon movies near z -1.
									_fieldEfffect.transform.localPosition = new Vector3( _effectPositionX,-2.65f,-2-i );
									// Field movies are appended in action order; APPIER_MOVING
									// pairs temporary-list index i with wait-list index i, which
									// lines up when every action added one here.
									_temporaryPlayManaPlayerList.Add( _fieldEfffect.GetComponent<CriManaPlayManager>());

									//報酬タイプに応じて吹き出しを変える
									if(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.RECOVERY )
									{
										_eventMovieObject.GetComponent<CriManaPlayManager>().SetFileModeNew(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_SMALL]);
									}
									else if(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PATRON )
									{
										_eventMovieObject.GetComponent<CriManaPlayManager>().SetFileModeNew(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_GOLD_SMALL]);
									}
									else if(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PRESENT )
									{
										_eventMovieObject.GetComponent<CriManaPlayManager>().SetFileModeNew(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_RECOVERY_SMALL]);
									}
									break;
								
								// Same setup as rarity 1 with the middle-sized balloons.
								case (int)QuestDungeonType.QUEST_RARITY.RARITY_2:
									_fieldEfffect = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
									_fieldEfffect.GetComponent<CriManaPlayManager>().Init();
									_fieldEfffect.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
									_fieldEfffect.GetComponent<MeshRenderer>().enabled = false;
									_fieldEfffect.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.APPIER].ToString());
									_fieldEfffect.GetComponent<CriManaPlayManager>().Prepare();
									_fieldEfffect.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
									_fieldEfffect.GetComponent<BoxCollider>().enabled = false;
									_fieldEfffect.transform.parent = this.gameObject.transform;
									_fieldEfffect.transform.localPosition = new Vector3( _effectPositionX,-2.65f,-2-i );
									_temporaryPlayManaPlayerList.Add( _fieldEfffect.GetComponent<CriManaPlayManager>());

									//報酬タイプに応じて吹き出しを変える
									if(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.RECOVERY )
									{
										_eventMovieObject.GetComponent<CriManaPlayManager>().SetFileModeNew(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_MIDDLE]);
									}
									else if(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PATRON )
									{
										_eventMovieObject.GetComponent<CriManaPlayManager>().SetFileModeNew(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_GOLD_MIDDLE]);
									}
									else if(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PRESENT )
									{
										_eventMovieObject.GetComponent<CriManaPlayManager>().SetFileModeNew(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_RECOVERY_MIDDLE]);
									}
									break;
								
								// Rarity 3 swaps in the larger field movie and the big balloons.
								case (int)QuestDungeonType.QUEST_RARITY.RARITY_3:
									_fieldEfffect = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
									_fieldEfffect.GetComponent<CriManaPlayManager>().Init();
									_fieldEfffect.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
									_fieldEfffect.GetComponent<MeshRenderer>().enabled = false;
									_fieldEfffect.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.APPIER_BIG].ToString());
									_fieldEfffect.GetComponent<CriManaPlayManager>().Prepare();
									_fieldEfffect.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
									_fieldEfffect.GetComponent<BoxCollider>().enabled = false;
									_fieldEfffect.transform.parent = this.gameObject.transform;
									_fieldEfffect.transform.localPosition = new Vector3( _effectPositionX,-2.65f,-2-i );
									_temporaryPlayManaPlayerList.Add( _fieldEfffect.GetComponent<CriManaPlayManager>());

									//報酬タイプに応じて吹き出しを変える
									if(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.RECOVERY )
									{
										_eventMovieObject.GetComponent<CriManaPlayManager>().SetFileModeNew(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_BIG]);
									}
									else if(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PATRON )
									{
										_eventMovieObject.GetComponent<CriManaPlayManager>().SetFileModeNew(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_GOLD_BIG]);
									}
									else if(int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i].burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PRESENT )
									{
										_eventMovieObject.GetComponent<CriManaPlayManager>().SetFileModeNew(_manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_RECOVERY_BIG]);
									}
									break;
							}

							// The balloon keeps its collider enabled, unlike other movies here, so
							// the tap raycast in TAP_WAIT can hit it; the box is set to a fixed
							// size around its centre.
							_eventMovieObject.GetComponent<CriManaPlayManager>().Prepare();
							_eventMovieObject.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
							_eventMovieObject.GetComponent<BoxCollider>().center = new Vector3(0f,0f,0f);
							_eventMovieObject.GetComponent<BoxCollider>().size =new Vector3(0.5f,0.5f,1f);

							// Scale and position are assigned before the parent; assigning
							// Transform.parent keeps the world transform, so these values take
							// effect as world values at that moment.
							_eventMovieObject.transform.localScale = new Vector3(QuestDungeonType.MAIN_EFFECT_SIZE,QuestDungeonType.MAIN_EFFECT_SIZE,1f);
							_eventMovieObject.transform.localPosition = new Vector3( _effectPositionX,-2.6f,-1+i*0.1f );
							_eventMovieObject.transform.parent = this.gameObject.transform;


							// Added at index i so that wait-list order follows action order.
							_nowPlayingWaitManaPlayerList.Add(_eventMovieObject.GetComponent<CriManaPlayManager>());
							// Moves the next movie one space to the right.
							_effectPositionX += QuestDungeonType.MAIN_EFFECT_SPACE;
						}
						// The new field movies are in the temporary list and the balloons in the
						// wait list; APPIER_MOVING plays and reveals them.
						_state = (int)QuestDungeonState.APPIER_MOVING;
					}
					else
					{
						// A battle step records a result entry with array index "0" and no rare
						// flag before any movie plays.
						QuestDungeonResultEntity.QuestResult questResult = new QuestDungeonResultEntity.QuestResult();
						questResult.step_count = (_nowStep+1).ToString();
						questResult.action_type_id = QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_id;
						questResult.array_count = "0";
						questResult.rare_battle_flag = "0";
						QuestDungeonResultEntity.questResultList.Add(questResult);



						//敵演出開始
						if(	QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].monster_list.Count != 0 )
						{
							// Two movies are queued in a fixed order, enemy-appear at index 0 and
							// battle sequence at index 1, since MONSTER_ENCOUNT addresses them by
							// those indices.
							CriSoundEffectManager.sePlayCue( 9601 );
							//敵演出再生開始
							GameObject appiarObj =((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
							appiarObj.GetComponent<CriManaPlayManager>().Init();
							appiarObj.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
							appiarObj.GetComponent<MeshRenderer>().enabled = false;
							appiarObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.APPIER_ENEMY].ToString());
							appiarObj.GetComponent<CriManaPlayManager>().Prepare();
							appiarObj.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
							appiarObj.GetComponent<BoxCollider>().enabled = false;
							appiarObj.transform.parent = this.gameObject.transform;
							appiarObj.transform.localPosition = new Vector3( 0f,-2.35f,0f );
							appiarObj.GetComponent<CriManaPlayManager>().SetLoop(false);
							appiarObj.GetComponent<MeshRenderer>().enabled = false;
							appiarObj.GetComponent<BoxCollider>().enabled = false;
							appiarObj.transform.localScale = new Vector3(1.17f,1.17f*BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1f);
							// Full-screen scale matching the backgrounds, on layer 0.
							_temporaryPlayManaPlayerList.Add(appiarObj.GetComponent<CriManaPlayManager>());

							//背景上の演出もある
							GameObject battleSequenceObj = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
							battleSequenceObj.GetComponent<CriManaPlayManager>().Init();
							// The battle sequence is drawn non-additive, unlike the enemy-appear
							// movie.
							battleSequenceObj.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
							battleSequenceObj.GetComponent<MeshRenderer>().enabled = false;
							battleSequenceObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BATTLE_SEQUENCE].ToString());
							battleSequenceObj.GetComponent<CriManaPlayManager>().Prepare();
							battleSequenceObj.GetComponent<CriManaPlayManager>().gameObject.layer= 0;
							battleSequenceObj.GetComponent<BoxCollider>().enabled = false;
							battleSequenceObj.transform.parent = this.gameObject.transform;
							battleSequenceObj.transform.localPosition = new Vector3( 0f,-2.35f,0f );
							battleSequenceObj.GetComponent<CriManaPlayManager>().SetLoop(false);
							battleSequenceObj.GetComponent<BoxCollider>().enabled = false;
							battleSequenceObj.transform.localScale = new Vector3(1.17f,1.17f*BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1f);
							// Index 1 of the temporary list; this player is later parked in the
							// static backup rather than destroyed.
							_temporaryPlayManaPlayerList.Add(battleSequenceObj.GetComponent<CriManaPlayManager>());

							_state = (int)QuestDungeonState.MONSTER_ENCOUNT;
						}
						else
						{
							// With no monsters the step is skipped without a movie or background
							// swap; the state stays STEP_CHECK with the next step, and if that
							// passes the end, the guard at the top of Update redirects.
							Debug.LogWarning("敵出現演出だけどモンスターリストがないので省略して次へ");
							_state = (int)QuestDungeonState.STEP_CHECK;
							_nowStep++;
						}
					}
				}
				break;

				case (int)QuestDungeonState.MONSTER_ENCOUNT:

					// Setting this while the encounter plays makes the next Init start at
					// BURST_MOVING instead of the opening.
					QuestDungeonView._ReturnFromBattle = true;
					// Plays the two encounter movies back to back: index 0 plays when Ready and
					// shows when Playing; when it ends it is stopped, hidden, and index 1 is
					// started.
					if(_temporaryPlayManaPlayerList[0].StatusEqual( CriManaPlayManager.Status.Ready) )
					{
						_temporaryPlayManaPlayerList[0].Play();
					}
					if(_temporaryPlayManaPlayerList[0].StatusEqual( CriManaPlayManager.Status.Playing) )
					{
						_temporaryPlayManaPlayerList[0].GetComponent<MeshRenderer>().enabled = true;
					}
					// The second movie is only started from here, after the first reports PlayEnd.
					if(_temporaryPlayManaPlayerList[0].StatusEqual( CriManaPlayManager.Status.PlayEnd) )
					{
						_temporaryPlayManaPlayerList[0].Stop();
						_temporaryPlayManaPlayerList[0].GetComponent<MeshRenderer>().enabled = false;
						_temporaryPlayManaPlayerList[1].Play();

						_temporaryPlayManaPlayerList[1].gameObject.layer= 0;
					}

					if( _temporaryPlayManaPlayerList[1].StatusEqual( CriManaPlayManager.Status.Playing) )
					{
						_temporaryPlayManaPlayerList[1].GetComponent<MeshRenderer>().enabled = true;
					}

					//プレイ終了
					if( _temporaryPlayManaPlayerList[1].StatusEqual( CriManaPlayManager.Status.PlayEnd) )
					{
						// Progress, gold total, material list and player parameters are saved to
						// statics so Init and the reward views can restore them after the battle
						// scene.
						QuestDungeonView._nowStepBackup = _nowStep;
						QuestDungeonView._GoldBackup = SingletonMonoBehaviourFast<QuestDungeonView>.instance.GetRewardManager()._goldTotal;
						QuestDungeonView._GetMaterialListBackup = SingletonMonoBehaviourFast<QuestDungeonRewardManager>.Instance._getMaterialIDList;
						QuestDungeonView._parameterBackup = SingletonMonoBehaviourFast<QuestDungeonView>.instance.GetHeaderManager()._playerParameterList;
						// Clears the backup list first, then overwrites the static backup with the
						// battle-sequence player, so that player is the one kept alive across the
						// load.
						ClearBackupManaPlayerList();
						// The enemy-appear movie is destroyed; only the battle-sequence player
						// survives the scene change.
						_battleSequenceUSMBackup = _temporaryPlayManaPlayerList[1];
						_temporaryPlayManaPlayerList[0].SetDestroyGameObject(_temporaryPlayManaPlayerList[0].gameObject);
						_temporaryPlayManaPlayerList[0] = null;

						// Boss steps may route through the boss story first: only when boss
						// facechat exists, its id is not "0", clear_count is "0" and the boss
						// story has not played. Otherwise the flag is set and the battle scene
						// loads directly.
						if(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_id == ((int)QUEST_ACTION_TYPE_ID.BOSS_BATTLE).ToString())
						{
							if(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].boss_facechat_info != null)
							{
								if(QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].boss_facechat_info.facechat_id != "0"
									&& QuestDungeonViewManager.QuestDungeonLocalData.clear_count == "0"
									&& BattleStoryManager._isPlayBattleStory == false)
								{
									BattleStoryManager._facechatTypeId = (int)STORY_TYPE.STORY_TYPE_BOSS_BATTLE;
									SceneManager.NextSceneRedirect( "04_BattleStory" );
								}
								else
								{
									BattleStoryManager._isPlayBattleStory = true;
									SceneManager.NextSceneRedirect( "04_Battle" );
								}
							}
							else
							{
								SceneManager.NextSceneRedirect( "04_Battle");
							}
						}
						else
						{
							SceneManager.NextSceneRedirect( "04_Battle");
						}
					}
				break;
				
				case (int)QuestDungeonState.APPIER_MOVING:

					//演出再生開始
					int _PlayingCount = 0;
					// Each frame plays any Ready field movie and counts those Playing; a slot
					// nulled after finishing is skipped.
					for( int i = 0,ie=_temporaryPlayManaPlayerList.Count;i < ie;i++)
					{
						if(_temporaryPlayManaPlayerList[i] == null)
						{
							continue;
						}

						if( _temporaryPlayManaPlayerList[i].GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Ready) )
						{
							_temporaryPlayManaPlayerList[i].GetComponent<CriManaPlayManager>().Play();
						}

						if( _temporaryPlayManaPlayerList[i].GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Playing) )
						{
							_PlayingCount++;
						}

						// The comparison uses the full list length, nulls included, so this
						// reveal-and-play of every field movie fires only in a frame where no slot
						// has been nulled and all report Playing.
						if(_PlayingCount == _temporaryPlayManaPlayerList.Count)
						{
							foreach(CriManaPlayManager _tmpWaitPlayer in _temporaryPlayManaPlayerList)
							{
								_tmpWaitPlayer.gameObject.GetComponent<MeshRenderer>().enabled = true;
								_tmpWaitPlayer.Play();
							}
						}

						// GetTime is scaled by 1e-6 and compared to 0.4, e.g. a value of 500000
						// becomes 0.5 and triggers; from then the balloon at the same index gets
						// its circle and starts.
						if((float)((float)_temporaryPlayManaPlayerList[i].GetTime()*0.000001) > 0.4f)
						{
							// The Ready check makes this a one-time action: once the balloon
							// plays, the circle is not added again.
							if( _nowPlayingWaitManaPlayerList[i].StatusEqual( CriManaPlayManager.Status.Ready) )
							{
								GameObject targetCircleObject = (GameObject)Instantiate(Resources.Load("Prefab/UseBasePrefab/42_BattleTargetCircleSelectBlack")); 
								targetCircleObject.transform.parent = _nowPlayingWaitManaPlayerList[i].transform.parent;
								targetCircleObject.transform.localScale =new Vector3(BattleTypeConstFloats.TARGET_SIZE*2,BattleTypeConstFloats.TARGET_SIZE,0f);
								Vector3 positionTmp = _nowPlayingWaitManaPlayerList[i].transform.localPosition;
								// The circle sits behind-forward of its balloon by 1.1 plus 0.1
								// per index and slightly lower, e.g. index 2 moves 1.3 along z and
								// 0.05 down.
								positionTmp.z -= (1f+(0.1f+(float)i*0.1f));
								positionTmp.y -= 0.05f;
								targetCircleObject.transform.localPosition = positionTmp;
								targetCircleObject.SetActive(true);
								targetCircleObject.layer = 19;
								_effectTargetCircleList.Add(targetCircleObject);

								_nowPlayingWaitManaPlayerList[i].Play();
							}

							if( _nowPlayingWaitManaPlayerList[i].StatusEqual( CriManaPlayManager.Status.Playing) )
							{
								_nowPlayingWaitManaPlayerList[i].gameObject.GetComponent<MeshRenderer>().enabled = true;
							}
						}

						// A field movie that has ended is destroyed and its slot nulled, keeping
						// the list length so indices stay aligned with the balloons.
						if( _temporaryPlayManaPlayerList[i].GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.PlayEnd) )
						{
							_temporaryPlayManaPlayerList[i].SetDestroyGameObject(_temporaryPlayManaPlayerList[i].gameObject);
							_temporaryPlayManaPlayerList[i] = null;
						}
					}

					// Breaks at the first live slot; only when every slot is null does the loop
					// reach the last index, clear the list and move to TAP_WAIT. An empty list
					// runs no iteration and leaves the state unchanged.
					for( int i = 0,ie=_temporaryPlayManaPlayerList.Count;i < ie;i++)
					{
						if( _temporaryPlayManaPlayerList[i] != null )
							break;

						// E.g. with two slots both null, i reaches 1, Count equals 2, and the
						// transition happens.
						if(_temporaryPlayManaPlayerList.Count == i + 1)
						{
							_temporaryPlayManaPlayerList.Clear();
							_state = (int)QuestDungeonState.TAP_WAIT;
						}
					}

				break;
			
			
				// Waits for a press; only a raycast hit on an object named "MainEffect" plus an
				// action index counts, so taps elsewhere are ignored.
				case (int)QuestDungeonState.TAP_WAIT:
					if(Input.GetMouseButtonDown(0))
					{
						// Ray from the serialized camera through the pointer position;
						// Physics.Raycast returns the first collider hit.
						Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit;
						if(Physics.Raycast(ray,out hit))
						{
							GameObject hitObject =  hit.collider.gameObject;

							// Walks the step's actions to find which one the hit name belongs to;
							// the result object is built per action but recorded only for the
							// match.
							for( int i = 0;i<QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list.Count;i++)
							{
								QuestDungeonResultEntity.QuestResult questResult = new QuestDungeonResultEntity.QuestResult();
								QuestDungeonEntity.ActionTypeList actionType = QuestDungeonViewManager.QuestDungeonLocalData.quest_data[_nowStep].action_type_list[i];
								// On a match every balloon is destroyed at once, including the
								// tapped one, whose position is still read from hitObject below.
								if(hitObject.name == "MainEffect"+i.ToString())
								{
									foreach(var _manaPlayer in _nowPlayingWaitManaPlayerList)
									{
										_manaPlayer.SetDestroyGameObject(_manaPlayer.gameObject);
									}
									_nowPlayingWaitManaPlayerList.Clear();

									// The circle at the tapped index plays its closing animation;
									// the others are destroyed and their slots nulled, keeping the
									// list length.
									for( int j = 0;j <_effectTargetCircleList.Count ;j++)
									{
										if(j == i)
										{
											_effectTargetCircleList[j].GetComponent<Animator>().Play("QuestDungeonTargetBlackCloseAnimation");
										}
										else
										{
											GameObject.Destroy(_effectTargetCircleList[j]);
											_effectTargetCircleList[j] = null;
										}
									}

									// Records the tapped action with its index in array_count;
									// RARE_ENEMY_ON may rewrite this same last entry later.
									questResult.step_count = (_nowStep+1).ToString();
									questResult.action_type_id = actionType.action_type_id;
									questResult.array_count = i.ToString();
									questResult.rare_battle_flag = "0";
									QuestDungeonResultEntity.questResultList.Add(questResult);
									GameObject eventMovieObj=null;
										eventMovieObj = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
									eventMovieObj.GetComponent<CriManaPlayManager>().Init();
									eventMovieObj.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
									eventMovieObj.GetComponent<MeshRenderer>().enabled = false;


									// The burst movie uses the same rarity and type table as the
									// balloons but with BURST files: RECOVERY to BURST, PATRON to
									// BURST_GOLD, PRESENT to BURST_RECOVERY.
									switch(int.Parse(actionType.burst_rarity))
									{
										case (int)QuestDungeonType.QUEST_RARITY.RARITY_1:
											if(int.Parse(actionType.burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.RECOVERY)
											{
												eventMovieObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_SMALL].ToString());
											}
											else if(int.Parse(actionType.burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PATRON)
											{
												eventMovieObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_GOLD_SMALL].ToString());
											}
											else if(int.Parse(actionType.burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PRESENT)
											{
												eventMovieObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_RECOVERY_SMALL].ToString());
											}
										break;
										
										case (int)QuestDungeonType.QUEST_RARITY.RARITY_2:
											if(int.Parse(actionType.burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.RECOVERY)
											{
												eventMovieObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_MIDDLE].ToString());
											}
											else if(int.Parse(actionType.burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PATRON)
											{
												eventMovieObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_GOLD_MIDDLE].ToString());
											}
											else if(int.Parse(actionType.burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PRESENT)
											{
												eventMovieObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_RECOVERY_MIDDLE].ToString());
											}
										break;
										
										case (int)QuestDungeonType.QUEST_RARITY.RARITY_3:
											if(int.Parse(actionType.burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.RECOVERY)
											{
												eventMovieObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_BIG].ToString());
											}
											else if(int.Parse(actionType.burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PATRON)
											{
												eventMovieObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_GOLD_BIG].ToString());
											}
											else if(int.Parse(actionType.burst_type_id) == (int)QuestDungeonType.QUEST_ACTION_TYPE.PRESENT)
											{
												eventMovieObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_RECOVERY_BIG].ToString());
											}
										break;
									}
									eventMovieObj.GetComponent<CriManaPlayManager>().Prepare();
									eventMovieObj.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
									eventMovieObj.GetComponent<BoxCollider>().enabled = false;
									eventMovieObj.transform.parent = this.gameObject.transform;
									// The burst plays where the tapped balloon was, read from the
									// hit object's local position.
									eventMovieObj.transform.localPosition = hitObject.transform.localPosition;
									_temporaryPlayManaPlayerList.Add(eventMovieObj.GetComponent<CriManaPlayManager>());



									// The action type adds its own movies and effects on top of
									// the burst and decides whether the flow heads to a rare
									// battle.
									switch(int.Parse(actionType.action_type_id))
									{
										//レア戦闘プレイヤー再生開始
										case (int)QUEST_ACTION_TYPE_ID.RARE_BATTLE:
											// A rare battle discards the burst and every circle
											// and instead queues a single rare-enemy movie,
											// leaving it at index 0 of the temporary list.
											foreach(var _manaPlayer in _temporaryPlayManaPlayerList)
											{
												_manaPlayer.SetDestroyGameObject(_manaPlayer.gameObject);
											}
											_temporaryPlayManaPlayerList.Clear();
											for( int j = 0;j <_effectTargetCircleList.Count ;j++)
											{
												GameObject.Destroy(_effectTargetCircleList[j]);
												_effectTargetCircleList[j] = null;
											}
											_effectTargetCircleList.Clear();

											CriSoundEffectManager.sePlayCue( 9515 );

											// The path is looked up in the contents list by file
											// type and the enum member name, which ToString
											// returns.
											string filePath = Helper.ContentsHandler.CriLocalFilePath(
													string.Empty,
													MOVIE_USM_FILE_TYPE_ID.ToString(), 
													QuestDungeonViewManager.QuestDungeonLocalData.contents_list, 
													BattleSequenceRareEnemy.BattleSequenceRareEnemy.ToString()
												);

											//レア演出再生開始
											GameObject _RareEnemyObject = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											_RareEnemyObject.GetComponent<CriManaPlayManager>().Init();
											_RareEnemyObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											_RareEnemyObject.GetComponent<MeshRenderer>().enabled = false;
											_RareEnemyObject.GetComponent<CriManaPlayManager>().SetFileModeNew( filePath );
											_RareEnemyObject.GetComponent<CriManaPlayManager>().Prepare();
											_RareEnemyObject.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											_RareEnemyObject.GetComponent<BoxCollider>().enabled = false;
											_RareEnemyObject.transform.parent = this.gameObject.transform;
											// Fixed full-screen scale and position in front of the
											// background at z -1.
											_RareEnemyObject.transform.localScale = new Vector3(1.17f,2.08f,1f);
											_RareEnemyObject.transform.localPosition = new Vector3( 0f,-2.35f,-1f );
											_temporaryPlayManaPlayerList.Add(_RareEnemyObject.GetComponent<CriManaPlayManager>());
											_rareEnemyFlag = true;
										break;

										//ボス戦・通常戦闘はここでは何もしない
										case (int)QUEST_ACTION_TYPE_ID.BOSS_BATTLE:
										// Boss and normal battles add nothing beyond the burst
										// movie.
										break;

										case (int)QUEST_ACTION_TYPE_ID.NORMAL_BATTLE:
										break;
										
										//HP回復
										case (int)QUEST_ACTION_TYPE_ID.HP_HEAL_EVENT:
											// HP recovery applies recovery_param to the party
											// header first, then queues the heal movie, a thin
											// line effect above the tapped balloon, and the HP
											// effect movie.
											CriSoundEffectManager.sePlayCue( 9513 );

											// int.Parse throws on a non-numeric recovery_param
											// before any movie is queued.
											SingletonMonoBehaviourFast<QuestDungeonView>.instance.GetHeaderManager().ChangeUnitListHP(int.Parse(actionType.recovery_param));
											GameObject eventGetEffectObj = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventGetEffectObj.GetComponent<CriManaPlayManager>().Init();
											eventGetEffectObj.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventGetEffectObj.GetComponent<MeshRenderer>().enabled = false;
											eventGetEffectObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_HP].ToString());
											eventGetEffectObj.GetComponent<CriManaPlayManager>().Prepare();
											eventGetEffectObj.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											eventGetEffectObj.GetComponent<BoxCollider>().enabled = false;
											eventGetEffectObj.transform.parent = this.gameObject.transform;
											eventGetEffectObj.transform.localScale = new Vector3(1f,1f,1f);
											eventGetEffectObj.transform.localPosition = new Vector3( 0f,-2.35f,-1f );
											_temporaryPlayManaPlayerList.Add(eventGetEffectObj.GetComponent<CriManaPlayManager>());

											GameObject eventHpLineEffectObj = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventHpLineEffectObj.GetComponent<CriManaPlayManager>().Init();
											eventHpLineEffectObj.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventHpLineEffectObj.GetComponent<MeshRenderer>().enabled = false;
											eventHpLineEffectObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.LINE_EFFECT].ToString());
											eventHpLineEffectObj.GetComponent<CriManaPlayManager>().Prepare();
											eventHpLineEffectObj.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											eventHpLineEffectObj.GetComponent<BoxCollider>().enabled = false;
											eventHpLineEffectObj.transform.parent = this.gameObject.transform;
											eventHpLineEffectObj.transform.localScale = new Vector3(0.2f,1.5f,1f);
											// The line effect is raised 0.7 above the tapped
											// balloon and scaled to a narrow vertical strip.
											Vector3 localPosiHp= hitObject.transform.localPosition;
											localPosiHp.y += 0.7f;
											eventHpLineEffectObj.transform.localPosition = localPosiHp;
											_temporaryPlayManaPlayerList.Add(eventHpLineEffectObj.GetComponent<CriManaPlayManager>());

											GameObject eventLevelObject2 = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventLevelObject2.GetComponent<CriManaPlayManager>().Init();
											eventLevelObject2.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventLevelObject2.GetComponent<MeshRenderer>().enabled = false;
											eventLevelObject2.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_HP_EF].ToString());
											eventLevelObject2.GetComponent<CriManaPlayManager>().Prepare();
											eventLevelObject2.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											eventLevelObject2.GetComponent<BoxCollider>().enabled = false;
											eventLevelObject2.transform.parent = this.gameObject.transform;
											eventLevelObject2.transform.localScale = new Vector3(1f,1f,1f);
											// The HP effect is placed higher than the heal movie,
											// at y -1.5 instead of -2.35.
											eventLevelObject2.transform.localPosition = new Vector3( 0f,-1.5f,-1f );
											_temporaryPlayManaPlayerList.Add(eventLevelObject2.GetComponent<CriManaPlayManager>());
										break;
										
										//SP回復
										case (int)QUEST_ACTION_TYPE_ID.SP_HEAL_EVENT:
											CriSoundEffectManager.sePlayCue( 9513 );

											// SP recovery mirrors the HP branch with the SP movies
											// and ChangeUnitListSP.
											SingletonMonoBehaviourFast<QuestDungeonView>.instance.GetHeaderManager().ChangeUnitListSP(int.Parse(actionType.recovery_param));
											GameObject eventGetEffectObj2 = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventGetEffectObj2.GetComponent<CriManaPlayManager>().Init();
											eventGetEffectObj2.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventGetEffectObj2.GetComponent<MeshRenderer>().enabled = false;
											eventGetEffectObj2.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_SP].ToString());
											eventGetEffectObj2.GetComponent<CriManaPlayManager>().Prepare();
											eventGetEffectObj2.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											eventGetEffectObj2.GetComponent<BoxCollider>().enabled = false;
											eventGetEffectObj2.transform.parent = this.gameObject.transform;
											eventGetEffectObj2.transform.localScale = new Vector3(1f,1f,1f);
											eventGetEffectObj2.transform.localPosition = new Vector3( 0f,-2.35f,-1f );
											_temporaryPlayManaPlayerList.Add(eventGetEffectObj2.GetComponent<CriManaPlayManager>());

											GameObject eventSpLineEffectObj = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventSpLineEffectObj.GetComponent<CriManaPlayManager>().Init();
											eventSpLineEffectObj.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventSpLineEffectObj.GetComponent<MeshRenderer>().enabled = false;
											eventSpLineEffectObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.LINE_EFFECT].ToString());
											eventSpLineEffectObj.GetComponent<CriManaPlayManager>().Prepare();
											eventSpLineEffectObj.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											eventSpLineEffectObj.GetComponent<BoxCollider>().enabled = false;
											eventSpLineEffectObj.transform.parent = this.gameObject.transform;
											eventSpLineEffectObj.transform.localScale = new Vector3(0.2f,1.5f,1f);
											Vector3 localPosiSp= hitObject.transform.localPosition;
											localPosiSp.y += 0.7f;
											eventSpLineEffectObj.transform.localPosition = localPosiSp;
											_temporaryPlayManaPlayerList.Add(eventSpLineEffectObj.GetComponent<CriManaPlayManager>());

											GameObject eventLevelObject= 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventLevelObject.GetComponent<CriManaPlayManager>().Init();
											eventLevelObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventLevelObject.GetComponent<MeshRenderer>().enabled = false;
											eventLevelObject.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_SP_EF].ToString());
											eventLevelObject.GetComponent<CriManaPlayManager>().Prepare();
											eventLevelObject.GetComponent<CriManaPlayManager>().gameObject.layer =0;
											eventLevelObject.GetComponent<BoxCollider>().enabled = false;
											eventLevelObject.transform.parent = this.gameObject.transform;
											eventLevelObject.transform.localScale = new Vector3(1f,1f,1f);
											eventLevelObject.transform.localPosition = new Vector3( 0f,-1.5f,-1f );
											_temporaryPlayManaPlayerList.Add(eventLevelObject.GetComponent<CriManaPlayManager>());
										break;
										
										//ゴールド取得
										case (int)QUEST_ACTION_TYPE_ID.GOLD_GET:
											CriSoundEffectManager.sePlayCue( 9511 );

											// Gold is added to the reward manager's total
											// immediately, before its movies play; the total is
											// what gets backed up before a battle.
											SingletonMonoBehaviourFast<QuestDungeonView>.instance.GetRewardManager().AddGold(int.Parse(actionType.gold));
											GameObject eventGetGold = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventGetGold.GetComponent<CriManaPlayManager>().Init();
											eventGetGold.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventGetGold.GetComponent<MeshRenderer>().enabled = false;
											eventGetGold.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_GET_GOLD].ToString());
											eventGetGold.GetComponent<CriManaPlayManager>().Prepare();
											eventGetGold.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											eventGetGold.GetComponent<BoxCollider>().enabled = false;
											eventGetGold.transform.parent = this.gameObject.transform;
											eventGetGold.transform.localScale = new Vector3(1f,1f,1f);
											eventGetGold.transform.localPosition = new Vector3( 0f,-2.35f,-1f );
											_temporaryPlayManaPlayerList.Add(eventGetGold.GetComponent<CriManaPlayManager>());
											
											GameObject eventGetLevelObjectBlue = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventGetLevelObjectBlue.GetComponent<CriManaPlayManager>().Init();
											eventGetLevelObjectBlue.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventGetLevelObjectBlue.GetComponent<MeshRenderer>().enabled = false;
											eventGetLevelObjectBlue.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.LINE_EFFECT].ToString());
											eventGetLevelObjectBlue.GetComponent<CriManaPlayManager>().Prepare();
											eventGetLevelObjectBlue.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											eventGetLevelObjectBlue.GetComponent<BoxCollider>().enabled = false;
											eventGetLevelObjectBlue.transform.parent = this.gameObject.transform;
											eventGetLevelObjectBlue.transform.localScale = new Vector3(0.2f,1.5f,1f);
											Vector3 localPosi= hitObject.transform.localPosition;
											localPosi.y += 0.7f;
											eventGetLevelObjectBlue.transform.localPosition = localPosi;
											_temporaryPlayManaPlayerList.Add(eventGetLevelObjectBlue.GetComponent<CriManaPlayManager>());
										break;
										
										//アイテム取得
										case (int)QUEST_ACTION_TYPE_ID.ITEM_GET:
											CriSoundEffectManager.sePlayCue( 9512 );

											GameObject eventGetorbObj = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventGetorbObj.GetComponent<CriManaPlayManager>().Init();
											eventGetorbObj.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventGetorbObj.GetComponent<MeshRenderer>().enabled = false;
											eventGetorbObj.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_GET_ITEM].ToString());
											eventGetorbObj.GetComponent<CriManaPlayManager>().Prepare();
											eventGetorbObj.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											eventGetorbObj.GetComponent<BoxCollider>().enabled = false;
											eventGetorbObj.transform.parent = this.gameObject.transform;
											eventGetorbObj.transform.localScale = new Vector3(1f,1f,1f);
											eventGetorbObj.transform.localPosition = new Vector3( 0f,-2.35f,-1f );
											_temporaryPlayManaPlayerList.Add(eventGetorbObj.GetComponent<CriManaPlayManager>());
											
											GameObject eventGetLevelObject = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
											eventGetLevelObject.GetComponent<CriManaPlayManager>().Init();
											eventGetLevelObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
											eventGetLevelObject.GetComponent<MeshRenderer>().enabled = false;
											eventGetLevelObject.GetComponent<CriManaPlayManager>().SetFileModeNew( _manaPlayerFilePath[(int)QUEST_DUNGEON_MANAPLAYER_ID.LINE_EFFECT].ToString());
											eventGetLevelObject.GetComponent<CriManaPlayManager>().Prepare();
											eventGetLevelObject.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
											eventGetLevelObject.transform.parent = this.gameObject.transform;
											eventGetLevelObject.GetComponent<BoxCollider>().enabled = false;
											eventGetLevelObject.transform.localScale = new Vector3(0.2f,1.5f,1f);
											Vector3 localPosi2= hitObject.transform.localPosition;
											localPosi2.y += 0.7f;
											eventGetLevelObject.transform.localPosition = localPosi2;
											_temporaryPlayManaPlayerList.Add(eventGetLevelObject.GetComponent<CriManaPlayManager>());

											// Materials are credited by action index i, so the
											// reward manager resolves the item from the step's
											// action list at that position.
											SingletonMonoBehaviourFast<QuestDungeonRewardManager>.Instance.GetMaterialAdd(i);

										break;

										case (int)QUEST_ACTION_TYPE_ID.EMPTY:
											// An empty event only plays a sound over the burst
											// movie.
											CriSoundEffectManager.sePlayCue( 9514 );
										break;

										default:
											// Unknown action types log a warning and still move on
											// to BURST_MOVING with just the burst movie.
											Debug.LogWarning("想定外のアクションタイプIDがありました 正しい動作をしてますか？");
										break;
									}

									// Set inside the match branch, so a tap that hits no balloon
									// leaves the state at TAP_WAIT.
									_state = (int)QuestDungeonState.BURST_MOVING;
								}
							}
						}
					}
				
				break;
				
				// Finishes the step's effect movies, then swaps in the next background; it also
				// handles the rare-enemy tap and the resume path from battle, where every list is
				// empty.
				case (int)QuestDungeonState.BURST_MOVING:
					// With a rare battle pending, a tap queues the rare-battle movie from the file
					// named BattleSequenceRareEnemyON at index 1 behind the rare-enemy movie at 0,
					// clears the flag, and hands over to RARE_ENEMY_ON.
					if(Input.GetMouseButtonDown(0) && _rareEnemyFlag)
					{
						CriSoundEffectManager.sePlayCue( 9515 );
						string filePath;
					
						filePath = Helper.ContentsHandler.CriLocalFilePath(
							string.Empty,
							MOVIE_USM_FILE_TYPE_ID.ToString(), 
							QuestDungeonViewManager.QuestDungeonLocalData.contents_list, 
							BattleSequenceRareEnemy.BattleSequenceRareEnemyON.ToString()
						);
						Debug.Log("filepath = "+filePath);
						//レア演出再生開始
						GameObject _RareOffEnemyObject = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
						_RareOffEnemyObject.GetComponent<CriManaPlayManager>().Init();
						_RareOffEnemyObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
						_RareOffEnemyObject.GetComponent<MeshRenderer>().enabled = false;
						_RareOffEnemyObject.GetComponent<CriManaPlayManager>().SetFileModeNew( filePath );
						_RareOffEnemyObject.GetComponent<CriManaPlayManager>().Prepare();
						_RareOffEnemyObject.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
						_RareOffEnemyObject.GetComponent<BoxCollider>().enabled = false;
						_RareOffEnemyObject.transform.parent = this.gameObject.transform;
						_RareOffEnemyObject.transform.localScale = new Vector3(1.17f,2.08f,1f);
						_RareOffEnemyObject.transform.localPosition = new Vector3( 0f,-2.35f,-1f );
						_temporaryPlayManaPlayerList.Add(_RareOffEnemyObject.GetComponent<CriManaPlayManager>());
						_rareEnemyFlag = false;
						_state = (int)QuestDungeonState.RARE_ENEMY_ON;
						return;
					}
					
					// _complete ends true when no live temporary movie remains, or, with the rare
					// flag set, when the rare movie has ended.
					bool _complete = true;
					int _ReadyCount_ = 0;
					for( int i = 0,ie=_temporaryPlayManaPlayerList.Count;i < ie;i++)
					{
						if(_temporaryPlayManaPlayerList[i] == null)
						{
							continue;
						}

						// Any live slot marks the effects as not finished for this frame.
						_complete = false;
						
						if( _temporaryPlayManaPlayerList[i].GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Ready) )
						{
							_ReadyCount_++;
						}
						
						// All movies start together only when every slot, nulls included, reports
						// Ready, so the burst and reward movies begin in the same frame.
						if(_ReadyCount_ == _temporaryPlayManaPlayerList.Count)
						{
							foreach(CriManaPlayManager _tmpWaitPlayer in _temporaryPlayManaPlayerList)
							{
								_tmpWaitPlayer.Play();
							}
						}
						
						if( _temporaryPlayManaPlayerList[i].GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Playing) )
						{
							_temporaryPlayManaPlayerList[i].GetComponent<CriManaPlayManager>().GetComponent<MeshRenderer>().enabled = true;
						}
						
						// Without the rare flag a finished movie is destroyed and nulled; with it
						// the movie is kept and marks the pass as finished so the rare-enemy off
						// movie can follow.
						if( _temporaryPlayManaPlayerList[i].GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.PlayEnd) )
						{
							if(!_rareEnemyFlag)
							{
								_temporaryPlayManaPlayerList[i].SetDestroyGameObject(_temporaryPlayManaPlayerList[i].gameObject);
								_temporaryPlayManaPlayerList[i] = null;
							}
							else
							{
								_complete = true;
							}
						}
					}
					
					// Without the rare flag the result of the first loop is discarded, and the
					// step counts as finished only when every slot is null, at which point the
					// list is cleared. An empty list leaves _complete as true.
					for( int i = 0,ie=_temporaryPlayManaPlayerList.Count;i < ie;i++)
					{
						// Reset on each iteration so a non-rare step never finishes while a movie
						// remains.
						if(!_rareEnemyFlag)
						{
							_complete = false;
						}
						
						if( _temporaryPlayManaPlayerList[i] != null )
							break;
						
						if(_temporaryPlayManaPlayerList.Count == i + 1)
						{
							_temporaryPlayManaPlayerList.Clear();
							_complete = true;
						}
					}

					// Also requires every wait-list movie to reach PlayEnd, hiding each that has,
					// and the next background to be Ready.
					bool __complete = true;
					foreach(CriManaPlayManager _manaPlayer in _nowPlayingWaitManaPlayerList)
					{
						if(_manaPlayer.StatusNotEqual( CriManaPlayManager.Status.PlayEnd) )
						{
							__complete = false;
						}
						else
						{
							_manaPlayer.GetComponent<MeshRenderer>().enabled = false;
						}
					}

					//同様に次背景の準備ができたらやる
					if(_nextBgManaPlayer.StatusNotEqual( CriManaPlayManager.Status.Ready) )
					{
						// The swap waits until the preloaded background is Ready, so it can start
						// without a gap.
						__complete = false;
					}

					// Both the effect movies and the background must be done before the swap or
					// the rare off branch runs.
					if(__complete)
					{				
						if(_complete)
						{
							// Leftover circles are destroyed and the list cleared before the
							// background moves on.
							foreach(var _targetCircle in _effectTargetCircleList)
							{
								if(_targetCircle != null)
								{
									GameObject.Destroy(_targetCircle);
								}
							}
							_effectTargetCircleList.Clear();

							// Cleared so a later Init after this point starts with the opening
							// flow unless a battle sets it again.
							QuestDungeonView._ReturnFromBattle = false;
							//帰る
							//レア戦闘を含むイベント終了
							if(_rareEnemyFlag)
							{
								// When the rare movie ended without a tap, the movie from the file
								// named BattleSequenceRareEnemyOFF is queued at index 1 and the
								// flow goes to RARE_ENEMY_OFF instead of swapping here.
								string rareEnemyFilePath;
								
								rareEnemyFilePath = Helper.ContentsHandler.CriLocalFilePath(
									string.Empty,
									MOVIE_USM_FILE_TYPE_ID.ToString(), 
									QuestDungeonViewManager.QuestDungeonLocalData.contents_list, 
									BattleSequenceRareEnemy.BattleSequenceRareEnemyOFF.ToString()
								);
								GameObject _RareOnEnemyObject = 	((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")));
								_RareOnEnemyObject.GetComponent<CriManaPlayManager>().Init();
								_RareOnEnemyObject.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
								_RareOnEnemyObject.GetComponent<MeshRenderer>().enabled = false;
								_RareOnEnemyObject.GetComponent<CriManaPlayManager>().SetFileModeNew( rareEnemyFilePath );
								_RareOnEnemyObject.GetComponent<CriManaPlayManager>().Prepare();
								_RareOnEnemyObject.GetComponent<CriManaPlayManager>().gameObject.layer = 0;
								_RareOnEnemyObject.GetComponent<BoxCollider>().enabled = false;
								_RareOnEnemyObject.transform.parent = this.gameObject.transform;
								_RareOnEnemyObject.transform.localScale = new Vector3(1.17f,2.08f,1f);
								_RareOnEnemyObject.transform.localPosition = new Vector3( 0f,-2.35f,-1f );
								_temporaryPlayManaPlayerList.Add(_RareOnEnemyObject.GetComponent<CriManaPlayManager>());
								_rareEnemyFlag = false;
								_state = (int)QuestDungeonState.RARE_ENEMY_OFF;
								return;
							}

							//今回背景を破棄
							foreach(var _manaPlayer in _nowPlayingWaitManaPlayerList)
							{
								// Remaining wait-list movies are hidden and re-prepared, then the
								// list is cleared.
								_manaPlayer.gameObject.GetComponent<MeshRenderer>().enabled = false;
								_manaPlayer.Prepare();
							}
							_nowPlayingWaitManaPlayerList.Clear();
							// The current background is destroyed and the preloaded one promoted
							// and started; BG_MOVING shows it once Playing.
							if(_nowBgManaPlayer != null)
								_nowBgManaPlayer.SetDestroyGameObject(_nowBgManaPlayer.gameObject);

							_nowBgManaPlayer = _nextBgManaPlayer;
							_nowBgManaPlayer.Play();

							//次の背景を作る
							if((_nowBGIndex+2) < _BgFileNameList.Count)
							{
								// Preloads the background after next, e.g. _nowBGIndex 0 loads
								// BG_3; at index 4 the sum 6 is not below six, so the next slot
								// becomes null.
								_nextBgManaPlayer = 
									((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")))
										.GetComponent<CriManaPlayManager>();
								_nextBgManaPlayer.GetComponent<CriManaPlayManager>().Init();
								_nextBgManaPlayer.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
								_nextBgManaPlayer.transform.parent = gameObject.transform;
								_nextBgManaPlayer.transform.localPosition = new Vector3( 0f,0f,0f );
								_nextBgManaPlayer.gameObject.transform.localScale = new UnityEngine.Vector3(1.17f,1.17f*BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1f);
								_nextBgManaPlayer.gameObject.transform.localPosition = new Vector3( 0f,-2.35f,0f);
								_nextBgManaPlayer.SetLoop(false);
								_nextBgManaPlayer.GetComponent<MeshRenderer>().enabled = false;
								_nextBgManaPlayer.GetComponent<BoxCollider>().enabled = false;
								_nextBgManaPlayer.SetFileModeNew(_BgFileNameList[_nowBGIndex+2]);
								
								//背景用なのでここだけ全部見せる
								_nextBgManaPlayer.gameObject.layer = 19;
								_nextBgManaPlayer.gameObject.GetComponent<MeshRenderer>().enabled = false;
								_nextBgManaPlayer.Prepare();
							}
							else
							{
								// No further background exists; the next field stays null until a
								// new Init.
								_nextBgManaPlayer =null;
							}
							_rareEnemyFlag=false;
							// BG_MOVING waits for the new background to finish before advancing
							// the step.
							_state = (int)QuestDungeonState.BG_MOVING;
						}
					}

				break;
				
				case (int)QuestDungeonState.BG_MOVING:
					// Shows the current background once it plays and, when it ends, starts the
					// next step.
					if(_nowBgManaPlayer.StatusEqual( CriManaPlayManager.Status.Playing) )
					{
						//背景再生開始
						_nowBgManaPlayer.gameObject.GetComponent<MeshRenderer>().enabled = true;
					}
					
					//プレイ終了
					if( _nowBgManaPlayer.StatusEqual( CriManaPlayManager.Status.PlayEnd) )
					{
						// Step and background index advance together, e.g. finishing step 0 sets
						// _nowStep to 1, _nowBGIndex to 1, and the label to "2".
						_state = (int)QuestDungeonState.STEP_CHECK;
						_nowStep++;
						_nowBGIndex++;
						SingletonMonoBehaviourFast<QuestDungeonView>.Instance.GetNowStepLabel().text = (_nowStep+1).ToString();
					}
				break;

				case (int)QuestDungeonState.RARE_ENEMY_ON:
					// When the rare-battle movie at index 1 is Ready, the rare-enemy movie at 0 is
					// destroyed, the running sound effects stopped, a cue played, and index 1
					// started.
					if(_temporaryPlayManaPlayerList[1].StatusEqual( CriManaPlayManager.Status.Ready) )
					{
						_temporaryPlayManaPlayerList[0].SetDestroyGameObject(_temporaryPlayManaPlayerList[0].gameObject);
						_temporaryPlayManaPlayerList[0] = null;
						CriSoundManager.seStop();
						CriSoundEffectManager.sePlayCue(9601) ;
						_temporaryPlayManaPlayerList[1].Play();
					}

					// Index 1 is shown only once it reports Playing.
					if( _temporaryPlayManaPlayerList[1].StatusEqual( CriManaPlayManager.Status.Playing) )
					{
						_temporaryPlayManaPlayerList[1].GetComponent<MeshRenderer>().enabled = true;
					}
	
					//プレイ終了
					if( _temporaryPlayManaPlayerList[1].StatusEqual( CriManaPlayManager.Status.PlayEnd) )
					{
						// Rewrites the last result entry, the one TAP_WAIT recorded, as a rare
						// battle with array index "0" and rare flag "1".
						QuestDungeonResultEntity.questResultList[QuestDungeonResultEntity.questResultList.Count-1].step_count = (_nowStep+1).ToString();
						QuestDungeonResultEntity.questResultList[QuestDungeonResultEntity.questResultList.Count-1].action_type_id = ((int)QUEST_ACTION_TYPE_ID.RARE_BATTLE).ToString();
						QuestDungeonResultEntity.questResultList[QuestDungeonResultEntity.questResultList.Count-1].array_count = "0";
						QuestDungeonResultEntity.questResultList[QuestDungeonResultEntity.questResultList.Count-1].rare_battle_flag = "1";
						// Saves progress like MONSTER_ENCOUNT so the next Init resumes through
						// BURST_MOVING after the rare battle.
						QuestDungeonView._ReturnFromBattle = true;
						QuestDungeonView._nowStepBackup = _nowStep;
						QuestDungeonView._GoldBackup = SingletonMonoBehaviourFast<QuestDungeonView>.instance.GetRewardManager()._goldTotal;
						QuestDungeonView._GetMaterialListBackup = SingletonMonoBehaviourFast<QuestDungeonRewardManager>.Instance._getMaterialIDList;
						QuestDungeonView._parameterBackup = SingletonMonoBehaviourFast<QuestDungeonView>.instance.GetHeaderManager()._playerParameterList;
						ClearBackupManaPlayerList();
						// The rare-battle movie takes over as the player kept alive across the
						// load into the battle scene.
						_battleSequenceUSMBackup = _temporaryPlayManaPlayerList[1];
						SceneManager.NextSceneRedirect( "04_Battle" );
					}
				break;

				case (int)QuestDungeonState.RARE_ENEMY_OFF:
					// Plays the rare off movie at index 1; once it runs the old rare-enemy movie
					// at 0 is destroyed, guarded by a null check since this runs each frame.
					if(_temporaryPlayManaPlayerList[1].StatusEqual( CriManaPlayManager.Status.Ready) )
					{
						_temporaryPlayManaPlayerList[1].Play();
					}
					if( _temporaryPlayManaPlayerList[1].StatusEqual( CriManaPlayManager.Status.Playing) )
					{
						// The null check stops a second destroy on later frames after the slot was
						// cleared.
						if(_temporaryPlayManaPlayerList[0] != null)
						{
							_temporaryPlayManaPlayerList[0].SetDestroyGameObject(_temporaryPlayManaPlayerList[0].gameObject);
							_temporaryPlayManaPlayerList[0] = null;
						}
						_temporaryPlayManaPlayerList[1].GetComponent<MeshRenderer>().enabled = true;
					}
					
					//プレイ終了
					if( _temporaryPlayManaPlayerList[1].StatusEqual( CriManaPlayManager.Status.PlayEnd) )
					{
						// When the off movie ends, the temporary list is emptied and the same
						// background swap as BURST_MOVING follows, except the new background is
						// shown at once.
						_temporaryPlayManaPlayerList[1].SetDestroyGameObject(_temporaryPlayManaPlayerList[1].gameObject);
						_temporaryPlayManaPlayerList[1] = null;
						_temporaryPlayManaPlayerList.Clear();

						//今回背景を破棄
						foreach(var _manaPlayer in _nowPlayingWaitManaPlayerList)
						{
							_manaPlayer.gameObject.GetComponent<MeshRenderer>().enabled = false;
							_manaPlayer.Prepare();
						}
						_nowPlayingWaitManaPlayerList.Clear();
						if(_nowBgManaPlayer != null)
						{
							_nowBgManaPlayer.SetDestroyGameObject(_nowBgManaPlayer.gameObject);
						}
						
						// Promotes the preloaded background and shows it without waiting for
						// Playing, unlike the BURST_MOVING path.
						_nowBgManaPlayer = _nextBgManaPlayer;
						_nowBgManaPlayer.gameObject.GetComponent<MeshRenderer>().enabled = true;
						_nowBgManaPlayer.Play();
						
						//次の背景を作る
						if((_nowBGIndex+2) < _BgFileNameList.Count)
						{
							// Same preload rule as BURST_MOVING: BG at _nowBGIndex+2 while that
							// index is below six.
							_nextBgManaPlayer = 
								((GameObject)Instantiate( Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")))
									.GetComponent<CriManaPlayManager>();
							_nextBgManaPlayer.GetComponent<CriManaPlayManager>().Init();
							_nextBgManaPlayer.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
							_nextBgManaPlayer.transform.parent = gameObject.transform;
							_nextBgManaPlayer.transform.localPosition = new Vector3( 0f,0f,0f );
							_nextBgManaPlayer.gameObject.transform.localScale = new UnityEngine.Vector3(1.17f,1.17f*BattleTypeConstFloats.WINDOW_SIZE_HEIGHT_RATE,1f);
							_nextBgManaPlayer.gameObject.transform.localPosition = new Vector3( 0f,-2.35f,0f);
							_nextBgManaPlayer.SetLoop(false);
							_nextBgManaPlayer.GetComponent<MeshRenderer>().enabled = false;
							_nextBgManaPlayer.GetComponent<BoxCollider>().enabled = false;
							_nextBgManaPlayer.SetFileModeNew(_BgFileNameList[_nowBGIndex+2]);
							
							//背景用なのでここだけ全部見せる
							_nextBgManaPlayer.gameObject.layer = 19;
							_nextBgManaPlayer.gameObject.GetComponent<MeshRenderer>().enabled = false;
							_nextBgManaPlayer.Prepare();
						}
						else
						{
							_nextBgManaPlayer =null;
						}
						_rareEnemyFlag = false;
						// BG_MOVING advances the step after the background ends.
						_state = (int)QuestDungeonState.BG_MOVING;
					}
					break;

			}
		}

		//コンテンツリストからマナプレイヤー用のファイルパスリストを生成する
		public void CreatePlayList()
		{
			// Sized to the ID enum count, 36 slots. Only USM entries whose org_name maps to an ID
			// are stored; a later entry with the same name overwrites an earlier one, and IDs with
			// no matching entry stay null.
			_manaPlayerFilePath = new string[Enum.GetValues(typeof(QUEST_DUNGEON_MANAPLAYER_ID)).Length];
			// Background movies are named after the quest image id, e.g. image_id "10" makes
			// "10_3.usm" map to BG_3.
			string bgPrefix = QuestDungeonViewManager.QuestDungeonLocalData.image_id + "_";

			foreach(ContentsEntity.Contents contents in QuestDungeonViewManager.QuestDungeonLocalData.contents_list)
			{
				// The file type is compared as a string, so contents must carry the USM type id in
				// exactly that decimal form.
				if(contents.file_type_id != MOVIE_USM_FILE_TYPE_ID.ToString())
				{
					continue;
				}

				// A result of -1 means the file is not one of this screen's movies and is skipped.
				int index = GetManaPlayerIndex(contents.org_name, bgPrefix);
				if(index >= 0)
				{
					_manaPlayerFilePath[index] = string.Format("{0}/{1}", StreamingAssetsHelper.GetDownLoadPath(), WWW.UnEscapeURL(contents.file_path));
				}
			}
		}

		//ファイル名に対応するマナプレイヤーIDを返す 該当なしは-1
		private int GetManaPlayerIndex(string orgName, string bgPrefix)
		{
			// Names must match exactly, case included; the fixed names cover every ID except the
			// six backgrounds, which are checked after this switch.
			switch(orgName)
			{
				case "queststart.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_START;
				case "lineeffect.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.LINE_EFFECT;
				case "appear_enemy.usm":			return (int)QUEST_DUNGEON_MANAPLAYER_ID.APPIER_ENEMY;
				case "battlesequence.usm":			return (int)QUEST_DUNGEON_MANAPLAYER_ID.BATTLE_SEQUENCE;
				case "appier.usm":					return (int)QUEST_DUNGEON_MANAPLAYER_ID.APPIER;
				case "appier_big.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.APPIER_BIG;
				case "getheal_hp.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_HP;
				case "getheal_hp_ef.usm":			return (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_HP_EF;
				case "getheal_sp.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_SP;
				case "getheal_sp_ef.usm":			return (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_HEAL_SP_EF;
				case "getgold.usm":					return (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_GET_GOLD;
				case "getitem.usm":					return (int)QUEST_DUNGEON_MANAPLAYER_ID.QUEST_DUNGEON_GET_ITEM;
				case "burst_small.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_SMALL;
				case "burst_middle.usm":			return (int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_MIDDLE;
				case "burst_big.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_BIG;
				case "burst_gold_small.usm":		return (int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_GOLD_SMALL;
				case "burst_gold_middle.usm":		return (int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_GOLD_MIDDLE;
				case "burst_gold_big.usm":			return (int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_GOLD_BIG;
				case "burst_recovery_small.usm":	return (int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_RECOVERY_SMALL;
				case "burst_recovery_middle.usm":	return (int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_RECOVERY_MIDDLE;
				case "burst_recovery_big.usm":		return (int)QUEST_DUNGEON_MANAPLAYER_ID.BURST_RECOVERY_BIG;
				case "main_small.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_SMALL;
				case "main_middle.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_MIDDLE;
				case "main_big.usm":				return (int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_BIG;
				case "main_gold_small.usm":			return (int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_GOLD_SMALL;
				case "main_gold_middle.usm":		return (int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_GOLD_MIDDLE;
				case "main_gold_big.usm":			return (int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_GOLD_BIG;
				case "main_recovery_small.usm":		return (int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_RECOVERY_SMALL;
				case "main_recovery_middle.usm":	return (int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_RECOVERY_MIDDLE;
				case "main_recovery_big.usm":		return (int)QUEST_DUNGEON_MANAPLAYER_ID.MAIN_RECOVERY_BIG;
			}

			//背景はイメージID_番号.usm
			for( int i = 0; i <= (int)QUEST_DUNGEON_MANAPLAYER_ID.BG_6 - (int)QUEST_DUNGEON_MANAPLAYER_ID.BG_1; i++ )
			{
				// Tries the numbers 1 to 6 after the prefix, e.g. "10_3.usm" matches at i 2 and
				// returns BG_1 plus 2, which is 8 or BG_3.
				if(orgName == bgPrefix + (i+1).ToString() + ".usm")
				{
					return (int)QUEST_DUNGEON_MANAPLAYER_ID.BG_1 + i;
				}
			}

			// No fixed name and no background number matched.
			return -1;
		}
	}
}

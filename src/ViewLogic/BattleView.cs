/*
 * Sets up the battle scene, routes out of it when the battle ends, and builds the post-battle
 * follow screen. Start is a coroutine that picks raid data or quest data from static application
 * fields, copies raid data into the quest-data shape so later code reads a single source,
 * registers voice cue sheets, and chooses the BGM. It also fills a static table of movie file
 * paths and then hands control to the tutorial manager, which gates InitializeManagers. When Start
 * sees that the scene was reloaded after an awakening sequence, it skips setup and goes straight
 * to the results. BattleFinishLoadScene reads _battleFinishID and the static raid flag to unload
 * cue sheets, reset QuestDungeonView backups and pick the next scene. ItemGetOKButton either opens
 * the friend-follow window with running character sprites or marks the quest cleared and starts a
 * fade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ButtonManager;
using System;
using Api;
using static Api.ContentsEntity;
using Extention;

namespace ViewLogic
{
	/// <summary>
	/// Scene singleton that other managers reach through
	/// SingletonMonoBehaviourFast&lt;BattleView&gt;.Instance; it holds the inspector-assigned UI
	/// objects that the getters below hand out.
	/// </summary>
	public class BattleView :  SingletonMonoBehaviourFast<BattleView>
	{
		/// <summary>
		/// Keeps this default unless the quest data supplies battle_speed in Start; raid battles do
		/// not overwrite it, so they run with 10000.
		/// </summary>
		public float _battleSpeed = 10000;
		
		[SerializeField]
		private UICamera _uiCamera = null;

		[SerializeField]
		private BattleResultView _battleResultView = null;

		[SerializeField]
		private BattleResultAllView _battleResultAllView = null;

		[SerializeField]
		private BattleLimitBreakManager _battleLimitBreakManager = null;
		
		[SerializeField] 
		private GameObject _genericCancelButton;
		
		[SerializeField] 
		private BattleSelectCharacterManager _battleSelectCharacterManagerObject;
		
		[SerializeField] 
		private BattleHeaderManager _battleHeaderManager;
		
		[SerializeField] 
		private GameObject _battleArenaButtonView;
		
		[SerializeField] 
		private BattleCharacterCommandManager _battleCharacterCommandManager;
		
		[SerializeField] 
		private GameObject _AllAttackButton;
		
		[SerializeField] 
		private GameObject _folloWindow;
		
		[SerializeField]
		private GameObject _followSuccessWindow;

		[SerializeField]
		private GameObject _GameOverWindow;
		
		[SerializeField]
		private GameObject _forwardBlackOutBG;
		
		[SerializeField]
		private BattlePossesionStateIconsManager _possesionStateIconsManager;

		[SerializeField]
		private GameObject _CommandDescription;
		
		[SerializeField]
		private GameObject _forRaidPlayerCharacterBG;
		
		[SerializeField]
		private GameObject _startEnemySpriteBase;

		[SerializeField]
		private GameObject _DisconnectDialog;

		[SerializeField]
		private GameObject _RaidBossInfoPanel;

		[SerializeField]
		private GameObject _BattleVersusView;
		
		/// <summary>
		/// Read by BattleFinishLoadScene to choose where to go next; with NONE, a non-raid call to
		/// that method does nothing. ItemGetOKButton sets QUEST_CLEAR on its paths without the
		/// follow window.
		/// </summary>
		public BATTLE_FINISH_ID			_battleFinishID			        = BATTLE_FINISH_ID.NONE;

		/**
		 * 戦闘マナプレイヤー使用ファイルパス配列
		 */ 
		public static string[] _manaPlayerFilePath = new string[Enum.GetValues(typeof(BATTLE_MANAPLAYER_ID)).Length];

		/// <summary>
		/// Static, so it survives scene loads; it is set outside this class before the scene opens.
		/// Start uses it to pick the data source, and the raid exit in BattleFinishLoadScene clears
		/// it.
		/// </summary>
		public static bool _fromRaid						    = false;
		
		public bool _strengthPerTurn;

		
		/// <summary>
		/// True when the quest data's auto_battle_flag is "1". Start forces it to false for raids.
		/// It raises _battleSkillRate and selects the BGM.
		/// </summary>
		public bool _fromAutoBattle							    = false;
		
		/// <summary>
		/// Static marker for a scene that reloads after an awakening sequence; Start clears it in
		/// both of its branches, so it applies to a single load only.
		/// </summary>
		public static bool _fromArousal							= false;

		/// <summary>
		/// Set only in Start: 25 in auto battle, otherwise 20.
		/// </summary>
		public int _battleSkillRate;
		
		/// <summary>
		/// Parsed with float.Parse from min_damage_rate in the raid or quest data; a null or
		/// non-numeric value throws and ends the Start coroutine.
		/// </summary>
		public float _minDamageRate;
		
		public bool _nowTutorial								= false;
		
		/// <summary>
		/// Raid id captured in Start from the raid start data; quest battles leave it unset.
		/// </summary>
		public string _backupRaidID;
		
		/// <summary>
		/// Instantiated only in raid battles, as a child of this object.
		/// </summary>
		public GameObject _commentManager;
		
		#region Get
		/// <summary>
		/// These accessors return the serialized references unchanged, so each one returns null if
		/// the scene leaves that field unassigned.
		/// </summary>
		public UICamera GetUICamera()
		{
			return _uiCamera;
		}

		public BattleResultView GetBattleResultView()
		{
			return _battleResultView;
		}
		
		public BattleResultAllView GetBattleResultAllView()
		{
			return _battleResultAllView;
		}
		
		public BattleLimitBreakManager GetBattleLimitBreakManager()
		{
			return _battleLimitBreakManager;
		}
		
		public GameObject GetCancelButton()
		{
			return _genericCancelButton;
		}
		
		
		public BattleHeaderManager GetHeaderManager()
		{
			return _battleHeaderManager;
		}
		
		public GameObject GetBattleArenaButtonView()
		{
			return _battleArenaButtonView;
		}
		
		public BattleCharacterCommandManager GetCharacterCommandManager()
		{
			return _battleCharacterCommandManager;
		}
		
		public GameObject GetAllAttackButton()
		{
			return _AllAttackButton;
		}
		
		public GameObject GetFollowWindow()
		{
			return _folloWindow;
		}

		public GameObject GetFollowSuccessWindow()
		{
			return _followSuccessWindow;
		}
		
		public GameObject GetGameOverWindow()
		{
			return _GameOverWindow;
		}
		
		public GameObject GetForwardBlackOutBG()
		{
			return _forwardBlackOutBG;
		}
		
		public BattlePossesionStateIconsManager GetpossesionStateIconsManager()
		{
			return _possesionStateIconsManager;
		}

		public GameObject GetCommandDescription()
		{
			return _CommandDescription;
		}
		
		public GameObject GetStartEneySpriteBase()
		{
			return _startEnemySpriteBase;
		}

		public GameObject GetDisConnectDialog()
		{
			return _DisconnectDialog;
		}

		public GameObject GetRaidBossInfo()
		{
			return _RaidBossInfoPanel;
		}

		public GameObject GetBattleVersusView()
		{
			return _BattleVersusView;
		}
		#endregion
		
		/// <summary>
		/// Unity runs an IEnumerator Start as a coroutine, so each yield break below ends the scene
		/// setup early. The order matters: the data source is settled first, then cue sheets, the
		/// awakening shortcut, BGM and movie paths, and the manager init comes last.
		/// </summary>
		private IEnumerator Start()
		{
			// Raid path: auto battle is turned off and the damage floor comes from the raid start
			// data.
			if (_fromRaid) {
				_fromAutoBattle = false;
				_minDamageRate = float.Parse(RaidBossStartApplication._localData.min_damage_rate);
				_RaidBossInfoPanel.SetActive(true);
			} else {
				_RaidBossInfoPanel.SetActive(false);
				// Each missing quest-data copy gets its own popup, so both popups can appear at
				// once. The OK callback is OnErrorStart on this object, which leaves for the start
				// scene.
				if (QuestDungeonApplication._localData == null)
				{
					GameObject errorObject = gameObject;
				
					Helper.NguiPopupHelper questPopUp = new Helper.NguiPopupHelper();
					questPopUp.CommonPopUpHelper( 
						                           "確認", 
						                           "データが取得できませんでした\nスタート画面に戻ります", 
						                           errorObject,
						                           errorObject, 
						                           "OnErrorStart", 
						                           null,
						                           "1_PopUp1Choice",
						                           "O K",
						                           "キャンセル",
						                           Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
				
				if (QuestDungeonViewManager.QuestDungeonLocalData == null)
				{
					GameObject errorObject = gameObject;
				
					Helper.NguiPopupHelper quest2PopUp = new Helper.NguiPopupHelper();
					quest2PopUp.CommonPopUpHelper( 
						                           "確認", 
						                           "データが取得できませんでした\nスタート画面に戻ります", 
						                           errorObject,
						                           errorObject, 
						                           "OnErrorStart", 
						                           null,
						                           "1_PopUp1Choice",
						                           "O K",
						                           "キャンセル",
						                           Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				}
				
				
				// Only a missing view-manager copy stops the coroutine here. If the application
				// copy is missing but the view-manager copy exists, setup goes on until the
				// redirect further down.
				if (QuestDungeonViewManager.QuestDungeonLocalData == null)
				{
					yield break;
				}
				
				// The flag is compared as text, so any value other than "1", null included, means
				// a manual battle.
				if (QuestDungeonViewManager.QuestDungeonLocalData.auto_battle_flag == "1")
				{
					_fromAutoBattle = true;
				}
				else
				{
					_fromAutoBattle = false;
				}
				
				// battle_speed is optional; when it is null the 10000 default stays.
				if (QuestDungeonViewManager.QuestDungeonLocalData.battle_speed != null)
				{
					_battleSpeed = float.Parse(QuestDungeonViewManager.QuestDungeonLocalData.battle_speed);
				}	
				
				_minDamageRate = float.Parse(QuestDungeonViewManager.QuestDungeonLocalData.min_damage_rate);
			}
			
			// Example: a quest with auto_battle_flag "1" gives 25, a manual quest gives 20, and a
			// raid always gives 20 because the raid path forces _fromAutoBattle to false.
			_battleSkillRate = 20;
			
			if (_fromAutoBattle)
				_battleSkillRate = 25;


			// Destroys the sequence object that a previous battle left in the static backup and
			// clears the reference, so this battle starts without it.
			if (QuestDungeonStepControl._battleSequenceUSMBackup != null)
			{
				QuestDungeonStepControl._battleSequenceUSMBackup.SetDestroyGameObject(QuestDungeonStepControl._battleSequenceUSMBackup.gameObject);
				QuestDungeonStepControl._battleSequenceUSMBackup = null;
			}
			
			if (_fromRaid) {
				RaidBattleStateEntity._RaidBattleStateList.Clear();
				_backupRaidID = RaidBossStartApplication._localData.raid_info.raid_id;
				QuestDungeonApplication._localData = new QuestDungeonEntity.QuestDungeon();
				
				QuestDungeonApplication._localData.deck_info					= RaidBossStartApplication._localData.deck_info;
				QuestDungeonApplication._localData.mst_attribute_list			= RaidBossStartApplication._localData.mst_attribute_list;
				QuestDungeonApplication._localData.mst_style_battle_list		= RaidBossStartApplication._localData.mst_style_battle_list;
				QuestDungeonApplication._localData.contents_list				= RaidBossStartApplication._localData.contents_list;
				QuestDungeonApplication._localData.battle_bg_id					= RaidBossStartApplication._localData.raid_info.battle_bg_id;
				QuestDungeonApplication._localData.app_effect_list				= RaidBossStartApplication._localData.app_effect_list;
				QuestDungeonApplication._localData.friend_info					= RaidBossStartApplication._localData.friend_info;
				
				// An empty friend list becomes null because later code tests friend_info != null
				// and then indexes [0], which would throw on an empty list.
				if (QuestDungeonApplication._localData.friend_info.Count<1) {
					QuestDungeonApplication._localData.friend_info				= null;
				}
				
				// Setting chara_info to null skips the main-character cue sheet block below for
				// raids.
				QuestDungeonApplication._localData.chara_info = null;		
				
				QuestDungeonViewManager.QuestDungeonLocalData					= QuestDungeonApplication._localData;
				
				// Loaded from Resources and attached under this object with unit scale and zero
				// local position, so it lines up with the battle view.
				_commentManager = Instantiate(Resources.Load("Prefab/Parts/RandomScrollLabelManager")) as GameObject;
				_commentManager.transform.parent = gameObject.transform;
				_commentManager.transform.localScale = new Vector3(1,1,1);
				_commentManager.transform.localPosition = new Vector3(0,0,0);
				SingletonMonoBehaviourFast<BattleRaidBossInfoManager>.Instance.Init();
			} else {
				// Quest mode with no application data stores this scene as both the before and the
				// after key and goes through the loading scene, which leads back here to reload
				// the data.
				if (QuestDungeonApplication._localData == null) {
					CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
					CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
					
					SceneManager.NextSceneRedirect("99_Loading");
					yield break;
				}
				
				// Outside raids, the raid blackout manager singleton is destroyed.
				Destroy(SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>.Instance.gameObject);
			}
			
			// Each mode hides the background that belongs to the other mode: the character
			// manager's header background in raids, the raid player background in quests.
			if (_fromRaid) {
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetHeaderBG().SetActive(false);
			} else {
				_forRaidPlayerCharacterBG.SetActive(false);
			}
			
			// Registers voice cue sheets for the main character, for the first unit of each deck
			// slot and for the first friend's first unit; BattleFinishLoadScene removes most of
			// them.
			List<Api.ContentsEntity.Contents> contnetsList = Api.QuestDungeonApplication._localData.contents_list;
			
			if(contnetsList != null)
			{	
				if(Api.QuestDungeonApplication._localData.chara_info != null)
				{
	
					string mainCharactorId = string.Empty;
					
					// The main character's cue sheet id depends only on chara_info[0].chara_id:
					// "1" gives 1100020, and any other value gives 1100030.
					if (Api.QuestDungeonApplication._localData.chara_info[0].chara_id == "1") {
						mainCharactorId = "1100020";
					} else {
						mainCharactorId = "1100030";
					}
					
					CriSoundEffectManager.addUnitCueSheet(contnetsList, mainCharactorId, true);
				}
				
				foreach(QuestDungeonEntity.DeckDetail deckDetail in Api.QuestDungeonApplication._localData.deck_info[0].deck_detail)
				{
					CriSoundEffectManager.addUnitCueSheet(contnetsList, deckDetail.unit_info[0].unit_id, true);				
				}	
				
				if(Api.QuestDungeonApplication._localData.friend_info != null)
				{
					CriSoundEffectManager.addUnitCueSheet(contnetsList, Api.QuestDungeonApplication._localData.friend_info[0].unit_info[0].unit_id, true);				
				}	
			}
			
			// Awakening-return shortcut: the battle UI stays hidden, the sequence state is set to
			// result display, the background is rebuilt and the results open at once, without any
			// battle setup.
			if (_fromArousal)
			{
				_fromArousal = false;
				Debug.Log("覚醒演出からもどってきた");
				_battleHeaderManager.gameObject.SetActive(false);
				SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(false);
				SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.SetActive(false);
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.NOW_BATTLE_RESULT_SHOW;
				
				String battle_bg_id     = Api.QuestDungeonApplication._localData.battle_bg_id;
				
				SpriteRenderer mapBase = SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetBGSprite().GetComponent<SpriteRenderer>();
				// Builds the battle background sprite from the downloaded texture with a
				// bottom-left pivot (Vector2.zero) and fixed position and scale, because the
				// normal init path that would place it is skipped.
				Texture2D mapTexture = Helper.ContentsHandler.UnitTextueMaterial(battle_bg_id, ((int)FILE_TYPE_ID.BATTLE_BG).ToString(), QuestDungeonApplication._localData.contents_list,
													282,
													501);
			
				mapBase.sprite = Sprite.Create(mapTexture, new Rect(0, 0, mapTexture.width, mapTexture.height), Vector2.zero);
				mapBase.sprite.name = battle_bg_id;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetBGSprite().transform.localPosition = new Vector3(-8.2665f, 0.605f, 1f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetBGSprite().transform.localScale = new Vector3(0.1045f, 0.1045f, 0f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetBGSprite().SetActive(true);
				
				SingletonMonoBehaviourFast<TutorialBattleViewManager>.Instance.TutorialEnd();
				
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._bgCameraBackupPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().transform.localPosition;
				
				// When the end-of-quest data carries aura info, the aura prefab is created and
				// initialized first; otherwise the result view opens the item or
				// friend-registration step directly.
				if (QuestDungeonEndApplication._localData.user_aura_info != null)
				{
					GameObject go = Instantiate(Resources.Load("Prefab/UseBasePrefab/AuraAllControlManager")) as GameObject;
					go.transform.SetParent(gameObject.transform, false);
					
					go.GetComponent<BattleResultAllGetAuraItemListManager>().Init();
				}
				else
				{
					_battleResultAllView.GetComponent<BattleResultAllView>().OpenResultGetItemOrFriendRegist();
				}
				yield break;
			} else {
				// Normal path: the UI camera, character camera and battle UI are hidden until the
				// staggered manager init shows them again.
				_fromArousal = false;
				_uiCamera.gameObject.GetComponent<Camera>().enabled = false;
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().gameObject.SetActive(false);
				_battleHeaderManager.gameObject.SetActive(false);
				SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(false);
				SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.SetActive(false);
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
			}

			// BGM choice: raid plays bgm_40003; auto battle plays bgm_40002; a manual quest whose
			// current step has action_type_id 1 also plays bgm_40002; any other manual quest plays
			// bgm_40001. The step index comes from QuestDungeonView._nowStepBackup, and int.Parse
			// throws on non-numeric text.
			if (_fromRaid) {
				CriSoundManager.bgmPlayCue("bgm_40003");
			} else if (_fromAutoBattle) {
				CriSoundManager.bgmPlayCue("bgm_40002");
			} else if (int.Parse(QuestDungeonApplication._localData.quest_data[QuestDungeonView._nowStepBackup].action_type_id) == 1) {
				CriSoundManager.bgmPlayCue("bgm_40002");
			} else {
				CriSoundManager.bgmPlayCue("bgm_40001");
			}
			
			// The movie path table is filled before control passes to the tutorial manager and the
			// battle managers.
			InitManaPlayerFilePath();
			
			// The battle managers are initialized here only when the tutorial manager's Init
			// returns true.
			if (SingletonMonoBehaviourFast<TutorialBattleViewManager>.Instance.Init())
			{
				InitializeManagers();
			}
		}
		
		/// <summary>
		/// Hides the cameras and battle UI, then initializes the managers in a fixed order with a
		/// delay at each stage. The sequence control comes last because it runs the battle on top
		/// of the other managers.
		/// </summary>
		public void InitializeManagers()
		{
			#region Set
			if (_uiCamera.gameObject.GetComponent<Camera>().enabled)
			{
				_uiCamera.gameObject.GetComponent<Camera>().enabled = false;
			}

			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().gameObject.SetActive(false);
			_battleHeaderManager.gameObject.SetActive(false);
			SingletonMonoBehaviourFast<BattleView>.Instance.GetCharacterCommandManager().gameObject.SetActive(false);
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.SetActive(false);
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
			#endregion


			// バトルのUIの初期化をする
			if (_fromAutoBattle)
			{
				// Each deferredInvoke is started inside the previous callback, so the delays add
				// up. The header initializes at about 0.12 s, the character manager at about 0.24
				// s, and the selection, command, skill panel, possession icons and sequence
				// control at about 0.36 s. Both branches follow the same timing.
				StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke( 0.12f, ()=>{
					_battleHeaderManager.Init();	
					StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke( 0.12f, ()=>{
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.Init();
						
						StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke( 0.12f, ()=>{
						// バトルに行く前に必ず呼ぶ	
						_battleSelectCharacterManagerObject.Init();
						_battleCharacterCommandManager.Init();
						SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.Init();
						_possesionStateIconsManager.Init();
						
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.Init();
					}));
				}));
				}));
			} else
			{
				StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke( 0.12f, ()=> {
					_battleHeaderManager.Init();	
					StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke( 0.12f, ()=>{
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.Init();
						
						StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke( 0.12f, ()=>{
							// バトルに行く前に必ず呼ぶ	
							_battleSelectCharacterManagerObject.Init();
							_battleCharacterCommandManager.Init();
							SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.Init();
							_possesionStateIconsManager.Init();
							
							SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.Init();
						}));
					}));
				}));
			}
		}
		
		/// <summary>
		/// Scene exit after a battle. The raid check comes first and does not look at
		/// _battleFinishID; quest exits then depend on the finish id, and NONE leaves the scene as
		/// it is.
		/// </summary>
		public void BattleFinishLoadScene()
		{
			if (_fromRaid) {
				Debug.Log("ボイス管理 - 削除/レイド");
				// Unloads cue sheets for the first unit of each deck slot, for each friend that
				// has unit_info, and for each raid monster by file_id, matching what Start and the
				// battle registered.
				for (int i=0; i<RaidBossStartApplication._localData.deck_info[0].deck_detail.Count; i++) {
					CriSoundEffectManager.removeUnitCueSheet(RaidBossStartApplication._localData.deck_info[0].deck_detail[i].unit_info[0].unit_id);
				}
				if (RaidBossStartApplication._localData.friend_info != null) {
					foreach(QuestDungeonEntity.FriendInfo friendInfo in RaidBossStartApplication._localData.friend_info) {
						if (friendInfo.unit_info != null) {
							CriSoundEffectManager.removeUnitCueSheet(friendInfo.unit_info[0].unit_id);
						}
					}
				}
				foreach(QuestDungeonEntity.MonsterList monsterList in RaidBossStartApplication._localData.monster_list) {
					CriSoundEffectManager.removeUnitCueSheet(monsterList.file_id);
				}
				
				// Clears the raid flag and the QuestDungeonView backups so the next quest starts
				// fresh, then goes through the loading scene to 09_RaidBoss.
				BattleView._fromRaid = false;
				QuestDungeonView._ReturnFromBattle = false;
				QuestDungeonView._nowStepBackup = 0;
				QuestDungeonView._GoldBackup = 0;
				QuestDungeonView._GetMaterialListBackup = null;
				QuestDungeonView._parameterBackup = null;
				
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBoss");
				
				SceneManager.NextSceneRedirect("99_Loading");
				
				return;
			}
			
			// A single cleared battle returns straight to the dungeon scene without unloading cue
			// sheets or resetting backups, so the dungeon keeps its state and later battles keep
			// their voices.
			if ((_battleFinishID == BATTLE_FINISH_ID.ONE_BATTLE_CLEAR_RETURN_DUNGEON))
			{
				SceneManager.NextSceneRedirect("03_QuestDungeon");
				
				return;
			}
			
			if ((_battleFinishID == BATTLE_FINISH_ID.RETIRE) || (_battleFinishID == BATTLE_FINISH_ID.QUEST_CLEAR))
			{
				
				// The current step is captured here because the static backup is reset to 0
				// further down.
				int originalNowStep = QuestDungeonView._nowStepBackup;
				
				Debug.Log("ボイス管理 - 削除/クエスト");
				for (int i=0; i<QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count; i++) {
					CriSoundEffectManager.removeUnitCueSheet(QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[i].unit_info[0].unit_id);
				}
				if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null) {
					foreach(QuestDungeonEntity.FriendInfo friendInfo in QuestDungeonViewManager.QuestDungeonLocalData.friend_info) {
						if (friendInfo.unit_info != null) {
							CriSoundEffectManager.removeUnitCueSheet(friendInfo.unit_info[0].unit_id);
						}
					}
				}
				// Unlike the raid exit, monster cue sheets are collected from every quest step
				// that has a monster list.
				foreach(QuestDungeonEntity.QuestData questData in QuestDungeonViewManager.QuestDungeonLocalData.quest_data) {
					if (questData.monster_list != null) {
						foreach(QuestDungeonEntity.MonsterList monsterList in questData.monster_list) {
							CriSoundEffectManager.removeUnitCueSheet(monsterList.file_id);
						}
					}
				}
				
				// 最終ステージのみクリア時会話
				if (_battleFinishID == BATTLE_FINISH_ID.QUEST_CLEAR) {
					// The ending conversation plays only when the quest is cleared, the current
					// step has an end facechat whose id is not "0", clear_count is "0", and the
					// end story has not been played yet. That path goes to 04_BattleStory with
					// type 3 and leaves the backups untouched.
					if (
						   QuestDungeonViewManager.QuestDungeonLocalData.quest_data[originalNowStep].end_facechat_info != null
						&& QuestDungeonViewManager.QuestDungeonLocalData.quest_data[originalNowStep].end_facechat_info.facechat_id != 0.ToString()
						&& QuestDungeonViewManager.QuestDungeonLocalData.clear_count == 0.ToString()
						&& BattleStoryManager._isPlayEndStory == false
						) { 
						BattleStoryManager._facechatTypeId = 3;
						SceneManager.NextSceneRedirect("04_BattleStory");
						return;
					}
				}
				
				// Retire, or a quest clear with no ending story, resets the dungeon backups and
				// goes through the loading scene to 03_MainQuest.
				QuestDungeonView._ReturnFromBattle								    = false;
				QuestDungeonView._nowStepBackup										= 0;
				QuestDungeonView._GoldBackup										= 0;
				QuestDungeonView._GetMaterialListBackup								= null;
				QuestDungeonView._parameterBackup									= null;
		
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
				
				SceneManager.NextSceneRedirect("99_Loading");
				
				return;
			}

		}

		// 戦闘後のメッセージ部分のボタンの処理
		public void ItemGetOKButton()
		{	
			// A first friend with friend_status "0" opens the follow window. Any other status, or
			// no friend at all, sets QUEST_CLEAR and plays the fade-out.
			if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null) {
				if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].friend_status == "0") {
					SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleResultAllView().gameObject.SetActive(true);
					SingletonMonoBehaviourFast<BattleResultAllView>.Instance.GetFollowPanel().GetComponent<BattleFriendFollowPanel>().Init();
					SingletonMonoBehaviourFast<BattleResultAllView>.Instance.GetFriendCharaSprite().GetComponent<BattleUnitDetailTexture>().Init(QuestDungeonApplication._localData.friend_info[0].unit_info[0],
					                                          QuestDungeonApplication._localData.contents_list,
					                                          string.Empty);
					
					SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().SetActive(true);
					// Builds a standalone friend character under the character manager at a fixed
					// position, marks it as a friend, gives it 1 HP and full alpha, and sets it to
					// Standby. Camera depth 2 puts the character camera's view in front.
					SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara = new GameObject();
					SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.transform.parent = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.transform;
					SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.transform.localPosition = new Vector3(-7.67f, -1.5f, 1f);
					BattleCharacterBase characterObject = SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.AddComponent<BattleCharacterPlayer>();
					characterObject._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0];
					characterObject._battleHeaderIcon = null;
					characterObject._battleCharacterManager = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance;
					characterObject.Init();
					characterObject._battleParameter._isFriend = true;
					SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.GetComponent<BattleCharacterBase>()._characterStateMotionList[1].transform.localPosition = new Vector3(0f,50f,0f);
					
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().depth = 2;
					SingletonMonoBehaviourFast<BattleResultAllView>.Instance._friendChara.GetComponent<BattleCharacterBase>().ChangeState((int)BattleCharacterBase.ENUM_COMMAND_STATE.Standby);
					characterObject._battleParameter._hp = 1;
					characterObject._CharaAlpha = 1;
					
					// A temporary player object is built only to read the hero id. Its motion
					// objects release their movie resources and are destroyed, and then the object
					// itself is destroyed.
					GameObject useCriObject = new GameObject("hero");
					useCriObject.transform.parent = gameObject.transform;
					useCriObject.transform.localPosition = Vector3.zero;
					
					BattleCharacterBase useCriPlayer = useCriObject.AddComponent<BattleCharacterPlayer>();
					useCriPlayer._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[0].unit_info[0];
					
					useCriPlayer.Init();
					string heroId = useCriPlayer.GetHeroID();
						
					foreach(GameObject stateMotionController in useCriObject.GetComponent<BattleCharacterBase>()._characterStateMotionList)
					{
						if (stateMotionController != null)
						{
							stateMotionController.GetComponent<CriManaPlayManager>().DestroyResource();
							GameObject.Destroy(stateMotionController);
						}
					}
					GameObject.Destroy(useCriObject);
	
					
					// The sprites are laid out along x at 300 + i + Random.Range(1,150); the
					// integer overload excludes 150, giving a jitter of 1 to 149. i starts at 200
					// and grows by 200 for each sprite. With two deck slots, the hero sits near x
					// 501–649, the slots near 701–849 and 901–1049, and the friend near 1101–1249.
					int i = 200;
					
					for (int cnt = 0; cnt < Api.QuestDungeonEndApplication._localData.deck_info[0].deck_detail.Count; cnt++)
					{
						// In the first pass the hero's run sprite is added before the first deck
						// unit, so the hero leads the row.
						if (cnt == 0)
						{
							GameObject CharaSpriteObject = Instantiate(SingletonMonoBehaviourFast<BattleResultAllView>.Instance._CharaSpriteBase) as GameObject;
							CharaSpriteObject.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().transform;
							CharaSpriteObject.transform.localScale = new Vector3(1f, 1f, 1f);
							CharaSpriteObject.transform.localPosition = new Vector3(300 + i + UnityEngine.Random.Range(1,150), 80, 0);
						
							string resName = Helper.ContentsHandler.CriLocalFilePath(
							                                                         heroId,
							                                                         ((int)FILE_TYPE_ID.MAIN_CHARACTOR).ToString(), 
							                                                         QuestDungeonApplication._localData.contents_list,
							                                                         UnitMotionType.Run.ToString()
							                                                         );
								
							// The 4x4 texture is a placeholder: LoadImage resizes it to the loaded
							// image, and Apply(true, true) uploads it and makes it no longer
							// readable from script.
							Texture2D characterSprite = new Texture2D(4, 4, Helper.TextureFormatHelper.TextureFormat(), false, false);
							
							byte[] bytes = Helper.ContentsHandler.GetBinaryLocalLoad(resName);
								
							characterSprite.LoadImage(bytes);
							characterSprite.Apply(true, true);
							
							CharaSpriteObject.GetComponent<UITexture>().mainTexture = characterSprite;

							SingletonMonoBehaviourFast<BattleResultAllView>.Instance._CharaSpriteList.Add(CharaSpriteObject);
							
							i += 200;
						}
						// Each deck slot's first unit from the end-of-quest data gets a run
						// sprite; the file lookup still uses the quest data's contents list.
						GameObject CharaSprite = Instantiate(SingletonMonoBehaviourFast<BattleResultAllView>.Instance._CharaSpriteBase) as GameObject;
						CharaSprite.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().transform;
						CharaSprite.transform.localScale = new Vector3(1f, 1f, 1f);
						CharaSprite.transform.localPosition = new Vector3(300 + i + UnityEngine.Random.Range(1,150), 80, 0);
						
						string resName2 = Helper.ContentsHandler.CriLocalFilePath(
						                                                           Api.QuestDungeonEndApplication._localData.deck_info[0].deck_detail[cnt].unit_info[0].unit_id,
						                                                           ((int)FILE_TYPE_ID.MAIN_CHARACTOR).ToString(), 
						                                                           QuestDungeonApplication._localData.contents_list,
						                                                           UnitMotionType.Run.ToString()
						                                                           );
						
						Texture2D characterSprite2 = new Texture2D(4, 4, Helper.TextureFormatHelper.TextureFormat(), false, false);
						
						byte[] bytes2 = Helper.ContentsHandler.GetBinaryLocalLoad(resName2);
						
						characterSprite2.LoadImage(bytes2);
						characterSprite2.Apply(true, true);
						
						CharaSprite.GetComponent<UITexture>().mainTexture = characterSprite2;
						
						SingletonMonoBehaviourFast<BattleResultAllView>.Instance._CharaSpriteList.Add(CharaSprite);

						i += 200;
					}

					// The friend's run sprite closes the row. It uses the end-of-quest friend
					// data, which must have at least one friend with a unit.
					GameObject CharaSpriteSupport = Instantiate(SingletonMonoBehaviourFast<BattleResultAllView>.Instance._CharaSpriteBase) as GameObject;
					CharaSpriteSupport.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.GetFollowWindow().transform;
					CharaSpriteSupport.transform.localScale = new Vector3(1f, 1f, 1f);
					CharaSpriteSupport.transform.localPosition = new Vector3(300 + i + UnityEngine.Random.Range(1,150), 80, 0);
					
					string resName3 = Helper.ContentsHandler.CriLocalFilePath(
					                                                           Api.QuestDungeonEndApplication._localData.friend_info[0].unit_info[0].unit_id,
					                                                           ((int)FILE_TYPE_ID.MAIN_CHARACTOR).ToString(), 
					                                                           QuestDungeonApplication._localData.contents_list,
					                                                           UnitMotionType.Run.ToString()
					                                                           );
					
					Texture2D characterSprite3 = new Texture2D(4, 4, Helper.TextureFormatHelper.TextureFormat(), false, false);
					
					byte[] bytes3 = Helper.ContentsHandler.GetBinaryLocalLoad(resName3);
					
					characterSprite3.LoadImage(bytes3);
					characterSprite3.Apply(true, true);
					CharaSpriteSupport.GetComponent<UITexture>().mainTexture = characterSprite3;
					
					SingletonMonoBehaviourFast<BattleResultAllView>.Instance._CharaSpriteList.Add(CharaSpriteSupport);
				
					// This path plays the black-in animation, while the paths without the follow
					// window play the black-out animation.
					_forwardBlackOutBG.SetActive(true);
					_forwardBlackOutBG.GetComponent<Animator>().Play("BattleForwardBlackInAnimation");
				}
				else
				{
					// Without the follow window the finish id becomes QUEST_CLEAR, so a later
					// BattleFinishLoadScene call unloads the cue sheets and leaves the quest.
					_battleFinishID = BATTLE_FINISH_ID.QUEST_CLEAR;
					
					_forwardBlackOutBG.SetActive(true);
					_forwardBlackOutBG.GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
				}
			} else {
				_battleFinishID = BATTLE_FINISH_ID.QUEST_CLEAR;
				
				_forwardBlackOutBG.SetActive(true);
				_forwardBlackOutBG.GetComponent<Animator>().Play("BattleForwardBlackOutAnimation");
			}
		}
			
		/// <summary>
		/// Scans the contents list for battle-background or sound-movie entries and fills table
		/// slots by exact org_name match. Each path is the download folder, a "/", and the
		/// unescaped file_path; for example "a%20b.usm" becomes ".../a b.usm". When names repeat,
		/// the last entry wins.
		/// </summary>
		private void InitManaPlayerFilePath() {
			foreach(ContentsEntity.Contents item in Api.QuestDungeonApplication._localData.contents_list) {
				if(item.file_type_id == ((int)FILE_TYPE_ID.BATTLE_BG).ToString()
				   || item.file_type_id == ((int)FILE_TYPE_ID.SOUND_MOVIE).ToString()
				   ) {
					if(item.org_name == "action.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.ACTION] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "actionImpossible.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.CHARA_DEATH] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "battle_start.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_START] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "battle_start_2.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_START_BOSS] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					
					if(item.org_name == "arena_vs.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_ARENA_VERSUS] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "arena_fight.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_ARENA_FIGHT] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "arena_finish.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_ARENA_FINISH] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					
					// The same org_name fills both the raid result slot and the raid clear slot,
					// so the two point to one movie.
					if(item.org_name == "abyss_result_logo.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_RAID_RESULT] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "abyssstart.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_RAID_SUMMON] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "abyssstart2.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_RAID_RETRY] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "abyss_result_logo.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_RAID_CLEAR] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					
					if(item.org_name == "finish.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.FINISH] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					
					if(item.org_name == "hiteffect_r_big.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.HIT_RED_BIG] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "hiteffect_r_small.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.HIT_RED_SMALL] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "hiteffect_g_big.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.HIT_GREEN_BIG] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "hiteffect_g_small.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.HIT_GREEN_SMALL] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "hiteffect_b_big.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.HIT_BLUE_BIG] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "hiteffect_b_small.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.HIT_BLUE_SMALL] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					
					if(item.org_name == "limitbreakTelop.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.LIMIT_BREAK_TELOP] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					
					if(item.org_name == "questclear_logo.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.QUEST_CLEAR] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "battleclear_logo.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_CLEAR] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					if(item.org_name == "result_lvup.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.RESULT_LEVEL_UP] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					
					if(item.org_name == "youLose.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.YOU_LOSE] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
					
					if(item.org_name == "dissim_character.usm") {
						_manaPlayerFilePath[(int)BATTLE_MANAPLAYER_ID.BATTLE_HEADER_POSSESION_EFFECT] = StreamingAssetsHelper.GetDownLoadPath()+"/"+WWW.UnEscapeURL(item.file_path);
					}
				}
			}
		}

		/// <summary>
		/// Callback for the missing-data popups in Start; it records "04_Battle" as the before key
		/// and goes through the loading scene to 01_Start.
		/// </summary>
		public void OnErrorStart() {
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", "04_Battle");
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "01_Start");
			
			SceneManager.NextSceneRedirect("99_Loading");
		}

		/// <summary>
		/// Battle outcome read by BattleFinishLoadScene: RETIRE and QUEST_CLEAR leave the quest,
		/// ONE_BATTLE_CLEAR_RETURN_DUNGEON goes back to the dungeon, and NONE does nothing.
		/// </summary>
		public enum BATTLE_FINISH_ID
		{
			NONE = 0,
			RETIRE = 1,
			QUEST_CLEAR = 2,
			ONE_BATTLE_CLEAR_RETURN_DUNGEON = 3,
		}

		/// <summary>
		/// Each value is an index into _manaPlayerFilePath, whose length is the member count.
		/// Values must therefore stay contiguous from 0, or an index will fall outside the array.
		/// </summary>
		public enum BATTLE_MANAPLAYER_ID
		{
			ACTION = 0,
			CHARA_DEATH = 1,
			BATTLE_START = 2,
			BATTLE_START_BOSS = 3,
			BATTLE_RAID_RESULT = 4,
			BATTLE_RAID_SUMMON = 5,
			BATTLE_RAID_RETRY = 6,
			BATTLE_RAID_CLEAR = 7,
			FINISH = 8,
			HIT_RED_BIG = 9,
			HIT_RED_SMALL = 10,
			HIT_GREEN_BIG = 11,
			HIT_GREEN_SMALL = 12,
			HIT_BLUE_BIG = 13,
			HIT_BLUE_SMALL = 14,
			HIT_NORMAL_BIG = 15,
			HIT_NORMAL_SMALL = 16,
			LIMIT_BREAK_TELOP = 17,
			QUEST_CLEAR = 18,
			BATTLE_CLEAR = 19,
			RESULT_LEVEL_UP = 20,
			YOU_LOSE = 21,
			BATTLE_HEADER_POSSESION_EFFECT = 22,
			BATTLE_ARENA_VERSUS = 23,
			BATTLE_ARENA_FIGHT = 24,
			BATTLE_ARENA_FINISH = 25,
		}
	}
}

/*
 * Sets up a battle scene and decides whether a character is blocked from acting. Init clears the
 * turn indices, sets the turn limit, prepares a start movie chosen by mode (raid, auto battle or
 * quest action type), builds the background sprite, hides the sequence UI, and finally moves
 * _state on to OPEN_SCENE, or to BATTLE_VS_PLAY after a half-second delay in auto battle.
 * CheckActionDisable inspects the actor at _NowBattleTurnCharacter in the action priority list,
 * while CheckActionDisableCommand inspects the player at _SelectCharacterID. Both test status bit
 * 32 before bit 16, play a voice, spawn floating text and return true when the character cannot
 * act.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using ButtonManager;
using Api;

namespace ViewLogic
{
	public partial class BattleSequenceControl :  SingletonMonoBehaviourFast<BattleSequenceControl> 
	{
		/// <summary>
		/// Main battle camera; Init deactivates it along with the start-movie camera.
		/// </summary>
		[SerializeField]
		private Camera _camera = null;
		[SerializeField]
		private Camera _startmovieCamera = null;
		/// <summary>
		/// Its SpriteRenderer receives the background texture in Init, and GetBGSprite hands the
		/// object out.
		/// </summary>
		[SerializeField]
		private GameObject _bgSprite = null;
		/// <summary>
		/// Marker that Init places beside the first living player and animates, though Init
		/// deactivates it again before returning.
		/// </summary>
		[SerializeField]
		private GameObject _FocusObject = null;
		[SerializeField]
		private GameObject _feeder = null;
		
		/// <summary>
		/// Index into BattleCharacterManager._playerObjectList read by CheckActionDisableCommand;
		/// Init resets it to 0.
		/// </summary>
		public int _SelectCharacterID = 0;

		/// <summary>
		/// Index into BattleCharacterManager._ActionPriorityList read by CheckActionDisable; Init
		/// resets it to 0.
		/// </summary>
		public int _NowBattleTurnCharacter = 0;

		public float _TapTime;

		/// <summary>
		/// Init sets this to SCENE_INIT first and then to OPEN_SCENE, or to BATTLE_VS_PLAY after a
		/// 0.5 s delay when the battle comes from auto battle.
		/// </summary>
		public BATTLE_SEQUENCE_STATE _state = BATTLE_SEQUENCE_STATE.NONE;
		public BATTLE_SEQUENCE_STATE _stateBlackOutAfter = BATTLE_SEQUENCE_STATE.NONE;
		
		/// <summary>
		/// Created anew on every Init call from the movie prefab and kept with its renderer
		/// disabled after Prepare.
		/// </summary>
		private GameObject _BattleStartMovie;
		public GameObject _BattleActionMovie;
		private GameObject _BattleFinishMovie;
		
		private const float _cameraInTimeConst = 4f;
		public List<float> _cameraInTime = new List<float>();
		public List<float> _cameraInTimeCount = new List<float>();

		/// <summary>
		/// Current limit-break movie instance; PrepareLimitBreakMovie hands any previous one to its
		/// play manager for destruction before replacing it.
		/// </summary>
		private GameObject _BattleLimitBreakTelop;

		public int _turnCount = 1;

		private bool _disconnect = false;
		
		private float _connectRetry = 0f;
		
		public float _ActionCharaWaitTime = 0;
		
		/// <summary>
		/// Raid-only voice timing set by Init: 1.6 when RaidBossButtonManager._sceneState is 1,
		/// otherwise 8.
		/// </summary>
		private bool _startRaidVoice = true;
		private float _startRaidVoiceTime = 0f;

		#region 状態戻しパラメータ
		public int _enemyDescriptionCount;
		#endregion

		/// <summary>
		/// Set only on the raid path of Init: parsed from max_turn, or 5 when max_turn is null, and
		/// forced to 5 when BattleView._strengthPerTurn is set. Outside raids Init leaves the
		/// previous value in place.
		/// </summary>
		public int _limitTurn = 0;

		/// <summary>
		/// Init resets this flag and _battleVersusResult ("0") only on the auto-battle path.
		/// </summary>
		public bool _arenaApiFlag = false;
		public string _battleVersusResult;

		/// <summary>
		/// Gets the battle background.
		/// </summary>
		/// <returns>The battle background.</returns>
		public GameObject GetBGSprite()
		{
			return _bgSprite;
		}
		
		/// <summary>
		/// Gets the focus object.
		/// </summary>
		/// <returns>The focus object.</returns>
		public GameObject GetFocusObject()
		{
			return _FocusObject;
		}

		/// <summary>
		/// Prepares the limit break movie.
		/// </summary>
		public void PrepareLimitBreakMovie()
		{
			// Releases the existing telop through SetDestroyGameObject and clears the reference,
			// so each call leaves exactly one prepared instance held here.
			if (_BattleLimitBreakTelop != null)
			{
				_BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().SetDestroyGameObject(_BattleLimitBreakTelop);	
				_BattleLimitBreakTelop = null;
			}

			// Uses the same movie prefab as the start movie but sits at z -4 instead of -11,
			// loops, and plays path entry 17; Init must run on the play manager before any setter.
			_BattleLimitBreakTelop = Instantiate (Resources.Load ("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
			_BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().Init();
			_BattleLimitBreakTelop.transform.parent = gameObject.transform;
			_BattleLimitBreakTelop.transform.localPosition = new Vector3(-7.84f, -1.78f, -4f);
			_BattleLimitBreakTelop.transform.localScale = new Vector3(1.17f, 2.08f, 1f);
			_BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
			_BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().SetLoop(true);
			_BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[17].ToString());
			_BattleLimitBreakTelop.GetComponent<CriManaPlayManager>().Prepare();
			// Prepared but invisible; nothing here enables the renderer, so showing the movie is
			// left to its caller.
			_BattleLimitBreakTelop.GetComponent<MeshRenderer>().enabled = false;
		}

		#region 初期化
		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init()
		{
			_ActionCharaWaitTime = 0f;
			_NowBattleTurnCharacter = 0;
			_SelectCharacterID = 0;
			_state = BATTLE_SEQUENCE_STATE.SCENE_INIT;

			//ターン数の決定
			if(BattleView._fromRaid){
				// max_turn arrives as a string; int.Parse throws FormatException on non-numeric
				// text, and a null value falls back to 5 turns.
				if(Api.RaidBossStartApplication._localData.max_turn != null)
				{
					_limitTurn = int.Parse(Api.RaidBossStartApplication._localData.max_turn);
				}else{
					_limitTurn = 5;
				}
				Debug.Log("最大ターン : " + _limitTurn);
			}
			
			// Takes the first player with hp above 0, offsets its position by the focus constants
			// and moves the marker there. If no player is alive, the marker keeps its old
			// position.
			foreach( var data in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
			{
				if(data._battleParameter._hp > 0)
				{
					var pos = data.gameObject.transform.localPosition;
					pos.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
					pos.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
					_FocusObject.transform.localPosition = pos;
					_FocusObject.GetComponent<Animator>().Play("FocusAnimation");
					_FocusObject.SetActive(true);
					break;
				}
				
			}		

			// Named "startmovie" and placed at z -11 under this object. Every mode below sets its
			// file before the single Prepare call.
			_BattleStartMovie = Instantiate (Resources.Load ("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
			_BattleStartMovie.GetComponent<CriManaPlayManager>().Init();
			_BattleStartMovie.name ="startmovie";
			_BattleStartMovie.transform.parent = gameObject.transform;
			_BattleStartMovie.transform.localPosition = new Vector3(-7.84f, -1.78f, -11f);
			_BattleStartMovie.transform.localScale = new Vector3(1.17f, 2.08f, 1f);
			_BattleStartMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
			//レイド用に変更
			if(BattleView._fromRaid){
				// Raid scene state 1 selects path entry 6 with voice time 1.6; any other state
				// selects entry 5 with 8.
				if(ButtonManager.RaidBossButtonManager._sceneState == 1){
					_startRaidVoice = true;
					_startRaidVoiceTime = 1.6f;
					_BattleStartMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[6].ToString());
				}
				else{
					_startRaidVoice = true;
					_startRaidVoiceTime = 8f;
					_BattleStartMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[5].ToString());
				}
			}else if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle){
				// Auto battle alone switches the start movie to additive mode and uses path entry
				// 23.
				_BattleStartMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(true);
				_BattleStartMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[23].ToString());
			}else{
				// action_type_id of the quest step at QuestDungeonView._nowStepBackup is parsed as
				// an int: 1 selects path entry 3, and any other number selects entry 2.
				if(int.Parse(QuestDungeonApplication._localData.quest_data[QuestDungeonView._nowStepBackup].action_type_id) == 1)
				{
					_BattleStartMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[3].ToString());
				}else{
					_BattleStartMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[2].ToString());
				}
			}
			_BattleStartMovie.GetComponent<CriManaPlayManager>().Prepare();
			// The movie is prepared but hidden here, so Init shows no frame of it.
			_BattleStartMovie.GetComponent<MeshRenderer>().enabled = false;

			//背景
			string bgID = QuestDungeonApplication._localData.battle_bg_id;			
			SpriteRenderer bgSp = _bgSprite.GetComponent<SpriteRenderer>();
			//bg差し替え処理
			Texture2D unitTexture;
			if(BattleView._fromRaid)
			{
				// Raid battles load the texture by raid_info.battle_bg_id with the literal kind
				// 381, while other battles use bgID with the BATTLE_BACKGROUND kind. Both request
				// 282 by 501.
				unitTexture = ContentsHandler.UnitTextueMaterial(RaidBossStartApplication._localData.raid_info.battle_bg_id,381.ToString(),QuestDungeonApplication._localData.contents_list,282,501);
			}else{
				unitTexture = ContentsHandler.UnitTextueMaterial(bgID,((int)eKindOfContents.BATTLE_BACKGROUND).ToString(),QuestDungeonApplication._localData.contents_list,282,501);
			}
			// Covers the whole texture with a bottom-left pivot (Vector2.zero). The sprite is
			// named after the quest bgID even when the raid id supplied the texture.
			bgSp.sprite = Sprite.Create(unitTexture, new Rect(0,0,unitTexture.width,unitTexture.height), Vector2.zero);
			bgSp.sprite.name = bgID;
			_bgSprite.transform.localPosition = new Vector3(-8.2665f,0.605f,1f);
			_bgSprite.transform.localScale = new Vector3(0.1045f,0.1045f,0f);
			// Stays hidden unless the auto-battle branch below turns it back on.
			_bgSprite.SetActive(false);
			
			//ターン内の説明シークエンス
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
			// The description panel is given its command-selection text while still configured,
			// then deactivated.
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");			
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.gameObject.SetActive(false);
			
			//フォーカス
			_FocusObject.SetActive(false);
			
			//キャラクター選択
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.gameObject.SetActive(false);
			
			
			//キャラの表示位置調整
			if(BattleView._fromRaid){
				// In raids every player and enemy is raised by 10 local units on y; the same
				// offset is applied to both lists so their relative placement is kept.
				for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
				{
					Vector3 pos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition;
					pos.y = pos.y + 10f;
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].transform.localPosition = pos;
				}
				for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
				{
					Vector3 pos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition;
					pos.y = pos.y + 10f;
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].transform.localPosition = pos;
				}
				// Overrides any max_turn value read earlier, so a strength-per-turn raid always
				// gets 5 turns.
				if(SingletonMonoBehaviourFast<BattleView>.Instance._strengthPerTurn){
					_limitTurn = 5;
				}
			}

			// Both cameras start off. The auto-battle branch enables the UI and background cameras
			// instead.
			_camera.gameObject.SetActive(false);
			_startmovieCamera.gameObject.SetActive(false);

			// Auto battle skips the opening scene: it shows the background and the versus view,
			// initialises BattleVersusView, and only changes state after the deferred call fires.
			// Until then _state remains SCENE_INIT.
			if(SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle)
			{
				_battleVersusResult = "0";
				_arenaApiFlag = false;
				
				SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera().gameObject.GetComponent<Camera>().enabled = true;
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBGCamera().gameObject.SetActive(true);
				_FocusObject.SetActive(false);
				_bgSprite.SetActive(true);
				SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleVersusView().SetActive(true);
				SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleVersusView().GetComponent<BattleVersusView>().Init();

				StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.5f, () =>
				{
					_state = BATTLE_SEQUENCE_STATE.BATTLE_VS_PLAY;
				}));
			}else{
				// Non-auto battles go straight to OPEN_SCENE.
				_state = BATTLE_SEQUENCE_STATE.OPEN_SCENE;
			}
		}

		/// <summary>
		/// Checks the action disable.
		/// </summary>
		/// <returns><c>true</c>, if action disable was checked, <c>false</c> otherwise.</returns>
		private bool CheckActionDisable()
		{
			//味方
			if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._isHero && 
					0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._heroParameter._hp &&
					(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._heroParameter._statusBit & 32u) != 0)
			{
				// Reached only for a living hero whose hero status has bit 32. The voice cue is
				// one of two fixed ids, picked by whether the first chara_info entry's chara_id is
				// "1".
				string _crien = string.Empty;
				if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString()){
					_crien = "1100020";
				}else{
					_crien = "1100030";
				}
				CriSoundEffectManager.unitVoicePlayCue(_crien,(int)eVoice.eVoice_confusion);
				
				// Converts the actor's local position to viewport coordinates and then to offsets
				// under the battle view. For example, viewport (0.75, 0.4) gives x
				// (0.75-0.5)*280+35 = 105 and y 0.4*500 = 200.
				Vector3 effCameraPos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localPosition);
				effCameraPos.x -= 0.5f;
				effCameraPos.x *= 280f;
				effCameraPos.y *= 500f;
				effCameraPos.x += 35f;
				
				// The telop is a new GameObject parented under the battle view at unit scale; the
				// added BattleDamageTextAnimation is initialised with the label and 8.
				GameObject damageTelop = new GameObject("paralyze");
				damageTelop.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
				damageTelop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				damageTelop.transform.localPosition = effCameraPos;
				damageTelop.AddComponent<BattleDamageTextAnimation>();
				damageTelop.GetComponent<BattleDamageTextAnimation>().Init("PARALYZE!", 8);
				return true;
			}
			else if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._isHero && 
					0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._heroParameter._hp &&
					(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._heroParameter._statusBit & 16u) != 0)
			{
				// Bit 16 is tested only after bit 32, so a hero with both bits shows PARALYZE!
				// alone.
				string _crien = string.Empty;
				if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString()){
					_crien = "1100020";
				}else{
					_crien = "1100030";
				}
				CriSoundEffectManager.unitVoicePlayCue(_crien,(int)eVoice.eVoice_confusion);

				Vector3 effCameraPos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localPosition);
				effCameraPos.x -= 0.5f;
				effCameraPos.x *= 280f;
				effCameraPos.y *= 500f;
				effCameraPos.x += 35f;
				
				GameObject damageTelop = new GameObject("swoon");
				damageTelop.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
				damageTelop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				damageTelop.transform.localPosition = effCameraPos;
				damageTelop.AddComponent<BattleDamageTextAnimation>();
				damageTelop.GetComponent<BattleDamageTextAnimation>().Init("SWOON!", 8);
				return true;
			}

			// A living hero with neither bit set may act. A hero with hp 0 or below does not
			// return here and falls through to the _battleParameter checks below.
			if(0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._heroParameter._hp &&
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._isHero)
			{
				return false;
			}

			//敵
			if((SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._battleParameter._statusBit & 32u) != 0)
			{
				// Voice choice: a unit with _unitInfo uses its unit_id. A monster whose file_id
				// starts with "2" uses its own file_id. In a raid the voice comes from the first
				// enemy's file_id with the death cue; otherwise sound effect 9701 plays.
				if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
				{
					CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.unit_id,(int)eVoice.eVoice_confusion);
				}else{
					string _fileid = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.file_id.Substring(0,1);
					if(_fileid == "2"){
						CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.file_id,(int)eVoice.eVoice_confusion);
					}else if(BattleView._fromRaid){
						CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._monsterInfo.file_id,(int)eVoice.eVoice_death);
					}
					else
					{
						CriSoundEffectManager.sePlayCue(9701);
					}
				}
				
				// Same viewport-to-UI mapping as for heroes, but the horizontal nudge depends on
				// the actor: units get +35, monsters -25, and raid monsters are pinned to x 0.
				Vector3 effCameraPos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localPosition);
				effCameraPos.x -= 0.5f;
				effCameraPos.x *= 280f;
				effCameraPos.y *= 500f;
				
				if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
				{
					effCameraPos.x += 35f;
				}
				else
				{
					effCameraPos.x -= 25f;
					if(BattleView._fromRaid){
						effCameraPos.x = 0f;
					}
				}
				
				GameObject damageTelop = new GameObject("para");
				damageTelop.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
				damageTelop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				damageTelop.transform.localPosition = effCameraPos;
				damageTelop.AddComponent<BattleDamageTextAnimation>();
				damageTelop.GetComponent<BattleDamageTextAnimation>().Init("PARALYZE!", 8);
				return true;
			}
			else if((SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._battleParameter._statusBit & 16u) != 0)
			{
				// Mirrors the bit-32 branch for bit 16, differing only in the object name and the
				// SWOON! label.
				if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
				{
					CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo.unit_id,(int)eVoice.eVoice_confusion);
				}else{
					string _fileid = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.file_id.Substring(0,1);
					if(_fileid == "2"){
						CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._monsterInfo.file_id,(int)eVoice.eVoice_confusion);
					}else if(BattleView._fromRaid){
						CriSoundEffectManager.unitVoicePlayCue(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[0]._monsterInfo.file_id,(int)eVoice.eVoice_death);
					}
					else
					{
						CriSoundEffectManager.sePlayCue(9701);
					}
				}
				
				Vector3 effCameraPos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter].transform.localPosition);
				effCameraPos.x -= 0.5f;
				effCameraPos.x *= 280f;
				effCameraPos.y *= 500f;
				
				if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._ActionPriorityList[_NowBattleTurnCharacter]._unitInfo != null)
				{
					effCameraPos.x += 35f;
				}
				else
				{
					effCameraPos.x -= 25f;
					if(BattleView._fromRaid){
						effCameraPos.x = 0f;
					}
				}
				
				GameObject damageTelop = new GameObject("swoon");
				damageTelop.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
				damageTelop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
				damageTelop.transform.localPosition = effCameraPos;
				damageTelop.AddComponent<BattleDamageTextAnimation>();
				damageTelop.GetComponent<BattleDamageTextAnimation>().Init("SWOON!", 8);
				return true;
			}
			
			// Neither status bit is set, so the actor may act.
			return false;
		}
		
		/// <summary>
		/// Checks the action disable command.
		/// </summary>
		/// <returns><c>true</c>, if action disable command was checked, <c>false</c> otherwise.</returns>
		private bool CheckActionDisableCommand()
		{
			//選択キャラクター
			BattleCharacterBase selectCharacter = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID];
			
			// A living hero is judged on _heroParameter bits; a fallen hero or any other player
			// character is judged on _battleParameter bits. Command-time checks play the guard
			// voice and nudge the text by +30 rather than +35.
			if(0 < selectCharacter._heroParameter._hp && selectCharacter._isHero)
			{
				// Example of placement: a viewport x of 0.5 maps to 0 and then 30, so the label
				// appears near the battle view's horizontal origin.
				if((selectCharacter._heroParameter._statusBit & 32u)  != 0)
				{
					Debug.Log("主人公-麻痺");
					
					string _crien = string.Empty;
					if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString()){
						_crien = "1100020";
					}else{
						_crien = "1100030";
					}
					CriSoundEffectManager.unitVoicePlayCue(_crien,(int)eVoice.eVoice_guard);
					
					Vector3 effCameraPos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(selectCharacter.transform.localPosition);
					effCameraPos.x -= 0.5f;
					effCameraPos.x *= 280f;
					effCameraPos.y *= 500f;
					effCameraPos.x += 30f;
					
					GameObject damageTelop = new GameObject("paralyze");
					damageTelop.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
					damageTelop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					damageTelop.transform.localPosition = effCameraPos;
					damageTelop.AddComponent<BattleDamageTextAnimation>();
					damageTelop.GetComponent<BattleDamageTextAnimation>().Init("PARALYZE!", 8);
					// Returning true tells the caller that the selected hero cannot take a
					// command; only one label is spawned per call.
					return true;
				}else if((selectCharacter._heroParameter._statusBit & 16u)  != 0){

					string _crien = string.Empty;
					if(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString()){
						_crien = "1100020";
					}else{
						_crien = "1100030";
					}
					CriSoundEffectManager.unitVoicePlayCue(_crien,(int)eVoice.eVoice_guard);
					
					Vector3 effCameraPos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(selectCharacter.transform.localPosition);
					effCameraPos.x -= 0.5f;
					effCameraPos.x *= 280f;
					effCameraPos.y *= 500f;
					effCameraPos.x += 30f;
					
					GameObject damageTelop = new GameObject("swoon");
					damageTelop.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
					damageTelop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					damageTelop.transform.localPosition = effCameraPos;
					damageTelop.AddComponent<BattleDamageTextAnimation>();
					damageTelop.GetComponent<BattleDamageTextAnimation>().Init("SWOON!", 8);
					return true;
				}
			}
			else
			{
				// For non-heroes the voice is always the unit's own unit_id, taken from _unitInfo;
				// no monster branch exists here.
				if((selectCharacter._battleParameter._statusBit & 32u)  != 0)
				{
					Debug.Log("ディズ-麻痺");
					CriSoundEffectManager.unitVoicePlayCue(selectCharacter._unitInfo.unit_id,(int)eVoice.eVoice_guard);

					Vector3 effCameraPos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(selectCharacter.transform.localPosition);
					effCameraPos.x -= 0.5f;
					effCameraPos.x *= 280f;
					effCameraPos.y *= 500f;
					effCameraPos.x += 30f;
					
					GameObject damageTelop = new GameObject("paralyze");
					damageTelop.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
					damageTelop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					damageTelop.transform.localPosition = effCameraPos;
					damageTelop.AddComponent<BattleDamageTextAnimation>();
					damageTelop.GetComponent<BattleDamageTextAnimation>().Init("PARALYZE!", 8);
					return true;
				}else if((selectCharacter._battleParameter._statusBit & 16u)  != 0){
					// Bit 16 is checked only when bit 32 is clear, matching the order used in
					// CheckActionDisable.
					CriSoundEffectManager.unitVoicePlayCue(selectCharacter._unitInfo.unit_id,(int)eVoice.eVoice_guard);
					
					Vector3 effCameraPos = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(selectCharacter.transform.localPosition);
					effCameraPos.x -= 0.5f;
					effCameraPos.x *= 280f;
					effCameraPos.y *= 500f;
					effCameraPos.x += 30f;
					
					GameObject damageTelop = new GameObject("swoon");
					damageTelop.transform.parent = SingletonMonoBehaviourFast<BattleButtonManager>.Instance._battleViewObject.transform;
					damageTelop.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					damageTelop.transform.localPosition = effCameraPos;
					damageTelop.AddComponent<BattleDamageTextAnimation>();
					damageTelop.GetComponent<BattleDamageTextAnimation>().Init("SWOON!", 8);
					return true;
				}			
			}
			
			// The selected character has neither status bit, so a command can be given.
			return false;
		}
		#endregion
	}
}

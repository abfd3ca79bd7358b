/*
 * Builds and runs the character side of a battle. Init destroys the previous cast, spawns a player
 * column from the deck and friend data and an enemy column from raid or quest data, and prepares
 * movies. ActionPriorityCalculate and ActionPriorityCalculateAddComboAttack turn both lists into
 * _ActionPriorityList, the turn order. Once Init sets _loadFinish, Update shakes or restores the
 * background camera, feeds the auto-battle queue to ThinkAction, and turns taps during target
 * selection into targets. FixedUpdate ticks auto-battle timers. The other public methods restore
 * the party, set up entry sprites, move cameras over enemies and refresh raid monster data.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ViewLogic
{
	/// <summary>
	/// Singleton scene component. Init fills its public character lists, and the rest of this class
	/// indexes them by position: player 0 is the leader slot and the only slot that can carry the
	/// hero.
	/// </summary>
	public class BattleCharacterManager : SingletonMonoBehaviourFast<BattleCharacterManager>
	{
		/// <summary>
		/// Main battle camera. Tap rays are cast from it, Init records its rest position, and it
		/// zooms between enemies during enemy descriptions.
		/// </summary>
		[SerializeField]
		private Camera _camera;

		/// <summary>
		/// Background camera. It is the one ShakeBgCamera jitters, and it follows the main camera
		/// during enemy descriptions.
		/// </summary>
		[SerializeField]
		private Camera _bgCamera;

		[SerializeField]
		private GameObject _BackGroundObject;

		[SerializeField]
		private GameObject _headerBG;

		/// <summary>
		/// Template that Init clones once per player, only in battles without a hero.
		/// </summary>
		[SerializeField]
		private GameObject _attackCharaAnimationObjectBase;

		public Api.QuestDungeonEntity.UnitInfo _FinishCharaInfo;

		/// <summary>
		/// Created at most once by Init, and only outside raid with hero data. Because creation is
		/// guarded by a null check, later Init calls reuse the same object.
		/// </summary>
		public GameObject _headerPossesionEffect;

		/// <summary>
		/// Seconds of background-camera shake left. ShakeBgCamera sets it and Update counts it down
		/// by Time.deltaTime, jittering the camera until it reaches zero.
		/// </summary>
		private float _shakeBgCameraTime;

		/// <summary>
		/// Rest position of the background camera. Update returns the camera here after a shake,
		/// and SetCameraForDescriptionEnemy returns it here on clear.
		/// </summary>
		public Vector3 _bgCameraBackupPosition;

		/// <summary>
		/// Main camera rest position, captured by Init from the camera's local position and
		/// restored by SetCameraForDescriptionEnemy when clear is passed.
		/// </summary>
		public Vector3 _cameraBackupPosition;

		private bool _isLoadingFileCheck;

		/// <summary>
		/// Gate for Update. Init sets it false at the start of its rebuild and true only after
		/// every character, movie and effect has been created.
		/// </summary>
		public bool _loadFinish;

		/// <summary>
		/// Player side in spawn order: deck members first, then friend units. Each object's name is
		/// its index in this list, and tap handling and _SelectCharacterID rely on that index.
		/// </summary>
		public List<BattleCharacterBase> _playerObjectList = new List<BattleCharacterBase>();

		/// <summary>
		/// Enemy side in spawn order. The objects are named "enemy1", "enemy2" and so on, and tap
		/// handling matches those names against the hit collider's name.
		/// </summary>
		public List<BattleCharacterBase> _enemyObjectList = new List<BattleCharacterBase>();

		/// <summary>
		/// Turn order produced by ActionPriorityCalculate. Outside raid, an attacker with several
		/// combo hits appears several times in a row.
		/// </summary>
		public List<BattleCharacterBase> _ActionPriorityList = new List<BattleCharacterBase>();

		/// <summary>
		/// Set at the end of Init in auto battle. Until then, FixedUpdate advances no character
		/// timers.
		/// </summary>
		private bool _pvpPrioritySetted;

		/// <summary>
		/// Labels that SetCameraForDescriptionEnemy positions by enemy index and
		/// ClearEnemyDescription destroys.
		/// </summary>
		private List<GameObject> _enemyDescriptionTextList = new List<GameObject>();

		[SerializeField]
		private GameObject _tapDisableCollisionPanel;

		private int _isCriManaLoadErrorCheckCount = 2;

		/// <summary>
		/// Auto-battle queue of characters ready to act. Update takes the head, calls ThinkAction
		/// and removes it. FixedUpdate stops advancing timers while three or more are queued, and
		/// pvpActionListDeleteChara removes a character from it.
		/// </summary>
		public List<BattleCharacterBase> _nowAutoBattleActionCharaList = new List<BattleCharacterBase>();

		/// <summary>
		/// True while the last character told to act, or the arrow wait before it, is still
		/// running. Update clears it only when the wait time is spent and no player or enemy
		/// reports _isActionNow.
		/// </summary>
		private bool _nowActionCharaWaiting;

		/// <summary>
		/// Auto-battle order: a copy of _ActionPriorityList in which Init shuffles each run of
		/// equal base AGI. FixedUpdate ticks the timer of every entry.
		/// </summary>
		private List<BattleCharacterBase> _pvpPriorityCharacterList = new List<BattleCharacterBase>();

		public Camera GetCamera()
		{
			return _camera;
		}

		public Camera GetBGCamera()
		{
			return _bgCamera;
		}

		public GameObject GetBackGroundForGlayOutObject()
		{
			return _BackGroundObject;
		}

		public GameObject GetHeaderBG()
		{
			return _headerBG;
		}

		public GameObject GetAttackCharaAnimationObjectBase()
		{
			return _attackCharaAnimationObjectBase;
		}

		/// <summary>
		/// Replaces the remaining shake rather than adding to it, so a shorter call cuts an ongoing
		/// shake short.
		/// </summary>
		public void ShakeBgCamera(float time)
		{
			_shakeBgCameraTime = time;
		}

		public GameObject GetTapDisableCollisionPanel()
		{
			return _tapDisableCollisionPanel;
		}

		/// <summary>
		/// Rebuilds the whole battle cast. It may run again (RetryDownLoad ends by calling it), so
		/// it first destroys whatever a previous call created. The order below matters: the ID
		/// step, the death movies and ActionPriorityCalculate all read the freshly filled player
		/// and enemy lists.
		/// </summary>
		public void Init()
		{
			_loadFinish = false;
			// Captured on every call, so the main camera must be at its rest position when Init
			// runs; a call made during a zoom would store the zoomed position.
			_cameraBackupPosition = _camera.transform.localPosition;
			_FinishCharaInfo = null;

			_ActionPriorityList.Clear();

			// Teardown of the previous enemies. Every motion object except the one at index 1 has
			// its movie resource released and is destroyed. Then the raid attack movies are
			// cleared and the enemy object itself is destroyed.
			for (int a = 0; a < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; a++) {
				for (int i = 0, n = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [a]._characterStateMotionList.Count; i < n; i++) {
					if (i == 1) {
						continue;
					}
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [a]._characterStateMotionList [i].GetComponent<CriManaPlayManager> ().DestroyResource ();
					UnityEngine.Object.Destroy (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [a]._characterStateMotionList [i]);
				}
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [a].ClearRaidAttackUSM ();
				UnityEngine.Object.Destroy (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [a].gameObject);
			}
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Clear ();

			// Teardown of the previous players. Only the object at index 0 owns hero motion
			// movies, so only its _HeroStateMotionList is released, before each player's regular
			// motion list.
			for (int p = 0; p < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; p++) {
				if (p == 0) {
					for (int i = 0, n = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [p]._HeroStateMotionList.Count; i < n; i++) {
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [p]._HeroStateMotionList [i].GetComponent<CriManaPlayManager> ().DestroyResource ();
						UnityEngine.Object.Destroy (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [p]._HeroStateMotionList [i]);
					}
				}
				for (int i = 0, n = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [p]._characterStateMotionList.Count; i < n; i++) {
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [p]._characterStateMotionList [i].GetComponent<CriManaPlayManager> ().DestroyResource ();
					UnityEngine.Object.Destroy (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [p]._characterStateMotionList [i]);
				}
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [p].ClearRaidAttackUSM ();
				UnityEngine.Object.Destroy (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [p].gameObject);
			}
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Clear ();

			//味方キャラ設定
			Vector3 TmpPos = new Vector3 (
				                 BattleTypeConstFloats.CHARACTER_POS_X,
				                 BattleTypeConstFloats.CHARA_BASE_POS_Y + BattleTypeConstFloats.CHARACTER_SPACE_Y * 0.5f * (Api.QuestDungeonApplication._localData.deck_info [0].deck_detail.Count - 1), 0f);

			// Deck members are laid out top to bottom. The first y is raised by half the total
			// spread so the column is centred on CHARA_BASE_POS_Y, and each member then drops by
			// CHARACTER_SPACE_Y and by one unit in z. With three members, y runs base + space,
			// base, base - space, and z runs 0, -1, -2.
			for (int i = 0, n = QuestDungeonViewManager.QuestDungeonLocalData.deck_info [0].deck_detail.Count; i < n; i++) {
				int Num = _playerObjectList.Count;
				// The object is named after the index it will take in _playerObjectList; the tap
				// handler compares this name with the hit collider's name.
				GameObject battleCharaObject = new GameObject (Num.ToString ());
				battleCharaObject.transform.parent = base.gameObject.transform;
				battleCharaObject.transform.localPosition = TmpPos;

				BattleCharacterBase battleCharaScript = null;

				// The component type follows the battle mode. Both types are stored as
				// BattleCharacterBase, so the rest of Init treats them alike.
				if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
					battleCharaScript = battleCharaObject.AddComponent<BattleCharacterAgentPlayer> ();
				} else {
					battleCharaScript = battleCharaObject.AddComponent<BattleCharacterPlayer> ();
				}

				// Only the first slot can be the hero: never in raid, and otherwise only when the
				// dungeon data carries chara_info.
				if (i == 0) {
					if (BattleView._fromRaid) {
						battleCharaScript._isHero = false;
					} else if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info != null) {
						battleCharaScript._isHero = true;
					} else {
						battleCharaScript._isHero = false;
					}
				}

				//GameoverとBackボタン
				if (QuestDungeonView._parameterBackup != null) {
					// A non-null _parameterBackup supplies unit, weapon and aura data by slot
					// index. Without one, each member takes the first entry of its deck_detail
					// lists.
					battleCharaScript._unitInfo = QuestDungeonView._parameterBackup [i]._unitInfo;
					battleCharaScript._weaponInfo = QuestDungeonView._parameterBackup [i]._weaponInfo;
					battleCharaScript._auraInfo = QuestDungeonView._parameterBackup [i]._auraInfo;
				} else {
					battleCharaScript._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.deck_info [0].deck_detail [i].unit_info [0];
					battleCharaScript._weaponInfo = QuestDungeonViewManager.QuestDungeonLocalData.deck_info [0].deck_detail [i].weapon_info [0];
					battleCharaScript._auraInfo = QuestDungeonViewManager.QuestDungeonLocalData.deck_info [0].deck_detail [i].aura_info [0];
				}

				// Header icon i is bound to deck slot i, so the header icon list must be at least
				// as long as the deck plus the friend units.
				battleCharaScript._battleHeaderIcon = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager> ()._HeaderUnitIconList [i];
				battleCharaScript._battleCharacterManager = this;

				// Runs before the parameters below are decided. Whatever it places in
				// _battleParameter is discarded when a non-empty backup assigns its saved
				// parameter object.
				battleCharaScript.Init ();

				// A fresh battle marks slot 0 as leader. A restored battle takes the whole saved
				// parameter object, including the leader flag, and slot 0 also gets the saved hero
				// parameters and shows its limit break. An empty but non-null backup leaves the
				// freshly initialised values untouched.
				if (QuestDungeonView._parameterBackup == null) {
					if (i == 0) {
						battleCharaScript._battleParameter._isUnitLeader = true;
					}
				} else if (QuestDungeonView._parameterBackup.Count != 0) {
					battleCharaScript._battleParameter = QuestDungeonView._parameterBackup [i]._battleParameter;
					if (i == 0) {
						battleCharaScript._heroParameter = QuestDungeonView._parameterBackup [0]._heroBattleParameter;
						battleCharaScript._battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon> ().SetLimitBreak (battleCharaScript._battleParameter._LimitBreak);
					}
				}

				// Slot 0 fills the hero's HP and SP bars from the hero header icon when hero data
				// exists. Without hero data, the hero's HP is forced to 0 so the checks below
				// treat the hero as down. The unit's own icon bars are refreshed in both branches.
				if (i == 0) {
					if (Api.QuestDungeonApplication._localData.chara_info != null) {
						//主人公
						battleCharaScript.ChangeHeroHpImmediately (SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager> ()._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ());
						//主人公
						battleCharaScript.ChangeHeroSpImmediately (SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager> ()._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ());
					} else {
						Debug.Log ("主人公即死。。あぃぇぇぇぇぇー");
						battleCharaScript._heroParameter._hp = 0;
					}
					battleCharaScript.ChangeIconHpImmediately ();
					battleCharaScript.ChangeIconSpImmediately ();
				} else {
					battleCharaScript.ChangeIconHpImmediately ();
					battleCharaScript.ChangeIconSpImmediately ();
				}

				if (battleCharaScript._isHero) {
					battleCharaScript.SetHeroStatus ();
					battleCharaScript.SetBattleStatus ();
				} else {
					battleCharaScript.SetBattleStatus ();
				}

				_playerObjectList.Add (battleCharaScript);

				// The next member goes one spacing lower and one unit lower in z. The friend loop
				// starts from the position left here.
				TmpPos.y -= BattleTypeConstFloats.CHARACTER_SPACE_Y;
				TmpPos.z -= 1f;

				// A hero already at 0 HP, including the forced 0 above, starts with alpha 0 and
				// its first state movie playing on a visible renderer. The unit block below does
				// the same for a unit at 0 HP.
				if (battleCharaScript._heroParameter._hp <= 0) {
					battleCharaScript._alreadyDieHero = false;
					// Guarded by the count check because a unit without hero movies has an empty
					// _criManaMovieMaterialHeroStateList. The unit block below reads index 0
					// directly, so every unit needs at least one state movie.
					if (battleCharaScript._criManaMovieMaterialHeroStateList.Count > 0) {
						battleCharaScript._heroCharaAlpha = 0;
						battleCharaScript._criManaMovieMaterialHeroStateList [0].Play ();
						battleCharaScript._HeroStateMotionList [0].GetComponent<MeshRenderer> ().enabled = true;
					}
				}
				if (battleCharaScript._battleParameter._hp <= 0) {
					battleCharaScript._alreadyDieChara = false;
					battleCharaScript._CharaAlpha = 0;
					battleCharaScript._criManaMovieMaterialCharaStateList [0].Play ();
					battleCharaScript._characterStateMotionList [0].GetComponent<MeshRenderer> ().enabled = true;
				}
			}

			// Friend units follow the deck in _playerObjectList, starting at the current TmpPos.
			// Each takes its backup entry and its header icon at index _playerObjectList.Count,
			// the slot it is about to fill. Without a backup, it takes the first unit, weapon and
			// aura entry of friend_info[0].
			if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null) {
				for (int q = 0, n = QuestDungeonViewManager.QuestDungeonLocalData.friend_info [0].unit_info.Count; q < n; q++) {
					int Num = _playerObjectList.Count;
					GameObject battleCharaObject = new GameObject (Num.ToString ());
					battleCharaObject.transform.parent = base.gameObject.transform;
					battleCharaObject.transform.localPosition = TmpPos;

					BattleCharacterBase battleCharaScript = null;

					if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
						battleCharaScript = battleCharaObject.AddComponent<BattleCharacterAgentPlayer> ();
					} else {
						battleCharaScript = battleCharaObject.AddComponent<BattleCharacterPlayer> ();
					}

					if (QuestDungeonView._parameterBackup != null) {
						battleCharaScript._unitInfo = QuestDungeonView._parameterBackup [_playerObjectList.Count]._unitInfo;
						battleCharaScript._weaponInfo = QuestDungeonView._parameterBackup [_playerObjectList.Count]._weaponInfo;
						battleCharaScript._auraInfo = QuestDungeonView._parameterBackup [_playerObjectList.Count]._auraInfo;
					} else {
						battleCharaScript._unitInfo = QuestDungeonViewManager.QuestDungeonLocalData.friend_info [0].unit_info [0];
						battleCharaScript._weaponInfo = QuestDungeonViewManager.QuestDungeonLocalData.friend_info [0].weapon_info [0];
						battleCharaScript._auraInfo = QuestDungeonViewManager.QuestDungeonLocalData.friend_info [0].aura_info [0];
					}

					battleCharaScript._battleHeaderIcon = SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager> ()._HeaderUnitIconList [_playerObjectList.Count];
					battleCharaScript._battleCharacterManager = this;

					battleCharaScript.Init ();

					// A restored battle replaces the parameters and shows the saved limit break; a
					// fresh raid battle marks the unit as a friend instead.
					if (QuestDungeonView._parameterBackup != null) {
						if (QuestDungeonView._parameterBackup.Count != 0) {
							battleCharaScript._battleParameter = QuestDungeonView._parameterBackup [_playerObjectList.Count]._battleParameter;
							battleCharaScript._battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon> ().SetLimitBreak (battleCharaScript._battleParameter._LimitBreak);
						}
					} else if (BattleView._fromRaid) {
						battleCharaScript._battleParameter._isFriend = true;
					}
				
					if (battleCharaScript._isHero) {
						battleCharaScript.SetHeroStatus ();
						battleCharaScript.SetBattleStatus ();
					} else {
						battleCharaScript.SetBattleStatus ();
					}
					battleCharaScript.ChangeIconHpImmediately ();
					battleCharaScript.ChangeIconSpImmediately ();

					_playerObjectList.Add (battleCharaScript);

					// For a friend at 0 HP, the second check below sets _alreadyDieChara back to
					// false, starts its first state movie and enables its renderer.
					if (battleCharaScript._heroParameter._hp <= 0) {
						battleCharaScript._alreadyDieHero = true;
					}
					if (battleCharaScript._battleParameter._hp <= 0) {
						battleCharaScript._alreadyDieChara = true;
					}

					if (battleCharaScript._battleParameter._hp <= 0) {
						battleCharaScript._alreadyDieChara = false;
						battleCharaScript._criManaMovieMaterialCharaStateList [0].Play ();
						battleCharaScript._characterStateMotionList [0].GetComponent<MeshRenderer> ().enabled = true;
					}
				}
			}

			//ブレイクポイントモード敵設定
			if (BattleView._fromRaid) {
				// Raid enemies come from RaidBossStartApplication's monster list. The column is
				// centred the same way as the players. z starts at count + 1 and drops by one per
				// enemy, so with three enemies z runs 4, 3, 2, above the players' 0, -1, ...
				Debug.Log ("Raid Parameter Setting");
				//enemy キャラ 設定
				TmpPos = new Vector3 (
					BattleTypeConstFloats.ENEMY_POS_X,
					BattleTypeConstFloats.ENEMY_BASE_POS_Y + BattleTypeConstFloats.ENEMY_SPACE_Y * 0.5f * ((Api.RaidBossStartApplication._localData.monster_list.Count - 1)),
					(Api.RaidBossStartApplication._localData.monster_list.Count + 1));

				// Raid enemies always use BattleCharacterEnemy, even in auto battle.
				for (int i = 0, n = Api.RaidBossStartApplication._localData.monster_list.Count; i < n; i++) {
					GameObject battleCharaObject = new GameObject ("enemy" + (i + 1).ToString ());
					battleCharaObject.transform.parent = base.gameObject.transform;
					battleCharaObject.transform.localPosition = TmpPos;

					BattleCharacterEnemy battleCharaScript = null;

					battleCharaScript = battleCharaObject.AddComponent<BattleCharacterEnemy> ();

					// monster_size goes through float.Parse, so a non-numeric size throws here.
					// The size and the monster data are both set before the character's Init runs.
					battleCharaScript._sizeForUSM = float.Parse (Api.RaidBossStartApplication._localData.monster_list [i].monster_size);
					battleCharaScript._monsterInfo = Api.RaidBossStartApplication._localData.monster_list [i];
					battleCharaScript._battleCharacterManager = this;

					battleCharaScript.Init ();

					battleCharaScript.SetBattleStatus ();

					_enemyObjectList.Add (battleCharaScript);

					TmpPos.y -= BattleTypeConstFloats.ENEMY_SPACE_Y;
					TmpPos.z -= 1f;
				}
			} else {
				//enemy キャラ 設定
				TmpPos = new Vector3 (
					BattleTypeConstFloats.ENEMY_POS_X,
					BattleTypeConstFloats.ENEMY_BASE_POS_Y + BattleTypeConstFloats.ENEMY_SPACE_Y * 0.5f * ((QuestDungeonViewManager.QuestDungeonLocalData.quest_data [QuestDungeonView._nowStepBackup].monster_list.Count - 1)),
					(QuestDungeonViewManager.QuestDungeonLocalData.quest_data [QuestDungeonView._nowStepBackup].monster_list.Count + 1));

				// Quest enemies come from quest_data at QuestDungeonView._nowStepBackup. Placement
				// matches the raid branch, but auto battle uses BattleCharacterAgentEnemy.
				for (int i = 0, n = QuestDungeonViewManager.QuestDungeonLocalData.quest_data [QuestDungeonView._nowStepBackup].monster_list.Count; i < n; i++) {
					GameObject battleCharaObject = new GameObject ("enemy" + (i + 1).ToString ());
					battleCharaObject.transform.parent = base.gameObject.transform;
					battleCharaObject.transform.localPosition = TmpPos;

					BattleCharacterEnemy battleCharaScript = null;

					//enemy
					if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
						battleCharaScript = battleCharaObject.AddComponent<BattleCharacterAgentEnemy> ();
					} else {
						battleCharaScript = battleCharaObject.AddComponent<BattleCharacterEnemy> ();
					}

					battleCharaScript._sizeForUSM = float.Parse (QuestDungeonViewManager.QuestDungeonLocalData.quest_data [QuestDungeonView._nowStepBackup].monster_list [i].monster_size);
					battleCharaScript._monsterInfo = QuestDungeonViewManager.QuestDungeonLocalData.quest_data [QuestDungeonView._nowStepBackup].monster_list [i];
					battleCharaScript._battleCharacterManager = this;

					battleCharaScript.Init ();

					battleCharaScript.SetBattleStatus ();

					_enemyObjectList.Add (battleCharaScript);


					TmpPos.y -= BattleTypeConstFloats.ENEMY_SPACE_Y;
					TmpPos.z -= 1f;
				}

			}

			// Only in battles without a hero (raid, or no chara_info) does each player get _ID
			// equal to its list index. Each such player also gets its own clone of the attack
			// animation object, whose _ControlObject points back to that player.
			if (BattleView._fromRaid || QuestDungeonViewManager.QuestDungeonLocalData.chara_info == null) {
				//自身にインデックスを持たせる
				for (int i = 0; i < _playerObjectList.Count; i++) {
					_playerObjectList [i]._battleParameter._ID = i;
				}
				//ダメージ計算アニメーションスクリプトを割り当てる
				for (int i = 0; i < _playerObjectList.Count; i++) {
					GameObject attackCharaObject = UnityEngine.Object.Instantiate (_attackCharaAnimationObjectBase);
					_playerObjectList [i]._animationForRaidFighter = attackCharaObject;
					attackCharaObject.transform.parent = base.gameObject.transform;
					attackCharaObject.transform.localScale = new Vector3 (1, 1, 1);
					attackCharaObject.GetComponent<BattleRaidAttackCharaAnimationManager> ()._ControlObject = _playerObjectList [i];
				}
			}

			// Every player already at 0 HP gets a fresh looping death movie. Any previous movie is
			// first handed to SetDestroyGameObject. The new one is parented to the character,
			// offset 0.15 to the right, and set to additive mode at double speed from file path
			// entry 1. It is prepared but hidden by disabling its renderer.
			for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
				if (_playerObjectList [i]._battleParameter._hp <= 0) {
					if (_playerObjectList [i]._DeathMovie != null) {
						_playerObjectList [i]._DeathMovie.GetComponent<CriManaPlayManager> ().SetDestroyGameObject (_playerObjectList [i]._DeathMovie);
						_playerObjectList [i]._DeathMovie = null;
					}
					_playerObjectList [i]._DeathMovie = Instantiate (Resources.Load ("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;

					_playerObjectList [i]._DeathMovie.GetComponent<CriManaPlayManager> ().Init ();
					_playerObjectList [i]._DeathMovie.transform.parent = _playerObjectList [i].transform;
					_playerObjectList [i]._DeathMovie.transform.localPosition = new Vector3 (0.15f, 0, 0);
					_playerObjectList [i]._DeathMovie.transform.localScale = new Vector3 (BattleTypeConstFloats.CHARACTER_DEATH_MOVIE_SIZE, BattleTypeConstFloats.CHARACTER_DEATH_MOVIE_SIZE, 1);
					_playerObjectList [i]._DeathMovie.name = "DeathMovie";
					_playerObjectList [i]._DeathMovie.GetComponent<CriManaPlayManager> ().SetAdditiveMode (true);
					_playerObjectList [i]._DeathMovie.GetComponent<CriManaPlayManager> ().SetSpeed (2.0f);
					_playerObjectList [i]._DeathMovie.GetComponent<CriManaPlayManager> ().SetLoop (true);
					_playerObjectList [i]._DeathMovie.GetComponent<CriManaPlayManager> ().SetFileModeNew (BattleView._manaPlayerFilePath [1].ToString ());
					_playerObjectList [i]._DeathMovie.GetComponent<CriManaPlayManager> ().Prepare ();
					_playerObjectList [i]._DeathMovie.GetComponent<MeshRenderer> ().enabled = false;
				}
			}

			// First turn order for the new cast. In auto battle it is computed once more below,
			// after _loadFinish is set.
			ActionPriorityCalculate ();

			// Drops the selected target so no reference into the destroyed previous cast is kept.
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowTarget = null;

			if (!BattleView._fromRaid && QuestDungeonViewManager.QuestDungeonLocalData.chara_info != null) {
				if (_headerPossesionEffect == null) {
					// Built from the shared movie prefab at a fixed header offset and scale. It
					// loops additively from file path entry 22 and stays hidden until its renderer
					// is enabled elsewhere.
					_headerPossesionEffect = Instantiate (Resources.Load ("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;

					_headerPossesionEffect.GetComponent<CriManaPlayManager> ().Init ();
					_headerPossesionEffect.transform.parent = base.gameObject.transform;
					_headerPossesionEffect.transform.localPosition = new Vector3 (-8.18f, -0.88f, 0);
					_headerPossesionEffect.transform.localScale = new Vector3 (0.5f, 0.3f, 1);
					_headerPossesionEffect.name = "PossesionEffect";
					_headerPossesionEffect.GetComponent<CriManaPlayManager> ().SetAdditiveMode (true);
					_headerPossesionEffect.GetComponent<CriManaPlayManager> ().SetLoop (true);
					_headerPossesionEffect.GetComponent<CriManaPlayManager> ().SetFileModeNew (BattleView._manaPlayerFilePath [22]);
					_headerPossesionEffect.GetComponent<CriManaPlayManager> ().Prepare ();
					_headerPossesionEffect.GetComponent<MeshRenderer> ().enabled = false;
				}
			}

			// From here on, Update does its per-frame work.
			_loadFinish = true;
			_isLoadingFileCheck = true;

			//pvp行動順設定
			if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
				ActionPriorityCalculate ();
				// _pvpPriorityCharacterList is cleared first, so a second Init in auto battle
				// does not append another copy of every character.
				_pvpPriorityCharacterList.Clear ();
				for (int i = 0, n = _ActionPriorityList.Count; i < n; i++) {
					_pvpPriorityCharacterList.Add (_ActionPriorityList [i]);
				}

				//同じagiがあるか検索
				int equalAgi = 0;
				// Collects the index of every member of each equal-AGI run, in list order.
				// Example: base AGI [50, 40, 40, 40, 30] gives [1, 2, 3]. At i=1 the pair 40/40
				// adds 1 and 2; at i=2 equalAgi is already 40, so only 3 is added; the scan stops
				// when i + 2 reaches the count.
				List<int> oneIndex = new List<int> ();
				for (int i = 0; i < _pvpPriorityCharacterList.Count; i++) {
					int Agi1;
					//Heroかどうか
					if (_pvpPriorityCharacterList [i]._unitInfo != null) {
						Agi1 = int.Parse (_pvpPriorityCharacterList [i]._unitInfo.unit_agi);
					} else {
						Agi1 = int.Parse (_pvpPriorityCharacterList [i]._monsterInfo.agi);
					}

					int Agi2;
					//Heroかどうか
					if (_pvpPriorityCharacterList [i + 1]._unitInfo != null) {
						Agi2 = int.Parse (_pvpPriorityCharacterList [i + 1]._unitInfo.unit_agi);
					} else {
						Agi2 = int.Parse (_pvpPriorityCharacterList [i + 1]._monsterInfo.agi);
					}
					if (Agi1 == Agi2) {
						// A run's first index is added only when its value differs from the
						// previous run's value; later pairs in the same run add just their second
						// index.
						if (equalAgi != Agi1) {
							//【発見】同値の配列要素
							oneIndex.Add (i);
						}
						equalAgi = Agi1;
						//【発見】同値の配列要素
						oneIndex.Add (i + 1);  //同値の小さいほうのインデックス
					}
					// Ends the scan before i + 1 would step past the last element.
					if (i + 2 >= _pvpPriorityCharacterList.Count) {
						break;
					}
				}

				if (oneIndex.Count > 0) {
					Debug.Log ("同じAGIのきゃらいたよ");
					for (int foo = 0; foo < oneIndex.Count; foo++) {
						//Heroかどうか
						if (_pvpPriorityCharacterList [oneIndex [foo]]._unitInfo != null) {
							Debug.Log (" 同じ　" + _pvpPriorityCharacterList [oneIndex [foo]]._unitInfo.unit_name + " " + oneIndex [foo]);
						} else {
							Debug.Log (" 同じ " + _pvpPriorityCharacterList [oneIndex [foo]]._monsterInfo.name + " " + oneIndex [foo]);
						}
					}

					#region ソート
					// Snapshot of the order before shuffling. The shuffle reads from this copy
					// while writing into _pvpPriorityCharacterList, so earlier writes do not
					// disturb later reads.
					List<BattleCharacterBase> tmpCharacterList = new List<BattleCharacterBase> ();
					for (int foo = 0; foo < _pvpPriorityCharacterList.Count; foo++) {
						tmpCharacterList.Add (_pvpPriorityCharacterList [foo]);
					}

					// Walks oneIndex, increasing groupAgi for each further adjacent index with the
					// same AGI while oneGroupIndex holds the run's start. When the run ends,
					// positions oneGroupIndex through oneGroupIndex + groupAgi are shuffled. For
					// [1, 2, 3], groupAgi reaches 2 at foo = 1, positions 1 to 3 are shuffled, and
					// the next pass exits.
					int groupAgi = 0;
					int oneGroupIndex = oneIndex [0];
					for (int foo = 0; foo < oneIndex.Count; foo++) {
						//配列インデックスが1つ離れている場合は同値ソートの対象ではない。
						if (foo + 1 < oneIndex.Count) {
							// Consecutive indices belong to one run; a gap means the next index
							// starts a new run.
							if (oneIndex [foo + 1] == oneIndex [foo] + 1) {
								//後半は下の条件で抜ける
								int Agi1;
								//Heroかどうか
								if (_pvpPriorityCharacterList [oneIndex [foo]]._unitInfo != null) {
									Agi1 = int.Parse (_pvpPriorityCharacterList [oneIndex [foo]]._unitInfo.unit_agi);
								} else {
									Agi1 = int.Parse (_pvpPriorityCharacterList [oneIndex [foo]]._monsterInfo.agi);
								}

								int Agi2;
								//Heroかどうか
								if (_pvpPriorityCharacterList [oneIndex [foo + 1]]._unitInfo != null) {
									Agi2 = int.Parse (_pvpPriorityCharacterList [oneIndex [foo + 1]]._unitInfo.unit_agi);
								} else {
									Agi2 = int.Parse (_pvpPriorityCharacterList [oneIndex [foo + 1]]._monsterInfo.agi);
								}

								if (Agi1 == Agi2) {
									groupAgi++;
									if (foo + 2 >= oneIndex.Count) {
										Debug.Log ("list end pass");
									} else {
										//同じグループなので何もしない
										Debug.Log ("agi same continue");
										continue;
									}
								} else {
									Debug.Log ("agi different");
								}
								Debug.Log ("one group");
							} else if (groupAgi > 0) {
								// A gap after a run that already has members falls through, so
								// that run gets shuffled.
								Debug.Log ("index different but sameagi continue");
							} else {
								// A gap with nothing collected yet just moves the run start to the
								// next index.
								oneGroupIndex = oneIndex [foo + 1];
								Debug.Log ("index different");
								continue;
							}
						} else {
							Debug.Log ("exit");
							break;
						}

						// Indices of the current run; a start of 1 with groupAgi 2 gives [1, 2,
						// 3].
						List<int> tmpCharacterIntList = new List<int> ();
						for (int i = oneGroupIndex; i <= groupAgi + oneGroupIndex; i++) {
							tmpCharacterIntList.Add (i);
						}

						//比較する値全部がここを通ったら抜ける
						for (int i = 0, n = tmpCharacterIntList.Count; i < n; i++) {
							// Draws the run's members without replacement. Each position in turn
							// takes the snapshot entry at a randomly chosen remaining index, which
							// is then removed, so the run ends up as a random permutation of
							// itself.
							Debug.Log ("listcount = " + tmpCharacterIntList.Count);
							int Random = UnityEngine.Random.Range (0, tmpCharacterIntList.Count);
							Debug.Log ("random = " + Random);
							Debug.Log ("change " + (oneGroupIndex + i) + "  " + tmpCharacterIntList [Random]);
							_pvpPriorityCharacterList [oneGroupIndex + i] = tmpCharacterList [tmpCharacterIntList [Random]];
							tmpCharacterIntList.RemoveAt (Random);
						}
						Debug.Log ("グループグループ");
						// Leaves after the last index; otherwise resets the counter and starts the
						// next run at the following index.
						if (foo + 1 >= oneIndex.Count) {
							break;
						}
						groupAgi = 0;
						oneGroupIndex = oneIndex [foo + 1];
					}
					#endregion
				}

				//なんかNPE出るからとりあえず
				_pvpPrioritySetted = true;
				// From this point FixedUpdate ticks the timer of every entry. The log lists the
				// final order with each name and base AGI.
				for (int foo = 0; foo < _pvpPriorityCharacterList.Count; foo++) {
					//Heroかどうか
					if (_pvpPriorityCharacterList [foo]._unitInfo != null) {
						Debug.Log ("結果" + _pvpPriorityCharacterList [foo]._unitInfo.unit_name + " " + _pvpPriorityCharacterList [foo]._unitInfo.unit_agi);
					} else {
						Debug.Log ("結果" + _pvpPriorityCharacterList [foo]._monsterInfo.name + " " + _pvpPriorityCharacterList [foo]._monsterInfo.agi);
					}
				}
			}
		}

		/// <summary>
		/// Clears the static finish flag before the coroutine starts, so a true left over from an
		/// earlier download cannot end the wait at once.
		/// </summary>
		public void ReSetParameter()
		{
			Helper.ContentDownloadEngine._isLoadFin = false;
			StartCoroutine (RetryDownLoad ());
		}

		/// <summary>
		/// Redownloads the dungeon content list, then rebuilds the battle. The UI camera is
		/// switched off and a loading object is shown while waiting. If no object tagged
		/// ContentDownloadEngine exists, the wait is skipped and Init runs straight away.
		/// </summary>
		private IEnumerator RetryDownLoad()
		{
			bool isfin = true;

			if (SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera () == null) {
				Debug.LogError ("コンポーネントがないですよ");
			}

			SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera ().enabled = false;

			GameObject loadObj = Instantiate (Resources.Load ("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3 (0, -20, 0);
			GameObject obj = GameObject.FindGameObjectWithTag ("ContentDownloadEngine");
			if (obj != null) {
				obj.GetComponent<Helper.ContentDownloadEngine> ().MultipleDownload (
					Api.QuestDungeonApplication._localData.contents_list, false);
				// Yields once per frame until the download engine sets the static flag. The
				// yielded bool is an ordinary value, which Unity treats as a one-frame wait.
				while (!Helper.ContentDownloadEngine._isLoadFin) {
					yield return Helper.ContentDownloadEngine._isLoadFin == isfin;
				}
				// Reset so the next ReSetParameter, or any other waiter, starts from false.
				Helper.ContentDownloadEngine._isLoadFin = false;
			}
			SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera ().enabled = true;
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
			// Runs after the UI camera is back on and the loading object has been told to remove
			// itself.
			Init ();
		}

		/// <summary>
		/// Retire path: plays cue 9106, records RETIRE as the finish reason, and asks BattleView to
		/// load the finishing scene.
		/// </summary>
		private void ErrorGoMainQuest()
		{
			CriSoundManager.sePlayCue (9106);
			SingletonMonoBehaviourFast<BattleView>.Instance._battleFinishID = BattleView.BATTLE_FINISH_ID.RETIRE;
			SingletonMonoBehaviourFast<BattleView>.Instance.BattleFinishLoadScene ();
		}

		/// <summary>
		/// Does nothing until Init has finished. Each frame it then handles three things in order:
		/// background camera shake, the auto-battle action queue, and tap targeting.
		/// </summary>
		private void Update()
		{
			if (!_loadFinish) {
				return;
			}

			//ここで、いろいろ動くキャラのフレームが進む感じ
			if (_shakeBgCameraTime > 0) {
				// Jitter is picked fresh each frame around the saved rest position. Integer
				// Random.Range(-5, 5) gives -5 to 4, so each axis moves between -0.025 and +0.02.
				_shakeBgCameraTime -= Time.deltaTime;
				Vector3 positon = _bgCameraBackupPosition;
				positon.x += UnityEngine.Random.Range (-5, 5) * 0.005f;
				positon.y += UnityEngine.Random.Range (-5, 5) * 0.005f;
				// Outside a shake, the else branch puts the camera back at its rest position every
				// frame, except during BATTLE_ENEMY_DESCRIPTION, when SetCameraForDescriptionEnemy
				// moves it.
				_bgCamera.transform.localPosition = positon;
			} else if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state != BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_ENEMY_DESCRIPTION) {
				//次のアニメーションがスタートしたらカメラを元に戻す
				_bgCamera.transform.localPosition = _bgCameraBackupPosition;
			}

			// The auto-battle queue works as a two-state machine. When idle in
			// PLAYER_COMMAND_SELECT with no wait time left, the head of the queue gets
			// ThinkAction, is removed, and the manager switches to waiting. While waiting, the
			// wait time counts down only in PLAYER_COMMAND_SELECT. Waiting ends once that time is
			// spent and no player or enemy has _isActionNow set.
			if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
				if (_nowAutoBattleActionCharaList.Count > 0) {

					if (_nowActionCharaWaiting) {
						if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT) {
							SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime -= Time.deltaTime;
						}
						if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime > 0) {
							//矢印キャラ待ち時間
							return;
						}

						// breakf stays true only if no character on either side is still acting.
						bool breakf = true;
						for (int i = 0; i < _playerObjectList.Count; i++) {
							if (_playerObjectList [i]._isActionNow) {
								breakf = false;
							}
						}
						for (int i = 0; i < _enemyObjectList.Count; i++) {
							if (_enemyObjectList [i]._isActionNow) {
								breakf = false;
							}
						}

						if (breakf) {
							_nowActionCharaWaiting = false;
						}
					} else {
						if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state != BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT) {
							return;
						}
						if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._ActionCharaWaitTime > 0) {
							//矢印キャラ待ち時間
							_nowActionCharaWaiting = true;
							return;
						}

						// If the head is already acting, nothing happens this frame and it stays
						// queued.
						if (!_nowAutoBattleActionCharaList [0]._isActionNow) {
							//命令
							if (_nowAutoBattleActionCharaList [0]._unitInfo != null) {
								Debug.Log ("動くよ　" + _nowAutoBattleActionCharaList [0]._unitInfo.unit_name);
							} else {
								Debug.Log ("動くよ　" + _nowAutoBattleActionCharaList [0]._monsterInfo.name);
							}
							_nowAutoBattleActionCharaList [0].ThinkAction ();
							_nowActionCharaWaiting = true;
							//リストから消す
							_nowAutoBattleActionCharaList.Remove (_nowAutoBattleActionCharaList [0]);
						}
					}
				}
			}


			//ここはゲーム的なTap判定
			if (Input.GetMouseButtonDown (0)) {
				// A tap counts only when the ray from the main camera hits a collider. The hit
				// object is mapped back to a character by comparing names.
				Ray ray = _camera.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				hit = new RaycastHit ();
				if (Physics.Raycast (ray, out hit)) {
					GameObject tapGameObj = hit.collider.gameObject;
					// Target taps apply only in TARGET_SELECT and depend on the command already
					// set on the player at _SelectCharacterID. Guard needs no target, attack takes
					// one enemy, and the two skill kinds take enemies or allies.
					if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT) {
						if (_playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.GUARD) {
							//防御はターゲットいらない
							return;
						} else if (_playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK) {
							for (int i = 0, n = _enemyObjectList.Count; i < n; i++) {
								// Tapping a living enemy makes it the only entry of the attacker's
								// _targetIndexes and moves the target marker to it. It also shows
								// the enemy's name, plays cue 9107 and clears the attribute and
								// style icons.
								if (_enemyObjectList [i].name == tapGameObj.name) {
									if (_enemyObjectList [i]._battleParameter._hp <= 0) {
										//敵リスト見てhp0は飛ばす
										continue;
									}

									//攻撃範囲が全体だったらターゲットおかしいエラーみたいの出す
									if ((_playerObjectList [base.gameObject.GetComponent<BattleSequenceControl>()._SelectCharacterID]._battleParameter._attackRange & BATTLE_ATTACK_TARGET_RANGE_BIT.ALL) != 0) {
										// An attack whose range has the ALL bit takes no tapped
										// target, so the tap is ignored.
										if (_playerObjectList [base.gameObject.GetComponent<BattleSequenceControl>()._SelectCharacterID]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK) {
											continue;
										}
									}

									//現状のターゲットを削除
									if (SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowTarget != null) {
										// Hides the previous target's marker before the new one is
										// shown.
										SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowTarget._TargetObject.SetActive (false);
									}
									//新規参加のターゲットを追加
									SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowTarget = _enemyObjectList [i];
									SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowTarget._TargetObject.SetActive (true);
									SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ChangeTargetColor (_enemyObjectList [i]);
									//攻撃キャラのターゲット配列に追加クリックした敵を設定
									_playerObjectList [base.gameObject.GetComponent<BattleSequenceControl>()._SelectCharacterID]._targetIndexes.Clear ();
									_playerObjectList [base.gameObject.GetComponent<BattleSequenceControl>()._SelectCharacterID]._targetIndexes.Add (_enemyObjectList [i].gameObject);

									//説明テキスト
									SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.ShowTargetCharaName (_enemyObjectList [i]);

									CriSoundManager.sePlayCue (9107);

									SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.AttributeAndStyleIconListClear ();
								}
							}
						} else if (_playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL) {

							// The tapped character is looked up among enemies when the skill
							// targets AGAINST, and among players otherwise. A character at 0 HP is
							// skipped, except that allies may be picked when
							// active_skill_effect_type_id parses to 1005. A tap on nothing valid
							// returns without changing any target.
							GameObject tmpTarget = null;
							//スキルにも対応

							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.AGAINST) {
								for (int i = 0, n = _enemyObjectList.Count; i < n; i++) {
									if (_enemyObjectList [i].name == tapGameObj.name) {
										if (_enemyObjectList [i]._battleParameter._hp <= 0) {
											//敵リスト見てhp0は飛ばす
											continue;
										}

										tmpTarget = _enemyObjectList [i].gameObject;
										break;
									}
								}
							} else {
								for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
									if (_playerObjectList [i].name == tapGameObj.name) {
										if (int.Parse (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_effect_type_id) != 1005) {
											if (_playerObjectList [i]._battleParameter._hp <= 0) {
												//味方リスト見てhp0は飛ばす
												continue;
											}
										}

										tmpTarget = _playerObjectList [i].gameObject;
										break;
									}
								}
							}

							if (tmpTarget == null) {
								return;
							}

							//とりま1体選択でも効果範囲と対象が渡してないから選択可能にしている。。。。
							CriSoundManager.sePlayCue (9107);

							// All markers are cleared and the target list emptied before the new
							// set is computed.
							SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.TargetAllClear ();
							//対象全部消す
							_playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Clear ();

							// The tapped character seeds _targetIndexesDummy only when a previous
							// target exists. ThinkSkillTargetCasesForCommandDummy then receives
							// the skill's range type, range, target type, origin and effect ids,
							// and the targets are read back from _targetIndexesDummy.
							if (SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowTarget != null) {
								//効果範囲を考慮した敵をぶち込む。
								//一旦ダミー作成して結果格納
								//その結果を敵選択時に全対象へダメージ表示をさせる
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy.Clear ();
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy.Add (tmpTarget);
							}

							//スキルの対象範囲などを考慮した対象を選択する
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].ThinkSkillTargetCasesForCommandDummy (
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_range_type_id,
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_range_id,
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_type_id,
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_org_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_effect_type_id);

							// Assigns the list reference, so _targetIndexes and
							// _targetIndexesDummy become the same List object, and a later Clear
							// on either empties both.
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy;

							// Targets that are alive, or every target when the effect id is 1005,
							// get a marker and a colour. The description shows "全体" for more than
							// one target and the target's name for exactly one.
							List<BattleCharacterBase> tmpTargetInfoList = new List<BattleCharacterBase>();
							for (int i = 0, n = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Count; i < n; i++) {
								if (int.Parse (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_effect_type_id) != 1005) {
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes [i].GetComponent<BattleCharacterBase> ()._battleParameter._hp <= 0) {
										continue;
									}
								}

								tmpTargetInfoList.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes [i].GetComponent<BattleCharacterBase> ());
							}
							if (tmpTargetInfoList.Count > 0) {
								if (tmpTargetInfoList.Count > 1) {
									SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText ("全体");
								} else {
									foreach (var tmpTarget1 in tmpTargetInfoList) {
										SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.ShowTargetCharaName (tmpTarget1);
									}
								}
								//ターゲット処理
								foreach (var tmpTarget2 in tmpTargetInfoList) {
									tmpTarget2._TargetObject.SetActive (true);
									SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ChangeTargetColor (tmpTarget2);
								}
							}

							// A single target becomes _nowTarget, which is the condition that
							// seeds the dummy list on the next tap.
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Count == 1) {
								SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowTarget = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes [0].GetComponent<BattleCharacterBase> ();
							}
						} else if (_playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL) {
							//スキルにも対応

							GameObject tmpTarget = null;
							//汚いけど
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.AGAINST) {
								// Sub-skill targeting repeats the skill flow above, using the
								// active_sub_skill_* fields in place of active_skill_*.
								for (int i = 0, n = _enemyObjectList.Count; i < n; i++) {
									if (_enemyObjectList [i].name == tapGameObj.name) {
										if (_enemyObjectList [i]._battleParameter._hp <= 0) {
											//敵リスト見てhp0は飛ばす
											continue;
										}

										tmpTarget = _enemyObjectList [i].gameObject;
										break;
									}
								}
							} else {
								for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
									if (_playerObjectList [i].name == tapGameObj.name) {
										if (int.Parse (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_effect_type_id) != 1005) {
											if (_playerObjectList [i]._battleParameter._hp <= 0) {
												//味方リスト見てhp0は飛ばす
												continue;
											}
										}
										tmpTarget = _playerObjectList [i].gameObject;
										break;
									}
								}
							}

							if (tmpTarget == null) {
								return;
							}

							//とりま1体選択でも効果範囲と対象が渡してないから選択可能にしている。。。。
							CriSoundManager.sePlayCue (9107);

							SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.TargetAllClear ();
							//対象全部消す
							_playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Clear ();

							if (SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowTarget != null) {
								//効果範囲を考慮した敵をぶち込む。
								//一旦ダミー作成して結果格納
								//その結果を敵選択時に全対象へダメージ表示をさせる
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy.Clear ();
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy.Add (tmpTarget);
							}

							//スキルの対象範囲などを考慮した対象を選択する
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].ThinkSkillTargetCasesForCommandDummy (
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_range_type_id,
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_range_id,
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_type_id,
								SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_org_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_effect_type_id);

							// Same reference sharing as for the main skill: both fields now hold
							// one list.
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy;

							List<BattleCharacterBase> tmpTargetInfoList = new List<BattleCharacterBase>();
							for (int i = 0, n = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Count; i < n; i++) {
								if (int.Parse (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_effect_type_id) != 1005) {
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes [i].GetComponent<BattleCharacterBase> ()._battleParameter._hp <= 0) {
										continue;
									}
								}
								tmpTargetInfoList.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes [i].GetComponent<BattleCharacterBase> ());
							}
							if (tmpTargetInfoList.Count > 0) {
								if (tmpTargetInfoList.Count > 1) {
									SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText ("全体");
								} else {
									foreach (var tmpTarget1 in tmpTargetInfoList) {
										SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.ShowTargetCharaName (tmpTarget1);
									}
								}
								//ターゲット処理
								foreach (var tmpTarget2 in tmpTargetInfoList) {
									tmpTarget2._TargetObject.SetActive (true);
									SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ChangeTargetColor (tmpTarget2);
								}
							}

							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Count == 1) {
								SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowTarget = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes [0].GetComponent<BattleCharacterBase> ();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds _ActionPriorityList from scratch and clears _actionFreeze on the players, and
		/// on the enemies outside raid. Raid and other battles follow different ordering rules.
		/// </summary>
		public void ActionPriorityCalculate()
		{
			//行動順計算し直しできるように
			_ActionPriorityList.Clear ();
			List<BattleCharacterBase> DummyList = new List<BattleCharacterBase> ();

			//PVP用以外は防御を順番からはずす
			//ここで分岐させる(一旦別処理で作る)
			if (BattleView._fromRaid) {
				// Raid order compares team totals. Each side's AGI is summed with buffs applied as
				// a ratio and truncated to int per character, and the faster side acts first as a
				// block. Example: unit_agi 100 with AGILITY_UPPARAM 20 and AGILITY_DOWNPARAM 10
				// active gives ratio 1 + 0.2 - 0.1 = 1.1 and adds 110.
				int playerAGILITY = 0;
				int enemyAGILITY = 0;

				for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
					_playerObjectList [i]._actionFreeze = false;

					float PlusAgi = 0.0f;
					float MinusAgi = 0.0f;

					// Buffs come from the hero parameters for the hero slot while player 0's hero
					// is alive, and from the battle parameters otherwise. A PARAM value is read
					// only when its turn counter key is present and positive.
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._isHero && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [0]._heroParameter._hp > 0) {
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._heroParameter._statusTurnCount.ContainsKey ("AGILITY_UP") && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._heroParameter._statusTurnCount ["AGILITY_UP"] > 0) {
							PlusAgi = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._heroParameter._statusTurnCount ["AGILITY_UPPARAM"] * 0.01f;
						}
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._heroParameter._statusTurnCount.ContainsKey ("AGILITY_DOWN") && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._heroParameter._statusTurnCount ["AGILITY_DOWN"] > 0) {
							MinusAgi = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._heroParameter._statusTurnCount ["AGILITY_DOWNPARAM"] * 0.01f;
						}
					} else {
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._battleParameter._statusTurnCount.ContainsKey ("AGILITY_UP") && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._battleParameter._statusTurnCount ["AGILITY_UP"] > 0) {
							PlusAgi = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._battleParameter._statusTurnCount ["AGILITY_UPPARAM"] * 0.01f;
						}
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._battleParameter._statusTurnCount.ContainsKey ("AGILITY_DOWN") && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._battleParameter._statusTurnCount ["AGILITY_DOWN"] > 0) {
							MinusAgi = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._battleParameter._statusTurnCount ["AGILITY_DOWNPARAM"] * 0.01f;
						}
					}
					float plusRatio = 1.0f + (PlusAgi - MinusAgi);

					// The raid total uses unit_agi only; the hero's own _agi is not added here.
					playerAGILITY += (int)(int.Parse (_playerObjectList [i]._unitInfo.unit_agi) * plusRatio);
				}
				for (int i = 0, n = _enemyObjectList.Count; i < n; i++) {
					float PlusAgi = 0.0f;
					float MinusAgi = 0.0f;

					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [i]._battleParameter._statusTurnCount.ContainsKey ("AGILITY_UP") && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [i]._battleParameter._statusTurnCount ["AGILITY_UP"] > 0) {
						PlusAgi = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [i]._battleParameter._statusTurnCount ["AGILITY_UPPARAM"] * 0.01f;
					}
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [i]._battleParameter._statusTurnCount.ContainsKey ("AGILITY_DOWN") && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [i]._battleParameter._statusTurnCount ["AGILITY_DOWN"] > 0) {
						MinusAgi = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList [i]._battleParameter._statusTurnCount ["AGILITY_DOWNPARAM"] * 0.01f;
					}
					float plusRatio = 1.0f + (PlusAgi - MinusAgi);

					enemyAGILITY += (int)( int.Parse (_enemyObjectList [i]._monsterInfo.agi) * plusRatio);
				}

				// Within the player block, the order is descending raw unit_agi. A stable split
				// then moves units with style_type_id 1 to the back. A second stable split moves
				// anyone using a skill or sub-skill aimed at ALLIANCE behind everyone else.
				if (_playerObjectList.Count > 0) {
					for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
						DummyList.Add (_playerObjectList [i]);
					}

					//並び替え 大きい順
					for (int a = 0, n = DummyList.Count; a < n; a++) {
						// Compares every pair (a, b) across the whole list and swaps when a is
						// faster. After all passes the list is in descending AGI; for example,
						// [30, 50, 40] becomes [50, 40, 30].
						for (int b = 0, k = DummyList.Count; b < k; b++) {
							if (int.Parse (DummyList [a]._unitInfo.unit_agi) > int.Parse (DummyList [b]._unitInfo.unit_agi)) {
								BattleCharacterBase dummy = DummyList [a];
								DummyList [a] = DummyList [b];
								DummyList [b] = dummy;
							}
						}
					}

					List<BattleCharacterBase> DummyList1st = new List<BattleCharacterBase> ();
					List<BattleCharacterBase> DummyList2nd = new List<BattleCharacterBase> ();
					// 防御キャラ順番調整 後半に移動
					for (int i = 0, n = DummyList.Count; i < n; i++) {
						if (int.Parse (DummyList [i]._unitInfo.style_type_id) != 1) {
							DummyList1st.Add (DummyList [i]);
						} else {
							DummyList2nd.Add (DummyList [i]);
						}
					}
					DummyList.Clear ();
					foreach (BattleCharacterBase foo in DummyList1st) {
						DummyList.Add (foo);
					}
					foreach (BattleCharacterBase foo in DummyList2nd) {
						DummyList.Add (foo);
					}
					DummyList1st.Clear ();
					DummyList2nd.Clear ();

					// 対象味方キャラ順番調整 後半に移動
					for (int i = 0, n = DummyList.Count; i < n; i++) {
						if ((DummyList [i]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SKILL && DummyList [i]._unitInfo.active_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE) || (DummyList [i]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL && DummyList [i]._unitInfo.active_sub_skill_target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)) {
							DummyList2nd.Add (DummyList [i]);
						} else {
							DummyList1st.Add (DummyList [i]);
						}
					}
					DummyList.Clear ();

					foreach (BattleCharacterBase foo in DummyList1st) {
						DummyList.Add (foo);
					}
					foreach (BattleCharacterBase foo in DummyList2nd) {
						DummyList.Add (foo);
					}
				}

				// Ties go to the players.
				if (playerAGILITY >= enemyAGILITY) {
					//プレイヤー先
					for (int i = 0, n = DummyList.Count; i < n; i++) {
						_ActionPriorityList.Add (DummyList [i]);
					}
					for (int i = 0, n = _enemyObjectList.Count; i < n; i++) {
						_ActionPriorityList.Add (_enemyObjectList [i]);
					}
				} else {
					//エネミー先
					for (int i = 0, n = _enemyObjectList.Count; i < n; i++) {
						_ActionPriorityList.Add (_enemyObjectList [i]);
					}
					for (int i = 0, n = DummyList.Count; i < n; i++) {
						_ActionPriorityList.Add (DummyList [i]);
					}
				}

				// Raid order returns here without combo expansion, so each character appears once.
				return;
			}

			// Other battles: players set to GUARD are put aside to go ahead of the sorted order.
			// Every other player and every enemy is sorted by effective speed.
			for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
				_playerObjectList [i]._actionFreeze = false;

				if (_playerObjectList [i]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.GUARD) {
					DummyList.Add (_playerObjectList [i]);
				} else {
					_ActionPriorityList.Add (_playerObjectList [i]);
				}
			}

			for (int i = 0, n = _enemyObjectList.Count; i < n; i++) {
				_enemyObjectList [i]._actionFreeze = false;
				_ActionPriorityList.Add (_enemyObjectList [i]);
			}

			//上ですでにバグってると思われるのでエラー回避
			if (_ActionPriorityList.Count > 1) {
				//バブルソート。。。。。
				for (int a = 0, n = _ActionPriorityList.Count; a < n; a++) {
					// Effective speed is base AGI times (1 + up - down). A unit's base is
					// unit_agi, plus _heroParameter._agi when it is a living hero; a monster's
					// base is agi. The same all-pairs swap as the raid sort gives descending
					// speed. Example: a hero with unit_agi 80, hero agi 20 and a 10% up buff
					// scores 110, ahead of a monster with agi 100.
					for (int b = 0, k = _ActionPriorityList.Count; b < k; b++) {
						float PlusAgi1 = 0.0f;
						float MinusAgi1 = 0.0f;
						if (_ActionPriorityList [a]._isHero && _ActionPriorityList [a]._heroParameter._hp > 0) {
							if (_ActionPriorityList [a]._heroParameter._statusTurnCount.ContainsKey ("AGILITY_UP") && _ActionPriorityList [a]._heroParameter._statusTurnCount ["AGILITY_UP"] > 0) {
								PlusAgi1 = _ActionPriorityList [a]._heroParameter._statusTurnCount ["AGILITY_UPPARAM"] * 0.01f;
							}
							if (_ActionPriorityList [a]._heroParameter._statusTurnCount.ContainsKey ("AGILITY_DOWN") && _ActionPriorityList [a]._heroParameter._statusTurnCount ["AGILITY_DOWN"] > 0) {
								MinusAgi1 = _ActionPriorityList [a]._heroParameter._statusTurnCount ["AGILITY_DOWNPARAM"] * 0.01f;
							}
						} else {
							if (_ActionPriorityList [a]._battleParameter._statusTurnCount.ContainsKey ("AGILITY_UP") && _ActionPriorityList [a]._battleParameter._statusTurnCount ["AGILITY_UP"] > 0) {
								PlusAgi1 = _ActionPriorityList [a]._battleParameter._statusTurnCount ["AGILITY_UPPARAM"] * 0.01f;
							}
							if (_ActionPriorityList [a]._battleParameter._statusTurnCount.ContainsKey ("AGILITY_DOWN") && _ActionPriorityList [a]._battleParameter._statusTurnCount ["AGILITY_DOWN"] > 0) {
								MinusAgi1 = _ActionPriorityList [a]._battleParameter._statusTurnCount ["AGILITY_DOWNPARAM"] * 0.01f;
							}
						}

						float PlusAgi2 = 0.0f;
						float MinusAgi2 = 0.0f;
						if (_ActionPriorityList [b]._isHero && _ActionPriorityList [b]._heroParameter._hp > 0) {
							if (_ActionPriorityList [b]._heroParameter._statusTurnCount.ContainsKey ("AGILITY_UP") && _ActionPriorityList [b]._heroParameter._statusTurnCount ["AGILITY_UP"] > 0) {
								PlusAgi2 = _ActionPriorityList [b]._heroParameter._statusTurnCount ["AGILITY_UPPARAM"] * 0.01f;
							}
							if (_ActionPriorityList [b]._heroParameter._statusTurnCount.ContainsKey ("AGILITY_DOWN") && _ActionPriorityList [b]._heroParameter._statusTurnCount ["AGILITY_DOWN"] > 0) {
								MinusAgi2 = _ActionPriorityList [b]._heroParameter._statusTurnCount ["AGILITY_DOWNPARAM"] * 0.01f;
							}
						} else {
							if (_ActionPriorityList [b]._battleParameter._statusTurnCount.ContainsKey ("AGILITY_UP") && _ActionPriorityList [b]._battleParameter._statusTurnCount ["AGILITY_UP"] > 0) {
								PlusAgi2 = _ActionPriorityList [b]._battleParameter._statusTurnCount ["AGILITY_UPPARAM"] * 0.01f;
							}
							if (_ActionPriorityList [b]._battleParameter._statusTurnCount.ContainsKey ("AGILITY_DOWN") && _ActionPriorityList [b]._battleParameter._statusTurnCount ["AGILITY_DOWN"] > 0) {
								MinusAgi2 = _ActionPriorityList [b]._battleParameter._statusTurnCount ["AGILITY_DOWNPARAM"] * 0.01f;
							}
						}
						float plusRatio1 = 1.0f + (PlusAgi1 - MinusAgi1);
						float plusRatio2 = 1.0f + (PlusAgi2 - MinusAgi2);
						// The four branches cover every mix of unit and monster in a pair; only
						// the source of the base AGI differs.
						if (_ActionPriorityList [a]._unitInfo == null && _ActionPriorityList [b]._unitInfo == null) {
							if ((int.Parse (_ActionPriorityList [a]._monsterInfo.agi) * plusRatio1) > (int.Parse (_ActionPriorityList [b]._monsterInfo.agi) * plusRatio2)) {
								BattleCharacterBase dummy = _ActionPriorityList [a];
								_ActionPriorityList [a] = _ActionPriorityList [b];
								_ActionPriorityList [b] = dummy;
							}
						} else if (_ActionPriorityList [a]._unitInfo == null && _ActionPriorityList [b]._unitInfo != null) {
							int SpeedParamB = int.Parse (_ActionPriorityList [b]._unitInfo.unit_agi);
							if (_ActionPriorityList [b]._isHero && _ActionPriorityList [b]._heroParameter._hp > 0) {
								SpeedParamB = SpeedParamB + _ActionPriorityList [b]._heroParameter._agi;
							}


							if ((int.Parse (_ActionPriorityList [a]._monsterInfo.agi) * plusRatio1) > (SpeedParamB * plusRatio2)) {
								BattleCharacterBase dummy = _ActionPriorityList [a];
								_ActionPriorityList [a] = _ActionPriorityList [b];
								_ActionPriorityList [b] = dummy;
							}
						} else if (_ActionPriorityList [a]._unitInfo != null && _ActionPriorityList [b]._unitInfo == null) {
							int SpeedParamA = int.Parse (_ActionPriorityList [a]._unitInfo.unit_agi);
							if (_ActionPriorityList [a]._isHero && _ActionPriorityList [a]._heroParameter._hp > 0) {
								SpeedParamA = SpeedParamA + _ActionPriorityList [a]._heroParameter._agi;
							}

							if ((SpeedParamA * plusRatio1) > (int.Parse (_ActionPriorityList [b]._monsterInfo.agi) * plusRatio2)) {
								BattleCharacterBase dummy = _ActionPriorityList [a];
								_ActionPriorityList [a] = _ActionPriorityList [b];
								_ActionPriorityList [b] = dummy;
							}
						} else if (_ActionPriorityList [a]._unitInfo != null && _ActionPriorityList [b]._unitInfo != null) {
							int SpeedParamA = int.Parse (_ActionPriorityList [a]._unitInfo.unit_agi);
							if (_ActionPriorityList [a]._isHero && _ActionPriorityList [a]._heroParameter._hp > 0) {
								SpeedParamA = SpeedParamA + _ActionPriorityList [a]._heroParameter._agi;
							}
							int SpeedParamB = int.Parse (_ActionPriorityList [b]._unitInfo.unit_agi);
							if (_ActionPriorityList [b]._isHero && _ActionPriorityList [b]._heroParameter._hp > 0) {
								SpeedParamB = SpeedParamB + _ActionPriorityList [b]._heroParameter._agi;
							}

							if ((SpeedParamA * plusRatio1) > (SpeedParamB * plusRatio2)) {
								BattleCharacterBase dummy = _ActionPriorityList [a];
								_ActionPriorityList [a] = _ActionPriorityList [b];
								_ActionPriorityList [b] = dummy;
							}
						}
					}
				}
			}
			//防御キャラを先頭に
			foreach (BattleCharacterBase foo in _ActionPriorityList) {
				// Appending the sorted order after the guard list puts every guarding player
				// first, in player order, ahead of the speed order.
				DummyList.Add (foo);
			}
			// DummyList becomes the new list object, so any reference to the old
			// _ActionPriorityList object no longer sees changes.
			_ActionPriorityList = DummyList;
			
			//コンボは連撃のみ適応
			ActionPriorityCalculateAddComboAttack ();
		}

		/// <summary>
		/// Expands the turn order for multi-hit attacks. Every character with ATTACK set appears
		/// _attackCombo times in a row, and everyone else once. Example: [A, B] with A attacking at
		/// combo 3 gives [A, A, A, B]; a combo of 0 or 1 leaves a single entry. The result is a new
		/// list.
		/// </summary>
		public void ActionPriorityCalculateAddComboAttack()
		{
			List<BattleCharacterBase> tmpList = new List<BattleCharacterBase> ();

			for (int i = 0, n = _ActionPriorityList.Count; i < n; i++) {
				tmpList.Add (_ActionPriorityList [i]);
				// Starts at 1 because the character was already added once above, so a combo of z
				// adds z - 1 copies.
				for (int a = 1, z = _ActionPriorityList [i]._battleParameter._attackCombo; a < z; a++) {
					if (_ActionPriorityList [i]._settedCommand == BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK) {
						tmpList.Add (_ActionPriorityList [i]);
					}
				}
			}

			_ActionPriorityList = tmpList;
		}

		/// <summary>
		/// Restores the party to full. Every player's HP and SP go back to unit_hp and unit_sp. The
		/// hero's go back to its chara_info values plus the style bonus for player 0's style.
		/// Header bars are refreshed, a random player's voice cue 9 plays, death movies are handed
		/// off for destruction, some of player 0's combat values are reset by style, and the turn
		/// order is recomputed.
		/// </summary>
		public void ContinueAllCharaHealing()
		{
			//味方
			for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
				// HP is set straight to the maximum, so the clamps below matter only if unit_hp
				// parses to a negative number.
				_playerObjectList [i]._battleParameter._hp = int.Parse (_playerObjectList [i]._unitInfo.unit_hp);
				if (_playerObjectList [i]._battleParameter._hp < 0) {
					_playerObjectList [i]._battleParameter._hp = 0;
				}
				if (_playerObjectList [i]._battleParameter._hp > int.Parse (_playerObjectList [i]._unitInfo.unit_hp)) {
					_playerObjectList [i]._battleParameter._hp = int.Parse (_playerObjectList [i]._unitInfo.unit_hp);
				}

				// With HP at its maximum, the ratio passed to the header is 1.
				_playerObjectList [i]._battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconHP (_playerObjectList [i]._battleParameter._hp / float.Parse (_playerObjectList [i]._unitInfo.unit_hp));
				_playerObjectList [i]._battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon> ()._hpChangeValue = _playerObjectList [i]._battleParameter._hp;
			}
			int hp = 0;
			int sp = 0;
			int atk = 0;
			int def = 0;
			int agi = 0;
			int mag = 0;
			// Finds the style_status entry whose style_type_id matches player 0's; its values
			// become flat bonuses on top of chara_info. If none matches, every bonus stays 0.
			for (int i = 0; i < Api.QuestDungeonApplication._localData.style_status.Count; i++) {
				if (Api.QuestDungeonApplication._localData.style_status [i].style_type_id == _playerObjectList [0]._unitInfo.style_type_id) {
					hp = int.Parse (Api.QuestDungeonApplication._localData.style_status [i].hp);
					sp = int.Parse (Api.QuestDungeonApplication._localData.style_status [i].sp);
					atk = int.Parse (Api.QuestDungeonApplication._localData.style_status [i].atk);
					def = int.Parse (Api.QuestDungeonApplication._localData.style_status [i].def);
					agi = int.Parse (Api.QuestDungeonApplication._localData.style_status [i].agi);
					mag = int.Parse (Api.QuestDungeonApplication._localData.style_status [i].mag);
					break;
				}
			}

			//主人公
			if (Api.QuestDungeonApplication._localData.chara_info != null) {
				// The hero's maximum HP is chara_info[0].hp plus the style HP bonus; for example,
				// 500 + 120 sets 620, and the header ratio is 620 / 620.
				_playerObjectList [0]._heroParameter._hp = int.Parse (Api.QuestDungeonApplication._localData.chara_info [0].hp) + hp;
				if (_playerObjectList [0]._heroParameter._hp < 0) {
					_playerObjectList [0]._heroParameter._hp = 0;
				}
				if (_playerObjectList [0]._heroParameter._hp > int.Parse (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].hp) + hp) {
					_playerObjectList [0]._heroParameter._hp = int.Parse (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].hp) + hp;
				}

				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager> ()._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconHP (_playerObjectList [0]._heroParameter._hp / (float.Parse (Api.QuestDungeonApplication._localData.chara_info [0].hp) + hp));
				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager> ()._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ()._hpChangeValue = _playerObjectList [0]._heroParameter._hp;
			} else {
				//エラー回避 HP0になったぞー
				_playerObjectList [0]._heroParameter._hp = 0;
			}

			// Hides the hero's first motion by setting its material _Alpha to 0.
			if (_playerObjectList [0]._isHero) {
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [0]._HeroStateMotionList [0] != null) {
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [0]._HeroStateMotionList [0].GetComponent<MeshRenderer> ().material.SetFloat ("_Alpha", 0.0f);
				}
			}

			//味方
			for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
				// SP gets the same treatment as HP: reset to unit_sp, clamped to the range 0 to
				// unit_sp, and the header bar set to a full ratio.
				_playerObjectList [i]._battleParameter._sp = int.Parse (_playerObjectList [i]._unitInfo.unit_sp);
				if (_playerObjectList [i]._battleParameter._sp < 0) {
					_playerObjectList [i]._battleParameter._sp = 0;
				}
				if (_playerObjectList [i]._battleParameter._sp > int.Parse (_playerObjectList [i]._unitInfo.unit_sp)) {
					_playerObjectList [i]._battleParameter._sp = int.Parse (_playerObjectList [i]._unitInfo.unit_sp);
				}

				_playerObjectList [i]._battleHeaderIcon.GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconSP (_playerObjectList [i]._battleParameter._sp / float.Parse (_playerObjectList [i]._unitInfo.unit_sp));
			}

			//主人公
			if (Api.QuestDungeonApplication._localData.chara_info != null) {
				// Hero SP likewise becomes chara_info[0].sp plus the style SP bonus; without hero
				// data it is set to 0.
				_playerObjectList [0]._heroParameter._sp = int.Parse (Api.QuestDungeonApplication._localData.chara_info [0].sp) + sp;
				if (_playerObjectList [0]._heroParameter._sp < 0) {
					_playerObjectList [0]._heroParameter._sp = 0;
				}
				if (_playerObjectList [0]._heroParameter._sp > int.Parse (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].sp) + sp) {
					_playerObjectList [0]._heroParameter._sp = int.Parse (QuestDungeonViewManager.QuestDungeonLocalData.chara_info [0].sp) + sp;
				}

				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.GetComponent<BattleHeaderManager> ()._HeroUnitIcon.GetComponent<BattleUnitHeaderStatusIcon> ().ChangeHeaderIconSP (_playerObjectList [0]._heroParameter._sp / (float.Parse (Api.QuestDungeonApplication._localData.chara_info [0].sp) + sp));
			} else {
				_playerObjectList [0]._heroParameter._sp = 0;
			}

			//ランダムで味方のボイスを取得
			string unitID = string.Empty;
			// Integer Random.Range excludes its upper bound, so any index from 0 to Count - 1 may
			// be chosen.
			unitID = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [UnityEngine.Random.Range (0, _playerObjectList.Count)]._unitInfo.unit_id;
			CriSoundEffectManager.unitVoicePlayCue (unitID, 9);

			//ムービー削除を要求
			for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
				// Each player's death movie is handed to SetDestroyGameObject, and the reference
				// is dropped.
				_playerObjectList [i]._DeathMovie.GetComponent<CriManaPlayManager> ().SetDestroyGameObject (_playerObjectList [i]._DeathMovie);
				_playerObjectList [i]._DeathMovie = null;
			}

			if (Api.QuestDungeonApplication._localData.chara_info != null) {
				//	装備感を無視した条件だったヒーローさん
				switch (int.Parse (_playerObjectList [0]._unitInfo.style_type_id)) {
				case 1: //連撃タイプ
					//下げるだけにしている
					_playerObjectList [0]._battleParameter._attackCombo = 2;
					break;
				case 2: //範囲攻撃タイプ
					//大体攻撃で格納される前提で
					_playerObjectList [0]._battleParameter._attackRange = BATTLE_ATTACK_TARGET_RANGE_BIT.ALL;
					break;
				case 3: //支援タイプ(スキルを使用して攻撃だから独特の処理をしているかも)
					break;
				}
			}

			//名前設定
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._playerNameList [0].GetComponent<UILabel> ().text = Api.QuestDungeonApplication._localData.user_info [0].user_name;

			//行動順が変わったら行け
			ActionPriorityCalculate ();
		}

		/// <summary>
		/// 敵登場カメラ移動前にセリフのピクチャ設定
		/// </summary>
		public void PrepareCharacterSpriteInAnimation()
		{
			// Two lists on BattleSequenceControl are rebuilt parallel to _playerObjectList. For a
			// player at 0 HP both get -1. For a living player, _cameraInTimeCount gets 0 and
			// _cameraInTime gets the x offset applied to its sprite.
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._cameraInTimeCount.Clear ();
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._cameraInTime.Clear ();

			for (int i = 0, n = _playerObjectList.Count; i < n; i++) {
				if (_playerObjectList [i]._battleParameter._hp <= 0) {
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._cameraInTimeCount.Add (-1);
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._cameraInTime.Add (-1);
				} else {
					//キャラスプライト差し替え
					string filePath = null;
					// Slot 0 shows the hero's image while the hero is alive and the unit's image
					// otherwise; all other slots use their unit id. The file is resolved with the
					// fixed id string "373" and the Run motion name.
					if (i == 0) {
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._heroParameter._hp > 0) {
							filePath = Helper.ContentsHandler.CriLocalFilePath (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i].GetHeroID (), 373.ToString (), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString ());
						} else {
							filePath = Helper.ContentsHandler.CriLocalFilePath (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._unitInfo.unit_id, 373.ToString (), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString ());
						}
					} else {
						filePath = Helper.ContentsHandler.CriLocalFilePath (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._unitInfo.unit_id, 373.ToString (), Api.QuestDungeonApplication._localData.contents_list, UnitMotionType.Run.ToString ());
					}

					// 4x4 is only a starting size, since LoadImage resizes the texture to the
					// image data. Apply(true, true) builds mipmaps and makes the texture no longer
					// readable.
					Texture2D texture = new Texture2D (4, 4, Helper.TextureFormatHelper.TextureFormat (), false, false);
					byte[] byteLocal = Helper.ContentsHandler.GetBinaryLocalLoad (filePath);
					texture.LoadImage (byteLocal);
					texture.Apply (true, true);

					// Destroys the texture set by the previous call before replacing it, so
					// repeated calls do not accumulate textures.
					if (_playerObjectList [i]._BattleEndScrollOutSprite.GetComponent<MeshRenderer> ().material.mainTexture != null) {
						UnityEngine.Object.Destroy (_playerObjectList [i]._BattleEndScrollOutSprite.GetComponent<MeshRenderer> ().material.mainTexture);
					}
					_playerObjectList [i]._BattleEndScrollOutSprite.GetComponent<MeshRenderer> ().material.mainTexture = texture;

					//セリフ差し替え
					//既存のロジック
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._cameraInTimeCount.Add (0.0f);
					Vector3 TmpPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList [i]._BattleEndScrollOutSprite.transform.localPosition;
					// Integer Random.Range(4, 8) picks 4 to 7; a roll of 6 moves the sprite 6
					// units right and records 6 in _cameraInTime.
					int originRandom = UnityEngine.Random.Range (4, 8);
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._cameraInTime.Add (originRandom); 
					TmpPosition.x += originRandom;

					_playerObjectList [i]._BattleEndScrollOutSprite.transform.localPosition = TmpPosition;

					_playerObjectList [i]._BattleEndScrollOutSprite.SetActive (true);
				}
			}

			foreach (var i in _playerObjectList) {
				if (i._battleParameter._hp <= 0) {
					continue;
				}
				i._charaMoveWindowOut = true;
				//対策として私人Y位置をカメラの中心より上にキャラを移動させる
				i.transform.localPosition += new Vector3 (0, 10, 0);
			}
		}

		/// <summary>
		/// カメラをモンスターに視点を変更
		/// </summary>
		public void SetCameraForDescriptionEnemy(int index, float time, bool clear = false)
		{
			// Places each description label over the enemy with the same index. The enemy's
			// viewport point is shifted left by 0.7, raised by (1 - orthographicSize) + 0.08, then
			// scaled by 280 and 500. Viewport (0.8, 0.6) at size 1 puts the label at (28, 340).
			// The label list must be no longer than _enemyObjectList.
			for (int i = 0; i < _enemyDescriptionTextList.Count; i++) {
				Vector3 tmpPos = _camera.WorldToViewportPoint (_enemyObjectList [i].transform.localPosition);
				tmpPos.x -= 0.5f;
				tmpPos.y += (1 - _camera.GetComponent<Camera> ().orthographicSize);

				tmpPos.x -= 0.2f;
				tmpPos.y +=	 0.08f;

				tmpPos.x *= 280; //スケール調整
				tmpPos.y *= 500; //スケール調整
				_enemyDescriptionTextList [i].transform.localPosition = tmpPos;
			}

			// clear restores both cameras to their rest positions and to orthographic size 1, and
			// skips the move.
			if (clear) {
				_camera.transform.localPosition = _cameraBackupPosition;
				_bgCamera.transform.localPosition = _bgCameraBackupPosition;
				_camera.GetComponent<Camera> ().orthographicSize = 1.0f;
				_bgCamera.GetComponent<Camera> ().orthographicSize = 1.0f;
				return;
			}

			// Index -1 jumps both cameras to the first enemy at size 0.5. For the last enemy, time
			// moves the cameras from that enemy toward the main camera's rest position while the
			// size grows from 0.5 to 1; time 0.5 gives the midpoint at size 0.75. Otherwise, time
			// moves from enemy index toward index + 1 at size 0.5. z is forced to 0 in every case.
			if (index == -1) {
				//一番初め
				Vector3 TmpPos = _enemyObjectList [0].transform.localPosition;
				TmpPos.z = 0;
				_camera.transform.localPosition = TmpPos;
				_bgCamera.transform.localPosition = TmpPos;
				_camera.GetComponent<Camera> ().orthographicSize = 0.5f;
				_bgCamera.GetComponent<Camera> ().orthographicSize = 0.5f;
			} else if (index + 1 >= _enemyObjectList.Count) {
				//1体しかいない場合もこうなる予定
				Vector3 destDir = (_cameraBackupPosition) - _enemyObjectList [index].transform.localPosition;
				Vector3 curDir = _enemyObjectList [index].transform.localPosition + destDir * time;
				curDir.z = 0;
				_camera.transform.localPosition = curDir;
				_bgCamera.transform.localPosition = curDir;
				_camera.GetComponent<Camera> ().orthographicSize = 0.5f + time * 0.5f;
				_bgCamera.GetComponent<Camera> ().orthographicSize = 0.5f + time * 0.5f;
			} else {
				//途中
				Vector3 destDir = _enemyObjectList [index + 1].transform.localPosition - _enemyObjectList [index].transform.localPosition;
				Vector3 curDir = _enemyObjectList [index].transform.localPosition + destDir * time;
				curDir.z = 0;
				_camera.transform.localPosition = curDir;
				_bgCamera.transform.localPosition = curDir;
				_camera.GetComponent<Camera> ().orthographicSize = 0.5f;
				_bgCamera.GetComponent<Camera> ().orthographicSize = 0.5f;
			}
		}

		public void ClearEnemyDescription()
		{
			// Destroys every description label and empties the list, so the next description
			// starts with none.
			for (int i = 0; i < _enemyDescriptionTextList.Count; i++) {
				UnityEngine.Object.Destroy (_enemyDescriptionTextList [i]);
			}
			_enemyDescriptionTextList.Clear ();
		}

		/// <summary>
		/// ブレイクポイントバトル負あっと更新
		/// </summary>
		public void UpdateRaidParameter()
		{
			Debug.Log ("Raid Update Parameter");

			// Rebinds each enemy's _monsterInfo to the fresh raid monster list by position.
			// Enemies past the end of the list keep their old data, and extra list entries are
			// ignored.
			if (0 < _enemyObjectList.Count) {
				foreach (var i in _enemyObjectList) {
					// Each enemy takes the monster_list entry at its own index in _enemyObjectList.
					for (int a = 0, n = Api.RaidBossStartApplication._localData.monster_list.Count; a < n; a++) {
						if (a == _enemyObjectList.IndexOf (i)) {
							i._monsterInfo = Api.RaidBossStartApplication._localData.monster_list [a];
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs on the physics step in auto battle once Init has built the order. Each character in
		/// _pvpPriorityCharacterList gets TimeCountForAutoBattle, unless three or more characters
		/// are already queued to act, which pauses every timer.
		/// </summary>
		private void FixedUpdate()
		{
			//pvpで今行動するキャラのリストに満タン(上にいるキャラ数)までキャラタイムが溜まったキャラをぶち込む
			if (SingletonMonoBehaviourFast<BattleView>.Instance._fromAutoBattle) {
				if (_pvpPrioritySetted) {
					if (_nowAutoBattleActionCharaList.Count >= 3) {
						return;
					}
					for (int i = 0; i < _pvpPriorityCharacterList.Count; i++) {
						_pvpPriorityCharacterList [i].TimeCountForAutoBattle ();
					}
				}
			}
		}

		/// <summary>
		/// pvp用挙動 キャラ、感を削除
		/// </summary>
		/// <param name="deletechara">Deletechara.</param>
		public void pvpActionListDeleteChara(BattleCharacterBase deletechara)
		{
			// Removes every occurrence of the character from the action queue, so a character
			// queued twice is dropped completely; the turn-order lists are left as they are.
			if (_nowAutoBattleActionCharaList.Count > 0) {
				_nowAutoBattleActionCharaList.RemoveAll (chara => chara == deletechara);
			}
		}
	}
}

/*
 * Runs the per-turn command menu of a battle. For each player character in list order it records
 * one command (attack, skill, sub skill, guard, retire or action-disabled) and marks that
 * command's targets. When the last command is decided, it switches the sequence to
 * BATTLE_ACTION_MOVIE_PLAY and prepares the action movie. BattleSequenceControl._SelectCharacterID
 * is the shared cursor: each Deside method, DeathCommand and ActionDisableCommand advances it by
 * one, and CancelCommand walks it back. The Confirm methods fill the target list before the
 * matching Deside call. Update redraws buttons, labels and raid panels every frame from the
 * sequence state.
 */
using System;
using System.Collections.Generic;
using Api;
using static Api.QuestDungeonEntity;
using Helper;
using UnityEngine;

namespace ViewLogic
{
	/// <summary>
	/// Reached through SingletonMonoBehaviourFast&lt;BattleCharacterCommandManager&gt;.Instance,
	/// which its own methods also use to call one another, so the code works with a single active
	/// instance. Most state lives on other singletons: the player and enemy lists on
	/// BattleCharacterManager, and the cursor and state on BattleSequenceControl.
	/// </summary>
	public class BattleCharacterCommandManager : SingletonMonoBehaviourFast<BattleCharacterCommandManager>
	{
		/// <summary>
		/// _Attack and _DesideAttackButton form a pair, and only one of the two is active at a
		/// time. The plain button shows while the command is unchosen. The decide button replaces
		/// it after ConfirmSelectAttack has marked targets. Every other method restores the plain
		/// button.
		/// </summary>
		[SerializeField]
		private GameObject _Attack;

		[SerializeField]
		private GameObject _DesideAttackButton;

		/// <summary>
		/// Skill pair: SelectSkill shows the decide button and every other method restores the
		/// plain one.
		/// </summary>
		[SerializeField]
		private GameObject _Skill;

		[SerializeField]
		private GameObject _DesideSkillButton;

		/// <summary>
		/// Guard pair: ConfirmSelectGuard shows the decide button and every other method restores
		/// the plain one.
		/// </summary>
		[SerializeField]
		private GameObject _GuardButton;

		[SerializeField]
		private GameObject _DesideGuardButton;

		/// <summary>
		/// Update toggles these two buttons against each other. Back shows during target selection
		/// or when an earlier character can act. All-attack shows when the cursor sits at the first
		/// character that can act.
		/// </summary>
		[SerializeField]
		private GameObject _BackButton;

		[SerializeField]
		private GameObject _ALLAttackButton;

		/// <summary>
		/// Template cloned once per player in Init to make the name labels.
		/// </summary>
		[SerializeField]
		private GameObject _nameLabelBase;

		[SerializeField]
		private GameObject _AttributeAndStyleIconBase;

		/// <summary>
		/// Slid in and out by MoveHistoryCommand, which uses the button's BoxCollider2D enabled
		/// flag as its record of which side the button is on.
		/// </summary>
		[SerializeField]
		private GameObject _historyCommandButton;

		[SerializeField]
		private UILabel _nowStep;

		[SerializeField]
		private UILabel _maxStep;

		/// <summary>
		/// The last single target picked. It is kept across characters, so the next single-target
		/// attack reuses it while it is alive. Init and the All, History and Auto commands reset it
		/// to null. ConfirmSelectAttack sets it, and the skill confirms set it when exactly one
		/// target results, so it can hold a player unit.
		/// </summary>
		public BattleCharacterBase _nowTarget;

		/// <summary>
		/// List index of the slot that PossessionSwap last exchanged with slot 0; Init seeds it
		/// with the first hero's index, and PossessionSwap reuses the old value when no ID matches.
		/// </summary>
		public int _nowSelectPossessionCharacterIndex;

		/// <summary>
		/// Seeded by Init with the first hero's list index; Update compares it with slot 0's
		/// _battleParameter._ID to decide whether the history button may appear.
		/// </summary>
		public int _nowSelectPossessionCharacterForHistoryIndex;

		/// <summary>
		/// One label per player, in the same order as _playerObjectList; Update indexes both lists
		/// with the same counter, so their counts must stay equal.
		/// </summary>
		public List<GameObject> _playerNameList = new List<GameObject>();

		/// <summary>
		/// One information panel per enemy, in the same order as _enemyObjectList; Update pairs
		/// them by index with the enemies' target markers.
		/// </summary>
		public List<GameObject> _enemyNameList = new List<GameObject>();

		public List<GameObject> _enemyHPGaugeList = new List<GameObject>();

		/// <summary>
		/// Icon objects owned by this list: AttributeAndStyleIconListClear destroys every entry and
		/// empties it whenever targets are cleared.
		/// </summary>
		public List<GameObject> _AttributeAndStyleIconList = new List<GameObject>();

		/// <summary>
		/// True makes SelectSkill and SelectSkillOK use the main skill, false the sub skill.
		/// ConfirmSelectSkill sets it true and ConfirmSelectSubSkill sets it false, so the skill
		/// panel reopens on whichever kind was confirmed last. Init resets it to true.
		/// </summary>
		private bool _selectSkill = true;

		/// <summary>
		/// Template cloned for each enemy by RaidTargetPanelInit; raid battles only.
		/// </summary>
		[SerializeField]
		private GameObject _raidTargetPanelBase;

		/// <summary>
		/// Panels created by RaidTargetPanelInit, shown and hidden together by RaidTargetPanelShow.
		/// </summary>
		private List<GameObject> _raidTargetPanelList = new List<GameObject>();

		/// <summary>
		/// When true, the Deside methods, DeathCommand and ActionDisableCommand do not bring the
		/// character-select panel back in for the next character.
		/// </summary>
		public bool _AutoBattleCommand;

		/// <summary>
		/// Counts OnEnable calls since Init last reset it.
		/// </summary>
		private int clearCount;

		/// <summary>
		/// Shows or hides the history button directly, with no tween and without touching its
		/// collider, so MoveHistoryCommand's record of the button's side is not updated.
		/// </summary>
		public void setActiveHistoryCommand(bool flag)
		{
			_historyCommandButton.SetActive(flag);
		}

		/// <summary>
		/// Init sets clearCount to 1. The next two enables only count up (1 to 2, then 2 to 3), and
		/// every enable after that forces a garbage collection and unloads unused assets.
		/// PossessionSwap deactivates this object, so each later re-enable also passes through
		/// here.
		/// </summary>
		private void OnEnable()
		{
			if (3 <= clearCount)
			{
				Debug.Log("ターン開始前にメモリ調整");
				GC.Collect();
				Debug.Log("リソース開放テスト");
				Resources.UnloadUnusedAssets();
			}
			clearCount++;
		}

		/// <summary>
		/// Reads BattleCharacterManager's player and enemy lists, the battle camera and BattleView,
		/// so it must run after those exist and the lists are filled. Each call appends new labels
		/// and panels to the lists.
		/// </summary>
		public void Init()
		{
			clearCount = 1;
			// Takes the first character flagged as hero. If none is flagged, both index fields
			// keep whatever values they already had.
			for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
			{
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isHero)
				{
					_nowSelectPossessionCharacterIndex = i;
					_nowSelectPossessionCharacterForHistoryIndex = i;
					break;
				}
			}
			for (int j = 0; j < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; j++)
			{
				// Each label is parented to the BattleView object at unit scale. It starts hidden;
				// Update shows the selected character's label.
				GameObject gameObject = UnityEngine.Object.Instantiate(_nameLabelBase);
				gameObject.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.gameObject.transform;
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				// The character's position goes through the battle camera into viewport space (0
				// to 1), then is scaled to the UI. x is centred and multiplied by 280, y is
				// multiplied by 500, and both get an offset of +50. Viewport (0.75, 0.4) gives x =
				// (0.75 − 0.5) × 280 + 50 = 120 and y = 0.4 × 500 + 50 = 250.
				Vector3 vector = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j].transform.localPosition);
				vector.x -= 0.5f;
				vector.x = 280f * vector.x;
				vector.y *= 500f;
				vector.x += 50f;
				vector.y += 50f;
				gameObject.transform.localPosition = vector;
				// A hero with hero hp above zero is labelled with user_info[0].user_name. A hero
				// at zero or below, and every non-hero, is labelled with its unit name.
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._isHero)
				{
					if (0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._heroParameter._hp)
					{
						gameObject.GetComponent<UILabel>().text = QuestDungeonApplication._localData.user_info[0].user_name;
					}
					else
					{
						gameObject.GetComponent<UILabel>().text = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._unitInfo.unit_name;
					}
				}
				else
				{
					gameObject.GetComponent<UILabel>().text = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._unitInfo.unit_name;
				}
				// Labels stay hidden here; Update turns on only the one for the living character
				// at the cursor.
				gameObject.SetActive(false);
				_playerNameList.Add(gameObject);
			}
			for (int k = 0; k < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; k++)
			{
				// Enemy panels come from a Resources prefab rather than a serialized template and
				// are filled from each enemy's monster info.
				GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("Prefab/UseBasePrefab/enemyInformationPanel")) as GameObject;
				gameObject2.transform.parent = SingletonMonoBehaviourFast<BattleView>.Instance.gameObject.transform;
				gameObject2.transform.localScale = new Vector3(1f, 1f, 1f);
				// Same mapping as the player labels, but with an offset of (−10, +55). Viewport
				// (0.25, 0.6) gives x = (0.25 − 0.5) × 280 − 10 = −80 and y = 0.6 × 500 + 55 =
				// 355.
				Vector3 vector2 = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetCamera().WorldToViewportPoint(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[k].transform.localPosition);
				vector2.x -= 0.5f;
				vector2.x = 280f * vector2.x;
				vector2.y *= 500f;
				vector2.x -= 10f;
				vector2.y += 55f;
				gameObject2.transform.localPosition = vector2;
				gameObject2.GetComponent<viewLogic.BattleEnemyInfomationPanel>().Init(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[k]._monsterInfo);
				// Hidden until the enemy's target marker appears; Update then slides the panel in.
				gameObject2.SetActive(false);
				_enemyNameList.Add(gameObject2);
			}
			// Each battle starts with the main skill chosen and no remembered target; raid panels
			// are built last, once the enemy list is known.
			_selectSkill = true;
			_nowTarget = null;
			RaidTargetPanelInit();
		}

		/// <summary>
		/// Hides every name label and enemy panel at once; Update shows the relevant ones again
		/// during command or target selection.
		/// </summary>
		public void AllNameListClear()
		{
			foreach (GameObject playerName in _playerNameList)
			{
				playerName.SetActive(false);
			}
			foreach (GameObject enemyName in _enemyNameList)
			{
				enemyName.SetActive(false);
			}
		}

		/// <summary>
		/// Returns all three commands to their plain buttons without changing any character or
		/// sequence state.
		/// </summary>
		public void ResetAllButton()
		{
			_Attack.SetActive(true);
			_DesideAttackButton.SetActive(false);
			_Skill.SetActive(true);
			_DesideSkillButton.SetActive(false);
			_GuardButton.SetActive(true);
			_DesideGuardButton.SetActive(false);
		}

		/// <summary>
		/// Marks the character at the cursor as attacking, switches the sequence to TARGET_SELECT
		/// and lets ConfirmSelectAttack mark targets. The cursor does not move here; only a later
		/// DesideAttackCommand commits the attack and advances it.
		/// </summary>
		public void SetAttackCommand()
		{
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
			// Hides the attribute display and shows the target-selection prompt in the description
			// bar without fading it.
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("ターゲット選択");
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			// The focus marker over the acting character plays its close animation while targets
			// are chosen.
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<Animator>().Play("FocusAnimationClose");
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT;
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ConfirmSelectAttack();
		}

		/// <summary>
		/// Same flow for the main skill; ConfirmSelectSkill works out the targets from the unit's
		/// skill data.
		/// </summary>
		public void SetSkillCommand()
		{
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("ターゲット選択");
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<Animator>().Play("FocusAnimationClose");
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SKILL;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT;
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ConfirmSelectSkill();
		}

		/// <summary>
		/// Same flow for the sub skill, with targets from ConfirmSelectSubSkill.
		/// </summary>
		public void SetSubSkillCommand()
		{
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("ターゲット選択");
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<Animator>().Play("FocusAnimationClose");
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT;
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ConfirmSelectSubSkill();
		}

		/// <summary>
		/// Gives every character a plain attack in one pass. The loop index i and
		/// _SelectCharacterID move together. The cursor is set to 0 first, and every branch ends in
		/// exactly one call that advances it (DeathCommand, ActionDisableCommand or
		/// DesideAttackCommand), so each call acts on character i.
		/// </summary>
		public void AllAttackCommand()
		{
			// Header command texts from any earlier picks this turn are cleared, since every
			// command is re-entered from the first character.
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.AllClearCommandText();
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID = 0;
			_nowTarget = null;
			for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
			{
				// Death is judged on _battleParameter._hp. For a hero whose hero hp is above zero,
				// the disable flag is read from _heroParameter; otherwise it is read from
				// _battleParameter.
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp <= 0)
				{
					DeathCommand();
					continue;
				}
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isHero && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._actionDisable)
					{
						ActionDisableCommand();
						continue;
					}
				}
				else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable)
				{
					ActionDisableCommand();
					continue;
				}
				// Set marks targets through ConfirmSelectAttack and Deside commits and advances.
				// Because _nowTarget stays set between characters, each single-target attack after
				// the first reuses the same enemy while it lives.
				SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SetAttackCommand();
				SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DesideAttackCommand();
			}
		}

		/// <summary>
		/// Repeats each character's remembered command (_commandHistory) with its remembered
		/// targets. If any living character still has the enum's zero value as history, cue 9106
		/// plays and nothing else changes. Otherwise cue 9101 plays and the cursor-in-step loop of
		/// AllAttackCommand runs.
		/// </summary>
		public void HistoryCommand()
		{
			for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
			{
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp <= 0 || SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._commandHistory != 0)
				{
					continue;
				}
				CriSoundManager.sePlayCue(9106);
				return;
			}
			CriSoundManager.sePlayCue(9101);
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.AllClearCommandText();
			// From here the cursor restarts at 0 and advances once per character through the calls
			// below.
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID = 0;
			_nowTarget = null;
			for (int j = 0; j < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; j++)
			{
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._battleParameter._hp <= 0)
				{
					DeathCommand();
					continue;
				}
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._isHero && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._heroParameter._hp)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._heroParameter._actionDisable)
					{
						ActionDisableCommand();
						continue;
					}
				}
				else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._battleParameter._actionDisable)
				{
					ActionDisableCommand();
					continue;
				}
				// The ATTACK, SKILL, SUB_SKILL and GUARD cases each end in a Deside call that
				// advances the cursor; any other history value makes no call for that character.
				switch (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._commandHistory)
				{
				case BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK:
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SetAttackCommand();
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DesideAttackCommand();
					// Deside has already advanced the cursor, so index j, not _SelectCharacterID,
					// names this character. The targets ConfirmSelectAttack chose are replaced by
					// the remembered list object itself.
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._targetIndexesDummyForHisoryCommand;
					break;
				case BattleCharacterBase.BATTLE_SET_COMMAND.SKILL:
					// SelectSkill opens the panel and runs the confirm for whichever skill kind
					// _selectSkill holds. The remembered targets are then stored in
					// _targetIndexesDummy. The button reset and panel exit match SelectSkillOK,
					// and DesideSkillCommand commits.
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SelectSkill();
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._targetIndexesDummy = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._targetIndexesDummyForHisoryCommand;
					_Attack.SetActive(true);
					_DesideAttackButton.SetActive(false);
					_Skill.SetActive(true);
					_DesideSkillButton.SetActive(false);
					_GuardButton.SetActive(true);
					_DesideGuardButton.SetActive(false);
					SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
					DesideSkillCommand();
					break;
				// Same steps as the SKILL case, committed with DesideSubSkillCommand.
				case BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL:
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SelectSkill();
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._targetIndexesDummy = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._targetIndexesDummyForHisoryCommand;
					_Attack.SetActive(true);
					_DesideAttackButton.SetActive(false);
					_Skill.SetActive(true);
					_DesideSkillButton.SetActive(false);
					_GuardButton.SetActive(true);
					_DesideGuardButton.SetActive(false);
					SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
					DesideSubSkillCommand();
					break;
				// A guard needs no targets: ConfirmSelectGuard records the command and
				// DesideGuardCommand advances the cursor.
				case BattleCharacterBase.BATTLE_SET_COMMAND.GUARD:
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ConfirmSelectGuard();
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DesideGuardCommand();
					break;
				}
			}
		}

		/// <summary>
		/// inOrOut true slides the button in and false hides it. The collider's enabled flag
		/// records the current side, so a tween starts only on a real change, even though Update
		/// calls this every frame. The method returns early when the button has no TweenPosition.
		/// </summary>
		public void MoveHistoryCommand(bool inOrOut)
		{
			TweenPosition component = _historyCommandButton.GetComponent<TweenPosition>();
			if (component == null)
			{
				return;
			}
			if (inOrOut)
			{
				_historyCommandButton.SetActive(true);
				if (!_historyCommandButton.GetComponent<BoxCollider2D>().enabled)
				{
					_historyCommandButton.GetComponent<BoxCollider2D>().enabled = true;
					// Parks the tween at x = −500, then starts a 0.2 s slide to (−105, −62), so
					// the button enters from the left.
					component.from = new Vector3(-105f, -62f, 0f);
					component.to = new Vector3(-105f, -62f, 0f);
					component.value = new Vector3(-500f, -62f, 0f);
					component.delay = 0f;
					TweenPosition.Begin(_historyCommandButton, 0.2f, new Vector3(-105f, -62f, 0f));
				}
			}
			else
			{
				// The button is deactivated before the reverse tween toward x = −500 is set up, so
				// it vanishes at once.
				_historyCommandButton.SetActive(false);
				if (_historyCommandButton.GetComponent<BoxCollider2D>().enabled)
				{
					_historyCommandButton.GetComponent<BoxCollider2D>().enabled = false;
					component.from = new Vector3(-500f, -62f, 0f);
					component.to = new Vector3(-500f, -62f, 0f);
					component.value = new Vector3(-105f, -62f, 0f);
					component.delay = 0f;
					TweenPosition.Begin(_historyCommandButton, 0.2f, new Vector3(-500f, -62f, 0f));
				}
			}
		}

		/// <summary>
		/// Gives every character a random command, with the same cursor-in-step loop as
		/// AllAttackCommand. The action-disabled checks only run when chara_info is present;
		/// without it, a disabled living character still gets a random command.
		/// </summary>
		public void AutoBattleCommand()
		{
			Debug.Log("AutoBattleCommand");
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.AllClearCommandText();
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID = 0;
			_nowTarget = null;
			for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
			{
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp <= 0)
				{
					DeathCommand();
					continue;
				}
				if (QuestDungeonApplication._localData.chara_info != null)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._isHero && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._hp)
					{
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._heroParameter._actionDisable)
						{
							ActionDisableCommand();
							continue;
						}
					}
					else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._actionDisable)
					{
						ActionDisableCommand();
						continue;
					}
				}
				// Range with int bounds excludes the upper one, so num is 0, 1 or 2 with equal
				// chance: 0 attacks, 1 uses the main skill, 2 guards. Exactly one branch runs, so
				// the cursor advances once per character.
				int num = UnityEngine.Random.Range(0, 3);
				if (num == 0)
				{
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SetAttackCommand();
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DesideAttackCommand();
				}
				if (num == 1)
				{
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.SetSkillCommand();
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DesideSkillCommand();
				}
				if (num == 2)
				{
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.ConfirmSelectGuard();
					SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.DesideGuardCommand();
				}
			}
		}

		/// <summary>
		/// Builds the attack target list for the character at the cursor from its _attackRange
		/// bits. ONE adds a single enemy, ALL adds every living enemy, and a range with both bits
		/// runs both blocks. The UI switches to target mode first: decide-attack replaces attack,
		/// the skill and character panels leave, and the possession icons close and stop taking
		/// touches.
		/// </summary>
		public void ConfirmSelectAttack()
		{
			// Earlier targets of this character are dropped, so re-entering selection does not add
			// to them.
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Clear();
			_Attack.SetActive(false);
			_DesideAttackButton.SetActive(true);
			_Skill.SetActive(true);
			_DesideSkillButton.SetActive(false);
			_GuardButton.SetActive(true);
			_DesideGuardButton.SetActive(false);
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveOut();
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationClose");
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.SetAllIconCollisionActive(false);
			// Every marker is hidden before the new targets are marked, so only this character's
			// targets show.
			TargetAllClear();
			// Single target: _nowTarget is kept if it is set and alive; otherwise the first enemy
			// with hp above zero is taken. If no enemy is alive and nothing was remembered,
			// _nowTarget stays null and the method returns with no target added.
			if ((SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._attackRange & BATTLE_ATTACK_TARGET_RANGE_BIT.ONE) != 0u)
			{
				if (_nowTarget == null || _nowTarget._battleParameter._hp <= 0)
				{
					foreach (BattleCharacterBase enemyObject in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
					{
						if (enemyObject._battleParameter._hp <= 0)
						{
							continue;
						}
						_nowTarget = enemyObject;
						break;
					}
					if (_nowTarget == null)
					{
						return;
					}
				}
				// A target with _unitInfo is a player unit (enemies are read through
				// _monsterInfo). A one-target skill can leave such a unit in _nowTarget, and here
				// it is swapped for the first living enemy.
				if (_nowTarget._unitInfo != null)
				{
					foreach (BattleCharacterBase enemyObject2 in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
					{
						if (enemyObject2._battleParameter._hp <= 0)
						{
							continue;
						}
						_nowTarget = enemyObject2;
						break;
					}
					if (_nowTarget == null)
					{
						return;
					}
				}
				// Shows the target's marker, tints it by remaining hp, names the target in the
				// description bar and records its GameObject as the attack target.
				_nowTarget._TargetObject.SetActive(true);
				ChangeTargetColor(_nowTarget);
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.ShowTargetCharaName(_nowTarget);
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Add(_nowTarget.gameObject);
			}
			// Only the ALL bit continues past here. The description bar names just the first
			// living enemy, while every living enemy is marked, tinted and added.
			if ((SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._attackRange & BATTLE_ATTACK_TARGET_RANGE_BIT.ALL) == 0u)
			{
				return;
			}
			bool flag = true;
			foreach (BattleCharacterBase enemyObject3 in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
			{
				if (enemyObject3._battleParameter._hp <= 0)
				{
					continue;
				}
				if (flag)
				{
					flag = false;
					SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.ShowTargetCharaName(enemyObject3);
				}
				enemyObject3._TargetObject.SetActive(true);
				ChangeTargetColor(enemyObject3);
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Add(enemyObject3.gameObject);
			}
		}

		/// <summary>
		/// Commits ATTACK for the character at the cursor, then advances the cursor. Past the last
		/// player the sequence moves to BATTLE_ACTION_MOVIE_PLAY. Otherwise the select panel
		/// returns for the next character, unless auto-battle is on or that character cannot act.
		/// The other Deside methods, DeathCommand and ActionDisableCommand share this end step.
		/// </summary>
		public void DesideAttackCommand()
		{
			_Attack.SetActive(true);
			_DesideAttackButton.SetActive(false);
			_Skill.SetActive(true);
			_DesideSkillButton.SetActive(false);
			_GuardButton.SetActive(true);
			_DesideGuardButton.SetActive(false);
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandText("ATTACK");
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.ATTACK;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
			// Target markers are hidden once the command is stored; the character's target list
			// itself is kept for the action phase.
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.TargetAllClear();
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID++;
			// With three players, deciding for index 2 makes the cursor 3, which equals Count and
			// ends command selection.
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count)
			{
				// From this state on, Update no longer shows name labels or enemy panels.
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_ACTION_MOVIE_PLAY;
				for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
				{
					// Only gauges whose first child sprite is not fully transparent are faded out;
					// enemies without a gauge object are skipped.
					if (null != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject.transform.GetChild(0).GetComponent<UISprite>().color.a != 0f)
					{
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ShowHpGauge(false, 0.1f);
					}
				}
				// The action movie player is loaded from Resources and parented under
				// BattleSequenceControl at a fixed local position and scale. It is given the first
				// file in BattleView._manaPlayerFilePath and prepared with its renderer off, so it
				// stays invisible here.
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Init();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.parent = SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.transform;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localPosition = new Vector3(-7.84f, -1.78f, -4f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localScale = new Vector3(1.17f, 2.08f, 1f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[0].ToString());
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Prepare();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<MeshRenderer>().enabled = false;
			}
			else if (!_AutoBattleCommand && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._actionDisable && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._hp)
			{
				// The character checked is the one now at the cursor; a dead or action-disabled
				// one gets no panel and no command-selection text.
				SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			}
		}

		/// <summary>
		/// Opens the skill panel for the character at the cursor. The main skill is used when
		/// _selectSkill is true, or when active_sub_skill_open_flag is not "1". The sub skill is
		/// used only when _selectSkill is false and the flag is "1". The chosen Set call also marks
		/// the targets.
		/// </summary>
		public void SelectSkill()
		{
			_Attack.SetActive(true);
			_DesideAttackButton.SetActive(false);
			_Skill.SetActive(false);
			_DesideSkillButton.SetActive(true);
			_GuardButton.SetActive(true);
			_DesideGuardButton.SetActive(false);
			if (_selectSkill)
			{
				SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.ChangeSelect(true);
				SetSkillCommand();
			}
			else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_open_flag == "1")
			{
				SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.ChangeSelect(false);
				SetSubSkillCommand();
			}
			else
			{
				SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.ChangeSelect(true);
				SetSkillCommand();
			}
			// The character panel leaves and the skill panel enters after the targets are marked.
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveOut();
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveIn();
		}

		/// <summary>
		/// Commits from the skill panel: restores the plain buttons, closes the panel and decides
		/// whichever skill kind _selectSkill holds.
		/// </summary>
		public void SelectSkillOK()
		{
			_Attack.SetActive(true);
			_DesideAttackButton.SetActive(false);
			_Skill.SetActive(true);
			_DesideSkillButton.SetActive(false);
			_GuardButton.SetActive(true);
			_DesideGuardButton.SetActive(false);
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
			if (_selectSkill)
			{
				DesideSkillCommand();
			}
			else
			{
				DesideSubSkillCommand();
			}
		}

		/// <summary>
		/// Fills the main-skill targets of the character at the cursor. _targetIndexesDummy is
		/// emptied, seeded with _nowTarget when one is remembered, and then passed to
		/// ThinkSkillTargetCasesForCommandDummy with the unit's five active_skill_* ids. Afterwards
		/// _targetIndexes refers to the same list object as _targetIndexesDummy, so clearing either
		/// empties both.
		/// </summary>
		public void ConfirmSelectSkill()
		{
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Clear();
			// Marks the main skill as the current kind before anything else, so SelectSkillOK
			// decides a main skill after this confirm.
			_selectSkill = true;
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.ChangeSelect(true);
			// Possession icons close and stop taking touches while targets are shown.
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationClose");
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.SetAllIconCollisionActive(false);
			TargetAllClear();
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Clear();
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy.Clear();
			if (_nowTarget != null)
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy.Add(_nowTarget.gameObject);
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].ThinkSkillTargetCasesForCommandDummy(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_range_type_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_range_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_type_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_org_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_effect_type_id);
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy;
			}
			else
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].ThinkSkillTargetCasesForCommandDummy(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_range_type_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_range_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_type_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_target_org_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_skill_effect_type_id);
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy;
			}
			// Visible targets leave out units with hp at or below zero, except when the skill's
			// effect type id parses to 1005; then every target is kept. int.Parse throws if the id
			// is not a plain integer.
			List<BattleCharacterBase> list = new List<BattleCharacterBase>();
			for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Count; i++)
			{
				if (int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].GetComponent<BattleCharacterBase>()._unitInfo.active_skill_effect_type_id) != 1005 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes[i].GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
				{
					continue;
				}
				list.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes[i].GetComponent<BattleCharacterBase>().GetComponent<BattleCharacterBase>());
			}
			// Two or more visible targets show the all-targets text. Exactly one shows that unit's
			// name. None leaves the description text as it was and marks nothing.
			if (0 < list.Count)
			{
				if (1 < list.Count)
				{
					SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("全体");
				}
				else
				{
					foreach (BattleCharacterBase item in list)
					{
						SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.ShowTargetCharaName(item);
					}
				}
				foreach (BattleCharacterBase item2 in list)
				{
					item2._TargetObject.SetActive(true);
					ChangeTargetColor(item2);
				}
			}
			// The count here includes dead units. A single target becomes _nowTarget, which can be
			// a player unit when the skill aims at allies.
			if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Count == 1)
			{
				_nowTarget = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes[0].GetComponent<BattleCharacterBase>();
			}
		}

		/// <summary>
		/// Commits SKILL the way DesideAttackCommand commits an attack, also closing the skill
		/// panel; the header shows SKILL.
		/// </summary>
		public void DesideSkillCommand()
		{
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandText("SKILL");
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SKILL;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.TargetAllClear();
			// Advancing here moves the cursor to the next character, and the next character's own
			// confirm then reuses _nowTarget.
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID++;
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count)
			{
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_ACTION_MOVIE_PLAY;
				for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
				{
					if (null != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject.transform.GetChild(0).GetComponent<UISprite>().color.a != 0f)
					{
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ShowHpGauge(false, 0.1f);
					}
				}
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Init();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.parent = SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.transform;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localPosition = new Vector3(-7.84f, -1.78f, -4f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localScale = new Vector3(1.17f, 2.08f, 1f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[0].ToString());
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Prepare();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<MeshRenderer>().enabled = false;
			}
			else if (!_AutoBattleCommand && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._actionDisable && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._hp)
			{
				SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			}
		}

		/// <summary>
		/// Sub-skill version of ConfirmSelectSkill, using the unit's active_sub_skill_* ids and
		/// effect type. It sets _selectSkill to false, so SelectSkill and SelectSkillOK stay on the
		/// sub skill.
		/// </summary>
		public void ConfirmSelectSubSkill()
		{
			_selectSkill = false;
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.ChangeSelect(false);
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationClose");
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.SetAllIconCollisionActive(false);
			TargetAllClear();
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Clear();
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy.Clear();
			// As in the main-skill confirm, a remembered target seeds the dummy list, and
			// _targetIndexes then refers to that same list object.
			if (_nowTarget != null)
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy.Add(_nowTarget.gameObject);
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].ThinkSkillTargetCasesForCommandDummy(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_range_type_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_range_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_type_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_org_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_effect_type_id);
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy;
			}
			else
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].ThinkSkillTargetCasesForCommandDummy(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_range_type_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_range_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_type_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_target_org_id, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_effect_type_id);
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexesDummy;
			}
			List<BattleCharacterBase> list = new List<BattleCharacterBase>();
			for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Count; i++)
			{
				// Effect type 1005 again keeps dead targets; the id read is the sub skill's.
				if (int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._unitInfo.active_sub_skill_effect_type_id) != 1005 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes[i].GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0)
				{
					continue;
				}
				list.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes[i].GetComponent<BattleCharacterBase>());
			}
			if (0 < list.Count)
			{
				if (1 < list.Count)
				{
					SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("全体");
				}
				else
				{
					foreach (BattleCharacterBase item in list)
					{
						SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.ShowTargetCharaName(item);
					}
				}
				foreach (BattleCharacterBase item2 in list)
				{
					item2._TargetObject.SetActive(true);
					ChangeTargetColor(item2);
				}
			}
			// A single resulting target, dead or alive, is remembered in _nowTarget for the next
			// character.
			if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Count == 1)
			{
				_nowTarget = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes[0].GetComponent<BattleCharacterBase>();
			}
		}

		/// <summary>
		/// Commits SUB_SKILL; the header uses the same SKILL label as the main skill.
		/// </summary>
		public void DesideSubSkillCommand()
		{
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandText("SKILL");
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.SUB_SKILL;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.TargetAllClear();
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID++;
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count)
			{
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_ACTION_MOVIE_PLAY;
				for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
				{
					if (null != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject.transform.GetChild(0).GetComponent<UISprite>().color.a != 0f)
					{
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ShowHpGauge(false, 0.1f);
					}
				}
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Init();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.parent = SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.transform;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localPosition = new Vector3(-7.84f, -1.78f, -4f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localScale = new Vector3(1.17f, 2.08f, 1f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[0].ToString());
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Prepare();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<MeshRenderer>().enabled = false;
			}
			else if (!_AutoBattleCommand && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._actionDisable && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._hp)
			{
				SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			}
		}

		/// <summary>
		/// Prepares a guard for the character at the cursor. It shows the guard text, clears the
		/// targets, records GUARD, enters TARGET_SELECT and shows the decide-guard button with
		/// every panel out of the way. DesideGuardCommand does not set the command itself, so this
		/// must run first.
		/// </summary>
		public void ConfirmSelectGuard()
		{
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("防御");
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._targetIndexes.Clear();
			// Clearing markers here means a guard never shows any target, even though the sequence
			// state is TARGET_SELECT.
			TargetAllClear();
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.GUARD;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<Animator>().Play("FocusAnimationClose");
			_Attack.SetActive(true);
			_DesideAttackButton.SetActive(false);
			_Skill.SetActive(true);
			_DesideSkillButton.SetActive(false);
			_GuardButton.SetActive(false);
			_DesideGuardButton.SetActive(true);
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveOut();
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationClose");
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.SetAllIconCollisionActive(false);
		}

		/// <summary>
		/// Commits the guard and advances the cursor as DesideAttackCommand does. It does not clear
		/// target markers, since ConfirmSelectGuard already did.
		/// </summary>
		public void DesideGuardCommand()
		{
			_Attack.SetActive(true);
			_DesideAttackButton.SetActive(false);
			_Skill.SetActive(true);
			_DesideSkillButton.SetActive(false);
			_GuardButton.SetActive(true);
			_DesideGuardButton.SetActive(false);
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandText("GUARD");
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID++;
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count)
			{
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_ACTION_MOVIE_PLAY;
				for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
				{
					if (null != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject.transform.GetChild(0).GetComponent<UISprite>().color.a != 0f)
					{
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ShowHpGauge(false, 0.1f);
					}
				}
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Init();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.parent = SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.transform;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localPosition = new Vector3(-7.84f, -1.78f, -4f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localScale = new Vector3(1.17f, 2.08f, 1f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[0].ToString());
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Prepare();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<MeshRenderer>().enabled = false;
			}
			else if (!_AutoBattleCommand && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._actionDisable && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._hp)
			{
				SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			}
		}

		/// <summary>
		/// Goes back to the previous character that can act. From the cursor, the loop checks
		/// earlier characters (index num2 − 1) and counts the dead or disabled ones it passes in
		/// num. If even index 0 cannot act, it returns with only the buttons and panels reset.
		/// </summary>
		public void CancelCommand()
		{
			_Attack.SetActive(true);
			_DesideAttackButton.SetActive(false);
			_Skill.SetActive(true);
			_DesideSkillButton.SetActive(false);
			_GuardButton.SetActive(true);
			_DesideGuardButton.SetActive(false);
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
			if (0 < SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID)
			{
				// Example: cursor 3, character 2 dead, character 1 able. The loop counts num = 1,
				// sets the cursor to 2, and the later decrement leaves it at 1.
				int num = 0;
				int num2;
				for (num2 = SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID; 1 <= num2; num2--)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num2 - 1]._battleParameter._hp <= 0)
					{
						// Reaching index 0 with nobody able to act returns without moving the
						// cursor or removing header text.
						if (num2 == 1)
						{
							return;
						}
						num++;
						continue;
					}
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num2 - 1]._isHero && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num2 - 1]._heroParameter._hp)
					{
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num2 - 1]._heroParameter._actionDisable)
						{
							if (num2 == 1)
							{
								return;
							}
							num++;
							continue;
						}
					}
					else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num2 - 1]._battleParameter._actionDisable)
					{
						if (num2 == 1)
						{
							return;
						}
						num++;
						continue;
					}
					// Stores num2, one past the able character; the decrement below turns it into
					// that character's index.
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID = num2;
					break;
				}
				// One header entry is removed per skipped character, because DeathCommand or
				// ActionDisableCommand gave each of them header text.
				for (int i = 0; i < num; i++)
				{
					SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.BackCommandText();
				}
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID--;
				// Moves the focus marker onto the chosen character, offset by the
				// CHARACTER_FOCUS_POS constants.
				Vector3 localPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].gameObject.transform.localPosition;
				localPosition.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
				localPosition.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.localPosition = localPosition;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<Animator>().Play("FocusAnimationClose");
				// The possession icons reopen only when the cursor is back at slot 0 and slot 0's
				// hero parameters show it alive and able to act.
				if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID == 0 && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._actionDisable)
				{
					SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationOpen");
				}
				SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
			}
			// One more header entry, for the command being taken back, is removed if the character
			// now at the cursor is alive. With the cursor already at 0, this is the only removal.
			if (0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._hp)
			{
				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.BackCommandText();
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			}
		}

		/// <summary>
		/// Leaves target selection for the character at the cursor without moving the cursor. It
		/// restores buttons, resets the select panel, clears markers, refocuses the character and
		/// returns to PLAYER_COMMAND_SELECT.
		/// </summary>
		public void CancelTarget()
		{
			_Attack.SetActive(true);
			_DesideAttackButton.SetActive(false);
			_Skill.SetActive(true);
			_DesideSkillButton.SetActive(false);
			_GuardButton.SetActive(true);
			_DesideGuardButton.SetActive(false);
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT;
			// The select panel is reset before markers are cleared, so the panel shows no
			// half-chosen target.
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().ResetSelectCharacter();
			TargetAllClear();
			Vector3 localPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].gameObject.transform.localPosition;
			localPosition.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
			localPosition.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.localPosition = localPosition;
			// The focus marker is reactivated as well as moved, because DeathCommand and
			// ActionDisableCommand may have left it on another character.
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().SetActive(true);
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<Animator>().Play("FocusAnimationClose");
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID == 0 && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._actionDisable)
			{
				SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.gameObject.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationOpen");
			}
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
			// A header entry is removed only when the cursor is 0.
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID == 0)
			{
				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.BackCommandText();
			}
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
			SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
		}

		/// <summary>
		/// Hides every target marker on both sides and destroys the attribute icons; characters'
		/// target lists are left unchanged.
		/// </summary>
		public void TargetAllClear()
		{
			foreach (BattleCharacterBase enemyObject in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList)
			{
				enemyObject._TargetObject.SetActive(false);
			}
			foreach (BattleCharacterBase playerObject in SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList)
			{
				playerObject._TargetObject.SetActive(false);
			}
			AttributeAndStyleIconListClear();
		}

		/// <summary>
		/// Object.Destroy takes effect at the end of the frame, but the list is emptied at once, so
		/// no entry is destroyed twice.
		/// </summary>
		public void AttributeAndStyleIconListClear()
		{
			foreach (GameObject attributeAndStyleIcon in _AttributeAndStyleIconList)
			{
				UnityEngine.Object.Destroy(attributeAndStyleIcon);
			}
			_AttributeAndStyleIconList.Clear();
		}

		/// <summary>
		/// Records DEATH for the character at the cursor, shows RETIRE in the header, focuses the
		/// character and advances. The final step matches DesideAttackCommand, except that the
		/// movie is stopped before it is prepared.
		/// </summary>
		public void DeathCommand()
		{
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandText("RETIRE");
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.DEATH;
			Vector3 localPosition = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID].gameObject.transform.localPosition;
			localPosition.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
			localPosition.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.localPosition = localPosition;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().SetActive(true);
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<Animator>().Play("FocusAnimationClose");
			// Advancing once keeps the batch loops' index and the cursor in step.
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID++;
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count)
			{
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_ACTION_MOVIE_PLAY;
				for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
				{
					if (null != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject.transform.GetChild(0).GetComponent<UISprite>().color.a != 0f)
					{
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ShowHpGauge(false, 0.1f);
					}
				}
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Init();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.parent = SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.transform;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localPosition = new Vector3(-7.84f, -1.78f, -4f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localScale = new Vector3(1.17f, 2.08f, 1f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[0].ToString());
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Stop();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Prepare();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<MeshRenderer>().enabled = false;
			}
			else if (!_AutoBattleCommand && !SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._actionDisable && 0 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID]._battleParameter._hp)
			{
				SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
				SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
			}
		}

		/// <summary>
		/// Records ACTION_DISABLE for the character at the cursor and advances. A living hero's
		/// status is read from _heroParameter, any other character's from _battleParameter. Bit 16
		/// is checked first and gives SWOON; bit 32 gives PARALYZE; with neither set, no header
		/// text is added. Returns true only when this was the last character and the movie was
		/// prepared.
		/// </summary>
		public bool ActionDisableCommand()
		{
			BattleCharacterBase battleCharacterBase = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID];
			if (battleCharacterBase._isHero && 0 < battleCharacterBase._heroParameter._hp)
			{
				if ((battleCharacterBase._heroParameter._statusBit & 16u) != 0)
				{
					SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandText("SWOON");
				}
				else if ((battleCharacterBase._heroParameter._statusBit & 32u) != 0)
				{
					SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandText("PARALYZE");
				}
			}
			else if ((battleCharacterBase._battleParameter._statusBit & 16u) != 0)
			{
				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandText("SWOON");
			}
			else if ((battleCharacterBase._battleParameter._statusBit & 32u) != 0)
			{
				SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.SetCommandText("PARALYZE");
			}
			// The command is recorded whether or not a status bit matched.
			battleCharacterBase._settedCommand = BattleCharacterBase.BATTLE_SET_COMMAND.ACTION_DISABLE;
			Vector3 localPosition = battleCharacterBase.gameObject.transform.localPosition;
			localPosition.x += BattleTypeConstFloats.CHARACTER_FOCUS_POS_X;
			localPosition.z -= BattleTypeConstFloats.CHARACTER_FOCUS_POS_Z;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.localPosition = localPosition;
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().SetActive(true);
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<Animator>().Play("FocusAnimationClose");
			// Advancing once keeps the batch loops' index and the cursor in step.
			SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID++;
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID >= SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count)
			{
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_ACTION_MOVIE_PLAY;
				for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
				{
					if (null != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._hpGaugeObject.transform.GetChild(0).GetComponent<UISprite>().color.a != 0f)
					{
						SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].ShowHpGauge(false, 0.1f);
					}
				}
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie = UnityEngine.Object.Instantiate(Resources.Load("Prefab/Movie/04_Battle/CriManaControlPrefab")) as GameObject;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Init();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.parent = SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.transform;
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localPosition = new Vector3(-7.84f, -1.78f, -4f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.transform.localScale = new Vector3(1.17f, 2.08f, 1f);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetAdditiveMode(false);
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().SetFileModeNew(BattleView._manaPlayerFilePath[0].ToString());
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<CriManaPlayManager>().Prepare();
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._BattleActionMovie.GetComponent<MeshRenderer>().enabled = false;
				return true;
			}
			// The character now at the cursor is re-read before deciding whether to bring the
			// select panel back for it.
			if (!_AutoBattleCommand)
			{
				battleCharacterBase = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID];
				if (battleCharacterBase._isHero && 0 < battleCharacterBase._heroParameter._hp)
				{
					if (!battleCharacterBase._heroParameter._actionDisable)
					{
						SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
						SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
						SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
						SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
					}
				}
				else if (!battleCharacterBase._battleParameter._actionDisable && 0 < battleCharacterBase._battleParameter._hp)
				{
					SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveIn();
					SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttributeObjectActive(false);
					SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText("コマンド選択");
					SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetFadeOut(false);
				}
			}
			return false;
		}

		/// <summary>
		/// Moves the unit whose _battleParameter._ID equals index into slot 0 and moves slot 0's
		/// unit to that unit's slot; index is an ID, not a list position. Nothing happens when slot
		/// 0 already has that ID or the matching unit's hp is zero or less. The objects stay where
		/// they are; their unit data, motion objects and names are exchanged.
		/// </summary>
		public void PossessionSwap(int index)
		{
			if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._ID == index)
			{
				return;
			}
			// If no unit has that ID, the loop ends without assigning, and the slot stored from an
			// earlier call is used.
			for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
			{
				if (index == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._ID)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp <= 0)
					{
						return;
					}
					_nowSelectPossessionCharacterIndex = i;
					break;
				}
			}
			// Voices are registered for both units (slot 0's with 13, the incoming unit's with 12)
			// before the voice playback and cue 9514 start.
			CriSoundEffectManager.RegistVoiceForStatusControl(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.unit_id, 13);
			CriSoundEffectManager.RegistVoiceForStatusControl(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._unitInfo.unit_id, 12);
			CriSoundEffectManager.RegistVoiceStart(0);
			CriSoundEffectManager.sePlayCue(9514);
			// The swap animation shows the incoming and outgoing units. The panels and icons are
			// cleared, and this object deactivates itself, so the next enable goes through
			// OnEnable's counter.
			SingletonMonoBehaviourFast<BattleCharaPossessionSwapSpriteManager>.Instance.Init(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._unitInfo, SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo);
			SingletonMonoBehaviourFast<BattleCharaPossessionSwapSpriteManager>.Instance.GetComponent<Animator>().Play("BattlePossesionSwapAnimation");
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.GetComponent<Animator>().Play("BattlePossesionStateIconAnimationClose");
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().MoveOut();
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.GetComponent<BattleSkillPanelManager>().MoveOut();
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.gameObject.SetActive(false);
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.SetAllIconCollisionActive(false);
			// A grey-out background is shown behind the swap animation.
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetBackGroundForGlayOutObject().SetActive(true);
			// Exchanges the three state motion objects and makes slot 0 the hero. Slot 0's first
			// motion renderer is hidden and the other slot's is shown; null motion objects are
			// skipped.
			for (int j = 0; j < 3; j++)
			{
				GameObject gameObject = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._characterStateMotionList[j];
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._characterStateMotionList[j] = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._characterStateMotionList[j];
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._characterStateMotionList[j] = gameObject;
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._isHero = true;
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._isHero = false;
				if (null != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._characterStateMotionList[0])
				{
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._characterStateMotionList[0].GetComponent<MeshRenderer>().enabled = false;
				}
				if (null != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._characterStateMotionList[0])
				{
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._characterStateMotionList[0].GetComponent<MeshRenderer>().enabled = true;
				}
			}
			// The three movie material players follow their motion objects to the other slot.
			for (int k = 0; k < 3; k++)
			{
				CriManaPlayManager criManaPlayManager = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._criManaMovieMaterialCharaStateList[k];
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._criManaMovieMaterialCharaStateList[k] = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._criManaMovieMaterialCharaStateList[k];
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._criManaMovieMaterialCharaStateList[k] = criManaPlayManager;
			}
			// Swapping list entries alone would leave each motion object where it was placed. This
			// loop also exchanges the world positions, so each motion stays with the slot's
			// on-screen spot. A null entry on either side skips that index.
			for (int l = 0; l < 3; l++)
			{
				if (!(null == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._characterStateMotionList[l]) && !(null == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._characterStateMotionList[l]))
				{
					Vector3 position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._characterStateMotionList[l].transform.position;
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._characterStateMotionList[l].transform.position = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._characterStateMotionList[l].transform.position;
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._characterStateMotionList[l].transform.position = position;
				}
			}
			// Unit, weapon, aura and battle parameter data are exchanged, so each slot now carries
			// the other unit's data.
			UnitInfo unitInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._unitInfo;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._unitInfo = unitInfo;
			WeaponInfo weaponInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._weaponInfo;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._weaponInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._weaponInfo;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._weaponInfo = weaponInfo;
			AuraInfo auraInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._auraInfo;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._auraInfo = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._auraInfo;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._auraInfo = auraInfo;
			BattleCharacterBase.BattleParameter battleParameter = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._battleParameter;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._battleParameter = battleParameter;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].StatusChange(0u, 0, 0, 0f);
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex].StatusChange(0u, 0, 0, 0f);
			// The unit leaving slot 0 gets a one-hit, single-target attack. Slot 0's attack
			// follows its new style: style 1 gets a two-hit combo, style 2 hits all enemies, and
			// other styles keep the swapped values.
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._battleParameter._attackRange = BATTLE_ATTACK_TARGET_RANGE_BIT.ONE;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._battleParameter._attackCombo = 1;
			// int.Parse throws if style_type_id is not a plain integer.
			switch (int.Parse(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.style_type_id))
			{
			case 1:
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._attackCombo = 2;
				break;
			case 2:
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._attackRange = BATTLE_ATTACK_TARGET_RANGE_BIT.ALL;
				break;
			}
			// Stat bonuses come from the first style_status row whose style_type_id matches slot
			// 0's; with no match, every bonus stays 0.
			int num = 0;
			int num2 = 0;
			int num3 = 0;
			int num4 = 0;
			int num5 = 0;
			int num6 = 0;
			for (int m = 0; m < QuestDungeonApplication._localData.style_status.Count; m++)
			{
				if (QuestDungeonApplication._localData.style_status[m].style_type_id == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.style_type_id)
				{
					num = int.Parse(QuestDungeonApplication._localData.style_status[m].hp);
					num2 = int.Parse(QuestDungeonApplication._localData.style_status[m].sp);
					num3 = int.Parse(QuestDungeonApplication._localData.style_status[m].atk);
					num4 = int.Parse(QuestDungeonApplication._localData.style_status[m].def);
					num5 = int.Parse(QuestDungeonApplication._localData.style_status[m].agi);
					num6 = int.Parse(QuestDungeonApplication._localData.style_status[m].mag);
					break;
				}
			}
			// Hero attack, defence, agility and magic become chara_info[0]'s base value plus the
			// style bonus.
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._atk = int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].atk) + num3;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._def = int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].def) + num4;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._agi = int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].agi) + num5;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._mag = int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].mag) + num6;
			// Current hero hp is cut down to the new maximum (base hp plus bonus) when it is
			// higher; otherwise ChangeHp is called with 0. Example: hp 120 with base 100 and bonus
			// 10 gives ChangeHp(−10), leaving 110.
			if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp > int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].hp) + num)
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].ChangeHp(-(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._hp - (int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].hp) + num)), false, 0, true, true, true, false);
			}
			else
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].ChangeHp(0, false, 0, true, true, true, false);
			}
			// Same clamp for sp against base sp plus the sp bonus.
			if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._sp > int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].sp) + num2)
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].ChangeSp(-(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._heroParameter._sp - (int.Parse(QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].sp) + num2)), false);
			}
			else
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].ChangeSp(0, false);
			}
			// Header icons and GameObject names are swapped too. Slot 0 is then rebuilt as the
			// hero, and the select panel and header icons are reset.
			GameObject battleHeaderIcon = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleHeaderIcon;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleHeaderIcon = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._battleHeaderIcon;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex].GetComponent<BattleCharacterBase>()._battleHeaderIcon = battleHeaderIcon;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].HeroInit();
			SingletonMonoBehaviourFast<BattleSelectCharacterManager>.Instance.GetComponent<BattleSelectCharacterManager>().ResetSelectCharacter();
			SingletonMonoBehaviourFast<BattleHeaderManager>.Instance.ResetHeaderUnitIcons();
			TargetAllClear();
			string name = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject.name;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject.name = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex].gameObject.name;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex].gameObject.name = name;
			// Only the outgoing slot's label is rewritten, with the unit name now stored on that
			// slot.
			_playerNameList[_nowSelectPossessionCharacterIndex].GetComponent<UILabel>().text = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._unitInfo.unit_name;
			// Both slots are put into state 1 once their data has moved.
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].ChangeState(1);
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex].ChangeState(1);
			// Possession focus and the skill panel follow the unit now in slot 0, and the focus
			// marker is tinted by that unit's hp.
			SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.SetPossesionFocus(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._ID);
			SingletonMonoBehaviourFast<BattleSkillPanelManager>.Instance.ResetPanel();
			ChangeFocusColor(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]);
			// Command histories are swapped, so HistoryCommand repeats each unit's own last
			// command in its new slot.
			BattleCharacterBase.BATTLE_SET_COMMAND commandHistory = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._commandHistory;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._commandHistory = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._commandHistory;
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._commandHistory = commandHistory;
			// The remembered target lists swap contents through a temporary copy, so each
			// character keeps its own list object.
			List<GameObject> list = new List<GameObject>();
			for (int n = 0; n < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexesDummyForHisoryCommand.Count; n++)
			{
				list.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexesDummyForHisoryCommand[n]);
			}
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexesDummyForHisoryCommand.Clear();
			for (int num7 = 0; num7 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._targetIndexesDummyForHisoryCommand.Count; num7++)
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._targetIndexesDummyForHisoryCommand.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._targetIndexesDummyForHisoryCommand[num7]);
			}
			SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._targetIndexesDummyForHisoryCommand.Clear();
			for (int num8 = 0; num8 < list.Count; num8++)
			{
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex]._targetIndexesDummyForHisoryCommand.Add(list[num8]);
			}
			// Each remembered single target that pointed at either swapped object is redirected to
			// the other object, so it follows the unit that moved. Lists with zero or several
			// entries are left unchanged.
			for (int num9 = 0; num9 < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; num9++)
			{
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num9]._targetIndexesDummyForHisoryCommand.Count != 1)
				{
					continue;
				}
				if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num9]._targetIndexesDummyForHisoryCommand[0])
				{
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num9]._targetIndexesDummyForHisoryCommand[0] = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex].gameObject;
				}
				else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[_nowSelectPossessionCharacterIndex].gameObject == SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num9]._targetIndexesDummyForHisoryCommand[0])
				{
					SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num9]._targetIndexesDummyForHisoryCommand[0] = SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject;
				}
			}
			// The history button is hidden after every swap.
			SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance.MoveHistoryCommand(false);
		}

		/// <summary>
		/// Tints the focus marker and its first child by remaining hp, all at alpha 0.8: below 25%
		/// red-tinted (1, 0.25, 0.25), below 50% yellow-tinted (1, 1, 0.25), otherwise white. A
		/// living hero is measured against chara_info[0].hp, any other unit against its unit_hp.
		/// Example: 30 of 100 gives 0.3, which is not below 0.25 but is below 0.5, so the tint is
		/// yellow.
		/// </summary>
		public void ChangeFocusColor(BattleCharacterBase target)
		{
			if (target._isHero)
			{
				if (0 < target._heroParameter._hp)
				{
					if (0.25f > (float)target._heroParameter._hp / float.Parse(QuestDungeonApplication._localData.chara_info[0].hp))
					{
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
					}
					else if (0.5f > (float)target._heroParameter._hp / float.Parse(QuestDungeonApplication._localData.chara_info[0].hp))
					{
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
					}
					else
					{
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
						SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
					}
				}
				else if (0.25f > (float)target._battleParameter._hp / float.Parse(target._unitInfo.unit_hp))
				{
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
				}
				else if (0.5f > (float)target._battleParameter._hp / float.Parse(target._unitInfo.unit_hp))
				{
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
				}
				else
				{
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
					SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
				}
			}
			else if (0.25f > (float)target._battleParameter._hp / float.Parse(target._unitInfo.unit_hp))
			{
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
			}
			else if (0.5f > (float)target._battleParameter._hp / float.Parse(target._unitInfo.unit_hp))
			{
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
			}
			else
			{
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
				SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.GetFocusObject().transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
			}
		}

		/// <summary>
		/// Applies the same hp tint as ChangeFocusColor to the target's own marker and its first
		/// child. Units without _unitInfo, which is how Init's enemies are read, are measured
		/// against _monsterInfo.hp. A target with hp 10 of 50 gives 0.2 and a red tint.
		/// </summary>
		public void ChangeTargetColor(BattleCharacterBase target)
		{
			if (target._unitInfo != null)
			{
				if (target._isHero)
				{
					if (0 < target._heroParameter._hp)
					{
						if (0.25f > (float)target._heroParameter._hp / float.Parse(QuestDungeonApplication._localData.chara_info[0].hp))
						{
							target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
							target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
						}
						else if (0.5f > (float)target._heroParameter._hp / float.Parse(QuestDungeonApplication._localData.chara_info[0].hp))
						{
							target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
							target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
						}
						else
						{
							target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
							target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
						}
					}
					else if (0.25f > (float)target._battleParameter._hp / float.Parse(target._unitInfo.unit_hp))
					{
						target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
						target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
					}
					else if (0.5f > (float)target._battleParameter._hp / float.Parse(target._unitInfo.unit_hp))
					{
						target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
						target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
					}
					else
					{
						target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
						target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
					}
				}
				else if (0.25f > (float)target._battleParameter._hp / float.Parse(target._unitInfo.unit_hp))
				{
					target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
					target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
				}
				else if (0.5f > (float)target._battleParameter._hp / float.Parse(target._unitInfo.unit_hp))
				{
					target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
					target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
				}
				else
				{
					target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
					target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
				}
			}
			else if (0.25f > (float)target._battleParameter._hp / float.Parse(target._monsterInfo.hp))
			{
				target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
				target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 0.25f, 0.25f, 0.8f));
			}
			else if (0.5f > (float)target._battleParameter._hp / float.Parse(target._monsterInfo.hp))
			{
				target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
				target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 0.25f, 0.8f));
			}
			else
			{
				target._TargetObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
				target._TargetObject.transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(1f, 1f, 1f, 0.8f));
			}
		}

		/// <summary>
		/// Runs only in raid battles. Creates one hidden panel per enemy under this object, each at
		/// local (−91, 70), textured from the enemy's locally stored image for its file_id.
		/// </summary>
		public void RaidTargetPanelInit()
		{
			if (!BattleView._fromRaid)
			{
				return;
			}
			int num = -91;
			int num2 = 70;
			for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(_raidTargetPanelBase);
				gameObject.transform.parent = base.gameObject.transform;
				gameObject.transform.localPosition = new Vector3(num, num2, 0f);
				gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
				// An empty path ends the method at once: that enemy's panel is not added, later
				// enemies get none, and the final hide call is skipped.
				string text = ContentsHandler.CriLocalFilePath(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._monsterInfo.file_id, 373.ToString(), QuestDungeonApplication._localData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
				if (text == string.Empty)
				{
					Debug.Log("targetpanel loadCancel = " + SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._monsterInfo.file_id);
					return;
				}
				// LoadImage replaces the 4 × 4 placeholder with the decoded image's size.
				// Apply(true, true) updates mipmaps and drops the CPU-side copy.
				Texture2D texture2D = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
				byte[] binaryLocalLoad = ContentsHandler.GetBinaryLocalLoad(text);
				texture2D.LoadImage(binaryLocalLoad);
				texture2D.Apply(true, true);
				gameObject.GetComponent<UITexture>().mainTexture = texture2D;
				gameObject.SetActive(false);
				_raidTargetPanelList.Add(gameObject);
			}
			// All panels start hidden; Update shows them during target selection.
			RaidTargetPanelShow(false);
		}

		/// <summary>
		/// Shows or hides every raid panel together; outside raid battles it does nothing.
		/// </summary>
		public void RaidTargetPanelShow(bool activeflag)
		{
			if (BattleView._fromRaid)
			{
				int i = 0;
				for (int count = _raidTargetPanelList.Count; i < count; i++)
				{
					_raidTargetPanelList[i].SetActive(activeflag);
				}
			}
		}

		/// <summary>
		/// Runs every frame and rebuilds button, history and label visibility from
		/// BattleSequenceControl's state and cursor, so the menu follows changes made by any method
		/// above.
		/// </summary>
		private void Update()
		{
			if (BattleView._fromRaid)
			{
				// Raid panels are visible only during target selection.
				if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT)
				{
					RaidTargetPanelShow(true);
				}
				else
				{
					RaidTargetPanelShow(false);
				}
			}
			// At the first character in command selection, the possession icons accept touches,
			// all-attack shows and back hides.
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID == 0 && SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT)
			{
				SingletonMonoBehaviourFast<BattlePossesionStateIconsManager>.Instance.SetAllIconCollisionActive(true);
				_ALLAttackButton.SetActive(true);
				_BackButton.SetActive(false);
				// The history button may slide in only when every living character has a
				// remembered command and _nowSelectPossessionCharacterForHistoryIndex equals slot
				// 0's ID. In any other case it is hidden.
				bool flag = true;
				for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._commandHistory == BattleCharacterBase.BATTLE_SET_COMMAND.NONE)
					{
						flag = false;
					}
				}
				if (flag)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowSelectPossessionCharacterForHistoryIndex != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._ID)
					{
						MoveHistoryCommand(false);
					}
					else
					{
						MoveHistoryCommand(flag);
					}
				}
				else
				{
					MoveHistoryCommand(flag);
				}
			}
			else if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT)
			{
				// During target selection, back is offered instead of all-attack, and the history
				// button is hidden.
				_ALLAttackButton.SetActive(false);
				_BackButton.SetActive(true);
				MoveHistoryCommand(false);
			}
			else
			{
				// Covers other states, or a cursor past 0, by walking back from the cursor. Dead
				// or action-disabled earlier characters are skipped. If all of them down to index
				// 0 are skipped, the buttons behave as at the first character; otherwise the first
				// able earlier character makes back available. With the cursor at 0 the loop does
				// not run.
				for (int num = SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID; 1 <= num; num--)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num - 1]._battleParameter._hp <= 0)
					{
						// A skipped character that is not index 0 just continues the walk; at
						// index 0 the first-character buttons apply.
						if (num != 1)
						{
							continue;
						}
						_ALLAttackButton.SetActive(true);
						_BackButton.SetActive(false);
						bool flag2 = true;
						for (int j = 0; j < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; j++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._battleParameter._hp > 0 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[j]._commandHistory == BattleCharacterBase.BATTLE_SET_COMMAND.NONE)
							{
								flag2 = false;
							}
						}
						if (flag2)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowSelectPossessionCharacterForHistoryIndex != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._ID)
							{
								MoveHistoryCommand(false);
							}
							else
							{
								MoveHistoryCommand(flag2);
							}
						}
						else
						{
							MoveHistoryCommand(flag2);
						}
						continue;
					}
					// For a hero the disable flag is read from _heroParameter; for others from
					// _battleParameter.
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num - 1]._isHero)
					{
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num - 1]._heroParameter._actionDisable)
						{
							if (num != 1)
							{
								continue;
							}
							_ALLAttackButton.SetActive(true);
							_BackButton.SetActive(false);
							bool flag3 = true;
							for (int k = 0; k < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; k++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._battleParameter._hp > 0 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[k]._commandHistory == BattleCharacterBase.BATTLE_SET_COMMAND.NONE)
								{
									flag3 = false;
								}
							}
							if (flag3)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowSelectPossessionCharacterForHistoryIndex != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._ID)
								{
									MoveHistoryCommand(false);
								}
								else
								{
									MoveHistoryCommand(flag3);
								}
							}
							else
							{
								MoveHistoryCommand(flag3);
							}
							continue;
						}
					}
					else if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[num - 1]._battleParameter._actionDisable)
					{
						if (num != 1)
						{
							continue;
						}
						_ALLAttackButton.SetActive(true);
						_BackButton.SetActive(false);
						bool flag4 = true;
						for (int l = 0; l < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; l++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[l]._battleParameter._hp > 0 && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[l]._commandHistory == BattleCharacterBase.BATTLE_SET_COMMAND.NONE)
							{
								flag4 = false;
							}
						}
						if (flag4)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterCommandManager>.Instance._nowSelectPossessionCharacterForHistoryIndex != SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._ID)
							{
								MoveHistoryCommand(false);
							}
							else
							{
								MoveHistoryCommand(flag4);
							}
						}
						else
						{
							MoveHistoryCommand(flag4);
						}
						continue;
					}
					// An earlier character can still act, so back is offered and all-attack and
					// history are hidden.
					_ALLAttackButton.SetActive(false);
					_BackButton.SetActive(true);
					MoveHistoryCommand(false);
					break;
				}
			}
			// Name labels and enemy panels are not managed during raid battles.
			if (BattleView._fromRaid)
			{
				return;
			}
			if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.PLAYER_COMMAND_SELECT || SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._state == BattleSequenceControl.BATTLE_SEQUENCE_STATE.TARGET_SELECT)
			{
				// Only the living character at the cursor shows its name label; dead characters'
				// labels stay hidden.
				for (int m = 0; m < _playerNameList.Count; m++)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[m]._battleParameter._hp <= 0)
					{
						_playerNameList[m].SetActive(false);
					}
					else if (SingletonMonoBehaviourFast<BattleSequenceControl>.Instance._SelectCharacterID == m)
					{
						_playerNameList[m].SetActive(true);
					}
					else
					{
						_playerNameList[m].SetActive(false);
					}
				}
				// Enemy panels follow the target markers. A panel that becomes visible slides in
				// and shows its HP gauge with argument 1. A visible panel whose marker is gone
				// hides its gauge with argument 0.25. Panels already in the right state are left
				// alone.
				for (int n = 0; n < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; n++)
				{
					if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[n]._TargetObject.activeSelf)
					{
						if (!_enemyNameList[n].activeSelf)
						{
							TweenPositionMove(_enemyNameList[n], 0f, _enemyNameList[n].transform.localPosition.y);
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[n].ShowHpGauge(true, 1f);
						}
						_enemyNameList[n].SetActive(true);
					}
					else
					{
						if (_enemyNameList[n].activeSelf)
						{
							SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[n].ShowHpGauge(false, 0.25f);
						}
						_enemyNameList[n].SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Resets a panel to x = −500 and slides it to x = −60 at height posy over 0.3 s after
		/// delayTime. Update passes the panel's own y, so it only moves sideways. Does nothing when
		/// the panel has no TweenPosition.
		/// </summary>
		private void TweenPositionMove(GameObject targetG, float delayTime, float posy)
		{
			TweenPosition component = targetG.GetComponent<TweenPosition>();
			if (component == null)
			{
				return;
			}
			component.from = new Vector3(-60f, posy, 0f);
			component.to = new Vector3(-60f, posy, 0f);
			component.value = new Vector3(-500f, posy, 0f);
			component.delay = delayTime;
			TweenPosition.Begin(targetG, 0.3f, new Vector3(-60f, posy, 0f));
		}

		private void OnSwipe(SwipeGesture gesture)
		{
		}
	}
}

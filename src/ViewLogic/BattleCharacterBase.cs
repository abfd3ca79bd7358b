/*
 * Recomputes a skill's target list, which is held in this character's _targetIndexesDummy field,
 * from five string ids: range type, range name, target type, org id and effect type. It first
 * drops entries whose HP is zero or below, except when the effect id parses to 1005. It then
 * branches on the numeric range type (0 to 4), the range name (SELF, ONE or ALL) and the target
 * type. ONE branches mostly keep a single earlier pick that sits on the expected side; otherwise
 * they take the first qualifying character from BattleCharacterManager's _playerObjectList or
 * _enemyObjectList. ALL branches clear the list and gather every qualifying character, and whether
 * this character has _unitInfo decides which manager list counts as which side. Nothing is
 * returned, and _targetIndexesDummy is the only state written.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
	public partial class BattleCharacterBase : MonoBehaviour
	{
		/// <summary>
		/// The result is left in _targetIndexesDummy. target_range_type_id goes through int.Parse
		/// once for each range-type test, so text that is not a decimal integer throws
		/// FormatException, and null throws ArgumentNullException. target_range_id is compared with
		/// the names of BATTLE_ATTACK_TARGET_RANGE members, and target_type_id with
		/// BATTLE_TARGET_TYPE members, each by exact equality. A range type outside 0 to 4 leaves
		/// only the HP-filtered list.
		/// </summary>
		public void ThinkSkillTargetCasesForCommandDummy(string target_range_type_id, string target_range_id, string target_type_id, string target_org_id, string effect_type_id)
		{
			// allowDead feeds every HP test in the method. A character is a candidate when its _hp
			// is above zero, or at any HP once allowDead is set.
			bool allowDead = false;
			// && skips the parse for an empty effect id; any other non-numeric text makes
			// int.Parse throw. Only the parsed value 1005 turns allowDead on: "1005" sets it,
			// while "1004" and "" leave it false.
			if (effect_type_id != string.Empty && int.Parse(effect_type_id) == 1005)
			{
				allowDead = true;
			}
			// The survivors go into a new list because removing entries from a List while a
			// foreach walks it throws InvalidOperationException.
			List<GameObject> livingTargets = new List<GameObject>();
			foreach (GameObject target in this._targetIndexesDummy)
			{
				// Each entry is read through its BattleCharacterBase component. With entries at HP
				// 30, 0 and -5, only the first is kept when allowDead is false, and all three are
				// kept when it is true.
				if (target.GetComponent<BattleCharacterBase>()._battleParameter._hp > 0 || allowDead)
				{
					livingTargets.Add(target);
				}
			}
			// The field now points at the new list, so every later Count test sees only survivors.
			// An earlier pick with zero HP is gone before any ONE branch decides whether to keep
			// it.
			this._targetIndexesDummy = livingTargets;
			// Under range type 0, ONE keeps an existing pick without trimming the list, so a kept
			// pick can still be several entries long.
			if (int.Parse(target_range_type_id) == 0)
			{
				// SELF works the same in every range type: the list becomes this character's own
				// GameObject alone, or empty when its HP is zero or below and allowDead is off.
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
				{
					this._targetIndexesDummy.Clear();
					if (this._battleParameter._hp > 0 || allowDead)
					{
						this._targetIndexesDummy.Add(base.gameObject);
					}
				}
				// ONE under range type 0 runs the target-type blocks one after another. An early
				// return stops them once a suitable pick is found.
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					// _unitInfo on this character decides the sides. With it, ALLIANCE reads
					// _playerObjectList and AGAINST reads _enemyObjectList; the else-if paths
					// below swap the two lists for a character without it.
					if (this._unitInfo != null)
					{
						if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
						{
							// Only the first entry is judged. A first entry without _unitInfo
							// causes the whole list to be dropped; otherwise the method returns
							// and keeps the list exactly as it is, whatever its length.
							if (this._targetIndexesDummy.Count > 0)
							{
								if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo == null)
								{
									this._targetIndexesDummy.Clear();
								}
								else
								{
									return;
								}
							}
							// The scan runs from index 0 and stops at the first candidate, so this
							// adds at most one player. If no player qualifies, the list stays
							// empty.
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
									break;
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
					{
						// For a character without _unitInfo, ALLIANCE means _enemyObjectList. A
						// first entry with no _monsterInfo is dropped; any other first entry ends
						// the method with the list untouched.
						if (this._targetIndexesDummy.Count > 0)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo == null)
							{
								this._targetIndexesDummy.Clear();
							}
							else
							{
								return;
							}
						}
						// Takes the first qualifying enemy in list order, or nothing if none
						// qualifies.
						for (int j = 0; j < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; j++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[j]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[j].gameObject);
								break;
							}
						}
					}
					// For a character with _unitInfo, AGAINST keeps the current list when its
					// first entry has _monsterInfo. Otherwise it clears the list and refills it
					// from _enemyObjectList.
					if (this._unitInfo != null)
					{
						if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
						{
							if (this._targetIndexesDummy.Count > 0)
							{
								if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo == null)
								{
									this._targetIndexesDummy.Clear();
								}
								else
								{
									return;
								}
							}
							// At most one enemy is added here because of the break.
							for (int k = 0; k < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; k++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[k]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[k].gameObject);
									break;
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
					{
						// The mirror case for a character without _unitInfo: the pick stands when
						// its first entry has _unitInfo; otherwise the first qualifying player
						// replaces it.
						if (this._targetIndexesDummy.Count > 0)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo == null)
							{
								this._targetIndexesDummy.Clear();
							}
							else
							{
								return;
							}
						}
						// The first qualifying player in _playerObjectList order is taken, and the
						// scan stops there.
						for (int l = 0; l < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; l++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[l]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[l].gameObject);
								break;
							}
						}
					}
					// HERO discards any existing pick and looks only at _playerObjectList[0]. An
					// empty player list makes that index throw ArgumentOutOfRangeException. If
					// player 0 fails the HP rule, the list ends empty rather than moving on to the
					// next player.
					if (target_type_id == BATTLE_TARGET_TYPE.HERO)
					{
						if (this._targetIndexesDummy.Count > 0)
						{
							this._targetIndexesDummy.Clear();
						}
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
						{
							this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
						}
					}
					// The UNIT test does not depend on this character's side. It drops the pick
					// only when the first entry has _monsterInfo, so a first entry carrying
					// neither info field is kept.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
					{
						if (this._targetIndexesDummy.Count > 0)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
							{
								this._targetIndexesDummy.Clear();
							}
							else
							{
								return;
							}
						}
						// After a drop, or when the list was empty, the first qualifying player
						// becomes the single target.
						for (int m = 0; m < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; m++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[m]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[m].gameObject);
								break;
							}
						}
					}
					// Under range type 0, UNIT_LEADER takes the first qualifying player and does
					// not test _isUnitLeader.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
					{
						if (this._targetIndexesDummy.Count > 0)
						{
							this._targetIndexesDummy.Clear();
						}
						for (int n = 0; n < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; n++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[n]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[n].gameObject);
								break;
							}
						}
					}
					// POSSESSION_UNIT clears the list without looking at the old pick and, like
					// HERO, uses only index 0 of _playerObjectList.
					if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
					{
						this._targetIndexesDummy.Clear();
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
						{
							this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
						}
					}
					// FRIEND here takes the first qualifying player with no _isFriend test. Range
					// type 2 under ONE and range type 4 under ALL do apply that flag.
					if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
					{
						this._targetIndexesDummy.Clear();
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// DECK_UNIT here behaves like UNIT_LEADER and FRIEND: the old pick is
					// discarded and the first qualifying player is taken.
					if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
					{
						if (this._targetIndexesDummy.Count > 0)
						{
							this._targetIndexesDummy.Clear();
						}
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
				}
				// ALL starts from an empty list, so earlier picks never carry over. Each matching
				// target-type block then appends its characters in manager list order.
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
				{
					this._targetIndexesDummy.Clear();
					// With _unitInfo, ALLIANCE collects every qualifying player, with no break.
					if (this._unitInfo != null)
					{
						if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
						{
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
					{
						// Without _unitInfo, ALLIANCE collects every qualifying enemy.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
							}
						}
					}
					// With _unitInfo, AGAINST collects every qualifying enemy.
					if (this._unitInfo != null)
					{
						if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
						{
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
					{
						// Without _unitInfo, AGAINST collects every qualifying player.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// HERO under ALL still yields only player 0. Because of &&, index 0 is read
					// only when the type is HERO.
					if (target_type_id == BATTLE_TARGET_TYPE.HERO && (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead))
					{
						this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
					}
					// UNIT collects every qualifying player.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// Under range type 0 ALL, UNIT_LEADER breaks after the first candidate, so at
					// most one entry is added. For players at HP 0, 50 and 80, only the second is
					// added.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// POSSESSION_UNIT adds player 0 only, and only when it passes the HP rule.
					if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT && (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead))
					{
						this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
					}
					// FRIEND also breaks after the first qualifying player, adding at most one
					// entry, and does not test _isFriend.
					if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// DECK_UNIT has no break, so every qualifying player is added. For players at
					// HP 10, 0 and 20, the first and third are added.
					if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
				}
			}
			// Range type 1 differs from type 0 under ONE. The list is first cut down to zero or
			// one entry, and several target types then gather every qualifying player.
			if (int.Parse(target_range_type_id) == 1)
			{
				// The SELF handling is the same as under range type 0.
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
				{
					this._targetIndexesDummy.Clear();
					if (this._battleParameter._hp > 0 || allowDead)
					{
						this._targetIndexesDummy.Add(base.gameObject);
					}
				}
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					// A list with more than one entry is cleared. From here on the list holds
					// either nothing or a single earlier pick.
					if (this._targetIndexesDummy.Count > 1)
					{
						this._targetIndexesDummy.Clear();
					}
					// With _unitInfo, ALLIANCE on a single pick either keeps it or swaps it for a
					// player.
					if (this._unitInfo != null)
					{
						if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
						{
							// A single pick that has _monsterInfo is replaced by the first
							// qualifying player, or by nothing if none qualifies. A single pick
							// without _monsterInfo is kept. Either way the method ends here.
							if (this._targetIndexesDummy.Count == 1)
							{
								if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
								{
									this._targetIndexesDummy.Clear();
									for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
									{
										if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
										{
											this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
											break;
										}
									}
								}
								return;
							}
							// This is the empty-list path. The first qualifying player is added,
							// and the method does not return, so the later target-type tests are
							// still evaluated.
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
									break;
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
					{
						// For a character without _unitInfo, a single pick that has _unitInfo is
						// replaced by the first qualifying enemy; any other single pick is kept.
						if (this._targetIndexesDummy.Count == 1)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
										break;
									}
								}
							}
							return;
						}
						// With an empty list, the first qualifying enemy is added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
								break;
							}
						}
					}
					if (this._unitInfo != null)
					{
						// With _unitInfo, AGAINST treats a single pick that has _unitInfo as being
						// on the wrong side and swaps it for the first qualifying enemy.
						if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
						{
							if (this._targetIndexesDummy.Count == 1)
							{
								if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
								{
									this._targetIndexesDummy.Clear();
									for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
									{
										if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
										{
											this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
											break;
										}
									}
								}
								return;
							}
							// With an empty list, the first qualifying enemy becomes the target.
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
									break;
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
					{
						// For a character without _unitInfo, a single pick that has _monsterInfo
						// is swapped for the first qualifying player.
						if (this._targetIndexesDummy.Count == 1)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										break;
									}
								}
							}
							return;
						}
						// With an empty list, the first qualifying player is added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// A single pick whose _isHero is set is kept. Any other single pick is
					// replaced by player 0 if player 0 qualifies, which can leave the list empty.
					if (target_type_id == BATTLE_TARGET_TYPE.HERO)
					{
						if (this._targetIndexesDummy.Count == 1)
						{
							if (!this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._isHero)
							{
								this._targetIndexesDummy.Clear();
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
								}
							}
							return;
						}
						// With an empty list, player 0 is added when it passes the HP rule; an
						// empty _playerObjectList throws here.
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
						{
							this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
					{
						// A single pick is replaced only when it has _monsterInfo; the replacement
						// is the first qualifying player.
						if (this._targetIndexesDummy.Count == 1)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										break;
									}
								}
							}
							return;
						}
						// With an empty list, the first qualifying player is added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// Under range type 1 ONE, UNIT_LEADER has no break. Every qualifying player is
					// added despite the ONE range: players at HP 5, 0 and 9 give two entries.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
					{
						this._targetIndexesDummy.Clear();
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// The list is cleared unconditionally and refilled from index 0 only.
					if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
					{
						this._targetIndexesDummy.Clear();
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
						{
							this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
						}
					}
					// FRIEND clears the list and adds every qualifying player, with no _isFriend
					// test.
					if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
					{
						this._targetIndexesDummy.Clear();
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// A single DECK_UNIT pick survives only when it has no _monsterInfo and its
					// _isFriend flag is false.
					if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
					{
						if (this._targetIndexesDummy.Count == 1)
						{
							// needsReset combines two independent reasons to drop the pick, and
							// either one alone is enough.
							bool needsReset = false;
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
							{
								needsReset = true;
							}
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._battleParameter._isFriend)
							{
								needsReset = true;
							}
							if (needsReset)
							{
								this._targetIndexesDummy.Clear();
							}
							else
							{
								return;
							}
						}
						// The refill adds every qualifying player, with no break and no _isFriend
						// filter, so after a reset the list can grow past one entry.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
				}
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
				{
					// ALLIANCE and AGAINST work here exactly as under range type 0 ALL.
					this._targetIndexesDummy.Clear();
					if (this._unitInfo != null)
					{
						if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
						{
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
							}
						}
					}
					if (this._unitInfo != null)
					{
						if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
						{
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// Under range type 1 ALL, HERO collects every qualifying player, not only
					// player 0 as under type 0.
					if (target_type_id == BATTLE_TARGET_TYPE.HERO)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// UNIT collects every qualifying player.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// UNIT_LEADER collects every qualifying player, with no _isUnitLeader test and
					// no break.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// POSSESSION_UNIT here collects every qualifying player rather than index 0
					// alone.
					if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// FRIEND collects every qualifying player, with no _isFriend test.
					if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// DECK_UNIT collects every qualifying player.
					if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
				}
			}
			// Under range type 2, ALLIANCE acts only for a character with _unitInfo and AGAINST
			// only for one without; both read _playerObjectList. The other combinations add
			// nothing, leaving the trimmed list under ONE and an empty list under ALL.
			if (int.Parse(target_range_type_id) == 2)
			{
				// orgId is read only by the ALLIANCE and UNIT branches under ONE.
				string orgId = target_org_id;
				// The SELF handling is the same as under the other range types.
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
				{
					this._targetIndexesDummy.Clear();
					if (this._battleParameter._hp > 0 || allowDead)
					{
						this._targetIndexesDummy.Add(base.gameObject);
					}
				}
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					// A list with more than one entry is cleared, so at most one earlier pick
					// remains.
					if (this._targetIndexesDummy.Count > 1)
					{
						this._targetIndexesDummy.Clear();
					}
					if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE && this._unitInfo != null)
					{
						if (this._targetIndexesDummy.Count == 1)
						{
							// A single pick without _unitInfo is replaced by the first qualifying
							// player.
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo == null)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										break;
									}
								}
							}
							else if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo.style_type_id != orgId)
							{
								// A single unit pick whose _unitInfo.style_type_id differs from
								// orgId, compared as strings, is replaced by the first qualifying
								// player, and that player's style is not checked. With orgId "2"
								// and a pick of style "1", the pick becomes the first qualifying
								// player whatever its style.
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										break;
									}
								}
							}
							// The method returns after either check, so a single unit pick whose
							// style equals orgId stays in place.
							return;
						}
						// With an empty list, the first qualifying player is added, without any
						// style test.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// For a character without _unitInfo, a single pick that has _monsterInfo is
					// swapped for the first qualifying player, and any other single pick is kept.
					if (target_type_id == BATTLE_TARGET_TYPE.AGAINST && this._unitInfo == null)
					{
						if (this._targetIndexesDummy.Count == 1)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										break;
									}
								}
							}
							return;
						}
						// With an empty list, the first qualifying player is added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// HERO discards the pick and uses player 0 only.
					if (target_type_id == BATTLE_TARGET_TYPE.HERO)
					{
						this._targetIndexesDummy.Clear();
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
						{
							this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
						}
					}
					// UNIT runs two checks in sequence on whatever is at index 0 at that moment. A
					// monster pick is first replaced by the first qualifying player. The style
					// test then reads that replacement.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
					{
						if (this._targetIndexesDummy.Count == 1)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										break;
									}
								}
							}
							// If the current first entry's style differs from orgId, the list is
							// rebuilt with the same scan. For example, a monster pick becomes
							// player A, and when A's style differs from orgId the rescan picks A
							// again.
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo.style_type_id != orgId)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										break;
									}
								}
							}
							// The method returns, so no later target-type block runs for a single
							// pick.
							return;
						}
						// With an empty list, the first qualifying player is added, without any
						// style test.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// UNIT_LEADER takes the first qualifying player and does not test
					// _isUnitLeader.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
					{
						this._targetIndexesDummy.Clear();
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// POSSESSION_UNIT clears the list and uses index 0 only.
					if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
					{
						this._targetIndexesDummy.Clear();
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
						{
							this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
						}
					}
					// FRIEND under range type 2 ONE considers only players whose _isFriend is set
					// and takes the first of them that passes the HP rule. If none does, the list
					// ends empty.
					if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
					{
						this._targetIndexesDummy.Clear();
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._isFriend && (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead))
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
					{
						// A single DECK_UNIT pick is always replaced, so this path gives the same
						// result as the empty-list path below: the first qualifying player.
						if (this._targetIndexesDummy.Count == 1)
						{
							this._targetIndexesDummy.Clear();
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
									break;
								}
							}
							return;
						}
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
				}
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
				{
					// Under range type 2 ALL, every block that acts reads _playerObjectList and
					// adds every qualifying player; orgId is not consulted.
					this._targetIndexesDummy.Clear();
					if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE && this._unitInfo != null)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// AGAINST for a character without _unitInfo collects every qualifying player.
					if (target_type_id == BATTLE_TARGET_TYPE.AGAINST && this._unitInfo == null)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// HERO, like UNIT, UNIT_LEADER, POSSESSION_UNIT, FRIEND and DECK_UNIT below,
					// adds every qualifying player. None of them filters by _isHero, _isUnitLeader
					// or _isFriend.
					if (target_type_id == BATTLE_TARGET_TYPE.HERO)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
				}
			}
			// Under range type 3, only two cases add targets: ALLIANCE for a character with
			// _monsterInfo and AGAINST for one with _unitInfo, and both read _enemyObjectList.
			// Every other target type leaves the trimmed list under ONE and an empty list under
			// ALL.
			if (int.Parse(target_range_type_id) == 3)
			{
				// The SELF handling is the same as under the other range types.
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
				{
					this._targetIndexesDummy.Clear();
					if (this._battleParameter._hp > 0 || allowDead)
					{
						this._targetIndexesDummy.Add(base.gameObject);
					}
				}
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					// A list with more than one entry is cleared, so at most one earlier pick
					// remains.
					if (this._targetIndexesDummy.Count > 1)
					{
						this._targetIndexesDummy.Clear();
					}
					// This branch tests _monsterInfo on this character, where the other range
					// types test for the absence of _unitInfo.
					if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE && this._monsterInfo != null)
					{
						if (this._targetIndexesDummy.Count == 1)
						{
							// A single pick that has _unitInfo is replaced by the first qualifying
							// enemy; any other single pick is kept, and the method returns.
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
										break;
									}
								}
							}
							return;
						}
						// With an empty list, the first qualifying enemy is added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
								break;
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.AGAINST && this._unitInfo != null)
					{
						// For a character with _unitInfo, a single pick that has _unitInfo is
						// swapped for the first qualifying enemy. A single pick without _unitInfo
						// is kept.
						if (this._targetIndexesDummy.Count == 1)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
										break;
									}
								}
							}
							return;
						}
						// With an empty list, the first qualifying enemy is added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
								break;
							}
						}
					}
				}
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
				{
					// The list is cleared, then refilled only by the two enemy-side cases.
					this._targetIndexesDummy.Clear();
					// For a character with _monsterInfo, ALLIANCE collects every qualifying enemy.
					if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE && this._monsterInfo != null)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
							}
						}
					}
					// For a character with _unitInfo, AGAINST collects every qualifying enemy.
					if (target_type_id == BATTLE_TARGET_TYPE.AGAINST && this._unitInfo != null)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
							}
						}
					}
				}
			}
			// Under range type 4, ONE follows range type 1, except that a character without
			// _unitInfo adds nothing for ALLIANCE or AGAINST. ALL adds flag, attribute and style
			// filters on some target types.
			if (int.Parse(target_range_type_id) == 4)
			{
				// target_org_id is split into its first two characters: "AB" gives attributeId "A"
				// and styleTypeId "B". Substring throws ArgumentOutOfRangeException when the
				// string is shorter than two characters. The split runs before the range test, so
				// even SELF depends on it.
				string attributeId = target_org_id.Substring(0, 1);
				string styleTypeId = target_org_id.Substring(1, 1);
				// The whole org id is logged on every range type 4 call.
				Debug.Log("attributeandstyle Target org_id = " + target_org_id);
				// The SELF handling is the same as under the other range types.
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
				{
					this._targetIndexesDummy.Clear();
					if (this._battleParameter._hp > 0 || allowDead)
					{
						this._targetIndexesDummy.Add(base.gameObject);
					}
				}
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
				{
					// A list with more than one entry is cleared, so at most one earlier pick
					// remains.
					if (this._targetIndexesDummy.Count > 1)
					{
						this._targetIndexesDummy.Clear();
					}
					// Only a character with _unitInfo acts on ALLIANCE here; for any other
					// character the trimmed list is left as it is.
					if (this._unitInfo != null && target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
					{
						// A single monster pick is swapped for the first qualifying player, and
						// the method then returns.
						if (this._targetIndexesDummy.Count == 1 && this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
						{
							this._targetIndexesDummy.Clear();
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
									break;
								}
							}
							return;
						}
						// A single unit pick is kept as it is.
						if (this._targetIndexesDummy.Count == 1)
						{
							return;
						}
						// With an empty list, the first qualifying player is added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// For a character with _unitInfo, a single pick that has _unitInfo is swapped
					// for the first qualifying enemy.
					if (this._unitInfo != null && target_type_id == BATTLE_TARGET_TYPE.AGAINST)
					{
						if (this._targetIndexesDummy.Count == 1 && this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
						{
							this._targetIndexesDummy.Clear();
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
									break;
								}
							}
							return;
						}
						// A single monster pick is kept as it is.
						if (this._targetIndexesDummy.Count == 1)
						{
							return;
						}
						// With an empty list, the first qualifying enemy is added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
								break;
							}
						}
					}
					// HERO works as under range type 1: a single pick is kept when _isHero is set
					// and otherwise replaced by player 0.
					if (target_type_id == BATTLE_TARGET_TYPE.HERO)
					{
						if (this._targetIndexesDummy.Count == 1)
						{
							if (!this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._isHero)
							{
								this._targetIndexesDummy.Clear();
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
								}
							}
							return;
						}
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
						{
							this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
						}
					}
					// UNIT works as under range type 1: only a single monster pick is replaced.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
					{
						if (this._targetIndexesDummy.Count == 1)
						{
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
							{
								this._targetIndexesDummy.Clear();
								for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
								{
									if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
									{
										this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
										break;
									}
								}
							}
							return;
						}
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								break;
							}
						}
					}
					// UNIT_LEADER clears the list and adds every qualifying player, without
					// testing _isUnitLeader.
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
					{
						this._targetIndexesDummy.Clear();
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					// POSSESSION_UNIT clears the list and uses index 0 only; an empty player list
					// throws.
					if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
					{
						this._targetIndexesDummy.Clear();
						if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
						{
							this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
						}
					}
					// FRIEND clears the list and adds every qualifying player, with no _isFriend
					// test.
					if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
					{
						this._targetIndexesDummy.Clear();
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
					{
						// The DECK_UNIT keep-or-reset rule is the same as under range type 1.
						if (this._targetIndexesDummy.Count == 1)
						{
							// needsReset is set by either _monsterInfo or _isFriend on the pick.
							bool needsReset = false;
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
							{
								needsReset = true;
							}
							if (this._targetIndexesDummy[0].GetComponent<BattleCharacterBase>()._battleParameter._isFriend)
							{
								needsReset = true;
							}
							if (needsReset)
							{
								this._targetIndexesDummy.Clear();
							}
							else
							{
								return;
							}
						}
						// After a reset, or with an empty list, every qualifying player is added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
				}
				if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
				{
					// ALL starts from an empty list. Under ALL, only HERO, UNIT_LEADER, FRIEND and
					// DECK_UNIT apply extra tests beyond the HP rule.
					this._targetIndexesDummy.Clear();
					if (this._unitInfo != null)
					{
						// With _unitInfo, ALLIANCE collects every qualifying player; without it,
						// every qualifying enemy.
						if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
						{
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
							{
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
					{
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
							}
						}
					}
					if (this._unitInfo != null)
					{
						if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
						{
							for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList.Count; i++)
							{
								// Each enemy's _monsterInfo.attribute_id is logged beside
								// attributeId, but the comparison is only logged and does not
								// affect which enemies are selected.
								Debug.Log(string.Concat(new object[]
								{
									"enemyattribute ",
									SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._monsterInfo.attribute_id,
									" attribute ",
									attributeId
								}));
								// Selection uses the HP rule alone, so every qualifying enemy is
								// added.
								if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i]._battleParameter._hp > 0 || allowDead)
								{
									this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._enemyObjectList[i].gameObject);
								}
							}
						}
					}
					else if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
					{
						// Without _unitInfo, AGAINST collects every qualifying player.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.HERO)
					{
						// The loop counter is not used in the body, so every pass tests
						// _playerObjectList[0]. Player 0 is added once when its _unitInfo
						// attribute_id equals attributeId, its style_type_id equals styleTypeId
						// and it passes the HP rule. With org "AB", a player 0 of attribute "A",
						// style "B" and HP 40 is added; style "C" adds nothing.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.attribute_id == attributeId && SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._unitInfo.style_type_id == styleTypeId && (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead))
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
								break;
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
					{
						// UNIT collects every qualifying player.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
					{
						// UNIT_LEADER adds every qualifying player whose _isUnitLeader is set,
						// possibly none.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._isUnitLeader && (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead))
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
					{
						// This uses the same index-0 pattern as HERO: player 0 is added at most
						// once. An empty player list means the loop body never runs, so nothing is
						// indexed.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0]._battleParameter._hp > 0 || allowDead)
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[0].gameObject);
								break;
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
					{
						// FRIEND adds every qualifying player whose _isFriend is set.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._isFriend && (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead))
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
					if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
					{
						// DECK_UNIT takes the complement of FRIEND: every qualifying player whose
						// _isFriend is false. With flags false, true, false and all players alive,
						// the first and third are added.
						for (int i = 0; i < SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList.Count; i++)
						{
							if (!SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._isFriend && (SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i]._battleParameter._hp > 0 || allowDead))
							{
								this._targetIndexesDummy.Add(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance._playerObjectList[i].gameObject);
							}
						}
					}
				}
			}
		}
	}
}

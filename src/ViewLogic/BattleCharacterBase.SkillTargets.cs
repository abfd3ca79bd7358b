/*
 * Picks the characters a skill will hit, leaving the result in the caster's _targetIndexes list
 * instead of returning it. ThinkSkillTargetCases first drops defeated entries from the incoming
 * selection. It then branches on a filter mode parsed as an integer, a range matched against the
 * text of BATTLE_ATTACK_TARGET_RANGE values, and a target type compared with BATTLE_TARGET_TYPE
 * members. Candidates come from BattleCharacterManager.Instance: _playerObjectList and
 * _enemyObjectList hold the components, while _targetIndexes holds their GameObjects, so incoming
 * picks are read back through GetComponent. A caster with _unitInfo is treated as player side and
 * one without it as enemy side. An effect type of 1005 switches off every hp test, so defeated
 * characters stay eligible.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
    //バトルキャラクターのベースクラス
    public partial class BattleCharacterBase : MonoBehaviour
    {
        /// <summary>
        /// スキルの対象を絞り込む
        /// </summary>
        public void ThinkSkillTargetCases(string target_range_type_id, string target_range_id, string target_type_id, string target_org_id, string effect_type_id)
        {
            //やられているキャラクタの場合はターゲットリストから外す
            var buttle_helper = false;
            // Narrows _targetIndexes, which arrives holding the current selection, down to the
            // characters the skill affects. target_range_type_id picks the filter: 0 none, 1
            // attribute, 2 style, 3 monster type, 4 attribute and style. target_range_id picks
            // SELF, ONE or ALL. target_type_id picks the side or group, and target_org_id carries
            // the filter value. The result is left in _targetIndexes and may be empty when nothing
            // qualifies; nothing here reports that case.
            if (effect_type_id != string.Empty && int.Parse(effect_type_id) == 1005)
            {
                // Only an effect_type_id that parses to 1005 sets this flag. An empty string skips
                // the parse. A non-numeric string makes int.Parse throw FormatException, and null
                // passes the empty-string test and then makes int.Parse throw
                // ArgumentNullException. Once the flag is true, every "hp <= 0 && !buttle_helper"
                // test below is false, so defeated characters are kept or added exactly like live
                // ones.
                buttle_helper = true;
            }

            // Defeated characters are dropped from the incoming selection first, so every later
            // Count test sees only live characters unless buttle_helper is set. The order matters:
            // a dead single pick would otherwise be kept by the ONE checks below.
            List<GameObject> target_list = new List<GameObject>();
            // The loop reads _targetIndexes and writes only to target_list. The list being
            // enumerated is therefore never changed inside the foreach, which List<T> would reject
            // with InvalidOperationException.
            foreach (GameObject ei in _targetIndexes)
            {
                // Zero hp counts as defeated, not only negative hp. Every entry must carry a
                // BattleCharacterBase, because a null GetComponent result would throw here.
                if (ei.GetComponent<BattleCharacterBase>()._battleParameter._hp <= 0 && !buttle_helper)
                {
                }
                else
                {
                    // Survivors keep their incoming order. An incoming [A hp 30, B hp 0, C hp 12]
                    // becomes [A, C] without buttle_helper and stays [A, B, C] with it.
                    target_list.Add(ei);
                }
            }

            // The field is replaced with a new list rather than filtered in place, so a reference
            // to the old list taken earlier still holds the removed entries.
            _targetIndexes = target_list;

            //自身のみ
            if (int.Parse(target_range_type_id) == 0)
            {

                // Mode 0 adds no extra filter and handles SELF, ONE and ALL. target_range_type_id
                // is parsed again for each else-if, so it must be an integer string. A value
                // outside 0 to 4 leaves the list exactly as the live filter above left it.
                // target_range_id is matched against the ToString() text, so it must equal that
                // text exactly.
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
                {
                    // SELF ignores any previous selection. The caster is the only candidate, and
                    // it is dropped too when defeated unless buttle_helper is set.
                    _targetIndexes.Clear();
                    // This tests the caster's own _battleParameter, not any entry of the incoming
                    // list, so only the caster's hp decides SELF.
                    if(_battleParameter._hp <= 0 && !buttle_helper)
                    {

                    }
                    else
                    {
                        // The list ends with exactly one entry, the caster, whatever it held
                        // before the Clear.
                        _targetIndexes.Add(this.gameObject);
                    }
                }

                //１体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
                {
                    // ONE keeps at most one incoming pick. A selection of two or more is
                    // discarded, while a single pick survives to be checked against the target
                    // type below. An empty list triggers a search for the first live candidate in
                    // list order.
                    if (_targetIndexes.Count > 1)
                    {
                        // The target-type blocks below run as separate ifs, and none of them
                        // shrinks a multi-pick on its own. After this Clear, each of them sees a
                        // Count of 0 or 1.
                        _targetIndexes.Clear();
                    }

                    //自分がユニットの場合
                    if (_unitInfo != null)
                    {
                        //味方の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            // For a unit caster, an empty selection takes the first live entry of
                            // _playerObjectList. If every player character is defeated, the list
                            // stays empty.
                            if (_targetIndexes.Count == 0)
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // continue passes over a defeated entry, and the break after
                                    // the add guarantees a single target.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                        // With buttle_helper set this line is never reached, so
                                        // index 0 of _playerObjectList is taken even when it is
                                        // defeated.
                                        continue;
                                    }
                                    else
                                    {
                                        // For players [P0 hp 0, P1 hp 40, P2 hp 25], P0 is skipped
                                        // and P1 is added.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                            //ユニット属性が無い場合は
                            else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo == null)
                            {
                                // The clear runs before the search, so if no live player character
                                // exists, the old monster pick is gone and the list ends empty.
                                _targetIndexes.Clear();

                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // This search runs only when the single pick lacks _unitInfo.
                                    // A pick that has _unitInfo is kept as it came in, whether it
                                    // is a friend, a leader or the hero.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        // A pick E1 with no _unitInfo and players [P0 hp 0, P1 hp
                                        // 40] ends as [P1].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //味方の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            // A caster without _unitInfo counts as enemy side, so its allies come
                            // from _enemyObjectList.
                            if (_targetIndexes.Count == 0)
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                {
                                    // Defeated enemies are passed over by the empty branch, and
                                    // the loop moves on to the next index.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Enemies [E0 hp 0, E1 hp 9, E2 hp 3] give [E1], and with
                                        // buttle_helper set they give [E0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                            //モンスター属性の場合
                            else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo == null)
                            {
                                // A pick with no _monsterInfo is on the player side, so it is
                                // swapped for the first live enemy.
                                _targetIndexes.Clear();

                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                {
                                    // The replacement draws only from _enemyObjectList, so a pick
                                    // without _monsterInfo never survives this ALLIANCE case for a
                                    // caster without _unitInfo.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // This runs after the Clear above, so when every enemy is
                                        // defeated the list ends empty and the old pick is not
                                        // restored.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }

                    }


                    //自分がユニットの場合
                    if (_unitInfo != null)
                    {
                        //敵の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            // A unit's opponents are in _enemyObjectList. With no pick, the first
                            // live enemy is taken.
                            if (_targetIndexes.Count == 0)
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                {
                                    // The empty then-branch works like continue: a defeated enemy
                                    // adds nothing and the loop moves on.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Enemies [E0 hp 0, E1 hp 9] give [E1].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                            //モンスター属性の場合
                            else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo == null)
                            {
                                // A pick that has _monsterInfo reaches neither branch and is kept
                                // as it came in, so a live enemy chosen for a unit caster
                                // survives.
                                _targetIndexes.Clear();

                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                {
                                    // A defeated enemy is passed over here too. With enemies [E0
                                    // hp 0, E1 hp 0] the search finds nothing, and the list ends
                                    // empty because the ally pick was already cleared.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Only the first live enemy in list order is taken. Which
                                        // ally was picked plays no part in choosing the
                                        // replacement.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //敵の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            // For a monster caster, opponents are the player characters, searched
                            // in _playerObjectList order.
                            if (_targetIndexes.Count == 0)
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // For this caster the search runs over _playerObjectList, so
                                    // the hp and order of player characters decide the default
                                    // opponent.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Players [P0 hp 50, P1 hp 20] give [P0]. No hero, leader
                                        // or friend flag is read here.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                            //モンスター属性の場合
                            else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo == null)
                            {
                                // The pick is replaced when it has no _unitInfo, meaning it stands
                                // on the caster's own side.
                                _targetIndexes.Clear();

                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // The live rule is the same as in the empty-selection search
                                    // above, but the old pick has already been removed.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // A monster caster's pick E2, which has no _unitInfo, ends
                                        // as [P1] when the players are [P0 hp 0, P1 hp 8].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.HERO)
                    {
                        // HERO always resolves to _playerObjectList[0], so the player list must
                        // not be empty and the code relies on the hero sitting at index 0. This
                        // block has no _unitInfo guard, so it reads the player list for a unit
                        // caster and a monster caster alike. A defeated hero leaves the list empty
                        // unless buttle_helper is set.
                        if (_targetIndexes.Count == 0)
                        {
                            // Index 0 is read without a bounds test, so an empty _playerObjectList
                            // throws ArgumentOutOfRangeException instead of leaving the list
                            // empty.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // A live index 0 becomes the only entry. Its _isHero value is not
                                // read.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        } else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._isHero == false)
                        {
                            // A pick whose _isHero is false is replaced by index 0. Whether index
                            // 0 has _isHero set is not checked.
                            _targetIndexes.Clear();
                            
                            // Replacing keeps the hp rule, so a defeated hero leaves the list
                            // empty rather than keeping the old pick.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // A pick P2 with _isHero false and a live index 0 ends as [P0]. A
                                // pick with _isHero true never enters this branch and is kept even
                                // when it is not index 0.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }


                    //ユニットの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
                    {
                        // UNIT draws from the player list whatever side the caster is on. An empty
                        // selection takes its first live member.
                        if (_targetIndexes.Count == 0)
                        {
                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // Every player character is a candidate, including the hero,
                                // leaders and friends. Only hp is tested.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // Players [P0 hp 0, P1 hp 5] give [P1].
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    break;
                                }
                            }
                        }
                        //モンスター属性の場合
                        else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                        {
                            // Only a pick with _monsterInfo is replaced. Any other pick, including
                            // a friend or the hero, is kept.
                            _targetIndexes.Clear();

                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // The monster pick was cleared above, so if no player character is
                                // live the list ends empty.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // The replacement is the first live player character in list
                                    // order. Which monster was picked makes no difference.
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    break;
                                }
                            }
                        }
                    }

                    //ユニットリーダーの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
                    {
                        // UNIT_LEADER takes the first live player character whose _isUnitLeader is
                        // set. If no leader is alive, the list stays empty.
                        if (_targetIndexes.Count == 0)
                        {
                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // Characters that are not leaders are passed over regardless of
                                // their hp.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isUnitLeader)
                                {
                                    // The hp test runs only for leaders, so defeated non-leaders
                                    // ahead of a leader change nothing.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Players [P0 leader hp 0, P1 hp 30, P2 leader hp 12] give
                                        // [P2].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                        else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._battleParameter._isUnitLeader == false)
                        {
                            // A pick that is not a leader is replaced. A leader pick is kept even
                            // when another leader comes earlier in the list.
                            _targetIndexes.Clear();

                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // The leader flag is tested first, so non-leaders never reach the
                                // hp test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isUnitLeader)
                                {
                                    // A defeated leader is passed over and the search goes on to
                                    // the next leader.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // A pick P1 that is not a leader, with players [P0 leader
                                        // hp 20], ends as [P0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
                    {
                        // POSSESSION_UNIT resolves exactly as HERO does: index 0 of the player
                        // list, with an incoming pick kept only when its _isHero is set.
                        if (_targetIndexes.Count == 0)
                        {
                            // Index 0 is read without a bounds test, so an empty player list
                            // throws ArgumentOutOfRangeException.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // Only the hp of index 0 is read here; its _isHero flag is not.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                        else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._isHero == false)
                        {
                            // The non-hero pick is cleared first, so a defeated index 0 leaves the
                            // list empty.
                            _targetIndexes.Clear();
                            
                            // The hp rule is the same as in the empty-selection case.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // A live index 0 replaces the non-hero pick, which was removed by
                                // the Clear above.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //友達召喚ユニット
                    if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
                    {
                        // FRIEND takes the first live player character with _isFriend set. A party
                        // without a live friend gives an empty list.
                        if (_targetIndexes.Count == 0)
                        {
                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // Only characters with _isFriend set reach the hp test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend)
                                {
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Players [P0 hp 10, P1 friend hp 0, P2 friend hp 6] give
                                        // [P2].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                        else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._battleParameter._isFriend == false)
                        {
                            // A pick without _isFriend is replaced by the first live friend, and a
                            // friend pick is kept.
                            _targetIndexes.Clear();

                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // The old pick is already gone, so a party whose friends are all
                                // defeated ends with an empty list.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend)
                                {
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Among the friends, the first live one in list order
                                        // replaces the pick.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //ユニット属性の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
                    {
                        // DECK_UNIT means a player character whose _isFriend is false. With no
                        // pick, the first live one is taken.
                        if (_targetIndexes.Count == 0)
                        {
                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // Only the _isFriend flag is tested, so the hero and leaders
                                // qualify alongside ordinary members.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                                {
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Players [P0 hp 40, P1 friend hp 20] give [P0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                        else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._battleParameter._isFriend == true ||
                            _targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                        {
                            // The pick is replaced when it is a friend or a monster. Any other
                            // pick, including the hero, is kept.
                            _targetIndexes.Clear();

                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // The friend or monster pick was cleared first, so if no live
                                // non-friend exists the list ends empty.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                                {
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // A friend pick P1 with players [P0 hp 0, P1 friend hp 20,
                                        // P2 hp 9] ends as [P2].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                //全体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
                {
                    // ALL ignores the incoming selection and rebuilds it from the side lists, so
                    // the order follows _playerObjectList or _enemyObjectList.
                    _targetIndexes.Clear();

                    //味方
                    if (_unitInfo != null)
                    {
                        // For a unit caster, ALLIANCE adds every live player character, friends
                        // and leaders included.
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // Defeated players are left out, unless buttle_helper is set, in
                                // which case the whole player list is added.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // There is no break here, so each live player character is
                                    // appended in list order. [P0 hp 10, P1 hp 0, P2 hp 3] gives
                                    // [P0, P2].
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                }
                            }
                        }
                    }
                    else
                    {
                        //味方の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                            {
                                // For a monster caster, ALLIANCE adds every live enemy.
                                if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // Each live enemy is appended in _enemyObjectList order, and
                                    // no other filter applies.
                                    _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                }
                            }
                        }
                    }

                    // Opponents come from the other side's list: enemies for a unit caster, player
                    // characters for a monster caster.
                    if (_unitInfo != null)
                    {
                        //敵
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                            {
                                // Only hp filters the enemy list here. Monster type and attribute
                                // are not read.
                                if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // Enemies [E0 hp 0, E1 hp 5, E2 hp 5] give [E1, E2].
                                    _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                }
                            }
                        }
                    }
                    else
                    {
                        //敵の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // A monster caster's opponents are filtered only by hp.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // The hero, leaders and friends are all appended when live, in
                                    // list order.
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                }
                            }
                        }
                    }


                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.HERO)
                    {
                        // Index 0 is added for HERO, which needs a non-empty player list.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                        {
                        }
                        else
                        {
                            // Under ALL, HERO still yields at most one entry, index 0, added after
                            // the Clear above.
                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // UNIT under ALL adds every live player character, the same set
                            // ALLIANCE gives a unit caster, but here it applies for either kind of
                            // caster.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // [P0 hp 10, P1 hp 0] gives [P0], whether or not the caster has
                                // _unitInfo.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                            }
                        }
                    }

                    //ユニットリーダーの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // The break after the add means only the first live leader in list
                            // order is added.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isUnitLeader)
                            {
                                // Non-leaders are skipped before their hp is read.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // [P0 leader hp 0, P1 leader hp 7, P2 leader hp 9] gives [P1]
                                    // only, even though the range is ALL.
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    break;
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
                    {
                        // POSSESSION_UNIT adds index 0 on the same terms as HERO.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                        {
                        }
                        else
                        {
                            // A live index 0 becomes the sole entry after the Clear.
                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                        }
                    }
                    
                    
                    //友達召喚ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Like the leader case, the break stops after the first live friend.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend)
                            {
                                // Only friends reach this hp test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // [P0 friend hp 5, P1 friend hp 5] gives [P0] under ALL.
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    break;
                                }
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Every live player character with _isFriend false is added.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                            {
                                // The hero and leaders pass the _isFriend test; only friends are
                                // left out.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // There is no break, so each live non-friend is appended. [P0
                                    // hp 8, P1 friend hp 8, P2 hp 0, P3 hp 2] gives [P0, P3].
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                }
                            }
                        }
                    }
                }
            }
            else if (int.Parse(target_range_type_id) == 1)//属性限定
            {
                // Mode 1 keeps only characters whose attribute_id equals target_org_id. The ids
                // are compared as strings, so "01" and "1" do not match. Player characters are
                // read through _unitInfo and enemies through _monsterInfo with no null test, so
                // every list entry needs the matching info set.
                string target_attribute_id = target_org_id;

                // SELF clears first, so a caster whose attribute differs ends with an empty list.
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
                {
                    // Clearing first makes SELF independent of anything that was selected.
                    _targetIndexes.Clear();
                    // Only a unit caster can be added here; a caster without _unitInfo ends with
                    // an empty list.
                    if (_unitInfo != null)
                    {
                        if (_unitInfo != null)
                        {
                            // The caster's attribute is compared as a string with ==, which is
                            // ordinal, so "1" matches only "1".
                            if (_unitInfo.attribute_id == target_attribute_id)
                            {
                                // A matching caster that is defeated is still left out unless
                                // buttle_helper is set.
                                if (_battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // A caster with attribute "2" and hp 15 gives [caster] when
                                    // target_org_id is "2", and gives [] when it is "3".
                                    _targetIndexes.Add(this.gameObject);
                                }
                            }
                        }
                        else
                        {
                            if (_monsterInfo.attribute_id == target_attribute_id)
                            {
                                if (_battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    _targetIndexes.Add(this.gameObject);
                                }
                            }
                        }
                    }
                }

                //１体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
                {
                    // As in mode 0, a selection of two or more is dropped and a single pick is
                    // re-checked. After this step Count is 0 or 1.
                    if (_targetIndexes.Count > 1)
                    {
                        // The type blocks below branch on Count == 1 and use an else for the empty
                        // case. That split relies on this Clear having removed larger selections.
                        _targetIndexes.Clear();
                    }

                    //自分がユニットの場合
                    if (_unitInfo != null)
                    {
                        //味方の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            // Count is 0 or 1 here, and the else branch below handles 0.
                            if (_targetIndexes.Count == 1)
                            {
                                // A monster pick is on the wrong side for a unit's ALLIANCE skill.
                                // It is swapped for the first live player character with the
                                // target attribute.
                                if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                                {
                                    // The monster pick is removed before the search, so if no live
                                    // player has the target attribute the list ends empty.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                    {
                                        // _unitInfo is read on every player-list entry without a
                                        // null test, so each entry needs it set.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                        {
                                            // hp is tested only after the attribute matches.
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // With target "1", players [P0 attr "2", P1 attr "1"
                                                // hp 0, P2 attr "1" hp 7] give [P2].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // A unit pick whose attribute differs is swapped for the first
                                // live player character that matches.
                                else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo.attribute_id != target_attribute_id)
                                {
                                    // A pick whose attribute matches skips both branches and is
                                    // kept, so a live, matching ally chosen by the caller
                                    // survives.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                    {
                                        // This is the same search as in the monster-pick case: the
                                        // first live player with the target attribute is taken.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                        {
                                            // A defeated match is passed over and the search
                                            // continues down the list.
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // A pick P0 with attr "2", target "1" and players
                                                // [P0 attr "2", P1 attr "1" hp 4] ends as [P1].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // With no pick, the first live player character with the
                                    // target attribute is taken. If none matches, the list stays
                                    // empty.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                    {
                                        // Only attribute matches reach this hp test.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "3" and no player of attribute "3",
                                            // nothing is added and the list stays empty.
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }
                    else
                    {
                        //味方の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            // Count 1 means a live pick survived the filter at the top, and the
                            // else handles the empty case.
                            if (_targetIndexes.Count == 1)
                            {
                                // For a monster caster, a unit pick is on the opposite side, so it
                                // is swapped for the first live enemy with the target attribute.
                                if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
                                {
                                    // The unit pick is discarded before the enemy search begins.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                    {
                                        // Every enemy is read through _monsterInfo without a null
                                        // test.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_attribute_id)
                                        {
                                            if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // With target "4", enemies [E0 attr "4" hp 0, E1
                                                // attr "4" hp 2] give [E1].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // A monster pick of a different attribute is swapped the same way.
                                else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo.attribute_id != target_attribute_id)
                                {
                                    // This runs for a monster pick of another attribute. A monster
                                    // pick that matches skips both branches and stays.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                    {
                                        // The search is the same as in the unit-pick case above.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_attribute_id)
                                        {
                                            if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // Only the first live match is added. If no enemy
                                                // matches, the list stays empty.
                                                _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                {
                                    // With no pick, the first live enemy with the target attribute
                                    // is taken.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_attribute_id)
                                    {
                                        // Only enemies of the target attribute reach this hp test.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "1", enemies [E0 attr "2" hp 9, E1 attr
                                            // "1" hp 9] give [E1].
                                            _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                    }


                    //自分がユニットの場合
                    if (_unitInfo != null)
                    {
                        //敵の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            // For a unit caster, Count 1 means a live pick that is tested below
                            // for side and attribute.
                            if (_targetIndexes.Count == 1)
                            {
                                // For a unit caster, a unit pick is an ally rather than an
                                // opponent. It is replaced from _enemyObjectList by attribute.
                                if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
                                {
                                    // The ally pick is removed before the enemy search, so no live
                                    // match leaves the list empty.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                    {
                                        // Enemies are matched on _monsterInfo.attribute_id,
                                        // compared as a string.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_attribute_id)
                                        {
                                            if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // With target "2", enemies [E0 attr "2" hp 0, E1
                                                // attr "2" hp 11] give [E1].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // An opponent of the wrong attribute is replaced by the first live
                                // enemy that matches.
                                else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo.attribute_id != target_attribute_id)
                                {
                                    // An enemy pick of the target attribute reaches neither branch
                                    // and is kept.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                    {
                                        // The replacement search is the same as in the ally-pick
                                        // case.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_attribute_id)
                                        {
                                            if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // The old enemy pick is never added back, even when
                                                // no other enemy matches.
                                                _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                {
                                    // With no pick, the first live enemy with the target attribute
                                    // is taken.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_attribute_id)
                                    {
                                        // A matching but defeated enemy is passed over unless
                                        // buttle_helper is set.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "3" and no live enemy of that attribute,
                                            // the list stays empty.
                                            _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //敵の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            // For a monster caster, Count 1 means a live pick that is tested below
                            // for side and attribute.
                            if (_targetIndexes.Count == 1)
                            {
                                // For a monster caster, a monster pick stands on the caster's own
                                // side. It is replaced by the first live player character with the
                                // target attribute.
                                if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                                {
                                    // The monster pick is removed before the player search.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                    {
                                        // Each player-list entry must carry _unitInfo for this
                                        // comparison.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                        {
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // With target "1", players [P0 attr "1" hp 0, P1
                                                // attr "1" hp 6] give [P1].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // A player pick of a different attribute is replaced the same way.
                                else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo.attribute_id != target_attribute_id)
                                {
                                    // A player pick of the target attribute skips both branches
                                    // and is kept.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                    {
                                        // The replacement is drawn from _playerObjectList in
                                        // order.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                        {
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // Only the first live player of the target attribute
                                                // is added.
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // With no pick, the first live player character with the
                                    // target attribute is taken.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                    {
                                        // A matching but defeated player is passed over unless
                                        // buttle_helper is set.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "2", players [P0 attr "1", P1 attr "2"
                                            // hp 4] give [P1].
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.HERO)
                    {
                        // HERO in mode 1 drops a non-hero pick. Index 0 is added only if it is
                        // live and its attribute matches.
                        if (_targetIndexes.Count == 1)
                        {
                            // A pick whose _isHero is true is kept without its attribute being
                            // compared, so a hero of another attribute survives a ONE pick.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._isHero == false)
                            {
                                // The non-hero pick is removed before index 0 is tested.
                                _targetIndexes.Clear();

                                // Index 0 is read without a bounds test, and its _unitInfo without
                                // a null test.
                                if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "2", an index 0 with attr "2" and hp 30
                                        // gives [P0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no pick, index 0 is tested the same way, and a mismatch leaves
                            // the list empty.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_attribute_id)
                            {
                                // A matching index 0 is still left out when defeated unless
                                // buttle_helper is set.
                                if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // The list goes from empty to [P0].
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                                }
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
                    {
                        // Count 1 covers a live incoming pick, and the else covers an empty list.
                        if (_targetIndexes.Count == 1)
                        {
                            // Only a monster pick is replaced, by the first live player character
                            // with the target attribute. A unit pick is kept as it came in.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                            {
                                // The monster pick is dropped before the search, so if no live
                                // player matches the list ends empty.
                                _targetIndexes.Clear();
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // The comparison reads _unitInfo of every player entry it
                                    // reaches.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                    {
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "3", players [P0 attr "1", P1 attr "3"
                                            // hp 2] give [P1].
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // With no pick, the first live player character with the target
                                // attribute is taken.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    // Only attribute matches reach the hp test.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // The first live match is taken. If none exists, the list
                                        // stays empty.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //ユニットリーダーの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
                    {
                        // UNIT_LEADER ignores any incoming pick and rebuilds the list from live
                        // leaders whose attribute matches.
                        _targetIndexes.Clear();
                        //最初のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Non-leaders are skipped before their attribute is read.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isUnitLeader)
                            {
                                // Only the _unitInfo of leaders is read in this loop.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching leader that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "1", [P0 leader attr "2", P1 leader attr "1"
                                        // hp 9] gives [P1].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
                    {
                        // POSSESSION_UNIT clears first, then adds index 0 only when its attribute
                        // matches and it is live.
                        _targetIndexes.Clear();
                        // Index 0 is read without a bounds test, so an empty player list throws
                        // ArgumentOutOfRangeException.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_attribute_id)
                        {
                            // A matching index 0 is left out when defeated unless buttle_helper is
                            // set.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // The list becomes [P0]; the _isHero flag of index 0 is not
                                // consulted.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //友達召喚ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
                    {
                        // FRIEND clears and rebuilds the list from live friends whose attribute
                        // matches.
                        _targetIndexes.Clear();
                        //最初のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Non-friends are skipped before their attribute is read.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend)
                            {
                                // The attribute of a friend is read through _unitInfo.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching friend that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "2", [P0 friend attr "1", P1 friend attr "2"
                                        // hp 3] gives [P1].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
                    {
                        // For a single pick that is neither a monster nor a friend, the return
                        // ends the method with that pick kept as it came in. Otherwise the pick is
                        // cleared and the loop below fills the list from non-friend player
                        // characters.
                        if (_targetIndexes.Count == 1)
                        {
                            // Either of the two tests below is enough to set clear. Neither test
                            // looks at the attribute.
                            bool clear = false;

                            // A pick with _monsterInfo is not a deck member in this code's terms.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                            {
                                // A monster pick is marked for replacement here.
                                clear = true;
                            }

                            // This test runs even when the first one already set clear, which has
                            // no further effect.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._battleParameter._isFriend == true)
                            {
                                // A friend pick is marked for replacement here.
                                clear = true;
                            }

                            // A pick that tripped neither test is left in place.
                            if (clear == true)
                            {
                                // Once the pick is removed, the loop below refills the list from
                                // scratch.
                                _targetIndexes.Clear();
                            }
                            else
                            {
                                // Returning ends the method with the pick kept. The ALL check that
                                // would follow could not match a ONE range anyway, so nothing else
                                // is skipped.
                                return;
                            }
                        }

                        //最初のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Friends are passed over, and each live non-friend player character
                            // with the target attribute is added.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                            {
                                // Only non-friends reach the attribute test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching non-friend that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "1", [P0 attr "1" hp 5, P1 friend attr "1",
                                        // P2 attr "2"] gives [P0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                }

                //全体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
                {
                    // ALL in mode 1 rebuilds the list from scratch, keeping only live characters
                    // of the target attribute.
                    _targetIndexes.Clear();

                    //味方
                    if (_unitInfo != null)
                    {
                        // For a unit caster, allies are the player characters with the target
                        // attribute.
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // A player's attribute is read through _unitInfo.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching player that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "2", [P0 attr "2" hp 3, P1 attr "1", P2 attr
                                        // "2" hp 7] gives [P0, P2].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a caster without _unitInfo, ALLIANCE reads the enemy list.
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                            {
                                // For a monster caster, allies are the enemies, compared through
                                // _monsterInfo.
                                if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching enemy that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live enemy of the target attribute is appended in
                                        // list order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    // Opponents are the enemies for a unit caster and the player characters for a
                    // monster caster.
                    if (_unitInfo != null)
                    {
                        //敵
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                            {
                                // This logs once per enemy on every call and reads _monsterInfo of
                                // each one, so every enemy must have it set.
                                Debug.Log("enemyattribute " + BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id + " attribute " + target_attribute_id);
                                // The comparison comes after the log, so the log line appears for
                                // enemies that do not match as well.
                                if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching enemy that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "1", enemies [E0 attr "1" hp 4, E1 attr "3",
                                        // E2 attr "1" hp 0] give [E0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //敵の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // For a monster caster, opponents are the player characters with
                                // the target attribute.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching player that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live player of the target attribute is appended in
                                        // list order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.HERO)
                    {
                        // HERO adds index 0 only when its attribute matches.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_attribute_id)
                        {
                            // Index 0 is read without a bounds test, so the player list must not
                            // be empty.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // At most one entry is added, whatever the range.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // UNIT adds every live player character with the target attribute.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                            {
                                // A matching player that is defeated is left out unless
                                // buttle_helper is set.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // With target "2", [P0 attr "2" hp 1, P1 attr "2" hp 1] gives
                                    // [P0, P1].
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                }
                            }
                        }
                    }

                    //ユニットリーダーの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // UNIT_LEADER adds every live leader with the target attribute.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isUnitLeader)
                            {
                                // Non-leaders are skipped before their attribute is read.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching leader that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live leader of the target attribute is appended in
                                        // list order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
                    {
                        // POSSESSION_UNIT adds index 0 only when its attribute matches.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_attribute_id)
                        {
                            // A matching index 0 that is defeated is left out unless buttle_helper
                            // is set.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // The list becomes [P0], or stays empty when the attribute or hp
                                // test fails.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //友達召喚ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // FRIEND adds every live friend with the target attribute.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend)
                            {
                                // Only friends reach this attribute test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching friend that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live friend of the target attribute is appended in
                                        // list order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // DECK_UNIT adds every live non-friend player character with the
                            // target attribute.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                            {
                                // Only non-friends reach this attribute test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_attribute_id)
                                {
                                    // A matching non-friend that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "1", [P0 attr "1", P1 friend attr "1", P2
                                        // attr "1"], all live, gives [P0, P2].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (int.Parse(target_range_type_id) == 2)//場限定
            {
                // Mode 2 compares style_type_id, and only through _unitInfo, so every candidate in
                // this mode comes from _playerObjectList. target_org_id is used whole as the style
                // id and compared as a string.
                string target_org = target_org_id;

                // SELF in every mode ignores target_type_id; only the caster is tested.
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
                {
                    // Clearing first means a caster that fails any test ends with an empty list.
                    _targetIndexes.Clear();
                    // SELF needs a unit caster whose style matches; a monster caster ends with an
                    // empty list.
                    if (_unitInfo != null)
                    {
                        // The style is compared as a string with ==, so "2" matches only "2".
                        if (_unitInfo.style_type_id == target_org)
                        {
                            // A matching caster that is defeated is left out unless buttle_helper
                            // is set.
                            if (_battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // A caster with style "2" and hp 8 gives [caster] when
                                // target_org_id is "2".
                                _targetIndexes.Add(this.gameObject);
                            }
                        }
                    }
                }

                //１体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
                {
                    // A selection of two or more is dropped; a single pick is re-checked below.
                    if (_targetIndexes.Count > 1)
                    {
                        // The blocks below branch on Count == 1 and treat the other case as empty,
                        // which relies on this Clear.
                        _targetIndexes.Clear();
                    }
                    //自分がユニットの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                    {
                        // ALLIANCE in this mode runs only for a unit caster. A monster caster
                        // keeps the single live pick that came in, or nothing.
                        if (_unitInfo != null)
                        {
                            //味方の場合
                            if (_targetIndexes.Count == 1)
                            {
                                // A pick without _unitInfo is a monster, so it is replaced by the
                                // first live player character with the target style.
                                if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo == null)
                                {
                                    // The pick is removed before the search, so if no live player
                                    // has the target style the list ends empty.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                    {
                                        // Every player-list entry reached must have _unitInfo set
                                        // for this comparison.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                        {
                                            // A matching player that is defeated is left out
                                            // unless buttle_helper is set.
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // With target "1", [P0 style "2", P1 style "1" hp 6]
                                                // gives [P1].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // A unit pick of a different style is replaced the same way.
                                else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo.style_type_id != target_org)
                                {
                                    // A pick of the target style skips both branches and is kept.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                    {
                                        // The replacement search is the same as in the
                                        // monster-pick case.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                        {
                                            // A matching player that is defeated is left out
                                            // unless buttle_helper is set.
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // The first live match in list order is the
                                                // replacement.
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // With no pick, the first live player character with the
                                    // target style is taken.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                    {
                                        // A matching player that is defeated is left out unless
                                        // buttle_helper is set.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "3" and no player of style "3", the list
                                            // stays empty.
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //自分がユニットの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                    {
                        // AGAINST in this mode runs only for a monster caster, whose opponents are
                        // the player characters. A unit caster keeps the single live pick that
                        // came in, or nothing.
                        if (_unitInfo == null)
                        {
                            //敵の場合
                            if (_targetIndexes.Count == 1)
                            {
                                // For a monster caster, a pick with _monsterInfo is on its own
                                // side and is replaced from the player list.
                                if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                                {
                                    // The pick is removed before the search, so a missing match
                                    // leaves the list empty.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                    {
                                        // Player styles are compared as strings.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                        {
                                            // A matching player that is defeated is left out
                                            // unless buttle_helper is set.
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // With target "2", [P0 style "2" hp 0, P1 style "2"
                                                // hp 4] gives [P1].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // A player pick whose style differs is replaced by the first live
                                // player character with the target style.
                                else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo.style_type_id != target_org)
                                {
                                    // A player pick of the target style skips both branches and is
                                    // kept.
                                    _targetIndexes.Clear();

                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                    {
                                        // The replacement search is the same as in the
                                        // monster-pick case.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                        {
                                            // A matching player that is defeated is left out
                                            // unless buttle_helper is set.
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // Only the first live match is added.
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // With no pick, the first live player character with the
                                    // target style is taken.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                    {
                                        // A matching player that is defeated is left out unless
                                        // buttle_helper is set.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "1", [P0 style "3", P1 style "1" hp 2]
                                            // gives [P1].
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.HERO)
                    {
                        // HERO clears, then takes index 0 only when its style matches and it is
                        // live.
                        _targetIndexes.Clear();
                        // Index 0 is read without a bounds test, and its _unitInfo without a null
                        // test.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.style_type_id == target_org)
                        {
                            // A matching index 0 that is defeated is left out unless buttle_helper
                            // is set.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // The list becomes [P0]; the incoming pick played no part.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
                    {
                        // Count 1 covers a live incoming pick, and the else covers an empty list.
                        if (_targetIndexes.Count == 1)
                        {
                            // A monster pick is replaced by the first live player character with
                            // the target style.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                            {
                                // The monster pick is dropped before the search.
                                _targetIndexes.Clear();
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // Player styles are compared as strings.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                    {
                                        // A matching player that is defeated is left out unless
                                        // buttle_helper is set.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "2", [P0 style "1", P1 style "2" hp 9]
                                            // gives [P1].
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                            // A pick of a different style is replaced the same way.
                            else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo.style_type_id != target_org)
                            {
                                // A player pick of the target style reaches neither branch and is
                                // kept.
                                _targetIndexes.Clear();
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // The replacement search is the same as in the monster-pick
                                    // case.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                    {
                                        // A matching player that is defeated is left out unless
                                        // buttle_helper is set.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // The first live match replaces the pick of the other
                                            // style.
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // With no pick, the first live player character with the target
                                // style is taken.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                {
                                    // A matching player that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Only the first live match is added. If none exists, the
                                        // list stays empty.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //ユニットリーダーの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
                    {
                        // UNIT_LEADER clears and takes the first live leader with the target
                        // style.
                        _targetIndexes.Clear();
                        //最初のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Non-leaders are skipped before their style is read.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isUnitLeader)
                            {
                                // Only the _unitInfo of leaders is read here.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                {
                                    // A matching leader that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "1", [P0 leader style "2", P2 leader style
                                        // "1" hp 3] gives [P2].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
                    {
                        // POSSESSION_UNIT clears, then takes index 0 only when its style matches.
                        _targetIndexes.Clear();
                        // Index 0 is read without a bounds test, so an empty player list throws
                        // ArgumentOutOfRangeException.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.style_type_id == target_org)
                        {
                            // A matching index 0 that is defeated is left out unless buttle_helper
                            // is set.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // The list becomes [P0], or stays empty when the style or hp test
                                // fails.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //友達召喚ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
                    {
                        // FRIEND clears and takes the first live friend with the target style.
                        _targetIndexes.Clear();
                        //最初のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Non-friends are skipped before their style is read.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend)
                            {
                                // A friend's style is read through _unitInfo.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                {
                                    // A matching friend that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "2", [P0 friend style "2" hp 0, P1 friend
                                        // style "2" hp 5] gives [P1].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
                    {
                        // For a single pick, the pick is replaced only when it is a friend or a
                        // monster. Either way the method returns here, so the fill loop further
                        // down runs only when nothing was picked.
                        if (_targetIndexes.Count == 1)
                        {
                            // Either test below sets clear. Neither one compares the style of the
                            // pick.
                            bool clear = false;

                            // A friend pick is marked for replacement here.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._battleParameter._isFriend == true)
                            {
                                // This is set for a friend pick.
                                clear = true;
                            }

                            // A monster pick is marked for replacement here.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                            {
                                // This is set for a monster pick, whether or not the friend test
                                // also fired.
                                clear = true;
                            }

                            // A non-friend player pick skips this branch and is kept without its
                            // style being compared.
                            if (clear == true)
                            {
                                // The replacement is the first live non-friend player character
                                // with the target style. If none exists, the list ends empty.
                                _targetIndexes.Clear();
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // Friends are skipped before their style is read.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                                    {
                                        // The style is compared as a string with ==.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                        {
                                            // A matching non-friend that is defeated is left out
                                            // unless buttle_helper is set.
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // A friend pick with [P0 style "1" hp 4] and target
                                                // "1" ends as [P0].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Both the kept pick and the replacement end the method here, so the
                            // fill loop below never sees a single pick.
                            return;
                        }

                        //最初のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // With no pick, the first live non-friend player character with the
                            // target style is taken.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                            {
                                // Only non-friends reach this style test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                {
                                    // A matching non-friend that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "3", [P0 friend style "3", P1 style "3" hp
                                        // 2] gives [P1].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                //全体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
                {
                    // ALL in mode 2 rebuilds the list from player characters of the target style
                    // only.
                    _targetIndexes.Clear();

                    //味方
                    if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                    {
                        // ALLIANCE adds player characters only for a unit caster. A monster caster
                        // ends with an empty list.
                        if (_unitInfo != null)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // Every player-list entry needs _unitInfo set for this comparison.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                {
                                    // A matching player that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live player of the target style is appended in list
                                        // order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                    //敵
                    if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                    {
                        // AGAINST adds player characters only for a monster caster. A unit caster
                        // ends with an empty list.
                        if (_unitInfo == null)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // Player styles are compared as strings.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                {
                                    // A matching player that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "1", [P0 style "1" hp 2, P1 style "1" hp 0]
                                        // gives [P0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.HERO)
                    {
                        // HERO adds index 0 only when its style matches.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.style_type_id == target_org)
                        {
                            // A matching index 0 that is defeated is left out unless buttle_helper
                            // is set.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // At most one entry, index 0, is added under ALL.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // UNIT adds every live player character with the target style.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                            {
                                // A matching player that is defeated is left out unless
                                // buttle_helper is set.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // With target "2", [P0 style "2", P1 style "2"], both live,
                                    // gives [P0, P1].
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                }
                            }
                        }
                    }

                    //ユニットリーダーの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // UNIT_LEADER adds every live leader with the target style.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isUnitLeader)
                            {
                                // Only leaders reach this style test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                {
                                    // A matching leader that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live leader of the target style is appended in list
                                        // order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
                    {
                        // POSSESSION_UNIT adds index 0 only when its style matches.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.style_type_id == target_org)
                        {
                            // A matching index 0 that is defeated is left out unless buttle_helper
                            // is set.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // The list becomes [P0], or stays empty when the style or hp test
                                // fails.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //友達召喚ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // FRIEND adds every live friend with the target style.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend)
                            {
                                // Only friends reach this style test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                {
                                    // A matching friend that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live friend of the target style is appended in list
                                        // order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // DECK_UNIT adds every live non-friend player character with the
                            // target style.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                            {
                                // Only non-friends reach this style test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org)
                                {
                                    // A matching non-friend that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "1", [P0 style "1", P1 friend style "1", P2
                                        // style "1"], all live, gives [P0, P2].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (int.Parse(target_range_type_id) == 3)//モンスタータイプ
            {
                // Mode 3 compares monster_type_id through _monsterInfo, so every candidate comes
                // from _enemyObjectList. Only ALLIANCE and AGAINST are handled. For any other
                // target type, ONE keeps the single incoming live pick or nothing, and ALL ends
                // with an empty list.
                string target_monster_type_id = target_org_id;

                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
                {
                    // Clearing first means a caster of another monster type ends with an empty
                    // list.
                    _targetIndexes.Clear();
                    // _monsterInfo is read without a null test, so SELF in this mode expects the
                    // caster to be a monster.
                    if (_monsterInfo.monster_type_id == target_monster_type_id)
                    {
                        // A matching caster that is defeated is left out unless buttle_helper is
                        // set.
                        if (_battleParameter._hp <= 0 && !buttle_helper)
                        {
                        }
                        else
                        {
                            // A caster of monster type "5" with hp 3 gives [caster] when
                            // target_org_id is "5".
                            _targetIndexes.Add(this.gameObject);
                        }
                    }
                }

                //１体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
                {
                    // A selection of two or more is dropped; a single pick is re-checked below.
                    if (_targetIndexes.Count > 1)
                    {
                        // The ALLIANCE and AGAINST blocks below rely on Count being 0 or 1 after
                        // this.
                        _targetIndexes.Clear();
                    }
                    //自分がユニットの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                    {
                        // ALLIANCE needs a monster caster, whose allies are in the enemy list. A
                        // unit caster keeps the single live pick that came in, or nothing.
                        if (_monsterInfo != null)
                        {
                            //味方の場合
                            if (_targetIndexes.Count == 1)
                            {
                                // A unit pick is on the other side, so it is replaced by the first
                                // live enemy of the target monster type.
                                if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
                                {
                                    // The player pick is removed before the enemy search, so if no
                                    // live enemy matches the list ends empty.
                                    _targetIndexes.Clear();
                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                    {
                                        // monster_type_id is compared as a string with ==, so "2"
                                        // matches only "2".
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_monster_type_id)
                                        {
                                            // A matching enemy that is defeated is left out unless
                                            // buttle_helper is set.
                                            if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // With target "2", enemies [E0 type "1", E1 type "2"
                                                // hp 0, E2 type "2" hp 6] give [E2].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // A monster pick of a different type is replaced the same way.
                                else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo.monster_type_id != target_monster_type_id)
                                {
                                    // A monster pick of the target type skips both branches and is
                                    // kept.
                                    _targetIndexes.Clear();
                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                    {
                                        // The replacement search is the same as in the player-pick
                                        // case.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_monster_type_id)
                                        {
                                            // A matching enemy that is defeated is left out unless
                                            // buttle_helper is set.
                                            if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // The first live enemy of the target type replaces
                                                // the pick.
                                                _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                {
                                    // With no pick, the first live enemy of the target type is
                                    // taken.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_monster_type_id)
                                    {
                                        // A matching enemy that is defeated is left out unless
                                        // buttle_helper is set.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "4" and no enemy of type "4", the list
                                            // stays empty.
                                            _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //自分がユニットの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                    {
                        // AGAINST needs a unit caster, whose opponents are in the enemy list.
                        if (_unitInfo != null)
                        {
                            //敵の場合
                            if (_targetIndexes.Count == 1)
                            {
                                // A unit pick is an ally, so it is replaced by the first live
                                // enemy of the target type.
                                if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._unitInfo != null)
                                {
                                    // The ally pick is removed before the enemy search.
                                    _targetIndexes.Clear();
                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                    {
                                        // Every enemy entry reached is read through _monsterInfo
                                        // without a null test.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_monster_type_id)
                                        {
                                            // A matching enemy that is defeated is left out unless
                                            // buttle_helper is set.
                                            if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // With target "3", enemies [E0 type "3" hp 5] give
                                                // [E0].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }

                                // An enemy pick of a different type is replaced the same way.
                                else if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo.monster_type_id != target_monster_type_id)
                                {
                                    // An enemy pick of another type is dropped; one of the target
                                    // type never reaches here.
                                    _targetIndexes.Clear();
                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                    {
                                        // The replacement search is the same as in the ally-pick
                                        // case.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_monster_type_id)
                                        {
                                            // A matching enemy that is defeated is left out unless
                                            // buttle_helper is set.
                                            if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // Only the first live match is added.
                                                _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                                {
                                    // With no pick, the first live enemy of the target type is
                                    // taken.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_monster_type_id)
                                    {
                                        // A matching enemy that is defeated is left out unless
                                        // buttle_helper is set.
                                        if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // With target "1", enemies [E0 type "2", E1 type "1"
                                            // hp 1] give [E1].
                                            _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                //全体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
                {
                    // ALL in mode 3 clears first, so target types other than ALLIANCE and AGAINST
                    // end with an empty list.
                    _targetIndexes.Clear();

                    //味方
                    if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                    {
                        // For a monster caster, allies are the live enemies of the target type.
                        if (_monsterInfo != null)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                            {
                                // Enemy types are compared as strings.
                                if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_monster_type_id)
                                {
                                    // A matching enemy that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live enemy of the target type is appended in list
                                        // order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    // A caster without _unitInfo gets nothing from AGAINST in this mode, because
                    // the search below needs _unitInfo.
                    if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                    {
                        // For a unit caster, opponents are the live enemies of the target type.
                        if (_unitInfo != null)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                            {
                                // Every enemy entry needs _monsterInfo for this comparison.
                                if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_monster_type_id)
                                {
                                    // A matching enemy that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With target "2", enemies [E0 type "2" hp 4, E1 type "2"
                                        // hp 7] give [E0, E1].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (int.Parse(target_range_type_id) == 4)//属性・場限定
            {
                // target_org_id packs two one-character ids. For "23", the attribute id is "2" and
                // the style id is "3". Characters after the second are ignored, and a string
                // shorter than two throws ArgumentOutOfRangeException, so each id must be exactly
                // one character long.
                string target_org = target_org_id.Substring(0, 1);
                // target_org2 is compared with style_type_id for player characters but with
                // monster_type_id for enemies in the ALL branch below.
                string target_org2 = target_org_id.Substring(1, 1);

                // The raw code is logged on every call before it is used.
                Debug.Log("attributeandstyle Target org_id = " + target_org_id);

                // SELF here, as in the other modes, ignores target_type_id.
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.SELF.ToString())
                {
                    // Clearing first means a caster that fails any test ends with an empty list.
                    _targetIndexes.Clear();
                    // SELF needs a unit caster matching both the attribute and the style.
                    if (_unitInfo != null)
                    {
                        // Both halves must match. With target_org_id "23", a caster with attribute
                        // "2" and style "4" is left out.
                        if (_unitInfo.attribute_id == target_org && _unitInfo.style_type_id == target_org2)
                        {
                            // A matching caster that is defeated is left out unless buttle_helper
                            // is set.
                            if (_battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // A caster with attribute "2", style "3" and hp 10 gives [caster]
                                // for "23".
                                _targetIndexes.Add(this.gameObject);
                            }
                        }
                    }
                }

                //１体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ONE.ToString())
                {
                    // A selection of two or more is dropped; a single pick is re-checked below.
                    if (_targetIndexes.Count > 1)
                    {
                        // The blocks below treat Count 1 as a pick and anything else as empty,
                        // relying on this Clear.
                        _targetIndexes.Clear();
                    }

                    //自分がユニットの場合
                    if (_unitInfo != null && target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                    {
                        //味方の場合
                        if (_targetIndexes.Count == 1)
                        {
                            // Only a monster pick is replaced, by the first live player character
                            // matching both ids. A unit pick stays.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                            {
                                // The monster pick is removed before the search, so if no live
                                // player matches both ids the list ends empty.
                                _targetIndexes.Clear();
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // Both ids are read from the player's _unitInfo, so a player
                                    // entry without it throws NullReferenceException.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                        && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                    {
                                        // A player matching both ids that is defeated is left out
                                        // unless buttle_helper is set.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // For "23", players [P0 attr "2" style "1", P1 attr
                                            // "2" style "3" hp 5] give [P1].
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // With no pick, the first live player character matching both
                                // attribute and style is taken.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                    && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A player matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // With no player matching both ids, the list stays empty.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //自分がモンスターの場合
                    if (_unitInfo == null)
                    {
                        //敵の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            // For a monster caster, only a monster pick is replaced. A player pick
                            // is kept without its ids being compared.
                            if (_targetIndexes.Count == 1)
                            {
                                // A pick with _monsterInfo stands on the caster's own side.
                                if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                                {
                                    // The monster pick is removed before the player search.
                                    _targetIndexes.Clear();
                                    //最初のキャラをセットする
                                    for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                    {
                                        // Both ids come from the player's _unitInfo.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                        {
                                            // A player matching both ids that is defeated is left
                                            // out unless buttle_helper is set.
                                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                            {
                                            }
                                            else
                                            {
                                                // For "12", players [P0 attr "1" style "2" hp 3]
                                                // give [P0].
                                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // With no pick, the first live player matching both ids is
                                    // sought.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                        && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                    {
                                        // A player matching both ids that is defeated is left out
                                        // unless buttle_helper is set.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // Only the first live match is added. If none exists,
                                            // the list stays empty.
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.HERO)
                    {
                        // HERO drops a non-hero pick, then adds index 0 only when both ids match
                        // and it is live.
                        if (_targetIndexes.Count == 1)
                        {
                            // A hero pick is kept without its ids being compared.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._isHero == false)
                            {
                                // The non-hero pick is removed before index 0 is tested.
                                _targetIndexes.Clear();
                                // Index 0 is read without a bounds test, and both ids come from
                                // its _unitInfo.
                                if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_org
                                    && BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.style_type_id == target_org2)
                                {
                                    // A matching index 0 that is defeated is left out unless
                                    // buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // For "23", an index 0 with attribute "2", style "3" and
                                        // hp 6 gives [P0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With no pick, index 0 is tested on both ids, and a mismatch leaves
                            // the list empty.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_org
                                && BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.style_type_id == target_org2)
                            {
                                // A matching index 0 that is defeated is left out unless
                                // buttle_helper is set.
                                if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // The list goes from empty to [P0].
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                                }
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
                    {
                        // A player pick is kept as it came in, with no id comparison. Only a
                        // monster pick is replaced.
                        if (_targetIndexes.Count == 1)
                        {
                            // A monster pick is replaced by the first live player character
                            // matching both ids.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                            {
                                // The monster pick is dropped before the search.
                                _targetIndexes.Clear();
                                //最初のキャラをセットする
                                for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                                {
                                    // Both ids come from the player's _unitInfo.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                    {
                                        // A player matching both ids that is defeated is left out
                                        // unless buttle_helper is set.
                                        if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                        {
                                        }
                                        else
                                        {
                                            // For "31", [P0 attr "3" style "2", P1 attr "3" style
                                            // "1" hp 2] gives [P1].
                                            _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //最初のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // With no pick, the first live player character matching both ids
                                // is taken.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A player matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Only the first live match is added.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    //ユニットリーダーの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
                    {
                        // UNIT_LEADER clears and rebuilds the list from live leaders matching both
                        // ids.
                        _targetIndexes.Clear();
                        //最初のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Non-leaders are skipped before their ids are read.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isUnitLeader)
                            {
                                // Only the _unitInfo of leaders is read here.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A leader matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // For "23", [P0 leader attr "2" style "1", P1 leader attr
                                        // "2" style "3" hp 4] gives [P1].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
                    {
                        // POSSESSION_UNIT clears, then adds index 0 only when both ids match.
                        _targetIndexes.Clear();
                        // Index 0 is read without a bounds test, so an empty player list throws
                        // ArgumentOutOfRangeException.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.style_type_id == target_org2)
                        {
                            // A matching index 0 that is defeated is left out unless buttle_helper
                            // is set.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // The list becomes [P0], or stays empty when any test fails.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //友達召喚ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
                    {
                        // FRIEND clears and rebuilds the list from live friends matching both ids.
                        _targetIndexes.Clear();
                        //最初のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Non-friends are skipped before their ids are read.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend)
                            {
                                // A friend's ids are read through _unitInfo.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A friend matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // For "11", [P0 friend attr "1" style "1" hp 2] gives
                                        // [P0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
                    {
                        // A single pick that is neither a monster nor a friend is kept, and the
                        // method returns with it.
                        if (_targetIndexes.Count == 1)
                        {
                            // Either test below sets clear. Neither one compares the pick's ids.
                            bool clear = false;

                            // A pick with _monsterInfo is marked for replacement.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._monsterInfo != null)
                            {
                                // This is set for a monster pick.
                                clear = true;
                            }

                            // A friend pick is marked for replacement as well.
                            if (_targetIndexes[0].GetComponent<BattleCharacterBase>()._battleParameter._isFriend == true)
                            {
                                // This is set for a friend pick, whether or not the monster test
                                // also fired.
                                clear = true;
                            }

                            // A non-friend player pick skips the clear and ends the method below.
                            if (clear == true)
                            {
                                // The pick is removed, and the loop below refills the list.
                                _targetIndexes.Clear();
                            }
                            else
                            {
                                // Returning keeps the pick. The ALL check that would follow could
                                // not match a ONE range anyway.
                                return;
                            }
                        }

                        //最初のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // Each live non-friend player character matching both ids is added.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                            {
                                // Only non-friends reach this id test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A non-friend matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // For "23", [P0 attr "2" style "3", P1 friend attr "2"
                                        // style "3"], both live, gives [P0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                }

                //全体
                if (target_range_id == BATTLE_ATTACK_TARGET_RANGE.ALL.ToString())
                {
                    // ALL in mode 4 rebuilds the list from characters matching both ids.
                    _targetIndexes.Clear();

                    //味方
                    if (_unitInfo != null)
                    {
                        // For a unit caster, allies are the player characters matching both ids.
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // Both ids come from each player's _unitInfo.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A player matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live player matching both ids is appended in list
                                        // order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a caster without _unitInfo, ALLIANCE reads the enemy list.
                        if (target_type_id == BATTLE_TARGET_TYPE.ALLIANCE)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                            {
                                // For a monster caster, allies are the enemies matching the
                                // attribute and, as style, the monster type (as in mode 3).
                                if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_org2)
                                {
                                    // An enemy matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // For "23", enemies [E0 attr "2" type "3" hp 5, E1 attr
                                        // "2" type "1"] give [E0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    // Opponents come from the enemy list for a unit caster and from the player
                    // list otherwise.
                    if (_unitInfo != null)
                    {
                        //敵
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._enemyObjectList.Count; i++)
                            {
                                // This logs before the match test, so every enemy is logged
                                // whether or not it is targeted, and each one's _monsterInfo is
                                // read.
                                Debug.Log("enemyattribute " + BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id + " attribute " + target_org);

                                // For a unit caster, opponents are the enemies matching the
                                // attribute and, as style, the monster type.
                                if (BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._enemyObjectList[i]._monsterInfo.monster_type_id == target_org2)
                                {
                                    // An enemy matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._enemyObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live enemy matching both ids is appended in list
                                        // order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._enemyObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //敵の場合
                        if (target_type_id == BATTLE_TARGET_TYPE.AGAINST)
                        {
                            //味方のキャラをセットする
                            for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                            {
                                // For a monster caster, opponents are the player characters
                                // matching both ids.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A player matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // For "12", [P0 attr "1" style "2" hp 1, P1 attr "1" style
                                        // "3"] gives [P0].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.HERO)
                    {
                        // HERO adds index 0 only when both ids match.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.style_type_id == target_org2)
                        {
                            // A matching index 0 that is defeated is left out unless buttle_helper
                            // is set.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // At most one entry, index 0, is added under ALL.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // UNIT adds every live player character matching both ids.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                            {
                                // A player matching both ids that is defeated is left out unless
                                // buttle_helper is set.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                {
                                }
                                else
                                {
                                    // Each live player matching both ids is appended in list
                                    // order.
                                    _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                }
                            }
                        }
                    }

                    //ユニットリーダーの場合
                    if (target_type_id == BATTLE_TARGET_TYPE.UNIT_LEADER)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // UNIT_LEADER adds every live leader matching both ids.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isUnitLeader)
                            {
                                // Only leaders reach this id test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A leader matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live leader matching both ids is appended in list
                                        // order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //神の場合
                    if (target_type_id == BATTLE_TARGET_TYPE.POSSESSION_UNIT)
                    {
                        // POSSESSION_UNIT adds index 0 only when both ids match.
                        if (BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[0]._unitInfo.style_type_id == target_org2)
                        {
                            // A matching index 0 that is defeated is left out unless buttle_helper
                            // is set.
                            if (BattleCharacterManager.Instance._playerObjectList[0]._battleParameter._hp <= 0 && !buttle_helper)
                            {
                            }
                            else
                            {
                                // The list becomes [P0], or stays empty when any test fails.
                                _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[0].gameObject);
                            }
                        }
                    }

                    //友達召喚ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.FRIEND)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // FRIEND adds every live friend matching both ids.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend)
                            {
                                // Only friends reach this id test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A friend matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // Each live friend matching both ids is appended in list
                                        // order.
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }

                    //ユニット属性
                    if (target_type_id == BATTLE_TARGET_TYPE.DECK_UNIT)
                    {
                        //自分のキャラをセットする
                        for (int i = 0; i < BattleCharacterManager.Instance._playerObjectList.Count; i++)
                        {
                            // DECK_UNIT adds every live non-friend player character matching both
                            // ids.
                            if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._isFriend == false)
                            {
                                // Only non-friends reach this id test.
                                if (BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.attribute_id == target_org
                                            && BattleCharacterManager.Instance._playerObjectList[i]._unitInfo.style_type_id == target_org2)
                                {
                                    // A non-friend matching both ids that is defeated is left out
                                    // unless buttle_helper is set.
                                    if (BattleCharacterManager.Instance._playerObjectList[i]._battleParameter._hp <= 0 && !buttle_helper)
                                    {
                                    }
                                    else
                                    {
                                        // For "23", [P0 attr "2" style "3", P1 friend attr "2"
                                        // style "3", P2 attr "2" style "3"], all live, gives [P0,
                                        // P2].
                                        _targetIndexes.Add(BattleCharacterManager.Instance._playerObjectList[i].gameObject);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}

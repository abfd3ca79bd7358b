/*
 * Builds and drives a horizontally scrolling list of the player's decks, one card per entry in the
 * user's deck_list, and picks and submits a recommended three-unit party for the selected deck.
 * Init rebuilds every card and pointer from the user status data, and InitDeck fills each card's
 * unit slots. The left and right buttons, also reached through swipe gestures, move the shared
 * selectObjNo and slide the spring panel by the positions and cost strings that Init cached. The
 * recommend flow runs in this order: RecommendDeckSetConfirm opens the sort panel,
 * RecommendDeckSetDeside runs ThinkRecommendList, then RecommendDeckChangeOk sends the party and
 * IsPartyChangeHttpFin waits for the reply before RecommendDeckChangeFix hands the screen back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Api;
using Extention;
using UnityEngine;
using ButtonManager;
using Helper;

namespace ViewLogic
{
    /// <summary>
    /// Single scene-wide instance, reached by other code through the SingletonMonoBehaviourFast
    /// base; its public and static fields (selectObjNo, _isFlick, isArena, the flags) are shared
    /// state that other views can read or set between calls.
    /// </summary>
    public class DissDeckListView: SingletonMonoBehaviourFast<DissDeckListView>
    {
        /// <summary>
        /// Loads unit and weapon textures into the slot objects from the contents list passed to
        /// InitDeck.
        /// </summary>
        [SerializeField]
        private ContentDownloadEngine _contentDownloadEngine;
        [SerializeField]
        private GameObject _userStatus;
        /// <summary>
        /// Spring-animated panel that holds the deck cards; moving its target to minus a card's x
        /// offset brings that card to the centre.
        /// </summary>
        [SerializeField]
        private SpringPanel _springUiPanel;
        /// <summary>
        /// Parent of one pointer sprite per deck; each pointer is named with its deck_id so
        /// SetSlider and Init can match it to selectObjNo by name.
        /// </summary>
        [SerializeField]
        private Transform _selectPointer;
        /// <summary>
        /// Shows the "Cost sum/max" text of the selected deck.
        /// </summary>
        [SerializeField]
        private UILabel _deckCost;
        [SerializeField]
        private Transform _arrowDeckLeft;
        [SerializeField]
        private Transform _arrowDeckRight;
        /// <summary>
        /// Shown only when the last deck is selected and its number is 8 or more.
        /// </summary>
        [SerializeField]
        private Transform _arenaButton;
        [SerializeField]
        private UILabel _changeBottonLabel;
        /// <summary>
        /// The on/off pairs below show whether the selected deck has attribute_flag or
        /// style_type_flag set to "1"; all four are hidden for deck "8".
        /// </summary>
        [SerializeField]
        private GameObject _onAttribute;
        [SerializeField]
        private GameObject _offAttribute;
        [SerializeField]
        private GameObject _onStyleType;
        [SerializeField]
        private GameObject _offStyleType;
        /// <summary>
        /// Sort panel opened by RecommendDeckSetConfirm; it holds a SortOrderView and is hidden
        /// again by the close and fix handlers.
        /// </summary>
        [SerializeField]
        private GameObject _sortOrderParty;
        /// <summary>
        /// Parent of the deck card objects; cleared and refilled by every Init call.
        /// </summary>
        [SerializeField]
        private Transform _parentObj;
        /// <summary>
        /// Its FingerGestures component is switched off while the recommend sort panel is open, so
        /// swipes cannot change the deck underneath.
        /// </summary>
        [SerializeField]
        private GameObject _gestureObject;

        public int _currentNum = 0;

        /// <summary>
        /// While true, Update stops forcing the hierarchy back onto the "Deck" layer, which lets
        /// the recommend popups run with this object on the "UI" layer.
        /// </summary>
        public bool _isRecommendLayer = false;

        /// <summary>
        /// When true, InitDeck grays each unit image and shows its HP, SP, ATK, DEF and SPD labels;
        /// toggled by ParameterChangeButton.
        /// </summary>
        public bool _displayParamFlag = false;

        /// <summary>
        /// One-based number of the selected deck, compared with deck_id both as a number and as a
        /// string; Init turns 0 into 1.
        /// </summary>
        public int selectObjNo = 1;

        /// <summary>
        /// Cost text per deck, in the order Init builds the cards, so index n belongs to the card
        /// at position n.
        /// </summary>
        private List<string> _costStr = new List<string>();

        /// <summary>
        /// Spring target x per deck in build order; each value is minus the card's offset, so 0,
        /// -300, -600 for the first three cards.
        /// </summary>
        private List<float> _deckPos_x = new List<float>();

        /// <summary>
        /// Horizontal spacing in local units between neighbouring deck cards.
        /// </summary>
        private readonly float _springPoint = 300f;

        /// <summary>
        /// Per-deck scratch arrays of three slots, filled by InitDeck and read back for the same
        /// deck only.
        /// </summary>
        private string[] unitIds;

        private string[] unitImageIds;

        private string[] styleTypeIds;

        private string[] unitLvs;

        private int _loopCount = 0;

        /// <summary>
        /// Unit ids chosen by ThinkRecommendList in pick order; sent with the selected deck id by
        /// RecommendDeckChangeOk. Left empty when no recommendation is found.
        /// </summary>
        public List<string> _recomendtIdList;

        private bool isRecommendSet = false;

        /// <summary>
        /// Set by a swipe and cleared at the end of the left/right handlers; an early return at
        /// either end of the list leaves it as the swipe set it.
        /// </summary>
        public static bool _isFlick;

        /// <summary>
        /// When set before Init, Init selects deck 8 and clears the flag so it applies once.
        /// </summary>
        public static bool isArena;

        /// <summary>
        /// Runs every frame; it is what returns this object to the "Deck" layer after the recommend
        /// popups have put it on "UI".
        /// </summary>
        private void Update()
        {
            // SetAllLayerChange is given this transform, so the layer change covers the hierarchy
            // below it and the check stops matching on later frames.
            if (gameObject.layer == LayerMask.NameToLayer("UI") && _isRecommendLayer == false)
            {
                Helper.LayerManager.SetAllLayerChange(transform, LayerMask.NameToLayer("Deck"));
            }
        }

        /// <summary>
        /// Picks up to three recommended units from the user's unit list and stores their ids in
        /// _recomendtIdList; returns true when at least one id was stored. Units are first sorted
        /// by the chosen key and order, then taken in that order past the filters, and if their
        /// total cost is over the limit the pick is shrunk to two, one, then zero kept units, each
        /// time refilled from the sorted list with units that fit.
        /// </summary>
        private bool ThinkRecommendList()
        {
            // Reset first so a false result never leaves the ids of an earlier recommendation
            // behind.
            _recomendtIdList = new List<string>();
            if(UserStatusViewManager.UserStatusLocalData != null)
            {
                // Sorting below works in place on this list, so the shared local user data keeps
                // the new order after the call.
                var unitList = UserStatusViewManager.UserStatusLocalData.unit_list;
                var retList = new List<Api.UnitInfoEntity.UnitInfo>();
                int totalCost = 0;
                int maxRecommendCharaNum = 3;
                var tmpList = new List<string>();
                // Each comparer parses the string stats and subtracts them: for ATTACK descending,
                // atk 500 against atk 300 gives -200, so the 500 unit comes first. Any other sort
                // state leaves the list in its current order.
                switch (UserStatusSortManager.Instance._unitRecommendState)
                {
                    case ParameterUnitRecommendSortType.ATTACK:
                        if (UserStatusSortManager.Instance._unitRecommendOrder == ParameterSortOrder.ASCENDING)
                        {
                            unitList.Sort((a, b) => int.Parse(a.unit_atk) - int.Parse(b.unit_atk));
                        }
                        else
                        {
                            unitList.Sort((a, b) => int.Parse(b.unit_atk) - int.Parse(a.unit_atk));
                        }
                        break;
                    case ParameterUnitRecommendSortType.LV:
                        if (UserStatusSortManager.Instance._unitRecommendOrder == ParameterSortOrder.ASCENDING)
                        {
                            unitList.Sort((a, b) => int.Parse(a.unit_lv) - int.Parse(b.unit_lv));
                        }
                        else
                        {
                            unitList.Sort((a, b) => int.Parse(b.unit_lv) - int.Parse(a.unit_lv));
                        }
                        break;
                    case ParameterUnitRecommendSortType.RARITY:
                        if (UserStatusSortManager.Instance._unitRecommendOrder == ParameterSortOrder.ASCENDING)
                        {
                            unitList.Sort((a, b) => int.Parse(a.unit_rarity) - int.Parse(b.unit_rarity));
                        }
                        else
                        {
                            unitList.Sort((a, b) => int.Parse(b.unit_rarity) - int.Parse(a.unit_rarity));
                        }
                        break;
                }
                // Counts picks so far; the loop stops right after the third unit is added.
                int charaNum = 1;

                Debug.Log("filter = " + UserStatusSortManager._recommendCharaFilter.ToString());
                foreach (var unit in unitList)
                {
                    // Units with grow_quest_flag "1" are never recommended; the same check heads
                    // every scan below.
                    if (unit.grow_quest_flag == "1")
                    {
                        continue;
                    }

                    // Filter bits: 0x10 skips ATTACK style, 0x20 DEF style, 0x08 KILL style, 0x01
                    // RED, 0x02 GREEN and 0x04 YELLOW attribute. A unit is skipped when it matches
                    // any set bit, so a filter of 0x11 drops every ATTACK unit and every RED unit.
                    // This same chain is repeated in each later scan.
                    if ((UserStatusSortManager._recommendCharaFilter & 0x10) != 0
                        && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.ATTACK)
                    {
                        //タイプがオリフィルターによってブロック
                        continue;
                    }
                    else if ((UserStatusSortManager._recommendCharaFilter & 0x20) != 0
                            && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.DEF)
                    {
                        //属性がフィルターによってブロック
                        continue;
                    }
                    else if ((UserStatusSortManager._recommendCharaFilter & 0x08) != 0
                            && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.KILL)
                    {
                        //タイプがハヤテフィルターによってブロック
                        continue;
                    }
                    else if ((UserStatusSortManager._recommendCharaFilter & 0x01) != 0
                            && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.RED)
                    {
                        //属性がフィルターによってブロック
                        continue;
                    }
                    else if ((UserStatusSortManager._recommendCharaFilter & 0x04) != 0
                            && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.YELLOW)
                    {
                        //属性がフィルターによってブロック
                        continue;
                    }
                    else if ((UserStatusSortManager._recommendCharaFilter & 0x02) != 0
                            && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.GREEN)
                    {
                        //属性がフィルターによってブロック
                        continue;
                    }
                    retList.Add(unit);

                    if (charaNum == maxRecommendCharaNum)
                    {
                        break;
                    }
                    charaNum++;
                }

                // Nothing passed the filters, so no cost fallback is tried.
                if (retList.Count == 0)
                {
                    return false;
                }

                //選ばれたおすすめディズのコストがデッキのコストを超えているか判定（細かい条件はunit_list.Sort()で判定済み）
                int defaultMaxCost = int.Parse(UserStatusViewManager.UserStatusLocalData.deck_list[0].max_cost);
                // Example: picks costing 10, 8 and 7 give 25; with a limit of 20 the fallback
                // below runs, with a limit of 25 the three are kept.
                foreach (Api.UnitInfoEntity.UnitInfo unit in retList)
                {
                    totalCost = totalCost + int.Parse(unit.cost);
                }
                //トータルコストが上限を超えたら別のディズをおすすめリストに追加して来る
                if (totalCost > defaultMaxCost)
                {
                    // Sums the costs of at most the first two picks, since fewer than three
                    // picks can also go over the limit.
                    var lastCost = retList.Take(2).Sum(u => int.Parse(u.cost));
                    // Keeps the first two picks; with fewer than three picks this keeps what there
                    // is.
                    retList = retList.Take(2).ToList();
                    //↑の処理にて、3番目のおすすめ対象を削除しているので、ここでも3番目の要素をリストに入れておじゃまし先を見つけて入れてる処理
                    foreach (Api.UnitInfoEntity.UnitInfo unit in unitList)
                    {
                        if (unit.grow_quest_flag == "1")
                        {
                            continue;
                        }

                        if ((UserStatusSortManager._recommendCharaFilter & 0x10) != 0
                            && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.ATTACK)
                        {
                            //タイプがオリフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x20) != 0
                                && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.DEF)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x08) != 0
                                && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.KILL)
                        {
                            //タイプがハヤテフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x01) != 0
                                && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.RED)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x04) != 0
                                && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.YELLOW)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x02) != 0
                                && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.GREEN)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }

                        //おすすめに入っていたディズのコストと、候補として挙がっててリストに入りたいディズのコストの合計が上限になるかどうかを計算
                        if (!retList.Contains(unit) && Int32.Parse(unit.cost) + lastCost <= defaultMaxCost)
                        {
                            retList.Add(unit);
                            // tmpList is empty on every path that reaches here, so the ids stored
                            // are exactly the kept units in pick order.
                            for (int j = 0; j < retList.Count; j++)
                            {
                                tmpList.Add(retList[j].unit_id);
                            }
                            _recomendtIdList = tmpList;
                            isRecommendSet = true;
                            return true;
                        }
                    }

                    // Drops to the top pick alone; in the example lastCost becomes 10 and the next
                    // search needs two more units costing 10 or less together.
                    lastCost = int.Parse(retList[0].cost);
                    //↑の処理にて、2番目のおすすめ対象を削除しているので、ここでも2番目の要素をリストに入れておじゃましてる処理
                    retList = retList.Take(1).ToList();
                    // The outer unit is tried in sorted order as the second member, so
                    // higher-ranked units are preferred when several pairs fit.
                    foreach (Api.UnitInfoEntity.UnitInfo unit in unitList)
                    {
                        if (unit.grow_quest_flag == "1")
                        {
                            continue;
                        }

                        if ((UserStatusSortManager._recommendCharaFilter & 0x10) != 0
                            && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.ATTACK)
                        {
                            //タイプがオリフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x20) != 0
                                && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.DEF)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x08) != 0
                                && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.KILL)
                        {
                            //タイプがハヤテフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x01) != 0
                                && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.RED)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x04) != 0
                                && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.YELLOW)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x02) != 0
                                && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.GREEN)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }

                        // Nested scan over the same list: tries every other filtered unit that is
                        // not already picked as the partner of the outer unit. The cost is the
                        // square of the list length.
                        foreach (Api.UnitInfoEntity.UnitInfo x in unitList)
                        {
                            if (x.grow_quest_flag == "1")
                            {
                                continue;
                            }

                            if ((UserStatusSortManager._recommendCharaFilter & 0x10) != 0
                                && int.Parse(x.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.ATTACK)
                            {
                                //タイプがオリフィルターによってブロック
                                continue;
                            }
                            else if ((UserStatusSortManager._recommendCharaFilter & 0x20) != 0
                                    && int.Parse(x.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.DEF)
                            {
                                //属性がフィルターによってブロック
                                continue;
                            }
                            else if ((UserStatusSortManager._recommendCharaFilter & 0x08) != 0
                                    && int.Parse(x.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.KILL)
                            {
                                //タイプがハヤテフィルターによってブロック
                                continue;
                            }
                            else if ((UserStatusSortManager._recommendCharaFilter & 0x01) != 0
                                    && int.Parse(x.attribute_id) == (int)ViewLogic.ParameterAttribute.RED)
                            {
                                //属性がフィルターによってブロック
                                continue;
                            }
                            else if ((UserStatusSortManager._recommendCharaFilter & 0x04) != 0
                                    && int.Parse(x.attribute_id) == (int)ViewLogic.ParameterAttribute.YELLOW)
                            {
                                //属性がフィルターによってブロック
                                continue;
                            }
                            else if ((UserStatusSortManager._recommendCharaFilter & 0x02) != 0
                                    && int.Parse(x.attribute_id) == (int)ViewLogic.ParameterAttribute.GREEN)
                            {
                                //属性がフィルターによってブロック
                                continue;
                            }
                            // Both units must differ from each other and from the kept unit; with
                            // a limit of 20 and a kept cost of 10, a pair costing 5 and 4 fits
                            // while 6 and 5 does not.
                            if (unit != x && !retList.Contains(unit) && !retList.Contains(x) && (Int32.Parse(unit.cost) + Int32.Parse(x.cost) + lastCost) <= defaultMaxCost)
                            {
                                retList.Add(unit);
                                retList.Add(x);
                                for (int i = 0; i < retList.Count; i++)
                                {
                                    tmpList.Add(retList[i].unit_id);
                                }
                                _recomendtIdList = tmpList;
                                isRecommendSet = true;
                                return true;
                            }
                        }
                    }
                    // Neither refill fitted, so the kept top pick is dropped as well and a single
                    // unit is searched for from scratch.
                    retList.Clear();
                    lastCost = 0;
                    //↑の処理にて、おすすめ対象を削除しているので、ここで一番高レアのみのリストを作る
                    foreach (Api.UnitInfoEntity.UnitInfo unit in unitList)
                    {
                        if (unit.grow_quest_flag == "1")
                        {
                            continue;
                        }

                        if ((UserStatusSortManager._recommendCharaFilter & 0x10) != 0
                            && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.ATTACK)
                        {
                            //タイプがオリフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x20) != 0
                                && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.DEF)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x08) != 0
                                && int.Parse(unit.unit_style_type_id) == (int)ViewLogic.ParameterStyleType.KILL)
                        {
                            //タイプがハヤテフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x01) != 0
                                && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.RED)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x04) != 0
                                && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.YELLOW)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }
                        else if ((UserStatusSortManager._recommendCharaFilter & 0x02) != 0
                                && int.Parse(unit.attribute_id) == (int)ViewLogic.ParameterAttribute.GREEN)
                        {
                            //属性がフィルターによってブロック
                            continue;
                        }

                        // The first unit that passes the filters and fits becomes the only
                        // recommended unit.
                        if ((Int32.Parse(unit.cost) + lastCost) <= defaultMaxCost)
                        {
                            lastCost = lastCost + int.Parse(unit.cost);
                            retList.Add(unit);
                            tmpList.Add(unit.unit_id);
                            _recomendtIdList = tmpList;
                            isRecommendSet = true;
                            return true;
                        }
                    }
                    // Reached when no unit passes grow_quest_flag and the filters and fits the limit.
                    if (retList.Count == 0)
                    {
                        return false;
                    }

                }
                else
                {
                    // Under the limit: the first picks, up to three, become the recommendation as
                    // they are.
                    for (int i = 0; i < retList.Count; i++)
                    {
                        tmpList.Add(retList[i].unit_id);
                    }
                    _recomendtIdList = tmpList;
                    isRecommendSet = true;
                    return true;
                }
            }

            // Only reached when there is no local user status data.
            return false;
        }

        /// <summary>
        /// Rebuilds the whole deck strip from userStatus.deck_list: clears old cards and pointers,
        /// creates one card and one pointer per deck, refreshes the cached positions and cost
        /// texts, and fills each card through InitDeck. Arrow and arena states are set from the
        /// shared local deck list, so both sources are expected to hold the same decks.
        /// </summary>
        public void Init(Api.UserStatusEntity.UserStatus userStatus)
        {
            _isFlick = false;

            _loopCount = 0;

            if(selectObjNo == 0)
            {
                selectObjNo = 1;
            }

            // Arena return takes priority over any earlier selection and is consumed here.
            if (isArena)
            {
                selectObjNo = 8;
                isArena = false;
            }
            var deckList = UserStatusViewManager.UserStatusLocalData.deck_list;

            // Arrow rule, repeated in both button handlers: first deck hides left, last deck hides
            // right and shows the arena button from deck 8 on, anything else shows both arrows and
            // hides the arena button. With 8 decks and selectObjNo 8 the arena button appears.
            if (_arrowDeckLeft != null && _arrowDeckLeft != null)
            {
                if (selectObjNo == 1)
                {
                    _arrowDeckLeft.gameObject.SetActive(false);
                    _arrowDeckRight.gameObject.SetActive(true);
                    _arenaButton.gameObject.SetActive(false);
                }
                else if (selectObjNo == deckList.Count)
                {
                    _arrowDeckLeft.gameObject.SetActive(true);
                    _arrowDeckRight.gameObject.SetActive(false);
                    if (8 <= selectObjNo)
                    {
                        _arenaButton.gameObject.SetActive(true);
                    }
                }
                else
                {
                    _arrowDeckLeft.gameObject.SetActive(true);
                    _arrowDeckRight.gameObject.SetActive(true);
                    _arenaButton.gameObject.SetActive(false);
                }
            }

            // Resets the panel to the first card; InitDeck moves it again through SetSlider when
            // it reaches the selected deck.
            if (_springUiPanel != null)
            {
                _springUiPanel.target = Vector3.zero;
                _springUiPanel.enabled = true;
            }
            else
            {
                Debug.LogError(" コンポーネントが外れています。 ");
            }

            // Old cards and pointers are removed before new ones are created from the same
            // prefabs.
            for (var i = 0; i < _parentObj.childCount; i++)
            {
                Destroy(_parentObj.GetChild(i).gameObject);
            }

            for (var i = 0; i < _selectPointer.childCount; i++)
            {
                Destroy(_selectPointer.GetChild(i).gameObject);
            }

            var contentList = UserStatusViewManager.UserStatusLocalData.contents_list;
            int objNo = 0;
            _costStr = new List<string>();
            _deckPos_x = new List<float>();
            foreach (var dList in userStatus.deck_list)
            {
                // Card and pointer are loaded from Resources each time; both are named with
                // deck_id, which SetSlider and the button handlers match against selectObjNo.
                var deckParts = Instantiate(Resources.Load("Prefab/Parts/40_DeckListParts")) as GameObject;
                deckParts.transform.parent = _parentObj;
                // Third deck: objNo 2 gives pos_x 600, so the card sits at x 600 and its cached
                // spring target is 600 - 1200 = -600.
                var pos_x = (objNo * _springPoint);
                deckParts.transform.localPosition = new Vector3(pos_x, 0, 0);
                deckParts.transform.localScale = new Vector3(1, 1, 1);
                deckParts.name = dList.deck_id;

                var pointer = Instantiate(Resources.Load("Prefab/Parts/40_Pointer")) as GameObject;
                pointer.transform.parent = _selectPointer;
                pointer.transform.localScale = new Vector3(1, 1, 1);
                pointer.name = dList.deck_id;

                // Cost text for a deck with sum_cost 12 and max_cost 20 reads "Cost 12/20".
                var cost_str = "Cost " + dList.sum_cost.ToString() + "/" + dList.max_cost.ToString();
                _costStr.Add(cost_str);
                _deckPos_x.Add(pos_x - (pos_x * 2));

                InitDeck(dList, contentList, deckParts.transform, cost_str, pos_x - (pos_x * 2));
                objNo++;
            }

            // Highlights the pointer of the selected deck in white and grays the others, matching
            // by name.
            if (_selectPointer != null)
            {
                _selectPointer.GetComponent<UIGrid>(). enabled = true;
                for (var i = 0; i < _selectPointer.childCount; i++)
                {
                    if (_selectPointer.GetChild(i).name == selectObjNo.ToString())
                    {
                        _selectPointer.GetChild(i).GetComponent<UISprite>().color = Color.white;
                    }
                    else
                    {
                        _selectPointer.GetChild(i).GetComponent<UISprite>().color = Color.gray;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the first three child slots of one deck card from that deck's details and, when
        /// the deck is the selected one, moves the panel to it and updates the cost text and flag
        /// indicators. Slot i is read from deck_detail[i] and its first unit_info and weapon_info
        /// entries.
        /// </summary>
        private void InitDeck(Api.DeckEntity.DeckList dList, List<Api.ContentsEntity.Contents> contentsList, Transform deckTransform, string cost_str, float deck_x)
        {
            if (deckTransform != null)
            {
                int index = 0;
                // New arrays per deck, so slots left unset stay null and show as empty below.
                unitIds = new string[3];
                unitImageIds = new string[3];
                styleTypeIds = new string[3];
                unitLvs = new string[3];

                // index counts every unit_info across all details, so slot n holds the n-th unit;
                // values are stored only while index is below the detail count.
                foreach (var dInfo in dList.deck_detail)
                {
                    foreach (var unit in dInfo.unit_info)
                    {
                        if (dList.deck_detail.Count > index)
                        {
                            unitIds.SetValue(unit.unit_id, index);
                            unitImageIds.SetValue(unit.image_id, index);
                            styleTypeIds.SetValue(unit.style_type_id, index);
                            unitLvs.SetValue(unit.unit_lv, index);
                        }
                        index++;
                    }
                }

                if (unitIds.Length > 0)
                {
                    // Only the first three children are treated as unit slots; any further
                    // children of the card are left untouched.
                    for (var i = 0; i < deckTransform.childCount; i++)
                    {
                        if (i > 2)
                        {
                            continue;
                        }
                        // Each slot is hidden while being set up and shown again at the end of its
                        // branch.
                        deckTransform.GetChild(i).gameObject.SetActive(false);
                        deckTransform.GetChild(i).FindChild("AttriBute").gameObject.SetActive(false);
                        var texture = deckTransform.GetChild(i).GetComponent<UITexture>();
                        var sprite = deckTransform.GetChild(i).GetComponent<UISprite>();
                        // Empty slot: blank label, placeholder sprite instead of the texture, no
                        // weapon image and no stats.
                        if (unitIds[i] == null)
                        {
                            deckTransform.GetChild(i).FindChild("Label").GetComponent<UILabel>().text = string.Empty;
                            texture.enabled = false;
                            sprite.enabled = true;
                            var weapon = deckTransform.GetChild(i).FindChild("Weapon").GetComponent<UITexture>();
                            weapon.mainTexture = null;
                            var objParam = deckTransform.GetChild(i).FindChild("ParamList");
                            objParam.gameObject.SetActive(false);

                            deckTransform.GetChild(i).gameObject.SetActive(true);
                            continue;
                        }
                        else
                        {
                            texture.enabled = true;
                            sprite.enabled = false;
                            deckTransform.GetChild(i).name = unitIds[i];

                            // Sprite name joins style and attribute ids, so style 2 and attribute
                            // 1 give "Elements_2_1".
                            var attributeSprite = "Elements_" + dList.deck_detail[i].unit_info[0].style_type_id + "_" + dList.deck_detail[i].unit_info[0].attribute_id;
                            deckTransform.GetChild(i).FindChild("AttriBute").gameObject.SetActive(true);
                            deckTransform.GetChild(i).FindChild("AttriBute").gameObject.GetComponent<UISprite>().spriteName = attributeSprite;

                            const int DECK_THUMAIL_IMAGE_ANCHOR = 372;
                            // The thumbnail file name is the unit's image_id followed by
                            // "_deck.png".
                            _contentDownloadEngine.TexureLoadSet(unitIds[i], DECK_THUMAIL_IMAGE_ANCHOR, contentsList, deckTransform.GetChild(i).gameObject, unitImageIds[i] + "_deck.png");
                            deckTransform.GetChild(i).FindChild("Label").GetComponent<UILabel>().text = "Lv." + unitLvs[i];

                            // Weapon and stats are handled only when the slot's first child is
                            // named "Weapon".
                            if (deckTransform.GetChild(i).GetChild(0).name == "Weapon")
                            {
                                var weapon = deckTransform.GetChild(i).GetChild(0).GetComponent<UITexture>();
                                var sprite_weapon = deckTransform.GetChild(i).GetChild(0).GetComponent<UISprite>();

                                // A weapon_id of "0" means no weapon is equipped; the slot then
                                // shows a blank weapon sprite chosen by the unit's style type.
                                if (dList.deck_detail[i].weapon_info[0].weapon_id != "0")
                                {
                                    const int WEAPON_IMAGE_ANCHOR = 361;
                                    _contentDownloadEngine.TexureLoadSet(dList.deck_detail[i].weapon_info[0].weapon_id, WEAPON_IMAGE_ANCHOR, contentsList, weapon.gameObject, "S");
                                    weapon.enabled = true;
                                    sprite_weapon.enabled = false;
                                }
                                else
                                {
                                    if (styleTypeIds[i] == ((int)ViewLogic.ParameterStyleType.KILL).ToString())
                                    {
                                        sprite_weapon.spriteName = "sword_blank";
                                    }
                                    else if (styleTypeIds[i] == ((int)ViewLogic.ParameterStyleType.ATTACK).ToString())
                                    {
                                        sprite_weapon.spriteName = "arrow_blank";
                                    }
                                    else if (styleTypeIds[i] == ((int)ViewLogic.ParameterStyleType.DEF).ToString())
                                    {
                                        sprite_weapon.spriteName = "rod_blank";
                                    }
                                    weapon.enabled = false;
                                    sprite_weapon.enabled = true;
                                }

                                // Stats mode grays the unit image and fills the stat labels from
                                // the first unit_info of the detail; the other mode restores white
                                // and hides them.
                                if (_displayParamFlag)
                                {
                                    if (deckTransform.GetChild(i).FindChild("ParamList"))
                                    {
                                        deckTransform.GetChild(i).GetComponent<UITexture>().color = Color.gray;
                                        var objParam = deckTransform.GetChild(i).FindChild("ParamList");
                                        objParam.gameObject.SetActive(true);

                                        objParam.FindChild("Hp").FindChild("Label").GetComponent<UILabel>().text = dList.deck_detail[i].unit_info[0].unit_hp;
                                        objParam.FindChild("Sp").FindChild("Label").GetComponent<UILabel>().text = dList.deck_detail[i].unit_info[0].unit_sp;
                                        objParam.FindChild("Atk").FindChild("Label").GetComponent<UILabel>().text = dList.deck_detail[i].unit_info[0].unit_atk;
                                        objParam.FindChild("Def").FindChild("Label").GetComponent<UILabel>().text = dList.deck_detail[i].unit_info[0].unit_def;
                                        objParam.FindChild("Spd").FindChild("Label").GetComponent<UILabel>().text = dList.deck_detail[i].unit_info[0].unit_agi;
                                    }
                                }
                                else
                                {
                                    if (deckTransform.GetChild(i).FindChild("ParamList"))
                                    {
                                        deckTransform.GetChild(i).GetComponent<UITexture>().color = Color.white;
                                        var objParam = deckTransform.GetChild(i).FindChild("ParamList");
                                        objParam.gameObject.SetActive(false);
                                    }
                                }
                            }
                            deckTransform.GetChild(i).gameObject.SetActive(true);
                        }
                    }
                }

                // Only the card of the selected deck drives the shared controls, so they end up
                // showing that deck whatever the build order.
                if (dList.deck_id == selectObjNo.ToString())
                {
                    SetSlider(deck_x, selectObjNo);

                    cost_str = "Cost " + dList.sum_cost.ToString() + "/" + dList.max_cost.ToString();
                    _deckCost.text = cost_str;


                    if (dList.attribute_flag == "1")
                    {
                        _onAttribute.SetActive(true);
                        _offAttribute.SetActive(false);
                    }
                    else
                    {
                        _onAttribute.SetActive(false);
                        _offAttribute.SetActive(true);
                    }

                    if (dList.style_type_flag == "1")
                    {
                        _onStyleType.SetActive(true);
                        _offStyleType.SetActive(false);
                    }
                    else
                    {
                        _onStyleType.SetActive(false);
                        _offStyleType.SetActive(true);
                    }

                    // Deck "8" shows neither indicator pair, whatever its flags are.
                    if (dList.deck_id == "8")
                    {
                        _onAttribute.SetActive(false);
                        _offAttribute.SetActive(false);
                        _onStyleType.SetActive(false);
                        _offStyleType.SetActive(false);
                    }

                }
            }
            else
            {
                Debug.LogError( " コンポーネント外れてんで！コンポーネントアタッチするオブジェクト間違えたらあかん " );
            }
        }

        /// <summary>
        /// Swipe left moves to the next deck and swipe right to the previous, as the content
        /// follows the finger.
        /// </summary>
        private void FingertSwipe(SwipeGesture swipeGesture)
        {
            if (swipeGesture.Selection)
            {
                _isFlick = true;
                if (swipeGesture.Direction == FingerGestures.SwipeDirection.Left)
                {
                    RightButton();
                }
                else if (swipeGesture.Direction == FingerGestures.SwipeDirection.Right)
                {
                    LeftButton();
                }
            }
        }

        /// <summary>
        /// Moves the selection one deck back; at the first deck it stays at 1 and returns before
        /// any sound or view change.
        /// </summary>
        public void LeftButton()
        {
            selectObjNo--;
            if (selectObjNo < 0)
            {
                selectObjNo = 1;
                return;
            }
            else if (selectObjNo == 0)
            {
                selectObjNo = 1;
                return;
            }
            CriSoundManager.sePlayCue(9107);

            // The cached position and cost text are looked up at deck_id - 1, which matches the
            // build order when deck ids run 1, 2, 3 in list order.
            var deckList = UserStatusViewManager.UserStatusLocalData.deck_list;
            foreach (var dList in deckList)
            {
                if (int.Parse(dList.deck_id) == selectObjNo)
                {
                    int index = int.Parse(dList.deck_id) - 1;
                    SetSlider(_deckPos_x[index], selectObjNo);

                    if (_deckCost != null)
                    {
                        _deckCost.text =  _costStr[index];
                    }
                }

                // This arrow check sits inside the loop and runs once per deck, but it depends
                // only on selectObjNo and the deck count, so each pass sets the same state.
                if (selectObjNo == 1)
                {
                    _arrowDeckLeft.gameObject.SetActive(false);
                    _arrowDeckRight.gameObject.SetActive(true);
                    _arenaButton.gameObject.SetActive(false);
                }
                else if (selectObjNo == deckList.Count)
                {
                    _arrowDeckLeft.gameObject.SetActive(true);
                    _arrowDeckRight.gameObject.SetActive(false);
                    if (8 <= selectObjNo)
                    {
                        _arenaButton.gameObject.SetActive(true);
                    }
                }
                else
                {
                    _arrowDeckLeft.gameObject.SetActive(true);
                    _arrowDeckRight.gameObject.SetActive(true);
                    _arenaButton.gameObject.SetActive(false);
                }
            }

            // Same flag indicator rule as in InitDeck, applied to the newly selected deck.
            foreach (var dList in UserStatusViewManager.UserStatusLocalData.deck_list)
            {
                if (dList.deck_id == selectObjNo.ToString())
                {
                    if (dList.attribute_flag == "1")
                    {
                        _onAttribute.SetActive(true);
                        _offAttribute.SetActive(false);
                    }
                    else
                    {
                        _onAttribute.SetActive(false);
                        _offAttribute.SetActive(true);
                    }

                    if (dList.style_type_flag == "1")
                    {
                        _onStyleType.SetActive(true);
                        _offStyleType.SetActive(false);
                    }
                    else
                    {
                        _onStyleType.SetActive(false);
                        _offStyleType.SetActive(true);
                    }

                    if (dList.deck_id == "8")
                    {
                        _onAttribute.SetActive(false);
                        _offAttribute.SetActive(false);
                        _onStyleType.SetActive(false);
                        _offStyleType.SetActive(false);
                    }
                }
            }
            _isFlick = false;
        }

        /// <summary>
        /// Moves the selection one deck forward; past the last deck it is clamped to the deck count
        /// and returns without sound or view change. Nothing happens when the right arrow reference
        /// is unset.
        /// </summary>
        public void RightButton()
        {
            if (_arrowDeckRight != null)
            {
                selectObjNo++;
                var deckList = UserStatusViewManager.UserStatusLocalData.deck_list;
                if (selectObjNo > deckList.Count)
                {
                    selectObjNo = deckList.Count;
                    return;
                }
                CriSoundManager.sePlayCue(9107);

                // Same lookup and arrow rule as LeftButton; with 8 decks, moving from 7 to 8 hides
                // the right arrow and shows the arena button.
                foreach (var dList in deckList)
                {
                    if (int.Parse(dList.deck_id) == selectObjNo)
                    {
                        int index = int.Parse(dList.deck_id) - 1;
                        SetSlider(_deckPos_x[index], selectObjNo);

                        if (_deckCost != null)
                        {
                            _deckCost.text = _costStr[index];
                        }
                    }
                    if (selectObjNo == 1)
                    {
                        _arrowDeckLeft.gameObject.SetActive(false);
                        _arrowDeckRight.gameObject.SetActive(true);
                        _arenaButton.gameObject.SetActive(false);
                    }
                    else if (selectObjNo == deckList.Count)
                    {
                        _arrowDeckLeft.gameObject.SetActive(true);
                        _arrowDeckRight.gameObject.SetActive(false);
                        if (8 <= selectObjNo)
                        {
                            _arenaButton.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        _arrowDeckLeft.gameObject.SetActive(true);
                        _arrowDeckRight.gameObject.SetActive(true);
                        _arenaButton.gameObject.SetActive(false);
                    }
                }

                foreach (var dList in UserStatusViewManager.UserStatusLocalData.deck_list)
                {
                    if (dList.deck_id == selectObjNo.ToString())
                    {
                        if (dList.attribute_flag == "1")
                        {
                            _onAttribute.SetActive(true);
                            _offAttribute.SetActive(false);
                        }
                        else
                        {
                            _onAttribute.SetActive(false);
                            _offAttribute.SetActive(true);
                        }

                        if (dList.style_type_flag == "1")
                        {
                            _onStyleType.SetActive(true);
                            _offStyleType.SetActive(false);
                        }
                        else
                        {
                            _onStyleType.SetActive(false);
                            _offStyleType.SetActive(true);
                        }

                        if (dList.deck_id == "8")
                        {
                            _onAttribute.SetActive(false);
                            _offAttribute.SetActive(false);
                            _onStyleType.SetActive(false);
                            _offStyleType.SetActive(false);
                        }
                    }
                }
            }
            _isFlick = false;
        }

        /// <summary>
        /// Saves the current scene under the before key and the arena scene under the after key,
        /// then goes to the loading scene.
        /// </summary>
        public void ArenaButton()
        {
            CriSoundManager.sePlayCue(9105);
            CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "12_BattleArena");
            SceneManager.NextSceneRedirect("99_Loading");
        }

        /// <summary>
        /// Flips the stats display and rebuilds every card through Init, since slot stats are only
        /// set while a card is built.
        /// </summary>
        public void ParameterChangeButton()
        {
            CriSoundManager.sePlayCue(9105);
            if (_displayParamFlag)
            {
                _displayParamFlag = false;
                Init(UserStatusViewManager.UserStatusLocalData);
            }
            else
            {
                _displayParamFlag = true;
                Init(UserStatusViewManager.UserStatusLocalData);
            }
        }

        /// <summary>
        /// Opens the recommend sort panel with gestures off; the selected sort key and order
        /// indexes are copied into the manager before SortOrderView.Init reads them.
        /// </summary>
        public void RecommendDeckSetConfirm()
        {
            UserStatusSortManager._sortWindowID = UserStatusSortManager.SORT_WINDOW_ID.Recommend;
            _gestureObject.GetComponent<FingerGestures>().enabled = false;
            CriSoundManager.sePlayCue(9105);
            _sortOrderParty.SetActive(true);
            UserStatusSortManager.Instance._unitRecommendState = (ParameterUnitRecommendSortType)UserStatusSortManager._unitRecommendSelected;
            UserStatusSortManager.Instance._unitRecommendOrder = (ParameterSortOrder)UserStatusSortManager._unitRecommendAscDescSelected;
            _sortOrderParty.GetComponent<SortOrderView>().Init(UserStatusSortManager.Instance._unitRecommendState, UserStatusSortManager.Instance._unitRecommendOrder);
        }

        /// <summary>
        /// Cancels the sort panel and gives swipes back.
        /// </summary>
        public void RecommendDeckSetConfirmClose()
        {
            CriSoundManager.sePlayCue(9106);
            _gestureObject.GetComponent<FingerGestures>().enabled = true;
            _sortOrderParty.SetActive(false);
        }

        /// <summary>
        /// Commits the chosen sort key, order and filter, then runs the recommendation. Failure
        /// shows a one-button notice with no callbacks and leaves the panel open; success locks
        /// other input and asks for confirmation, whose buttons call RecommendDeckChangeOk or
        /// RecommendDeckChangeNg by name.
        /// </summary>
        public void RecommendDeckSetDeside()
        {
            UserStatusSortManager.Instance._unitRecommendState = (ParameterUnitRecommendSortType)UserStatusSortManager._unitRecommendSelected;
            UserStatusSortManager.Instance._unitRecommendOrder = (ParameterSortOrder)UserStatusSortManager._unitRecommendAscDescSelected;
            // The filter edited in the panel is kept in _recommendTmpCharaFilter and becomes the
            // active one only here.
            UserStatusSortManager._recommendCharaFilter = UserStatusSortManager._recommendTmpCharaFilter;

            if (!ThinkRecommendList())
            {
                CriSoundManager.sePlayCue(9106);
                NguiPopupHelper popupTmp = new NguiPopupHelper();
                popupTmp.CommonPopUpHelper("デッキ", "その条件のおすすめできるディズは存在しません", gameObject, gameObject, string.Empty, string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                return;
            }
            SingletonMonoBehaviourFast<UserStatusButtonManager>.Instance.LayerHandler(true);
            // Set to "UI" together with _isRecommendLayer so Update does not switch the hierarchy
            // back to "Deck" while the popup is open.
            gameObject.layer = LayerMask.NameToLayer("UI");
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
            _isRecommendLayer = true;
            CriSoundManager.sePlayCue(9105);

            NguiPopupHelper popup = new NguiPopupHelper();

            popup.CommonPopUpHelper("デッキ", "おすすめデッキで編成してもよろしいですか？", this.gameObject, this.gameObject, "RecommendDeckChangeOk", "RecommendDeckChangeNg", "2_PopUp2Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }

        /// <summary>
        /// Sends the selected deck number with the recommended unit ids; the request is polled
        /// through UserPartyChangeApplication's static state in IsPartyChangeHttpFin.
        /// </summary>
        public void RecommendDeckChangeOk()
        {
            _gestureObject.GetComponent<FingerGestures>().enabled = true;
            CriSoundManager.sePlayCue(9101);

            var strDeckId = selectObjNo.ToString();

            new UserPartyChangeApplication(strDeckId, _recomendtIdList);

            StartCoroutine(IsPartyChangeHttpFin());
        }

        /// <summary>
        /// Cancel: input comes back and the popup is closed; the layer is still "UI", so Update
        /// returns the hierarchy to "Deck" on the next frame. The sort panel stays open.
        /// </summary>
        public void RecommendDeckChangeNg()
        {
            CriSoundManager.sePlayCue(9106);
            _isRecommendLayer = false;
            SingletonMonoBehaviourFast<UserStatusButtonManager>.Instance.LayerHandler(false);
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
            NguiPopupHelper popup = new NguiPopupHelper();
            popup.CommonPopUpDestroy();
        }

        /// <summary>
        /// Blocks input behind a loading object until the party change request reports done, then
        /// shows either the error text or a success notice; both notices call
        /// RecommendDeckChangeFix by name.
        /// </summary>
        private IEnumerator IsPartyChangeHttpFin()
        {
            SingletonMonoBehaviourFast<UserStatusButtonManager>.Instance.LayerHandler(true);
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
            var loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
            loadObj.transform.localPosition = new Vector3(0, -20, 0);

            // Yielding a non-yield-instruction value waits one frame, so this polls once per
            // frame.
            while (!UserPartyChangeApplication.isHttpFin())
            {
                yield return UserPartyChangeApplication.isHttpFin();
            }
            // An error reply shows its message instead of the rebuild; its OK gives the screen back.
            if (UserPartyChangeApplication._errorData != null)
            {
                loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
                UserPartyChangeApplication._success = false;
                new NguiPopupHelper().CommonPopUpHelper("デッキ", UserPartyChangeApplication._errorData.errorMsg, gameObject, gameObject, "RecommendDeckChangeFix", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
                yield break;
            }
            //再描写
            var styleTypeId = int.Parse(CommonPlayerPrefs.CommonGetString("mainCharacterStyle"));
            _userStatus.GetComponent<UserStatusView>().Init(UserStatusViewManager.UserStatusLocalData, styleTypeId, false, true);
            loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

            NguiPopupHelper popup = new NguiPopupHelper();
            //編成しましたポップアップ
            popup.CommonPopUpHelper("デッキ", "おすすめデッキに編成しました", gameObject, gameObject, "RecommendDeckChangeFix", string.Empty, "1_PopUp1Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

            // Cleared here as on the error path, before the next request.
            UserPartyChangeApplication._success = false;
        }

        /// <summary>
        /// Final step of the recommend flow: back on the "Deck" layer, input and camera on, popup
        /// and sort panel closed.
        /// </summary>
        public void RecommendDeckChangeFix()
        {
            CriSoundManager.sePlayCue(9105);
            _isRecommendLayer = false;
            gameObject.layer = LayerMask.NameToLayer("Deck");
            SingletonMonoBehaviourFast<UserStatusButtonManager>.Instance.LayerHandler(false);
            GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
            NguiPopupHelper popup = new NguiPopupHelper();
            popup.CommonPopUpDestroy();
            _sortOrderParty.SetActive(false);
        }

        /// <summary>
        /// Points the spring panel at x and highlights the pointer named selectNo; if no pointer
        /// has that name the panel does not move and every pointer turns gray.
        /// </summary>
        private void SetSlider(float x, int selectNo)
        {
            for (var i = 0; i < _selectPointer.childCount; i++)
            {
                if (_selectPointer.GetChild(i).name == selectNo.ToString())
                {
                    _springUiPanel.GetComponent<SpringPanel>().target = new Vector3(x, 0, 0);
                    _springUiPanel.GetComponent<SpringPanel>().enabled = true;
                    _selectPointer.GetChild(i).GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    _selectPointer.GetChild(i).GetComponent<UISprite>().color = Color.gray;
                }
            }
        }
        /// <summary>
        /// Orders units by atk + def + agi, highest first: a sum of 180 against 190 returns 10, so
        /// the 190 unit sorts ahead.
        /// </summary>
        private int CompareByRecommendParam(Api.UnitInfoEntity.UnitInfo a, Api.UnitInfoEntity.UnitInfo b)
        {
            int bParam = int.Parse(b.unit_atk) + int.Parse(b.unit_def) + int.Parse(b.unit_agi);
            int aParam = int.Parse(a.unit_atk) + int.Parse(a.unit_def) + int.Parse(a.unit_agi);
            return bParam - aParam;
        }
    }
}

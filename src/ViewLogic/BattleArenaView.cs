/*
 * Draws the arena home screen from the static arena data held on BattleArenaViewManager: the rank
 * badge, the points or battle rate, the stamina gauge, the recovery time and the deck's unit
 * images. Init does the full first draw. UpdateViewInfo redraws the header, stamina, recovery time
 * and deck, and leaves the rank and score alone. OnChangeScore switches the score label between
 * its two values, and OnBattleStart hands control to the loading scene. Every method reads
 * BattleArenaViewManager._userArenaLocalData directly, so it must be set before any of them runs.
 * Numeric fields arrive as strings and go through int.Parse, which throws on non-numeric text.
 */
using UnityEngine;
using System.Collections.Generic;
using static Api.ContentsEntity;
using static Api.BattleArenaEntity;
using static Api.DeckEntity;
using Helper;

namespace ViewLogic
{
    public class BattleArenaView : SingletonMonoBehaviourFast<BattleArenaView>
    {
        #region enum
        /// <summary>
        /// Values match the numeric string in ArenaInfo.rank, from 1 for SS through 9 for C; Init
        /// compares them after int.Parse.
        /// </summary>
        public enum RankType
        {
            RANK_SS = 1,
            RANK_S = 2,
            RANK_AA = 3,
            RANK_A = 4,
            RANK_BB = 5,
            RANK_B = 6,
            RANK_CCC = 7,
            RANK_CC = 8,
            RANK_C = 9,
        };
        #endregion

        #region serialize
        [SerializeField]
        private GameObject _rank;
        [SerializeField]
        private GameObject _rankSPlayer;
        [SerializeField]
        private GameObject _rankAPlayer;
        [SerializeField]
        private GameObject _score;
        [SerializeField]
        private GameObject _pointTitle;
        [SerializeField]
        private GameObject _battleRate;
        /// <summary>
        /// Slot n (counted from 1) shows the deck detail whose deck_detail_id is n.
        /// </summary>
        [SerializeField]
        private List<GameObject> _deckList;
        /// <summary>
        /// Marker for each deck slot, in the same order as _deckList; entry n-1 belongs to slot n.
        /// </summary>
        [SerializeField]
        private List<GameObject> _UnitLabelList;
        /// <summary>
        /// One gauge segment per stamina point, filled from the front of the list.
        /// </summary>
        [SerializeField]
        private List<GameObject> _staminaList;
        [SerializeField]
        private GameObject _recoveryTime;
        #endregion

        #region public method
        public void Init()
        {
            List<Contents> contents = BattleArenaViewManager._userArenaLocalData.contents_list;
            ArenaInfo arenaInfo = BattleArenaViewManager._userArenaLocalData.arena_info;

            // Both player banners start hidden so that only the one matching the rank below is
            // shown; ranks BB and lower show neither.
            if (_rankSPlayer != null)
            {
                _rankSPlayer.SetActive(false);
            }
            if (_rankAPlayer != null)
            {
                _rankAPlayer.SetActive(false);
            }

            // A rank outside 1 to 9 matches no case, so the sprite keeps whatever it had, though
            // it is still activated below; non-numeric text throws before any case is tried.
            switch (int.Parse(arenaInfo.rank))
            {
                case (int)RankType.RANK_SS:
                    // Height is 53 for every rank; only the width changes from badge to badge.
                    _rank.GetComponent<UISprite>().spriteName = "arena_rank_ss";
                    _rank.GetComponent<UISprite>().width = 90;
                    _rank.GetComponent<UISprite>().height = 53;
                    if (_rankSPlayer != null)
                    {
                        _rankSPlayer.SetActive(true);
                    }
                    break;
                case (int)RankType.RANK_S:
                    _rank.GetComponent<UISprite>().spriteName = "arena_rank_s";
                    _rank.GetComponent<UISprite>().width = 48;
                    _rank.GetComponent<UISprite>().height = 53;
                    if (_rankSPlayer != null)
                    {
                        _rankSPlayer.SetActive(true);
                    }
                    break;
                case (int)RankType.RANK_AA:
                    _rank.GetComponent<UISprite>().spriteName = "arena_rank_aa";
                    _rank.GetComponent<UISprite>().width = 94;
                    _rank.GetComponent<UISprite>().height = 53;
                    if (_rankAPlayer != null)
                    {
                        _rankAPlayer.SetActive(true);
                    }
                    break;
                case (int)RankType.RANK_A:
                    _rank.GetComponent<UISprite>().spriteName = "arena_rank_a";
                    _rank.GetComponent<UISprite>().width = 57;
                    _rank.GetComponent<UISprite>().height = 53;
                    if (_rankAPlayer != null)
                    {
                        _rankAPlayer.SetActive(true);
                    }
                    break;
                case (int)RankType.RANK_BB:
                    _rank.GetComponent<UISprite>().spriteName = "arena_rank_bb";
                    _rank.GetComponent<UISprite>().width = 89;
                    _rank.GetComponent<UISprite>().height = 53;
                    break;
                case (int)RankType.RANK_B:
                    _rank.GetComponent<UISprite>().spriteName = "arena_rank_b";
                    _rank.GetComponent<UISprite>().width = 50;
                    _rank.GetComponent<UISprite>().height = 53;
                    break;
                case (int)RankType.RANK_CCC:
                    _rank.GetComponent<UISprite>().spriteName = "arena_rank_ccc";
                    _rank.GetComponent<UISprite>().width = 104;
                    _rank.GetComponent<UISprite>().height = 53;
                    break;
                case (int)RankType.RANK_CC:
                    _rank.GetComponent<UISprite>().spriteName = "arena_rank_cc";
                    _rank.GetComponent<UISprite>().width = 77;
                    _rank.GetComponent<UISprite>().height = 53;
                    break;
                case (int)RankType.RANK_C:
                    _rank.GetComponent<UISprite>().spriteName = "arena_rank_c";
                    _rank.GetComponent<UISprite>().width = 50;
                    _rank.GetComponent<UISprite>().height = 53;
                    break;
            }

            _rank.SetActive(true);


            // Init always starts with points shown and the point title visible, which is the state
            // OnChangeScore checks.
            _score.GetComponent<UILabel>().text = arenaInfo.point;
            _pointTitle.SetActive(true);
            _battleRate.SetActive(false);

            // Segment i (counted from 1) is on when i <= stamina. With stamina "3" and five
            // segments, the first three are on and the last two are off.
            int loop = 1;
            foreach (GameObject stam in _staminaList)
            {
                if (loop <= int.Parse(arenaInfo.stamina))
                {
                    stam.GetComponent<UISprite>().spriteName = "arena_gauge_on";
                }
                else
                {
                    stam.GetComponent<UISprite>().spriteName = "arena_gauge_off";
                }

                stam.SetActive(true);
                loop++;
            }

            _recoveryTime.GetComponent<UILabel>().text = arenaInfo.recovery_time;

            List<DeckDetail> deckDetail = BattleArenaViewManager._userArenaLocalData.deck_info.deck_detail;

            // All markers are hidden first, so only slots whose unit is found in ng_unit_list end
            // with a visible marker.
            foreach (GameObject unitLabel in _UnitLabelList)
            {
                unitLabel.SetActive(false);
            }

            // count is the deck_detail_id sought for the current slot and goes up only when a
            // match is found, so a missing id leaves later slots searching for that same id.
            int count = 1;
            foreach (GameObject deckObject in _deckList)
            {
                foreach (DeckDetail dtl in deckDetail)
                {
                    if (int.Parse(dtl.deck_detail_id) == count)
                    {
                        UITexture texture = deckObject.GetComponent<UITexture>();

                        // Only the first entry of unit_info is drawn; the image file name is its
                        // image_id followed by "_deck.png".
                        ContentDownloadEngine.Instance.TexureLoadSet(dtl.unit_info[0].unit_id,
                                                                 372,
                                                                 contents,
                                                                 texture.gameObject,
                                                                 dtl.unit_info[0].image_id + "_deck.png");

                        // Marks the slot when its first unit appears in ng_unit_list; the break
                        // stops at the first hit.
                        foreach (UnitInfo unitInfo in arenaInfo.ng_unit_list)
                        {
                            if (unitInfo.unit_id == dtl.unit_info[0].unit_id)
                            {
                                // count - 1 turns the slot number into a list index; if
                                // _UnitLabelList has fewer entries than filled slots, this throws
                                // ArgumentOutOfRangeException.
                                if (_UnitLabelList[count - 1] != null)
                                {
                                    _UnitLabelList[count - 1].SetActive(true);
                                }
                                break;
                            }
                        }
                        count++;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Redraws from the current static data without touching the rank badge or the point and
        /// battle-rate toggle.
        /// </summary>
        public void UpdateViewInfo()
        {
            // The header is rebuilt from the same user_info and use_item that
            // BattleArenaViewManager.Start uses before calling Init.
            SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(BattleArenaViewManager._userArenaLocalData.user_info, BattleArenaViewManager._userArenaLocalData.use_item);

            ArenaInfo arenaInfo = BattleArenaViewManager._userArenaLocalData.arena_info;
            List<Contents> contents = BattleArenaViewManager._userArenaLocalData.contents_list;

            // Same gauge rule as Init: segment i is on when i <= stamina.
            int loop = 1;
            foreach (GameObject stam in _staminaList)
            {
                if (loop <= int.Parse(arenaInfo.stamina))
                {
                    stam.GetComponent<UISprite>().spriteName = "arena_gauge_on";
                }
                else
                {
                    stam.GetComponent<UISprite>().spriteName = "arena_gauge_off";
                }

                stam.SetActive(true);
                loop++;
            }

            _recoveryTime.GetComponent<UILabel>().text = arenaInfo.recovery_time;

            List<DeckDetail> deckDetail = BattleArenaViewManager._userArenaLocalData.deck_info.deck_detail;

            foreach (GameObject unitLabel in _UnitLabelList)
            {
                unitLabel.SetActive(false);
            }

            // Same slot matching as Init, so a texture is requested again for every filled slot.
            int count = 1;
            foreach (GameObject deckObject in _deckList)
            {
                foreach (DeckDetail dtl in deckDetail)
                {
                    if (int.Parse(dtl.deck_detail_id) == count)
                    {
                        UITexture texture = deckObject.GetComponent<UITexture>();

                        ContentDownloadEngine.Instance.TexureLoadSet(dtl.unit_info[0].unit_id,
                                                                 372,
                                                                 contents,
                                                                 texture.gameObject,
                                                                 dtl.unit_info[0].image_id + "_deck.png");

                        foreach (UnitInfo unitInfo in arenaInfo.ng_unit_list)
                        {
                            if (unitInfo.unit_id == dtl.unit_info[0].unit_id)
                            {
                                if (_UnitLabelList[count - 1] != null)
                                {
                                    _UnitLabelList[count - 1].SetActive(true);
                                }
                                break;
                            }
                        }
                        count++;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Switches the score label. Whether the point title is visible tells which value is
        /// showing: when it is hidden the points come back, otherwise battle_rate replaces them and
        /// the titles swap.
        /// </summary>
        public void OnChangeScore()
        {
            ArenaInfo arenaInfo = BattleArenaViewManager._userArenaLocalData.arena_info;

            if (_pointTitle.activeSelf == false)
            {
                _score.GetComponent<UILabel>().text = arenaInfo.point;
                _pointTitle.SetActive(true);
                _battleRate.SetActive(false);
            }
            else
            {
                _score.GetComponent<UILabel>().text = arenaInfo.battle_rate;
                _battleRate.SetActive(true);
                _pointTitle.SetActive(false);
            }
        }

        /// <summary>
        /// バトル開始：ローディング画面がアリーナの開始API（12_ArenaStart）を送ってバトルへ進む
        /// </summary>
        public void OnBattleStart()
        {
            // Sound cue 9105 plays before the scene changes.
            CriSoundManager.sePlayCue(9105);
            // The loading scene is told which scene is being left and which comes next, here
            // 12_ArenaStart; both keys are written before NextSceneRedirect.
            Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "12_ArenaStart");
            SceneManager.NextSceneRedirect("99_Loading");
        }
        #endregion
    }
}

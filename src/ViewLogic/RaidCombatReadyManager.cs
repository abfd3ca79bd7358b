/*
 * Builds the raid combat-ready screen from the battle data held in
 * RaidBossBattleApplication._localData. Init fills the HP, time and participant labels, sets the
 * HP bar shader rate, enables or greys out the retry button, loads the target and background
 * textures from local files, and then calls CreateRankingPanels. CreateRankingPanels destroys
 * previously created rows and rebuilds either the total ranking or the level-grouped ranking,
 * depending on _rankingShowState. Each row starts off to the right and slides in through
 * TweenPositionMove with a staggered delay. Init also reads RaidBossViewManager._raidBossLocalData
 * for the background, so both static data sets must be loaded first.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Api;

namespace ViewLogic
{
    public class RaidCombatReadyManager : SingletonMonoBehaviourFast<RaidCombatReadyManager>
    {   
        #region 変数
        [SerializeField]
        private GameObject _background;
        [SerializeField]
        private GameObject _raidbossImage;
        [SerializeField]
        private GameObject _monsterHP;
        [SerializeField]
        private GameObject _rankingListPanel;
        [SerializeField]
        private GameObject _uiRankingGrid;
        [SerializeField]
        private GameObject _totalrank;
        [SerializeField]
        private GameObject _levelrank;
        [SerializeField]
        private GameObject _detailrank;
        [SerializeField]
        private GameObject _hp;
        [SerializeField]
        private GameObject _retryTime;
        [SerializeField]
        private GameObject _retryButton;
        [SerializeField]
        private GameObject _limitTime;
        [SerializeField]
        private GameObject _activeUser;
        [SerializeField]
        private GameObject _levelGroupBase;
        /// <summary>
        /// Header objects from the level ranking, kept so the next CreateRankingPanels call can
        /// destroy them.
        /// </summary>
        private List<GameObject> _levelGroupList = new List<GameObject>();
        /// <summary>
        /// Every ranking row created by CreateRankingPanels; its non-empty count triggers teardown
        /// of both lists.
        /// </summary>
        private List<GameObject> _rankingPanelList = new List<GameObject>();
        public static string _fileID;
        public static string _monsterID;
        public static string _raidID;
        public bool _battleFinished;
        public bool _allUserEvent;
        public GameObject _allUserEventPanelObject;
        /// <summary>
        /// Holds a RANKING_SHOW_STATE value as an int; CreateRankingPanels switches on it, and any
        /// other value builds no rows.
        /// </summary>
        public int _rankingShowState;
        public bool _rankingCreate;
        private Material _hpBarMaterial;

        public enum RANKING_SHOW_STATE
        {
            TOTAL_RANKING = 0,
            LEVEL_RANKING
        }

        /// <summary>
        /// ターゲットパネル画像のファイルタイプID（ほかのレイド画面と同じ373）
        /// </summary>
        public enum TargetPanelInfo
        {
            /// <summary>
            /// Passed as the string "373" for the type argument of GetTexture.
            /// </summary>
            RaidTargetPanel = 373
        }
        #endregion
        public GameObject GetTotalRankingButton()
        {
            return _totalrank;
        }

        public GameObject GetLevelRankingButton()
        {
            return _levelrank;
        }

        public GameObject GetDetailRankingButton()
        {
            return _detailrank;
        }

        public void Init(bool alluserevent = false)
        {
            _allUserEvent = alluserevent;            
            _monsterID = RaidBossBattleApplication._localData.raid_info.monster_id;
            _raidID = RaidBossBattleApplication._localData.raid_info.raid_id;
            _monsterHP.GetComponent<UILabel>().text = RaidBossBattleApplication._localData.raid_info.monster_hp + " / " + RaidBossBattleApplication._localData.raid_info.monster_max_hp;
            // float.Parse throws if either string is not numeric. For example, hp "250" and max
            // "1000" give 0.25, which becomes the shader's _rate below.
            float hpData = float.Parse(RaidBossBattleApplication._localData.raid_info.monster_hp) / float.Parse(RaidBossBattleApplication._localData.raid_info.monster_max_hp);

            // ボタン位置＆深度修正
            Vector3 position;
            // Depth 2 marks the selected tab. Lowering whichever tab has it and then raising the
            // total tab keeps a single 5-unit lift: if total was selected, it goes -5 then +5 and
            // ends unchanged; if level was selected, level drops back 5 and total rises 5.
            if (GetTotalRankingButton().GetComponent<UISprite>().depth == 2)
            {
                position = GetTotalRankingButton().transform.localPosition;
                position.y -= 5;
                GetTotalRankingButton().transform.localPosition = position;
            }
            if (GetLevelRankingButton().GetComponent<UISprite>().depth == 2)
            {
                position = GetLevelRankingButton().transform.localPosition;
                position.y -= 5;
                GetLevelRankingButton().transform.localPosition = position;
            }
            position = GetTotalRankingButton().transform.localPosition;
            position.y += 5;
            GetTotalRankingButton().transform.localPosition = position;

            //表示状態
            _rankingShowState = (int)RANKING_SHOW_STATE.TOTAL_RANKING;

            //深度
            GetTotalRankingButton().GetComponent<UISprite>().depth = 2;
            GetTotalRankingButton().transform.GetChild(0).GetComponent<UISprite>().depth = 3;
            GetLevelRankingButton().GetComponent<UISprite>().depth = 3;
            GetLevelRankingButton().transform.GetChild(0).GetComponent<UISprite>().depth = 2;

            //HPバー
            _hpBarMaterial = Instantiate(Resources.Load("Material/RaidHpGaugeMaterial")) as Material;
            _hp.GetComponent<UITexture>().material.shader = _hpBarMaterial.shader;
            _hp.GetComponent<UITexture>().material.SetFloat("_rate", hpData);

            // Any battle_status other than "1" marks the battle finished. The retry button is then
            // greyed, and its collider and its first child's collider are disabled.
            if (RaidBossBattleApplication._localData.raid_info.battle_status != "1")
            {
                _battleFinished = true;
                _retryTime.SetActive(false);
                _retryButton.GetComponent<UISprite>().color = Color.grey;
                _retryButton.GetComponent<BoxCollider2D>().enabled = false;
                _retryButton.transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }
            else
            {
                _battleFinished = false;
                _retryTime.SetActive(true);
                _retryButton.GetComponent<UISprite>().color = Color.white;
                _retryButton.GetComponent<BoxCollider2D>().enabled = true;
                _retryButton.transform.GetChild(0).gameObject.GetComponent<BoxCollider2D>().enabled = true;
            }

            // An empty next_battle_time is shown as is; any other value, null included, gets the
            // waiting prefix.
            _retryTime.GetComponent<UILabel>().text = RaidBossBattleApplication._localData.raid_info.next_battle_time;
            if (RaidBossBattleApplication._localData.raid_info.next_battle_time != string.Empty)
            {
                _retryTime.GetComponent<UILabel>().text = "参加可能まで " + RaidBossBattleApplication._localData.raid_info.next_battle_time;
            }
            _limitTime.GetComponent<UILabel>().text = RaidBossBattleApplication._localData.raid_info.last_time;
            _activeUser.GetComponent<UILabel>().text = RaidBossBattleApplication._localData.raid_info.join_count + "人";

            // The all-user-event flag swaps the depth order of the retry button and its first
            // child.
            if (_allUserEvent) 
            {
                _retryButton.GetComponent<UISprite>().depth = 9;
                _retryButton.transform.GetChild(0).gameObject.GetComponent<UISprite>().depth = 10;
            }
            else 
            {
                _retryButton.GetComponent<UISprite>().depth = 10;
                _retryButton.transform.GetChild(0).gameObject.GetComponent<UISprite>().depth = 9;
            }

            // _fileID is static and not assigned here, so it must be set before Init. The contents
            // list comes from RaidBossViewManager in an all-user event and from the battle data
            // otherwise.
            if (_allUserEvent) 
            {
                _raidbossImage.GetComponent<UITexture>().mainTexture = GetTexture(_fileID, ((int)TargetPanelInfo.RaidTargetPanel).ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
            }
            else 
            {
                _raidbossImage.GetComponent<UITexture>().mainTexture = GetTexture(_fileID, ((int)TargetPanelInfo.RaidTargetPanel).ToString(), RaidBossBattleApplication._localData.contents_list, UnitMotionType.RaidTargetPanel.ToString());
            }

            // The background always uses RaidBossViewManager's contents list, whichever branch ran
            // above.
            _background.GetComponent<UITexture>().mainTexture = GetTexture("bg_ready", ((int)TargetPanelInfo.RaidTargetPanel).ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidTargetPanel.ToString());

            //ランキング生成
            _rankingShowState = (int)RANKING_SHOW_STATE.TOTAL_RANKING;
            CreateRankingPanels();

            ButtonManager.RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<RaidCombatReadyManager>().GetTotalRankingButton().GetComponent<UISprite>().depth = 2;
            ButtonManager.RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<RaidCombatReadyManager>().GetTotalRankingButton().transform.GetChild(0).GetComponent<UISprite>().depth = 3;
            
        }
        public void CreateRankingPanels()
        {
            // Destroy in Unity takes effect at the end of the frame, but the lists are cleared at
            // once, so the next build starts with empty tracking.
            if (0 < _rankingPanelList.Count)
            {
                //消す
                foreach (GameObject panel in _rankingPanelList)
                {
                    Destroy(panel);
                }
                _rankingPanelList.Clear();
                foreach (GameObject group in _levelGroupList)
                {
                    Destroy(group);
                }
                _levelGroupList.Clear();
            }

            // Scroll position and spring target go back to the origin so the rebuilt list starts
            // at the top.
            _rankingListPanel.GetComponent<UIScrollView>().SetDragAmount(0.0f, 0.0f,false);
            _rankingListPanel.GetComponent<SpringPanel>().target = new Vector3(0.0f, 0.0f, 0.0f);
            _rankingListPanel.GetComponent<SpringPanel>().enabled = true;

            // Running y offset: each row moves it down 45 and each level header down 32. With
            // three total rows the y values are 0, -45 and -90; in level mode a header sits at 0,
            // its rows at -32 and -77, and the next header at -122.
            int height = 0;
            switch (_rankingShowState)
            {
                case (int)RANKING_SHOW_STATE.TOTAL_RANKING:
                    for (int i = 0, iLen = RaidBossBattleApplication._localData.total_ranking.Count; i < iLen; i++)
                    {
                        GameObject panel = Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidRankingPanel")) as GameObject;
                        panel.transform.parent = _uiRankingGrid.transform;
                        panel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        // Rows start at x 400, off to the right, and TweenPositionMove slides them
                        // to x 0 at the current height.
                        panel.transform.localPosition = new Vector3(400.0f, 0.0f, 0.0f);
                        panel.GetComponent<RaidBossRankingPanel>().Init(RaidBossBattleApplication._localData.total_ranking[i].rank, RaidBossBattleApplication._localData.total_ranking[i].user_name, RaidBossBattleApplication._localData.total_ranking[i].battle_max_damage, RaidBossBattleApplication._localData.total_ranking[i].unit_list);

                        //背景色
                        if (RaidBossBattleApplication._localData.total_ranking[i].user_id == RaidBossBattleApplication._localData.user_id)
                        {
                            panel.transform.GetChild(0).gameObject.SetActive(true);
                        }
                        else
                        {
                            panel.transform.GetChild(0).gameObject.SetActive(false);
                        }
                        // Delays: the first row waits 0.3 s, then 0.2*(i+1) gives 0.4 s for i=1
                        // and 0.6 s for i=2.
                        if (i == 0)
                        {
                            TweenPositionMove(panel, 0.3f, height);
                        }
                        else
                        {
                            TweenPositionMove(panel, 0.2f * (i + 1), height);
                        }
                        _rankingPanelList.Add(panel);
                        height -= 45;
                    }
                    break;
                case (int)RANKING_SHOW_STATE.LEVEL_RANKING:
                    for (int groupCnt = 0, rankingCnt = RaidBossBattleApplication._localData.level_ranking.Count; groupCnt < rankingCnt; groupCnt++)
                    {
                        //見出し
                        GameObject headerField = Instantiate(_levelGroupBase) as GameObject;
                        headerField.transform.parent = _uiRankingGrid.transform;
                        headerField.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        headerField.transform.localPosition = new Vector3(0.0f, height, 0.0f);
                        headerField.transform.GetChild(0).gameObject.GetComponent<UILabel>().text = "LEVEL" + RaidBossBattleApplication._localData.level_ranking[groupCnt].level_group;
                        _levelGroupList.Add(headerField);
                        height -= 32;

                        //各パネル
                        for (int i = 0, iLen = RaidBossBattleApplication._localData.level_ranking[groupCnt].user_list.Count; i < iLen; i++)
                        {
                            GameObject panel = Instantiate(Resources.Load("Prefab/UseBasePrefab/RaidRankingPanel")) as GameObject;
                            panel.transform.parent = _uiRankingGrid.transform;
                            panel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                            panel.transform.localPosition = new Vector3(400.0f, 0.0f, 0.0f);
                            panel.GetComponent<RaidBossRankingPanel>().Init(RaidBossBattleApplication._localData.level_ranking[groupCnt].user_list[i].rank, RaidBossBattleApplication._localData.level_ranking[groupCnt].user_list[i].user_name, RaidBossBattleApplication._localData.level_ranking[groupCnt].user_list[i].battle_max_damage, RaidBossBattleApplication._localData.level_ranking[groupCnt].user_list[i].unit_list);

                            //背景色
                            if (RaidBossBattleApplication._localData.level_ranking[groupCnt].user_list[i].user_id == RaidBossBattleApplication._localData.user_id)
                            {
                                panel.transform.GetChild(0).gameObject.SetActive(true);
                            }
                            else
                            {
                                panel.transform.GetChild(0).gameObject.SetActive(false);
                            }
                            if (groupCnt == 0 && i == 0)
                            {
                                TweenPositionMove(panel, 0.3f, height);
                            }
                            else
                            {
                                // Delay is 0.2*(groupCnt*i+1): every row of group 0 after the
                                // first waits 0.2 s, in group 1 row i=0 waits 0.2 s, and row i=2
                                // waits 0.6 s.
                                TweenPositionMove(panel, 0.2f * (groupCnt * i + 1), height);
                            }
                            height -= 45;
                            _rankingPanelList.Add(panel);
                        }
                    }
                    break;
                default:
                    break;
            }
        }


        #region メソッド


        /// <summary>
        /// ローカルファイルからテクスチャを読み込む処理
        /// </summary>
        private Texture GetTexture(string fileName, string type, List<Api.ContentsEntity.Contents> contentsList, string motionType)
        {
            // ローカルファイルパスの取得
            string filePath = ContentsHandler.CriLocalFilePath(fileName, type, contentsList, motionType);
            // An empty path logs the file name and returns null, so the caller's mainTexture
            // becomes null.
            if (filePath == string.Empty)
            {
                Debug.Log("targetpanel loadCancel = " + fileName);
                return null;
            }

            // The 4x4 size is only a starting point; LoadImage replaces it with the decoded
            // image's dimensions.
            Texture2D texture_01 = new Texture2D(4, 4, TextureFormatHelper.TextureFormat(), false, false);
            // ファイルの読み込み、Texture2Dへの設定
            byte[] bytes = ContentsHandler.GetBinaryLocalLoad(filePath);
            texture_01.LoadImage(bytes);
            // Apply(true, true) updates mipmaps and then makes the texture no longer readable from
            // script.
            texture_01.Apply(true, true);
            return texture_01;
        }

        #endregion

        #region Tween処理

        /// <summary>
        /// 指定タイミングでTweenPositionによる動きを付ける処理
        /// </summary>
        private void TweenPositionMove(GameObject targetG, float delayTime, float posy)
        {
            TweenPosition tween = targetG.GetComponent<TweenPosition>();
            // Without a TweenPosition component the row stays where the caller placed it, at x
            // 400.
            if (tween == null)
            {
                return;
            }
            // The row is moved to x 400 while keeping its current y and z, and the tween runs from
            // (400, posy) to (0, posy) over 0.2 s after delayTime.
            float width = 400.0f;
            targetG.transform.localPosition = new Vector3(width, targetG.transform.localPosition.y, targetG.transform.localPosition.z);
            tween.from = new Vector3(targetG.transform.localPosition.x, posy, 0.0f);
            tween.to = new Vector3(0.0f, posy, 0.0f);
            tween.value = new Vector3(width, posy, 0.0f);
            tween.duration = 0.2f;
            tween.delay = delayTime;
            // Begin is given the same duration and end point that were just stored on the
            // component.
            TweenPosition.Begin(targetG, tween.duration, tween.to);
        }
        #endregion
    }
}

/*
 * Fills the chapter select scroll list from UserQuestLocalData. OnEnable clears the old buttons.
 * Init sorts chapter_info into descending chapter id order and sets the header texture for the
 * stored chapter. It then creates one MapSelectButton panel per chapter and slides each into its
 * row with a staggered tween from TweenPositionMove. CURRENT_CHAPTER_ID decides which button is
 * initialized as the current one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Extention;
using Helper;
using Api;


namespace ViewLogic
{
    public class MapSelectView : SingletonMonoBehaviourFast<MapSelectView>
    {
        [SerializeField]
        private GameObject _scrollViewPanel;

        [SerializeField]
        private GameObject _scrollList;

        [SerializeField]
        private GameObject _headerBanner;

        [SerializeField]
        private GameObject _headerTitle;



        private float _gridHeight;
        /// <summary>
        /// Counts the panels created in the current Init and drives both the row offset and the
        /// tween delay. Init resets it and _gridHeight to 0.
        /// </summary>
        private float _i = 1f;

        /// <summary>
        /// Stagger divisor: with the default of 4, panel n starts n / 4 seconds late.
        /// </summary>
        public float _adustAnimationModal = 4f;

        // ボタン配置グリッドの高さ調整
        private float _gridBaseHeight = -40f;

        public void OnEnable()
        {
            // データないときの処理
            if (MainQuestViewManager.UserQuestLocalData == null)
            {
                // Missing data is only logged here. Init reads UserQuestLocalData directly, so the
                // data must be loaded before it runs.
                Debug.LogError("データがなーい");
            }

            // スクロールビュー内のオブジェクト初期化
            if (_scrollList != null && _scrollList.transform.childCount > 0)
            {
                // Destroy takes effect at the end of the frame, so childCount stays constant
                // during this loop and every child is removed.
                for (int i = 0; i < _scrollList.transform.childCount; i++)
                {
                    Destroy(_scrollList.transform.GetChild(i).gameObject);
                }
            }
        }

        public void Init()
        {
            _gridHeight = 0;
            _i = 0;


            if (MainQuestViewManager.UserQuestLocalData.chapter_info.Count > 0)
            {


                // This list is the same object as UserQuestLocalData.chapter_info, so the sort
                // below also reorders the shared data.
                List<QuestInfoEntity.ChapterInfo> sortNullLiset = MainQuestViewManager.UserQuestLocalData.chapter_info;
                // ヘッダー画像取得
                Texture2D popTexture = ContentsHandler.UnitTextueMaterial(
                        "ChapterSelectBg_" + CommonPlayerPrefs.CommonGetString("CURRENT_CHAPTER_ID"),
                        "321",
                        MainQuestViewManager.UserQuestLocalData.contents_list
                        );
                        

                // ヘッダー画像設定
                if (popTexture != null)
                {
                    _headerBanner.GetComponent<UITexture>().mainTexture = popTexture;
                }

                // 並び替え
                for (int i = 0; i < sortNullLiset.Count; i++)
                {
                    // Each pair is swapped when element i has the larger parsed id, which leaves
                    // the list in descending order. For example, ids 1, 3, 2 become 3, 2, 1.
                    // Because the ids are parsed as numbers, "10" sorts above "9".
                    for (int j = 0; j < sortNullLiset.Count; j++)
                    {
                        if (int.Parse(sortNullLiset[i].chapter_id) > int.Parse(sortNullLiset[j].chapter_id))
                        {
                            var tmp = sortNullLiset[j];
                            sortNullLiset[j] = sortNullLiset[i];
                            sortNullLiset[i] = tmp;
                        }
                    }
                }

                // スプリングパネルで今表示されている位置にスクロールビューを抑える
                _scrollViewPanel.GetComponent<SpringPanel>().target = new Vector3(0f,0f,0f);
                // Pins the scroll view at the origin before the new rows are added.
                _scrollViewPanel.GetComponent<SpringPanel>().enabled = true;

                foreach (QuestInfoEntity.ChapterInfo ci in sortNullLiset)
                {
                    // ボタン配置
                    GameObject _UiParent = Instantiate(Resources.Load("Prefab/ScrollView/10_MapSelectPanel"), Vector3.zero, Quaternion.identity) as GameObject;
                    _UiParent.name = ci.chapter_id;
                    Transform _uiTransform = _UiParent.transform;
                    _uiTransform.parent = _scrollList.transform;
                    _uiTransform.localScale = new Vector3(1f, 1f, 1f);
                    _uiTransform.localPosition = new Vector3(-400f, 0, 0);
                    // Matches by position, not by chapter_id. Row _i is marked current when the
                    // stored id equals Count minus _i. For example, with three chapters and stored
                    // id "2", the second row (_i 1) is marked, which holds id 2 when the ids run
                    // from 1 to Count.
                    if (int.Parse(CommonPlayerPrefs.CommonGetString("CURRENT_CHAPTER_ID")) - 1 == sortNullLiset.Count - 1 - _i)
                    {
                        _UiParent.gameObject.GetComponent<ButtonManager.MapSelectButton>().Init(ci, true);
                    }
                    else
                    {
                        _UiParent.gameObject.GetComponent<ButtonManager.MapSelectButton>().Init(ci, false);
                    }
                    // アニメーションフレーム調整
                    float _delayTime = _i / _adustAnimationModal;
                    // アニメーション先の値計算
                    float _gridHeightCal = _gridBaseHeight + _gridHeight - _scrollList.GetComponent<UIGrid>().cellHeight * _i;
                    if (_i == 0)
                    {
                        _gridHeightCal = _gridBaseHeight;
                    }
                    TweenPositionMove(_UiParent, _delayTime, _gridHeightCal);
                    _i = _i + 1;
                }
                if (_scrollViewPanel != null)
                {
                    _scrollViewPanel.GetComponent<UIScrollView>().SetDragAmount(0,0, false);
                    _scrollViewPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
                    // Resets the drag amount, position and clip offset once all rows are placed.
                    _scrollViewPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0f, -75f);
                }
            }
        }


        // TweenPositionを使用したアニメーションだよ
        // targetG: アニメーション対象
        // delayTime: 待ち時間
        // gridHeight: 移動先の高さ
        private void TweenPositionMove(GameObject targetG, float delayTime, float gridHeight)
        {

            TweenPosition _tweenPosition = targetG.GetComponent<TweenPosition>();
            if (_tweenPosition == null)
            {
                return;
            }

            // The tween runs from the panel's current x (-400 from creation) at its final height
            // to x 0, so each panel slides in sideways. Begin then plays it over 0.5 seconds. A
            // panel without a TweenPosition is left where it was placed.
            _tweenPosition.from = new Vector3(targetG.transform.localPosition.x, gridHeight, 0f);
            _tweenPosition.to = new Vector3(0f, gridHeight, 0f);
            _tweenPosition.value = new Vector3(targetG.transform.localPosition.x, gridHeight, 0f);
            _tweenPosition.delay = delayTime;

            TweenPosition.Begin(targetG, 0.5f, new Vector3(0f, gridHeight, 0f));
        }
    }
}

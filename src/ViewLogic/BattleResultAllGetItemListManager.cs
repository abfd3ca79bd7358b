/*
 * Shows the reward panels on the result screen of either the battle scene or the story board
 * scene, choosing the reward source by the loaded scene name. Init turns on the overlay objects,
 * creates one panel prefab per reward under a shared parent, and stacks the panels from top to
 * bottom. Close only hides the overlay again and leaves the created panels in place. With several
 * rewards, TweenPositionMove slides each panel in, staggered by how many panels _ItemList already
 * holds; a single reward plays the prefab's Animator instead.
 */
namespace ViewLogic
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// BattleResultAllGetItemListManager
    /// </summary>
    public class BattleResultAllGetItemListManager : SingletonMonoBehaviourFast<BattleResultAllGetItemListManager>
    {
        /// <summary>
        /// Each panel is parented to this object, and this object's own parent is the container
        /// that is shown and hidden with the list.
        /// </summary>
        [SerializeField] private GameObject                   _itemListParentObject;
        /// <summary>
        /// This object and the next panel are shown together with the list in Init and hidden again
        /// in Close.
        /// </summary>
        [SerializeField] private GameObject                   _collisionQuad;
        [SerializeField] private GameObject                   _nextPanel;
        
        /// <summary>
        /// Each created panel is added here, and its count at that moment sets the panel's slide
        /// delay and target height. This class never clears the list.
        /// </summary>
        private                  List<GameObject>             _ItemList = new List<GameObject>();
        /// <summary>
        /// Set on the first battle-scene build, so later battle Init calls show the overlay again
        /// without creating new panels.
        /// </summary>
        private                  bool                         _GetMaterialListAlreadyPrepare
            = false;

        /// <summary>
        /// Returns true only when the loaded scene is one of the two handled names and its reward
        /// list is non-null and non-empty; otherwise nothing is turned on and false is returned.
        /// </summary>
        public bool Init()
        {
            bool isFirst = false;
            if (Application.loadedLevelName == "04_Battle")
            {
                if (Api.QuestDungeonEndApplication._localData.reward_list != null
                    && Api.QuestDungeonEndApplication._localData.reward_list
                          .Count > 0)
                {
                    isFirst                                         = true;
                    _collisionQuad.SetActive(true);
                    _itemListParentObject.transform.parent.gameObject.SetActive(true);
                    _nextPanel.SetActive(true);
                    CriSoundManager.sePlayCue(9511);

                    // The overlay above is turned on at every call, but in the battle scene panels
                    // are built only once, because Close hides the panels rather than destroying
                    // them.
                    if (_GetMaterialListAlreadyPrepare == false)
                    {
                        _GetMaterialListAlreadyPrepare = true;

                        // The starting height rises with the reward count, so a longer list begins
                        // higher. For example, 3 rewards start at -170 + 90 = -80, and the 60-unit
                        // step below places the panels at -80, -140 and -200.
                        float gridHeight =
                            -170 + Api.QuestDungeonEndApplication._localData
                                    .reward_list.Count * 30;
                        foreach (Api.QuestDungeonEndEntity.RewardList rewardList
                                     in Api.QuestDungeonEndApplication
                                         ._localData.reward_list)
                        {
                            // Resources.Load returns a plain Object, so the as-cast gives the
                            // GameObject that the following calls use.
                            var itemGameObject = Instantiate(Resources.Load(
                                "Prefab/UseBasePrefab/BattleResultGetItemPanelObject")) as GameObject;

                            itemGameObject.GetComponent<BattleResultGetItemPanel>()
                                .Init(rewardList);

                            // Assigning transform.parent keeps the world transform, which is why
                            // scale and local position are reset right after.
                            itemGameObject.transform.parent = _itemListParentObject
                               .transform;
                            itemGameObject.transform.localScale = new Vector3(
                                1.0f,
                                1.0f,
                                1.0f);
                            itemGameObject.transform.localPosition
                                                   = new Vector3(
                                                       0.0f,
                                                       gridHeight,
                                                       0.0f);
                            
                            gridHeight -= 60;
                            
                            // A single reward plays the prefab's Animator; with more rewards the
                            // tween moves each panel in instead.
                            if (Api.QuestDungeonEndApplication._localData
                                .reward_list
                                .Count
                                == 1)
                            {
                                itemGameObject.GetComponent<Animator>()
                                    .enabled
                                    = true;
                            }
                            else
                            {
                                // The first panel gets delay 0 and height -70, the second 0.4 and
                                // -140, and the third 0.8 and -210. The tween target heights
                                // therefore step by 70 rather than the 60-unit layout above.
                                TweenPositionMove(
                                    itemGameObject,
                                    _ItemList
                                       .Count
                                    * 0.4f,
                                    -(_ItemList
                                          .Count
                                      + 1)
                                    * 70);
                            }

                            _ItemList
                               .Add(
                                    itemGameObject);
                        }
                    }
                }
            }
            else if (Application.loadedLevelName == "02_StoryBoard")
            {
                // This branch mirrors the battle branch but reads the story board's reward data.
                // Panel creation here is not wrapped in the prepare flag, so it runs on each call
                // that finds rewards.
                if (ScenarioManager.StoryBoardLocalData.reward_list !=
                    null &&
                    ScenarioManager.StoryBoardLocalData.reward_list
                        .Count > 0)
                {
                    isFirst = true;
                    CriSoundManager.sePlayCue(
                        9511);
                    _collisionQuad
                       .SetActive(
                            true);
                    _itemListParentObject.transform.parent.gameObject.SetActive(true);
                    _nextPanel
                       .SetActive(
                            true);

                    // Uses the same layout formula as the battle branch: the start is raised 30
                    // per reward and each panel steps down 60.
                    float gridHeight =
                        -170 +
                        ScenarioManager.StoryBoardLocalData.reward_list
                            .Count * 30;
                    foreach (Api.StoryBoardEntity.RewardList
                                 rewardList in
                             ScenarioManager.StoryBoardLocalData
                                 .reward_list)
                    {
                        var itemGameObject = Instantiate(Resources.Load(
                                "Prefab/UseBasePrefab/BattleResultGetItemPanelObject")) as
                            GameObject;

                        itemGameObject
                           .GetComponent<
                                BattleResultGetItemPanel>()
                           .Init(
                                rewardList);

                        itemGameObject
                           .transform
                           .parent
                                   = _itemListParentObject.transform;
                        itemGameObject
                           .transform
                           .localScale = new Vector3(
                                1.0f,
                                1.0f,
                                1.0f);
                        itemGameObject
                           .transform
                           .localPosition
                                   = new Vector3(
                                       0.0f,
                                       gridHeight,
                                       0.0f);

                        gridHeight
                            -= 60;
                        if (ScenarioManager
                                .StoryBoardLocalData
                                .reward_list
                                .Count
                            == 1)
                        {
                            itemGameObject
                               .GetComponent<Animator>().enabled
                                    = true;
                        }
                        else
                        {
                            TweenPositionMove(
                                itemGameObject,
                                _ItemList
                                   .Count
                                * 0.4f,
                                -(_ItemList
                                      .Count
                                  + 1)
                                * 70);
                        }

                        _ItemList
                           .Add(
                                itemGameObject);
                    }
                }
            }

            return isFirst;
        }

        /// <summary>
        /// The instantiated panels stay under their parent and in _ItemList, so a later battle Init
        /// can show them again without rebuilding.
        /// </summary>
        public void Close() {
            
            _itemListParentObject.transform.parent.gameObject.SetActive(false);
            _collisionQuad.SetActive(false);
            _nextPanel
                .SetActive(false);
            
        }

        /// <summary>
        /// Replaces the panel's layout position from Init with a slide-in from the left at the
        /// given height, starting after the given delay.
        /// </summary>
        private void TweenPositionMove(
            GameObject targetG,
            float      delayTime,
            float      gridHeight)
        {
            var tweenPosition =
                targetG.GetComponent<TweenPosition>();
            // A panel without a TweenPosition component keeps the position that Init gave it.
            if (tweenPosition == null)
            {
                return;
            }

            // The tween runs from x -3000 to x 0, and its current value is set to x -1500, all at
            // the same height.
            tweenPosition.from = new Vector3(
                -3000.0f,
                gridHeight,
                0.0f);
            tweenPosition.to = new Vector3(
                0.0f,
                gridHeight,
                0.0f);
            tweenPosition.value = new Vector3(
                -1500.0f,
                gridHeight,
                0.0f);
            tweenPosition.delay = delayTime;
            // Starts a 0.5-second tween that moves the panel to x 0 at the given height.
            TweenPosition.Begin(
                targetG,
                0.5f,
                new Vector3(
                    0.0f,
                    gridHeight,
                    0.0f));
        }
    }
}

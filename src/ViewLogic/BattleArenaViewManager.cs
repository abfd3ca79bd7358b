/*
 * Entry point of the arena scene. Start checks the static UserBattleArena data, and when it is
 * missing it sends control to the loading scene. Otherwise it starts the music, builds the header
 * and the arena view, hides the loading animation and starts the tutorial.
 */
using UnityEngine;
using System.Collections;
using Extention;
using static Api.BattleArenaEntity;

namespace ViewLogic
{
    public class BattleArenaViewManager : SingletonMonoBehaviourFast<BattleArenaViewManager>
    {
        #region SerializeField
        [SerializeField] private GameObject _loadingAnimation;
        #endregion

        #region Static Field
        /// <summary>
        /// Read in every method of BattleArenaView. Because it is static it survives scene changes,
        /// and it stays null until something assigns it.
        /// </summary>
        public static UserBattleArena _userArenaLocalData;
        #endregion

        #region Unity method

        IEnumerator Start()
        {
            // Without data nothing can be drawn, so both queue keys are set to this scene's name
            // and control goes to 99_Loading; yield break ends Start so nothing below runs.
            if (_userArenaLocalData == null)
            {
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
                SceneManager.NextSceneRedirect("99_Loading");
                yield break;
            }

            CriSoundManager.bgmPlayCue("bgm_50001");

            // Header and view are built only after the null check because both read
            // _userArenaLocalData.
            SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(_userArenaLocalData.user_info, _userArenaLocalData.use_item);
            SingletonMonoBehaviourFast<BattleArenaView>.Instance.Init();

            if (_loadingAnimation != null)
            {
                _loadingAnimation.SetActive(false);
            }

            SingletonMonoBehaviourFast<TutorialArenaViewManager>.Instance.Init();

            yield return null;
        }

        /// <summary>
        /// Reads the saved data under "user_battle_arena", yields one frame at a time while it is
        /// null, then yields the loaded object.
        /// </summary>
        IEnumerator UserBattleArenaLoad()
        {
            _userArenaLocalData = BattleArenaPrefs.Load<UserBattleArena>("user_battle_arena");
            while (_userArenaLocalData == null)
            {
                yield return !(_userArenaLocalData == null);
            }
            yield return _userArenaLocalData;
        }
        #endregion
    }
}

/*
 * Sets up the raid event screen once it starts, gated on the shared static raid data. If that data
 * is missing, it saves the current scene name under two PlayerPrefs keys and redirects to the
 * loading scene. If the start application holds error code "1200", it hands off to the raid button
 * manager and stops. Otherwise it starts the BGM, builds the header from the stored user and item
 * data, initialises the raid and tutorial views, and hides the loading animation.
 */
using Api;
using Extention;
using Helper;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
    /// <summary>
    /// レイドイベント画面の描画制御を行うクラスです。
    /// </summary>
    public class RaidBossViewManager : SingletonMonoBehaviourFast<RaidBossViewManager>
    {
        #region 変数
        [SerializeField]
        private GameObject _loadingAnimation;

        /// <summary>
        /// Static and shared across scenes; RaidCombatReadyManager also reads its contents_list, so
        /// it must be loaded before that screen's Init runs.
        /// </summary>
        public static Api.RaidBossEntity.RaidBossMain _raidBossLocalData;
        #endregion


        private IEnumerator Start()
        {
            // With no raid data nothing below can be built. Both queue keys receive the current
            // scene name before the redirect, and yield break ends the coroutine so no view setup
            // runs.
            if (_raidBossLocalData == null) 
            {                
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
                SceneManager.NextSceneRedirect("99_Loading");
                yield break;
            }

            if (RaidBossStartApplication._errorData != null)
            {
                if (RaidBossStartApplication._errorData.errorCode == "1200")
                {
                    //http通信エラーだったので終了判定する
                    SingletonMonoBehaviourFast<ButtonManager.RaidBossButtonManager>.Instance.isHttpRaidBossBattleFin();
                    // Clearing the code keeps a later Start from taking this branch again for the
                    // same stored error.
                    RaidBossStartApplication._errorData.errorCode = null;
                    yield break;
                }
            }

            CriSoundManager.bgmPlayCue("bgm_80001");
            SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(_raidBossLocalData.user_info, _raidBossLocalData.use_item);
            SingletonMonoBehaviourFast<RaidBossView>.Instance.Init();
            if (_loadingAnimation != null)
            {
                _loadingAnimation.SetActive(false);
            }

            SingletonMonoBehaviourFast<TutorialRaidViewManager>.Instance.Init();


            yield return null;
        }


        private IEnumerator RaidLoad()
        {
            // The loaded value is stored in the shared static, so Start and other screens read the
            // same object.
            _raidBossLocalData = RaidBossPrefs.RaidBossLoad<Api.RaidBossEntity.RaidBossMain>("user_raid");

            while (_raidBossLocalData == null)
            {
                yield return !(_raidBossLocalData == null);
            }

            yield return _raidBossLocalData;
        }
    }
}

/*
 * Entry point of the user status screen. Start needs the static UserStatusLocalData already
 * filled; without it the current scene is queued and the app goes to the loading scene. With data,
 * it records the main character style, caches the accessory list and starts the screen's music. It
 * then initialises the status view and header, hides the loading animation, resets the accessory
 * favourite and ignore maps, and starts the tutorial if one exists. Other classes read the static
 * data and maps directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Extention;

namespace ViewLogic
{
    public class UserStatusViewManager : SingletonMonoBehaviourFast<UserStatusViewManager>
    {
        [SerializeField] private GameObject _loadingAnimation;
        [SerializeField] private UserStatusView _userStatusView;

        #region アクセサリー用

        [SerializeField]
        private List<Transform> _initNguiObj = new List<Transform>();

        [SerializeField] private GameObject _accessary;
        [SerializeField] private GameObject _accessaryEquipment;
        [SerializeField] private GameObject _accessarySell;
        [SerializeField] private Transform _camera;

        #endregion

        /// <summary>
        /// Shared status data read by UserStatusView and UserStatusWeaponDetailView; both assume it
        /// is non-null.
        /// </summary>
        public static Api.UserStatusEntity.UserStatus UserStatusLocalData;
        public static string _showRegistGameObject;
        public List<Api.UserStatusEntity.AccessoryInfo> _cacheAcInfo;

        /// <summary>
        /// Static maps keyed by string; Start replaces both with empty maps each time the screen
        /// opens.
        /// </summary>
        public static Dictionary<string, string> _favoriteAccessoryIds = new Dictionary<string, string>();
        public static Dictionary<string, string> _ignoreAccessoryIds = new Dictionary<string, string>();

        IEnumerator Start()
        {
            SingletonMonoBehaviourFast<Helper.FooterLightRender>.Instance.Init();

            if (UserStatusLocalData == null)
            {
                CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
                CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY",
                                                  Application.loadedLevelName);
                // yield break ends Start here, so none of the setup below runs without data.
                SceneManager.NextSceneRedirect("99_Loading");
                yield break;
            }

            // The raw style ID from the first unit is saved, then saved again below after int
            // parsing, so "02" ends up stored as "2".
            CommonPlayerPrefs.CommonSetString("mainCharacterStyle",
                                              UserStatusLocalData.unit_list[0].unit_style_type_id);
            CommonPlayerPrefs.CommonFlush();

            // Keeps this instance's reference to the accessory list as loaded at startup.
            this._cacheAcInfo = UserStatusLocalData.accessory_info;

            CriSoundManager.bgmPlayCue("bgm_30001");

            if (this._userStatusView != null)
            {
                int styleTypeId = int.Parse(UserStatusLocalData.unit_list[0].unit_style_type_id);
                CommonPlayerPrefs.CommonSetString("mainCharacterStyle", styleTypeId.ToString());
                this._userStatusView.Init(UserStatusLocalData, styleTypeId);

                SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader(
                    UserStatusLocalData.user_info, UserStatusLocalData.use_item);
            }
            else
            {
                Debug.LogError("コンポーネントが、付いてない！！");
            }

            if (this._loadingAnimation != null)
            {
                this._loadingAnimation.SetActive(false);
            }

            // The maps are cleared before FavoriteListSetCache runs, and AccessaryModel's own
            // copies are set to null after it.
            _favoriteAccessoryIds = new Dictionary<string, string>();
            _ignoreAccessoryIds = new Dictionary<string, string>();
            SingletonMonoBehaviourFast<AccessaryModel>.Instance.FavoriteListSetCache();
            AccessaryModel._favoriteAccessoryIds = null;
            AccessaryModel._ignoreAccessoryIds = null;

            if (SingletonMonoBehaviourFast<TutorialUserStatusViewManager>.Instance != null)
            {
                SingletonMonoBehaviourFast<TutorialUserStatusViewManager>.Instance.Init("USERSTATUS_TUTORIAL_FLAG_KEY", "status");
            }
            yield return null;
        }

        private IEnumerator UserStatusLoad()
        {
            UserStatusLocalData = UserStatusPlayerPrefs.UserStatusLoad<Api.UserStatusEntity.UserStatus>("user_status");
            // Yields every frame while the data is null, then yields the loaded data as its last
            // value.
            while (UserStatusLocalData == null)
            {
                yield return !(UserStatusLocalData == null);
            }
            yield return UserStatusLocalData;
        }

        private IEnumerator UserStatusForAccessoryCacheLoad()
        {
            Api.UserStatusEntity.UserStatus us = UserStatusPlayerPrefs.UserStatusLoad<Api.UserStatusEntity.UserStatus>("user_status");
            while (us == null)
            {
                yield return !(us == null);
            }

            // Ends by yielding the accessory list rather than the whole status.
            yield return us.accessory_info;
        }

        /// <summary>
        /// ローカル保存関連
        /// </summary>

        public static void UserAccessoryNewFlagLocalSave()
        {
            // Does nothing when no status is loaded; otherwise every accessory not yet flagged
            // gets its flag set to true, and the prefs are flushed once after the loop.
            if (UserStatusLocalData != null)
            {
                foreach (Api.UserStatusEntity.AccessoryInfo data in UserStatusLocalData.accessory_info)
                {
                    if (!AccessoryNewFlagPrefs.AccessoryNewFlagGetBool(data.user_accessory_id))
                    {
                        AccessoryNewFlagPrefs.AccessoryNewFlagSetBool(data.user_accessory_id, true);
                    }
                }
                AccessoryNewFlagPrefs.AccessoryNewFlagFlush();
            }
        }
    }
}

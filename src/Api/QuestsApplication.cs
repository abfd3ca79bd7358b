/*
 * Requests the user's quest information for the current chapter and mode and puts it into the main
 * quest view's static data. Its static chapter_id and mode_id are also read by several other
 * request classes, so the values set here shape their requests too. success turns true only on a
 * non-null reply; no error callback is registered.
 */
using System.Collections.Generic;
using Api;
using UnityEngine;
using Extention;
using ViewLogic;
using System;
using Helper;

namespace Api
{
    /// <summary>
    /// クエスト情報 APIApplication
    /// </summary>
    public class QuestsApplication
    {
        ApiSendValue _apiProperty;
        public QuestsApplication()
        {
            success = false;
            // An empty chapter id defaults to "1" before the stored value is checked.
            if (String.IsNullOrEmpty(chapter_id))
            {
                chapter_id = 1.ToString();
            }
            // A stored current chapter id overrides both the default and any earlier value.
            if (!string.IsNullOrEmpty(CommonPlayerPrefs.CommonGetString("CURRENT_CHAPTER_ID")))
            {
                chapter_id = CommonPlayerPrefs.CommonGetString("CURRENT_CHAPTER_ID");
            }

            // Only logs; the request is still sent with a null user id.
            if (LoadingManager._userId is null)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
            }
            UserQuestRequest();
        }

        /// <summary>
        /// Starts as "1" and is shared with every class that reads QuestsApplication.mode_id.
        /// </summary>
        public static string mode_id = 1.ToString();
        /// <summary>
        /// Keeps its last value across instances, so a stored chapter id persists until the next
        /// one is found.
        /// </summary>
        public static string chapter_id;
        public static bool success = false;
        void UserQuestRequest()
        {
            _apiProperty = new ApiSendValue();

            var param = new Dictionary<string, string>
            {
                {"user_id", LoadingManager._userId},
                {"chapter_id", chapter_id},
                {"mode_id", mode_id}
            };
            var request = new DataSourceProxyRequest<QuestInfoEntity.UserQuest>(
                nameof(EnvironmentSetting.SettingDataContainer.API_DATA_REQUEST_URI),
                _apiProperty.ApiPostSendValue(param, "user_quest"),
                UserQuestRequestCallBack);
            request.DoRequest();
        }

        void UserQuestRequestCallBack(QuestInfoEntity.UserQuest res)
        {
            success = res != null;
            if (success)
            {
                ViewLogic.MainQuestViewManager.UserQuestLocalData = res;

                // Tells LoadingManager that quest data is in place.
                LoadingManager._questApplicationFixed = true;
            }
        }
    }
}

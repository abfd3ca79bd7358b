/*
 * Sells a quantity of one material and, on success, replaces the main quest view's user data with
 * the returned quest information. The constructor clears the flags, fills its own chapter_id, logs
 * if the login id is null and always sends the request. A reply or an error object each makes
 * isHttpFin true; _errorData distinguishes them.
 */
using Api;
using UnityEngine;
using Extention;
using System;
using static Api.QuestsApplication;
using System.Collections.Generic;

namespace Api
{
    public class MaterialSellApplication
    {
        ApiSendValue _apiProperty;
        public static bool success;
        /// <summary>
        /// Defaults to "1" when empty and is then replaced by the stored current chapter id when
        /// one exists.
        /// </summary>
        public static string chapter_id;
        public static ApiErrorEntity.ApiError _errorData;

        public MaterialSellApplication(string material_id,string sell_count)
        {
            success = false;
            _errorData = null;

            if (String.IsNullOrEmpty(chapter_id))
            {
                chapter_id = 1.ToString();
            }
            // A stored chapter id wins over the "1" default.
            if (!string.IsNullOrEmpty(CommonPlayerPrefs.CommonGetString("CURRENT_CHAPTER_ID")))
            {
                chapter_id = CommonPlayerPrefs.CommonGetString("CURRENT_CHAPTER_ID");
            }

            // Only logs; the request is still sent with whatever user id LoadingManager holds.
            if (LoadingManager._userId is null)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
            }
            MaterialSellRequest(material_id,sell_count);
        }

        void MaterialSellRequest(string material_id, string sell_count)
        {
            _apiProperty = new ApiSendValue();

            // chapter_id and mode_id here are read from QuestsApplication, not from this class's
            // own chapter_id field.
            var param = new Dictionary<string, string>
            {
                {"user_id", LoadingManager._userId},
                {"chapter_id", QuestsApplication.chapter_id},
                {"mode_id", QuestsApplication.mode_id},
                {"material_id", material_id},
                {"sell_count", sell_count}
            };
            var request = new Helper.DataSourceProxyRequest<QuestInfoEntity.UserQuest>(
                nameof(EnvironmentSetting.SettingDataContainer.API_DATA_REQUEST_URI),
                _apiProperty.ApiPostSendValue(param, "user_material_sell"),
                MaterialSellRequestCallBack,
                OnApiError);
            request.DoRequest();
        }

        void MaterialSellRequestCallBack(QuestInfoEntity.UserQuest res)
        {
            success = res != null;
            if (success)
            {
                ViewLogic.MainQuestViewManager.UserQuestLocalData = res;

                // Sets the same quest-loaded flag that QuestsApplication sets.
                LoadingManager._questApplicationFixed = true;
            }
        }
        public static bool isHttpFin()
        {
            return success;
        }

        private void OnApiError(ApiErrorEntity.ApiError errorRes)
        {
            // An error object also sets success, so check _errorData after isHttpFin turns true.
            success = errorRes != null;
            if (success)
            {
                _errorData = errorRes;
            }
        }
    }
}

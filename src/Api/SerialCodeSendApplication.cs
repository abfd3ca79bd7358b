/*
 * Submits a serial code with its serial id and stores the returned quest information in the main
 * quest view and in preferences under "user_quest". The constructor clears the flags, resolves the
 * user id (falling back to the stored, decrypted value when the login id is empty) and posts the
 * request. A reply or an error object each makes isHttpFin true, so callers check _errorData to
 * separate the two.
 */
using Api;
using UnityEngine;
using Extention;
using System.Collections.Generic;

namespace Api
{
    public class SerialCodeSendApplication
    {
        ApiSendValue _apiProperty;
        /// <summary>
        /// Static, so all instances share the last resolved user id.
        /// </summary>
        static string _userId;
        public static bool _success;
        public static ApiErrorEntity.ApiError _errorData;
        public SerialCodeSendApplication(string serialId,string serialCode)
        {
            _success = false;
            _errorData = null;
            // ログインAPIから受け取った「user_id」をローカル受け取りデータから取得する
            _userId = LoadingManager._userId;
            // Only an exact empty string triggers the stored fallback; a null login id is sent
            // unchanged.
            if (LoadingManager._userId == string.Empty)
            {
                string tmp = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
                if (tmp != string.Empty)
                {
                    _userId = new AES256Cipher().AES_decrypt(tmp,"");
                }

                if (_userId == string.Empty)
                {
                    Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                    // Returning here leaves _success false, so polling isHttpFin keeps returning
                    // false.
                    return;
                }
            }
            SerialCodeSendRequest(serialId,serialCode);
        }

        public static bool isHttpFin()
        {
            return _success;
        }

        void SerialCodeSendRequest(string serialId, string serialCode)
        {
            _apiProperty = new ApiSendValue();
            // Chapter and mode come from QuestsApplication's statics at send time.
            var param = new Dictionary<string, string>
            {
                {"user_id", _userId},
                {"serial_id", serialId},
                {"serial_code", serialCode},
                {"chapter_id", QuestsApplication.chapter_id},
                {"mode_id", QuestsApplication.mode_id}
            };
            var request = new Helper.DataSourceProxyRequest<QuestInfoEntity.UserQuest>(
                nameof(EnvironmentSetting.SettingDataContainer.API_DATA_REQUEST_URI),
                _apiProperty.ApiPostSendValue(param, "user_serial_entry"),
                SerialCodeRequestCallBack,
                OnApiError);
            request.DoRequest();
        }

        void SerialCodeRequestCallBack(QuestInfoEntity.UserQuest res)
        {
            _success = res != null;
            if (_success)
            {
                // The view data and the stored "user_quest" entry both receive this reply.
                ViewLogic.MainQuestViewManager.UserQuestLocalData = res;

                // 画面アップデート
                MainQuestPrefs.MainQuestSave("user_quest", res);
            }
        }

        private void OnApiError(ApiErrorEntity.ApiError errorRes)
        {
            // Any non-null error object also sets _success.
            _success = errorRes != null;
            if (_success)
            {
                _errorData = errorRes;
            }
        }
    }
}

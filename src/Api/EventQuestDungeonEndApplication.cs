/*
 * Ends an event quest by posting the story id, the quest id and the quest result list serialized
 * to JSON, then places the reply in QuestDungeonEndApplication._localData. The constructor clears
 * the static flag and error data, resolves the user id and sends the request. Either callback may
 * later run: a reply sets the shared end data, an error object fills _errorData, and both make
 * isHttpFin return true, so callers must check _errorData.
 */
using Api;
using UnityEngine;
using Extention;
using Helper;
using System.Collections.Generic;

namespace Api
{
    public class EventQuestDungeonEndApplication
    {
        ApiSendValue _apiProperty;
        string _userId;
        /// <summary>
        /// Private but static, so every instance shares it and only isHttpFin exposes it.
        /// </summary>
        static bool _success;
        public static ApiErrorEntity.ApiError _errorData;
        public EventQuestDungeonEndApplication()
        {
            _success = false;
            _errorData = null;
            // ログインAPIから受け取った「user_id」をローカル受け取りデータから取得する
            _userId = LoadingManager._userId;
            // Only an exact empty string triggers the stored fallback; a null login id passes
            // through.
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
                    return;
                }
            }
            EventQuestDungeonEndRequest();
        }
        void EventQuestDungeonEndRequest()
        {
            _apiProperty = new ApiSendValue();
            var param = new Dictionary<string, string>
            {
                {"user_id", _userId},
                {"event_story_id", ViewLogic.QuestFriendFixView._story_id},
                {"quest_id",ViewLogic.QuestFriendFixView._quest_id }
            };
            // The result list is the same static list the battle-continue request sends.
            param.Add("result_data", StringLib.ObjectToJson(QuestDungeonResultEntity.questResultList));
            var request = new Helper.DataSourceProxyRequest<QuestDungeonEndEntity.QuestDungeonEnd>(
                nameof(EnvironmentSetting.SettingDataContainer.API_DATA_REQUEST_URI),
                _apiProperty.ApiPostSendValue(param, "user_event_quest_end"),
                EventQuestDungeonEndReqestCallBack, OnApiError);
            request.DoRequest();
        }

        void EventQuestDungeonEndReqestCallBack(QuestDungeonEndEntity.QuestDungeonEnd res)
        {
            _success = res != null;
            if (_success)
            {
                // Writes the end data into another class's static field, replacing whatever was
                // there.
                QuestDungeonEndApplication._localData = res;
                Debug.Log("EventQuestEnd API view API E .N .D ");
            }
            else
            {
                Debug.LogError("EventQuestEndの通信できてないよ");
            }
        }

        private void OnApiError(ApiErrorEntity.ApiError errorRes)
        {
            // Any non-null error object counts as finished here.
            _success = errorRes != null;
            if (_success)
            {
                _errorData = errorRes;
            }
        }

        public static bool isHttpFin()
        {
            return _success;
        }
    }
}

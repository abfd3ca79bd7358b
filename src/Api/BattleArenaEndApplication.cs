/*
 * Sends the end of a turn-based arena quest, using the event story, quest and battle IDs that
 * BattleArenaStartApplication saved from its own response, so that request must have succeeded
 * first. The constructor resolves the user ID, builds one fixed quest result plus the current
 * battle state list as JSON, and posts them; the response is stored in
 * QuestDungeonEndApplication._localData. Completion is polled through isHttpFin, and _errorData is
 * set when the server returned an error.
 */
using System.Collections.Generic;
using UnityEngine;
using Extention;
using ViewLogic;

namespace Api
{
    /// <summary>
    /// バトルアリーナ-ターン制クエスト終了　API
    /// </summary>
    public class BattleArenaEndApplication
    {
        private ApiSendValue _apiProperty;
        private string _userId;

        private static bool _success;
        public static ApiErrorEntity.ApiError _errorData;
        public BattleArenaEndApplication(string battleStatus)
        {
            _success = false;
            _errorData = null;
            this._userId = LoadingManager._userId;

            if (LoadingManager._userId == string.Empty)
            {
                //登録時に保存したIDと照合する
                string checkID = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");

                // An empty prefs entry leaves _userId empty, which the next check catches.
                if (checkID != string.Empty)
                {
                    this._userId = new AES256Cipher().AES_decrypt(checkID, "");
                }

                // With no usable ID the constructor returns before sending, so isHttpFin stays
                // false for this instance.
                if (this._userId == string.Empty)
                {
                    Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                    return;
                }
            }
            EventQuestDungeonEndRequest(battleStatus);
        }

        private void EventQuestDungeonEndRequest(string battleStatus)
        {
            this._apiProperty = new ApiSendValue();

            Dictionary<string, string> parameter = new Dictionary<string, string>();
            parameter.Add("user_id", this._userId);
            parameter.Add("event_story_id", BattleArenaStartApplication._eventStoryId);
            parameter.Add("quest_id", BattleArenaStartApplication._questId);
            parameter.Add("battle_id", BattleArenaStartApplication._battleId);
            parameter.Add("battle_status", battleStatus);

            // The static list is replaced on every call, so it holds exactly the one entry added
            // below.
            QuestDungeonResultEntity.questResultList = new List<QuestDungeonResultEntity.QuestResult>();

            // Every field is a constant, so result_data is identical for every arena end call.
            QuestDungeonResultEntity.QuestResult data = new QuestDungeonResultEntity.QuestResult();
            data.step_count = "1";    // 常時1
            data.action_type_id = "1";    // 常時1
            data.array_count = "0";    // 常時0
            data.rare_battle_flag = "0";    // 常時0

            QuestDungeonResultEntity.questResultList.Add(data);
            parameter.Add("result_data", Helper.StringLib.ObjectToJson(QuestDungeonResultEntity.questResultList));
            // Serialises the shared arena state list as it stands when this request is built.
            parameter.Add("battle_result_data", Helper.StringLib.ObjectToJson(BattleArenaStateEntity._battleArenaStateList));

            Helper.DataSourceProxyRequest<Api.QuestDungeonEndEntity.QuestDungeonEnd> req
            = new Helper.DataSourceProxyRequest<Api.QuestDungeonEndEntity.QuestDungeonEnd>(
                    "API_DATA_REQUEST_URI",
                    this._apiProperty.ApiPostSendValue(parameter, "user_event_quest_end"),
                    EventQuestDungeonEndReqestCallBack,
                    OnApiError);
            req.DoRequest();
        }

        private void EventQuestDungeonEndReqestCallBack(QuestDungeonEndEntity.QuestDungeonEnd res)
        {
            _success = res != null;

            if (_success)
            {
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
            // Like a normal response, a received error marks the request finished; _errorData is
            // set only in this case.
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

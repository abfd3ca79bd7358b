/*
 * Sends the battle-continue request for the current quest and exposes the outcome through static
 * fields that callers poll. The constructor clears the flags, resolves the user id (using a
 * stored, decrypted value when the login value is empty) and posts the request. Later, either the
 * reply callback or the error callback fills the statics. isHttpFin only reports that some object
 * came back; _apiSuccess and _errorData tell an accepted reply, a rejected one and an error apart.
 * Because all results are static, each new instance wipes the previous outcome.
 */
using Api;
using UnityEngine;
using Extention;
using Helper;
using System.Collections.Generic;

namespace Api
{
    public class BattleContinueApplication
    {
        ApiSendValue _apiProperty;
        string _userId;
        /// <summary>
        /// True once either callback receives a non-null object, so on its own it does not mean the
        /// server accepted the request.
        /// </summary>
        public static bool _success;
        public static BattleContinueEntity.BattleContinue _localData;
        public static bool _apiSuccess;
        public static ApiErrorEntity.ApiError _errorData;
        /// <summary>
        /// Orb count that other classes also write, for example when an event quest starts.
        /// </summary>
        public static int _stockOrb;
        public BattleContinueApplication(string gameoverflag)
        {
            _success = false;
            _apiSuccess = false;
            _errorData = null;
            // ログインAPIから受け取った「user_id」をローカル受け取りデータから取得する
            _userId = LoadingManager._userId;
            // Only an exact empty string triggers the stored fallback; a null login id is passed
            // on unchanged.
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
                    // Returning here leaves every flag false, so a caller polling isHttpFin keeps
                    // getting false.
                    return;
                }
            }
            BattleContinueRequest(gameoverflag);
        }

        void BattleContinueRequest(string gameoverflag)
        {
            _apiProperty = new ApiSendValue();
            var param = new Dictionary<string, string>
            {
                {"user_id", _userId},
                {"quest_id", ViewLogic.QuestFriendFixView._quest_id}
            };
            // The event flag goes out as the text "1" or "0", taken from the friend-fix view's
            // boolean.
            string _event_flag = "0";
            if (ViewLogic.QuestFriendFixView._eventQuestFlag){
                _event_flag = "1";
            }
            param.Add("event_quest_flag", _event_flag);
            param.Add("game_orver_flag", gameoverflag);
            // result_data carries the accumulated quest result list serialized to JSON.
            param.Add("result_data", StringLib.ObjectToJson(QuestDungeonResultEntity.questResultList));
           
            var request = new Helper.DataSourceProxyRequest<BattleContinueEntity.BattleContinue>(
                nameof(EnvironmentSetting.SettingDataContainer.API_DATA_REQUEST_URI),
                _apiProperty.ApiPostSendValue(param, "user_battle_contenue"),
                BattleContinueReqestCallBack, OnApiError);
            request.DoRequest();
        }

        void BattleContinueReqestCallBack(BattleContinueEntity.BattleContinue res)
        {
            _success = res != null;
            if (_success)
            {
                // Only result "1" counts as accepted; any other value leaves _localData and
                // _stockOrb as they were.
                if (res.result == "1")
                {
                    _apiSuccess = true;
                    _localData = res;
                    // The orb count comes from the first user_info entry; int.Parse throws on
                    // non-numeric text after _apiSuccess and _localData are already set.
                    _stockOrb = int.Parse(res.user_info[0].orb);
                    Debug.Log("BattleContinue API view API E .N .D ");
                }
                else
                {
                    _apiSuccess = false;
                    Debug.Log("BattleContinue API END したけど、もらったデータおかしいからローカルデータ書き換えなかった");
                }
            }
            else
            {
                Debug.LogError("BattleContinueの通信できてないないよ");
            }
        }

        private void OnApiError(ApiErrorEntity.ApiError errorRes)
        {
            // An error object also sets _success, which is why _success alone cannot distinguish
            // success from failure.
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

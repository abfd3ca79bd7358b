/*
 * Posts the grow-quest completion for a given grow id and, when the reply is usable, stores it
 * both in preferences and in the view manager's static data. The constructor clears the static
 * flag, resolves the user id and sends the request, and the callback sets the flag that isHttpFin
 * reports. No error callback is registered, so a null reply leaves the flag false and polling
 * keeps returning false.
 */
using System.Collections.Generic;
using Api;
using UnityEngine;
using Extention;
using ViewLogic;

namespace Api
{
    /// <summary>
    /// 育成クエスト完了 APIApplication
    /// </summary>
    public class DomesticAffairsQuestCompleteApplication
    {
        ApiSendValue _apiProperty;
        string _userId;
        /// <summary>
        /// Static, so every instance shares one completion flag and each new instance resets it.
        /// </summary>
        static bool _success;
        public DomesticAffairsQuestCompleteApplication(string grow_id)
        {
            _success = false;
            // ログインAPIから受け取った「user_id」をローカル受け取りデータから取得する
            _userId = LoadingManager._userId;
            // Only an exact empty string triggers the stored fallback; a null login id is sent as
            // is.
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

            DomesticAffairsLvRequest(grow_id);
        }

        void DomesticAffairsLvRequest(string grow_id)
        {
            _apiProperty = new ApiSendValue();
            var param = new Dictionary<string, string>
            {
                {"user_id", _userId},
                {"grow_id", grow_id}
            };
            var request = new Helper.DataSourceProxyRequest<DomesticAffairsEntity.DomesticAffairs>(
                nameof(EnvironmentSetting.SettingDataContainer.API_DATA_REQUEST_URI),
                _apiProperty.ApiPostSendValue(param, "user_grow_quest_complete"),
                DomesticAffairsQuesetCompleteReqestCallBack);
            request.DoRequest();
        }

        void DomesticAffairsQuesetCompleteReqestCallBack(DomesticAffairsEntity.DomesticAffairs res)
        {
            if (res != null)
            {
                // A reply without grow_group_list still sets the flag but is not stored, so
                // isHttpFin cannot tell these two cases apart.
                if (res.grow_group_list != null)
                {
                    // The reply is saved under the "user_grow" key and also handed to the view
                    // manager, so both hold this same reply.
                    DomesticAffairsPrefs.DomesticAffairsSave("user_grow", res);
                    ViewLogic.DomesticAffairsViewManager.DomesticAffairsLocalData = res;
                    Debug.Log("Grow QuestComplete API view API E .N .D ");
                    _success = true;
                }
                else
                {
                    _success = true;
                    Debug.Log("GrowQuestComplete API END したけど、もらったデータおかしいからローカルデータ書き換えなかった");
                }
            }
            else
            {
                // On a null reply the flag stays false.
                Debug.LogError("growQuestCompleteの通信できてないよ");
            }
        }
        public static bool isHttpFin()
        {
            return _success;
        }
    }
}

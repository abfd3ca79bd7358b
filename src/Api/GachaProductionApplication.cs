/*
 * Executes a gacha pull for the id currently held by the gacha button manager and spreads the
 * reply to three places: the production controller, preferences under "user_gacha_exec" and this
 * class's own static. The constructor clears success, resolves the user id and posts the request.
 * isHttpFin returns success, which only a non-null reply sets; no error callback is registered, so
 * a failed request leaves it false.
 */
using Api;
using UnityEngine;
using Extention;
using static GachaProductionController;
using static Api.GachaPullEntity;
using ViewLogic;
using System.Collections.Generic;

namespace Api
{
    public class GachaProductionApplication
    {
        ApiSendValue _apiProperty;
        string _userId;
        /// <summary>
        /// Static copy of the last pull reply; it is overwritten by the next successful pull.
        /// </summary>
        public static GachaPull UserGachaPullLocalData;
        public static bool success;

        public GachaProductionApplication()
        {
            success = false;

            // ログインAPIから受け取った「user_id」をローカル受け取りデータから取得する
            _userId = LoadingManager._userId;
            if (LoadingManager._userId == string.Empty)
            {
                // Logged whenever the login id is empty, even if the stored value then supplies
                // one.
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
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

            GachaPullRequest();
        }

        public static bool isHttpFin()
        {
            return success;
        }

        void GachaPullRequest()
        {
            _apiProperty = new ApiSendValue();
            var param = new Dictionary<string, string>
            {
                {"user_id", _userId},
                {"gacha_id", ButtonManager.GachaButtonManager.gachaId}
            };
            var request = new Helper.DataSourceProxyRequest<GachaPullEntity.GachaPull>(
                nameof(EnvironmentSetting.SettingDataContainer.API_DATA_REQUEST_URI),
                _apiProperty.ApiPostSendValue(param, "user_gacha_exec"),
                UserGacheRequestCallBack);
            request.DoRequest();
        }

        void UserGacheRequestCallBack(GachaPullEntity.GachaPull res)
        {
            success = res != null;
            if (success)
            {
                // The controller and preferences get the reply before LoadingManager's pull flag
                // is set.
                GachaProductionController.UserGachaPullLocalData = res;
                GachaPullPrefs.GachaPullSave("user_gacha_exec", res);
                LoadingManager._gachapullApplicationFixed = true;
                UserGachaPullLocalData = res;
            }
        }
    }
}

/*
 * Loads the user's gacha data and hands it to the gacha view manager, optionally moving to the
 * gacha scene afterwards. The constructor clears the public success flag, resolves the user id and
 * posts the request; the callback sets success and LoadingManager's gacha flag. No error callback
 * is registered and there is no isHttpFin, so callers read success directly, and a null reply
 * leaves it false.
 */
using System.Collections.Generic;
using Api;
using UnityEngine;
using Extention;
using ViewLogic;

namespace Api
{
    public class GachaApplication
    {
        ApiSendValue _apiProperty;
        string _userId;
        /// <summary>
        /// Per instance, so each request keeps its own redirect choice even though success is
        /// shared.
        /// </summary>
        bool _isRedirect;
        public static bool success;
        /// <summary>
        /// Redirects by default; pass false to load the data without leaving the current scene.
        /// </summary>
        public GachaApplication(bool isRedirect = true)
        {
            success = false;
            _isRedirect = isRedirect;

            // ログインAPIから受け取った「user_id」をローカル受け取りデータから取得する
            _userId = LoadingManager._userId;
            if (LoadingManager._userId == string.Empty)
            {
                // This error is logged whenever the login id is empty, even if the stored fallback
                // then supplies one.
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

            GachaRequest();
        }

        void GachaRequest()
        {
            _apiProperty = new ApiSendValue();
            var param = new Dictionary<string, string>
            {
                {"user_id", _userId}
            };
            var request = new Helper.DataSourceProxyRequest<GachaEntity.GachaLoad>(
                nameof(EnvironmentSetting.SettingDataContainer.API_DATA_REQUEST_URI),
                _apiProperty.ApiPostSendValue(param, "user_gacha"),
                UserGacheRequestCallBack);
            request.DoRequest();
        }

        void UserGacheRequestCallBack(GachaEntity.GachaLoad res)
        {
            success = res != null;
            if (success)
            {
                ViewLogic.GachaViewManager.UserGachaLocalData = res;
                // Marks the gacha load as done on LoadingManager before any scene change.
                LoadingManager._gachaApplicationFixed = true;
                // With redirect on, the scene changes only after the data is stored, so the gacha
                // scene reads filled data.
                if (_isRedirect)
                {
                    SceneManager.NextSceneRedirect("06_Gacha");
                }
                else
                {
                    ViewLogic.GachaViewManager.UserGachaLocalData = res;
                }
            }
        }
    }
}

/*
 * Sends the user's accessory set list to the server as a POST and, on a non-null reply, copies the
 * returned user status into the shared view state. The constructor resolves the user ID, first
 * from LoadingManager and then from an encrypted value kept in player prefs, and then fires the
 * request straight away, so creating an instance is what starts the call. Completion is reported
 * through the static _success flag read by isHttpFin; since it is static, a new instance resets it
 * for every caller.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
public class AccessoryChangeApplication {

    /*************************************************************
	 * private
	 ************************************************************/
    private ApiSendValue _apiProperty;
    private static string _userId = null;

    /*************************************************************
	 * public
	 ************************************************************/
    public static bool _success = false;
    /// <summary>
    /// Set to true only after a successful reply has been written to the local status; nothing in
    /// this class sets it back to false.
    /// </summary>
    public static bool _paramAdjust = false;

    // Constructor.
    public AccessoryChangeApplication(string jsonString)
    {
        _success = false;

        _userId = LoadingManager._userId;
        // Only an empty string triggers the player-prefs fallback; a null ID skips it and goes on
        // to the request as is.
        if (LoadingManager._userId == string.Empty)
        {
            string encryptString = Extention.CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (encryptString != string.Empty)
            {
                _userId = ((new AES256Cipher()).AES_decrypt(encryptString, ""));
            }
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        AccessoryChange(jsonString);
    }

    public static bool isHttpFin() { return _success; }

    private void AccessoryChange(string postJson)
    {
        _apiProperty = new ApiSendValue();
        Dictionary<string, string> _postParam = new Dictionary<string, string>();
        _postParam.Add("user_id", _userId);
        _postParam.Add("set_list", postJson);

        var dataSourceProxyRequest = new Helper.DataSourceProxyRequest<UserStatusEntity.UserStatus>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(_postParam, "user_accessory_change"),
            onResponseRequest: AccessoryChangeCallBack,
            onErrorResponseRequest: null);

        dataSourceProxyRequest.DoRequest();
    }

    void AccessoryChangeCallBack(UserStatusEntity.UserStatus res)
    {
        // No error callback is passed to the request, so only this response handler ever sets
        // _success.
        _success = (res != null) ? true : false;

        if (_success == true)
        {
            ViewLogic.UserStatusViewManager.UserStatusLocalData = res;
            ViewLogic.UserStatusViewManager.UserStatusLocalData.deck_list = res.deck_list;
            SingletonMonoBehaviourFast<ViewLogic.UserStatusViewManager>.Instance._cacheAcInfo = res.accessory_info;
            _paramAdjust = true;
        }
    }

}
}

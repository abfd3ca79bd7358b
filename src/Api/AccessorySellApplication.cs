/*
 * Asks the server to sell the given user accessories and, on a non-null reply, replaces the local
 * user status and the view manager's accessory cache with the returned data. The constructor
 * resolves the user ID (LoadingManager first, then a decrypted value from player prefs) and sends
 * the request immediately. Progress is reported only through the static _success flag, read via
 * isHttpFin.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
public class AccessorySellApplication {

    /*************************************************************
	 * private
	 ************************************************************/
    private ApiSendValue _apiProperty;
    private static string _userId = null;

    /*************************************************************
	 * public
	 ************************************************************/
    public static bool _success = false;

    // Constructor.
    public AccessorySellApplication(string postString)
    {
        _success = false;

        _userId = LoadingManager._userId;
        if (LoadingManager._userId == string.Empty)
        {
            string encryptString = Extention.CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (encryptString != string.Empty)
            {
                _userId = ((new AES256Cipher()).AES_decrypt(encryptString, ""));
            }
            // Reached only when the LoadingManager ID was empty and no stored value could be
            // decrypted into a non-empty ID.
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
                return;
            }
        }
        AccessorySell(postString);
    }

    public static bool isHttpFin() { return _success; }

    private void AccessorySell(string postStting)
    {
        _apiProperty = new ApiSendValue();
        Dictionary<string, string> _postParam = new Dictionary<string, string>();
        _postParam.Add("user_id", _userId);
        // The IDs arrive as one string and are posted unchanged; no splitting or validation is
        // done here.
        _postParam.Add("user_accessory_ids", postStting);

        var dataSourceProxyRequest = new Helper.DataSourceProxyRequest<UserStatusEntity.UserStatus>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(_postParam, "user_accessory_sell"),
            onResponseRequest: AccessorySellCallBack,
            onErrorResponseRequest: null);

        dataSourceProxyRequest.DoRequest();
    }

    void AccessorySellCallBack(UserStatusEntity.UserStatus res)
    {
        _success = (res != null) ? true : false;

        if (_success == true)
        {
            ViewLogic.UserStatusViewManager.UserStatusLocalData = res;
            // This path reads the singleton Instance without a null check, so the view manager has
            // to exist when the reply arrives.
            SingletonMonoBehaviourFast<ViewLogic.UserStatusViewManager>.Instance._cacheAcInfo.Clear();
            SingletonMonoBehaviourFast<ViewLogic.UserStatusViewManager>.Instance._cacheAcInfo = res.accessory_info;
        }
    }

}
}

/*
 * Fetches the current user's status from the server and stores it as the shared local status for
 * the views. The constructor resolves the user ID and sends the request at once; on a non-null
 * reply the callback sets the static success flag and marks LoadingManager's status step as done.
 * There is no isHttpFin here, so callers read the public static success field directly.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
public class UserStatusApplication {
    /*************************************************************
		 * private
		 ************************************************************/
    private ApiSendValue _apiProperty;
    /// <summary>
    /// An instance field here, so each instance keeps its own resolved user ID.
    /// </summary>
    private string _userId;

    /*************************************************************
	 * public
	 ************************************************************/
    public static bool success = false;

    // constructor
    public UserStatusApplication()
    {
        success = false;

        _userId = LoadingManager._userId;
        if (LoadingManager._userId == string.Empty)
        {
            // This first log runs whenever the LoadingManager ID is empty, even if the stored ID
            // then decrypts to a usable value.
            Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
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
        UserStatusRequest();
    }

    private void UserStatusRequest()
    {
        _apiProperty = new ApiSendValue();
        Dictionary<string, string> _postParam = new Dictionary<string, string>();
        _postParam.Add("user_id", _userId);

        var dataSourceProxyRequest = new Helper.DataSourceProxyRequest<UserStatusEntity.UserStatus>(
             "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(_postParam, "user_status"),
            onResponseRequest: UserStatusReqestCallBack,
            onErrorResponseRequest: null
            );

        dataSourceProxyRequest.DoRequest();
    }

    private void UserStatusReqestCallBack(UserStatusEntity.UserStatus res)
    {
        success = (res != null) ? true : false;
        if (success)
        {
            ViewLogic.UserStatusViewManager.UserStatusLocalData = res;
            LoadingManager._userStatusApplicationFixed = true;
        }
    }
}
}

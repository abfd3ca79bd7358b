/*
 * Sets which image type a unit uses: the constructor resolves the user ID and posts the unit ID,
 * image type ID and scene name. A reply becomes the local user status; an error reply is stored in
 * _errorData. Both callbacks set the static _success flag, so isHttpFin reports that some reply
 * arrived, and a non-null _errorData marks a failure.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
public class UserUnitImageSettingApplication{

    /*************************************************************
		 * private
		 ************************************************************/
    private ApiSendValue _apiProperty;
    private string _userId;

    /*************************************************************
	 * public
	 ************************************************************/
    public static bool _success = false; //この変数バグ回避用、関数の実装がいまいち		

    //APIのエラーを受け取るPublic変数
    public static ApiErrorEntity.ApiError _errorData = null;

    // Constructor.
    public UserUnitImageSettingApplication(string unitId, string imageTypeId, string sceneName)
    {
        // Reset per request because the flags are static and shared by every instance.
        _success = false; //この変数バグ回避用、関数の実装がいまいち

        _userId = LoadingManager._userId;
        _errorData = null;
        // Only an empty ID from LoadingManager triggers the player-prefs fallback; if decryption
        // also yields an empty ID, the constructor logs an error and returns without sending,
        // leaving _success false.
        if (LoadingManager._userId == string.Empty)
        {
            string encryptString = Extention.CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
            if (encryptString != string.Empty)
            {
                _userId = ((new AES256Cipher()).AES_decrypt(encryptString, ""));
            }
            if (_userId == string.Empty)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示、処理もストップ");
                return;
            }
        }
        SetUnitImageSettingRequest(unitId, imageTypeId, sceneName);
    }

    public static bool isHttpFin() { return _success; }

    private void SetUnitImageSettingRequest(string unitId, string imageTypeId, string sceneName)
    {
        _apiProperty = new ApiSendValue();
        Dictionary<string, string> _postParam = new Dictionary<string, string>();

        _postParam.Add("user_id", _userId);
        _postParam.Add("unit_id", unitId);
        _postParam.Add("image_type_id", imageTypeId);
        _postParam.Add("scene_name", sceneName);

        var dataSourceProxyRequest = new Helper.DataSourceProxyRequest<UserStatusEntity.UserStatus>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(_postParam, "user_unit_image_setting"),
            onResponseRequest: UserStatusUnitArousalCallBack,
            onErrorResponseRequest: OnApiError
            );

        dataSourceProxyRequest.DoRequest();
    }

    /// <summary>
    /// The response handler only stores the status; no image-specific data is read from the reply
    /// here.
    /// </summary>
    void UserStatusUnitArousalCallBack(UserStatusEntity.UserStatus res)
    {
        _success = (res != null) ? true : false;

        if (_success == true)
        {
            ViewLogic.UserStatusViewManager.UserStatusLocalData = res;
        }
    }

    void OnApiError(ApiErrorEntity.ApiError errorRes)
    {
        // A null error object leaves _success false and _errorData untouched.
        _success = (errorRes != null) ? true : false;
        if (_success)
        {
            _errorData = errorRes;
        }
    }

}
}

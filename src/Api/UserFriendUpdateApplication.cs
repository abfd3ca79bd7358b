/*
 * Sends a follow-update request for another user and records either the friend data returned or
 * the server's error. Construction does nothing; UpdateApplication resets the shared static state,
 * resolves the user ID and posts the request. Both the response and the error callback set
 * _success to true when they receive a non-null object, so _success means the call has finished,
 * and callers must check _errorData to tell a failure from a success.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
public class UserFriendUpdateApplication{

    /*************************************************************
		 * private
		 ************************************************************/
    private ApiSendValue _apiProperty;
    private static string _userId = null;

    /*************************************************************
	 * public
	 ************************************************************/
    public static bool _success = false;

    //APIのエラーを受け取るPublic変数
    public static ApiErrorEntity.ApiError _errorData = null;

    // Constructor.
    public UserFriendUpdateApplication() { }

    public void UpdateApplication(string followUserId, string actType)
    {
        _success = false;
        // Cleared together with _success so an error from a previous call isn't read as the
        // outcome of this one.
        _errorData = null;

        _userId = LoadingManager._userId;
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
        ReciveUpdate(followUserId, actType);
    }

    public static bool isHttpFin() { return _success; }

    private void ReciveUpdate(string followUserId, string actType)
    {
        _apiProperty = new ApiSendValue();
        Dictionary<string, string> _postParam = new Dictionary<string, string>();
        _postParam.Add("user_id", _userId);
        _postParam.Add("follow_user_id", followUserId);
        _postParam.Add("update_type_id", actType);

        var dataSourceProxyRequest = new Helper.DataSourceProxyRequest<UserFriendEntity.UserFriend>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(_postParam, "user_friend_update"),
            onResponseRequest: ReciveUserFriendUpdateCallBack, onErrorResponseRequest: OnApiError);

        dataSourceProxyRequest.DoRequest();
    }

    void ReciveUserFriendUpdateCallBack(UserFriendEntity.UserFriend res)
    {
        _success = (res != null) ? true : false;

        if (_success == true)
        {
            // On success only the friend view data changes; _errorData stays null.
            ViewLogic.UserFriendViewManager.UserFriendLocalData = res;
        }
    }

    void OnApiError(ApiErrorEntity.ApiError errorRes)
    {
        // An error reply also sets _success, which is why isHttpFin reports completion rather than
        // success.
        _success = (errorRes != null) ? true : false;
        if (_success)
        {
            _errorData = errorRes;
        }
    }
}
}

/*
 * Posts the lists of favourite and ignored accessory IDs for the current user and, when a reply
 * arrives, stores the returned user status and accessory info for the views. Here the constructor
 * does not fall back to a stored ID: a null or empty LoadingManager user ID makes it return
 * without sending anything, and _success then stays false. isHttpFin exposes the static _success
 * flag, which only the response callback sets.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
public class AccessoryFavoriteApplication {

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
    public AccessoryFavoriteApplication(string postFavoriteString, string postIgnoreString)
    {
        // Reset before the user ID check so polling never sees the result of an earlier request.
        _success = false;

        _userId = LoadingManager._userId;
        if (_userId == null || _userId == string.Empty)
        {
            // LoadingManager instanceがなくなってることに対しては、アクセサリー工房側で対応してもらう
            return;
        }
        AccessoryFavorite(postFavoriteString, postIgnoreString);
    }

    public static bool isHttpFin() { return _success; }

    private void AccessoryFavorite(string postFavoriteString, string postIgnoreString)
    {
        _apiProperty = new ApiSendValue();
        Dictionary<string, string> _postParam = new Dictionary<string, string>();
        _postParam.Add("user_id", _userId);
        _postParam.Add("favorite_accessory_ids", postFavoriteString);
        _postParam.Add("ignore_accessory_ids", postIgnoreString);

        var dataSourceProxyRequest = new Helper.DataSourceProxyRequest<UserStatusEntity.UserStatus>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(_postParam, "user_accessory_favorite"),
            onResponseRequest: AccessoryFavoriteCallBack,
            onErrorResponseRequest: null);

        dataSourceProxyRequest.DoRequest();
    }

    void AccessoryFavoriteCallBack(UserStatusEntity.UserStatus res)
    {
        _success = (res != null) ? true : false;

        if (_success == true)
        {
            ViewLogic.UserStatusViewManager.UserStatusLocalData = res;
            ViewLogic.UserStatusViewManager.UserStatusLocalData.deck_list = res.deck_list;
            // The singleton may be absent, so the accessory cache is only cleared and replaced
            // when an instance exists; the static local status is updated either way.
            if (SingletonMonoBehaviourFast<ViewLogic.UserStatusViewManager>.Instance != null)
            {
                SingletonMonoBehaviourFast<ViewLogic.UserStatusViewManager>.Instance._cacheAcInfo.Clear();
                SingletonMonoBehaviourFast<ViewLogic.UserStatusViewManager>.Instance._cacheAcInfo = res.accessory_info;
            }
        }
    }

}
}

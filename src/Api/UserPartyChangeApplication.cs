/*
 * Saves a deck's party line-up: the constructor resolves the user ID, then posts the deck ID and
 * up to three unit IDs mapped to left, center and right slots. A reply replaces the local user
 * status; an error reply is kept in _errorData. Both callbacks set the static _success flag when
 * they get a non-null object, so isHttpFin signals that the call finished and _errorData tells
 * whether it failed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
public class UserPartyChangeApplication{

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
    public UserPartyChangeApplication(string deckId, List<string> unitIds)
    {
        Debug.Log(deckId + " deck id  deck id deck id deck id deck id deck id deck id");

        _success = false;

        _userId = LoadingManager._userId;
        // Reset before the ID check, so even a call that stops early leaves no stale error from an
        // earlier request.
        _errorData = null;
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
        PartyChange(deckId, unitIds);
    }

    public static bool isHttpFin() { return _success; }

    private void PartyChange(string deckId, List<string> unitIds)
    {
        _apiProperty = new ApiSendValue();
        Dictionary<string, string> _postParam = new Dictionary<string, string>();
        _postParam.Add("user_id", _userId);
        _postParam.Add("deck_id", deckId);

        // Slots follow list order: index 0 is left, 1 center, 2 right, and entries past the third
        // are ignored. For example, ["u7","u2"] sends left_unit_id=u7 and center_unit_id=u2 with
        // no right_unit_id key at all; an empty list sends only user_id and deck_id.
        for (int i = 0; i < unitIds.Count; i++ )
        {
            if (i == 0)
            {
                _postParam.Add("left_unit_id", unitIds[i]);
            }
            else if (i == 1)
            {
                _postParam.Add("center_unit_id", unitIds[i]);
            }
            else if (i == 2)
            {
                _postParam.Add("right_unit_id", unitIds[i]);
            }
        }


        var dataSourceProxyRequest = new Helper.DataSourceProxyRequest<UserStatusEntity.UserStatus>(
            "API_DATA_REQUEST_URI",
            _apiProperty.ApiPostSendValue(_postParam, "user_party_change"),
            onResponseRequest: PatyChangeCallBack,
            onErrorResponseRequest: OnApiError);

        dataSourceProxyRequest.DoRequest();
    }

    void PatyChangeCallBack(UserStatusEntity.UserStatus res)
    {
        _success = (res != null) ? true : false;

        if (_success == true)
        {
            ViewLogic.UserStatusViewManager.UserStatusLocalData = res;
        }
    }

    void OnApiError(ApiErrorEntity.ApiError errorRes)
    {
        _success = (errorRes != null) ? true : false;
        if (_success)
        {
            _errorData = errorRes;
        }
    }

}
}

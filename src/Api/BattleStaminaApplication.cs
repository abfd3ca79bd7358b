/*
 * Requests the arena stamina endpoint for the current user. On a non-null response it overwrites
 * the same BattleArenaViewManager._userArenaLocalData that the battle arena data request fills,
 * since both return the same response type. The constructor resets the shared static flag and
 * error and sends immediately. isHttpFin turns true once either a response or an error object
 * arrives, and _errorData is set only for the error.
 */
using System.Collections.Generic;
using UnityEngine;
using ViewLogic;

namespace Api
{
    public class BattleStaminaApplication
    {
        private ApiSendValue _apiProperty;
        public static bool _success;

        public static ApiErrorEntity.ApiError _errorData;

        public BattleStaminaApplication()
        {
            _success = false;
            _errorData = null;
            if (LoadingManager._userId == null)
            {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
            }
            Request();
        }

        private void Request()
        {
            _apiProperty = new ApiSendValue();
            var parameter = new Dictionary<string, string>();
            parameter.Add("user_id", LoadingManager._userId);

            Helper.DataSourceProxyRequest<Api.BattleArenaEntity.UserBattleArena> req
                = new Helper.DataSourceProxyRequest<BattleArenaEntity.UserBattleArena>(
                    "API_DATA_REQUEST_URI",
                   _apiProperty.ApiPostSendValue(parameter, "user_battle_arena_stamina"),
                    RequestCallBack,
                    OnApiError);
            req.DoRequest();
        }

        private void RequestCallBack(BattleArenaEntity.UserBattleArena res)
        {
            // A null response leaves the flag false and the cached arena data untouched.
            _success = res != null;
            if (_success)
            {
                BattleArenaViewManager._userArenaLocalData = res;
            }
        }

        private void OnApiError(ApiErrorEntity.ApiError errorRes)
        {
            _success = errorRes != null;
            if (_success)
            {
                _errorData = errorRes;
            }
        }

        public static bool isHttpFin()
        {
            return _success;
        }
    }
}

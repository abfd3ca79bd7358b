/*
 * Fetches the user's raid state by posting user_raid with only the user id. The constructor finds
 * the id, falling back to a decrypted player prefs value when LoadingManager has none, and sends
 * the request at once. A non-null reply goes into RaidBossViewManager._raidBossLocalData and sets
 * the static _success flag, which callers poll through isHttpFin.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;


namespace Api
{
	public class RaidBossApplication 
	{
		private ApiSendValue _apiProperty;

		public static bool _success;
		private string _userId;
		public static ApiErrorEntity.ApiError _errorData;

		public RaidBossApplication()
		{
			Debug.Log("レイド通信開始");
			_userId = LoadingManager._userId;
			_errorData = null;
			RaidBossApplication._success = false;
			// A null LoadingManager id does not equal string.Empty, so only an empty id reads the
			// stored value.
			if (LoadingManager._userId == string.Empty)
			{
				string id = CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
				//あれば復号化
				if (id != string.Empty)
				{
					_userId = new AES256Cipher().AES_decrypt(id, string.Empty);
				}
				//復号化したけどnullだったらもう返します
				if (_userId == string.Empty)
				{
					Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
					return;
				}
			}
			RaidBossRequest();
		}

		private void RaidBossRequest()
		{
			// Cleared again right before sending, so isHttpFin turns true only when this request's
			// reply arrives.
			RaidBossApplication._success = false;
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id", _userId);

			var request = new DataSourceProxyRequest<RaidBossEntity.RaidBossMain>
				(
					"API_DATA_REQUEST_URI",
                    _apiProperty.ApiPostSendValue(_dataToSend, "user_raid"),
					onResponseRequest: (res) =>
					{
						this.RaidBossRequestCallBack(res);
					});
			request.DoRequest();
		}
		
		private void RaidBossRequestCallBack(RaidBossEntity.RaidBossMain res)
		{
			// A null reply leaves _success false, so isHttpFin keeps returning false for this
			// call.
			RaidBossApplication._success = (res != null);

			if (RaidBossApplication._success)
			{
				RaidBossViewManager._raidBossLocalData = res;
		
				Debug.Log("レイド通信正常終了");
			}
		}

		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{
			RaidBossApplication._success = (errorRes != null);
			if (RaidBossApplication._success)
			{
				_errorData = errorRes;
			}
		}

		public static bool isHttpFin()
		{
			return RaidBossApplication._success;
		}
	}
}

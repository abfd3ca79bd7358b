/*
 * Summons a raid boss for one monster id through the user_raid_boss endpoint. The user id falls
 * back to a decrypted player prefs value when LoadingManager has none. A non-null reply is kept in
 * _localData and saved through RaidBossSummonPrefs under the endpoint's name. An error reply goes
 * to _errorData. Either kind of reply sets _success, which callers poll with isHttpFin.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;


namespace Api
{
	public class RaidBossSummonApplication 
	{
		private ApiSendValue _apiProperty;

		public static RaidBossSummonEntity.RaidBossSummon _localData;
		public static bool _success;
		private string _userId;
		public static ApiErrorEntity.ApiError _errorData; 

		public RaidBossSummonApplication(string monster_id)
		{
			Debug.Log("レイド召喚　通信開始");
			_userId = LoadingManager._userId;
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
			// Both are cleared only after the id check passes, just before the request is built.
			_success = false;
			_errorData = null;
			RaidBossSummonRequest(monster_id);
		}

		private void RaidBossSummonRequest(string monster_id)
		{
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id", _userId);
			_dataToSend.Add("monster_id", monster_id);

			Debug.Log("monsterid = " + monster_id);

            var request = new DataSourceProxyRequest<RaidBossSummonEntity.RaidBossSummon>
				(
					"API_DATA_REQUEST_URI",
                    _apiProperty.ApiPostSendValue(_dataToSend, "user_raid_boss"),
					onResponseRequest: (res) =>
					{
						this.RaidBossSummonRequestCallBack(res);
					},
					onErrorResponseRequest: this.OnApiError);
			request.DoRequest();
		}

		private void RaidBossSummonRequestCallBack(RaidBossSummonEntity.RaidBossSummon res)
		{
			// A null reply leaves _success false and keeps the previous _localData.
			RaidBossSummonApplication._success = (res != null);

			if (RaidBossSummonApplication._success)
			{
				_localData = res;
				RaidBossSummonPrefs.RaidBossSummonSave("user_raid_boss",res);
				Debug.Log("レイド召喚　通信正常終了");
			}
		}

		public static bool isHttpFin()
		{
			return RaidBossSummonApplication._success;
		}
		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{
			// An error reply also makes isHttpFin true, so _errorData must be checked to see
			// whether the summon worked.
			RaidBossSummonApplication._success = (errorRes != null);
			if(RaidBossSummonApplication._success){
				_errorData = errorRes;
			}
		}
	}
}

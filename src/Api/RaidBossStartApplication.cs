/*
 * Starts a raid battle through user_raid_start with the monster, raid, deck and battle type ids.
 * The user id falls back to a decrypted player prefs value when LoadingManager has none. A
 * non-null reply is kept in the static _localData and saved through RaidBossStartPrefs. An error
 * reply goes to _errorData. Either one sets _success for isHttpFin. RaidBossEndApplication later
 * overwrites _localData with each turn's reply.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;


namespace Api
{
	public class RaidBossStartApplication 
	{
		private ApiSendValue _apiProperty;

		public static bool _success;
		private string _userId;

		/// <summary>
		/// RaidBossEndApplication also writes here, so after a turn report this field holds that
		/// reply rather than the start reply.
		/// </summary>
		public static RaidBossStartEntity.RaidBossStart _localData;
		public static ApiErrorEntity.ApiError _errorData;

		public RaidBossStartApplication(string monster_id, string raid_id, string deck_id, string battle_type_id)
		{
			Debug.Log("レイドスタート　通信開始");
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
			// Both are cleared just before sending, so a caller polling isHttpFin waits for this
			// request's reply.
			_success = false;
			_errorData = null;
			RaidBossStartRequest(monster_id, raid_id, deck_id, battle_type_id);
		}

		private void RaidBossStartRequest(string monster_id, string raid_id, string deck_id, string battle_type_id)
		{
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id", _userId);
			_dataToSend.Add("monster_id", monster_id);
			_dataToSend.Add("raid_id", raid_id);
			_dataToSend.Add("deck_id", deck_id);
			_dataToSend.Add("battle_type_id", battle_type_id);

			Debug.Log("userid " + LoadingManager._userId);
			Debug.Log("mons " + monster_id);
			Debug.Log("raidid " + raid_id);
			Debug.Log("deck " + deck_id);
			Debug.Log("typeid " + battle_type_id);

            var request = new DataSourceProxyRequest<RaidBossStartEntity.RaidBossStart>
				(
					"API_DATA_REQUEST_URI",
                    _apiProperty.ApiPostSendValue(_dataToSend, "user_raid_start"),
					onResponseRequest: (res) =>
					{
						this.RaidBossStartRequestCallBack(res);
					},
					onErrorResponseRequest: (errorRes) =>
					{
						this.OnApiError(errorRes);
					});
			request.DoRequest();
		}

		private void RaidBossStartRequestCallBack(RaidBossStartEntity.RaidBossStart res)
		{
			RaidBossStartApplication._success = (res != null);

			if (RaidBossStartApplication._success)
			{
				_localData = res;
				// The prefs key is the same string as the endpoint name.
				RaidBossStartPrefs.RaidBossStartSave("user_raid_start",res);
				Debug.Log("レイドスタート　通信正常終了");
			}
		}

		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{
			// An error reply also sets _success; check _errorData to see whether the start failed.
			_success = (errorRes != null);
			if (_success)
			{
				_errorData = errorRes;
			}
		}

		public static bool isHttpFin()
		{
			return RaidBossStartApplication._success;
		}
	}
}

/*
 * Reports a raid battle turn through user_raid_end. It sends the friend, raid, battle and turn
 * ids, plus the collected RaidBattleStateEntity._RaidBattleStateList as JSON. The reply has the
 * raid start shape, so it replaces RaidBossStartApplication._localData, and BattleCharacterManager
 * then updates the raid parameters. An error reply goes to _errorData. Either kind of reply sets
 * _success for isHttpFin.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;


namespace Api
{
	public class RaidBossEndApplication 
	{
		private ApiSendValue _apiProperty;
		public static bool _success;
		private string _userId;
		public static ApiErrorEntity.ApiError _errorData; 

		public RaidBossEndApplication(string friend_user_id,
		                              string raid_id,
		                              string battle_id,
		                              string turn_id)
		{
			Debug.Log("レイド中ダメージ通信 開始");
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
			// Cleared only after the id check passes, just before the request goes out.
			_success = false;
			_errorData = null;
			RaidBossEndRequest(friend_user_id, raid_id, battle_id, turn_id);
		}

		private void RaidBossEndRequest(
			string friend_user_id,
		    string raid_id,
		    string battle_id,
		    string turn_id)
		{
			_success = false;
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id", _userId);
			_dataToSend.Add("friend_user_id", friend_user_id);
			_dataToSend.Add("raid_id", raid_id);
			_dataToSend.Add("battle_id", battle_id);
			_dataToSend.Add("turn_id", turn_id);
			// The state list is serialized here when sending, and the response callback empties
			// it.
			_dataToSend.Add("result_data",Helper.StringLib.ObjectToJson(RaidBattleStateEntity._RaidBattleStateList));

			var request = new DataSourceProxyRequest<RaidBossStartEntity.RaidBossStart>
                (
                    "API_DATA_REQUEST_URI",
                    _apiProperty.ApiPostSendValue(_dataToSend, "user_raid_end"),
                    onResponseRequest: (res) =>
					{
						this.RaidBossEndRequestCallBack(res);
					},
					onErrorResponseRequest: (errorRes) =>
					{
						this.OnApiError(errorRes);
					});
			request.DoRequest();
		}
		
		private void RaidBossEndRequestCallBack(RaidBossStartEntity.RaidBossStart res)
		{
			// Cleared before the null check, so any response empties the list, including a null
			// one; the error path leaves the list as it was.
			RaidBattleStateEntity._RaidBattleStateList.Clear ();;
			RaidBossEndApplication._success = (res != null);
			if (RaidBossEndApplication._success)
			{
				// Writes into the start request's static, so later readers of
				// RaidBossStartApplication._localData see this turn's reply instead of the start
				// reply.
				RaidBossStartApplication._localData = res;
				BattleCharacterManager.Instance.UpdateRaidParameter();
				Debug.Log("レイド中ダメージ通信正常終了");
			}
		}

		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{
			// An error reply also sets _success, so isHttpFin only means a reply came back; check
			// _errorData.
			RaidBossEndApplication._success = (errorRes != null);
			if (RaidBossEndApplication._success)
			{
				_errorData = errorRes;
			}
		}

		public static bool isHttpFin()
		{
			return RaidBossEndApplication._success;
		}
	}
}

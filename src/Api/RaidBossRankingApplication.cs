/*
 * Fetches the ranking for one raid through user_raid_ranking. The user id falls back to a
 * decrypted player prefs value when LoadingManager has none. A non-null reply is saved through
 * RaidBossRankingPrefs and kept in _localData. An error reply is kept in _errorData. Either one
 * sets _success, which callers poll with isHttpFin.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;


namespace Api
{
	public class RaidBossRankingApplication 
	{
		private ApiSendValue _apiProperty;

		public static RaidBossRankingEntity.RaidBossRanking _localData;
		public static bool _success;
		private string _userId;
		public static ApiErrorEntity.ApiError _errorData;

		public RaidBossRankingApplication(string raid_id)
		{
			Debug.Log("レイドランキング通信開始");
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
			// Both are cleared before sending, so an error from an earlier ranking fetch is not
			// read as this one's.
			_success = false;
			_errorData = null;
			RaidBossRankingRequest(raid_id);
		}

		private void RaidBossRankingRequest(string raid_id)
		{
			_success = false;
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id", _userId);
			_dataToSend.Add("raid_id", raid_id);

			Debug.Log("raidID = " + raid_id);

			var request = new DataSourceProxyRequest<RaidBossRankingEntity.RaidBossRanking>
				(
					"API_DATA_REQUEST_URI",
                    _apiProperty.ApiPostSendValue(_dataToSend, "user_raid_ranking"),
					onResponseRequest: (res) =>
					{
						this.RaidBossRankingRequestCallBack(res);
					},
					onErrorResponseRequest: this.OnApiError);
			request.DoRequest();
		}
		
		private void RaidBossRankingRequestCallBack(RaidBossRankingEntity.RaidBossRanking res)
		{
			RaidBossRankingApplication._success = (res != null);

			if (RaidBossRankingApplication._success)
			{
				// The reply is saved to prefs first and then published in _localData; the prefs
				// key matches the endpoint name.
				RaidBossRankingPrefs.RaidBossRankingSave("user_raid_ranking", res);	
				_localData = res;
				Debug.Log("レイドランキング正常終了");
			}
		}

		public static bool isHttpFin()
		{
			return RaidBossRankingApplication._success;
		}
		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{
			// An error reply also makes isHttpFin true; _errorData being non-null is what marks
			// the failure.
			RaidBossRankingApplication._success = (errorRes != null);
			if(RaidBossRankingApplication._success){
				_errorData = errorRes;
			}
		}
	}
}

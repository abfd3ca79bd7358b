/*
 * Opens a raid boss battle for one raid id by posting user_raid_boss_battle. The user id comes
 * from LoadingManager or, when that is empty, from a decrypted player prefs value. A non-null
 * reply is kept in the static _localData, saved through RaidBossBattlePrefs, and sets _success for
 * isHttpFin. RaidBossDissApplication later writes into this _localData, so this request has to
 * complete first.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;


namespace Api
{
	public class RaidBossBattleApplication 
	{
		private ApiSendValue _apiProperty;

		public static RaidBossBattleEntity.RaidBossBattle _localData;
		public static bool _success;
		private string _userId;

		public RaidBossBattleApplication(string raid_id)
		{
			Debug.Log("レイドバトル　通信開始");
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
			// Cleared just before sending, so callers polling isHttpFin wait for this request's
			// reply.
			_success = false;
			RaidBossBattleRequest(raid_id);
		}

		private void RaidBossBattleRequest(string raid_id)
		{
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id", _userId);
			_dataToSend.Add("raid_id", raid_id);

			Debug.Log("raid_id = " + raid_id);

			var request = new DataSourceProxyRequest<RaidBossBattleEntity.RaidBossBattle>
				(
					"API_DATA_REQUEST_URI",
                    _apiProperty.ApiPostSendValue(_dataToSend, "user_raid_boss_battle"),
					onResponseRequest: (res) =>
					{
						this.RaidBossBattleRequestCallBack(res);
					});
			request.DoRequest();
		}
		
		private void RaidBossBattleRequestCallBack(RaidBossBattleEntity.RaidBossBattle res)
		{
			// Only a non-null reply sets the flag; a null reply leaves it false.
			RaidBossBattleApplication._success = (res != null);

			if (RaidBossBattleApplication._success)
			{
				_localData = res;
				// The prefs key is the same string as the endpoint name.
				RaidBossBattlePrefs.RaidBossBattleSave("user_raid_boss_battle", res);	
				Debug.Log("レイドバトル　通信正常終了");
			}
		}

		public static bool isHttpFin()
		{
			return RaidBossBattleApplication._success;
		}
	}
}

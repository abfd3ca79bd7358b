/*
 * Posts a comment for one raid through user_raid_diss, sending the user id, raid id and comment
 * text. The user id falls back to a decrypted player prefs value when LoadingManager has none. A
 * non-null reply is stored in _localData and sets _success for isHttpFin. Its comment_list is also
 * written into RaidBossBattleApplication's stored battle data, so that battle reply must already
 * exist.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;


namespace Api
{
	public class RaidBossDissApplication 
	{
		private ApiSendValue _apiProperty;

		public static RaidBossDissEntity.RaidBossDiss _localData;
		public static bool _success;
		private string _userId;

		public RaidBossDissApplication(string raidID,string comment)
		{
			Debug.Log("レイドでぃする通信開始");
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
			_success = false;
			RaidBossDissRequest(raidID,comment);
		}

		private void RaidBossDissRequest(string raidID,string comment)
		{
			// Cleared again right before sending, so isHttpFin reflects only this request.
			_success = false;
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id", _userId);
			_dataToSend.Add("raid_id", raidID);
			_dataToSend.Add("comment", comment);

			Debug.Log("raidID = " + raidID);
			Debug.Log("comment = " + comment);

			var request = new DataSourceProxyRequest<RaidBossDissEntity.RaidBossDiss>
				(
					"API_DATA_REQUEST_URI",
                    _apiProperty.ApiPostSendValue(_dataToSend, "user_raid_diss"),
					onResponseRequest: (res) =>
					{
						this.RaidBossDissRequestCallBack(res);
					});
			request.DoRequest();
		}
		
		private void RaidBossDissRequestCallBack(RaidBossDissEntity.RaidBossDiss res)
		{
			RaidBossDissApplication._success = (res != null);

			if (RaidBossDissApplication._success)
			{
				_localData = res;
				// Requires RaidBossBattleApplication._localData to be set; if it is null, this
				// line throws NullReferenceException inside the callback.
				RaidBossBattleApplication._localData.comment_list = res.comment_list;
				Debug.Log("レイドでぃする通信正常終了");
			}
		}

		public static bool isHttpFin()
		{
			return RaidBossDissApplication._success;
		}
	}
}

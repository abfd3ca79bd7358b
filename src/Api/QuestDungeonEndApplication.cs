/*
 * Ends a quest on the server. The constructor finds the user id, falling back to a decrypted
 * player prefs value, then posts user_quest_end with the quest ids and the JSON form of
 * QuestDungeonResultEntity.questResultList. A reply is kept in the static _localData and an error
 * reply in _errorData. Either one sets the private _success flag, which isHttpFin exposes for
 * polling. UserAuraEquipmentApplication reads _localData, so this request must finish before that
 * one is built.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;


namespace Api
{
	public class QuestDungeonEndApplication //ローカルに保存する
	{
		private ApiSendValue _apiProperty;
		private string _userId;

		private static bool _success;

		public static QuestDungeonEndEntity.QuestDungeonEnd _localData;
		public static ApiErrorEntity.ApiError _errorData; 

		public QuestDungeonEndApplication()
		{
			// The flag and the error are cleared first, so an early return below leaves isHttpFin
			// false; _localData keeps the previous reply until a new one arrives.
			QuestDungeonEndApplication._success = false;
			_errorData = null;
			this._userId = LoadingManager._userId;
			if(LoadingManager._userId == string.Empty){
				
				string id = CommonPlayerPrefs.CommonGetString ("531vvvf8z2d1dfd67d4ddg92470eg27d");
				//あれば復号化
				if(id != string.Empty){		
					this._userId = new AES256Cipher().AES_decrypt(id,string.Empty);
				}
				//復号化したけどnullだったらもう返します
				if(this._userId == string.Empty){
					Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
					return;	
				}
			}
			QuestDungeonEndRequest();
		}

		private void QuestDungeonEndRequest()
		{
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id",this._userId);
			_dataToSend.Add("chapter_id",QuestsApplication.chapter_id);
			_dataToSend.Add("story_id", ViewLogic.QuestFriendFixView._story_id);
			_dataToSend.Add("mode_id", QuestsApplication.mode_id);
            _dataToSend.Add("quest_id", ViewLogic.QuestFriendFixView._quest_id);
			// The whole result list goes as one JSON string under result_data; this request does
			// not clear it.
			_dataToSend.Add("result_data",Helper.StringLib.ObjectToJson(QuestDungeonResultEntity.questResultList));

			var request = new	DataSourceProxyRequest <QuestDungeonEndEntity.QuestDungeonEnd>(
				"API_DATA_REQUEST_URI",
				_apiProperty.ApiPostSendValue(_dataToSend,"user_quest_end"),
				onResponseRequest: (res) =>
				{
					this.QuestDungeonEndReqestCallBack(res);
				},
				onErrorResponseRequest: (errorRes) =>
				{
					this.OnApiError(errorRes);
				});
				
			request.DoRequest();
		}
			
		private void QuestDungeonEndReqestCallBack(QuestDungeonEndEntity.QuestDungeonEnd res)
		{
			QuestDungeonEndApplication._success = (res != null);
			if(QuestDungeonEndApplication._success){
				_localData = res;
				Debug.Log("QuestEnd API view API E .N .D ");
			}else{
				Debug.LogError("QuestEndの通信できてないよ");
			}
		}

		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{
			// An error reply also sets _success, so isHttpFin reports that a reply came back, not
			// that the quest end succeeded.
			QuestDungeonEndApplication._success = (errorRes != null);
			if(QuestDungeonEndApplication._success){
				_errorData = errorRes;
			}
		}

		public static bool isHttpFin(){
			return QuestDungeonEndApplication._success;
		}
	}
}

/*
 * Starts a quest on the server and publishes the reply through static fields. The constructor
 * finds the user id first. When LoadingManager has none, it falls back to a decrypted value kept
 * in player prefs. It then sends a user_quest_start POST built from ids held by QuestsApplication
 * and QuestFriendFixView. A reply fills _localData and QuestDungeonViewManager's local data, an
 * error reply fills _errorData, and callers watch the static success flag to learn that one of
 * these callbacks has run.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;
using Api;


namespace Api
{
	public class QuestDungeonApplication //ローカルに保存する
	{
		private ApiSendValue _apiProperty;
		private string _userId;

		public QuestDungeonApplication()
		{
			_errorData = null;
			// Reset before the id check, so an early return below leaves success false and no
			// request is sent.
			QuestDungeonApplication.success = false;
			this._userId = LoadingManager._userId;
			// A null id is not equal to string.Empty, so only an empty id takes the player prefs
			// fallback.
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
			QuestDungeonRequest();
		}

		private void QuestDungeonRequest()
		{

			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();

			Debug.Log ("quest_id" + ViewLogic.QuestFriendFixView._quest_id);
			_dataToSend.Add("user_id",this._userId);
			_dataToSend.Add("chapter_id",QuestsApplication.chapter_id);
			_dataToSend.Add("story_id", ViewLogic.QuestFriendFixView._story_id);
			_dataToSend.Add("mode_id", QuestsApplication.mode_id);
			_dataToSend.Add("quest_id", ViewLogic.QuestFriendFixView._quest_id);
            _dataToSend.Add("deck_id", ViewLogic.QuestFriendFixView._deck_id);
            _dataToSend.Add("friend_user_id", ViewLogic.QuestFriendFixView._friend_user_id);
			var request = new	DataSourceProxyRequest <QuestDungeonEntity.QuestDungeon>
				(
					"API_DATA_REQUEST_URI",
				_apiProperty.ApiPostSendValue(_dataToSend,"user_quest_start"),
					onResponseRequest: (res) =>
					{
						this.QuestDungeonReqestCallBack(res);
					},
					onErrorResponseRequest: (errorRes) =>
					{
						this.OnApiError(errorRes);
					}
				
				);
			request.DoRequest();
		}
		public static ApiErrorEntity.ApiError _errorData; 
		public static QuestDungeonEntity.QuestDungeon _localData;
		public static bool success = false;

		private void QuestDungeonReqestCallBack(QuestDungeonEntity.QuestDungeon res)
		{

			// Any non-null reply sets success, even one whose chara_info is missing and so stores
			// nothing below.
			QuestDungeonApplication.success = (res != null);
			if(QuestDungeonApplication.success){
				if(res.chara_info != null){
					_localData = res;
					ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData = res;
					// int.Parse throws FormatException unless orb is a plain integer string: "12"
					// gives 12, while "" or "1.5" throws.
					BattleContinueApplication._stockOrb = int.Parse(res.user_info[0].orb);
					// This is the same object just stored in _localData, so both references see
					// the flag.
					ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.continue_flag = "1";
					Debug.Log("QuestStart API view API E .N .D ");
				}else{
					Debug.Log("QuestStart API END したけど、もらったデータおかしいからローカルデータ書き換えなかった");
				}
			}
			else
			{
				Debug.LogError("QuestStartの通信できてないないよ");
			}
		}
		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{

			// An error reply also makes success true, so the flag means a reply came back, not
			// that the quest started; check _errorData to tell the two cases apart.
			QuestDungeonApplication.success = (errorRes != null);
			if(QuestDungeonApplication.success){
				_errorData = errorRes;
			}

		}

	}
}

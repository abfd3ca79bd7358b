/*
 * Sends an aura equipment choice after a quest through user_aura_equipment. It reads aura_load_id
 * from QuestDungeonEndApplication._localData, so the quest end reply must already be stored. When
 * _selectEquipmentUserAura is set, its user_aura_id is sent as well. A reply is kept in _localData
 * and an error reply in _errorData. Either one sets the private _success flag exposed by
 * isHttpFin.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;


namespace Api
{
	public class UserAuraEquipmentApplication //ローカルに保存する
	{
		private ApiSendValue _apiProperty;
		private string _userId;

		private static bool _success;
		/// <summary>
		/// Set by the caller before construction; leaving it null sends no user_aura_id.
		/// </summary>
		public static AuraEntity.AuraInfo _selectEquipmentUserAura;
		public static AuraEquipmentEntity.AuraEquipment _localData;
		public static ApiErrorEntity.ApiError _errorData; 

		public UserAuraEquipmentApplication()
		{
			UserAuraEquipmentApplication._success = false;
			// Cleared first, so an early return below leaves isHttpFin false.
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
			UserAuraEquipmentRequest();
		}

		private void UserAuraEquipmentRequest()
		{
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id",this._userId);
			_dataToSend.Add("quest_id",ViewLogic.QuestFriendFixView._quest_id);
			// Throws NullReferenceException if the quest end reply or its user_aura_info is
			// missing.
			_dataToSend.Add("aura_load_id",QuestDungeonEndApplication._localData.user_aura_info.aura_load_id);
			// With no selection, the key is left out entirely rather than sent empty.
			if(_selectEquipmentUserAura != null){
				_dataToSend.Add("user_aura_id",_selectEquipmentUserAura.user_aura_id);
			}

			var request = new	DataSourceProxyRequest <AuraEquipmentEntity.AuraEquipment>(
				"API_DATA_REQUEST_URI",
				_apiProperty.ApiPostSendValue(_dataToSend,"user_aura_equipment"),
				onResponseRequest: (res) =>
				{
					this.UserAuraEquipmentReqestCallBack(res);
				},
				onErrorResponseRequest: (errorRes) =>
				{
					this.OnApiError(errorRes);
				});
				
			request.DoRequest();
		}

		private void UserAuraEquipmentReqestCallBack(AuraEquipmentEntity.AuraEquipment res)
		{
			UserAuraEquipmentApplication._success = (res != null);
			if(UserAuraEquipmentApplication._success){
				_localData = res;
				Debug.Log("AuraEquipment API view API E .N .D ");
			}else{
				Debug.LogError("AuraEquipmentの通信できてないよ");
			}
		}

		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{
			// An error reply also sets _success, so isHttpFin reports that a reply came back, not
			// that equipping succeeded.
			UserAuraEquipmentApplication._success = (errorRes != null);
			if(UserAuraEquipmentApplication._success){
				_errorData = errorRes;
			}
		}

		public static bool isHttpFin(){
			return UserAuraEquipmentApplication._success;
		}
	}
}

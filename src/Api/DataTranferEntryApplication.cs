/*
 * Registers a mail address for the current user with the server and, once the server accepts it,
 * stores the address locally. The constructor resolves the user id from LoadingManager, falling
 * back to decrypting the value kept in CommonPlayerPrefs, and stops without sending anything if
 * both are empty. DataEntry posts user_id and mail to the "user_data_entry" API. DataEntryCallBack
 * then records the outcome in the static _success flag that isHttpFin returns.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using Helper;
using Api;

namespace Api
{
	public class DataTranferEntryApplication
	{
		private ApiSendValue _apiProperty;

		private string _mailAdddress;
		private static string _userId;

		public static bool _success;

	    public DataTranferEntryApplication(string mailAddress)
		{
			// The flag is static, so it is reset before each new registration. It stays false when
			// the user id can't be resolved, because no request goes out.
			_success = false;
			
			// LoadingでセットされているユーザーID情報が空ならLocalStrageから取得
			_userId = LoadingManager._userId;
			if(LoadingManager._userId == string.Empty)
			{
				string _eCode = Extention.CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
	    		if(_eCode != string.Empty)
	    		{
					_userId = new AES256Cipher().AES_decrypt(_eCode, "");
	    		}
				if(_userId == string.Empty)
				{
					Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
					return;
				}
			}

			this.DataEntry(mailAddress);
		}

		public static bool isHttpFin()
		{
			return _success;
		}

		// ユーザー新規登録API
		private void DataEntry(string mailAddress)
		{
			this._mailAdddress = mailAddress;

			this._apiProperty = new ApiSendValue();
			Dictionary<string, string> _sendParameters = new Dictionary<string, string>();
			_sendParameters.Add("user_id", _userId);
			_sendParameters.Add("mail", mailAddress);

			DataSourceProxyRequest<DataTransferEntity> request = new DataSourceProxyRequest<DataTransferEntity>
																(
																	"API_DATA_REQUEST_URI",
		                                                            this._apiProperty.ApiPostSendValue(_sendParameters, "user_data_entry"),
																	DataEntryCallBack
																);
			request.DoRequest();
		}
		private void DataEntryCallBack(DataTransferEntity res)
		{
			// Only a result of "1" counts as accepted. A null response or any other result leaves
			// isHttpFin returning false, the same value it returns while the request is still
			// pending.
			if(res != null && res.result == "1"){
				_success = true;
				Extention.CommonPlayerPrefs.CommonSetString("user_data_entry", res.result);
				Extention.CommonPlayerPrefs.CommonSetString("mail", this._mailAdddress);
		        Extention.CommonPlayerPrefs.CommonFlush();
			}
			else{
				_success = false;
			}
		}
		[Serializable]
		private class DataTransferEntity
		{
			public string api_name;
			public string user_id;
			public string result;
			public string errorMsg;
		}
	}
}

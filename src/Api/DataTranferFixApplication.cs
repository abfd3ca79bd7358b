/*
 * Links this install to an existing account by sending the current user id, a mail address and a
 * password to the "user_data_copy" API. The constructor resolves the user id the same way
 * registration does, and nothing is sent if it stays empty. On a result of "1", the callback wipes
 * the local Data cache folder and adopts the user id returned by the server in LoadingManager and
 * StartApplication. It stores that id encrypted in prefs with the current scene name, then reloads
 * through the "99_Loading" scene. Any other response only leaves _success false.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections.Generic;
using Helper;
using Api;
using System.IO;

namespace Api
{
	public class DataTranferFixApplication
	{
		private ApiSendValue _apiProperty;

		private string _mailAdddress;
		private static string _userId;

		public static bool _success;

	    public DataTranferFixApplication(string mailAddress, string password)
		{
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

			this.DataTransfer(mailAddress, password);
		}

		public static bool isHttpFin()
		{
			return _success;
		}

		// ユーザーデータ連携API
		private void DataTransfer(string mailAddress, string password)
		{
			this._mailAdddress = mailAddress;

			this._apiProperty = new ApiSendValue();
			Dictionary<string, string> _sendParameters = new Dictionary<string, string>();
			_sendParameters.Add("user_id", _userId);
			_sendParameters.Add("mail", mailAddress);
			_sendParameters.Add("password", password);

			DataSourceProxyRequest<DataTransferEntity> request = new DataSourceProxyRequest<DataTransferEntity>
																(
																	"API_DATA_REQUEST_URI",
		                                                            this._apiProperty.ApiPostSendValue(_sendParameters, "user_data_copy"),
																	DataTransfer
																);
			request.DoRequest();
		}
		/// <summary>
		/// This overload of DataTransfer is the request callback; the parameter type of the
		/// delegate the request expects selects it over the two-string version.
		/// </summary>
		private void DataTransfer(DataTransferEntity res)
		{
			if(res != null && res.result == "1")
			{
				_success = true;
				// ローカルデータキャッシュ削除 (a new install that has downloaded nothing has no folder yet)
				if (Directory.Exists(GetFilePath(false) + "Data/")) Directory.Delete(GetFilePath(false) + "Data/", true);
				Directory.CreateDirectory(GetFilePath(false) + "Data/");

				// 取得したユーザーIDを保存
				LoadingManager._startApplicationFixed = false;
				// Both LoadingManager flags are cleared before the redirect, so the loading scene
				// starts over for the newly linked user id.
				LoadingManager._localDataCacheDeleteFixed = false;
				LoadingManager._userId = res.user_id;
				StartApplication._userId = res.user_id;
				
				// EncryptCodeを保存
				Extention.CommonPlayerPrefs.CommonSetString("531vvvf8z2d1dfd67d4ddg92470eg27d", new AES256Cipher().AES_encrypt(res.user_id, "531vvvf8z2d1dfd67d4ddg92470eg27d"));
				Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
				// The flush happens before the redirect, so the saved id and scene name are
				// committed before the scene changes.
				Extention.CommonPlayerPrefs.CommonFlush();

				SceneManager.NextSceneRedirect("99_Loading");
			}
			else{
				_success = false;
			}
		}

		// iCloud端末の場合のPath
		public static string GetFilePath(bool isRead = false)
		{
			// The path is the Library folder beside persistentDataPath. isRead is ignored, so
			// every caller gets the same path.
			string _path = Application.persistentDataPath+"/../Library/";
			return _path;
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

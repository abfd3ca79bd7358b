/*
 * Fetches the user's Grow data from the "user_grow" API and hands it to
 * DomesticAffairsViewManager. The user id comes from LoadingManager or, when that is empty, from
 * the encrypted copy in prefs. With neither, no request is made and success stays false. Unlike
 * the complete, gold, level and quest calls, this one does not write the response to local prefs.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Api;
using ViewLogic;

namespace Api
{
	// Grow統合API
	public class DomesticAffairsApplication
	{
		private ApiSendValue _apiProperty;
		private string _userId;

		public static bool success;
	    public DomesticAffairsApplication()
		{
			// The static flag is reset for each instance, so isHttpFin reports only this request.
			success = false;
			
			// LoadingManagerからユーザーIDを入手
			this._userId = LoadingManager._userId;
			// どうもLoadingManager._userIdは一回の起動で一つの空の文字列しか持っていないと見られるため、直に空かどうか調べて必要なら暗号化されたユーザーIDをデコードして使う
			if(_userId == string.Empty)
			{
				string _eCode = Extention.CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
	    		if(_eCode != string.Empty)
	    		{
					this._userId = new AES256Cipher().AES_decrypt(_eCode, "");
	    		}
				if(_userId == string.Empty)
				{
					Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
					return;
				}
			}

			// Apiリクエスト
			this.DomesticAffairsRequest();
		}

		private void DomesticAffairsRequest()
		{
			this._apiProperty = new ApiSendValue();
			Dictionary<string, string> _sendParameters = new Dictionary<string, string>();
			_sendParameters.Add("user_id", _userId);

			DataSourceProxyRequest<DomesticAffairsEntity.DomesticAffairs> request = new DataSourceProxyRequest<DomesticAffairsEntity.DomesticAffairs>
																(
                            										"API_DATA_REQUEST_URI",
		                                                            this._apiProperty.ApiPostSendValue(_sendParameters, "user_grow"),
                            										DomesticAffairsReqestCallBack
																);
			request.DoRequest();
		}
		private void DomesticAffairsReqestCallBack(DomesticAffairsEntity.DomesticAffairs res)
		{
			// A non-null response sets success even when grow_group_list is null; in that case the
			// view data is left as it was. A null response leaves success false, so isHttpFin
			// never turns true for it.
			if(res != null){
				if(res.grow_group_list != null)
				{
					DomesticAffairsViewManager.DomesticAffairsLocalData = res;
		        	Debug.Log("Grow API view API E .N .D ");
					success = true;
				}else{
					success = true;
					Debug.Log("Grow API END したけど、もらったデータおかしいからローカルデータ書き換えなかった");
				}
			}else{
				Debug.LogError("growの通信できてないないよ");
			}

		}
		public static bool isHttpFin()
		{
			return success;
		}
	}
}

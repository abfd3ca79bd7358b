/*
 * Reports completion of a Grow item by posting user_id and grow_id to the "user_grow_complete"
 * API, then keeps the returned Grow state. The user id is resolved from LoadingManager or the
 * encrypted prefs value, and an empty result stops before any request. A usable response is saved
 * to prefs under "user_grow" and set as DomesticAffairsViewManager's local data, so the stored
 * copy and the view match.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;

namespace Api
{
	// 作る完了時のGrow統合API
	public class DomesticAffairsCompleteApplication
	{
		private ApiSendValue _apiProperty;
		private string _userId;
	
		private static bool _success;
	    public DomesticAffairsCompleteApplication(string grow_id)
		{
			// The flag is reset before each request because all instances share it. It stays false
			// when the user id can't be found.
			_success = false;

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
			this.DomesticAffairsCompleteRequest(grow_id);
		}

		private void DomesticAffairsCompleteRequest(string grow_id)
		{
			this._apiProperty = new ApiSendValue();
			Dictionary<string, string> _sendParameters = new Dictionary<string, string>();
			_sendParameters.Add("user_id", _userId);
			_sendParameters.Add("grow_id", grow_id);

			DataSourceProxyRequest<DomesticAffairsEntity.DomesticAffairs> request = new DataSourceProxyRequest<DomesticAffairsEntity.DomesticAffairs>
																(
                            										"API_DATA_REQUEST_URI",
		                                                            this._apiProperty.ApiPostSendValue(_sendParameters, "user_grow_complete"),
                            										DomesticAffairsCompleteReqestCallBack
																);
			request.DoRequest();
		}
		private void DomesticAffairsCompleteReqestCallBack(DomesticAffairsEntity.DomesticAffairs res)
		{
			if(res != null){
				// grow_group_list decides whether the response is stored. Without it, the call
				// still counts as finished, but neither the prefs copy nor the view data changes.
				// A null response leaves _success false.
				if(res.grow_group_list != null)
				{
					// ローカルにデータ保存
					Extention.DomesticAffairsPrefs.DomesticAffairsSave<DomesticAffairsEntity.DomesticAffairs>("user_grow", res);
					ViewLogic.DomesticAffairsViewManager.DomesticAffairsLocalData = res;
		        	Debug.Log("Grow complete API view API E .N .D ");
					_success = true;
				}else{
					_success = true;
					Debug.Log("Growcomplete API END したけど、もらったデータおかしいからローカルデータ書き換えなかった");
				}
			}else{
				Debug.LogError("growcompleteの通信できてないないよ");
			}

		}
		public static bool isHttpFin()
		{
			return _success;
		}
	}
}

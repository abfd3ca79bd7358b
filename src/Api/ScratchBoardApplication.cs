/*
 * Loads one scratch board through user_board, using LoadingManager's user id and the static
 * board_id. A non-null reply replaces ScratchBoardViewManager.UserBoardLocalData. An error reply
 * goes to _errorData. Either one sets _success, which is polled through isHttpFin. Unlike the raid
 * requests, this class has no player prefs fallback for the user id.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;

namespace Api
{
	public class ScratchBoardApplication //ローカルに保存する
	{
		/// <summary>
		/// Must be set before construction; ScratchBoardExecApplication reads this same value.
		/// </summary>
		public static string board_id;
		private ApiSendValue _apiProperty;
		public static bool _success;
		public static ApiErrorEntity.ApiError _errorData; 

		public ScratchBoardApplication()
		{
			_success = false;
			_errorData = null;
			// A null id is only logged and the request is still sent; an empty id is not checked.
			if (LoadingManager._userId == null) {
                Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示");
			}

			Request();
		}

		private void Request()
		{
			_apiProperty = new ApiSendValue();
			Dictionary<string, string> _dataToSend = new Dictionary<string, string>();
			_dataToSend.Add("user_id",LoadingManager._userId);
			_dataToSend.Add("board_id",board_id);

			var request = new  DataSourceProxyRequest <ScratchBoardEntity.UserBoardInfo>(
				"API_DATA_REQUEST_URI",
                _apiProperty.ApiPostSendValue(_dataToSend, "user_board"),
				onResponseRequest: (res) =>
				{
					this.RequestCallBack(res);
				},
				onErrorResponseRequest: this.OnApiError);
				
			request.DoRequest();
		}

		private void RequestCallBack(ScratchBoardEntity.UserBoardInfo res)
		{
			_success = (res != null);
			if(_success){
				ScratchBoardViewManager.UserBoardLocalData = res;
			}
		}
		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{

			_success = (errorRes != null);
			// An error reply also sets _success, so isHttpFin means only that a reply came back.
			if(_success){
				_errorData = errorRes;
			}

		}

		public static bool isHttpFin(){
			return _success;
		}

	}
}

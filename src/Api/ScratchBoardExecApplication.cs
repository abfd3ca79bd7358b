/*
 * Runs the exec step on a user board through user_board_exec. It sends the user id,
 * ScratchBoardApplication.board_id and the given user board id. The reply has the same
 * UserBoardInfo shape as the board fetch and replaces ScratchBoardViewManager.UserBoardLocalData.
 * An error reply goes to _errorData. Either one sets _success for isHttpFin.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Extention;
using ViewLogic;

namespace Api
{
	public class ScratchBoardExecApplication //ローカルに保存する
	{
		private ApiSendValue _apiProperty;
		/// <summary>
		/// Static, so the id passed to the latest constructor stays readable after the request.
		/// </summary>
		public static string _userBoardId;
		public static bool _success;
		public static ApiErrorEntity.ApiError _errorData; 

		public ScratchBoardExecApplication(string userBoardId)
		{
			_success = false;
			_errorData = null;
			_userBoardId = userBoardId;
			// A null id is only logged; the request is still sent.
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
            // Depends on ScratchBoardApplication.board_id having been set for the same board.
            _dataToSend.Add("board_id",ScratchBoardApplication.board_id);
			_dataToSend.Add("user_board_id",_userBoardId);

			var request = new  DataSourceProxyRequest <ScratchBoardEntity.UserBoardInfo>(
				"API_DATA_REQUEST_URI",
                _apiProperty.ApiPostSendValue(_dataToSend, "user_board_exec"),
				onResponseRequest: (res) =>
				{
					this.RequestCallBack(res);
				},
				onErrorResponseRequest: (errorRes) =>
				{
					this.OnApiError(errorRes);
				});
				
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

			// An error reply also makes isHttpFin true; check _errorData.
			_success = (errorRes != null);
			if(_success){
				_errorData = errorRes;
			}

		}

		public static bool isHttpFin(){
			return _success;
		}

	}
}

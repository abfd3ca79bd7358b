/*
 * Sends the device's push token to the "user_device_token" API together with an install
 * identifier. For sub-platform 6, the identifier from UiidManager is replaced by a prefixed user
 * id taken from the login SDK's info. Any non-null response counts as success.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using Helper;
using Api;
using ViewLogic;

namespace Api
{
	public class DeviceTokenRegstration
	{
		private ApiSendValue _apiProperty;
 
		private static bool _success;

	    public DeviceTokenRegstration(string deviceToken)
		{
			// An empty token sends nothing. The constructor never resets the static _success, so
			// isHttpFin then still reports the last registration that finished.
			if(deviceToken != string.Empty){
				Debug.Log("API DeviceTokenRegstration Start");
				this.ApiCall(deviceToken);
			}
		}

		public static bool isHttpFin()
		{
			return _success;
		}

		private void ApiCall(string deviceToken)
		{
			this._apiProperty = new ApiSendValue();
			Dictionary<string, string> _sendParameters = new Dictionary<string, string>();
			string _uiid = UiidManager.GetUiid(ApiData._bundle);
			if(ApiData._subPlatformId == 6)
			{
				_uiid = "TORVATRA-" + TORVATRA.Unity.SdkPlugin.loginInfo.userId.ToString();
			}
			_sendParameters.Add("uiid", _uiid);
			_sendParameters.Add("device_token", deviceToken);

			DataSourceProxyRequest<UserDeviceEntity.UserDeviceToken> request = new DataSourceProxyRequest<UserDeviceEntity.UserDeviceToken>
																(
                            										"API_DATA_REQUEST_URI",
		                                                            this._apiProperty.ApiPostSendValue(_sendParameters, "user_device_token"),
                            										ApiCallBack
																);
			request.DoRequest();
		}
		private void ApiCallBack(UserDeviceEntity.UserDeviceToken res)
		{
			Debug.Log(res + "API DeviceTokenRegstration Fin");
			// No field of the response is checked, only whether one was parsed.
			if(res != null){
				_success = true;
				Debug.Log(res + "API DeviceTokenRegstration Fin");
			}
			else{
				_success = false;
			}
		}
	}
}

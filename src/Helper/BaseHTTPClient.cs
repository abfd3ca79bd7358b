using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

namespace Helper
{
	/// <summary>
	/// Posts RequestBody (JSON) to Url through WWW in a coroutine on its owner and hands the
	/// reply text to the handler. A failed connection reaches the error handler as errorCode
	/// "9999", the code the screens answer with their retry popups.
	/// </summary>
	public class BaseHTTPClient
	{
		/// <summary>
		/// ストアのURL（サーバーの返却値 store_url）。バージョンチェックで開く。
		/// </summary>
		public static string StoreUrl;

		private MonoBehaviour _owner;
		private Dictionary<string, string> _headers;
		private string _responseText;

		public string Url { get; set; }
		public string RequestBody { get; set; }

		public BaseHTTPClient(MonoBehaviour owner)
		{
			_owner = owner;
		}

		public void SendRequest(DataSourceHandler handler, Action<Api.ApiErrorEntity.ApiError> errorHandler)
		{
			_owner.StartCoroutine(Post(handler, errorHandler));
		}

		private IEnumerator Post(DataSourceHandler handler, Action<Api.ApiErrorEntity.ApiError> errorHandler)
		{
			_headers = new Dictionary<string, string>();
			SetRequestHeader();

			WWW www = new WWW(Url, Encoding.UTF8.GetBytes(RequestBody), _headers);
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError("通信エラー : " + www.error);
				if (errorHandler != null)
				{
					errorHandler(new Api.ApiErrorEntity.ApiError { errorCode = "9999", errorMsg = www.error });
				}
				yield break;
			}

			_responseText = www.text;
			if (GetJsonValue("store_url") != null)
			{
				StoreUrl = GetJsonValue("store_url").ToString();
			}
			SaveAdditionalInfo();
			handler(_responseText);
		}

		protected virtual void SetRequestHeader()
		{
			AddHeader("Content-Type", "application/json");
		}

		/// <summary>
		/// Called with the reply in hand, before the handler.
		/// </summary>
		protected virtual void SaveAdditionalInfo()
		{
		}

		protected void AddHeader(string name, string value)
		{
			_headers[name] = value;
		}

		protected string GetSharedKey()
		{
			return User.AuthenticationInfomation.Instance.SharedKey;
		}

		/// <summary>
		/// A top-level value of the reply, or null when the reply lacks it.
		/// </summary>
		protected object GetJsonValue(string key)
		{
			JsonData json = JsonMapper.ToObject(_responseText);
			return (json.IsObject && json.ContainsKey(key)) ? json[key] : null;
		}
	}
}

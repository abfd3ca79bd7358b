using System;
using System.Collections.Generic;
using UnityEngine;

namespace Helper
{
	public delegate void DataSourceHandler(string str);

	public class DataSourceProxy : SingletonMonoBehaviourFast<DataSourceProxy> {

		[SerializeField]
		public UICamera _nguiUiMainCamera;

		/// <summary>
		/// Shared with the nested HTTPRequestSet and set up in Start, so a signed request made
		/// before Start runs would find no queue.
		/// </summary>
		private static bool isHTTPRequestSending;
		private static Queue<HTTPRequestSet> httpRequestQueue;

		void Start () {
			isHTTPRequestSending = false;
			httpRequestQueue = new Queue<HTTPRequestSet>();

			DontDestroyOnLoad(this);
		}
		
		public bool Request(string dataSourcePath, object requestObject, DataSourceHandler handler, Action<Api.ApiErrorEntity.ApiError> errorHandler)
		{
			bool isHTTPSign = false;

			if (dataSourcePath.Contains("http://") == true) {

				if (isHTTPSign == true) {
					SignedHTTPRequest(dataSourcePath, requestObject, handler);
				} else {
					HTTPRequest(dataSourcePath, requestObject, handler, errorHandler);
				}
				return true;

			} else if (dataSourcePath.Contains("asset://") == true) {
				string[] splitArray = dataSourcePath.Split('/');
				string fileName = splitArray[splitArray.Length-1];

				Type myType = Type.GetType(fileName);
				var mi = myType.GetMethod("ToJson");
				var returnData = (string)mi.Invoke(null, null);

				handler(returnData);
			}

			// Also reached when neither prefix is present: nothing is sent and no handler runs,
			// yet the result is still true.
			return true;
		}

		void SignedHTTPRequest(string url, object requestObject, DataSourceHandler handler)
		{
		    SignedHTTPClient httpClient = new SignedHTTPClient(this);

		    httpClient.Url = url;
		    httpClient.RequestBody = StringLib.ObjectToJson(requestObject);

		    HTTPRequestSet httpRequestSet = new HTTPRequestSet();
		    httpRequestSet.SignedHTTPClient = httpClient;
		    httpRequestSet.Handler = handler;
		    
			if (isHTTPRequestSending) {
		        httpRequestQueue.Enqueue(httpRequestSet);
		    } else {
		        isHTTPRequestSending = true;

		        httpRequestSet.SendRequest();
		    }
		}

		void HTTPRequest(string url, object requestObject, DataSourceHandler handler, Action<Api.ApiErrorEntity.ApiError> errorHandler)
		{
		    HTTPClient httpClient = new HTTPClient(this);

		    httpClient.Url = url;
		    httpClient.RequestBody = StringLib.ObjectToJson(requestObject);

		    // Unsigned requests are sent at once, without touching the queue or the sending flag.
		    httpClient.SendRequest(handler, errorHandler);
		}

		public T TextToObject<T>(string data)
		{
			if (IsJsonText(data) == true) {
				T obj = StringLib.JsonToObject<T>(data);
				return obj;
			} else {
				return default(T);
			}
		}

		bool IsJsonText(string data)
		{
			return true;
		}

		class HTTPRequestSet
		{
		    public SignedHTTPClient SignedHTTPClient
		    { get; set; }

		    public DataSourceHandler Handler
		    { get; set; }

		    public void SendRequest()
		    {
		        SignedHTTPClient.SendRequest(OnHTTPResponseReceived, null);
		    }

		    void OnHTTPResponseReceived(string response)
		    {
		        // The caller's handler runs before the next dispatch, and an empty queue clears
		        // the flag so the next signed request is sent directly.
		        Handler(response);

		        if (httpRequestQueue.Count == 0) {
		            isHTTPRequestSending = false;
		        } else {
		            HTTPRequestSet set = httpRequestQueue.Dequeue();
		            set.SendRequest();
		        }
		    }

		}

	}
}

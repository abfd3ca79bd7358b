/*
 * Wraps a typed request. The constructor resolves an API name to a URL through ApiData, DoRequest
 * hands that URL to DataSourceProxy, and the raw JSON reply is parsed into either ApiError or T.
 */
using System;
using System.Collections.Generic;
using static Api.ApiErrorEntity;

namespace Helper
{
	public class DataSourceProxyRequest<T> 
	{
		static public bool isErrorHandler = false;
		Action<T> entityHandler;
		Action<ApiError> errorHandler;
		string url;
		object requestObj;

		public DataSourceProxyRequest(string api, object requestObj, Action<T> onResponseRequest, Action<ApiError> onErrorResponseRequest = null)
		{
			url = ApiData.GetDataURL(api);
			 
			UnityEngine.Debug.Log("["+api+"]=> [" + url + "]");
			this.requestObj = requestObj;
            entityHandler = onResponseRequest;
            errorHandler = onErrorResponseRequest;
		}

		public bool DoRequest()
		{
			// An API name that resolves to no URL makes DoRequest return false without sending
			// anything.
			if (string.IsNullOrEmpty(url))
			{
                UnityEngine.Debug.Log(url + " << URL called url null");
				return false;
			}

			return DataSourceProxy.Instance.Request(url, requestObj, DataSourceProxyResponseHandler, errorHandler);
		}

		public void DataSourceProxyResponseHandler(string s)
		{
            var j = MiniJSON.Json.Deserialize(s) as Dictionary<string, object>;
            // Without an error handler, even replies carrying errorMsg are parsed as T and passed
            // to the entity handler.
            if (j.ContainsKey("errorMsg") && errorHandler != null)
            {
                ApiError apiError = DataSourceProxy.Instance.TextToObject<ApiError>(s);
                errorHandler(apiError);
            }
            else
            {
                T entity = DataSourceProxy.Instance.TextToObject<T>(s);
                entityHandler(entity);
            }
		}

	}
}

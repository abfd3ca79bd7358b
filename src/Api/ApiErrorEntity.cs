/*
 * Holds the serializable shape of an API error reply, and every field in it, including result and
 * errorCode, is a string.
 */
using UnityEngine;

namespace Api
{
	/// <summary>
	/// API error entity.
	/// </summary>
	public class ApiErrorEntity
	{
		[System.Serializable]
		public class ApiError
		{
			public string api_name;
			public string user_id;
			public string result;
			public string errorCode;
			public string errorMsg;
			public string store_url;
		}
	}
}

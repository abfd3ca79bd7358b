/*
 * Client for unsigned requests; its header setup defers entirely to BaseHTTPClient.
 */
using UnityEngine;

namespace Helper
{
	public class HTTPClient : BaseHTTPClient
	{
		public HTTPClient(MonoBehaviour owner)
			: base(owner)
		{

		}

		protected override void SetRequestHeader()
		{
			base.SetRequestHeader();
		}
	}
}

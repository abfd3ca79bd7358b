// Stand-in for the TORVATRA SDK's DXP (cross-promotion incentive) API. No DXP service is here: each call is
// recorded and answers nothing (completes with no value).
using System;
using StandIn;

namespace TORVATRA.Unity
{
	public class DxpConversion { public string conversion_id; }
	public class DxpIncentiveData { public string userId; public string fromAppId; }
	public class DxpIncentiveList { public DxpIncentiveData[] data; }
	public class Incentive { public string UserId; public string FromAppId; }
	public class DxpException : Exception { public string ErrorCode; }

	public static class DxpApi
	{
		public static IObservable<DxpConversion> GetConversionAsObservable(string appId, string userId)
		{
			Engine.Report("TORVATRA DXP: get conversion " + userId);
			return new Answer<DxpConversion>();
		}

		public static IObservable<DxpConversion> SetIncentiveAsObservable(string conversionId)
		{
			Engine.Report("TORVATRA DXP: set incentive " + conversionId);
			return new Answer<DxpConversion>();
		}

		public static IObservable<DxpIncentiveList> GetIncentiveAsObservable(string appId, string userId)
		{
			Engine.Report("TORVATRA DXP: get incentive " + userId);
			return new Answer<DxpIncentiveList>();
		}
	}
}

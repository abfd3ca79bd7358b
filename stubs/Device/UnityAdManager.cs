// Stand-in for the Unity Ads plug-in (UnityAdManager): a rewarded ad is started; the call is recorded.
using StandIn;

public static class UnityAdManager
{
	public static void StartUnityAds() { Engine.Report("Unity Ads: rewarded ad started"); }
}

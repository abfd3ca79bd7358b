// Stand-in for the native device plug-in (DeviceService): the app version and Google Ads conversion
// tracking. Tracking calls are recorded.
using UnityEngine;
using StandIn;

public static class DeviceService
{
	public static string GetAppVersion() { return Application.version; }
	public static void GoogleAdInstall() { Engine.Report("Google Ads: install"); }
	public static void GoogleAdPayment(string price) { Engine.Report("Google Ads: payment " + price); }
}

// Stand-in for the Party Track ad-tracking plug-in: its calls are recorded.
using StandIn;

public static class Partytrack
{
	public static void start(int appId, string appKey) { Engine.Report("Partytrack: start " + appId); }
	public static void sendEvent(int eventId) { Engine.Report("Partytrack: event " + eventId); }
	public static void sendPayment(string itemName, int quantity, string currency, double price)
	{
		Engine.Report("Partytrack: payment " + itemName + " x" + quantity + " " + price + " " + currency);
	}
}

// Stand-in for Unibill's Unibiller: a purchase answers unpaid. The game listens to none of Unibill's events,
// so the refusal is only recorded.
using StandIn;

public static class Unibiller
{
	public static void initiatePurchase(string productId, string developerPayload)
	{
		Engine.Report("Unibill: purchase " + productId + " cancelled (unpaid)");
	}
}

// The billing stand-ins' common rule (Unity IAP, Rakuten AppMarket, the TORVATRA payment page): no money is
// taken here, so every purchase answers unpaid (cancelled). Only a test's own call to PayNext makes the next
// purchase succeed, with the receipt the test gives.
namespace StandIn
{
	public static class Billing
	{
		static string receipt;

		/// <summary>Test only: the next purchase succeeds with this receipt (one purchase).</summary>
		public static void PayNext(string receipt) { Billing.receipt = receipt; }

		/// <summary>The receipt of a purchase being made now, or null: unpaid.</summary>
		internal static string Take()
		{
			string r = receipt;
			receipt = null;
			return r;
		}
	}
}

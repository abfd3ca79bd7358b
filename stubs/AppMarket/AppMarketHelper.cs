// Stand-in for Rakuten AppMarket's in-app billing helper (AppMarketHelper, its callback and the Iab* results).
// The store is reachable: set-up, inventory, SKU details and consuming answer at once. A purchase answers unpaid
// (OnIabPurchaseFinished with a failed, cancelled result) unless a test has called StandIn.Billing.PayNext,
// which makes that one purchase succeed; the purchase's OriginalJson is the test's receipt. A bought item is
// owned until it is consumed.
using System.Collections.Generic;
using UnityEngine;
using StandIn;

public interface AppMarketHelperCallback
{
	void OnAppMarketSetupFinished();
	void OnInitBIllingFinished(IabResult result);
	void OnIabQueryInventoryFinished(IabResult result, IabInventory inventory);
	void OnIabQuerySkuDetailsFinished(IabResult result, Dictionary<string, IabSkuDetails> skuDetailsDictionary);
	void OnIabPurchaseFinished(IabResult result, IabPurchase purchase);
	void OnIabConsumeFinished(IabResult result, IabPurchase purchase);
}

public class IabResult
{
	readonly bool success;
	readonly string message;
	internal IabResult(bool success, string message) { this.success = success; this.message = message; }
	public bool IsSuccess() { return success; }
	public override string ToString() { return message; }
}

public class IabPurchase
{
	public string OriginalJson { get; private set; }
	internal IabPurchase(string originalJson) { OriginalJson = originalJson; }
}

public class IabSkuDetails { }

public class IabInventory
{
	readonly Dictionary<string, IabPurchase> owned;
	internal IabInventory(Dictionary<string, IabPurchase> owned) { this.owned = owned; }
	public IabPurchase getPurchase(string sku)
	{
		IabPurchase p;
		return owned.TryGetValue(sku, out p) ? p : null;
	}
}

public class AppMarketHelper : MonoBehaviour
{
	static readonly IabResult Ok = new IabResult(true, "OK");
	AppMarketHelperCallback callback;
	readonly Dictionary<string, IabPurchase> owned = new Dictionary<string, IabPurchase>();

	public void SetUp(AppMarketHelperCallback callback, string licenseKey)
	{
		this.callback = callback;
		callback.OnAppMarketSetupFinished();
	}

	public void InitBilling() { callback.OnInitBIllingFinished(Ok); }

	public void QueryInventory() { callback.OnIabQueryInventoryFinished(Ok, new IabInventory(new Dictionary<string, IabPurchase>(owned))); }

	public void LaunchPurchaseFlow(string itemId, string payload)
	{
		string receipt = Billing.Take();
		Engine.Report("AppMarket: purchase " + itemId + (receipt == null ? " cancelled (unpaid)" : " paid"));
		if (receipt == null) { callback.OnIabPurchaseFinished(new IabResult(false, "User canceled"), null); return; }
		IabPurchase purchase = new IabPurchase(receipt);
		owned[itemId] = purchase;
		callback.OnIabPurchaseFinished(Ok, purchase);
	}

	public void QuerySkuDetails(string[] skus)
	{
		Dictionary<string, IabSkuDetails> details = new Dictionary<string, IabSkuDetails>();
		foreach (string sku in skus) details[sku] = new IabSkuDetails();
		callback.OnIabQuerySkuDetailsFinished(Ok, details);
	}

	public void Consume(string itemId)
	{
		IabPurchase purchase;
		if (!owned.TryGetValue(itemId, out purchase)) { callback.OnIabConsumeFinished(new IabResult(false, "Item not owned"), null); return; }
		owned.Remove(itemId);
		callback.OnIabConsumeFinished(Ok, purchase);
	}
}

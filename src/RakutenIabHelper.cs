/*
 * Drives in-app purchases through an AppMarketHelper component as one persistent object: the first
 * instance survives scene loads, and later copies destroy themselves. Store ids from the server's
 * payment list are cached when data loading completes, and after billing starts, owned listed
 * items are consumed. A purchase goes through purchase, then a SKU detail query, then consume,
 * each started from the previous callback. A successful consume sends the receipt and price to the
 * server and shows a completion popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RakutenIabHelper : MonoBehaviour ,AppMarketHelperCallback
{
	
	// ライセンスキー
	[SerializeField]
	private string LicenseKey;

	/// <summary>
	/// Holds the first instance; Start checks it so that duplicates placed in later scenes destroy
	/// themselves.
	/// </summary>
	static RakutenIabHelper rakutenIabHelper = null;
	
	static AppMarketHelper mAmHelper;
	
	[SerializeField]
	private GameObject netLoading;

	/// <summary>
	/// Read by OnAppMarketError to choose between a failure popup in 06_Gacha or 06_GachaProduction
	/// and a plain teardown; FinishDisplay clears it.
	/// </summary>
	public static string sceneName;
	
	static List<Api.InAppPurchaseEntity.PaymentList> paymentList;

	static string[] mItemList;
	/// <summary>
	/// Id of the purchase in progress; the SKU query and OnIabConsumeFinished read it, and each new
	/// purchase overwrites it.
	/// </summary>
	static string mItemId;

	public static AppMarketHelper Iab {
		get{ return mAmHelper;}
	}
	
	public GameObject NetLoading
	{
		get
		{
			return this.netLoading;
		}
		set
		{
			this.netLoading = value;
		}
	}
	
	
	void Start(){
		if(rakutenIabHelper != null){
			Destroy(this.gameObject);
			return;
		}
		Debug.Log("AppMarketHelper : Start");

		DontDestroyOnLoad(this.gameObject);
		rakutenIabHelper = this;

		// The payment list reaches finishedDataLoad only through this subscription.
		Api.StartApplication.dataCompleteDelegate += finishedDataLoad;

		mAmHelper = gameObject.GetComponent<AppMarketHelper>();
		// SetUp comes before InitBilling; the billing result arrives in OnInitBIllingFinished.
		Iab.SetUp (this, LicenseKey);
		Iab.InitBilling ();
	}

	void finishedDataLoad(List<Api.InAppPurchaseEntity.PaymentList> pList){
		List<string> buff = new List<string>();
		foreach (Api.InAppPurchaseEntity.PaymentList p in pList) {
			// IndexOf not being -1 makes this a substring test: only store ids that contain
			// ApiData._payItem are kept.
			if(p.store_id.IndexOf(ApiData._payItem) != -1 && buff != null){
				buff.Add(p.store_id);
			}	
		}
		
		// The full list is kept for the price lookup after consume, while mItemList holds only the
		// filtered ids.
		paymentList = pList;
		mItemList = buff.ToArray ();
	}
	
	public static void LaunchPurchaseFlowEvent(string itemId, string payload)
	{
		Debug.Log("AppMarketHelper : LaunchPurchaseFlowEvent : " + itemId);
		mItemId = itemId;
		Iab.LaunchPurchaseFlow (itemId, payload);
	}


	public void OnAppMarketSetupFinished()
	{
		Debug.Log("AppMarketHelper OnAppMarketSetupFinished");
	}
	
	public void OnAppMarketError(string action, string message)
	{
		Debug.Log ("AppMarketHelper OnAppMarketError " + action + ", " + message);
		if(sceneName == "06_Gacha" || sceneName == "06_GachaProduction"){
			FinishDisplay("購入に失敗しました", System.Reflection.MethodBase.GetCurrentMethod().Name);
		}else{
			LoadingExit();
		}
	}
	
	public void OnInitBIllingFinished(IabResult result)
	{
		Debug.Log ("AppMarketHelper OnInitBIllingFinished " + result);
		if(result.IsSuccess ())
		{
			Iab.QueryInventory ();
		}
		else
		{
			Debug.Log ("AppMarketHelper FAILED.");
		}
	}
	
	public void OnIabQueryInventoryFinished(IabResult result, IabInventory inventory)
	{
		Debug.Log ("AppMarketHelper OnIabQueryInventoryFinished " + result + ", " + inventory);
		// The loop variable shadows the static mItemId, so this loop leaves the purchase id
		// unchanged.
		foreach (string mItemId in mItemList) {
			IabPurchase p = inventory.getPurchase (mItemId);
			if (p != null) {
				Iab.Consume (mItemId);
			}
		}
	}
	
	public void OnIabQuerySkuDetailsFinished(IabResult result, Dictionary<string, IabSkuDetails> skuDetailsDictionary)
	{
		Debug.Log ("AppMarketHelper OnIabQuerySkuDetailsFinished " + result);
		if (result.IsSuccess()) {
			// Consumption starts only after the SKU query succeeds; a failure ends the loading
			// display instead.
			Iab.Consume (mItemId);
		} else {
			LoadingExit();
		}
	}
	
	public void OnIabPurchaseFinished(IabResult result, IabPurchase purchase)
	{
		Debug.Log ("AppMarketHelper OnIabPurchaseFinished " + result + ", " + purchase);
		if (result.IsSuccess ()) {
			Iab.QuerySkuDetails (new string[] { mItemId});
		} else {
			LoadingExit();
		}

	}
	
	public void OnIabSubscriptionPurchaseFinished(IabResult result, IabPurchase purchase)
	{
		Debug.Log ("AppMarketHelper OnIabSubscriptionPurchaseFinished " + result + ", " + purchase);
	}
	
	public void OnIabConsumeFinished(IabResult result, IabPurchase purchase)
	{
		Debug.Log ("AppMarketHelper OnIabConsumeFinished " + result + ", " + purchase);
		if(result.IsSuccess ())
		{


			// The price stays 0 when the payment list is missing or has no matching store id, and
			// then nothing is sent to the server.
			int currentPieci = 0;
			if (paymentList != null) {
				foreach (Api.InAppPurchaseEntity.PaymentList p in paymentList) {
					if (p.store_id == mItemId) {
						 // int.Parse throws on a price that is not an integer string.
						 currentPieci = int.Parse(p.price);
						break;
					}
				}
			} else {
				Debug.Log("データ取れなかったよー");
			}

			if (currentPieci != 0) {
				Api.InAppPurchaseSuccessEntity.InAppPurchaseSend iaps = new Api.InAppPurchaseSuccessEntity.InAppPurchaseSend ();
				iaps.storeId = mItemId;
				iaps.receipt = purchase.OriginalJson;
				// The currency is fixed to JPY, and the amount comes from the payment list, not
				// from the store.
				iaps.isoCurrencySymbol = "JPY";
				iaps.priceInLocalCurrency = currentPieci;
				
				Debug.Log ("課金保留処理 storeId : " + iaps.storeId);
				Debug.Log ("課金保留処理 receipt length : " + (iaps.receipt == null ? 0 : iaps.receipt.Length));
				Debug.Log ("課金保留処理 isoCurrencySymbol : " + iaps.isoCurrencySymbol);
				Debug.Log ("課金保留処理 priceInLocalCurrency : " + iaps.priceInLocalCurrency);
				
				new Api.InAppPurchaseSuccessApplication (iaps);
			}
			
			// Shown after every successful consume, even when no price was found.
			FinishDisplay("購入が完了しました", System.Reflection.MethodBase.GetCurrentMethod().Name);
		}
	}
	
	public void OnInitLicenseFinished()
	{
		Debug.Log ("AppMarketHelper OnInitLicenseFinished ");
	}
	
	public void OnLicenseCheckFinished(bool isSucceed, bool isLicensed)
	{
		Debug.Log ("AppMarketHelper OnLicenseCheckFinished " + isSucceed + ", " + isLicensed);
	}

	/// <summary>
	/// Clears sceneName, disables the UICamera on the NguiCamera-tagged object, and opens the
	/// one-choice mesh popup, whose button sends ConfirmPopUpFix to this object; methodName is only
	/// logged.
	/// </summary>
	private void FinishDisplay(string massage, string methodName){
		Debug.Log(methodName);
		
		sceneName = string.Empty;
		GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
		string title = "オーブ購入";
		GameObject a = gameObject; 
		Helper.NguiPopupHelper newh = new Helper.NguiPopupHelper();
		newh.CommonPopUpHelper(title, massage, a, a, "ConfirmPopUpFix", string.Empty, "1_PopUp1ChoiceMesh");
	}

	/// <summary>
	/// Button handler for FinishDisplay's popup: it re-enables the camera, destroys the popup and
	/// stops the /EnvLoading indicator, the same teardown as LoadingExit.
	/// </summary>
	void ConfirmPopUpFix()
	{
		GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
		Helper.NguiPopupHelper n = new Helper.NguiPopupHelper();
		n.CommonPopUpDestroy();
		GameObject commonLoading = GameObject.Find("/EnvLoading");
		commonLoading.GetComponent<CommonLoading>().StopLoading();
	}
	
	private void LoadingExit(){
		GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
		Helper.NguiPopupHelper n = new Helper.NguiPopupHelper();
		n.CommonPopUpDestroy();
		GameObject commonLoading = GameObject.Find("/EnvLoading");
		commonLoading.GetComponent<CommonLoading>().StopLoading();
	}
}

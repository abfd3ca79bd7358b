/*
 * Connects Unity IAP to the game's server and its NGUI popups. One instance survives scene loads;
 * once application data finishes loading it builds a store configuration of consumable products
 * from the payment list and starts Unity IAP, which calls OnInitialized to keep the controller and
 * extensions in static fields. BuyProductID then starts a purchase, and Unity IAP answers through
 * ProcessPurchase, which turns the store receipt into a server request, or through
 * OnPurchaseFailed. Each purchase outcome ends in finishDisplay, which disables NGUI input and
 * shows a popup until ConfirmPopUpFix restores input and stops the loading display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using LitJson;

using Api;
using Helper;


public class UnityIapHelper : SingletonMonoBehaviourFast<UnityIapHelper>, IStoreListener
{
    /// <summary>
    /// Filled by InitializePurchasing with each store id added to the store configuration, when a
    /// list is assigned.
    /// </summary>
    [SerializeField]
    List<string> storeIdList;
    public List<string> StoreIdList
    {
        get { return storeIdList; }
        set { storeIdList = value; }
    }
    [SerializeField]
    GameObject netLoading;
    public GameObject NetLoading
    {
        get { return netLoading; }
        set { netLoading = value; }
    }
    
    /// <summary>
    /// Set to the first instance that starts; later instances are destroyed in Start.
    /// </summary>
    private static UnityIapHelper unityIapHelper;
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// Serialized to JSON as send.receipt; on Google Play, json holds the serialized ReceiptInfo
    /// and signature and developerPayload come from the store payload.
    /// </summary>
    private class Receipt
    {
        public string transactionID = string.Empty;
        public string payload = string.Empty;
        public string json = string.Empty;
        public string signature = string.Empty;
        public string developerPayload = string.Empty;
    }

    /// <summary>
    /// Fields copied from the Google Play purchase details; any field the details lack stays empty.
    /// </summary>
    private class ReceiptInfo
    {
        public string orderId = string.Empty;
        public string packageName = string.Empty;
        public string productId = string.Empty;
        public string purchaseTime = string.Empty;
        public string purchaseState = string.Empty;
        public string developerPayload = string.Empty;
        public string purchaseToken = string.Empty;
    }

    /// <summary>
    /// Logged when a purchase arrives and cleared by finishDisplay.
    /// </summary>
    public static string sceneName;

    void Start()
    {
        if (m_StoreController == null)
        {
            // A second instance that starts before initialization has completed is destroyed, so
            // only the first keeps the delegate subscription.
            if (unityIapHelper != null)
            {// シーン変更でのスタート呼び出しは削除する
                Destroy(base.gameObject);
                return;
            }
            Debug.Log("InAppPurchaseHelper");
            DontDestroyOnLoad(base.gameObject);
            unityIapHelper = this;
            // Purchasing starts only after data loading delivers the payment list through this
            // delegate.
            Api.StartApplication.dataCompleteDelegate += this.finishedDataLoad;
        }
    }

    private void finishedDataLoad(List<InAppPurchaseEntity.PaymentList> paymentList)
    {
        InitializePurchasing(paymentList);
    }


    //　　初期化:公開有
    public void InitializePurchasing(List<InAppPurchaseEntity.PaymentList> paymentList)
    {
        // Calls after initialization are ignored, so the first payment list fixes the product set.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        foreach (var payment in paymentList)
        {
            // Only store ids that contain ApiData._payItem are offered, each as a consumable.
            if (payment.store_id.IndexOf(ApiData._payItem) != -1)
            {
                builder.AddProduct(payment.store_id, ProductType.Consumable);
                if (storeIdList != null)
                {
                    storeIdList.Add(payment.store_id);
                }
            }
        }
        // Initialization finishes asynchronously in OnInitialized or OnInitializeFailed; until
        // then IsInitialized is false and BuyProductID shows the failure popup.
        UnityPurchasing.Initialize(this, builder);
    }

    //　　初期化確認
    private bool IsInitialized()
    {
        // Both are set together in OnInitialized.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    //　　購入:公開有
    public void BuyProductID(string productId, string payload)
    {
        //　　初期化済み
        if (IsInitialized())
        {
            // A purchase needs the product to be in the configured catalogue and available; the
            // payload is handed to the store with it.
            Product product = ((m_StoreController.products).WithID(productId));
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The result arrives later through ProcessPurchase or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product, payload);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                // The method name passed here is only logged by finishDisplay.
                finishDisplay("購入に失敗しました", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        //　　未初期化
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            finishDisplay("購入に失敗しました", System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Restore purchases.
    /// For apple platforms, only transactions from current Apple user/current store front can be restored.
    /// This will trigger some Apple default prompt to signin with Apple Account.
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        { // Otherwise ...
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //　　購入初期化:公開有
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Kept in static fields, so IsInitialized stays true across scene loads.
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    //　　購入エラー処理:公開有
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }


    //　　購入が成功時の処理
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log ("PurchaseProcessingResult - Scene :" + sceneName);
		Debug.Log("Purchase OK");
        Debug.Log("Purchase Receipt : " + args.purchasedProduct.receipt);
        Debug.Log("Purchase item : " + args.purchasedProduct.definition.id);
        Debug.Log("Purchase item : " + args.purchasedProduct.metadata.isoCurrencyCode);
        Debug.Log("Purchase item : " + args.purchasedProduct.metadata.localizedPrice);
        Receipt receipt = new Receipt();
        ReceiptInfo ReceiptInfo = new ReceiptInfo();

        var json = JsonMapper.ToObject(args.purchasedProduct.receipt);

        string storeValue = string.Empty;

        // Payload is handled only if the Store key came earlier in the iteration, since storeValue
        // is read when the Payload key is reached; otherwise payload stays empty.
        foreach (string key in json.Keys)
        {
            Debug.Log("Data:" + key);
            // storeを確認する
            if (key == "Store")
            {
                storeValue = (string)json[key];
            }
            // トランザクションID
            else if (key == "TransactionID")
            {
                receipt.transactionID = (string)json[key];
            }
            else if (key == "Payload") // データ
            {
                // The Apple payload is stored as is and receipt.json stays empty.
                if (storeValue == "AppleAppStore")
                {
                    receipt.payload = (string)json[key];
                }
                else if (storeValue == "GooglePlay")
                {
                    // The Google Play payload is itself JSON: its json member is another JSON
                    // string holding the purchase details, and its signature member is kept as is.
                    JsonData payloadjson = JsonMapper.ToObject((string)json[key]);
                    receipt.payload = (string)json[key];
                    foreach (string content in payloadjson.Keys)
                    {
                        Debug.Log("Payload:" + content);
                        if (content == "json")
                        {
                            JsonData detailjson = JsonMapper.ToObject((string)payloadjson[content]);
                            foreach (string detail in detailjson.Keys)
                            {
                                Debug.Log("Receipt:" + detail + " " + detailjson[detail]);
                                if (detail == "orderId")
                                {
                                    ReceiptInfo.orderId = (string)detailjson[detail];
                                }
                                else if (detail == "packageName")
                                {
                                    ReceiptInfo.packageName = (string)detailjson[detail];
                                }
                                else if (detail == "productId")
                                {
                                    ReceiptInfo.productId = (string)detailjson[detail];
                                }
                                else if (detail == "purchaseTime")
                                {
                                    // purchaseTime and purchaseState are not strings in the
                                    // details, so they are converted with ToString.
                                    ReceiptInfo.purchaseTime = detailjson[detail].ToString();//object
                                }else if (detail == "purchaseState")
                                {
                                    ReceiptInfo.purchaseState = detailjson[detail].ToString();//int
                                }else if (detail == "developerPayload")
                                {
                                    receipt.developerPayload = (string)detailjson[detail]; // developerPayloadはレスポンスのpayloadを使用して領収書検証を送信してください
                                    ReceiptInfo.developerPayload = (string)detailjson[detail];
                                }else if (detail == "purchaseToken")
                                {
                                    ReceiptInfo.purchaseToken = (string)detailjson[detail];
                                }
                                
                            }
                        }
                        else if (content == "signature")
                        {
                            receipt.signature = (string)payloadjson[content];
                        }
                    }

                    // Jsonデータを作成
                    receipt.json = StringLib.ObjectToJson(ReceiptInfo).ToString();
                }
            }
        }
        
        // サーバに送る情報
        InAppPurchaseSuccessEntity.InAppPurchaseSend send = new InAppPurchaseSuccessEntity.InAppPurchaseSend();
        send.storeId = args.purchasedProduct.definition.id;
        send.receipt = StringLib.ObjectToJson(receipt).ToString();
        send.isoCurrencySymbol = args.purchasedProduct.metadata.isoCurrencyCode;
        // decimal.ToInt32 truncates toward zero, so a price of 120.99 becomes 120.
        send.priceInLocalCurrency = decimal.ToInt32(args.purchasedProduct.metadata.localizedPrice);

        // The send data goes to InAppPurchaseSuccessApplication through its constructor; no result
        // is read back here.
        new InAppPurchaseSuccessApplication(send);

        finishDisplay("購入が完了しました", System.Reflection.MethodBase.GetCurrentMethod().Name);

        return PurchaseProcessingResult.Complete;// これを呼び出すと購入が完了
    }

    //　　購入に失敗した時の処理
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // The store-specific id and the failure reason are logged before the failure popup.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        finishDisplay("購入に失敗しました", System.Reflection.MethodBase.GetCurrentMethod().Name);
    }

    private void finishDisplay(string massage, string methodName)
    {
        Debug.Log(methodName);
        // Cleared so the next purchase starts with no scene name logged.
        sceneName = string.Empty;
        UICamera nguiCamera = GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>();
        // 二重処理防止の為のlock
        nguiCamera.enabled = false;

        GameObject baseObject = this.gameObject;

        NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
        // The popup is given this object and the method name ConfirmPopUpFix, which undoes the
        // input lock set just above.
        nguiPopupHelper.CommonPopUpHelper("オーブ購入", massage, baseObject, baseObject, "ConfirmPopUpFix", string.Empty, "1_PopUp1ChoiceMesh", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
    }

    private void ConfirmPopUpFix() {
        // Re-enables the NGUI camera disabled by finishDisplay, then closes the popup and stops
        // the loading display on the /EnvLoading object.
        UICamera nguiCamera = GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>();
        nguiCamera.enabled = true;

        NguiPopupHelper nguiPopupHelper = new NguiPopupHelper();
        nguiPopupHelper.CommonPopUpDestroy();

        GameObject commonLoadingObj = GameObject.Find("/EnvLoading");
        CommonLoading commonLoadingScript = commonLoadingObj.GetComponent<CommonLoading>();
        commonLoadingScript.StopLoading();
    }

    private void Destroy()
    {
        // Removes the finishedDataLoad subscription that Start added.
        Api.StartApplication.dataCompleteDelegate -= this.finishedDataLoad;

    }
}

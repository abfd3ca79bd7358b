/*
 * Handles a shop item button in the gacha scene, choosing a path from the static
 * GachaShopView._shopType. Shop type 1, and any value other than 2 or 3, start an in-app purchase:
 * the item's store ID is joined to the value from UiidManager.GetUiid, AES-encrypted into a
 * payload, and passed to one of two purchase flows chosen by ApiData._subPlatformId. Types 2 and 3
 * turn off NGUI input by disabling the UICamera and open a confirmation popup whose buttons call
 * back into this component by method name. On OK a ShopBuyApplication request is made, isHttpFin
 * waits for it and shows a result popup, and that popup's OK handler turns input back on and
 * closes the popup.
 */
using UnityEngine;
using System.Collections;

namespace ButtonManager {

	public class ShopButton : MonoBehaviour
	{
		void OnClick ()
		{
			CriSoundManager.sePlayCue ((int)CriSoundManager.SE.SE9105);
			//購入結果をガチャのデータにも反映させる
			ShopViewManager._sceneBackName = "06_Gacha";
			
			if (ViewLogic.GachaShopView._shopType == 1) {
				ViewLogic.GachaShopItemView parentView = GetComponentInParent<ViewLogic.GachaShopItemView> ();

				string uiid = UiidManager.GetUiid (ApiData._bundle);
				Debug.Log ("ButtonManager : " + parentView._itemStoreID);
				// Two store IDs take no action here, so for them only the sound and the back-scene
				// name are set.
				if (parentView._itemStoreID == "appdiver") {
				} else {
					if (parentView._itemStoreID == "careward") {
					} else {
						if (parentView != null) {
							//表示シーンの制御
							RakutenIabHelper.sceneName = "06_Gacha";
							//AES
							AES256Cipher aes = new AES256Cipher ();
							// The payload is the uiid and store ID joined by a colon, then
							// encrypted; for uiid "abc" and store ID "item01" the plaintext is
							// "abc:item01". The same payload goes to whichever purchase flow runs
							// below.
							string payload = aes.AES_encrypt (uiid + ":" + parentView._itemStoreID, "YOUR_AES_KEY");

							//プラットフォーム毎に実行を分岐
							if (ApiData._subPlatformId == 4) {
								//楽天
								RakutenIabHelper.LaunchPurchaseFlowEvent (parentView._itemStoreID, payload);
							} else {
								//通常
								SetLoadingActive (true);

								//Unibillerに渡す課金パラメータ
								string productId = parentView._itemStoreID;
								string devPayload = payload; 
								//Unibiller実装での購入フロー
								Unibiller.initiatePurchase (productId, devPayload);
							}
						}
					}
				}
			} else if (ViewLogic.GachaShopView._shopType == 2) {

				//カメラOFF
				GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = false;

				//itemの情報
				ViewLogic.GachaShopItemView parent = GetComponentInParent<ViewLogic.GachaShopItemView> ();
				// The price is the item's orb cost and user_orb is the orb count from the first
				// user_info entry; both stay strings and are passed to the popup as they are.
				string price = parent._orbCount;
				string user_orb = ViewLogic.GachaViewManager.UserGachaLocalData.user_info [0].orb;

				GameObject _instance = gameObject;
				Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper ();
				// The popup calls ItemByOrbFixButton or ItemByOrbCancelButton on this object by
				// name, so renaming either method stops that button from working.
				popupHelper.UseOrbPopupGeneralPurpose ("ItemByOrbFixButton", "ItemByOrbCancelButton", UseOrbType.Item, user_orb, price, _instance, _instance, "O K", "キャンセル");
			} else if (ViewLogic.GachaShopView._shopType == 3) {
				
				//カメラOFF
				GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = false;

				GameObject _instance = gameObject;
				Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper ();
				// SoulChangeOk and SoulChangeCancel are the named callbacks; NGUI input stays off
				// until one of them, or the result popup's handler, turns the camera back on.
				popupHelper.CommonPopUpHelper ("ソウル変換", "ソウルを変換しますがよろしいですか？", _instance, _instance, "SoulChangeOk", "SoulChangeCancel", "2_PopUp2Choice", "O K", "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			} else {
				//売り切るのみ
				ViewLogic.GachaShopItemView parentView = GetComponentInParent<ViewLogic.GachaShopItemView> ();
				// This path buys right away with no confirmation popup, and sets a different
				// return scene name from the first branch.
				if (parentView != null) {
					//表示シーンの制御
					Debug.Log ("Common 課金");
					RakutenIabHelper.sceneName = "06_GachaProduction";
					string uiid = UiidManager.GetUiid (ApiData._bundle);
					AES256Cipher aes = new AES256Cipher ();
					string payload = aes.AES_encrypt (uiid + ":" + parentView._itemStoreID, "YOUR_AES_KEY");
					//プラットフォーム毎に実行を分岐
					if (ApiData._subPlatformId == 4) {
						//楽天
						RakutenIabHelper.LaunchPurchaseFlowEvent (parentView._itemStoreID, payload);
					} else {
						//通常
						SetLoadingActive (true);

						//Unibillerに渡す課金パラメータ
						string productId = parentView._itemStoreID;
						string devPayload = payload; 
						//Unibiller実装での購入フロー
						Unibiller.initiatePurchase (productId, devPayload);
					}
				}
			}
		}

		/// <summary>
		/// Orb purchase confirmed: sends the buy request for the item's _shopID, then isHttpFin
		/// with mode 2 waits for it and shows the purchase result popup.
		/// </summary>
		public void ItemByOrbFixButton ()
		{
			CriSoundManager.sePlayCue ((int)CriSoundManager.SE.SE9105);

			ViewLogic.GachaShopItemView parent = GetComponentInParent<ViewLogic.GachaShopItemView> ();
			//アイテム交換通信

			new Api.ShopBuyApplication (parent._shopID);
			// The request object is not kept; completion is read through the static
			// ShopBuyApplication.isHttpFin().
			StartCoroutine (isHttpFin (2));
		}
		
		/// <summary>
		/// Only turns NGUI input back on; unlike SoulChangeCancel it does not call
		/// CommonPopUpDestroy.
		/// </summary>
		public void ItemByOrbCancelButton ()
		{
			CriSoundManager.sePlayCue ((int)CriSoundManager.SE.SE9106);
			
			GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = true;
		}

		public void SoulChangeOk ()
		{
			CriSoundManager.sePlayCue ((int)CriSoundManager.SE.SE9105);

			ViewLogic.GachaShopItemView parent = GetComponentInParent<ViewLogic.GachaShopItemView> ();
			//アイテム交換通信

			new Api.ShopBuyApplication (parent._shopID);
			StartCoroutine (isHttpFin (3));
		}

		public void SoulChangeCancel ()
		{
			CriSoundManager.sePlayCue ((int)CriSoundManager.SE.SE9106);
			
			GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = true;

			Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper ();
			popupHelper.CommonPopUpDestroy ();
		}

		/// <summary>
		/// Static, so one loading object is shared by every ShopButton; while it is unset,
		/// SetLoadingActive only writes a log line.
		/// </summary>
		public static GameObject netLoading;
		public void SetLoadingActive(bool active){
			if (netLoading != null)
				netLoading.SetActive (active);
			else
				Debug.Log("LiLi ぬるー");
		}

		/// <summary>
		/// Mode 2 or 3 picks the title, text and OK callback of the result popup; any other value
		/// leaves all three empty.
		/// </summary>
		IEnumerator isHttpFin (int buyOrConvert)
		{
			//100%にならないたまに1%しか進まないのでローディングエフェクト
			GameObject loadObj = (GameObject)Instantiate (Resources.Load ("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity);
			loadObj.transform.localPosition = new Vector3 (0, -20.0f, 0.0f);
			
			//HTTPリクエストの完了を待っている
			while (!Api.ShopBuyApplication.isHttpFin()) {
				// Yielding a plain bool makes Unity wait one frame, so the flag is checked once
				// per frame until the request reports done.
				yield return Api.ShopBuyApplication.isHttpFin();
			}
			
			//一度実行させたらフラグを落とす
			Api.ShopBuyApplication._success = false;
			
			string popupTitle = string.Empty;
			string popupText = string.Empty;
			string funcName = string.Empty;
			if (buyOrConvert == 2) {
				popupTitle = "アイテム購入";
				popupText = "購入完了しました";
				funcName = "HttpRequestBuyItem";
			} else if (buyOrConvert == 3) {
				popupTitle = "素材変換";
				popupText = "素材を変換しました";
				funcName = "HttpRequestNgButton";
			}
			Destroy (loadObj);
			GameObject _instance = gameObject;
			Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper ();
			// The one-choice popup gets an empty cancel callback name; its OK button calls
			// HttpRequestBuyItem after a purchase or HttpRequestNgButton after a conversion.
			popupHelper.CommonPopUpHelper (popupTitle, popupText, _instance, _instance, funcName, string.Empty, "1_PopUp1Choice", "O K", "キャンセル", Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

			//共通ビュー
			ViewLogic.GachaCommonView.Instance.Init (ViewLogic.GachaViewManager.UserGachaLocalData);
		}
		
		void HttpRequestNgButton ()
		{
			CriSoundManager.sePlayCue ((int)CriSoundManager.SE.SE9105);
			GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = true;
			Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper ();
			popupHelper.CommonPopUpDestroy ();
		}
		
		/// <summary>
		/// Rebuilds the shop view through Init, then turns NGUI input back on and closes the popup;
		/// HttpRequestNgButton does the same steps without the rebuild.
		/// </summary>
		void HttpRequestBuyItem ()
		{
			CriSoundManager.sePlayCue ((int)CriSoundManager.SE.SE9105);
			ViewLogic.GachaShopView.Instance.Init ();
			GameObject.FindGameObjectWithTag ("NguiCamera").GetComponent<UICamera> ().enabled = true;
			Helper.NguiPopupHelper popupHelper = new Helper.NguiPopupHelper ();
			popupHelper.CommonPopUpDestroy ();
		}
	}

}

/*
 * Handles taps on a shop entry: a non-payment entry opens the shop detail view, while a payment
 * entry starts a purchase. The static _isTap flag is shared by every instance and ignores further
 * taps until the chosen path clears it. A purchase shows the loading indicator and builds an
 * encrypted payload from the device id and store id. After a one-second delay it hands off by
 * sub-platform: 4 to RakutenIabHelper, 6 to the Torvatra payment API, and any other value to Unity
 * IAP. For platform 6, Update polls the API result and ConfirmPopUpFix then stops loading.
 */
using UnityEngine;

namespace ButtonManager
{
	public class ShopItemButton : MonoBehaviour
	{
		[SerializeField] private bool _isPayment;
		[SerializeField] private string _shopId;
		[SerializeField] private string _storeId;
		/// <summary>
		/// Static, so a tap on one button also blocks taps on all other shop buttons until it is
		/// cleared.
		/// </summary>
		private static bool _isTap;
		/// <summary>
		/// Set only when the platform 6 payment API is called, so Update polls the API result only
		/// for this button.
		/// </summary>
		private bool _torvatraUserNameApi;

		static ShopItemButton()
		{
			
		}

		public void SetIsPayment(bool isPayment)
		{
			_isPayment = isPayment;
		}

		public void SetShopId(string shopId)
		{
			_shopId = shopId;
		}

		public void SetStoreId(string storeId)
		{
			_storeId = storeId;
		}

		private void OnClick()
		{
			if (!_isTap)
			{
				_isTap = true;
				
				// 押した時のSE
				CriSoundManager.sePlayCue (9105);
					
					
				if (_isPayment)
				{
					PurchaseLoad();
				}
				else
				{
					// ショップ詳細画面へいく	
					_isTap = false;
					// The static shop id is assigned before the detail view is activated.
					ViewLogic.ShopDetailView._shopId = _shopId;
					SingletonMonoBehaviourFast<ViewLogic.ShopView>.Instance.GetShopDetail().SetActive(true);
				}
			}
		}

		private void Update()
		{
			if (ApiData._subPlatformId == 6 && _torvatraUserNameApi)
			{
				// Zero means the result is still pending; 1 only stops loading, while any other
				// nonzero value also re-enables the NGUI camera and destroys the common popup.
				if (Helper.TorvatraApiHelper._apiResult != 0)
				{
					_torvatraUserNameApi = false;
					if (Helper.TorvatraApiHelper._apiResult == 1)
					{
						_torvatraUserNameApi = false;
						ConfirmPopUpFix(false);
					}
					else
					{
						_torvatraUserNameApi = false;
						ConfirmPopUpFix(true);

					}
				}
			}
		}

		private void PurchaseLoad()
		{
			string uuid = UiidManager.GetUiid(ApiData._bundle);
			
			// 課金開発中ストアではインジケータが消し忘れることがあるので
			if (_storeId == "taldarix")
			{
				
			}
			else if (_storeId == "careward")
			{
				// 無料なのでインジケータは起動させない

				// このアイテムは無料です、今後二度と購入する必要はない（二度としないでください）アイテムです。
				// これは課金ではないので、ショップ遷移時にUpdateItemOwnedDateからitemを持っているか確認されるのでここでは、何もしない
			}
			else
			{
				GameObject envLoadingObj = GameObject.Find ("/EnvLoading");
				if (envLoadingObj != null)
				{
					// The loading overlay uses the shop view's front collider.
					envLoadingObj.GetComponent<CommonLoading>().LoadingColider = SingletonMonoBehaviourFast <ViewLogic.ShopView>.Instance.ShopFrontColider;
					envLoadingObj.GetComponent<CommonLoading> ().StartLoading ();
				}

				// 暗号化したペイロードを作りたい
				AES256Cipher cipher = new AES256Cipher();
				// The encrypted text is device uuid and store id joined by a colon, for example
				// "abc:item01".
				string payload = cipher.AES_encrypt(uuid + ":" + _storeId, "AES256_PAYLOAD_KEY_PLACEHOLDER"); // 32字まで

				// 0.5じゃ間に合わない時もあるのか・・・？
				StartCoroutine(Helper.WaitActionTimeHelper.deferredInvoke(1.0f, () =>
					{
						// ストアロードは復帰処理(AppStatusManager)を使わず、こっちで直接呼びます
						if (ApiData._subPlatformId == 4)
						{
							RakutenIabHelper.LaunchPurchaseFlowEvent(_storeId, payload);   
							_isTap = false;
						}
						else if (ApiData._subPlatformId == 6)
						{
							/*PaymentApi*/
							string transURL = string.Empty;
							// Only the first payment entry whose store_id matches is used; with no
							// match the payment API is not called and only _isTap is cleared.
							foreach (var paymentList in ShopViewManager.paymentList)
							{
								if (paymentList.store_id == _storeId)
								{
									// 課金アイコンとチャレンジパスアイコンのファイル名取得
									string paymentListId2 = SubstringRight(paymentList.payment_id, 2);
									string paymentIdPng = "payment_" + paymentListId2 + ".png";
									string paymentCardIdPng = "payment_cp_" + paymentListId2 + ".png";

									foreach (var contents in ShopViewManager.contentsList)
									{
										// Only shop-icon contents are checked, and the first name
										// match sets the URL; with no match transURL stays empty.
										if (contents.file_type_id == ((int)Api.ContentsEntity.FILE_TYPE_ID.ShopIcon).ToString())
										{
											if (contents.org_name == paymentIdPng || contents.org_name == paymentCardIdPng)
											{
												// 遷移先urlを代入
												transURL = string.Format ("{0}{1}{2}", 
													ApiData.GetContentsDataURL ("API_CONTENTS_REQUEST_URI"), 
													contents.file_path, 
													"?realse_id=" + contents.release_id);
												break;
											}
										}
									}
									
									_torvatraUserNameApi = true;
									// The shared result is reset to pending before the call, so
									// Update waits for this request's outcome.
									Helper.TorvatraApiHelper._apiResult = 0;
									SingletonMonoBehaviourFast <Helper.TorvatraApiHelper>.Instance.PaymentApi(paymentList, transURL, 1, envLoadingObj);									
									
									break;
								}
							}
							_isTap = false;
						}
						else
						{
							// Without an IAP instance, the error path stops the loading indicator
							// so the screen is not left blocked.
							if (SingletonMonoBehaviourFast<UnityIapHelper>.Instance != null) 
							{
								SingletonMonoBehaviourFast <UnityIapHelper>.Instance.BuyProductID(_storeId, payload);   
								_isTap = false;
							}
							else
							{
								Debug.LogError("IAP Instatnce not found...");
								ConfirmPopUpFix(false);
								_isTap = false;
							}
						}
					}));
			}
		}
		
		private string SubstringRight(string target, int length)
		{
			// Takes the last length characters, so target must be at least length long.
			return target.Substring(target.Length - length, length);
		}

		// ポップアップ強制に閉じる処理までやらないからダイアログがいつまでも残るのだ。。
		private void ConfirmPopUpFix(bool isPopup)
		{
			if (isPopup)
			{
				// Only the popup case needs the NGUI camera re-enabled and the common popup
				// removed; loading is stopped in both cases.
				GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
				Helper.NguiPopupHelper nguiPopupHelper = new Helper.NguiPopupHelper();
				nguiPopupHelper.CommonPopUpDestroy();				
			}
			GameObject envLoadingObj = GameObject.Find ("/EnvLoading");
			if (envLoadingObj != null)
			{
				envLoadingObj.GetComponent<CommonLoading> ().StopLoading ();
			}
		}
	}
}

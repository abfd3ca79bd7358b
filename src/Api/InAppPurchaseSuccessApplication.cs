/*
 * Reports a completed store purchase by posting the user id and the receipt to the "user_payment"
 * API, then applies the result locally. The constructor keeps the purchase record for the
 * callback, resolves the user id from LoadingManager or the encrypted prefs value, and sends
 * nothing if it is empty. When the server's sdk_result is "1", the callback adds the orbs of the
 * matching payment entry to the shop's user info and refreshes the header. It also mirrors the new
 * count into the gacha or quest scene's data and, in the "product" environment, reports the
 * payment to analytics.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using Helper;
using Api;

using ViewLogic;

namespace Api 
{
	public class InAppPurchaseSuccessApplication
	{
		private ApiSendValue _apiProperty;
		private static string _userId;

		/// <summary>
		/// The callback needs this record's storeId, currency symbol and price after the response
		/// arrives, so the constructor keeps it.
		/// </summary>
		private InAppPurchaseSuccessEntity.InAppPurchaseSend _purchaseItem;

		public static bool _success;

	    public InAppPurchaseSuccessApplication(InAppPurchaseSuccessEntity.InAppPurchaseSend sendItem)
		{
			this._purchaseItem = sendItem;
			string _receiptData = sendItem.receipt;

			_success = false;
			
			// LoadingでセットされているユーザーID情報が空ならLocalStrageから取得
			_userId = LoadingManager._userId;
			if(LoadingManager._userId == string.Empty)
			{
				string _eCode = Extention.CommonPlayerPrefs.CommonGetString("531vvvf8z2d1dfd67d4ddg92470eg27d");
	    		if(_eCode != string.Empty)
	    		{
					_userId = new AES256Cipher().AES_decrypt(_eCode, "");
	    		}
				if(_userId == string.Empty)
				{
					Debug.LogError("「user_id」が存在しない場合、処理がおかしいのでエラーパネル表示, 処理もストップ");
					return;
				}
			}

			this.InAppPurchaseSuccess(_receiptData);
		}

		public static bool isHttpFin()
		{
			return _success;
		}

		// 購入時のAPI
		private void InAppPurchaseSuccess(string reciptData)
		{
			this._apiProperty = new ApiSendValue();
			Dictionary<string, string> _sendParameters = new Dictionary<string, string>();
			_sendParameters.Add("user_id", _userId);
			_sendParameters.Add("receipt_data", reciptData);

			DataSourceProxyRequest<InAppPurchaseSuccessEntity.InAppPurchaseSuccess> request = new DataSourceProxyRequest<InAppPurchaseSuccessEntity.InAppPurchaseSuccess>
																(
																	"API_DATA_REQUEST_URI",
		                                                            this._apiProperty.ApiPostSendValue(_sendParameters, "user_payment"),
																	InAppPurchaseCallBack
																);
			request.DoRequest();
		}
		private void InAppPurchaseCallBack(InAppPurchaseSuccessEntity.InAppPurchaseSuccess res)
		{
			if(res != null){
				// Any non-null response marks the call finished, even when sdk_result isn't "1";
				// that case only logs.
				_success = true;
				Debug.Log("InAppPurchaseSuccessApplication End");

				if(res.sdk_result == "1"){
					
					//////////////////////////////////////////
					/// 内部でオーブ数を増やす
					//////////////////////////////////////////
					
					ShopViewManager._backToLoading = true;
					
			        // The added count stays 0 if no paymentList entry has this storeId, which
			        // leaves the orb count unchanged.
			        int _addOrb = 0;
					foreach(var item in ShopViewManager.paymentList)
					{
						if(item.store_id == this._purchaseItem.storeId)
						{
							_addOrb = int.Parse(item.orb);
							Debug.Log("購入オーブ数 : " + _addOrb);
							break;
						}
					}
					// Orb counts are held as strings, so they are parsed, added and written back.
					// For example, a held "120" plus a pack of "50" gives 170, stored as "170".
					// int.Parse throws if either string isn't an integer.
					int	_newOrbCount = int.Parse(ShopViewManager.userInfo[0].orb) + _addOrb;
			        Debug.Log("更新後の所持数 : " + _newOrbCount);
			        // 更新後のオーブ数を保存する
			        ShopViewManager.userInfo[0].orb = _newOrbCount.ToString();
			        // ヘッダーのオーブ表示数を更新
			        CommonHeader.Instance.GetOrbGameObject().GetComponent<UILabel>().text = _newOrbCount.ToString();

			        // ガチャシーンで購入した場合はGachaViewManageのデータも書き換える
			        if(ShopViewManager._sceneBackName == "06_Gacha")
			        {
			        	if(GachaViewManager.UserGachaLocalData != null)
						{
				        	GachaViewManager.UserGachaLocalData.user_info[0].orb = _newOrbCount.ToString();
						}
						else
						{
							Debug.Log("データ取れなかったよー");
						}
			        }
			        // クエストシーン
			        else if(ShopViewManager._sceneBackName == "03_MainQuest")
			        {
			        	if(MainQuestViewManager.UserQuestLocalData != null)
						{
				        	MainQuestViewManager.UserQuestLocalData.user_info[0].orb = _newOrbCount.ToString();
						}
						else
						{
							Debug.Log("データ取れなかったよー");
						}
			        }

					if(ApiData._env == "product")
					{
				        // パーチートラック
				        Partytrack.sendPayment(_purchaseItem.storeId, 1, _purchaseItem.isoCurrencySymbol, (double)_purchaseItem.priceInLocalCurrency);
				        // Google Analystics
				        DeviceService.GoogleAdPayment(double.Parse(_purchaseItem.priceInLocalCurrency.ToString()).ToString());
					}

				}else{
					Debug.Log("Orb purchase is faild :" + res.sdk_result);
				}

			}
			else{
				_success = false;
			}
		}
	}
}

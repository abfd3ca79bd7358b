/*
 * Buys a shop entry by posting user_id, shop_id and buy_count to the "user_shop_buy" API. The user
 * id is resolved from LoadingManager or the encrypted prefs value, and nothing is sent if it is
 * empty. A successful response replaces ShopViewManager's user, item, equipped-item and shop lists
 * and rebuilds the header from them. It also copies the user and item info into the cached data of
 * the scene the shop returns to. An API error goes to OnApiError instead, which keeps the error
 * for the caller.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using Helper;
using Api;
using ViewLogic;

namespace Api
{
	public class ShopBuyApplication
	{
		private ApiSendValue _apiProperty;
		private string _userId;

		public static bool _success;
		/// <summary>
		/// Only OnApiError sets this. isHttpFin is also true after an error, so this field is what
		/// tells an error apart from a purchase.
		/// </summary>
		public static ApiErrorEntity.ApiError _errorData;

	    /// <summary>
	    /// buyCount is sent as a string and defaults to "1".
	    /// </summary>
	    public ShopBuyApplication(string shopId, string buyCount = "1")
		{
			_success = false;
			// This is cleared along with _success, so an error left from an earlier purchase isn't
			// read as belonging to this one.
			_errorData = null;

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

			this.ShopBuyRequest(shopId, buyCount);
		}

		private void ShopBuyRequest(string shopId, string buyCount)
		{
			this._apiProperty = new ApiSendValue();
			Dictionary<string, string> _sendParameters = new Dictionary<string, string>();
			_sendParameters.Add("user_id", _userId);
			_sendParameters.Add("shop_id", shopId);
			_sendParameters.Add("buy_count", buyCount);

			DataSourceProxyRequest<ShopBuyEntity.ShopResult> request = new DataSourceProxyRequest<ShopBuyEntity.ShopResult>
																(
                            										"API_DATA_REQUEST_URI",
		                                                            this._apiProperty.ApiPostSendValue(_sendParameters, "user_shop_buy"),
                            										ShopBuyRequestCallBack,
																	OnApiError
																);
			request.DoRequest();
		}
		private void ShopBuyRequestCallBack(ShopBuyEntity.ShopResult res)
		{
			if(res != null)
			{
				_success = true;
			
		        // ユーザー情報更新
		        ShopViewManager.userInfo = res.user_info;
		        // アイテム情報更新
		        ShopViewManager.itemInfo = res.item_info;
		        // 装備画情報更新
		        ShopViewManager.useItem = res.use_item;
		        // ショップリスト更新
		        ShopViewManager.shopList = res.shop_list;

		        // ヘッダーの情報を更新
		        CommonHeader.Instance.CreateHeader(ShopViewManager.userInfo, ShopViewManager.useItem);

		        // ガチャシーンで購入した場合はGachaViewManageのデータも書き換える
		        if(ShopViewManager._sceneBackName == "06_Gacha")
		        {
		        	if(GachaViewManager.UserGachaLocalData != null)
					{
			        	GachaViewManager.UserGachaLocalData.user_info = res.user_info;
			        	GachaViewManager.UserGachaLocalData.item_info = res.item_info;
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
			        	MainQuestViewManager.UserQuestLocalData.user_info = res.user_info;
			        	MainQuestViewManager.UserQuestLocalData.item_info = res.item_info;
						
						// Only a return to the quest scene sets _backToLoading; returns to the
						// gacha and scratch scenes just update their cached data.
						ShopViewManager._backToLoading = true;
					}
					else
					{
						Debug.Log("データ取れなかったよー");
					}
		        }
		        // スクラッチ
		        else if(ShopViewManager._sceneBackName == "13_ScratchBoard")
		        {
		        	if(ScratchBoardViewManager.UserBoardLocalData != null)
					{
			        	ScratchBoardViewManager.UserBoardLocalData.user_info = res.user_info;
			        	ScratchBoardViewManager.UserBoardLocalData.item_info = res.item_info;
					}
					else
					{
						Debug.Log("データ取れなかったよー");
					}
		        }
				Debug.Log("SHopBuy api E.N.D");
			}else{
				_success = false;
				Debug.Log("SHopBuy api Failed......");
			}
		}
		public static bool isHttpFin()
		{
			return _success;
		}
		private void OnApiError(ApiErrorEntity.ApiError errorRes)
		{
			// A non-null error body finishes the call with _success true and _errorData set. A
			// null one leaves _success false and _errorData null.
			if(errorRes != null){
				_success = true;
				_errorData = errorRes;
			}
			else{
				_success = false;
			}
		}
	}
}

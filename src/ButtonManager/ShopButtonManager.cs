/*
 * Handles the shop screen's back, purchase, cancel and result buttons, and drives one purchase
 * round trip. OnItemPurchase opens a two-choice popup whose OK calls OnPurchaseOk by name.
 * OnPurchaseOk sends a ShopBuyApplication request and starts isHttpFin, which shows a loading
 * overlay and polls until the request finishes. It then shows a result popup that calls
 * HttpRequestBuyItem on success or HttpRequestFaild on error. All shared state lives in static
 * fields of ShopViewManager, ShopDetailView and ShopBuyApplication.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Api;
using Extention;
using ViewLogic;
using Helper;

namespace ButtonManager
{
	public class ShopButtonManager : SingletonMonoBehaviourFast<ShopButtonManager>
	{
		public void OnBackButton()
		{
			CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9104);
			// When the loading scene is not needed, this jumps straight back to the stored scene.
			// Going back to the main quest scene also clears its news_flag first.
			if(!ShopViewManager._backToLoading)
			{
				if(ShopViewManager._sceneBackName == "03_MainQuest")
				{
					MainQuestViewManager.UserQuestLocalData.news_flag = "0";
				}
				SceneManager.NextSceneRedirect(ShopViewManager._sceneBackName);
			}
			else
			{
				// Otherwise it saves the shop as the before-scene and the stored back scene as the
				// destination, so the loading scene knows where to continue.
				CommonPlayerPrefs.CommonSetString(SceneSaveKeys.SCENE_BEFORE_QUEUE_SAVE_KEY, "11_Shop");
				CommonPlayerPrefs.CommonSetString(SceneSaveKeys.SCENE_AFTER_QUEUE_SAVE_KEY,  ShopViewManager._sceneBackName);
				SceneManager.NextSceneRedirect("99_Loading");
			}
		}

		public void OnItemPurchase()
		{
			CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
			string title = "購入確認";
			string text = "購入しますか?";
			// Sort types 20 through 29 use exchange wording instead of purchase wording. For
			// example, type 25 shows the exchange prompt and type 30 shows the purchase prompt.
			if(20 <= ShopDetailView._shopSortType && 
			   ShopDetailView._shopSortType < 30)
			{
				title = "交換確認";
				text = "交換しますか?";
			}
			var _instance = this.gameObject;
			
			// The popup calls OnPurchaseOk on this GameObject by method name, so renaming that
			// method disconnects the OK button.
			new NguiPopupHelper().CommonPopUpHelper(title,
			                                        text,
			                                        _instance,
			                                        _instance,
			                                        "OnPurchaseOk",
			                                        string.Empty,
			                                        "2_PopUp2ChoiceMesh",
			                                        "O K",
			                                        "キャンセル",
			                                        NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
		}

		public void OnItemPurchaseCancel()
		{
			CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9106);
			ShopView.Instance.GetShopDetail().SetActive(false);
		}


		public void OnPurchaseOk()
		{
			CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
			if(ShopDetailView._shopId != null)
			{
				// The quantity is parsed from the count label's text, and int.Parse throws if that
				// text is not an integer.
				int count = int.Parse(ShopDetailView.Instance.GetBuyCount().GetComponent<UILabel>().text);
				new ShopBuyApplication(ShopDetailView._shopId, count.ToString());
				StartCoroutine(isHttpFin());
			}
			else
			{
				Debug.LogError("shop_id is null");
				// With no shop ID no request is sent; the NGUI camera is enabled again so the UI
				// accepts input.
				GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			}
		}

		private IEnumerator isHttpFin()
		{
			GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;       
			loadObj.transform.localPosition = new Vector3(0, -20f, 0);
			
			// Yielding a plain bool makes Unity wait one frame, so this checks once per frame
			// until the request reports it has finished.
			while(!Api.ShopBuyApplication.isHttpFin())
			{
				yield return Api.ShopBuyApplication.isHttpFin();
			}
			// The success flag is cleared after the wait, so the next purchase starts from false.
			Api.ShopBuyApplication._success = false;
			
			// A null _errorData counts as success. On both paths the loading overlay is told to
			// destroy itself before the popup opens.
			if(Api.ShopBuyApplication._errorData == null)
			{
				loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
				string title = "購入確認"; 
				string text  = "購入が完了しました";
				if(20 <= ShopDetailView._shopSortType && 
				   ShopDetailView._shopSortType < 30)
					{
						title = "交換確認"; 
						text  = "交換が完了しました";
					}
				var _instance = this.gameObject;
				new NguiPopupHelper().CommonPopUpHelper(title,
				                                        text,
				                                        _instance,
				                                        _instance,
				                                        "HttpRequestBuyItem",
				                                        string.Empty,
				                                        "1_PopUp1ChoiceMesh",
				                                        "O K",
				                                        "キャンセル",
				                                        NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
			else
			{
				loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
				var _instance = this.gameObject;
				// Shows the error message from the API response; its OK calls HttpRequestFaild.
				new NguiPopupHelper().CommonPopUpHelper("確認",
				                                        Api.ShopBuyApplication._errorData.errorMsg,
				                                        _instance,
				                                        null,
				                                        "HttpRequestFaild",
				                                        string.Empty,
				                                        "1_PopUp1ChoiceMesh",
				                                        "O K",
				                                        "キャンセル",
				                                        NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
		}
		
		private void HttpRequestBuyItem()
		{
			CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			new NguiPopupHelper().CommonPopUpDestroy();
			// Only the success path refreshes the detail view; HttpRequestFaild closes the popup
			// without refreshing.
			ShopDetailView.Instance.UpdateDetail();
		}
		
		private void HttpRequestFaild()
		{
			CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9105);
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			new NguiPopupHelper().CommonPopUpDestroy();
		}
	}
}

/*
 * Shows a confirmation for spending one event ticket item and sends the use request. Init reads
 * the held count and hour for the item from MainQuestViewManager.UserQuestLocalData. It fills the
 * icon, the before and after counts and the message, and swaps the OK button for a shop button
 * when none are held. OkButton and the retry handler construct a UserItemUseApplication and start
 * IsUseItemHttp, which blocks UI input and polls the static UserItemUseApplication._success flag.
 * Init must run first because the item and story ids it stores feed every request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Api;


namespace ViewLogic
{
	public class EventQuestTicketView : SingletonMonoBehaviourFast<EventQuestTicketView>
	{
	
		// シングルトンクラスなのでインスペクターで設定したい情報はココに書く
		[SerializeField] private UICamera _uiCamera;
		
		/// <summary>
		/// Each of these objects must carry the component Init reads from it: a UITexture on the
		/// item texture, and a UILabel on the description and on both counts.
		/// </summary>
		[SerializeField] private GameObject _itemTexture;
		[SerializeField] private GameObject _description;
		[SerializeField] private GameObject _beforeCount;
		[SerializeField] private GameObject _afterCount;
		
		[SerializeField] private GameObject _okButton;
		[SerializeField] private GameObject _shopButton;
		
		/// <summary>
		/// Set by Init, sent by OkButton and IsQuestUsingNowItemOk, and cleared by CancelButton.
		/// </summary>
		string _eventStroryId;
		string _itemId;

		public void Init(string eventStroryId,string itemId)
		{
			_eventStroryId = eventStroryId;
			_itemId = itemId;
			
			// Defaults used when the item is not found: zero held, which leads to the shop branch
			// below.
			string itemCount = "0";
			string useHour = "1";
			
			int contentsId = 363;
			
			// There is no break, so if the item id appears more than once the last match wins.
			foreach(ItemInfoEntity.ItemInfo item in MainQuestViewManager.UserQuestLocalData.item_info)
			{				
                foreach (ItemInfoEntity.ItemList roop in item.item_list)
				{
					if(roop.item_id == _itemId)
					{
						itemCount = roop.item_count;
						useHour = roop.hour;		
					}
				}
			}			
			
			// Builds a 90 by 90 icon from the quest contents list; a null result hides the icon
			// instead.
			Texture2D useItemTex = Helper.ContentsHandler.UnitTextueMaterial(
				_itemId,
				contentsId.ToString (),
				MainQuestViewManager.UserQuestLocalData.contents_list,
				90,
				90,
				0,
				string.Empty);
			
			// アイテム画像の差し込み
			if(useItemTex != null)
			{
				_itemTexture.GetComponent<UITexture>().mainTexture = useItemTex;
			}
			else
			{
				_itemTexture.SetActive(false);
			}
			
			// int.Parse throws if item_count is not an integer string. A count of "3" shows 3 and
			// 2; with "0" the result is -1 and the after label keeps its existing text.
			int afterItemCount = int.Parse(itemCount) - 1;
				
			_beforeCount.GetComponent<UILabel>().text = itemCount;
			
			if(0 <= afterItemCount)
			{
				_afterCount.GetComponent<UILabel>().text = (int.Parse(itemCount) - 1).ToString();
			}
						
			// 個数がないとき
			if(itemCount == "0")
			{
				// メッセージの差し込み
				_description.GetComponent<UILabel>().text = "必要なチケットが不足しています\n※チケットはショップで購入可能です";
				
				_okButton.SetActive(false);
				_shopButton.SetActive(true);
			}
			else
			{
				// The label's current text is the format template, so its {0} placeholder receives
				// the hour value.
				_description.GetComponent<UILabel>().text = string.Format(_description.GetComponent<UILabel>().text,useHour);
			}
		}
		
		// OK
		public void OkButton()
		{
			// SE再生
			CriSoundManager.sePlayCue(9105);
			
			// アイテムを消費する
			Api.UserItemUseApplication call = new Api.UserItemUseApplication(
				_itemId,
				"0",
				_eventStroryId);
			
			// The coroutine only waits on the static _success flag and does not use the request
			// object.
			StartCoroutine(IsUseItemHttp());
		}
		
		// CANCEL
		public void CancelButton()
		{
			// SE再生
			CriSoundManager.sePlayCue(9106);
			
			// With the ids cleared, a later OK needs a fresh Init.
			_eventStroryId = null;
			_itemId = null;
			
			SingletonMonoBehaviourFast<QuestPanelView>.Instance.TicketConfirmClose();
		}
		
		// ショップへのボタン
		public void ShopButton()
		{
			// SE再生
			CriSoundManager.sePlayCue(9105);	
			
			// Copies the quest data's user, item, shop, payment and contents lists into
			// ShopViewManager's static fields, with a sort type and a back scene name, before
			// redirecting to the shop scene.
			ShopViewManager.userInfo = MainQuestViewManager.UserQuestLocalData.user_info;
			ShopViewManager.useItem = MainQuestViewManager.UserQuestLocalData.use_item;
			ShopViewManager.itemInfo = MainQuestViewManager.UserQuestLocalData.item_info;
			ShopViewManager.shopList = MainQuestViewManager.UserQuestLocalData.shop_list;
			ShopViewManager.paymentList = MainQuestViewManager.UserQuestLocalData.payment_list; 
			ShopViewManager.contentsList = MainQuestViewManager.UserQuestLocalData.contents_list;

			ShopViewManager._shopSortType = 11;
			ShopViewManager._sceneBackName = "03_MainQuest";
			
			SceneManager.NextSceneRedirect("11_Shop");
		}
		
		
		private IEnumerator IsUseItemHttp()
		{
			// UICameraのスクリプトをオフに
			if(_uiCamera != null)
			{
				_uiCamera.enabled = false;
			}
			
			// 通信を待つ間ローディング表示
			GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
           	// Created at the world origin, then moved 20 units down.
           	loadObj.transform.localPosition = new Vector3(0, -20,0);
			
			// Yielding a bool waits one frame, so this polls once per frame until the flag turns
			// true, with no timeout.
			while(!UserItemUseApplication._success)
			{
				yield return UserItemUseApplication._success;
			}
			
			// Error code "1000" asks the user whether to retry. The loading object is removed
			// and the disabled camera is left as it is on this path.
			if(UserItemUseApplication._errorData != null && UserItemUseApplication._errorData.errorCode == "1000")
			{
				
				string errMsg = UserItemUseApplication._errorData.errorMsg;
				// The popup calls back by method name on this object: IsQuestUsingNowItemOk to
				// resend, IsQuestUsingNowItemNg to close.
				GameObject _instance = gameObject;
				
				Helper.NguiPopupHelper nguiPopup = new Helper.NguiPopupHelper();
				nguiPopup.CommonPopUpHelper(
					"アイテム利用",
					errMsg,
					_instance, 
					_instance,
					"IsQuestUsingNowItemOk",
					"IsQuestUsingNowItemNg",
					"2_PopUp2Choice",
					"O K",
					"キャンセル",
					Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				
				Destroy(loadObj);
				yield break;
			}
			
			Destroy(loadObj);
			
			// UICameraのスクリプトをオンに
			if(_uiCamera != null)
			{
				_uiCamera.enabled = true;
			}
			
			// Reset so that the next request's poll waits for a fresh success.
			UserItemUseApplication._success = false;
		}
		
		/// <summary>
		/// Retry from the error popup sends the same item and story ids again, with the override flag.
		/// </summary>
		public void IsQuestUsingNowItemOk()
		{
			// SE再生
			CriSoundManager.sePlayCue(9105);	
			
			// アイテムを消費する
			Api.UserItemUseApplication call = new Api.UserItemUseApplication(
				_itemId,
				"1",
				_eventStroryId);
			
			StartCoroutine(IsUseItemHttp());
		}
		
		/// <summary>
		/// Restores the input left disabled by the error path and removes the popup.
		/// </summary>
		public void IsQuestUsingNowItemNg()
		{
			// SE再生
			CriSoundManager.sePlayCue(9106);
			
			// UICameraのスクリプトをオンに
			if(_uiCamera != null)
			{
				_uiCamera.enabled = true;
			}
			
			Helper.NguiPopupHelper nguiPopup = new Helper.NguiPopupHelper();
			nguiPopup.CommonPopUpDestroy();
		}
	}
}

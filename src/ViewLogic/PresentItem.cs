/*
 * Shows one entry in the present list and claims it. Init fills the row only when the entry's gift
 * id equals the GameObject's name and the object is active. ReciveButton starts a claim with
 * PresentReciveApplication and runs IsHttpFin. IsHttpFin blocks taps by disabling the UI camera,
 * shows a loading overlay and polls the static completion flag each frame. It then opens a result
 * popup. On success it refreshes the quest menu, the common quest view and the present list. An
 * error with code "9999" offers a retry, and any other error's OK restores the list layer and the
 * camera. Objects are located by walking four parents up from this row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Api;
using Helper;
using Extention;
using ViewLogic;

namespace ViewLogic{
    /// <summary>
    /// プレゼント一覧の1件分の表示と受取を行うコンポーネント
    /// </summary>
	public class PresentItem : MonoBehaviour{
		#region SerializeField
		
		[SerializeField]
		private UILabel _presentName;
		
		[SerializeField]
		private UILabel _limitTime;
		
		[SerializeField]
		private UILabel _title;
		
		[SerializeField]
		private UITexture _presentItemTexture;
		#endregion SerializeField
		
		#region initialize
		#endregion initialize
		
		#region on action
		#endregion on action
		
		#region public
		
		/// <summary>
		/// Only the row whose name equals item.gift_id, and which is active, takes the data; any
		/// other call changes nothing.
		/// </summary>
		public void Init(Api.QuestInfoEntity.GiftItemList item){
			if(item.gift_id == this.gameObject.name && this.gameObject.activeSelf){
				if(_presentName != null){
					_presentName.text = item.item_name;
				}
				
				if(_limitTime != null){
					_limitTime.text = item.limit_date;
				}
				
				if(_title != null){
					_title.text = item.title;
				}
				
				if(_presentItemTexture != null){
					// reward_type_id must parse as an integer, which selects the icon source in
					// PresentItemTexture.
					PresentItemTexture(int.Parse(item.reward_type_id),item.reward_value);
				}
			}	
		}
		
		public void ReciveButton(){
			
			CriSoundManager.sePlayCue(9105);
			
			// The row's name is the gift id, as matched in Init.
			string giftId = this.gameObject.name;
			
			// The request gets the gift id at construction; its outcome is read later from
			// PresentReciveApplication's static members, not from this instance.
			new PresentReciveApplication(giftId);
			StartCoroutine(IsHttpFin());
		}
		#endregion public
		
		#region private
		
		private static GameObject go;
		
		private System.Collections.IEnumerator IsHttpFin ()
		{

			// An empty name makes GetGameObjectFast return the fourth ancestor, whose UICamera is
			// disabled so that no taps get through during the request.
			var uiCamera = GetGameObjectFast(string.Empty).GetComponent<UICamera>();
			uiCamera.enabled = false;
			// The loading overlay is loaded from Resources and placed slightly below centre, at y
			// -20.
			var loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0f, -20f, 0f);
			
			// Yielding the bool waits one frame per pass, so the flag is checked once a frame
			// until the request reports that it has finished.
			while(PresentReciveApplication.isHttpFin() == false)
			{
				yield return PresentReciveApplication.isHttpFin();
			}

			// The camera stays disabled while the result popup is up; its OK handler
			// (PresentListView.OkConfirm, or PresentReciveHttpPopupOk here) turns it back on.
			uiCamera.enabled = false;
			
			// A non-null _errorData selects the error popups; otherwise the claim is treated as
			// successful.
			if (PresentReciveApplication._errorData != null)
			{
				loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
				
				// Code "9999" wires OK to PresentReciveHttpErrorOk, which sends the claim again;
				// both error popups use the single-choice layout with an empty cancel handler.
				if(PresentReciveApplication._errorData.errorCode == "9999")
				{
					string _errMsg = PresentReciveApplication._errorData.errorMsg;
					NguiPopupHelper npHelper = new NguiPopupHelper();
					npHelper.CommonPopUpHelper("プレゼント",
				                           _errMsg,
				                           this.gameObject,this.gameObject,
				                           "PresentReciveHttpErrorOk",
				                           string.Empty,
				                           "1_PopUp1Choice",
				                           "O K",
				                           "キャンセル",
				                           NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
					
				}else{
					string _errMsg = PresentReciveApplication._errorData.errorMsg;
					NguiPopupHelper npHelper = new NguiPopupHelper();
					// Any other error code wires OK to PresentReciveHttpPopupOk, which restores
					// the list and the camera instead of retrying.
					npHelper.CommonPopUpHelper("プレゼント",
				                           _errMsg,
				                           this.gameObject,this.gameObject,
				                           "PresentReciveHttpPopupOk",
				                           string.Empty,
				                           "1_PopUp1Choice",
				                           "O K",
				                           "キャンセル",
				                           NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);	
				}
			
			}else{
				 
				// The loading overlay is released here on success, as it is on the error paths.
				loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
				
				// The success popup targets PresentListView's object, so OK is handled by its
				// OkConfirm and not by this row.
				GameObject _instance = SingletonMonoBehaviourFast<PresentListView>.Instance.gameObject;
				
				NguiPopupHelper npHelper = new NguiPopupHelper();
				
        	    npHelper.CommonPopUpHelper("プレゼント",
				                           "プレゼントを受取りました",
				                           _instance,_instance,
			                               "OkConfirm",
			                               string.Empty,
				                           "1_PopUp1Choice",
				                           "O K",
				                           "キャンセル",
				                           NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);	
				
				
				   // Clears the success flag before the views are refreshed with the current quest
				   // data.
				   PresentReciveApplication._success = false;
					ViewLogic.QuestMenuListView quest = SingletonMonoBehaviourFast<QuestMenuListView>.Instance;
					quest.Init(MainQuestViewManager.UserQuestLocalData);
                	SingletonMonoBehaviourFast<QuestCommonView>.Instance.Init(MainQuestViewManager.UserQuestLocalData);
                    
					// Rebuilds the present list, so that the list reflects the claimed entry.
					SingletonMonoBehaviourFast<PresentListView>.Instance.Init();
			}
		}
		
		public void PresentReciveHttpErrorOk(){
			
			// The retry starts a new claim, with a new coroutine and overlay, before the current
			// popup is destroyed.
			ReciveButton();
			NguiPopupHelper npHelper = new NguiPopupHelper();
			npHelper.CommonPopUpDestroy();
			
		}

		public void PresentReciveHttpPopupOk(){
			CriSoundManager.sePlayCue(9105);
			
			// Switches the present list back to the UI layer and re-enables the camera that
			// IsHttpFin disabled.
			PresentLayerHandler(false);
			GetGameObjectFast(string.Empty).GetComponent<UICamera>().enabled = true;
			SingletonMonoBehaviourFast<PresentListView>.Instance.Init();
			NguiPopupHelper npHelper = new NguiPopupHelper();
			npHelper.CommonPopUpDestroy();
		}
	
		
		/// <summary>
		/// Presents the layer handler.
		/// </summary>
		/// <param name='isIgnore'>
		/// If set to <c>true</c> is ignore.
		/// </param>
		private void PresentLayerHandler(bool isIgnore)
		{			
			// true moves the whole 92_PresentList subtree to Ignore Raycast so it stops taking
			// taps; false returns it to the UI layer.
			if (isIgnore)
				Helper.LayerManager.SetAllLayerChange(GetGameObjectFast("92_PresentList").transform, LayerMask.NameToLayer("Ignore Raycast"));
			else
				Helper.LayerManager.SetAllLayerChange(GetGameObjectFast("92_PresentList").transform, LayerMask.NameToLayer("UI"));
		}
		
		/// <summary>
		/// 階層検索
		/// </summary>
		/// <returns>
		/// The game object fast.
		/// </returns>
		/// <param name='objName'>
		/// Object name.
		/// </param>
		private GameObject GetGameObjectFast(string objName = "")
		{
			// An empty name returns the fourth ancestor itself; any other name is looked up among
			// that ancestor's children.
			if (objName == string.Empty)
				return this.transform.parent.parent.parent.parent.gameObject;
			
			var result = this.transform.parent.parent.parent.parent.FindChild(objName);
			
			// Logs an error when the ancestor has no child with that name.
			if(result == null)
			{
				Debug.LogError("ヒエラルキー上にデータがないよー ");
			}
			
			return result.gameObject;
		}
		
		/// <summary>
		/// プレゼントアイテムのテクスチャーを生成
		/// </summary>
		private void PresentItemTexture(int rewardType,string rewardValue){
			
			if(_presentItemTexture != null){
				// An unknown reward type matches no case, and the texture stays unchanged.
				int contentNum = 0;
				Texture2D itemTex2 = null;
				List<ContentsEntity.Contents> cList = MainQuestViewManager.UserQuestLocalData.contents_list;
				switch(rewardType)
				{
					// For stamina and align points the content key is the reward type number
					// itself, not rewardValue.
					case (int)QuestInfoEntity.REWARD_TYPE.STAMINA_POINT:
						contentNum = (int)ContentsHandler.LocalPath.PREZENT_ITEM_ICON_363;
						itemTex2 = ContentsHandler.UnitTextueMaterial(rewardType.ToString(),
					                                    			  contentNum.ToString(),
					                                    			  cList,
					                                    			 40,40,5,
					                                    			 string.Empty);
						_presentItemTexture.mainTexture = itemTex2;
					break;
					
					case (int)QuestInfoEntity.REWARD_TYPE.ALGIN_POINT:
						contentNum = (int)ContentsHandler.LocalPath.PREZENT_ITEM_ICON_363;
						itemTex2 = ContentsHandler.UnitTextueMaterial(rewardType.ToString(),
					                                   			 contentNum.ToString(),
					                                   			 cList,
					                                   			 40,40,5,
					                                   			 string.Empty);
						_presentItemTexture.mainTexture = itemTex2;
					break;
						
					case (int)QuestInfoEntity.REWARD_TYPE.UNIT_STAMP:
						contentNum = (int)ContentsHandler.LocalPath.PREZENT_ITEM_ICON_363;
						
						// For unit stamps the key is rewardValue; if no local texture is found,
						// the download engine loads it into the same object.
						itemTex2 = ContentsHandler.UnitTextueMaterial(rewardValue,
					                                   			 contentNum.ToString(),
					                                    		 cList,
																	 40,40,5,
					                                    		 string.Empty);
						
						if(itemTex2 != null){
							_presentItemTexture.mainTexture = itemTex2;
						}else{
							SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance
								.TexureLoadSet(rewardValue,
					                       	contentNum,
					                       	cList,
					                       	this._presentItemTexture.gameObject,
					                       	rewardValue);
						}
					break;
						
					case (int)QuestInfoEntity.REWARD_TYPE.UNIT:
						// Units always go through the download engine, using the 371 icon path and
						// no suffix.
						contentNum = (int)ContentsHandler.LocalPath.PREZENT_ITEM_ICON_371;
						SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance
							.TexureLoadSet(rewardValue,
				                       	contentNum,
				                       	cList,
				                       	this._presentItemTexture.gameObject,
				                       	string.Empty);
					break;
					
					case (int)QuestInfoEntity.REWARD_TYPE.ITEM:
						contentNum = (int)ContentsHandler.LocalPath.PREZENT_ITEM_ICON_361;
						SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance
							.TexureLoadSet(rewardValue,
				                       	contentNum,
				                       	cList,
				                       	this._presentItemTexture.gameObject,
				                       	"S");
					break;
					
						
					case (int)QuestInfoEntity.REWARD_TYPE.SKILL_ITEM:
						
						contentNum = (int)ContentsHandler.LocalPath.PREZENT_ITEM_ICON_362;
						
						// Skill items, like orbs, pass rewardValue both as the key and as the last
						// argument, and fall back to the download engine when no local texture is
						// found.
						itemTex2 = ContentsHandler.UnitTextueMaterial(rewardValue,
					                                   			 contentNum.ToString(),
					                                    		 cList,
																	 40,40,5,
					                                    		 rewardValue);
						
						if(itemTex2 != null){
							_presentItemTexture.mainTexture = itemTex2;
						}else{
							SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance
								.TexureLoadSet(rewardValue,
					                       	contentNum,
					                       	cList,
					                       	this._presentItemTexture.gameObject,
					                       	rewardValue);
						}
					break;
					
					case (int)QuestInfoEntity.REWARD_TYPE.ORB:
						contentNum = (int)ContentsHandler.LocalPath.PREZENT_ITEM_ICON_363;
						
						itemTex2 = ContentsHandler.UnitTextueMaterial(rewardValue,
					                                   			 contentNum.ToString(),
					                                    		 cList,
																	 40,40,5,
					                                    		 rewardValue);
						
						if(itemTex2 != null){
							_presentItemTexture.mainTexture = itemTex2;
						}else{
							SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance
								.TexureLoadSet(rewardValue,
					                       	contentNum,
					                       	cList,
					                       	this._presentItemTexture.gameObject,
					                       	rewardValue);
						}
					break;
						
					case (int)QuestInfoEntity.REWARD_TYPE.COIN:
						contentNum = (int)ContentsHandler.LocalPath.PREZENT_ITEM_ICON_363;
						
						// Coins use the same key as orbs, but the result is assigned without a
						// download fallback.
						itemTex2 = ContentsHandler.UnitTextueMaterial(rewardValue,
					                                   	 contentNum.ToString(),
					                                     cList,
																 		40,40,5,
					                                     rewardValue);
						_presentItemTexture.mainTexture = itemTex2;
					break;
				}
			}else{
					Debug.LogError(" コンポーネントが外れています！ ");
			}
		}
		#endregion private
	}	
	
}

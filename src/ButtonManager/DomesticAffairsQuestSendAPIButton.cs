/*
 * Starts an expedition for the selected unit after a two-choice confirmation. OnClick checks
 * _GrowID, copies the unit chosen in DomesticAffairsDissExpeditionView into _unitId, disables the
 * NGUI camera and opens a popup. The popup reports back to this object by the method names
 * "ExpeditionOk" and "ExpeditionCancel". OK sends DomesticAffairsQuestApplication with both IDs
 * and waits for it in a coroutine. Cancel re-enables the NGUI camera and destroys the popup. After
 * the request, the expedition, home and header views are refreshed, the sortie window closes and
 * the scene lock is released.
 */
using UnityEngine;
using System.Collections;
using Api;
using System.Collections.Generic;
using ViewLogic;
using Helper;

namespace ButtonManager
{
	public class DomesticAffairsQuestSendAPIButton : MonoBehaviour {
		public string _GrowID;
		public string _unitId;
		
		private void OnClick ()
		{
			// Checked before the unit lookup, so an empty growth ID stops the click even when a
			// unit is selected.
			if(this._GrowID == string.Empty){
				Debug.LogWarning("なげるGrowIDがわからない・・・");
				return;
			}

			// _unitId is overwritten on every click, so any value set on the component is replaced
			// by the current selection.
			string getId = SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissExpeditionPopUp().GetComponent<DomesticAffairsDissExpeditionView>().GetSelectUnitID();
			this._unitId = getId;

			// An empty selection stops here, before the sound, the camera change and the popup.
			if(this._unitId == string.Empty){
				Debug.LogWarning("なげるUnit_idが選択されてませんよ・・・");
				return;
			}
			CriSoundManager.sePlayCue(9105);

			// The NGUI camera is disabled while the popup is up. Cancel turns it back on.
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
			GameObject thisObject = this.gameObject;

			NguiPopupHelper popUp = new NguiPopupHelper();
			// The popup targets thisObject and calls back by method name, so renaming ExpeditionOk
			// or ExpeditionCancel breaks the popup buttons.
			popUp.CommonPopUpHelper("ディズ遠征", "デッキに入れることが出来なくなりますがよろしいですか？", thisObject, thisObject, "ExpeditionOk","ExpeditionCancel", "2_PopUp2ChoiceLili", "O K", "キャンセル",NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);


		}
		
		/// <summary>
		/// Popup OK callback. Uses the _GrowID and _unitId captured when the popup was opened.
		/// </summary>
		public void ExpeditionOk ()
		{

			CriSoundManager.sePlayCue(9101);
			
			// The request object is not kept. Its completion is read through the static
			// DomesticAffairsQuestApplication.isHttpFin.
			new DomesticAffairsQuestApplication(this._GrowID,this._unitId);
			StartCoroutine(isHttpFin());

			
		}
		
		/// <summary>
		/// Popup cancel callback. Nothing is sent, and _unitId keeps the last selection until the
		/// next click overwrites it.
		/// </summary>
		public void ExpeditionCancel ()
		{
			
			CriSoundManager.sePlayCue(9106);


			//NGUIカメラを有効化しこのスクリプトが触ったリソースを殺す
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;
			
			NguiPopupHelper popUp = new NguiPopupHelper();
			// A new NguiPopupHelper is created just to call CommonPopUpDestroy.
			popUp.CommonPopUpDestroy();

		}
		
		private IEnumerator isHttpFin()
		{
			
			if(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.GetUICamera() == null){
				Debug.LogError("コンポーネントがないですよ");
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(false);
			var loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0,-20,0);
			
			// Yields once per frame until the quest request reports finished. There is no timeout.
			while(!DomesticAffairsQuestApplication.isHttpFin())
			{
				yield return DomesticAffairsQuestApplication.isHttpFin();
			}
			
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
			
			//遠征画面表示
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetExpeditionPopUp().GetComponent<DomesticAffairsExpeditionView>().Init();
			
			//apiで取ってきたデータをディズのフキダシに表示するため
			//まずはホーム画面の表示更新しないと
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetHomeObject().GetComponent<DomesticAffairsHomeView>().Init();
			//ホーム画面だけじゃやっぱりダメ
			SingletonMonoBehaviourFast<CommonHeader >.Instance.CreateHeader(DomesticAffairsViewManager.DomesticAffairsLocalData.user_info,DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);

			//コンテンツ閉じる
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissExpeditionPopUp().GetComponent<Animator>().Play("DissExpeditionViewClose");
			
			
			// Releases the lock taken with ThisSceneLayerHandler(true) in
			// DomesticAffairsExpeditionPrepareButton. This happens after the views are refreshed
			// and the close animation has started.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.ThisSceneLayerHandler(false);

		}
		
	}
}

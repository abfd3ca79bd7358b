/*
 * Confirms equipping an aura after a battle and waits for the server reply. OnClick and
 * HttpErrorRetry both build a new aura equipment request and start the isHttpFin coroutine. The
 * coroutine blocks the battle UI camera and shows a loading prefab while polling, then restores
 * both whatever the result. On success it closes the aura popups and picks the next screen from
 * the user's equipped-aura slots. On error it shows a one-button popup whose OK calls
 * HttpErrorRetry on this object.
 */
using UnityEngine;
using ViewLogic;
using System.Collections;

public class BattleResultConfirmPopUpOKButton : SingletonMonoBehaviourFast<BattleResultConfirmPopUpOKButton> {
	
	void OnClick() {
		CriSoundManager.sePlayCue(9105);
		var application = new Api.UserAuraEquipmentApplication();
		StartCoroutine(isHttpFin());
	}
	
	IEnumerator isHttpFin(){
		//api通信する場合通信エラー以外の場合の操作をUiCameraのUiEventで制御できないので、ゲーム内時間の停止でごまかします、バトル選択のUI操作を行わせなくさせるために、
		if(SingletonMonoBehaviourFast<ViewLogic.BattleView>.Instance.GetUICamera() == null){
			Debug.LogError("コンポーネントがないですよ");
		}
		SingletonMonoBehaviourFast<ViewLogic.BattleView>.Instance.GetUICamera().enabled = false;
		GameObject loadObj = Instantiate(Resources.Load ("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
		//ローディング画像の座標を0に戻します
		loadObj.transform.localPosition =  new Vector3(0,-20,0);
		// Yielding the bool waits one frame per check, so the request is polled once per frame.
		while(Api.UserAuraEquipmentApplication.isHttpFin() != true){
			yield return Api.UserAuraEquipmentApplication.isHttpFin();
		}
		// Input and the loading prefab are restored before the result is checked, so both the
		// success path and the error path start with the UI usable.
		SingletonMonoBehaviourFast<ViewLogic.BattleView>.Instance.GetUICamera().enabled = true;
		//ローディングアニメーションのオブジェクトを削除します
		loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

		if(Api.UserAuraEquipmentApplication._errorData == null){
			//オーブ装備成功
			SingletonMonoBehaviourFast<BattleResultAuraShowListManager>.Instance._setNewAura = true;
			CriSoundManager.sePlayCue(9511);
			SingletonMonoBehaviourFast<BattleResultAuraConfirmPopUpManager>.Instance.Close();
			SingletonMonoBehaviourFast<BattleResultAuraEquipmentConfirmManager>.Instance.Close();
			bool eq_Flag = true;				
			// Any slot with aura_id "0" clears eq_Flag. For example, ids "12" and "0" reopen the
			// aura show list, while ids "12" and "7", or an empty eq_info, open the aura-to-soul
			// list with Init(false).
			foreach (var UserAura_Info in Api.QuestDungeonEndApplication._localData.user_aura_info.eq_info) {
				if(UserAura_Info.aura_id == "0"){
					eq_Flag = false;
					break;	
				}
			}
			if(eq_Flag){
				SingletonMonoBehaviourFast<BattleResultConfirmAuraToSoulListManager>.Instance.Init(false);
			}else{
				SingletonMonoBehaviourFast<BattleResultAuraShowListManager>.Instance.Init();
			}
		}else{
			Helper.NguiPopupHelper helper = new Helper.NguiPopupHelper();
			helper.CommonPopUpHelper("オーラ", Api.UserAuraEquipmentApplication._errorData.errorMsg, 
			                         this.gameObject, this.gameObject, 
			                         "HttpErrorRetry", string.Empty, 
			                         "1_PopUp1Choice", 
			                         "O K", "キャンセル", 
			                         Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			yield break;
		}		
	}
	
	public void HttpErrorRetry(){
		Helper.NguiPopupHelper helper = new Helper.NguiPopupHelper();
		// The old popup is destroyed before the retry, so a second failure shows a single new
		// popup.
		helper.CommonPopUpDestroy();
		CriSoundManager.sePlayCue(9105);
		var application = new Api.UserAuraEquipmentApplication();
		StartCoroutine(isHttpFin());
	}
}

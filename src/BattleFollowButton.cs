/*
 * Sends a follow request for the battle's friend user and waits for the reply, blocking battle
 * input while it is pending. OnClick starts the request, and the isHttpFin coroutine covers the
 * wait: it disables the battle UI camera, shows a loading prefab, polls until the request
 * finishes, then shows a success panel or an error popup. The popup's buttons call back by method
 * name into this object. MessageOkButton closes the popup. HttpErrorOkButton re-enables input,
 * removes the loading animation and repeats OnClick, while HttpErrorCancelButton returns to the
 * start scene.
 */
using UnityEngine;
using System.Collections;
using ViewLogic;
using System.Collections.Generic;

public class BattleFollowButton: MonoBehaviour {

	void OnClick() {
		
		// A null friend_info makes the click do nothing; otherwise friend_info[0] must exist, and
		// its user_id is the user that gets followed.
		if(ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null){
			CriSoundManager.sePlayCue(9105);
			int followFlag = 1;//1で登録と現状2で解除できるが、削除するために、利用で解除するため、これは未利用
			Api.UserFriendUpdateApplication application = new Api.UserFriendUpdateApplication();
			application.UpdateApplication(ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].user_id, followFlag.ToString());
			// The coroutine runs on this component, so it stops if this object is destroyed before
			// the reply arrives.
			StartCoroutine(isHttpFin());
		}
	}
	
	IEnumerator isHttpFin(){
		//api通信する場合通信エラー以外の場合の操作をUiCameraのUiEventで制御できないので、ゲーム内時間の停止でごまかします、バトル選択のUI操作を行わせなくさせるために、
		if(SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera() == null){
			Debug.LogError("コンポーネントがないですよ");
		}
		SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera().enabled = false;	
		GameObject loadObj = Instantiate(Resources.Load ("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
		//ローディング画像の座標を0に戻します
		loadObj.transform.localPosition =  new Vector3(0,-20,0);
		// Yielding a bool makes Unity wait one frame, so the request state is polled once per
		// frame until it reports finished.
		while(Api.UserFriendUpdateApplication.isHttpFin() != true){
			yield return Api.UserFriendUpdateApplication.isHttpFin();
		}
		// A null _errorData is the only success case; any error, whatever its code, goes to the
		// popup branch.
		if(Api.UserFriendUpdateApplication._errorData == null){
			SingletonMonoBehaviourFast<BattleView>.Instance.GetUICamera().enabled = true;		
			//ローディングアニメーションのオブジェクトを削除します
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
			//フレンド登録　成功表示
			SingletonMonoBehaviourFast<BattleResultAllView>.Instance.ShowSuccessFollowPanel();
		}else{
			GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = false;
			GameObject thisObject = this.gameObject;
			string popupType, massageTitle;
			// Error code "9999" gets a two-choice popup whose OK retries and whose cancel leaves
			// the battle; any other code gets a single OK that only closes the message.
			if(Api.UserFriendUpdateApplication._errorData.errorCode == "9999"){
				popupType = "2_PopUp2Choice";
				massageTitle = "エラーが発生しました";
				Helper.NguiPopupHelper helper = new Helper.NguiPopupHelper();
				helper.CommonPopUpHelper(massageTitle, Api.UserFriendUpdateApplication._errorData.errorMsg, 
				                         thisObject, thisObject,
				                         "HttpErrorOkButton", "HttpErrorCancelButton",  
				                         popupType, 
				                         "O K", "キャンセル", 
				                         Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}else{
				popupType = "1_PopUp1Choice";
				massageTitle = "確認";
				Helper.NguiPopupHelper helper = new Helper.NguiPopupHelper();
				helper.CommonPopUpHelper(massageTitle, Api.UserFriendUpdateApplication._errorData.errorMsg, 
				                         thisObject, null,
				                         "MessageOkButton", string.Empty,  
				                         popupType, 
				                         "O K", "キャンセル", 
				                         Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			}
		}
	}
	
	void OnFollowConfirmButton() {
		CriSoundManager.sePlayCue(9101);
		// The two keys record the scene being left and the scene to open next, and the move itself
		// goes through the 99_Loading scene.
		Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
		Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
		SceneManager.NextSceneRedirect("99_Loading");
	}
	
	public void MessageOkButton(){
		GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;	
		//API通信中のローディングアニメーション削除
		if(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null){
			Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
		}
	}
	public void HttpErrorOkButton(){
		GameObject.FindGameObjectWithTag("NguiCamera").GetComponent<UICamera>().enabled = true;	
		//API通信中のローディングアニメーション削除
		if(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION") != null){
			Destroy(GameObject.FindGameObjectWithTag("API_LOADING_ANIMATION"));
		}
		// Retrying through OnClick repeats the whole flow: the sound, a new request and a new wait
		// coroutine with its own loading prefab.
		OnClick();
	}
	
	public void HttpErrorCancelButton(){
		CriSoundManager.sePlayCue(9106);
		SceneManager.NextSceneRedirect("01_Start");
	}
	
}

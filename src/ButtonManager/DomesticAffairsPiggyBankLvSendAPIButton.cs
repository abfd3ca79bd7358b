/*
 * Sends the piggy bank level-up request for _GrowID. Before sending, it hides the effect that
 * DomesticAffeirsManaRender shows for the piggy bank. A coroutine holds the UI camera off and
 * shows a loading prefab until DomesticAffairsLvApplication.isHttpFin reports done. The piggy bank
 * view then shows the gold it gained and closes, the scene lock is released, and the home view and
 * common header are rebuilt.
 */
using UnityEngine;
using System.Collections;
using Api;
using System.Collections.Generic;
using ViewLogic;

namespace ButtonManager
{
	public class DomesticAffairsPiggyBankLvSendAPIButton : MonoBehaviour {
		public string _GrowID;
		
		private void OnClick ()
		{
			// Rejects only an empty string, and returns before the effect is hidden, the sound
			// plays or anything is sent.
			if(this._GrowID == string.Empty){
				Debug.LogWarning("なげるGrowIDがわからない・・・");
				return;
			}
			
			//ピックアップで表示しちゃってるエフェクトを非アクティブにするように通達
			SingletonMonoBehaviourFast<Helper.DomesticAffeirsManaRender>.Instance.Hide(SingletonMonoBehaviourFast<ViewLogic.DomesticAffairsViewManager>.Instance._piggyBank);
			
			// The sound plays only after the effect hide has been requested.
			CriSoundManager.sePlayCue(9101);
			
			
			//レベル強化API送る処理開始
			new DomesticAffairsLvApplication(this._GrowID);
			// The request is started by the constructor and is not kept. The coroutine follows it
			// through the static completion flag.
			StartCoroutine(isHttpFin());
			
		}
		
		private IEnumerator isHttpFin()
		{
			
			if(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.GetUICamera() == null){
				Debug.LogError("コンポーネントがないですよ");
			}
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(false);
			var loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
			loadObj.transform.localPosition = new Vector3(0,-20,0);
			
			// One check per frame, with no timeout. The UI camera stays disabled until the flag
			// turns true.
			while(!DomesticAffairsLvApplication.isHttpFin())
			{
				yield return DomesticAffairsLvApplication.isHttpFin();
			}
			
			SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance.SetUICameraEnable(true);
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

			// ShowGetGold runs after the loading overlay is released, so the gold result appears
			// once the response is in.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetPiggyBank().GetComponent<DomesticAffairsPiggyBankView>().ShowGetGold();
			// The close animation is started right after the gold display is requested.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetPiggyBank().GetComponent<Animator>().Play("PiggyBankClose");

			// Unlocks the rest of the scene once the piggy bank flow is done.
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.ThisSceneLayerHandler(false);
			
			//apiで取ってきたデータをディズのフキダシに表示するため
			//まずはホーム画面の表示更新しないと
			SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetHomeObject().GetComponent<DomesticAffairsHomeView>().Init();
			
			//ホーム画面だけじゃやっぱりダメ
			SingletonMonoBehaviourFast<CommonHeader >.Instance.CreateHeader(DomesticAffairsViewManager.DomesticAffairsLocalData.user_info,DomesticAffairsViewManager.DomesticAffairsLocalData.use_item);
		}
		
	}
	
}

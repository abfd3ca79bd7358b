/*
 * Continues a lost battle once the server accepts the continue request. OnClick creates the
 * request and starts isHttpFin, which blocks the battle UI camera and shows a loading prefab while
 * polling for the reply. Input and the loader are restored before the result is checked. On
 * success the characters are healed, the BGM is chosen from the current quest step, the sprite
 * entry animation is prepared, and the sequence state is set. On failure a popup hands control to
 * the battle sequence object.
 */
using UnityEngine;
using ViewLogic;
using System.Collections;

namespace ButtonManager {
	public class BattleContinueButton : MonoBehaviour  {
	
		void OnClick() {
			CriSoundManager.sePlayCue(9105);
			var application = new Api.BattleContinueApplication("0");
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
			// Each check yields a bool, which makes Unity wait one frame, so the request is polled
			// once per frame.
			while(Api.BattleContinueApplication.isHttpFin() != true){
				yield return Api.BattleContinueApplication.isHttpFin();
			}
			SingletonMonoBehaviourFast<ViewLogic.BattleView>.Instance.GetUICamera().enabled = true;
			//ローディングアニメーションのオブジェクトを削除します
			loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
	
			if(Api.BattleContinueApplication._apiSuccess){
				//欠損していた体力回復
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.ContinueAllCharaHealing();
		
				//【Effect変更：メインクエスト探索から引き継ぎ】ここから 
				//----現在のマップのタイプ取得、オーブレベル及びバイブレーションによるマスタデータの検索、ダンジョンテーブルの単発検索からの出現率[i]
				//「action_type_id」キー
				//	1	ノーマル
				//	2	エリア
				//	3	イベント
				//	4	チャレンジ
				if(int.Parse(ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.quest_data[ViewLogic.QuestDungeonView._nowStepBackup].action_type_id) == 1) {
					//通常のbgm
					CriSoundManager.bgmPlayCue("bgm_40002");
				}else{
					//	ボス戦
					CriSoundManager.bgmPlayCue("bgm_40001");
				}
				//【Effect変更：メインクエスト探索から引き継ぎ】ここまで
				
				SingletonMonoBehaviourFast<ViewLogic.BattleCharacterManager>.Instance.PrepareCharacterSpriteInAnimation();
				// The state is set last, after healing, BGM and sprite preparation, so
				// BATTLE_CONTINUE_POSE is only entered once the characters are ready.
				SingletonMonoBehaviourFast<ViewLogic.BattleSequenceControl>.Instance._state = BattleSequenceControl.BATTLE_SEQUENCE_STATE.BATTLE_CONTINUE_POSE;
			}else{
				// On failure the popup shows that orbs are missing; OK retires the battle.
				Helper.NguiPopupHelper helper = new Helper.NguiPopupHelper();
				// The popup's OK goes to HttpErrorOkRetireButton on the BattleSequenceControl
				// object, not on this button.
				helper.CommonPopUpHelper(string.Empty, "必要なオーブがありません",
				                         SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.gameObject, SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.gameObject,
				                         "HttpErrorOkRetireButton", string.Empty,
				                         "1_PopUp1Choice", 
				                         "O K", "キャンセル",
				                         Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
				yield break;
			}
		}
	}
}

/*
 * Asks for confirmation before leaving a quest dungeon, blocking taps while the popup is up if a
 * mana player list exists. On confirm it unloads the unit sound cue sheets for the deck, the
 * friend's unit and every listed monster. It then resets the static backups the dungeon view keeps
 * for returning from battle and opens the loading scene with the main quest scene queued next.
 */
using UnityEngine;
using Helper;
using ViewLogic;
using Extention;

namespace ButtonManager {
	public class QuestDungeonRetireButton : MonoBehaviour {

		void OnClick(){

			CriSoundManager.sePlayCue(9105);
			NguiPopupHelper common = new NguiPopupHelper();
			common.CommonPopUpHelper("確認","リタイヤしますか？\nクエストで取得したものを失います", base.gameObject, base.gameObject, "RetireDeside", "RetireCancel", "2_PopUp2Choice", "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);

			if(SingletonMonoBehaviourFast<QuestDungeonStepControl>.Instance._nowPlayingWaitManaPlayerList != null){
				SingletonMonoBehaviourFast<QuestDungeonStepControl>.Instance.GetCollisionDisablePanel().SetActive(true);
			}
		}

		void RetireDeside() {
			Debug.Log("ダンジョンからのリタイア");
			CriSoundManager.sePlayCue(9101);
			Debug.Log("ボイス管理 - 削除");
			int i;
			// Each deck member's sheet is removed by its first unit's id, which needs deck_info to
			// hold at least one deck.
			for(i = 0;i < QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count;i++) {
				CriSoundEffectManager.removeUnitCueSheet(QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[i].unit_info[0].unit_id);
			}
			// The friend's sheet is removed only when both the friend list and its unit list are
			// non-null.
			if(QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null && QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info != null) {
				CriSoundEffectManager.removeUnitCueSheet(QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].unit_id);
			}
			foreach (Api.QuestDungeonEntity.QuestData data in QuestDungeonViewManager.QuestDungeonLocalData.quest_data) {
				if(data.monster_list != null) {
					foreach(Api.QuestDungeonEntity.MonsterList list in data.monster_list) {
						// Monsters are removed by file_id rather than unit id, and entries without
						// a monster list are skipped.
						CriSoundEffectManager.removeUnitCueSheet(list.file_id);
					}
				}
			}

			// Reset before leaving so none of the dungeon progress saved for a return from battle
			// carries into the next visit.
			QuestDungeonView._ReturnFromBattle = false;
			//リザルトにここに戻ってきたときのためのバックアップ
			QuestDungeonView._nowStepBackup = 0;
			QuestDungeonView._GoldBackup = 0;
			QuestDungeonView._GetMaterialListBackup = null;
			QuestDungeonView._parameterBackup = null;
			
			SingletonMonoBehaviourFast<QuestDungeonStepControl>.Instance.ClearBackupManaPlayerList();
			

			CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
			CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "03_MainQuest");
			SceneManager.NextSceneRedirect("99_Loading");
		}

		void RetireCancel(){
			CriSoundManager.sePlayCue(9106);
			if(SingletonMonoBehaviourFast<QuestDungeonStepControl>.Instance._nowPlayingWaitManaPlayerList != null){
				SingletonMonoBehaviourFast<QuestDungeonStepControl>.Instance.GetCollisionDisablePanel().SetActive(false);
			}
		}
	}
}

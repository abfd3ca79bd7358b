/*
 * Lets the player retire from an arena battle after confirming. OnClick shows a two-choice popup
 * whose buttons call RetireDeside or RetireCancel on this object by name. It also activates the
 * character manager's tap-blocking panel so battle taps are ignored while the popup is open.
 * RetireDeside unloads the sound cue sheets used in this battle and goes back to the arena scene
 * through the loading scene. RetireCancel only hides the blocking panel again.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager {
	public class BattleArenaRetireButton: MonoBehaviour {
	
		void OnClick() {
			CriSoundManager.sePlayCue(9105);
			Helper.NguiPopupHelper helper = new Helper.NguiPopupHelper();
			helper.CommonPopUpHelper("確認", "途中で退場すると\n敗北となります\nリタイアしますか？",
			                         this.gameObject, this.gameObject, 
			                         "RetireDeside", "RetireCancel",
			                         "2_PopUp2Choice", 
			                         "O K", "キャンセル",
			                         Helper.NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
			// The character manager may not be in the scene, so the panel is only touched when its
			// instance exists; RetireCancel repeats the same check.
			if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance != null){
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetTapDisableCollisionPanel().SetActive(true);
			}
		}	
	
		void RetireDeside(){
			CriSoundManager.sePlayCue(9101);
			Debug.Log("ボイス管理 - 削除");
			// The first deck's members are unloaded by the unit_id of each member's first
			// unit_info entry.
			for(int i = 0; i < ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count; i++){
				CriSoundEffectManager.removeUnitCueSheet(ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[i].unit_info[0].unit_id);
			}
			// Monster cue sheets are keyed by file_id, and quest steps whose monster_list is null
			// are skipped.
			foreach(Api.QuestDungeonEntity.QuestData quest_data in ViewLogic.QuestDungeonViewManager.QuestDungeonLocalData.quest_data){
				if(quest_data.monster_list != null)
				{
					foreach (Api.QuestDungeonEntity.MonsterList monster_data in quest_data.monster_list) {
						CriSoundEffectManager.removeUnitCueSheet(monster_data.file_id);
					}
				}
			}

	
			// The saved scene keys tell the 99_Loading scene to open 12_BattleArena next.
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
			Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "12_BattleArena");
			SceneManager.NextSceneRedirect("99_Loading");
		}
	
		void RetireCancel(){
			CriSoundManager.sePlayCue(9106);
			if(SingletonMonoBehaviourFast<BattleCharacterManager>.Instance != null){
				SingletonMonoBehaviourFast<BattleCharacterManager>.Instance.GetTapDisableCollisionPanel().SetActive(false);
			}
		}
	}
}

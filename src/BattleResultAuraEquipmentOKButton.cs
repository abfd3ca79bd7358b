/*
 * OK on aura equipment: plays a cue and opens the confirmation popup by calling Init on its
 * manager.
 */
using UnityEngine;
using ViewLogic;

public class BattleResultAuraEquipmentOKButton : MonoBehaviour {
	
	void OnClick() {
		CriSoundManager.sePlayCue(9105);
		SingletonMonoBehaviourFast<BattleResultAuraConfirmPopUpManager>.Instance.Init();
	}
}

/*
 * Cancel on the aura equipment confirmation: re-initialises the obtained-aura list, then closes
 * the equipment confirmation view.
 */
using UnityEngine;
using ViewLogic;

public class BattleResultAuraEquipmentCancelButton : MonoBehaviour {
	
	void OnClick() {
		CriSoundManager.sePlayCue(9106);
		SingletonMonoBehaviourFast<BattleResultAuraOpenGetAuraListManager>.Instance.Init();
		SingletonMonoBehaviourFast<BattleResultAuraEquipmentConfirmManager>.Instance.Close();
	}
}

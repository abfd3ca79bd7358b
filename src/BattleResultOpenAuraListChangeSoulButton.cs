/*
 * Takes eq_info[0] as the aura selected for equipment, so eq_info must hold at least one entry. It
 * then closes the obtained-aura list and opens the aura-to-soul list with Init(true).
 */
using UnityEngine;
using ViewLogic;

public class BattleResultOpenAuraListChangeSoulButton : MonoBehaviour {

	void OnClick() {
		CriSoundManager.sePlayCue(9105);
		Api.UserAuraEquipmentApplication._selectEquipmentUserAura = Api.QuestDungeonEndApplication._localData.user_aura_info.eq_info[0];//ここの表示している記号は１層目にアクセスして、新しくオーブを獲得したものとします。理由はnullで落ちるから
		SingletonMonoBehaviourFast<BattleResultAuraOpenGetAuraListManager>.Instance.Close();
		SingletonMonoBehaviourFast<BattleResultConfirmAuraToSoulListManager>.Instance.Init(true);
	}
}

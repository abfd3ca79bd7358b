/*
 * Leaves the aura result lists by closing both of them. It then re-activates the battle result
 * view's object and tells that view to move on to item results or friend registration.
 */
using UnityEngine;
using ViewLogic;

public class BattleResultAuraToNextButton : MonoBehaviour {

	void OnClick() {
		//所得せずに捨てるオーブListを閉じます
		CriSoundManager.sePlayCue(9101);
		SingletonMonoBehaviourFast<BattleResultAuraShowListManager>.Instance.Close();
		SingletonMonoBehaviourFast<BattleResultAllGetAuraItemListManager>.Instance.Close();
		SingletonMonoBehaviourFast<BattleView>.Instance.GetBattleResultAllView().gameObject.SetActive(true);
		SingletonMonoBehaviourFast<BattleResultAllView>.Instance.OpenResultGetItemOrFriendRegist();
	}
}

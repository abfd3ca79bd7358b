/*
 * Retry on the disconnect dialog: hides the dialog, then asks the battle sequence singleton to
 * reconnect through RaidEndRetryConnect.
 */
using UnityEngine;
using ViewLogic;

public class BattleConnectRetryButton : MonoBehaviour {
	
	void OnClick() {
		CriSoundManager.sePlayCue(9101);
		SingletonMonoBehaviourFast<BattleView>.Instance.GetDisConnectDialog().SetActive(false);
		SingletonMonoBehaviourFast<BattleSequenceControl>.Instance.RaidEndRetryConnect();
	}
}

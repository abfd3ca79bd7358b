/*
 * Plays the confirm sound and asks DomesticAffairsPiggyBankView to show its level-up confirmation.
 */
using UnityEngine;
using ButtonManager;

//レベルアップするときのＯＫボタン
public class DomesticAffairsPiggyBankLevelUpConfirmButton : MonoBehaviour {
	
	private void OnClick()
	{
		CriSoundManager.sePlayCue(9105);
		
		DomesticAffairsButtonManager.Instance.GetPiggyBank().GetComponent<ViewLogic.DomesticAffairsPiggyBankView>().ShowLvUpConfirm();
	}
}

/*
 * Plays the confirm sound and asks DomesticAffairsJewelryBoxView to show its level-up
 * confirmation.
 */
using UnityEngine;
using ButtonManager;

public class DomesticAffairsJewelryBoxLevelUpConfirmButton : MonoBehaviour {
	private void OnClick()
	{
		CriSoundManager.sePlayCue(9105);
		
		DomesticAffairsButtonManager.Instance.GetJewelryBox().GetComponent<ViewLogic.DomesticAffairsJewelryBoxView>().ShowLvUpConfirm();
	}
}

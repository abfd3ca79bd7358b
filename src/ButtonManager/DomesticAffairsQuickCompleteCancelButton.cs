/*
 * Plays a cancel sound and closes the orb-use popup through its ViewPopUp component.
 */
using UnityEngine;
using Api;
using ViewLogic;
using Helper;

namespace ButtonManager
{
	public class DomesticAffairsQuickCompleteCancelButton : MonoBehaviour
	{
		
		private void OnClick ()
		{
			CriSoundManager.sePlayCue(9104);

			DomesticAffairsButtonManager.Instance.UseOrbPopUp().GetComponent<ViewPopUp>().ClosePopUP();
		}

	}
}

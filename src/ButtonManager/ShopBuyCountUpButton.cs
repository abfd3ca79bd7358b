/*
 * A press raises the purchase count by one and sets _longPressCount to +10, resetting the same
 * timer and loop fields. Every press and release stores the held state.
 */
using UnityEngine;

using ViewLogic;

namespace ButtonManager
{
	public class ShopBuyCountUpButton : MonoBehaviour
	{
		void OnPress(bool pressFlag)
		{
			if(pressFlag)
			{
				CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9107);
				ShopDetailView.Instance.UpdateCount(1);
				ShopDetailView._longPressCount = 10;
				ShopDetailView._waitTime = 0.0f;
				ShopDetailView._updateLoop = 0;
			}
			ShopDetailView._pressFlag = pressFlag;
		}
	}
}

/*
 * A press lowers the shop purchase count by one, sets ShopDetailView's static _longPressCount to
 * -10, and zeroes its timer and loop count. Both press and release record the held state.
 */
using UnityEngine;

using ViewLogic;

namespace ButtonManager
{
	public class ShopBuyCountDownButton : MonoBehaviour
	{
		void OnPress(bool pressFlag)
		{
			if(pressFlag)
			{
				CriSoundManager.sePlayCue((int)CriSoundManager.SE.SE9107);
				ShopDetailView.Instance.UpdateCount(-1);
				ShopDetailView._longPressCount = -10;
				ShopDetailView._waitTime = 0.0f;
				ShopDetailView._updateLoop = 0;
			}
			ShopDetailView._pressFlag = pressFlag;
		}
	}
}

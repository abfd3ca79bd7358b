/*
 * On press, plays a cue, raises the item detail count by 1, and primes long-press control with
 * _longPressCount 10 and zeroed wait and loop counters. Both press and release store the press
 * state in _pressFlag.
 */
using UnityEngine;
using ViewLogic;

public class MaterialSellUpButton : MonoBehaviour  {

	void OnPress (bool pressFlag){
		if(pressFlag)
		{
			CriSoundManager.sePlayCue(9107);
			//クエストアイテム詳細の数増やすView選択
			SingletonMonoBehaviourFast<ViewLogic.QuestItemDetailView>.Instance.UpdateCount(1);
			//============長押し制御用============
			ViewLogic.QuestItemDetailView._longPressCount = 10;
			ViewLogic.QuestItemDetailView._waitTime = 0;
			ViewLogic.QuestItemDetailView._updateLoop = 0;
			//============長押し制御用============
		}
		//長押しctrl判定
		ViewLogic.QuestItemDetailView._pressFlag = pressFlag;
	}
}

/*
 * Tells a tap from a long press on a unit entry: OnPress starts a timer that Update grows each
 * frame, and the result goes to the shared button manager as a unit-detail or character-detail
 * call.
 */
using static Api.UnitInfoEntity;
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
	public class UserStatusDeckButton : MonoBehaviour
	{
		private bool _pressFlag;
		/// <summary>
		/// Grows by 0.1 per frame while held, so the 1.5 threshold is reached after 15 frames, not
		/// seconds.
		/// </summary>
		private float _waitTime;
		private string _unitId;

		private void OnClick()
		{
			// A tap counts only if the hold ended before the long-press threshold.
			if (_waitTime < 1.5f)
			{
				_waitTime = 0;
				SingletonMonoBehaviourFast<UserStatusButtonManager>.Instance.UnitDetailButton(_unitId);
			}
		}

		private void OnPress(bool pressFlag)
		{
			if (pressFlag)
			{
				_unitId = gameObject.name;

				//ユニットでなければスルー
				if (IsUnit(_unitId) == false) return;

				_waitTime = 0;
			}

			// A press on a non-unit returns before this line, so the previous flag stays as it
			// was.
			_pressFlag = pressFlag;
		}

		private void Update()
		{
			if (_pressFlag)
			{
				_waitTime += 0.1f;
			}

			if (_pressFlag && 1.5f <= _waitTime)
			{
				// Clearing the flag makes the long press fire once per hold; the wait time is kept until the next press.
				_pressFlag = false;
				if(DissDeckListView._isFlick == false)  // ぱらぱら漫画防止
				{
					SingletonMonoBehaviourFast<UserStatusButtonManager>.Instance.CharacterDetailButton(_unitId);
				}
			}
		}

		private bool IsUnit(string unitId)
		{
			//現状UnitId == gameObject.name

			bool rtnFlag = false;
			// Missing local data or a missing list gives false, and the loop checks every entry
			// without stopping early.
			if (UserStatusViewManager.UserStatusLocalData != null && UserStatusViewManager.UserStatusLocalData.unit_list != null)
			{
				foreach (UnitInfo entity in UserStatusViewManager.UserStatusLocalData.unit_list)
				{
					if (entity.unit_id == unitId) rtnFlag = true;
				}
			}
			return rtnFlag;
		}

		
	}
}

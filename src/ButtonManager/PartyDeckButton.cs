/*
 * Tells a tap from a long press on a party deck slot whose object name is the unit id. OnPress
 * records the id and starts counting. While the slot is held, Update adds 0.1 each frame and, at
 * 1.5 or more, opens the character detail for that unit. OnClick drops the unit from the deck only
 * if that threshold was not reached.
 */
using UnityEngine;

namespace ButtonManager
{
	public class PartyDeckButton : MonoBehaviour
	{
		//ボタンの押下状態
		private bool   _pressFlag;
		//ボタンの押下時間
		private float  _waitTime;
		private string _unitId;

		private void OnClick()
		{
			// After a long press Update leaves this at 1.5 or more, so releasing then does not
			// drop the unit.
			if (_waitTime < 1.5f)
			{
				_waitTime = 0.0f;
				//パーティー編成コントローラーを取得する
				ViewLogic.PartySettingView partySettingView = SingletonMonoBehaviourFast<ViewLogic.PartySettingView>.Instance;
				partySettingView.DropDeck(_unitId);
			}
		}

		private void OnPress(bool pressFlag)
		{
			if (pressFlag)
			{
				_unitId = this.gameObject.name;

				//見つからない(2個目の欠番の場合)
				if (IsUnit(_unitId) == false) return;

				_waitTime = 0.0f;
				
			}
			_pressFlag = pressFlag;
		}

		private void Update()
		{
			if (_pressFlag)
			{
				// This counts frames, not seconds: at 0.1 per frame the threshold comes after
				// roughly fifteen frames, whatever the frame rate.
				_waitTime = _waitTime + 0.1f;
			}

			if (_pressFlag && 1.5f <= _waitTime)
			{
				// The flag is cleared first so the detail screen opens only once per press.
				_pressFlag = false;

				//キャラクター詳細シーン移動
				ButtonManager.UserStatusButtonManager userStatusButtonManager = SingletonMonoBehaviourFast<ButtonManager.UserStatusButtonManager>.Instance;
				userStatusButtonManager.DeckToCharacterDetailButton(_unitId);
			}
		}

		/// <summary>
		/// 指定されたユニットが取得可能なユニットであるかの判定
		/// </summary>
		/// <param name="unitId">ユニットID</param>
		/// <returns>真偽値</returns>
		private bool IsUnit(string unitId)
		{
			bool isUnit = false;

			if (ViewLogic.UserStatusViewManager.UserStatusLocalData != null)
			{
				//ユニットリストがnullでないことを確認
				if (ViewLogic.UserStatusViewManager.UserStatusLocalData.unit_list != null)
				{
					foreach (Api.UnitInfoEntity.UnitInfo unitInfo in ViewLogic.UserStatusViewManager.UserStatusLocalData.unit_list)
					{
						// The loop does not stop at a match; the result is true if any entry
						// matches.
						if (unitInfo.unit_id == unitId)
						{
							isUnit = true;
						}
					}
				}
			}

			return isUnit;
		}
	}
}

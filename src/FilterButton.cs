/*
 * Toggles one filter button between its on and off objects and sets or clears its bit in whichever
 * filter mask is live. The user-status sort manager is used when it exists, otherwise the
 * expedition view, otherwise the strengthening sort manager's unit or weapon mask.
 */
using UnityEngine;
using ViewLogic;

public class FilterButton : MonoBehaviour {

	[SerializeField]
	private GameObject _on;
	[SerializeField]
	private GameObject _off;

	public FILTER_BIT _buttonFileterBit;
	/// <summary>
	/// Values are single bits so several filters combine in one uint mask; for example FIRE|WIND is
	/// 1|4 = 5.
	/// </summary>
	public enum FILTER_BIT
	{
		FIRE	= 1,
		WATER	= 1 << 1,
		WIND	= 1 << 2,
		FIGHTER	= 1 << 3,
		ARCHER	= 1 << 4,
		MAGICIAN= 1 << 5,
	}

	public void OnClick () {
		CriSoundManager.sePlayCue(9105);
		// The on object's active state is the button's state, so _on and _off must start opposite
		// each other.
		if(_on.activeSelf)
		{
			_on.SetActive(false);
			_off.SetActive(true);
			if(UserStatusSortManager.Instance != null)
			{
				if(UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Unit)
				{
					// Clearing uses AND with the complement: mask 7 with WATER (2) gives 7 & ~2 =
					// 5.
					UserStatusSortManager._unitTmpIconFilter    &= ~(uint)_buttonFileterBit;
				}
				else
				{
					UserStatusSortManager._recommendTmpCharaFilter &= ~(uint)_buttonFileterBit;
				}
			}
			else if(DomesticAffairsDissExpeditionView.Instance != null)
			{
				// Any change to the expedition filter resets the view to page 1.
				DomesticAffairsDissExpeditionView.Instance._nowPage = 1;
				DomesticAffairsDissExpeditionView._iconFilter &= ~(uint)_buttonFileterBit;
			}
			else if(StrengtheningSortManager.Instance != null)
			{
				if(StrengtheningSortManager.Instance.SoulUnitListView.activeSelf)
				{
					StrengtheningSortManager._unitTmpIconFilter    &= ~(uint)_buttonFileterBit;
				}
				else if( StrengtheningSortManager.Instance.SoulWeaponListView.activeSelf)
				{
					StrengtheningSortManager._weaponTmpIconFilter  &= ~(uint)_buttonFileterBit;
				}
			}
		
		}
		else
		{
			_on.SetActive(true);
			_off.SetActive(false);
			if(UserStatusSortManager.Instance != null)
			{
				if(UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Unit)
				{
					UserStatusSortManager._unitTmpIconFilter    |= (uint)_buttonFileterBit;
				}
				else
				{
					UserStatusSortManager._recommendTmpCharaFilter |= (uint)_buttonFileterBit;
				}
			}
			else if(DomesticAffairsDissExpeditionView.Instance != null)
			{
				DomesticAffairsDissExpeditionView.Instance._nowPage = 1;
				DomesticAffairsDissExpeditionView._iconFilter |= (uint)_buttonFileterBit;
			}
			else if(StrengtheningSortManager.Instance != null)
			{
				if(StrengtheningSortManager.Instance.SoulUnitListView.activeSelf)
				{
					StrengtheningSortManager._unitTmpIconFilter    |= (uint)_buttonFileterBit;
				}
				else if( StrengtheningSortManager.Instance.SoulWeaponListView.activeSelf)
				{
					StrengtheningSortManager._weaponTmpIconFilter  |= (uint)_buttonFileterBit;
				}
			}
		}
	}
}

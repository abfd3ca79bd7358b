/*
 * Handles taps on sort controls shared by the user-status, unit-detail and strengthening screens.
 * An object named "Asc" or "Desc" under an asc/desc group writes 0 or 1 into the direction field
 * for the active sort manager and window, then swaps the icons. Any other button must be named
 * with an integer; that number becomes the selected sort key for the active list and is
 * highlighted among the sibling buttons.
 */
using UnityEngine;
using ViewLogic;

namespace ButtonManager
{
	public class SortChangesButton : MonoBehaviour {

		/** ソートボタン表を取得 */
		[SerializeField]
		private Transform _sortButtons;
		[SerializeField]
		private Transform _ascDescButton;

		// ソートボタンが一度でも押されたか
		public static bool _isSortButtonSelected = false;

		private void OnClick () {
			
			// サウンド再生 
			CriSoundManager.sePlayCue (9105);
			_isSortButtonSelected = true;

			// When an asc/desc group is assigned but the button name is neither "Asc" nor "Desc",
			// control falls through to the sort-key code below.
			if(_ascDescButton != null)
			{
				if (this.gameObject.name == "Asc")
				{
					if(UserStatusSortManager.Instance != null && UserStatusSortManager.Instance.gameObject.activeSelf)
					{
						// Asc stores 0 and Desc stores 1 in the direction field matching the open
						// sort window.
						if(UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Unit)
						{
							UserStatusSortManager._unitAscDescSelected      = 0; // ユニットソート Asc     
						}

						if(UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Recommend)
						{
							UserStatusSortManager._unitRecommendAscDescSelected  = 0; // ユニットソート Asc     
						}
					}
					if(UnitDetailView.Instance != null && UnitDetailView.Instance.gameObject.activeSelf)
					{
						if(UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Weapon)
						{
							UserStatusSortManager._weaponAscDescSelected    = 0; // 武器ソート Asc    
						}
					}
					// For the strengthening screen the active list view picks the target: the unit
					// list is checked first, so the weapon field changes only when the unit list
					// is inactive.
					if(StrengtheningSortManager.Instance != null)
					{
						if(StrengtheningSortManager.Instance.SoulUnitListView.activeSelf)
						{
							StrengtheningSortManager._unitAscDescSelected      = 0; // ユニットソート Asc     
						}
						else if(StrengtheningSortManager.Instance.SoulWeaponListView.activeSelf)
						{
							StrengtheningSortManager._weaponAscDescSelected    = 0; // 武器ソート Asc    
						}
					}
					
					// ソートアイコン（昇順）を赤色に設定。
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive( true );
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive( false );
					
					// ソートアイコン（降順）を黒色に設定。
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive( false );
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive( true );
					// Returning here keeps "Asc" from reaching int.Parse below, which would throw.
					return;

					// 降順ボタンを押した際の分岐。
				} else if (this.gameObject.name == "Desc") {

					// In the Desc branch the unit direction is set through the party setting
					// view or the user status sort manager.
					if((PartySettingView.Instance != null && PartySettingView.Instance.gameObject.activeSelf)
						|| (UserStatusSortManager.Instance != null && UserStatusSortManager.Instance.gameObject.activeSelf))
					{
						if(UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Unit)
						{
							// PT編成画面昇順設定
							UserStatusSortManager._unitAscDescSelected      = 1;
						}
					}
					if(UserStatusSortManager.Instance != null && UserStatusSortManager.Instance.gameObject.activeSelf)
					{
						if (UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Recommend)
						{
							UserStatusSortManager._unitRecommendAscDescSelected  = 1; // ユニットソート       
						}
					}
					if(UnitDetailView.Instance != null && UnitDetailView.Instance.gameObject.activeSelf)
					{
						if (UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Weapon)
						{
							UserStatusSortManager._weaponAscDescSelected    = 1; // 武器ソート       
						}
					}
					if(StrengtheningSortManager.Instance != null)
					{
						if(StrengtheningSortManager.Instance.SoulUnitListView.activeSelf)
						{
							StrengtheningSortManager._unitAscDescSelected      = 1; // ユニットソート     
						}
						else if(StrengtheningSortManager.Instance.SoulWeaponListView.activeSelf)
						{
							StrengtheningSortManager._weaponAscDescSelected    = 1; // 武器ソート
						}
					}
					
					// ソートアイコン（昇順）を黒色に設定。
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive( false );
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive( true );
					
					// ソートアイコン（降順）を赤色に設定。
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive( true );
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive( false );
					return;
				}
			
			}

			// ソートボタン表がある場合 
			if(_sortButtons != null)
			{
				// The button's name must parse as an integer, for example "3", or int.Parse throws
				// FormatException before any state changes; that number is both the stored sort
				// key and the name matched below.
				int intObjName = int.Parse(this.gameObject.name);
				if(UserStatusSortManager.Instance != null && UserStatusSortManager.Instance.gameObject.activeSelf)
				{
					if(UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Unit)
					{
						UserStatusSortManager._unitSortSelected      = intObjName;
					}

					if(UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Recommend)
					{
						UserStatusSortManager._unitRecommendSelected  = intObjName;
					}
				}
				if(UnitDetailView.Instance != null && UnitDetailView.Instance.gameObject.activeSelf)
				{
					if(UserStatusSortManager._sortWindowID == UserStatusSortManager.SORT_WINDOW_ID.Weapon)
					{
						UserStatusSortManager._weaponSortSelected    = intObjName;
					}
				}
				if(StrengtheningSortManager.Instance != null)
				{
					if(StrengtheningSortManager.Instance.SoulUnitListView.activeSelf)
					{
						StrengtheningSortManager._unitSortSelected      = intObjName;
					}
					else if(StrengtheningSortManager.Instance.SoulWeaponListView.activeSelf)
					{
						StrengtheningSortManager._weaponSortSelected    = intObjName;
					}
				}

				// 全ソートボタンを未選択表示にする 
				for(int i=0; i < _sortButtons.childCount; i++)
				{
					// Child 1 is the unselected look and child 2 the selected one; every button is
					// reset first so at most one ends up selected.
					_sortButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive( true );
					_sortButtons.transform.GetChild(i).GetChild(2).gameObject.SetActive( false );  
				}
				
				// 選択されたソートボタンを選択表示にする 
				if(_sortButtons.childCount > 0)
				{
					for(int i=0; i < _sortButtons.childCount; i++)
					{
						// Matched by comparing the child's name with the parsed number's string,
						// so a name like "03" parses to 3 but never equals "3" and leaves every
						// button unselected.
						if(_sortButtons.GetChild(i).name == intObjName.ToString())
						{
							_sortButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive( false );
							_sortButtons.transform.GetChild(i).GetChild(2).gameObject.SetActive( true );
							break;
						}
					}
				}
			}
			else
			{
				// Reached only when no sort-button table is assigned and the tap was not handled
				// as a direction button.
				Debug.LogError("コンポーネントが外れてます。");
			}
		}
	}
}

/*
 * Syncs the sort and filter header buttons with the current state. There is one Init overload each
 * for unit, weapon and recommended-unit sorting, and all follow the same steps. Each labels the
 * buttons under _buttons from its enum, marks the Asc or Desc button, and highlights the sort
 * button whose GameObject name is the numeric sort value. It then sets each filter button's On/Off
 * child from a bit mask. The mask comes from the first of three screen singletons that exists, so
 * the loaded screen decides which static filter field is read.
 */
using UnityEngine;

namespace ViewLogic {
	// ヘッダーのソート順序
	public class SortOrderView : MonoBehaviour {
		
		/// <summary>
		/// Child i's first child holds the UILabel for the i-th enum value; if this is unassigned,
		/// Init logs an error and changes nothing else.
		/// </summary>
		[SerializeField]
		private Transform _buttons;
		
		/// <summary>
		/// Needs children named Desc and Asc, each with at least three children; index 2 is shown
		/// on the active direction and index 1 on the other.
		/// </summary>
		[SerializeField]
		private Transform _ascDescButton;
		
		/// <summary>
		/// Each child is named after a sort value's integer, for example "3", and uses child 1 for
		/// the normal look and child 2 for the selected look.
		/// </summary>
		[SerializeField]
		private Transform _sortButtons; // ソートボタン

		/// <summary>
		/// Optional; when set, it needs Fire, Water, Wind, Fighter, Archer and Magician children,
		/// each with On and Off children. The weapon overload touches only the last three.
		/// </summary>
		[SerializeField]
		private Transform _filterButtons; // フィルターボタン
		
		/// <summary>
		/// 初期化
		/// </summary>
		public void Init(ParameterUnitSortType _sortState, ParameterSortOrder _sortOrder) {
			if (this._buttons != null) {
				// Enum.GetValues returns values ordered by their underlying value, and button i
				// gets the i-th one. _buttons needs at least as many children as the enum has
				// values, or GetChild throws.
				System.Array enumList = System.Enum.GetValues( typeof( ParameterUnitSortType ) );
				for (int i = 0; i < enumList.Length; i++)
				{
					var obj = enumList.GetValue( i );
					UILabel label = this._buttons.GetChild(i).GetChild(0).GetComponent<UILabel>();
					// The text is looked up by the value's integer alone, so equal integers from
					// different sort enums get the same label.
					label.text = ParamSortTypeLocalizeValue.GetLocalizeValue( (int)obj );
				}
			
				// デフォルトソート設定
				if (_sortOrder == ParameterSortOrder.ASCENDING) {
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive(true);
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive(false);
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive(false);
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive(true);
				}
				// デフォルトソート設定
				else if (_sortOrder == ParameterSortOrder.DESCENDING) {
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive(false);
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive(true);
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive(true);
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive(false);
				}
				
				// Compared with child names as a decimal string, for example 2 becomes "2".
				int num = (int)_sortState;
				// Every sort button is reset to normal first, so a previously selected one does
				// not stay highlighted.
				for(int i = 0; i < _sortButtons.childCount; i++) {
					// 全てオフにする
					_sortButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
					_sortButtons.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
				}
				// ソートししている項目をオンにする
				if (_sortButtons.childCount > 0) {
					for (int i = 0; i < _sortButtons.childCount; i++) {
						if (this._sortButtons.GetChild(i).name == num.ToString()) {
							// The selected look shows child 2 and hides child 1, the inverse of
							// the reset above.
							_sortButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
							_sortButtons.transform.GetChild(i).GetChild(2).gameObject.SetActive(true);
							break;
						}
					}
				}

				if (this._filterButtons != null) {

					// フィルターの状態を取得										
					uint unitIconFilterStatus = 0;
					// Priority is UserStatusSortManager, then DomesticAffairsDissExpeditionView,
					// then StrengtheningSortManager. The instances are only tested for presence,
					// while the masks are static fields. With none present the mask stays 0 and
					// every filter shows Off.
					if (SingletonMonoBehaviourFast<UserStatusSortManager>.Instance != null) {
						unitIconFilterStatus = UserStatusSortManager._unitIconFilter;
					}
					else if (SingletonMonoBehaviourFast<DomesticAffairsDissExpeditionView>.Instance != null) {
						unitIconFilterStatus = DomesticAffairsDissExpeditionView._iconFilter;
					}
					else if (SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance != null) {
						unitIconFilterStatus = StrengtheningSortManager._unitIconFilter;
					}

					// 属性タイプ
					if((unitIconFilterStatus & 1u) != 0) {
						// One child is hidden before the other is shown in both branches, so
						// afterward exactly one of On and Off is active on each button.
						this._filterButtons.FindChild("Fire").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fire").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Fire").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fire").FindChild("Off").gameObject.SetActive(true);
					}

					if((unitIconFilterStatus & 2u) != 0) {
						this._filterButtons.FindChild("Water").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Water").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Water").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Water").FindChild("Off").gameObject.SetActive(true);
					}

					if((unitIconFilterStatus & 4u) != 0) {
						this._filterButtons.FindChild("Wind").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Wind").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Wind").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Wind").FindChild("Off").gameObject.SetActive(true);
					}
					
					// 職業タイプ
					if((unitIconFilterStatus & 8u) != 0) {
						this._filterButtons.FindChild("Fighter").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fighter").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Fighter").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fighter").FindChild("Off").gameObject.SetActive(true);
					}

					if((unitIconFilterStatus & 16u) != 0) {
						this._filterButtons.FindChild("Archer").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Archer").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Archer").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Archer").FindChild("Off").gameObject.SetActive(true);
					}

					if((unitIconFilterStatus & 32u) != 0) {
						this._filterButtons.FindChild("Magician").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Magician").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Magician").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Magician").FindChild("Off").gameObject.SetActive(true);
					}

				}
			}else {
				// Reached only when _buttons is unassigned; the direction, sort and filter buttons
				// are then left as they are.
				Debug.LogError(" コンポーネントが外れています。");
			}
		}

		/// <summary>
		/// Follows the same steps as the unit overload, using ParameterWeaponSortType. The filter
		/// part sets only the three job buttons, so bits 1, 2 and 4 are not read and the element
		/// buttons keep their state.
		/// </summary>
		public void Init(ParameterWeaponSortType _sortState, ParameterSortOrder _sortOrder) {
			if (this._buttons != null) {
				System.Array enumList = System.Enum.GetValues( typeof( ParameterWeaponSortType ) );
				for (int i = 0; i < enumList.Length; i++)
				{
					var obj = enumList.GetValue( i );
					UILabel label = this._buttons.GetChild(i).GetChild(0).GetComponent<UILabel>();
					label.text = ParamSortTypeLocalizeValue.GetLocalizeValue( (int)obj );
				}
			
				// デフォルトソート設定
				if (_sortOrder == ParameterSortOrder.ASCENDING) {
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive(true);
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive(false);
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive(false);
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive(true);
				}
				// デフォルトソート設定
				else if (_sortOrder == ParameterSortOrder.DESCENDING) {
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive(false);
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive(true);
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive(true);
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive(false);
				}
				
				int num = (int)_sortState;
				for(int i = 0; i < _sortButtons.childCount; i++) {
					// 全てオフにする
					_sortButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
					_sortButtons.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
				}
				// ソートししている項目をオンにする
				if (_sortButtons.childCount > 0) {
					for (int i = 0; i < _sortButtons.childCount; i++) {
						if (this._sortButtons.GetChild(i).name == num.ToString()) {
							_sortButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
							_sortButtons.transform.GetChild(i).GetChild(2).gameObject.SetActive(true);
							break;
						}
					}
				}

				if (this._filterButtons != null) {
					// フィルターの状態を取得										
					uint weaponIconFilterStatus = 0;
					if (SingletonMonoBehaviourFast<UserStatusSortManager>.Instance != null) {
						// Reads the weapon mask from UserStatusSortManager or
						// StrengtheningSortManager. From DomesticAffairsDissExpeditionView it
						// reads the same _iconFilter as the unit overload.
						weaponIconFilterStatus = UserStatusSortManager._weaponIconFilter;
					}
					else if (SingletonMonoBehaviourFast<DomesticAffairsDissExpeditionView>.Instance != null) {
						weaponIconFilterStatus = DomesticAffairsDissExpeditionView._iconFilter;
					}
					else if (SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance != null) {
						weaponIconFilterStatus = StrengtheningSortManager._weaponIconFilter;
					}
					
					// 職業タイプ
					if((weaponIconFilterStatus & 8u) != 0) {
						this._filterButtons.FindChild("Fighter").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fighter").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Fighter").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fighter").FindChild("Off").gameObject.SetActive(true);
					}
					
					if((weaponIconFilterStatus & 16u) != 0) {
						this._filterButtons.FindChild("Archer").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Archer").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Archer").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Archer").FindChild("Off").gameObject.SetActive(true);
					}
					
					if((weaponIconFilterStatus & 32u) != 0) {
						this._filterButtons.FindChild("Magician").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Magician").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Magician").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Magician").FindChild("Off").gameObject.SetActive(true);
					}
					
				}
			}else {
				Debug.LogError(" コンポーネントが外れています。");
			}
		}

		/// <summary>
		/// Follows the same steps using ParameterUnitRecommendSortType, and sets all six filter
		/// buttons as the unit overload does.
		/// </summary>
		public void Init(ParameterUnitRecommendSortType _sortState, ParameterSortOrder _sortOrder) {
			if (this._buttons != null) {
				System.Array enumList = System.Enum.GetValues( typeof( ParameterUnitRecommendSortType ) );
				for (int i = 0; i < enumList.Length; i++)
				{
					var obj = enumList.GetValue( i );
					UILabel label = this._buttons.GetChild(i).GetChild(0).GetComponent<UILabel>();
					label.text = ParamSortTypeLocalizeValue.GetLocalizeValue( (int)obj );
				}
				
				// デフォルトソート設定
				if (_sortOrder == ParameterSortOrder.ASCENDING) {
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive(true);
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive(false);
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive(false);
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive(true);
				}
				// デフォルトソート設定
				else if (_sortOrder == ParameterSortOrder.DESCENDING) {
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive(false);
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive(true);
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive(true);
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive(false);
				}
				
				int num = (int)_sortState;
				for(int i = 0; i < _sortButtons.childCount; i++) {
					// 全てオフにする
					_sortButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
					_sortButtons.transform.GetChild(i).GetChild(2).gameObject.SetActive(false);
				}
				// ソートししている項目をオンにする
				if (_sortButtons.childCount > 0) {
					for (int i = 0; i < _sortButtons.childCount; i++) {
						if (this._sortButtons.GetChild(i).name == num.ToString()) {
							_sortButtons.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
							_sortButtons.transform.GetChild(i).GetChild(2).gameObject.SetActive(true);
							break;
						}
					}
				}

				if (this._filterButtons != null) {
					// Holds _recommendCharaFilter from UserStatusSortManager, else _iconFilter
					// from DomesticAffairsDissExpeditionView, else _weaponIconFilter from
					// StrengtheningSortManager.
					uint weaponIconFilterStatus = 0;
					if (SingletonMonoBehaviourFast<UserStatusSortManager>.Instance != null) {
						weaponIconFilterStatus = UserStatusSortManager._recommendCharaFilter;
					}
					else if (SingletonMonoBehaviourFast<DomesticAffairsDissExpeditionView>.Instance != null) {
						weaponIconFilterStatus = DomesticAffairsDissExpeditionView._iconFilter;
					}
					else if (SingletonMonoBehaviourFast<StrengtheningSortManager>.Instance != null) {
						weaponIconFilterStatus = StrengtheningSortManager._weaponIconFilter;
					}
					
					// 属性タイプ
					if((weaponIconFilterStatus & 1u) != 0) {
						this._filterButtons.FindChild("Fire").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fire").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Fire").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fire").FindChild("Off").gameObject.SetActive(true);
					}
					
					if((weaponIconFilterStatus & 2u) != 0) {
						this._filterButtons.FindChild("Water").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Water").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Water").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Water").FindChild("Off").gameObject.SetActive(true);
					}
					
					if((weaponIconFilterStatus & 4u) != 0) {
						this._filterButtons.FindChild("Wind").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Wind").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Wind").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Wind").FindChild("Off").gameObject.SetActive(true);
					}
					
					// 職業タイプ
					if((weaponIconFilterStatus & 8u) != 0) {
						this._filterButtons.FindChild("Fighter").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fighter").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Fighter").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Fighter").FindChild("Off").gameObject.SetActive(true);
					}
					
					if((weaponIconFilterStatus & 16u) != 0) {
						this._filterButtons.FindChild("Archer").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Archer").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Archer").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Archer").FindChild("Off").gameObject.SetActive(true);
					}
					
					if((weaponIconFilterStatus & 32u) != 0) {
						this._filterButtons.FindChild("Magician").FindChild("Off").gameObject.SetActive(false);
						this._filterButtons.FindChild("Magician").FindChild("On").gameObject.SetActive(true);
					} else {
						this._filterButtons.FindChild("Magician").FindChild("On").gameObject.SetActive(false);
						this._filterButtons.FindChild("Magician").FindChild("Off").gameObject.SetActive(true);
					}
					
				}
			}else {
				Debug.LogError(" コンポーネントが外れています。");
			}
		}
	}
}

/*
 * Fills the awakening header for one unit and decides whether its unlock button is usable. Update
 * waits for the character movie to be ready and then shows and plays it. Init finds the unit by id
 * in the shared strengthening data and copies its stats into the labels. If the unit is already at
 * its top awakening rank, the material list is hidden. Otherwise the gold cost is compared with
 * the player's first gold entry, and one slot is filled for each listed material. The button is
 * usable only when the gold is enough and the material check passes.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;

namespace ViewLogic
{
	/// <summary>
	/// Reached through the fast singleton base, so other views can call Init on the single
	/// instance.
	/// </summary>
	public class UnitArousalHeaderView : SingletonMonoBehaviourFast<UnitArousalHeaderView> {

		[SerializeField]
		GameObject _characterUsm = null;

		[SerializeField]
		UILabel _unitLv;

		[SerializeField]
		UILabel _hp;

		[SerializeField]
		UILabel _sp;

		[SerializeField]
		UILabel _atk;

		[SerializeField]
		UILabel _def;

		[SerializeField]
		UILabel _agi;

		[SerializeField]
		UILabel _cost;

		[SerializeField]
		UILabel _needsGold;

		[SerializeField]
		UILabel _arousalCurrent;

		[SerializeField]
		UILabel _arousalMax;

		[SerializeField]
		GameObject _materials;

		[SerializeField]
		GameObject _headerLeft;

		[SerializeField]
		GameObject _headerRight;

		/// <summary>
		/// UniterId表示ラベル
		/// </summary>
		[SerializeField]
		UILabel _unitIdLabel;

		string _unitId = string.Empty;

		/// <summary>
		/// 禁錮解放ボタンのGageObj
		/// </summary>
		[SerializeField]
		Transform _unitArousalButton;

		/// <summary>
		/// 禁錮解放ボタン貼り直し用のGageObj
		/// </summary>
		[SerializeField]
		Transform _notUnitArousalButton;

		/// <summary>
		/// 禁錮解放Max表示ラベル
		/// </summary>
		[SerializeField]
		UILabel _arousalMaxLabel;

		/// <summary>
		/// Runs every frame: while the movie player reports Ready, it sets the flag on the home
		/// view, makes the mesh visible and calls Play again.
		/// </summary>
		void Update()
		{
			if (_characterUsm.GetComponent<CriManaPlayer>().status == CriManaPlayer.Status.Ready)
			{
				SingletonMonoBehaviourFast<StrengtheningUnitArousalHomeView>.Instance.isTapFirst = true;
				_characterUsm.GetComponent<MeshRenderer>().enabled = true;
				_characterUsm.GetComponent<CriManaPlayer>().Play();
			}
		}

		/// <summary>
		/// Rebuilds the header from StrengtheningViewManager's local user data. An id with no
		/// matching unit leaves the labels unchanged and the button in its disabled state.
		/// </summary>
		public void Init ( string unitId )
		{
			_unitId = unitId;

			List<Api.ContentsEntity.Contents> contents_list = StrengtheningViewManager._strengtheningLocalUserData.contents_list;

			// Start from the disabled button so that every path that does not reach the enable
			// rule below ends disabled.
			if (_unitArousalButton != null && _notUnitArousalButton != null)
			{
				_unitArousalButton.gameObject.SetActive (false);
				_notUnitArousalButton.gameObject.SetActive (true);
			}

			foreach ( Api.UnitInfoEntity.UnitInfo unit in StrengtheningViewManager._strengtheningLocalUserData.unit_list )
			{
				// Ids are compared as strings, and every unit with a matching id is applied in
				// list order.
				if ( unit.unit_id == unitId )
				{
					if ( _headerRight != null )
					{
						_headerRight.SetActive (true);
					}

					if ( _unitIdLabel != null )
					{
						_unitIdLabel.gameObject.name = unitId;
						_unitIdLabel.text = unitId;
					}

					if ( _unitLv != null )
					{
						_unitLv.text = unit.unit_lv;
					}

					if ( _cost != null )
					{
						_cost.text = unit.cost;
					}

					if ( _hp != null )
					{
						_hp.text = unit.unit_hp;
					}

					if ( _sp != null )
					{
						_sp.text = unit.unit_sp;
					}

					if ( _atk != null )
					{
						_atk.text = unit.unit_atk;
					}

					if ( _def != null )
					{
						_def.text = unit.unit_def;
					}

					if ( _agi != null )
					{
						_agi.text = unit.unit_agi;
					}

					if ( _arousalCurrent != null )
					{
						_arousalCurrent.text = unit.unit_awake_rank;
					}

					if ( _arousalMax != null )
					{
						_arousalMax.text = unit.unit_max_awake_rank;
					}

					// Unit_awake_rank と　max_awake_rank が一緒だったらもう解放されている状態
					if ( unit.wakeup_info != null && unit.wakeup_info.Count > 0 && unit.unit_awake_rank == unit.wakeup_info[0].max_awake_rank )
					{
						// The rank values are compared as strings. The button is switched on and
						// then off again in this block, so a unit at its top rank ends with the
						// disabled button and an empty gold label.
						if (_unitArousalButton != null && _notUnitArousalButton != null)
						{
							_unitArousalButton.gameObject.SetActive (true);
							_notUnitArousalButton.gameObject.SetActive (false);
						}

						if ( _arousalMaxLabel != null )
						{
							_arousalMaxLabel.gameObject.SetActive (true);
						}
						if ( _materials != null )
						{
							_materials.SetActive ( false );
						}
						_needsGold.text = string.Empty;

						// もう一度ボタンの状態の書き換え
						if (_unitArousalButton != null && _notUnitArousalButton != null)
						{
							_unitArousalButton.gameObject.SetActive (false);
							_notUnitArousalButton.gameObject.SetActive (true);
						}
						
						// Leaving here skips the material slots and the final grid refresh.
						return;
					}

					if ( _arousalMaxLabel != null )
					{
						_arousalMaxLabel.gameObject.SetActive (false);
					}

					// A null or empty wakeup_info skips this block.
					if ( _needsGold != null && _materials != null && _headerLeft != null && unit.wakeup_info != null && unit.wakeup_info.Count > 0 )
					{
						// Only the first wakeup_info entry is used, both for the gold cost and for
						// the material list. The int.Parse calls throw on text that is not a
						// number.
						_materials.SetActive ( true );
						_headerLeft.SetActive ( true );
						// 開放に必要なゴールド数
						int needGold = int.Parse ( unit.wakeup_info[0].gold );
						// 現在のゴールド数
						int currentGold = int.Parse ( StrengtheningViewManager._strengtheningLocalUserData.user_info[0].gold ); 

						// Not enough gold forces the disabled button, and the material check
						// further down keeps it disabled in that case.
						if ( needGold > currentGold )
						{
							if (_unitArousalButton != null && _notUnitArousalButton != null)
							{
								_unitArousalButton.gameObject.SetActive (false);
								_notUnitArousalButton.gameObject.SetActive (true);
							}
						}

						// The cost is shown with group separators, for example 12500 becomes
						// "12,500".
						_needsGold.text = string.Format ( "{0:#,0}", needGold );

						// Hide every slot first, so slots left from an earlier unit do not stay
						// visible.
						for ( int i = 0; i < _materials.transform.childCount; i ++ )
						{
							_materials.transform.GetChild ( i ).gameObject.SetActive ( false );
						}
						// Becomes true as soon as at least one shown material meets its need.
						bool flag = false;
						for ( int i = 0; i < unit.wakeup_info[0].material_list.Count; i++ )
						{
							// 0だったら表示しない
							if ( unit.wakeup_info[0].material_list[i].need_count == "0" ) { continue; }
							// The skip compares the exact text "0", so a need written any other
							// way is parsed and shown.
							int need_count = int.Parse ( unit.wakeup_info[0].material_list[i].need_count );
							int material_count = int.Parse ( unit.wakeup_info[0].material_list[i].material_count );
							Debug.Log ( need_count + "<=" + material_count );

							// For example, need 3 and owned 5 sets the flag; need 5 and owned 3
							// does not change it.
							if ( need_count <= material_count )
							{
								flag = true;
							}
							// Slot i belongs to material i, so a skipped material leaves its slot
							// hidden. The list must not have more entries than there are child
							// slots.
							_materials.transform.GetChild ( i ).gameObject.SetActive ( true );

							UITexture tex = _materials.transform.GetChild ( i ).GetChild ( 0 ).GetComponent<UITexture> ();
							// イメージタイプ(固定で合射の363を参照)1体目の情報
							int top_1_image_type = 363;
							tex.mainTexture = Helper.ContentsHandler.UnitTextueMaterial ( unit.wakeup_info[0].material_list[i].material_id, top_1_image_type.ToString (), contents_list, 40, 40, 0, string.Empty );
							_materials.transform.GetChild ( i ).GetChild ( 1 ).GetComponent<UILabel> ().text = unit.wakeup_info[0].material_list[i].need_count;
							_materials.transform.GetChild ( i ).GetChild ( 2 ).GetComponent<UILabel> ().text = unit.wakeup_info[0].material_list[i].material_count;
						}

						if (_unitArousalButton != null && _notUnitArousalButton != null)
						{
							// Gold is checked again here, so the earlier gold check only matters
							// when the button pair is present.
							if ( flag && needGold <= currentGold )
							{
								_unitArousalButton.gameObject.SetActive (true);
								_notUnitArousalButton.gameObject.SetActive (false);
							} else
							{
								_unitArousalButton.gameObject.SetActive (false);
								_notUnitArousalButton.gameObject.SetActive (true);
							}

						}

						//必要数や、所持数の非表示オプションを外すため、この下に書かないと、文字配置の反映がされない
						_materials.GetComponent<UIGrid>().enabled = true;
					}
				}
			}
		}
	}
}

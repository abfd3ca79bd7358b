/*
 * Fills one row of the mascot upgrade list from a GrowList entry: rank name, level, description,
 * orb cost, build time, up to three parameter slots, and the state of the level-up and orb
 * buttons. The list view reuses rows, so Init resets the cover, the label and the parameter slots
 * before setting them. The button state is decided in three steps, each overriding the one before:
 * build in progress or not, then max level, then the unlock level checked against the view
 * manager's user data.
 */
using UnityEngine;
using Api;
using static Api.DomesticAffairsEntity;
using ButtonManager;

namespace ViewLogic
{
	public class DomesticAffairsDissMascotPanel : MonoBehaviour {
		
		[SerializeField]
		public UILabel			_paramTitleLeft;
		
		[SerializeField]
		public UILabel			_paramAddLeft;

		[SerializeField]
		public UILabel			_paramTitleCenter;
		
		[SerializeField]
		public UILabel			_paramAddCenter;
		
		[SerializeField]
		public UILabel			_paramTitleRight;
		
		[SerializeField]
		public UILabel			_paramAddRight;
		
		[SerializeField]
		public UILabel			_orbValueLabel;
	
		[SerializeField]
		public GameObject			_useOrbButton;
		
		[SerializeField]
		public GameObject			_LvUpButton;
		
		[SerializeField]
		public GameObject			_LvUpButtonHidden;

		[SerializeField]
		private GameObject 			_rank;

		[SerializeField]
		private GameObject 			_charaLV;

		[SerializeField]
		private GameObject 			_Description;

		[SerializeField]
		private GameObject			_WaitTime;

		[SerializeField]
		private UILabel				_BuildTime;

		[SerializeField]
		private GameObject			_Parameters;

		[SerializeField]
		private UILabel				_LvUpLabel;

		public void Init(GrowList growList,bool lvUpButtonFlag)
		{
			gameObject.name = growList.grow_id;
			
			if( _rank != null )
			{
				var replacement = string.Empty;
				// The rank label shows grow_name with every occurrence of that substring removed.
				_rank.GetComponent<UILabel>().text = growList.grow_name.Replace("スタイル", replacement);
			}
			
			if( _charaLV != null )
			{
				_charaLV.GetComponent<UILabel>().text = "Lv." + growList.grow_lv;
			}

			// A next_lv of "0" marks the top level, so the description is hidden. The same check
			// later skips filling the parameter slots.
			if (growList.next_lv != "0") {
				_Description.SetActive (true);
				if( _Description != null )
				{
					_Description.GetComponent<UILabel>().text = growList.description;
				}
			} else {
				_Description.SetActive(false);
			}

			if( _orbValueLabel != null )
			{
				_orbValueLabel.text = growList.orb;
			}

			// The cover and label are reset here because rows are reused. A previous Init may have
			// left the cover on, or the label at LvMax or an unlock text.
			_LvUpButtonHidden.SetActive( false );
			_LvUpLabel.text = "Lvアップ";
			// A build_flag of "1" means this upgrade is being built. The orb button gets the grow
			// id and orb cost for quick completion, the wait time replaces the parameters, and the
			// level-up button is hidden.
			if (growList.build_flag == "1")
			{
				if( _LvUpButton )
				{
					_LvUpButton.SetActive ( false);
				}
				
				if( _useOrbButton )
				{
					_useOrbButton.SetActive ( true );
					_useOrbButton.GetComponent< DomesticAffairsQuickCompleteShowButton >()._needOrb = growList.orb;
					_useOrbButton.GetComponent< DomesticAffairsQuickCompleteShowButton >()._growID = growList.grow_id;
				}

				_WaitTime.SetActive( true );
				_Parameters.SetActive( false );
			}
			else
			{
				if( _LvUpButton )
				{
					// lvUpButtonFlag is false when another upgrade in the list is building, so the
					// cover blocks this row's level-up button while still showing it.
					if( lvUpButtonFlag == false )
					{
						_LvUpButtonHidden.SetActive( true );
					}
					
					_LvUpButton.SetActive ( true );
				}
				
				if( _useOrbButton )
				{
					_useOrbButton.SetActive ( false );
				}

				_WaitTime.SetActive( false );
				_Parameters.SetActive( true );
				_LvUpButton.GetComponent<DomesticAffairsDissMascotLevelUpConfirmButton>()._growList = growList;
			}
			
			// Max level overrides both branches above: the label becomes LvMax, the cover is shown
			// and the orb button is hidden.
			if( growList.max_lv_flag == "1" )
			{
				_LvUpLabel.text = "LvMax";
				_LvUpButtonHidden.SetActive( true );
				_useOrbButton.SetActive ( false );
			}
			
			_BuildTime.text = growList.build_time_name;
			
			// All six slot labels start hidden, and the loop below fills them left to right
			// according to the parameter count. One parameter uses the left slot, two use left and
			// center, and three use all three. Any other count leaves every slot hidden.
			_paramTitleLeft.gameObject.SetActive( false );
			_paramAddLeft.gameObject.SetActive( false );
			_paramTitleCenter.gameObject.SetActive( false );
			_paramAddCenter.gameObject.SetActive( false );
			_paramTitleRight.gameObject.SetActive( false );
			_paramAddRight.gameObject.SetActive( false );
			if (growList.next_lv != "0")
			{
				foreach( ParamList param in growList.param_list )
				{
					if (growList.param_list.Count == 1)
					{
						_paramTitleLeft.gameObject.SetActive( true );
						_paramAddLeft.gameObject.SetActive( true );
						
						_paramTitleLeft.text = param.param_type_name;
						_paramAddLeft.text = param.max_param + "%";
					}
					else if(growList.param_list.Count == 2)
					{
						// Slots are picked by activeSelf, so they must start inactive; they are
						// reset to inactive before the loop because panels are reused.
						if( _paramTitleLeft.gameObject.activeSelf == false)
						{
							_paramTitleLeft.gameObject.SetActive( true );
							_paramAddLeft.gameObject.SetActive( true );
							_paramTitleLeft.text = param.param_type_name;
							_paramAddLeft.text = param.max_param + "%";
						}
						else
						{
							_paramTitleCenter.gameObject.SetActive( true );
							_paramAddCenter.gameObject.SetActive( true );
							_paramTitleCenter.text = param.param_type_name;
							_paramAddCenter.text = param.max_param + "%";
						}
					}
					else if(growList.param_list.Count == 3)
					{
						if( _paramTitleLeft.gameObject.activeSelf == false)
						{
							_paramTitleLeft.gameObject.SetActive( true );
							_paramAddLeft.gameObject.SetActive( true );
							_paramTitleLeft.text = param.param_type_name;
							_paramAddLeft.text = param.max_param + "%";
						}
						else if( _paramTitleCenter.gameObject.activeSelf == false )
						{
							_paramTitleCenter.gameObject.SetActive( true );
							_paramAddCenter.gameObject.SetActive( true );
							_paramTitleCenter.text = param.param_type_name;
							_paramAddCenter.text = param.max_param + "%";
						}
						else
						{
							_paramTitleRight.gameObject.SetActive( true );
							_paramAddRight.gameObject.SetActive( true );
							_paramTitleRight.text = param.param_type_name;
							_paramAddRight.text = param.max_param + "%";
						}
					}
				}
			}
			
			// This check runs last, so it wins over the earlier states. With user level 10 and
			// open_chara_lv 15, the label reads the unlock text with 15, the cover is shown and
			// the orb button is hidden. Both values are parsed with int.Parse.
			string charaLv = DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].lv;
			if (int.Parse( charaLv ) < int.Parse(growList.open_chara_lv))
			{
				_LvUpLabel.text = "解放Lv" + growList.open_chara_lv;
				_LvUpButtonHidden.SetActive( true );
				_useOrbButton.SetActive ( false );
			}
	    }
	}
}

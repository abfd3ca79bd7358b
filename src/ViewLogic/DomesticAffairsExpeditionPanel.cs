/*
 * Fills one expedition row from a GrowList entry. An empty return_time_name marks an idle entry,
 * which shows the description and the prepare button. Otherwise the row shows the return time, the
 * quick-complete button, and the icon of the unit found in the view manager's unit list. Init then
 * locks or unlocks the prepare button against the user's level, restoring its look from defaults
 * captured on the first call, so one row can move between states.
 */
using UnityEngine;
using Api;
using ButtonManager;
using static Api.DomesticAffairsEntity;

namespace ViewLogic
{
	public class DomesticAffairsExpeditionPanel : MonoBehaviour {
		
		[SerializeField]
		private GameObject		_growName;
		
		[SerializeField]
		private GameObject		_description;
		
		[SerializeField]
		private GameObject		_unitIcon;
		
		[SerializeField]
		private GameObject		_unitIconBg;
		
		[SerializeField]
		private GameObject		_exp;
		
		[SerializeField]
		private UILabel			_expLabel;
		
		[SerializeField]
		private GameObject		_prepareExpeditionButton;
	
		[SerializeField]
		private GameObject		_prepareExpButtonHidden;

		[SerializeField]
		private UILabel			_prepareLabel;
		
		[SerializeField]
		private GameObject		_QuickCompleteExpeditionButton;
		
		[SerializeField]
		private GameObject		_ExpeditionTime;
		
		[SerializeField]
		private UILabel			_ExpeditionTimeLabel;
		
		[SerializeField]
		private UILabel			_ExpeditionTimeValueLabel;

		/// <summary>
		/// The unit icon instance is created on the first Init that sees an active expedition and
		/// is re-initialized afterwards.
		/// </summary>
		GameObject 				_unitIconObject;

		/// <summary>
		/// These hold the prepare button's color, label gradient and text as they were before any
		/// lock styling. They are set once, while _prepareDefaultsSaved is false.
		/// </summary>
		Color					_prepareDefaultColor;
		Color					_prepareDefaultGradientTop;
		Color					_prepareDefaultGradientBottom;
		string					_prepareDefaultText;
		bool					_prepareDefaultsSaved;

		public void Init( GrowList growList )
		{
			if( _growName != null )
			{
				_growName.GetComponent<UILabel>().text = growList.grow_name;
			}
			
			if(growList.return_time_name == string.Empty )
			{
				if( _ExpeditionTime )
				{
					_ExpeditionTime.SetActive ( false );
				}
				
				if( _exp )
				{
					_exp.SetActive ( true );
					if( _expLabel != null)
					{
						_expLabel.GetComponent<UILabel>().text = growList.description;
						// The time value label is only filled when both _exp and _expLabel are
						// assigned.
						_ExpeditionTimeValueLabel.text = growList.complete_time_name;
					}
				}
				
				if( _prepareExpeditionButton )
				{
					_prepareExpeditionButton.SetActive ( true );
					_prepareExpeditionButton.GetComponent<DomesticAffairsExpeditionPrepareButton>()._growList = growList;
				}
				
				if( _QuickCompleteExpeditionButton )
				{
					_QuickCompleteExpeditionButton.SetActive ( false );
				}
				
				if( _unitIcon )
				{
					_unitIcon.SetActive ( false );
				}
				
				if( _description )
				{
					_description.SetActive ( true );
				}
			}
			else
			{
				if( _ExpeditionTime )
				{
					_ExpeditionTime.SetActive ( true );
					_ExpeditionTimeLabel.text = growList.return_time_name;
				}
				
				if( _exp )
				{
					_exp.SetActive ( false );
				}
				
				if( _prepareExpeditionButton )
				{
					_prepareExpeditionButton.SetActive ( false );
					// The prepare button still receives the entry while hidden, so its data
					// matches the row in both branches.
					_prepareExpeditionButton.GetComponent<DomesticAffairsExpeditionPrepareButton>()._growList = growList;
				}
				
				if( _QuickCompleteExpeditionButton )
				{
					_QuickCompleteExpeditionButton.SetActive ( true );
					// Setting _ForQuestFlag to true sets this use apart from the mascot row, which
					// passes only the grow id and orb cost to the same button type.
					_QuickCompleteExpeditionButton.GetComponent< DomesticAffairsQuickCompleteShowButton >()._growID = growList.grow_id;
					_QuickCompleteExpeditionButton.GetComponent< DomesticAffairsQuickCompleteShowButton >()._needOrb = growList.orb;
					_QuickCompleteExpeditionButton.GetComponent< DomesticAffairsQuickCompleteShowButton >()._ForQuestFlag = true;
				}
				
				if( _unitIconObject == null )
				{
					// The unit is looked up by unit_id, keeping the last match. The entry's
					// unit_id must be present in unit_list, because chara.unit_id is read right
					// after the loop.
					UnitInfoEntity.UnitInfo chara = null;
					foreach( var unit in DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list)
					{
						if (unit.unit_id == growList.unit_id)
						{
							chara = unit;
						}
					}
					
					GameObject panel = (GameObject)Instantiate (Resources.Load ("Prefab/ScrollView/37_DissExpeditionUnitIcon"));
					
					panel.name = chara.unit_id;
					
					panel.GetComponent<DomesticAffairsCharacterDetail>()._unitID = chara.unit_id;
					
					panel.transform.parent = _unitIconBg.transform;
					panel.transform.localScale = new Vector3( 1, 1, 1 );
					panel.transform.position = _unitIconBg.transform.position;
					panel.transform.localPosition = new Vector3(0f, 6f, 0f);
					
					panel.GetComponent< DomesticAffairsIcon >().Init( chara , false );
					// The detail component receives the unit id but is disabled once the icon has
					// been initialized.
					panel.GetComponent<DomesticAffairsCharacterDetail>().enabled = false;
					_unitIconObject = panel;
					
					_unitIcon.SetActive ( true);
				}
				else
				{
					UnitInfoEntity.UnitInfo chara = null;
					foreach( var unit in DomesticAffairsViewManager.DomesticAffairsLocalData.unit_list)
					{
						if (unit.unit_id == growList.unit_id)
						{
							chara = unit;
						}
					}
					_unitIconObject.GetComponent< DomesticAffairsIcon >().Init( chara , false );
					_unitIcon.SetActive ( true);
				}
				if( _description )
				{
					_description.SetActive ( false );
				}
			}
			
			string charaLv = DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].lv;
			// Defaults are captured before the lock check, so the first call never stores the gray
			// styling. Later calls restore the look from these values.
			if( !_prepareDefaultsSaved )
			{
				_prepareDefaultColor = _prepareExpeditionButton.GetComponent< UISprite >().color;
				_prepareDefaultGradientTop = _prepareLabel.gradientTop;
				_prepareDefaultGradientBottom = _prepareLabel.gradientBottom;
				_prepareDefaultText = _prepareLabel.text;
				_prepareDefaultsSaved = true;
			}
			// Both levels are parsed with int.Parse. With user level 5 and open_chara_lv 10, the
			// cover shows, the sprite and gradient turn gray, and the label reads the unlock text
			// with 10. Otherwise the saved look returns.
			if (int.Parse( charaLv ) < int.Parse(growList.open_chara_lv))
			{
				_prepareExpButtonHidden.SetActive( true );
				_prepareExpeditionButton.GetComponent< UISprite >().color = Color.gray;
				_prepareLabel.gradientTop = Color.gray;
				_prepareLabel.gradientBottom = Color.gray;
				_prepareLabel.text = "解放Lv" + growList.open_chara_lv;
			}
			else
			{
				_prepareExpButtonHidden.SetActive( false );
				_prepareExpeditionButton.GetComponent< UISprite >().color = _prepareDefaultColor;
				_prepareLabel.gradientTop = _prepareDefaultGradientTop;
				_prepareLabel.gradientBottom = _prepareDefaultGradientBottom;
				_prepareLabel.text = _prepareDefaultText;
			}
	    }
	}
}

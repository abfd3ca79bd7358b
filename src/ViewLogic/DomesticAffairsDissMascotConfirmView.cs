/*
 * Fills the level-up confirmation window for one mascot upgrade entry. It shows a title with the
 * current and next level, the description, the build time and the matching parameter. It also lays
 * out a row of material panels, compares the gold cost against the user's gold, and passes the
 * grow id to the level-up send button. Init rebuilds the material row on every call and reads the
 * user's gold from the view manager's local data, so that data must be loaded first.
 * CloseAnimationEnd either hides this window or reopens the mascot list window.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;
using ButtonManager;
using static Api.DomesticAffairsEntity;

namespace ViewLogic
{
	public class DomesticAffairsDissMascotConfirmView : SingletonMonoBehaviourFast<DomesticAffairsDissMascotConfirmView>
	{
		[SerializeField]
		private UILabel							_titleLabel;

		[SerializeField]
		private GameObject						_FooterBackGround;		
	
		[SerializeField]
		private UILabel 						_descriptionLabel;
		
		[SerializeField]
		private UILabel 						_buildTimeLabel;
		
		[SerializeField]
		private UILabel 						_needGoldLabel;
		
		[SerializeField]
		private UILabel 						_StockGoldLabel;
		
		[SerializeField]
		public UILabel 							_paramTitleLabel;
		
		[SerializeField]
		public UILabel 							_paramLabel;

		[SerializeField]
		public UILabel 							_paramAddLabel;
		
		[SerializeField]
		private GameObject 						_LevelUpButton;
		
		[SerializeField]
		private GameObject 						_LevelUpHiddenButton;
		
		[SerializeField]
		private UILabel 						_LevelUpLabel;
		public bool								_WindowCloseAnimation = false;
		public bool								_WindowCloseCreateNewWindow = false;
		
		private List<GameObject> _materialPanelList = new List<GameObject>();
		
		public void Init(GrowList growList)
		{
			if( _titleLabel )
			{
				// next_lv is compared as a string, and "0" means there is no further level. In
				// that case only the current level is shown, e.g. "(Lv.3)" instead of
				// "(Lv.3→Lv.4)".
				if (growList.next_lv != "0") {
					_titleLabel.text = growList.grow_name + "(Lv." + growList.grow_lv + "→Lv." + growList.next_lv + ")";
				} else {
					_titleLabel.text = growList.grow_name + "(Lv." + growList.grow_lv + ")";
				}
			}
			
			if( _descriptionLabel )
			{
				_descriptionLabel.text = growList.description;
			}
			
			if( _buildTimeLabel )
			{
				_buildTimeLabel.text = growList.complete_time_name;
			}
			
			// Only the parameter whose type id equals next_param_type_id is written. If several
			// match, the last one wins; if none match, the three labels keep their earlier text.
			foreach( ParamList param in growList.param_list )
			{
				if( growList.next_param_type_id == param.param_type_id )
				{
					_paramTitleLabel.text = param.param_type_name;	
					_paramLabel.text = param.max_param + "%";
					_paramAddLabel.text = growList.next_add_param + "%";
				}
			}
			
			var AddMoveX = 0;
			var Count = 0;
			
			// Material panels sit 45 units apart and the row is shifted left by 22 per extra
			// material. With 3 materials AddMoveX is 44, so the panels land at x = -44, 1 and 46.
			if( growList.material_list.Count == 1 )
			{
				AddMoveX = 0;	
			}
			else
			{
				AddMoveX = 22 * (growList.material_list.Count - 1);
			}
			
			// The old panels are destroyed and the list is replaced, so each call starts from an
			// empty list and instantiates a fresh panel per material.
			foreach( var panel in _materialPanelList )
			{
				Destroy(panel);
			}
			
			_materialPanelList = new List<GameObject>();
			
			foreach( var material in growList.material_list )
			{
				if( _materialPanelList.Count <= Count )
				{
					GameObject panel = (GameObject)Instantiate (Resources.Load ("Prefab/ScrollView/35_MaterialPanel"));
					panel.transform.parent = _FooterBackGround.transform;
					panel.transform.position = _FooterBackGround.transform.position;
					panel.transform.localPosition = new Vector3( -AddMoveX + 45 * Count ,10,0);
					panel.transform.localScale = new Vector3(1,1,1);
					panel.gameObject.GetComponent<DomesticAffairsMaterialPanel>().Init( material );
					_materialPanelList.Add( panel );
				
				}
				else
				{
					_materialPanelList[ Count ].gameObject.GetComponent< DomesticAffairsMaterialPanel >().Init( material );	
				}
				
				Count++;
			}
			
			if( _needGoldLabel )
			{
				_needGoldLabel.text = growList.gold;
			}
			
			if( _StockGoldLabel )
			{
				_StockGoldLabel.text = DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].gold;
			}
			
			if(_LevelUpButton)
			{
				_LevelUpButton.GetComponent<DomesticAffairsDissMascotLvSendAPIButton>()._GrowID = growList.grow_id;
			}
			
			// Both gold values are strings parsed with int.Parse, which throws on non-numeric
			// text. With a cost of 500 and a stock of 300, the covering button is shown and the
			// label switches to the shortage text. Otherwise the cover is hidden and the level-up
			// text is restored.
			if( int.Parse(growList.gold) > int.Parse(DomesticAffairsViewManager.DomesticAffairsLocalData.user_info[0].gold))
			{
				_LevelUpHiddenButton.SetActive( true );
				_LevelUpLabel.text = "GOLD不足";
			}
			else
			{
				_LevelUpHiddenButton.SetActive( false );	
				_LevelUpLabel.text = "Lvアップ";
			}
		}
		
		/// <summary>
		/// When _WindowCloseCreateNewWindow is set, the flag is cleared and the mascot list window
		/// from the button manager is enabled and plays DissMascotOpen. This window stays active in
		/// that branch; otherwise it is simply deactivated.
		/// </summary>
		public void CloseAnimationEnd()
		{
			if(_WindowCloseCreateNewWindow == true)
			{
				_WindowCloseCreateNewWindow = false;
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot().gameObject.SetActive (true);
				SingletonMonoBehaviourFast<DomesticAffairsButtonManager>.Instance.GetDissMascot().GetComponent<Animator>().Play("DissMascotOpen");
			}
			else
			{
				gameObject.SetActive (false);	
			}
		}
	}
}

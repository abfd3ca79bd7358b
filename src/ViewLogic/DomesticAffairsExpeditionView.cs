/*
 * Builds the expedition list window from the INTELIGENCE_HOUSE group of the view manager's local
 * data, with one expedition panel per GrowList. Panels are cached in _panelObjectList and
 * re-initialized on later calls. CloseAnimationEnd either raises the close-animation flag, or
 * shows the piggy bank again and hides the window.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;
using static Api.DomesticAffairsEntity;
using Helper;
using Core.Enum.DomesticArfairs;

namespace ViewLogic
{
	public class DomesticAffairsExpeditionView : SingletonMonoBehaviourFast<DomesticAffairsExpeditionView>
	{
		[SerializeField]
		private GameObject 						_piggyAnimationSplash;
		
		[SerializeField]
		private GameObject						_uiGrid;
		
		[SerializeField]
		private UILabel							_titleLabel;
		public bool								_WindowCloseAnimation = false;
		public bool								_WindowCloseCreateNewWindow = false;
		private List<GameObject> _panelObjectList = new List<GameObject>();

		public void Init()
		{
			
			DomesticAffeirsManaRender.Instance.Hide(_piggyAnimationSplash);
			
			foreach( var GroupList in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list )
			{
				// The title is written before the group filter runs, so it ends up holding the
				// name of the last group in grow_group_list.
				if( _titleLabel != null)
				{
					_titleLabel.text = GroupList.grow_group_name;
				}
				
				if( GroupList.grow_group_id != ((int)(DomesticAffairsGrowGroupList.INTELIGENCE_HOUSE)).ToString() )
				{
					Debug.Log(GroupList.grow_group_name + " コンティニューリスト ");
					continue;
				}
				
				int Count = 0;
				
				foreach( GrowList growList in GroupList.grow_list)
				{
					if( _panelObjectList.Count <= Count )
					{
						GameObject panel = (GameObject)Instantiate (Resources.Load ("Prefab/ScrollView/36_Expedition_Panel"));
						panel.transform.parent = _uiGrid.transform;
						panel.transform.position = _uiGrid.transform.position;
						// New panels are placed 74 units apart starting from y 140: index 0 at
						// 140, index 1 at 66, index 2 at -8. Reused panels keep their position and
						// are only re-initialized.
						panel.transform.localPosition = new Vector3 (0f, 140f - 74f * Count, 0f);
						panel.transform.localScale = new Vector3 (1,1,1);
						panel.GetComponent<DomesticAffairsExpeditionPanel>().Init( growList );
						_panelObjectList.Add( panel );
					}
					else
					{
						_panelObjectList[ Count ].GetComponent<DomesticAffairsExpeditionPanel>().Init( growList );	
					}
					
					Count++;
				}
			}
			
			// The UIGrid component is enabled only after all panels for the group exist.
			_uiGrid.GetComponent<UIGrid>().enabled = true;
		}
		
		public void CloseAnimationEnd()
		{
			if(_WindowCloseCreateNewWindow == true)
			{
				_WindowCloseCreateNewWindow = false;
				_WindowCloseAnimation = true;
			}
			else
			{
				DomesticAffeirsManaRender.Instance.Show( DomesticAffairsViewManager.Instance._piggyBank );
				gameObject.SetActive (false);	
			}
		}
	}
}

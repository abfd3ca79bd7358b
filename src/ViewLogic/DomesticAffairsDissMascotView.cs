/*
 * Init hides the splash object and returns with a warning when local data is missing. It then
 * picks the group whose id equals the DISS_MASCOT enum value as a string. One row is laid out per
 * GrowList: rows beyond the cached count are created and the rest are reused, and each row is told
 * whether its level-up button is usable. CloseAnimationEnd either hides the window and shows the
 * piggy bank again, or only raises the close-animation flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;
using static Api.DomesticAffairsEntity;
using Helper;
using Core.Enum.DomesticArfairs;

namespace ViewLogic
{
	/// <summary>
	/// Mascot upgrade list window; builds or reuses one panel per upgrade in the DISS_MASCOT
	/// group.
	/// </summary>
	public class DomesticAffairsDissMascotView : SingletonMonoBehaviourFast<DomesticAffairsDissMascotView>
	{
		[SerializeField]
		private UILabel							_titleLabel;
		
		[SerializeField]
		private GameObject 						_piggyAnimationSplash;
		public bool								_WindowCloseAnimation = false;
		public bool								_WindowCloseCreateNewWindow = false;

		[SerializeField]
		private GameObject						_uiGrid;

		private List<GameObject> _panelObjectList = new List<GameObject>();

		public void Init()
		{
			DomesticAffeirsManaRender.Instance.Hide( _piggyAnimationSplash );

	
			if (DomesticAffairsViewManager.DomesticAffairsLocalData == null)
			{
				Debug.LogWarning ("ローカルデータが取れていないみたいです・・・");
				return;
			}
			
			foreach( var GroupList in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list )
			{
				
				if( GroupList.grow_group_id != ((int)(DomesticAffairsGrowGroupList.DISS_MASCOT)).ToString() )
				{
					continue;
				}
				
				_titleLabel.text = GroupList.grow_group_name;
				
				int Count = 0;
				
				// This first pass records the index of the last entry with build_flag "1". It
				// stays -1 when nothing is building.
				int BuildFlagGrowID = -1;
				foreach( var growList in GroupList.grow_list)
				{
					if( growList.build_flag == "1" )
					{
						BuildFlagGrowID = Count;
					}
					
					Count++;
				}
				
				Count = 0;
				
				
				foreach( var growList in GroupList.grow_list)
				{
					GameObject panel = null;
					if( _panelObjectList.Count <= Count )
					{
						panel = (GameObject)Instantiate (Resources.Load ("Prefab/ScrollView/43_DissMascotPanel"));
					}
					else
					{
						panel = _panelObjectList[ Count ];
					}

					panel.transform.parent = _uiGrid.transform;
					panel.transform.position = gameObject.transform.position;
					Debug.Log (-64* Count);
					// Rows are stacked downward 64 units apart and scaled to 0.9: index 0 sits at
					// y 0 and index 2 at y -128. Reused rows are repositioned as well.
					panel.transform.localPosition = new Vector3 (0, - Count * 64 ,0);
					panel.transform.localScale = new Vector3 (0.9f,0.9f,0.9f);
					
					// Level-up is allowed on every row when nothing is building; otherwise only on
					// the building row. For example, with BuildFlagGrowID 1, only row 1 gets true.
					bool lvUpButtonFlag = false;
					if( BuildFlagGrowID == -1 )
					{
						lvUpButtonFlag = true;	
					}
					else if(Count == BuildFlagGrowID )
					{
						lvUpButtonFlag = true;	
					}
					
					panel.GetComponent<DomesticAffairsDissMascotPanel>().Init( growList, lvUpButtonFlag );		
					if( _panelObjectList.Count <= Count )
					{
						_panelObjectList.Add( panel );
					}
					Count++;
				}
			}
		}
		
		public void CloseAnimationEnd()
		{
			// With the flag set, the window stays active and _WindowCloseAnimation is raised
			// instead of hiding it.
			if(_WindowCloseCreateNewWindow == true)
			{
				_WindowCloseCreateNewWindow = false;
				_WindowCloseAnimation = true;
			}
			else
			{
				gameObject.SetActive (false);	
				DomesticAffeirsManaRender.Instance.Show( DomesticAffairsViewManager.Instance._piggyBank );
			}
		}
	}
}

/*
 * Builds the panel list for grow group "2" from the locally cached domestic affairs data. It
 * reuses panel objects from earlier calls and creates more from a prefab when the list grows. Init
 * can be called again to refresh the panels. CloseAnimationEnd runs after the close animation and
 * either keeps the window for a pending new window or hides it and shows the piggy bank again.
 */
using Api;
using UnityEngine;
using System.Collections.Generic;
using ButtonManager;
using Helper;
namespace ViewLogic
{
	public class DomesticAffairsIntelligenceBookView  : SingletonMonoBehaviourFast<DomesticAffairsIntelligenceBookView>
	{
	
		[SerializeField]private UILabel _titleLabel;
		[SerializeField]private GameObject _piggyAnimationSplash;
		public bool _WindowCloseAnimation = false;
		public bool _WindowCloseCreateNewWindow = false;
		[SerializeField]private GameObject _uiGrid;
		/// <summary>
		/// Panels made by earlier Init calls, indexed by their position in the grow list. The list
		/// grows as needed and is never cleared.
		/// </summary>
		private List<GameObject> _panelObjectList = new List<GameObject>();
		public void Init()
		{
			if(DomesticAffairsViewManager.DomesticAffairsLocalData == null)
			{
				Debug.LogWarning("ローカルデータが取れていないみたいです・・・");
				return;
			}
			foreach(DomesticAffairsEntity.GrowGroupList groupList in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
			{
				if(groupList.grow_group_id != "2")//2==みんなのあつまる場所
				{
					continue;
				}
				_titleLabel.text = groupList.grow_group_name;
				//最初にBGを開くインデックス
				int loadIndex = 0;
				// Holds the index of the last entry with build_flag "1", or -1 if there is none.
				// For example, flags 0,1,0,1 give 3.
				int count = -1;
				foreach(DomesticAffairsEntity.GrowList growList in groupList.grow_list)
				{
					if(growList.build_flag == "1")
					{
						count = loadIndex;
					}
					loadIndex++;
				}

				loadIndex = 0;

				foreach(DomesticAffairsEntity.GrowList growList in groupList.grow_list)
				{

					GameObject _intelligenceBookPanel = null;
					if(_panelObjectList.Count <= loadIndex)
					{
						_intelligenceBookPanel = Instantiate(Resources.Load("Prefab/ScrollView/42_IntelligenceBookPanel"))as GameObject;
					}
					else
					{
						_intelligenceBookPanel = _panelObjectList[loadIndex];
					}
					_intelligenceBookPanel.transform.parent = _uiGrid.transform;
					_intelligenceBookPanel.transform.position = this.gameObject.transform.position;
					// Stacks the panels 64 units apart on y: index 0 sits at 0 and index 2 sits at
					// 128.
					_intelligenceBookPanel.transform.localPosition = new Vector3(0 ,0 -  -64 * loadIndex,0);
					_intelligenceBookPanel.transform.localScale = new Vector3(1,1,1);
					bool lvUpButtonFlag = false;
					// When nothing is under construction, every panel gets the level-up button.
					// Otherwise only the panel at count gets it.
					if(count == -1)
					{
						lvUpButtonFlag = true;
					}
					else if(loadIndex == count)
					{
						lvUpButtonFlag = true;
					}
					_intelligenceBookPanel.GetComponent<DomesticAffairsIntelligenceBookPanel>().Init(growList,lvUpButtonFlag);
					if(_panelObjectList.Count <= loadIndex)
					{
						_panelObjectList.Add(_intelligenceBookPanel);
					}
					loadIndex++;
				}

			
			}
			// The grid is enabled only after every panel has been parented under it.
			_uiGrid.GetComponent<UIGrid>().enabled = true;

		
		}
		#region PLAY_ANIMATION
		public void CloseAnimationEnd()
		{
			// A pending new window keeps this one active and sets the close-animation flag instead
			// of hiding it.
			if(_WindowCloseCreateNewWindow)
			{
				_WindowCloseCreateNewWindow = false;
				_WindowCloseAnimation = true;
			}
			else
			{
				this.gameObject.SetActive(false);
				SingletonMonoBehaviourFast<DomesticAffeirsManaRender>.Instance.Show(SingletonMonoBehaviourFast<DomesticAffairsViewManager>.Instance._piggyBank);
			}
		}
		#endregion
	}
}

/*
 * Runs the main quest tutorial as a fixed chain of description panels. Init hides the footer,
 * moves the dungeon select and map character onto the Ignore Raycast layer, and shows the item
 * panel. Step2 shows the present panel, Step3 enables QuestRayHitController and shows the quest
 * panel, and Step4 hides them all, opens the quest panel for the first dungeon and finishes.
 * TutorialEnd saves MAINQUEST_TUTORIAL_FLAG_KEY, shows the footer and destroys this object, so a
 * later Init with the flag set ends at once.
 */
namespace ViewLogic
{
	using UnityEngine;
	using Extention;

	public class TutorialMainQuestViewManager : SingletonMonoBehaviourFast<TutorialMainQuestViewManager>
	{
		[SerializeField] private GameObject _itemDescriptionPanel;
		[SerializeField] private GameObject _presentDescriptionPanel;
		[SerializeField] private GameObject _questDescriptionPanel;
		[SerializeField] private GameObject _questPanel;

		[SerializeField] private GameObject _firstQuestNo;
		[SerializeField] private GameObject _dungeonSelect;
		[SerializeField] private GameObject _mapCharactor;

		public void Init()
		{
			if(IsTutorialCheck())
			{
				this.TutorialEnd();
				return;
			}
			// フッター非表示
			SingletonMonoBehaviourFast<Helper.FooterLightRender>.Instance.Hide();

			if(_dungeonSelect != null)
			{
				// The whole hierarchy is moved to the built-in Ignore Raycast layer, so default
				// raycasts pass through it while the panels are up.
				Helper.LayerManager.SetAllLayerChange(_dungeonSelect.transform, LayerMask.NameToLayer("Ignore Raycast"));
			}
			if(_mapCharactor != null)
			{
				Helper.LayerManager.SetAllLayerChange(_mapCharactor.transform, LayerMask.NameToLayer("Ignore Raycast"));
			}

			// Unity's implicit bool check, which is false for both null and destroyed objects.
			if(_itemDescriptionPanel)
			{
				_itemDescriptionPanel.SetActive(true);
			}
			if(_presentDescriptionPanel != null)
			{
				_presentDescriptionPanel.SetActive(false);
			}
			if(_questDescriptionPanel != null)
			{
				_questDescriptionPanel.SetActive(false);
			}
		}
				
		public bool IsTutorialCheck() 
		{
			bool check = false;
			check = TutorialPlayerPrefs.TutorialGetBool("MAINQUEST_TUTORIAL_FLAG_KEY");
			return check;
		}

		public void TurorialStep2() 
		{
			CriSoundManager.sePlayCue(9105);
			if(_itemDescriptionPanel)
			{
				_itemDescriptionPanel.SetActive(false);
			}
			if(_presentDescriptionPanel != null)
			{
				_presentDescriptionPanel.SetActive(true);
			}
			if(_questDescriptionPanel != null)
			{
				_questDescriptionPanel.SetActive(false);
			}
		}

		public void TurorialStep3() 
		{
			CriSoundManager.sePlayCue(9105);
			SingletonMonoBehaviourFast<QuestRayHitController>.Instance.gameObject.SetActive(true);
			if(_itemDescriptionPanel)
			{
				_itemDescriptionPanel.SetActive(false);
			}
			if(_presentDescriptionPanel != null)
			{
				_presentDescriptionPanel.SetActive(false);
			}
			if(_questDescriptionPanel != null)
			{
				_questDescriptionPanel.SetActive(true);
			}
		}

		public void TurorialStep4() 
		{
			CriSoundManager.sePlayCue(9105);
			SingletonMonoBehaviourFast<QuestRayHitController>.Instance.gameObject.SetActive(true);
			if(_itemDescriptionPanel)
			{
				_itemDescriptionPanel.SetActive(false);
			}
			if(_presentDescriptionPanel != null)
			{
				_presentDescriptionPanel.SetActive(false);
			}
			if(_questDescriptionPanel != null)
			{
				_questDescriptionPanel.SetActive(false);
			}
			_questPanel.SetActive(true);
			// The break makes this use only the first child; with no children QuestSelectInit is
			// skipped.
			for(int i = 0; i < _dungeonSelect.transform.childCount; i++)
			{
				_questPanel.GetComponent<QuestPanelView>().QuestSelectInit(_dungeonSelect.transform.GetChild(i).name);
				break;
			}
			SingletonMonoBehaviourFast<ButtonManager.MainQuestButtonManager>.Instance._eventQuestFlag = false;
			// Called last because it destroys this object.
			this.TutorialEnd();
		}

		private void TutorialEnd() 
		{
			TutorialPlayerPrefs.TutorialSetBool("MAINQUEST_TUTORIAL_FLAG_KEY", true);
			TutorialPlayerPrefs.TutorialFlush();
			// フッター再表示
			SingletonMonoBehaviourFast<Helper.FooterLightRender>.Instance.Show();

			// Destroying the whole object means this tutorial cannot be shown again in the same
			// scene.
			GameObject.Destroy(this.gameObject);
		}
	}

}

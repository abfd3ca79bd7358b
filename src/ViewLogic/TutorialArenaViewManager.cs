/*
 * Shows a paged arena introduction until a saved completion flag is set. Init blocks the screen's
 * camera and battle button and loads page 1 into the content texture. Each NextStep call loads the
 * next page. TutorialEnd restores the screen, saves the flag and destroys this object. _introId
 * carries the page number between calls.
 */
using UnityEngine;
using Helper;
using Extention;
using static Api.ContentsEntity;
using static Api.TutorialEntity;

namespace ViewLogic
{
	/// <summary>
	/// Tutorial progree view manager.
	/// </summary>
	public class TutorialArenaViewManager : SingletonMonoBehaviourFast<TutorialArenaViewManager>
	{
		/// <summary>
		/// The _usm camera.
		/// </summary>
		[SerializeField]
		private GameObject _usmCamera;

		/// <summary>
		/// The _battle button.
		/// </summary>
		[SerializeField]
		private GameObject _battleButton;

		/// <summary>
		/// The _tutorial panel.
		/// </summary>
		[SerializeField]
		private GameObject _tutorialPanel;

		/// <summary>
		/// The _content.
		/// </summary>
		[SerializeField]
		private GameObject _content;

		/// <summary>
		/// イントロ番号
		/// </summary>
		private int _introId;

		/// <summary>
		/// Init this instance.
		/// </summary>
		public void Init()
		{
			//既にチュートリアルが完了しているか
			if (IsTutorialCheck())
			{
				// A set flag means the intro was finished earlier, so the screen is restored at
				// once.
				TutorialEnd();
				return;
			}

			//イントロ表示
			FooterLightRender.Instance.Hide();
			_usmCamera.GetComponent<Camera>().enabled = false;
			_battleButton.GetComponent<BoxCollider2D>().enabled = false;
			// Pages match by number as text, so page 1 needs intro_key "arena" and intro_id "1".
			_introId = 1;
			var contentslist = BattleArenaViewManager._userArenaLocalData.contents_list;
			var introductionlist = BattleArenaViewManager._userArenaLocalData.introduction_list;

			//表示するイントロを検索
			if (0 < introductionlist.Count)
			{
				foreach (var mintroduction in introductionlist)
				{
					if (mintroduction.intro_key == "arena" && _introId.ToString() == mintroduction.intro_id)
					{
						var content = _content.GetComponent<UITexture>();
						
						ContentDownloadEngine.Instance.TexureLoadSet(mintroduction.intro_name, 302, contentslist, content.gameObject, string.Empty);
						break;
					}
				}

				// The panel is shown whenever the list is non-empty, even if no entry matched page
				// 1 and no texture was loaded.
				_tutorialPanel.SetActive(true);
			}
			else
			{
				TutorialEnd();
			}
		}

		/// <summary>
		/// チュートリアルの表示有無判定
		/// true :　表示しない
		/// false：　表示
		/// </summary>
		public bool IsTutorialCheck()
		{
			bool checkFlag = false;
			// True once TutorialEnd has saved the flag.
			checkFlag = TutorialPlayerPrefs.TutorialGetBool("ARENA_TUTORIAL_FLAG_KEY");

			return checkFlag;
		}
		
		/// <summary>
		/// Nexts the step.
		/// </summary>
		public void NextStep()
		{
			CriSoundManager.sePlayCue(9105);
			var contentslist    = BattleArenaViewManager._userArenaLocalData.contents_list;
			var introductionlist = BattleArenaViewManager._userArenaLocalData.introduction_list;

			// Pages must be numbered without gaps: after pages 1 and 2, a missing page 3 ends the
			// tutorial.
			_introId++;
			bool nextFlg = false;

			foreach (var mintroduction in introductionlist)
			{
				if (mintroduction.intro_key == "arena" && _introId.ToString() == mintroduction.intro_id)
				{
					var content = _content.GetComponent<UITexture>();

					ContentDownloadEngine.Instance.TexureLoadSet(mintroduction.intro_name, 302, contentslist, content.gameObject, string.Empty);
					nextFlg = true;
					break;
				}
			}

			//最終イントロ判定
			if (!nextFlg)
			{
				TutorialEnd();
			}
		}

		/// <summary>
		/// Tutorials the end.
		/// </summary>
		private void TutorialEnd()
		{
			// Saving and flushing the flag makes IsTutorialCheck return true, so later Init calls
			// skip the intro.
			TutorialPlayerPrefs.TutorialSetBool("ARENA_TUTORIAL_FLAG_KEY", true);
			TutorialPlayerPrefs.TutorialFlush();
			FooterLightRender.Instance.Show();
			_usmCamera.GetComponent<Camera>().enabled = true;
			_battleButton.GetComponent<BoxCollider2D>().enabled = true;
			// The manager removes its own GameObject once the screen has been restored.
			Destroy(gameObject);
		}
	}
}

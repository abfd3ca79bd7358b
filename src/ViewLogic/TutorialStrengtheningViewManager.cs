/*
 * Shows the strengthening tutorial as numbered "soul" introduction images from
 * StrengtheningViewManager._strengtheningLocalUserData. Init shows page 1 and opens the panel, and
 * each NextStep advances one page. When a page is missing, TutorialEnd saves
 * STRENGTHENING_TUTORIAL_FLAG_KEY, restores the footer and destroys this object. A saved flag
 * makes Init skip straight to the end.
 */
namespace ViewLogic
{
	using UnityEngine;
	using System;
	using Extention;
	using static Api.ContentsEntity;
	using static Api.TutorialEntity;

	public class TutorialStrengtheningViewManager : SingletonMonoBehaviourFast<TutorialStrengtheningViewManager>
	{
		[SerializeField] private GameObject _tutorialPanel;
		[SerializeField] private GameObject _content;
		/// <summary>
		/// Page number; Init starts it at 1, and it is matched against intro_id after ToString.
		/// </summary>
		private int _introId;
		public void Init()
		{
			if(IsTutorialCheck())
			{
				this.TutorialEnd();
				return;
			}
			// フッター非表示
			SingletonMonoBehaviourFast<Helper.FooterLightRender>.Instance.Hide();

			_introId = 1;

			var localUserData = StrengtheningViewManager._strengtheningLocalUserData;

			var contentsData = localUserData.contents_list;
			var introductionData = localUserData.introduction_list;
			// With no introductions the tutorial is marked done without being shown.
			if(0 < introductionData.Count)
			{
				foreach(Introduction data in introductionData)
				{
					if(data.intro_key == "soul" && _introId.ToString() == data.intro_id)
					{
						var texture = _content.GetComponent<UITexture>();
						SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.TexureLoadSet(data.intro_name, 302, contentsData, texture.gameObject);
						break;
					}
				}
				_tutorialPanel.SetActive(true);

			}else{
				// なにか取れなかったらスキップ
				this.TutorialEnd();
			}
		}
				
		public bool IsTutorialCheck() 
		{
			bool check = false;
			check = TutorialPlayerPrefs.TutorialGetBool("STRENGTHENING_TUTORIAL_FLAG_KEY");
			return check;
		}

		public void NextStep()
		{
			CriSoundManager.sePlayCue(9105);

			var localUserData = StrengtheningViewManager._strengtheningLocalUserData;

			var contentsData = localUserData.contents_list;
			var introductionData = localUserData.introduction_list;

			// Pages must be numbered in sequence: after "2", a missing "3" ends the tutorial even
			// if "4" exists.
			_introId++;

			// チュートリアル見つかったかフラグ
			bool searchTutorial = false;

			foreach(Introduction data in introductionData)
			{
				if(data.intro_key == "soul" && _introId.ToString() == data.intro_id)
				{
					var texture = _content.GetComponent<UITexture>();
					SingletonMonoBehaviourFast<Helper.ContentDownloadEngine>.Instance.TexureLoadSet(data.intro_name, 302, contentsData, texture.gameObject);
					searchTutorial = true;
					break;
				}
			}
			if(!searchTutorial)
			{
				this.TutorialEnd();
			}
		}

		private void TutorialEnd() 
		{
			TutorialPlayerPrefs.TutorialSetBool("STRENGTHENING_TUTORIAL_FLAG_KEY", true);
			TutorialPlayerPrefs.TutorialFlush();
			// フッター再表示
			SingletonMonoBehaviourFast<Helper.FooterLightRender>.Instance.Show();

			// After this the object is gone, so NextStep is not reachable again.
			GameObject.Destroy(this.gameObject);
		}
	}
}

/*
 * Pages through the raid tutorial images. Init shows the "abyss" introduction with id "1" on
 * _content and opens the panel. Each NextStep loads the next id, and when no entry matches,
 * TutorialEnd saves RAID_TUTORIAL_FLAG_KEY, shows the footer and destroys this object.
 * Introductions and contents come from RaidBossViewManager._raidBossLocalData, which has to be
 * filled before Init.
 */
namespace ViewLogic
{
	using UnityEngine;
	using System;
	using Extention;
	using static Api.ContentsEntity;
	using static Api.TutorialEntity;

	public class TutorialRaidViewManager : SingletonMonoBehaviourFast<TutorialRaidViewManager>
	{
		[SerializeField] private GameObject _tutorialPanel;
		[SerializeField] private GameObject _content;
		/// <summary>
		/// Current page; set to 1 by Init and compared as a string with intro_id.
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

			var localUserData = RaidBossViewManager._raidBossLocalData;

			var contentsData = localUserData.contents_list;
			var introductionData = localUserData.introduction_list;
			// An empty list ends at once; a list without "abyss"/"1" still opens the panel, with
			// no texture loaded.
			if(0 < introductionData.Count)
			{
				foreach(Introduction data in introductionData)
				{
					if(data.intro_key == "abyss" && _introId.ToString() == data.intro_id)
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
			check = TutorialPlayerPrefs.TutorialGetBool("RAID_TUTORIAL_FLAG_KEY");
			return check;
		}

		public void NextStep()
		{
			CriSoundManager.sePlayCue(9105);

			var localUserData = RaidBossViewManager._raidBossLocalData;

			var contentsData = localUserData.contents_list;
			var introductionData = localUserData.introduction_list;

			// E.g. with pages 1 to 3, the third NextStep looks for "4", finds none and ends the
			// tutorial.
			_introId++;

			// チュートリアル見つかったかフラグ
			bool searchTutorial = false;

			foreach(Introduction data in introductionData)
			{
				if(data.intro_key == "abyss" && _introId.ToString() == data.intro_id)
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
			TutorialPlayerPrefs.TutorialSetBool("RAID_TUTORIAL_FLAG_KEY", true);
			TutorialPlayerPrefs.TutorialFlush();
			// フッター再表示
			SingletonMonoBehaviourFast<Helper.FooterLightRender>.Instance.Show();

			GameObject.Destroy(this.gameObject);
		}
	}
}

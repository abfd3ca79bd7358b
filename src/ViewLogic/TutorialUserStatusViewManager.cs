/*
 * Pages through the user status tutorial, parameterised by a prefs key and an introduction key
 * passed to Init. While it runs, the ScreenRaycaster on _longTapSetting is disabled and
 * _fingerGestures is deactivated, so input goes to the tutorial. TutorialEnd turns both back on.
 * Unlike the other tutorials, TutorialEnd only hides the panel instead of destroying the object,
 * so Init can be called again with other keys. Data comes from
 * UserStatusViewManager.UserStatusLocalData.
 */
namespace ViewLogic
{
	using UnityEngine;
	using System;
	using Extention;
	using static Api.ContentsEntity;
	using static Api.TutorialEntity;

	public class TutorialUserStatusViewManager : SingletonMonoBehaviourFast<TutorialUserStatusViewManager>
	{
		[SerializeField] private Transform _longTapSetting;
		[SerializeField] private GameObject _fingerGestures;
		[SerializeField] private GameObject _tutorialPanel;
		[SerializeField] private GameObject _content;

		/// <summary>
		/// Prefs key for the completion flag, read by IsTutorialCheck and written by TutorialEnd.
		/// </summary>
		private string 		_tutorialKey;
		private string 		_introKey;
		private int 		_introId;

		public void Init(string tutorialKey, string introKey)
		{
			// The keys are stored first because IsTutorialCheck and TutorialEnd read them.
			this._tutorialKey = tutorialKey;
			this._introKey = introKey;

			if(IsTutorialCheck())
			{
				this.TutorialEnd();
				return;
			}
			// フッター非表示
			SingletonMonoBehaviourFast<Helper.FooterLightRender>.Instance.Hide();

			if(_longTapSetting != null)
			{
				_longTapSetting.GetComponent<ScreenRaycaster>().enabled = false;
			}

			if(_fingerGestures != null)
			{
				_fingerGestures.SetActive(false);
			}

			// Reset on every Init so a reused instance starts again from page 1.
			_introId = 1;

			var localUserData = UserStatusViewManager.UserStatusLocalData;

			var contentsData = localUserData.contents_list;
			var introductionData = localUserData.introduction_list;
			// An empty list ends at once, which also restores input and hides the panel.
			if(0 < introductionData.Count)
			{
				foreach(Introduction data in introductionData)
				{
					if(data.intro_key == this._introKey && _introId.ToString() == data.intro_id)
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
			check = TutorialPlayerPrefs.TutorialGetBool(this._tutorialKey);
			return check;
		}

		public void NextStep()
		{
			CriSoundManager.sePlayCue(9105);

			var localUserData = UserStatusViewManager.UserStatusLocalData;

			var contentsData = localUserData.contents_list;
			var introductionData = localUserData.introduction_list;

			// E.g. after Init shows page 1 for introKey, this looks for "2" with the same key.
			_introId++;

			// チュートリアル見つかったかフラグ
			bool searchTutorial = false;

			foreach(Introduction data in introductionData)
			{
				if(data.intro_key == this._introKey && _introId.ToString() == data.intro_id)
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
			// Marks only the key given to the latest Init as done.
			TutorialPlayerPrefs.TutorialSetBool(this._tutorialKey, true);
			TutorialPlayerPrefs.TutorialFlush();

			// フッター再表示
			SingletonMonoBehaviourFast<Helper.FooterLightRender>.Instance.Show();
			
			if(_longTapSetting != null)
			{
				_longTapSetting.GetComponent<ScreenRaycaster>().enabled = true;
			}

			if(_fingerGestures != null)
			{
				_fingerGestures.SetActive(true);
			}

			// Hidden rather than destroyed, so the object stays for later Init calls.
			_tutorialPanel.SetActive(false);
		}
	}
}

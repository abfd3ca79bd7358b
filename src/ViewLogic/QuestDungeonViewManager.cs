/*
 * Prepares the quest dungeon scene from the static QuestDungeonLocalData. Without data it
 * redirects to the loading scene. Otherwise it removes the loading animation, registers sound cue
 * sheets for the hero, deck and friend units, and shows the dungeon view once the tutorial
 * manager's Init reports true. Update hides the progress bar when its slider is full, and
 * QuestDungeonLoad reads the saved data under the "user_quest_start" key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using static Api.ContentsEntity;
using static Api.QuestDungeonEntity;
using Extention;
using UnityEngine;


namespace ViewLogic
{
	public class QuestDungeonViewManager : SingletonMonoBehaviourFast<QuestDungeonViewManager>
	{
		[SerializeField]
		private GameObject _loadingAnimation;

		[SerializeField]
		private GameObject _progress;

		[SerializeField]
		private GameObject _progressSlider;

		[SerializeField]
		private GameObject _dungeonView;

		public static global::Api.QuestDungeonEntity.QuestDungeon QuestDungeonLocalData;

		public GameObject GetDungeonView()
		{
			return this._dungeonView;
		}

		private IEnumerator Start()
		{
			// With no data, the current scene name is stored under both queue keys before
			// redirecting to 99_Loading, and the coroutine ends.
			if (QuestDungeonViewManager.QuestDungeonLocalData == null)
			{
				CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
				CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
				SceneManager.NextSceneRedirect("99_Loading");
				yield break;
			}
			if (this._loadingAnimation != null)
			{
				UnityEngine.Object.Destroy(this._loadingAnimation);
			}
			List<Contents> contents_list = QuestDungeonViewManager.QuestDungeonLocalData.contents_list;
			if (contents_list != null)
			{
				if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info != null)
				{
					string mainCharactorId;
					// Unlike QuestDungeonView, any chara_id other than "1" falls back to the
					// second hero id.
					if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
					{
						mainCharactorId = "1100020";
					}
					else
					{
						mainCharactorId = "1100030";
					}
					CriSoundEffectManager.addUnitCueSheet(contents_list, mainCharactorId, true, false);
				}
				foreach (DeckDetail deckDetail in QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail)
				{
					CriSoundEffectManager.addUnitCueSheet(contents_list, deckDetail.unit_info[0].unit_id, true, false);
				}
				if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null)
				{
					CriSoundEffectManager.addUnitCueSheet(contents_list, QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].unit_id, true, false);
				}
			}
			// The tutorial Init is called first whenever this line is reached, so its side effects
			// happen even when it returns false.
			if (SingletonMonoBehaviourFast<TutorialDungeonViewManager>.Instance.Init() && QuestDungeonViewManager.QuestDungeonLocalData != null)
			{
				this._dungeonView.SetActive(true);
			}
			yield break;
		}

		private void Update()
		{
			if (this._progress != null && this._progressSlider != null && this._progress.activeSelf)
			{
				UISlider component = this._progressSlider.GetComponent<UISlider>();
				// Exact equality: the bar hides only when value is exactly 1.
				if (component.value == 1f)
				{
					this._progress.SetActive(false);
				}
			}
		}

		private IEnumerator QuestDungeonLoad()
		{
			QuestDungeonLocalData = QuestDungeonPrefs.QuestDungeonLoad<QuestDungeon>("user_quest_start");
			while (QuestDungeonLocalData == null)
			{
				yield return !(QuestDungeonLocalData == null);
			}
			yield return QuestDungeonLocalData;
		}
	}
}

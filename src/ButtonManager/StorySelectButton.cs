/*
 * Displays one story entry from quest data and, when tapped, prepares the move to the story board
 * scene. OnClick finds the tapped quest by matching the GameObject name against the quest IDs in
 * MainQuestViewManager's cached data. QuestFriendFixView._eventQuestFlag decides whether the
 * normal or the event lists are searched. The found IDs go into QuestFriendFixView statics, and
 * the scene change goes through the loading scene using saved preferences. Every serialized
 * reference is null-checked, so the component also works on prefabs that lack some labels or
 * markers.
 */
using UnityEngine;

using Api;
using Extention;
using Helper;
using ViewLogic;

// ==================
// ボタン: その他ボタン
// ==================
namespace ButtonManager
{
	public class StorySelectButton : MonoBehaviour
	{
		[SerializeField]
		UILabel _capterNoLabel;			// 話数ラベル
		[SerializeField]
		UILabel _storyNameLabel;		// ストーリー名ラベル
		[SerializeField]
		GameObject _cleared;    // CLEARED
		[SerializeField]
		GameObject _complete;	// COMPLETE
		[SerializeField]
		GameObject _newQuest;	// 新規クエスト

		// 初期化
		public void Init(Api.QuestInfoEntity.QuestList questList)
		{
			if(questList != null )
			{
				if(_capterNoLabel != null)
				{
					_capterNoLabel.text = questList.quest_no;
				}

				if(_storyNameLabel != null)
				{
					_storyNameLabel.text = questList.title;
				}
			}
			else
			{
				Debug.LogError(GetType().FullName + "データ[QuestInfoEntity.QuestList]がない！場合の異常系");
			}
		}

		// 初期化
		public void Init(Api.QuestInfoEntity.EventQuestList eventQuestList, string status)
		{
			if(eventQuestList != null)
			{
				if(transform != null)
				{
					// Event entries put this object's hierarchy on the "UI" layer through
					// LayerManager before their labels are filled.
					LayerManager.SetAllLayerChange(this.transform, LayerMask.NameToLayer("UI"));
				}
				
				if(_capterNoLabel != null)
				{
					_capterNoLabel.text = eventQuestList.quest_no;
				}

				if(_storyNameLabel != null)
				{
					_storyNameLabel.text = eventQuestList.title;
				}

				// Status "4" shows only COMPLETE, "3" only CLEARED and "1" only the new marker.
				// Any other status leaves all three markers as they were.
				if(status == 4.ToString())
				{
					if(_newQuest != null)
					{
						_newQuest.SetActive(false);
					}
					if(_cleared != null)
					{
						_cleared.SetActive(false);
					}
					if(_complete != null)
					{
						_complete.SetActive(true);
					}
				}
				else if(status == 3.ToString())
				{
					if(_newQuest != null)
					{
						_newQuest.SetActive(false);
					}
					if(_cleared != null)
					{
						_cleared.SetActive(true);
					}
					if(_complete != null)
					{
						_complete.SetActive(false);
					}
				}
				else if(status == 1.ToString())
				{
					if(_newQuest != null)
					{
						_newQuest.SetActive(true);
					}
					if(_cleared != null)
					{
						_cleared.SetActive(false);
					}
					if(_complete != null)
					{
						_complete.SetActive(false);
					}
				}
			}
			else
			{
				Debug.LogError(GetType().FullName + "データ[QuestInfoEntity.QuestList]がない！場合の異常系");
			}
		}

		// クリック
		private void OnClick()
		{
			// ボタン名で検索
			string questID = gameObject.name;
			string chapter_id = string.Empty;
			string story_id = string.Empty;

			// 通常クエスト
			if(!QuestFriendFixView._eventQuestFlag)
			{
				if(MainQuestViewManager.UserQuestLocalData != null && MainQuestViewManager.UserQuestLocalData.quest_info.Count > 0)
				{
					// The search stops at the first quest whose ID matches. The outer break
					// depends on story_id becoming non-empty, so a match whose story_id is empty
					// lets the search go on through the remaining groups.
					foreach(Api.QuestInfoEntity.QuestInfo questInfo in MainQuestViewManager.UserQuestLocalData.quest_info)
					{
						foreach(Api.QuestInfoEntity.QuestList questList in questInfo.quest_list)
						{
							if(questID == questList.quest_id)
							{
								chapter_id = questList.chapter_id;
								story_id = questList.story_id;
								break;
							}
						}
					
						if(story_id != string.Empty)
						{
							break;
						}
					}
				}
			}
			else
			{
                if(MainQuestViewManager.UserQuestLocalData != null && MainQuestViewManager.UserQuestLocalData.quest_info.Count > 0)
				{	
					foreach(Api.QuestInfoEntity.EventInfo questInfo in MainQuestViewManager.UserQuestLocalData.event_info)
					{
						foreach(Api.QuestInfoEntity.EventQuestList questList in questInfo.quest_list)
						{
							if(questID == questList.quest_id)
							{
                                // Event quests supply only a story ID, so chapter_id stays empty
                                // on this branch.
                                story_id = questList.event_story_id;
								break;
							}
						}
					
						if(story_id != string.Empty)
						{
							break;
						}
					}
				}
			}

			// 通信回避チェック
			QuestFriendFixView._questStart = true;
			// _questStart stays true only when a story ID was found. The chapter ID is written
			// only for normal quests, so event quests leave the previous _chapter_id unchanged.
			if(story_id != string.Empty)
			{
                if(!QuestFriendFixView._eventQuestFlag) QuestFriendFixView._chapter_id = chapter_id;
				QuestFriendFixView._story_id = story_id;
			}
			else
			{
				QuestFriendFixView._questStart = false;
			}

			// Saves the quest ID as the next story key and queues the current scene and the story
			// board for the loading scene. Preferences are flushed before the redirect so the
			// loading scene can read them.
			CommonPlayerPrefs.CommonSetString(CommonPlayerPrefs.NEXT_STORY_KEY, questID);
			QuestSelectView.SetStoryKey(questID, QuestFriendFixView._eventQuestFlag);

			CommonPlayerPrefs.CommonSetString(SceneSaveKeys.SCENE_BEFORE_QUEUE_SAVE_KEY, Application.loadedLevelName);
			CommonPlayerPrefs.CommonSetString(SceneSaveKeys.SCENE_AFTER_QUEUE_SAVE_KEY, "02_StoryBoard");
			CommonPlayerPrefs.CommonFlush();
			SceneManager.NextSceneRedirect("99_Loading");
		}
	}
}

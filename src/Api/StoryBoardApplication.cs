/*
 * Requests the story board for the selected quest. StoryBoardRequest chooses the API and its
 * parameters by QuestFriendFixView._eventQuestFlag, reading the selection from QuestSelectView's
 * static fields. The callback stores a non-null response in ScenarioManager, in prefs and in the
 * static StoryBoardLocalData.
 */
using UnityEngine;
using System.Collections.Generic;
using Helper;
using Api;
using ViewLogic;

namespace Api
{
	public class StoryBoardApplication
	{
		ApiSendValue _apiProperty;
		private int _difficulty;
		private	int _currentChapter;
		/// <summary>
		/// The API name is kept in a field because the callback saves the response to prefs under
		/// the name of the API that was called.
		/// </summary>
		private string apiName = string.Empty;

		public static StoryBoardEntity.StoryBoard StoryBoardLocalData; 
		public static bool success;

	    public StoryBoardApplication()
		{
			// The flag is reset so isHttpFin-style checks on success don't see the previous
			// board's result.
			success = false;
			
			// Apiリクエスト
			this.StoryBoardRequest();
		}

		private void StoryBoardRequest()
		{
			this._apiProperty = new ApiSendValue();
			Dictionary<string, string> _sendParameters = new Dictionary<string, string>();

			// ふれんちゃっと
			if(!QuestFriendFixView._eventQuestFlag)
			{
				this.apiName = "user_quest_facechat";
				// This takes LoadingManager._userId directly, without the prefs fallback the other
				// calls use.
				_sendParameters.Add("user_id", LoadingManager._userId);
				_sendParameters.Add("facechat_id", QuestSelectView._facechat_id);
				_sendParameters.Add("chapter_id", QuestSelectView._chapter_id);
				_sendParameters.Add("story_id", QuestSelectView._story_id);
				_sendParameters.Add("mode_id", QuestSelectView._mode_id);
				_sendParameters.Add("quest_id", QuestSelectView._quest_id);
			}
			// ふれゆめ
			else
			{
				this.apiName = "user_event_quest_facechat";
				_sendParameters.Add("user_id", LoadingManager._userId);
				_sendParameters.Add("facechat_id", QuestSelectView._facechat_id);
				// Event quests send the story id as event_story_id and omit chapter_id and
				// mode_id.
				_sendParameters.Add("event_story_id", QuestSelectView._story_id);
				_sendParameters.Add("quest_id", QuestSelectView._quest_id);
			}

			DataSourceProxyRequest<StoryBoardEntity.StoryBoard> request = new DataSourceProxyRequest<StoryBoardEntity.StoryBoard>
																(
                            										"API_DATA_REQUEST_URI",
		                                                            this._apiProperty.ApiPostSendValue(_sendParameters, this.apiName),
                            										StoryBoardRequestCallBack
																);
			request.DoRequest();
		}
		private void StoryBoardRequestCallBack(StoryBoardEntity.StoryBoard res)
		{
			// success is simply whether a response was parsed, so a null response stores nothing
			// and leaves StoryBoardLocalData as it was.
			success = !(res == null);

			if(success)
			{
				ScenarioManager.StoryBoardLocalData = res;
				// ストーリーボードデータ、ローカル保存
				Extention.StoryBoardPrefs.StoryBoardSave<StoryBoardEntity.StoryBoard>(this.apiName, res);

				StoryBoardLocalData = res;
			}
		}
	}
}

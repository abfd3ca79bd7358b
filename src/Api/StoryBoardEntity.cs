/*
 * Reply shape for a story board, holding a play name and count, popup text, and a list of rewards
 * that each carry a title, an item name, a type id and a value.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class StoryBoardEntity
	{
		[Serializable]
		public class StoryBoard
		{
			public string api_name;
			public string user_id;
			public string play_name;
			public string play_count;
			public string popup_text;
			public List<StoryBoardEntity.RewardList> reward_list;
			public List<ContentsEntity.Contents> contents_list;
		}
		[Serializable]
		public class RewardList
		{
			public string reward_id;
			public string title;
			public string item_name;
			public string reward_type_id;
			public string reward_value;
		}
	}
}

/*
 * Holds the tutorial load and result shapes plus the Introduction entries that other replies list.
 * UserTutorialLoad differs from UserTutorialResult only by its extra gacha_flag field.
 */
using System;
namespace Api
{
	public class TutorialEntity
	{
		[Serializable]
		public class UserTutorialLoad
		{
			public string api_name;
			public string user_id;
			public string tutorial_id;
			public string tutorial_flag;
			public string chara_id;
			public string gacha_flag;
		}
		[Serializable]
		public class UserTutorialResult
		{
			public string api_name;
			public string user_id;
			public string tutorial_id;
			public string tutorial_flag;
			public string chara_id;
		}
		[Serializable]
		public class Introduction
		{
			public string intro_key;
			public string intro_id;
			public string intro_name;
		}
	}
}

/*
 * Describes one use-item entry by group, id, type and param, with start_date, end_date and
 * last_date as strings.
 */
using System;
namespace Api
{
	public class UseItemEntity
	{
		[Serializable]
		public class UseItem
		{
			public string user_id;
			public string item_group_id;
			public string item_id;
			public string item_type_id;
			public string param;
			public string start_date;
			public string end_date;
			public string last_date;
		}
	}
}

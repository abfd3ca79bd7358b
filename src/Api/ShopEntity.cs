/*
 * Describes one shop entry, with its price, the counts in max_count and last_count, and a
 * reset_time, all kept as strings for callers to parse.
 */
using System;
namespace Api
{
	public class ShopEntity
	{
		[Serializable]
		public class ShopList
		{
			public string shop_id;
			public string shop_type_id;
			public string buy_type_id;
			public string sort_type_id;
			public string image_id;
			public string price;
			public string item_name;
			public string buy_type_name;
			public string description;
			public string max_count;
			public string last_count;
			public string last_date;
			public string reset_time;
		}
	}
}

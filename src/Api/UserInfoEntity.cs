/*
 * Holds player profile values such as lv, gold, orb, charge_orb, exp, invite counts and a leader
 * unit summary. Every field is a string that callers parse as needed.
 */
using System;
namespace Api
{
	public class UserInfoEntity
	{
		[Serializable]
		public class UserInfo
		{
			public string user_name;
			public string login_date;
			public string lv;
			public string gold;
			public string orb;
			public string charge_orb;
			public string exp;
			public string exp_sum;
			public string invite_code;
			public string invite_count;
			public string invite_last_count;
			public string leader_unit_id;
			public string awake_rank;
			public string unit_lv;
			public string cost;
			public string rarity;
			public string attribute_id;
			public string style_type_id;
			public string image_id;
		}
	}
}

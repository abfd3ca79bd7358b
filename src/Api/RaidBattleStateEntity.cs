/*
 * Records raid battle actions as per-user rows in a static list that starts empty and is shared by
 * all code in the process. ACTION_TYPE_ID gives the meaning of an action_type_id string once it is
 * parsed.
 */
using System;
using System.Collections.Generic;

namespace Api {

	public class RaidBattleStateEntity {
		public static List<RaidBattleState>					_RaidBattleStateList = new List<RaidBattleState>();

		public enum ACTION_TYPE_ID{
			ATTACK =1,		//通常攻撃
			SKILL=2,		//スキル
			SUB_SKILL=3,	//サブスキル
			GUARD=4,		//防御
			COUNTER=5,		//反撃
			POISON=6,		//毒
			BURN=7,			//炎
			FROST_BITE=8,	//凍傷
			ELECTRIC_SHOCK=9,	//感電
			DUMMY=10,		//攻撃しない
		}

		[Serializable]
		public class RaidBattleState {
			public string		user_id;
			public string		action_type_id;
			public string		unit_id;
			public string		monster_id;
			public string		damage;
			public string		recovery;
		}

	}
}

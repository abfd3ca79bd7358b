/*
 * Keeps a static, process-wide list of per-step quest results, and the list is null until some
 * code assigns it.
 */
using System;
using System.Collections.Generic;

namespace Api {

	public class QuestDungeonResultEntity {
		public static List<QuestResult> questResultList;

		[Serializable]
		public class QuestResult {
			public string		step_count;
			public string		action_type_id;
			public string		array_count;
			public string		rare_battle_flag;
		}
	}
}

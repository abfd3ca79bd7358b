/*
 * Records each battle action's result as a BattleState row in one shared static list, and each
 * row's action_type_id text maps to ACTION_TYPE_ID.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
    public class BattleArenaStateEntity
    {
        /// <summary>
        /// 戦闘アクションタイプ
        /// </summary>
        public enum ACTION_TYPE_ID
        {
            /// <summary>
            /// Numbering starts at 1 and each later member adds one, so "3" parsed and cast gives
            /// SUB_SKILL and DUMMY is 10.
            /// </summary>
            ATTACK = 1,
            SKILL,
            SUB_SKILL,
            GUARD,
            COUNTER,
            POISON,
            BURN,
            FROST_BITE,
            ELECTRIC_SHOCK,
            DUMMY,
        }

        [System.Serializable]
        public class BattleState
        {
             public string user_id;
             public string action_type_id; 
             public string unit_id;
             public string monster_id;
             public string damage;
             public string recovery;
        }


        /// <summary>
        /// Static, so every caller shares this one list and it outlives scene loads until it is
        /// cleared.
        /// </summary>
        public static List<BattleState> _battleArenaStateList = new List<BattleState>();


    }
}

/*
 * Holds the reply to continuing a battle: a result string plus a list of this file's own UserInfo
 * records, which carry player totals and leader unit details.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
    public class BattleContinueEntity
    {
        [System.Serializable]
        public class BattleContinue
        {
            public string api_name;
            public string user_id;
            /// <summary>
            /// Refers to the nested BattleContinueEntity.UserInfo, not the UserInfoEntity.UserInfo
            /// used by other replies.
            /// </summary>
            public List<UserInfo> user_info;
            public string result;
        }

        [System.Serializable]
        public class UserInfo
        {
            public string user_name;
            public string login_date;
            public string lv;
            public string gold;
            public string orb;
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

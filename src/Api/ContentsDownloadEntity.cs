/*
 * Holds a download reply: a list of content file records for a chara ID, plus a file_hash string.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
    public class ContentsDownloadEntity
    {
        [System.Serializable]
        public class ContentsDownload
        {
            public string api_name;
            public string user_id;
            public string chara_id;
            public List<ContentsEntity.Contents> contents_list;
            public string file_hash;
        }
    }
}

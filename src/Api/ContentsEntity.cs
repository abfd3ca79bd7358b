/*
 * Describes one downloadable content file and names four known file_type_id codes.
 */
using UnityEngine;

namespace Api
{
	public class ContentsEntity
	{
		[System.Serializable]
		public class Contents
		{
			public string file_type_id;
			public string data_type_id;
			public string release_id;
			public string org_name;
			public string file_name;
			public string directory;
			public string file_path;
			public string file_size;
			public string file_hash;
		}

		/// <summary>
		/// file_type_id の値（ContentsHandler の種別番号と同じ）
		/// </summary>
		public enum FILE_TYPE_ID
		{
			/// <summary>
			/// file_type_id arrives as text, so "322" must be parsed and cast to reach BATTLE_BG.
			/// An unlisted code matches no member.
			/// </summary>
			SOUND_MOVIE = 321,
			BATTLE_BG = 322,
			ShopIcon = 363,
			MAIN_CHARACTOR = 373,
		}
	}	
}

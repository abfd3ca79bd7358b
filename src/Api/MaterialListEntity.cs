/*
 * Holds one material cost row: the material ID with need_count and material_count, both as text.
 */
using UnityEngine;

namespace Api
{
	public class MaterialListEntity
	{
		/// <summary>
		/// 消費リスト
		/// </summary>
		[System.Serializable]
		public class MaterialList
		{
			public string material_id;
			public string need_count;
			public string material_count;
		}
	}
}

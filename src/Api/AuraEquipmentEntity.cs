/*
 * Holds the reply to an aura equip request: the API name, the user ID and a result string.
 */
using UnityEngine;

namespace Api
{
	/// <summary>
	/// オーラ装備に関するエンティティ
	/// </summary>
	public class AuraEquipmentEntity
	{
		[System.Serializable]
		public class AuraEquipment
		{
			public string api_name;
			public string user_id;
			public string result;
		}
	}
}

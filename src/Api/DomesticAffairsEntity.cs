/*
 * Models the domestic-affairs reply. DomesticAffairs carries the player, unit, payment, item and
 * content lists plus the grow groups. Each GrowGroupList holds GrowList entries, and each GrowList
 * has ParamList rows and material costs. Every value is text, including times, levels, costs and
 * flags, so callers parse before comparing or adding.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Api
{
	/// <summary>
	/// 内政に関するエンティティ
	/// </summary>
	public class DomesticAffairsEntity
	{
		[System.Serializable]
		public class DomesticAffairs
		{
			public string api_name;
			public string user_id;
			public string apply;
			public List<UserInfoEntity.UserInfo> user_info;
			/// <summary>
			/// Groups nest three levels down: DomesticAffairs to GrowGroupList to GrowList to
			/// ParamList.
			/// </summary>
			public List<GrowGroupList> grow_group_list;
			public List<UnitInfoEntity.UnitInfo> unit_list;
			public List<InAppPurchaseEntity.PaymentList> payment_list;
			public List<UseItemEntity.UseItem> use_item;
			public List<ContentsEntity.Contents> contents_list;
		}
		
		/// <summary>
		/// 強化グループリスト
		/// </summary>
		[System.Serializable]
		public class GrowGroupList
		{
			public string grow_group_id;
			public string grow_group_name;
			public string build_time_name;
			public string build_complete_flag;
			public string return_flag;
			/// <summary>
			/// Each grow entry also repeats its grow_group_id, so an entry can be traced back to
			/// its group.
			/// </summary>
			public List<GrowList> grow_list;
		}
		
		/// <summary>
		/// 強化リスト
		/// </summary>
		[System.Serializable]
		public class GrowList
		{
			public string user_id;
			public string grow_id;
			public string grow_group_id;
			public string grow_name;
			public string description;
			public string open_chara_lv;
			public string grow_lv;
			public string unit_id;
			public string get_gold;
			public string return_time;
			public string return_time_name;
			public string build_flag;
			public string build_time;
			public string build_time_name;
			public string max_lv_flag;
			public string next_lv;
			public string lvup_flag;
			public string complete_time;
			public string complete_time_name;
			public string next_param_type_id;
			public string next_param_type_name;
			public string next_add_param;
			public string orb;
			public string gold;
			public string image_id;
			public List<ParamList> param_list;
			/// <summary>
			/// Uses the shared MaterialListEntity.MaterialList type, whose need_count and
			/// material_count are both text.
			/// </summary>
			public List<MaterialListEntity.MaterialList> material_list;
		}
		
		/// <summary>
		/// パラメータリスト
		/// </summary>
		[System.Serializable]
		public class ParamList
		{
			public string add_param;
			public string param_type_id;
			public string max_param;
			public string param_type_name;
		}
	}
}

namespace Core.Enum.DomesticArfairs
{
	/// <summary>
	/// 内政の強化グループ (grow_group_id)
	/// </summary>
	public enum DomesticAffairsGrowGroupList
	{
		PIGGY_BANK = 1,			//ぶた超ぽっかぽか
		INTELLIGENCE_BOOK = 2,	//みんなのあつまる場所
		JEWELRY_BOX = 3,		//きんごを愛でる
		/// <summary>
		/// Values are explicit, so reordering the members keeps every grow_group_id unchanged.
		/// </summary>
		STYLE_STRENGTH = 4,
		DISS_MASCOT = 5,
		INTELIGENCE_HOUSE = 6,	//遠征
	}
}

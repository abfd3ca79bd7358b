/// <summary>
/// バトルで使う状態の値
/// </summary>
public class BattleStateData
{
	/// <summary>
	/// ユニットのタイプ（unit_style_type_id: 1 剣士, 2 弓, 3 魔法）
	/// </summary>
	public enum UnitStyleType
	{
		SWORD = 1,
		ARROW = 2,
		ROD = 3,
	}
}

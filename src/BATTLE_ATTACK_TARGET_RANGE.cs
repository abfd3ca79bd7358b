/// <summary>
/// スキル対象範囲（target_range_id。数値でも文字列でも比較される）
/// </summary>
public static class BATTLE_ATTACK_TARGET_RANGE
{
	public const int SELF	= 1;	// 自分
	public const int ONE	= 2;	// 単体
	public const int ALL	= 3;	// 全体
}

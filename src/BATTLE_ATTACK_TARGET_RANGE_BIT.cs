/// <summary>
/// 通常攻撃の範囲ビット（BattleParameter._attackRange）
/// </summary>
public static class BATTLE_ATTACK_TARGET_RANGE_BIT
{
	public const uint ONE	= 1;	// 単体
	public const uint ALL	= 2;	// 全体
}

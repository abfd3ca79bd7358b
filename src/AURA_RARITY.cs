/// <summary>
/// オーラのランク（rank）
/// </summary>
public enum AURA_RARITY
{
	RANK_1_AURA = 1,
	RANK_2_AURA,
	RANK_3_AURA,
	RANK_4_AURA,
}

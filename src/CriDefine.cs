/// <summary>
/// CRI関連の定義
/// </summary>
public static class CriDefine
{
    /// <summary>主人公ボイスのユニットID (クロウ)</summary>
    public const string UNIT_VOICE_1100020 = "1100020";
    /// <summary>主人公ボイスのユニットID (リリー)</summary>
    public const string UNIT_VOICE_1100030 = "1100030";

    /// <summary>ユニットボイスのキューID</summary>
    public enum UNIT_2D_VOICE_LIST
    {
        /// <summary>
        /// ATTACK_01 and ATTACK_02 use the numbers 2 and 3, as do
        /// BattleTypeConst.unit_atack_division_id NORMAL and CRITICAL.
        /// </summary>
        ATTACK_01 = 2,
        ATTACK_02 = 3,
        DAMAGE_01 = 5,
        DAMAGE_02 = 6,
        SKILL = 9,
    }
}

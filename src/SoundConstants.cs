/// <summary>
/// ランダム再生するボイスのキューID
/// 91xx は CueSheetSoundEffect, 93xx は CueSheetGacha の番号
/// </summary>
public static class SoundConstants
{
    /// <summary>タイトルコール (StartTouchScreen)</summary>
    public static readonly int[] CRIADX2_TITLE_DW = { 9001, 9002, 9003, 9004 };
    /// <summary>ログインボーナス (LoginBonusAnimationManager, 7種)</summary>
    public static readonly int[] CRIADX2_LOGIN_BONUS = { 9110, 9111, 9112, 9113, 9114, 9115, 9116 };
    /// <summary>ガチャ レア演出 (GachaProductionManager)</summary>
    public static readonly int[] CRIADX2_GACHA_RARE = { 9310, 9311 };
    /// <summary>ガチャ スーパーレア演出 (GachaProductionManager, 6種)</summary>
    public static readonly int[] CRIADX2_GACHA_SUPER_RARE = { 9320, 9321, 9322, 9323, 9324, 9325 };
}

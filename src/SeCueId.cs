/// <summary>
/// UIの効果音キューID (CueSheetSoundEffect)
/// </summary>
public static class SeCueId
{
    public const int UI_DECIDE = 9105;
    public const int UI_CLOSE = 9104;
}

/// <summary>
/// レイドホームのタブ（召喚・バトル中・終了）のUISprite深度。
/// 選択中のタブはボタン39・背面40（_ON）、それ以外はボタン40・背面39（_OFF）。RaidBossView.Init の初期値と同じ。
/// </summary>
public static class RaidBossViewConstant
{
	/// <summary>
	/// Each ON/OFF pair swaps the same two depths, 39 and 40. In NGUI the higher depth draws on
	/// top, so the selected tab's back sprite sorts above its button, and the reverse holds for the
	/// other tabs.
	/// </summary>
	public const int SUMMON_LIST_BUTTON_DEPTH_ON = 39;
	public const int SUMMON_LIST_BUTTON_DEPTH_OFF = 40;
	public const int SUMMON_LIST_BUTTON_BACK_DEPTH_ON = 40;
	public const int SUMMON_LIST_BUTTON_BACK_DEPTH_OFF = 39;
	/// <summary>
	/// Same values as the summon tab.
	/// </summary>
	public const int NOW_BATTLE_LIST_BUTTON_DEPTH_ON = 39;
	public const int NOW_BATTLE_LIST_BUTTON_DEPTH_OFF = 40;
	public const int NOW_BATTLE_LIST_BUTTON_BACK_DEPTH_ON = 40;
	public const int NOW_BATTLE_LIST_BUTTON_BACK_DEPTH_OFF = 39;
	/// <summary>
	/// Same values again for the finished tab.
	/// </summary>
	public const int FINITSH_LIST_BUTTON_DEPTH_ON = 39;
	public const int FINITSH_LIST_BUTTON_DEPTH_OFF = 40;
	public const int FINITSH_LIST_BUTTON_BACK_DEPTH_ON = 40;
	public const int FINITSH_LIST_BUTTON_BACK_DEPTH_OFF = 39;
}

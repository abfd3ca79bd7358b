/// <summary>
/// フレンド画面で開いている一覧（FriendFollowControlButton.WindowStateの値）
/// </summary>
public enum WindowState
{
	Follow = 3,
	Follower = 4,
	UserSearch = 6,
}

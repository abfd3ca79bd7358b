namespace Api
{
	/// <summary>
	/// フレンドのフォロー状態
	/// </summary>
	public class FriendsRequestApplication
	{
		/// <summary>
		/// friend_status の値（FollowPanelSelect と同じ：1 フォロー中、2 フォロワー、3 相互フォロー）
		/// </summary>
		public enum FRIEND_STATUS
		{
			FOLLOWER_FOLLOWEE = 1,
			FOLLOWER = 2,
			EACH_FOLLOW = 3
		}
	}
}

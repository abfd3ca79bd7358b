namespace Api
{
	/// <summary>
	/// フレンド（フォロー）関係
	/// </summary>
	public class FriendsRequestApplication
	{
		/// <summary>
		/// friend_status の値
		/// </summary>
		public enum FRIEND_STATUS
		{
			FOLLOWER = 1,			// フォローしている
			FOLLOWER_FOLLOWEE = 2,	// フォローされている
			EACH_FOLLOW = 3,		// 相互フォロー
		}
	}
}

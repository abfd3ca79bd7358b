/*
 * Load-only wrapper over its own PrefsFile; a key that was never saved returns default(T).
 */
namespace Extention
{
	/// <summary>
	/// フレンドのローカルデータ（user_friend）。
	/// </summary>
	public static class UserFriendPlayerPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("UserFriendPlayerPrefs");

		public static T UserFriendLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

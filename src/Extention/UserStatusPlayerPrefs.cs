/*
 * Load-only access to its own PrefsFile; a missing key gives default(T), which is null for
 * classes.
 */
namespace Extention
{
	/// <summary>
	/// ユーザーステータスのローカルデータ（user_status）。
	/// </summary>
	public static class UserStatusPlayerPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("UserStatusPlayerPrefs");

		public static T UserStatusLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

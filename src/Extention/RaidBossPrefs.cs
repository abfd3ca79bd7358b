/*
 * Load only; a key that was never written gives default(T), which is null for classes.
 */
namespace Extention
{
	/// <summary>
	/// レイドのローカルデータ（user_raid）。
	/// </summary>
	public static class RaidBossPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("RaidBossPrefs");

		public static T RaidBossLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

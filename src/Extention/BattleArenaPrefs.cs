/*
 * Read-only wrapper over its own PrefsFile; a missing key gives default(T), which is null for
 * classes.
 */
namespace Extention
{
	/// <summary>
	/// 闘技場のローカルデータ（user_battle_arena）。
	/// </summary>
	public static class BattleArenaPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("BattleArenaPrefs");

		public static T Load<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

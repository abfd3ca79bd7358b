/*
 * Save only; each call serializes the value and writes the whole store to PlayerPrefs right away.
 */
namespace Extention
{
	/// <summary>
	/// レイドバトルのローカルデータ（user_raid_boss_battle）。
	/// </summary>
	public static class RaidBossBattlePrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("RaidBossBattlePrefs");

		public static void RaidBossBattleSave<T>(string key, T value)
		{
			_file.Save(key, value);
		}
	}
}

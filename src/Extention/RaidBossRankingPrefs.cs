/*
 * Save only; every call serializes the value and flushes the entire store to PlayerPrefs
 * immediately.
 */
namespace Extention
{
	/// <summary>
	/// レイドランキングのローカルデータ（user_raid_ranking）。
	/// </summary>
	public static class RaidBossRankingPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("RaidBossRankingPrefs");

		public static void RaidBossRankingSave<T>(string key, T value)
		{
			_file.Save(key, value);
		}
	}
}

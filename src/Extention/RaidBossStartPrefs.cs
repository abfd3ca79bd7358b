/*
 * Save only; each value is serialized and the whole store is written to PlayerPrefs at once.
 */
namespace Extention
{
	/// <summary>
	/// レイド開始のローカルデータ（user_raid_start）。
	/// </summary>
	public static class RaidBossStartPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("RaidBossStartPrefs");

		public static void RaidBossStartSave<T>(string key, T value)
		{
			_file.Save(key, value);
		}
	}
}

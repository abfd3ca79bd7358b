/*
 * Save only; each call serializes its value and writes the full store to PlayerPrefs straight
 * away.
 */
namespace Extention
{
	/// <summary>
	/// レイド召喚のローカルデータ（user_raid_boss）。
	/// </summary>
	public static class RaidBossSummonPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("RaidBossSummonPrefs");

		public static void RaidBossSummonSave<T>(string key, T value)
		{
			_file.Save(key, value);
		}
	}
}

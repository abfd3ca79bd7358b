/*
 * Each save writes the whole store to PlayerPrefs at once; loading a key that was never saved
 * returns default(T).
 */
namespace Extention
{
	/// <summary>
	/// ガチャ実行結果のローカルデータ（user_gacha_exec）。
	/// </summary>
	public static class GachaPullPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("GachaPullPrefs");

		public static void GachaPullSave<T>(string key, T value)
		{
			_file.Save(key, value);
		}

		public static T GachaPullLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

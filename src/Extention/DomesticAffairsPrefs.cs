/*
 * Save serializes with LitJson and flushes at once; Load returns default(T) for a key that was
 * never saved.
 */
namespace Extention
{
	/// <summary>
	/// 内政のローカルデータ（user_grow）。
	/// </summary>
	public static class DomesticAffairsPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("DomesticAffairsPrefs");

		public static void DomesticAffairsSave<T>(string key, T value)
		{
			_file.Save(key, value);
		}

		public static T DomesticAffairsLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

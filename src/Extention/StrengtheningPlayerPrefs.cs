/*
 * Save serializes the value and writes the whole store at once; Load returns default(T) for any
 * key that was never saved.
 */
namespace Extention
{
	/// <summary>
	/// 強化画面のユーザーデータ（user_strength）。
	/// </summary>
	public static class StrengtheningPlayerPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("StrengtheningPlayerPrefs");

		public static void StrengtheningSave<T>(string key, T value)
		{
			_file.Save(key, value);
		}

		public static T StrengtheningLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

/*
 * Saves flush at once. MainQuestDeleteAll drops the whole PlayerPrefs entry and its in-memory
 * values, so every key then loads as default(T).
 */
namespace Extention
{
	/// <summary>
	/// メインクエストのローカルデータ（user_quest）。
	/// </summary>
	public static class MainQuestPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("MainQuestPrefs");

		public static void MainQuestSave<T>(string key, T value)
		{
			_file.Save(key, value);
		}

		public static T MainQuestLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}

		public static void MainQuestDeleteAll()
		{
			_file.Delete();
		}
	}
}

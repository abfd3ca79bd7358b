/*
 * Saving flushes the whole store to PlayerPrefs immediately; loading a key that was never saved
 * returns default(T).
 */
namespace Extention
{
	/// <summary>
	/// ストーリーボードのローカルデータ（API名ごと）。
	/// </summary>
	public static class StoryBoardPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("StoryBoardPrefs");

		public static void StoryBoardSave<T>(string key, T value)
		{
			_file.Save(key, value);
		}

		public static T StoryBoardLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

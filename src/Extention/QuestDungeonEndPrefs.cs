/*
 * Load-only wrapper over its own PrefsFile; a key that was never saved returns default(T).
 */
namespace Extention
{
	/// <summary>
	/// クエスト終了のローカルデータ（user_quest_end）。
	/// </summary>
	public static class QuestDungeonEndPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("QuestDungeonEndPrefs");

		public static T QuestDungeonEndLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

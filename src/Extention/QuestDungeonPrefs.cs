/*
 * Load-only access to its own PrefsFile; reading a key that was never stored gives default(T).
 */
namespace Extention
{
	/// <summary>
	/// クエスト開始のローカルデータ（user_quest_start）。
	/// </summary>
	public static class QuestDungeonPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("QuestDungeonPrefs");

		public static T QuestDungeonLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

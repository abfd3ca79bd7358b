/*
 * Load only; a key that was never written gives default(T), which is null for class types.
 */
namespace Extention
{
	/// <summary>
	/// ガチャ画面のローカルデータ（user_gacha）。
	/// </summary>
	public static class GachaPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("GachaPrefs");

		public static T GachaLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

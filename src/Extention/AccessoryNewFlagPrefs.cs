/*
 * Wraps one PrefsFile. Writes stay in memory until AccessoryNewFlagFlush stores them in
 * PlayerPrefs, and a key that was never set reads as false.
 */
namespace Extention
{
	/// <summary>
	/// アクセサリの NEW 表示フラグ（user_accessory_id ごと、true で既読）。
	/// </summary>
	public static class AccessoryNewFlagPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("AccessoryNewFlagPrefs");

		public static bool AccessoryNewFlagGetBool(string key)
		{
			return _file.GetBool(key);
		}

		public static void AccessoryNewFlagSetBool(string key, bool value)
		{
			_file.SetBool(key, value);
		}

		public static void AccessoryNewFlagFlush()
		{
			_file.Flush();
		}
	}
}

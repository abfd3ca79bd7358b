/*
 * Flags stay in memory until TutorialFlush. An unset key reads as false, so a tutorial counts as
 * unseen until its flag is set true.
 */
namespace Extention
{
	/// <summary>
	/// 各画面の初回チュートリアルを見たかどうかのフラグ。
	/// </summary>
	public static class TutorialPlayerPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("TutorialPlayerPrefs");

		public static bool TutorialGetBool(string key)
		{
			return _file.GetBool(key);
		}

		public static void TutorialSetBool(string key, bool value)
		{
			_file.SetBool(key, value);
		}

		public static void TutorialFlush()
		{
			_file.Flush();
		}
	}
}

/*
 * Load only, from its own PrefsFile; a key that has no stored value returns default(T), which is
 * null for class types.
 */
namespace Extention
{
	/// <summary>
	/// 強化のマスタデータ（mst_weapon_lv, mst_aura_lv）。
	/// </summary>
	public static class StrengtheningMasterPlayerPrefs
	{
		private static readonly PrefsFile _file = new PrefsFile("StrengtheningMasterPlayerPrefs");

		public static T StrengtheningMasterLoad<T>(string key)
		{
			return _file.Load<T>(key);
		}
	}
}

/*
 * Thin wrappers over PlayerPrefs. Each setter calls Save at once, so the value is written
 * immediately, and each getter returns defaultValue when the key is missing.
 */
using UnityEngine;

namespace Helper
{
	/// <summary>
	/// 端末に残す値（PlayerPrefs）。
	/// </summary>
	public static class LocalData
	{
		public static string GetString(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
		}

		public static int GetInt(string key, int defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
			PlayerPrefs.Save();
		}
	}
}

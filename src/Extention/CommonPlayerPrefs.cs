/*
 * Thin wrappers over PlayerPrefs that use the caller's key unchanged. A bool is stored as the int
 * 1 or 0, and a missing key or any other value reads as false. CommonSave writes and saves in one
 * step, while CommonSetString and CommonSetBool need CommonFlush.
 */
using LitJson;
using UnityEngine;

namespace Extention
{
	/// <summary>
	/// 共通のローカル保存（PlayerPrefs にそのままのキーで置く）。オブジェクトは JSON 文字列で置く。
	/// 無いキーの文字列は null。
	/// </summary>
	public static class CommonPlayerPrefs
	{
		// 次に見るストーリーのクエストID
		public const string NEXT_STORY_KEY = "NEXT_STORY_KEY";

		public static string CommonGetString(string key)
		{
			return PlayerPrefs.GetString(key, null);
		}

		public static void CommonSetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static bool CommonGetBool(string key)
		{
			return PlayerPrefs.GetInt(key, 0) == 1;
		}

		public static void CommonSetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		public static bool CommonHasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		public static void CommonFlush()
		{
			PlayerPrefs.Save();
		}

		public static void CommonSave<T>(string key, T value)
		{
			PlayerPrefs.SetString(key, JsonMapper.ToJson(value));
			PlayerPrefs.Save();
		}

		public static T CommonLoad<T>(string key)
		{
			string json = PlayerPrefs.GetString(key, null);
			// A missing key returns default(T) without any parsing, so CommonLoad must be called
			// with the same T that CommonSave used.
			return (json == null) ? default(T) : JsonMapper.ToObject<T>(json);
		}
	}
}

/*
 * Keeps every key of one store as a string-to-string dictionary, serialized into a single
 * PlayerPrefs string. Values compares the current PlayerPrefs string with the last one read or
 * written and rereads when they differ, so a write made elsewhere replaces unflushed edits. Save
 * and Load store values as JSON strings nested inside that dictionary.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Extention
{
	/// <summary>
	/// 一つの PlayerPrefs キーに JSON でまとめて置く保存先（各 Prefs クラスが一つずつ持つ）。
	/// Set はメモリに置き、Flush で PlayerPrefs に書く。Delete で丸ごと消える。
	/// PlayerPrefs 側の中身が変わっていれば（別の端末データなど）読み直す。
	/// ダウンロードのスレッドからも読み書きされるので、一度に一つずつ。
	/// </summary>
	public class PrefsFile
	{
		private readonly string _name;
		private string _raw;
		private Dictionary<string, string> _values;

		public PrefsFile(string name)
		{
			_name = name;
		}

		private Dictionary<string, string> Values
		{
			get
			{
				string raw = PlayerPrefs.GetString(_name, null);
				if (_values == null || raw != _raw)
				{
					Read();
				}
				return _values;
			}
		}

		public void Read()
		{
			_raw = PlayerPrefs.GetString(_name, null);
			_values = (_raw == null) ? new Dictionary<string, string>() : JsonMapper.ToObject<Dictionary<string, string>>(_raw);
		}

		public string GetString(string key)
		{
			string value;
			// The lock also covers the lazy reread inside Values.
			lock (this) return Values.TryGetValue(key, out value) ? value : null;
		}

		public void SetString(string key, string value)
		{
			lock (this) Values[key] = value;
		}

		public bool GetBool(string key)
		{
			// Any value other than "1", including a missing key, reads as false.
			return GetString(key) == "1";
		}

		public void SetBool(string key, bool value)
		{
			SetString(key, value ? "1" : "0");
		}

		public void Flush()
		{
			lock (this)
			{
				// Keeping the written string in _raw stops the next Values call from treating the
				// store as changed and rereading it.
				_raw = JsonMapper.ToJson(Values);
				PlayerPrefs.SetString(_name, _raw);
				PlayerPrefs.Save();
			}
		}

		public void Save<T>(string key, T value)
		{
			SetString(key, JsonMapper.ToJson(value));
			Flush();
		}

		public T Load<T>(string key)
		{
			string json = GetString(key);
			return (json == null) ? default(T) : JsonMapper.ToObject<T>(json);
		}

		public void Delete()
		{
			_raw = null;
			_values = new Dictionary<string, string>();
			PlayerPrefs.DeleteKey(_name);
			PlayerPrefs.Save();
		}
	}
}

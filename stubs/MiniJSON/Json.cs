// Stand-in for MiniJSON (the small JSON reader Unity projects carry): Deserialize turns JSON text
// into Dictionary<string, object>, List<object>, string, long, double, bool or null.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>The value the text holds, or null when it is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			int i = 0;
			try
			{
				object value = Parse(json, ref i);
				SkipSpace(json, ref i);
				return i == json.Length ? value : null;
			}
			catch (System.Exception) { return null; }
		}

		static object Parse(string s, ref int i)
		{
			SkipSpace(s, ref i);
			char c = s[i];
			if (c == '{')
			{
				var dict = new Dictionary<string, object>();
				i++; SkipSpace(s, ref i);
				if (s[i] == '}') { i++; return dict; }
				while (true)
				{
					SkipSpace(s, ref i);
					string key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					Expect(s, ref i, ':');
					dict[key] = Parse(s, ref i);
					SkipSpace(s, ref i);
					if (s[i] == ',') { i++; continue; }
					Expect(s, ref i, '}');
					return dict;
				}
			}
			if (c == '[')
			{
				var list = new List<object>();
				i++; SkipSpace(s, ref i);
				if (s[i] == ']') { i++; return list; }
				while (true)
				{
					list.Add(Parse(s, ref i));
					SkipSpace(s, ref i);
					if (s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					return list;
				}
			}
			if (c == '"') return ParseString(s, ref i);
			if (Word(s, ref i, "true")) return true;
			if (Word(s, ref i, "false")) return false;
			if (Word(s, ref i, "null")) return null;
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
			string number = s.Substring(start, i - start);
			long l;
			if (long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
			return double.Parse(number, CultureInfo.InvariantCulture);
		}

		static string ParseString(string s, ref int i)
		{
			Expect(s, ref i, '"');
			var sb = new StringBuilder();
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				c = s[i++];
				switch (c)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(c); break;
				}
			}
			i++;
			return sb.ToString();
		}

		static bool Word(string s, ref int i, string word)
		{
			if (string.CompareOrdinal(s, i, word, 0, word.Length) != 0) return false;
			i += word.Length;
			return true;
		}

		static void Expect(string s, ref int i, char c)
		{
			if (s[i] != c) throw new System.FormatException("'" + c + "' expected at " + i);
			i++;
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}
	}
}

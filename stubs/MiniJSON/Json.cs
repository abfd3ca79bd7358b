// Stand-in for MiniJSON: Json.Deserialize reads JSON text into Dictionary<string, object>, List<object>, string,
// long, double, bool and null (null for text that is not JSON). The reading is handed on to LitJson.
using System.Collections.Generic;
using LitJson;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { return Value(JsonMapper.ToObject(json)); }
			catch (JsonException) { return null; }
		}

		static object Value(JsonData data)
		{
			if (data == null) return null;
			switch (data.GetJsonType())
			{
				case JsonType.Object:
					Dictionary<string, object> obj = new Dictionary<string, object>();
					foreach (string key in data.Keys) obj[key] = Value(data[key]);
					return obj;
				case JsonType.Array:
					List<object> list = new List<object>();
					for (int i = 0; i < data.Count; i++) list.Add(Value(data[i]));
					return list;
				case JsonType.String: return (string)data;
				case JsonType.Int: return (long)(int)data;
				case JsonType.Long: return (long)data;
				case JsonType.Double: return (double)data;
				case JsonType.Boolean: return (bool)data;
				default: return null;
			}
		}
	}
}

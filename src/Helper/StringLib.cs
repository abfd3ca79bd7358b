using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace Helper
{
	/// <summary>
	/// JSON for requests and replies (entities are classes with public fields) and the MD5
	/// signature of signed requests.
	/// </summary>
	public static class StringLib
	{
		public static string ObjectToJson(object obj)
		{
			return JsonMapper.ToJson(obj);
		}

		public static T JsonToObject<T>(string json)
		{
			return JsonMapper.ToObject<T>(json);
		}

		/// <summary>
		/// HMAC-MD5 of input keyed by secret, as lower-case hex.
		/// </summary>
		public static string HashingMD5(string input, string secret)
		{
			using (HMACMD5 hmac = new HMACMD5(Encoding.UTF8.GetBytes(secret)))
			{
				StringBuilder hex = new StringBuilder();
				foreach (byte b in hmac.ComputeHash(Encoding.UTF8.GetBytes(input)))
				{
					hex.Append(b.ToString("x2"));
				}
				return hex.ToString();
			}
		}
	}
}

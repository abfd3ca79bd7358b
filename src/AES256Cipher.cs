using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES-256 (CBC, PKCS7) for short strings such as the stored user id; the result is Base64. The
/// key is the caller's string (UTF-8, cut or zero-padded to 32 bytes, its first 16 bytes as IV).
/// An empty key means the key the user id is stored with, so the id that StartApplication
/// encrypts can be read back by every caller that passes "".
/// </summary>
public class AES256Cipher
{
	private const string USER_ID_KEY = "531vvvf8z2d1dfd67d4ddg92470eg27d";

	public string AES_encrypt(string input, string key)
	{
		byte[] data = Encoding.UTF8.GetBytes(input);
		using (ICryptoTransform encryptor = Create(key).CreateEncryptor())
		{
			return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
		}
	}

	public string AES_decrypt(string input, string key)
	{
		byte[] data = Convert.FromBase64String(input);
		using (ICryptoTransform decryptor = Create(key).CreateDecryptor())
		{
			return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
		}
	}

	private static Aes Create(string key)
	{
		byte[] keyBytes = new byte[32];
		byte[] given = Encoding.UTF8.GetBytes(string.IsNullOrEmpty(key) ? USER_ID_KEY : key);
		Array.Copy(given, keyBytes, Math.Min(given.Length, keyBytes.Length));
		byte[] iv = new byte[16];
		Array.Copy(keyBytes, iv, iv.Length);

		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = keyBytes;
		aes.IV = iv;
		return aes;
	}
}

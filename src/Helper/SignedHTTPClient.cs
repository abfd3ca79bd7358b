/*
 * Adds an X-Content-Signature header computed by StringLib.HashingMD5 over the nonce plus the
 * shared key, keyed with secret. SaveAdditionalInfo stores the response's auth_cd as the next
 * nonce.
 */
using UnityEngine;

namespace Helper
{
	public class SignedHTTPClient : BaseHTTPClient
	{
		static string secret;
		static string nonce;

		public SignedHTTPClient(MonoBehaviour owner)
			: base(owner)
		{
			// The static fields are shared by all instances, so each construction resets both and
			// overwrites any saved nonce.
			secret = string.Empty;
			nonce = "test2";
		}

		protected override void SetRequestHeader()
		{
			base.SetRequestHeader();

			AddHeader("X-Content-Signature", GenerateSignature(GetHashingSeed(), secret));
		}

		protected string GenerateSignature(string input, string secret)
		{
            if (input == string.Empty)
            {
                return string.Empty;
            }

            return StringLib.HashingMD5(input, secret);
		}

		protected string GetHashingSeed()
		{
            if (nonce == string.Empty)
            {
                return string.Empty;
            }

            return nonce + GetSharedKey();
		}

        protected override void SaveAdditionalInfo()
        {
            nonce = GetJsonValue("auth_cd").ToString();
        }
	}
}

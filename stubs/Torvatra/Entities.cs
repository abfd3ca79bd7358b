// Stand-in for the TORVATRA platform SDK's data types that the game reads and writes: the player's profile,
// a payment with its items, a text sent for inspection, and the SDK's login info and settings.
using System;
using System.Collections.Generic;

namespace TORVATRA.Unity
{
	public class Person
	{
		public string id;
		public string nickname;
		/// <summary>Empty when the player keeps it private.</summary>
		public string age;
		/// <summary>DateTime.MinValue when the player keeps it private.</summary>
		public DateTime birthday;
		public string aboutMe;
	}

	public class Payment
	{
		public string callbackUrl;
		public string finishPageUrl;
		public string message;
		public List<PaymentItem> paymentItems = new List<PaymentItem>();
		// set by the platform
		public string paymentId;
		public string status;
		public DateTime orderedTime;
		public string transactionUrl;
	}

	public class PaymentItem
	{
		public string itemId;
		public string itemName;
		public int unitPrice;
		public int quantity;
		public string imageUrl;
		public string description;
	}

	public class UserText
	{
		public string textId;
		public string data;
		public int status;
	}

	public class SecurityToken { }

	public struct LoginInfo
	{
		public readonly string userId;
		public readonly string exploitId;
		public readonly string accessToken;
		public readonly SecurityToken securityToken;

		public LoginInfo(string userId, string exploitId, string accessToken, SecurityToken securityToken)
		{
			this.userId = userId;
			this.exploitId = exploitId;
			this.accessToken = accessToken;
			this.securityToken = securityToken;
		}
	}

	/// <summary>The stand-in platform is a sandbox.</summary>
	public class SdkSettings
	{
		public string appId = string.Empty;
		public bool IsSandbox() { return true; }
		public bool IsProduct() { return false; }
	}

	public class SocialApiInfo { }

	/// <summary>The SDK registers its JSON conversions here; the stand-in platform sends no JSON.</summary>
	public static class JsonMapperSettings
	{
		public static void Initialize() { }
	}
}

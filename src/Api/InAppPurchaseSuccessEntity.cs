using UnityEngine;

namespace Api
{
	/// <summary>
	/// アプリ内課金成功のエンティティ
	/// </summary>
	public class InAppPurchaseSuccessEntity
	{
		[System.Serializable]
		public class InAppPurchaseSuccess
		{
			public string api_name;
			public string user_id;
			public string result;
			public string sdk_result;
		}

		[System.Serializable]
		public class InAppPurchaseSend
		{
			public string storeId;          // android, ios, tapオプションから選択できる様にする
			public string receipt;          // 決済終了後にUnityIAPから受け取った時の引数
			public string isoCurrencySymbol;// 通貨 (Currency) ISO 4217, OptionまたはiOS initiateで決定
			/// <summary>
			/// The only int field in these entities, so it is sent as a JSON number, not a quoted
			/// string.
			/// </summary>
			public int priceInLocalCurrency;// OptionまたはiOS initiateで決定
		}


	}

}

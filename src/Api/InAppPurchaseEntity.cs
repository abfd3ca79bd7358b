/*
 * Describes one purchasable orb pack per PaymentList row, with store IDs, prices and display
 * flags, all stored as text.
 */
using UnityEngine;

namespace Api
{
	/// <summary>
	/// アプリ内課金のエンティティ
	/// </summary>
	public class InAppPurchaseEntity
	{
        [System.Serializable]
        public class PaymentList
        {
            public string payment_id;
            public string platform_id;
            public string store_id;
            public string price;
            public string price_cp;
            public string orb;
            public string payment_name;
			public string add_name;
			public string color_flag;
        }
	}
}

/*
 * Holds two reply shapes: UserDevice, with apply, device_model and a payment list, and
 * UserDeviceToken, which holds only api_name and result.
 */
using System;
using System.Collections.Generic;
namespace Api
{
	public class UserDeviceEntity
	{
		[Serializable]
		public class UserDevice
		{
			public string api_name;
			public string user_id;
			public string apply;
			public string device_model;
			public List<InAppPurchaseEntity.PaymentList> payment_list;
		}
		[Serializable]
		public class UserDeviceToken
		{
			public string api_name;
			public string result;
		}
	}
}

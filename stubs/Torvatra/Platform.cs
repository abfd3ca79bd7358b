// Stand-in for the TORVATRA platform's server, which the SDK's REST calls (TORVATRA.Unity.RestApiHelper, in
// src beside RestApiResult) reach: the signed-in player's profile, payments and text inspection. It records
// each call. A posted payment is only ordered here: it is paid on the payment page (AndroidNativePlugin), which
// answers unpaid. Texts are not screened here.
using System;
using System.Collections.Generic;
using TORVATRA.Unity;

namespace StandIn
{
	public static class TorvatraPlatform
	{
		static int lastId;

		/// <summary>The signed-in player: this install's user.</summary>
		internal static string UserId { get { return UiidManager.GetUuid(); } }

		public static Person GetMyProfile()
		{
			Engine.Report("TORVATRA: my profile");
			return new Person { id = UserId, nickname = string.Empty, age = string.Empty, birthday = DateTime.MinValue, aboutMe = string.Empty };
		}

		public static Payment PostPayment(Payment payment)
		{
			payment.paymentId = (++lastId).ToString();
			payment.status = "ordered";
			payment.orderedTime = DateTime.Now;
			payment.transactionUrl = "payment/" + payment.paymentId;
			Engine.Report("TORVATRA: payment " + payment.paymentId + " ordered: " + payment.message);
			return payment;
		}

		public static UserText PostInspection(string text)
		{
			Engine.Report("TORVATRA: inspection " + text);
			return new UserText { textId = (++lastId).ToString(), data = text, status = 0 };
		}

		public static UserText PutInspection(string textId, string text)
		{
			Engine.Report("TORVATRA: inspection " + textId + " " + text);
			return new UserText { textId = textId, data = text, status = 0 };
		}
	}

	/// <summary>An observable that answers its value (or nothing) on subscribe and completes.</summary>
	sealed class Answer<T> : IObservable<T>, IDisposable
	{
		readonly List<T> values = new List<T>();
		public Answer() { }
		public Answer(T value) { values.Add(value); }
		public IDisposable Subscribe(IObserver<T> observer)
		{
			foreach (T v in values) observer.OnNext(v);
			observer.OnCompleted();
			return this;
		}
		public void Dispose() { }
	}
}

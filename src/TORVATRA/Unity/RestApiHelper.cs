// The TORVATRA SDK's REST calls (profile, payment, text inspection). It stands here beside RestApiResult, whose
// results it gives (the stubs cannot reach src); the platform that answers is the stand-in in stubs/Torvatra
// (StandIn.TorvatraPlatform).
using System;
using UniRx;
using StandIn;

namespace TORVATRA.Unity
{
	public class RestApiHelper
	{
		public static readonly RestApiHelper Request = new RestApiHelper();

		public IObservable<RestApiResult<Person>> GetMyProfile()
		{
			return Result(TorvatraPlatform.GetMyProfile());
		}

		public IObservable<RestApiResult<Payment>> PostPayment(Payment payment)
		{
			return Result(TorvatraPlatform.PostPayment(payment));
		}

		public IObservable<RestApiResult<UserText>> PostInspection(string text)
		{
			return Result(TorvatraPlatform.PostInspection(text));
		}

		public IObservable<RestApiResult<UserText>> PutInspection(string textId, string text)
		{
			return Result(TorvatraPlatform.PutInspection(textId, text));
		}

		static IObservable<RestApiResult<T>> Result<T>(T entry)
		{
			return Observable.Return<RestApiResult<T>>(new RestApiSimplexResult<T> { statusCode = 200, entry = entry });
		}
	}
}

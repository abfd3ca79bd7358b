// Stand-in for the TORVATRA platform SDK's native side (INativePlugin, AndroidNativePlugin): the signed-in
// player, the SDK settings, and the platform's pages. Each page opened is recorded and closed at once with no
// result (Cancelled); the payment page answers unpaid (Cancelled) unless a test has called
// StandIn.Billing.PayNext, which makes that one payment succeed (Succeeded, the value being the test's
// receipt).
using System;
using StandIn;

namespace TORVATRA.Unity
{
	public enum WebViewPageKind { Profile, Support, Inquiry, Settings, Invite, Payment, Point }
	public enum WebViewEventKind { Succeeded, Failed, Cancelled }

	public class WebViewEvent
	{
		public WebViewEventKind kind;
		public string value;
	}

	public interface INativePlugin
	{
		LoginInfo loginInfo { get; }
		SdkSettings settings { get; }
		SocialApiInfo socialApiInfo { get; }
		IObservable<WebViewEvent> OpenWebViewAsObservable(WebViewPageKind kind, string url);
		void OpenGameStore();
		void OpenMyGames();
		void OpenInformation();
		void OpenTermsOfServiceView();
		void OpenUpgradeDialogForGuest();
		void OpenOfferWallAsDialog();
		void OpenOfferWallAsFullScreen();
	}

	public class AndroidNativePlugin : INativePlugin
	{
		public static readonly AndroidNativePlugin instance = new AndroidNativePlugin();

		public static void Initialize() { Engine.Report("TORVATRA: SDK initialized"); }

		public LoginInfo loginInfo { get { return new LoginInfo(TorvatraPlatform.UserId, string.Empty, string.Empty, new SecurityToken()); } }
		public SdkSettings settings { get { return new SdkSettings(); } }
		public SocialApiInfo socialApiInfo { get { return new SocialApiInfo(); } }

		public IObservable<WebViewEvent> OpenWebViewAsObservable(WebViewPageKind kind, string url)
		{
			string receipt = kind == WebViewPageKind.Payment ? Billing.Take() : null;
			Engine.Report("TORVATRA: page " + kind + " " + url + (kind != WebViewPageKind.Payment ? "" : receipt == null ? " cancelled (unpaid)" : " paid"));
			WebViewEvent e = new WebViewEvent { kind = receipt == null ? WebViewEventKind.Cancelled : WebViewEventKind.Succeeded, value = receipt };
			return new Answer<WebViewEvent>(e);
		}

		public void OpenGameStore() { Engine.Report("TORVATRA: game store"); }
		public void OpenMyGames() { Engine.Report("TORVATRA: my games"); }
		public void OpenInformation() { Engine.Report("TORVATRA: information"); }
		public void OpenTermsOfServiceView() { Engine.Report("TORVATRA: terms of service"); }
		public void OpenUpgradeDialogForGuest() { Engine.Report("TORVATRA: upgrade dialog"); }
		public void OpenOfferWallAsDialog() { Engine.Report("TORVATRA: offer wall (dialog)"); }
		public void OpenOfferWallAsFullScreen() { Engine.Report("TORVATRA: offer wall (full screen)"); }
	}
}

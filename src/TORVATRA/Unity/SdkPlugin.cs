/*
 * Offers a static entry point that forwards UI requests, such as web views, store pages and offer
 * walls, to a native bridge, and chains REST calls into an incentive lookup. Login info and
 * settings are read lazily from the bridge and cached in static fields. The security token can be
 * replaced without refetching the rest of the login info. Initialize sets up JSON mapping, log
 * forwarding and the native plugin once.
 */
using System;
using System.Linq;
using UniRx;
using UniRx.Diagnostics;
using UnityEngine;

namespace TORVATRA.Unity
{
    public static class SdkPlugin
    {
        /// <summary>
        /// Stays null until the loginInfo getter first reads it from the bridge.
        /// </summary>
        private static LoginInfo? _loginInfo = null;
        private static SdkSettings _settings = null;
        private static bool _initialized = false;

        public static void Initialize()
        {
            InitializeIfNeeded();
        }
        
        public static IObservable<WebViewEvent> OpenProfileViewAsObservable()
        {
            return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.Profile, null);
        }

        public static IObservable<WebViewEvent> OpenSupportViewAsObservable()
        {
            return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.Support, null);
        }

        public static IObservable<WebViewEvent> OpenInquiryViewAsObservable()
        {
            return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.Inquiry, null);
        }

        public static IObservable<WebViewEvent> OpenSettingsViewAsObservable()
        {
            return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.Settings, null);
        }

        public static IObservable<WebViewEvent> OpenInviteViewAsObservable()
        {
            return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.Invite, null);
        }

        public static IObservable<WebViewEvent> OpenPaymentViewAsObservable(Payment payment)
        {
            if (payment == null)
            {
                throw new ArgumentNullException("payment");
            }
            // An empty URL is rejected with the same exception type as a null payment, before any
            // web view opens.
            if (string.IsNullOrEmpty(payment.transactionUrl))
            {
                throw new ArgumentNullException("payment.transactionUrl must not be Null or Empty");
            }
            return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.Payment, payment.transactionUrl);
        }

        public static IObservable<WebViewEvent> OpenChargePointViewAsObservable()
        {
            return nativeBridge.OpenWebViewAsObservable(WebViewPageKind.Point, null);
        }
        
        public static void OpenGameStore()
        {
            nativeBridge.OpenGameStore();
        }
        
        public static void OpenMyGames()
        {
            nativeBridge.OpenMyGames();
        }
        
        public static void OpenInfomation()
        {
            nativeBridge.OpenInformation();
        }
        
        public static void OpenTermsOfServiceView()
        {
            nativeBridge.OpenTermsOfServiceView();
        }
        
        public static void OpenUpgradeDialogForGuest()
        {
            nativeBridge.OpenUpgradeDialogForGuest();
        }
        
        /// <summary>
        /// オファーウォールをダイアログ表示する
        /// </summary>
        public static void OpenOfferWallAsDialog()
        {
            nativeBridge.OpenOfferWallAsDialog();
        }

        /// <summary>
        /// オファーウォールをフルスクリーン表示する
        /// </summary>
        public static void OpenOfferWallAsFullScreen()
        {
            nativeBridge.OpenOfferWallAsFullScreen();
        }

        public static IObservable<Incentive> GetIncentiveAsObservable()
        {
            // Runs three calls in sequence: fetch a conversion, set the incentive by its
            // conversion_id, then fetch incentives for the same app and user. Each step runs once
            // per item the step before it emits.
            return
                DxpApi.GetConversionAsObservable(settings.appId, loginInfo.userId)
                    .SelectMany(it => DxpApi.SetIncentiveAsObservable(it.conversion_id))
                    .SelectMany(it => DxpApi.GetIncentiveAsObservable(settings.appId, loginInfo.userId))
                    .SelectMany(it =>
                    {
                        // Emits only the first data record; with no data the stream completes
                        // without a value.
                        if (it.data == null || it.data.Length == 0) { return Observable.Empty<Incentive>(); }
                        var data = it.data.First();
                        return Observable.Return(new Incentive { UserId = data.userId, FromAppId = data.fromAppId });
                    })
                    .Catch((DxpException ex) =>
                        {
                            // Error code 906003 ends the stream empty, as in the no-data case; any
                            // other DxpException is passed on.
                            switch (ex.ErrorCode)
                            {
                                case "906003": return Observable.Empty<Incentive>();
                                default: return Observable.Throw<Incentive>(ex);
                            }
                        });
        }


        internal static LoginInfo loginInfo
        {
            get
            {
                // Caches the bridge value on first read; if the bridge also gives null, reading
                // Value throws InvalidOperationException.
                _loginInfo = _loginInfo ?? nativeBridge.loginInfo;
                return _loginInfo.Value;
            }
            private set { _loginInfo = value; }
        }

        internal static void UpdateSecurityToken(SecurityToken securityToken)
        {
            var info = loginInfo;
            // Keeps the userId, exploitId and access token and replaces only the security token;
            // the first read of loginInfo has already filled the cache.
            _loginInfo = new LoginInfo(info.userId, loginInfo.exploitId, loginInfo.accessToken, securityToken);
        }

        public static SdkSettings settings
        {
            get
            {
                // A null from the bridge is not cached, so the bridge is asked again on the next
                // read.
                if (_settings == null)
                {
                    _settings = nativeBridge.settings;
                }
                return _settings;
            }
        }

        internal static SocialApiInfo socialApiPath
        {
            get { return nativeBridge.socialApiInfo; }
        }

        internal static INativePlugin nativeBridge {
			// Always the Android plugin, whatever the runtime platform.
			get { return AndroidNativePlugin.instance; }
        }

        private static void InitializeLogger()
        {
            // Plain Log entries pass only with sandbox or non-product settings; warnings, errors
            // and other types always pass. Each message gets a fixed prefix before it goes to
            // Unity's console.
            Logger.logStream
                .Where(x => x.LogType != LogType.Log || settings.IsSandbox() || !settings.IsProduct())
                .Select(x => new LogEntry(x.LoggerName, x.LogType, x.Timestamp, "[TORVATRA SDK Plugin]: " + x.Message, x.Context, x.Exception, x.StackTrace, x.State))
                .LogToUnityDebug();
        }

        private static void InitializeIfNeeded()
        {
            // Later calls find the flag set and do nothing; JSON mapping is configured before the
            // logger and the native plugin start.
            if (!_initialized) {
                JsonMapperSettings.Initialize();
                InitializeLogger();
                AndroidNativePlugin.Initialize();
            }
            _initialized = true;
        }
    }
}

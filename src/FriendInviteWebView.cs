/*
 * Shows the friend invite page in a UniWebView and hands messages sent from the page to UrlScheme.
 * Awake builds the URL from the saved user ID, clears the web view cache and configures the view;
 * OnEnable subscribes to messages and load completion and starts the load, so each time the object
 * is enabled the page is loaded again. OnDisable unsubscribes and hides the view.
 */
using UnityEngine;
using System.Security.Policy;

public class FriendInviteWebView : SingletonMonoBehaviourFast<FriendInviteWebView> {

    private UniWebView _webView;
    private bool onScheme;

    // Use this for initialization
    void Awake()
    {
        _webView = gameObject.AddComponent<UniWebView>();
        string url = ApiData.GetWebviewDataURL("API_WEBVIEW_INVITE_URI");
        Api.UserDeviceEntity.UserDevice uDevice = Extention.CommonPlayerPrefs.CommonLoad<Api.UserDeviceEntity.UserDevice>("user_device");
        var loadUrl = url.Replace("{0}", uDevice.user_id);
        _webView.url = loadUrl;
        //クッキーを全削除→ログインIDが使いまわされてる
        _webView.CleanCache();
        _webView.SetShowSpinnerWhenLoading(false);
        _webView.backButtonEnable = false;
        _webView.autoShowWhenLoadComplete = true;
        _webView.immersiveMode = false;
        var insetsParam = WebviewLayout.GetInsetsWebview(0.03f, 0.03f, 0.12f);
        _webView.insets = new UniWebViewEdgeInsets((int)insetsParam.top, (int)insetsParam.side, (int)insetsParam.bottom, (int)insetsParam.side);
        _webView.SetTransparentBackground(true);
    }

    void OnEnable()
    {
        _webView.OnReceivedMessage += OnReceivedMessage;
        _webView.OnLoadComplete += OnLoadComplete;    // ロード完了時
        _webView.Load();
    }

    void OnDisable()
    {
        _webView.OnReceivedMessage -= OnReceivedMessage;
        _webView.OnLoadComplete -= OnLoadComplete;
        _webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            _webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
        }
        else
        {
            _webView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
        }
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        // A failed load is replaced by an empty page.
        if (!success)
        {
            string html =
                @"<html><body><font color='#ffffff'></font></body></html>";
            _webView.LoadHTMLString(html, string.Empty);
        }
    }

    public void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
    {
        // onScheme guards against re-entry: a message arriving while UrlScheme.scheme is still
        // running on this call path is dropped rather than handled twice.
        if (!onScheme)
        {
            onScheme = true;
            UrlScheme.scheme(message);     //スキーム読み取り
            onScheme = false;
        }
    }
}

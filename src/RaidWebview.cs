/*
 * Shows the raid page in a UniWebView that is created on the first OnEnable. Every enable adds a
 * loading overlay and reloads the URL built from the stored user id. OnDisable hides the view, and
 * OnLoadComplete removes the overlay and replaces a failed page with empty HTML.
 */
using UnityEngine;

/// <summary>
/// レイドのWebview。RaidBossButtonManager がこのオブジェクトを表示するたびにページを読み込み、非表示で隠す
/// </summary>
public class RaidWebview : MonoBehaviour {

    private UniWebView _webView;
    private GameObject _loadObj;

    public GameObject loadingObj
    {
        get
        {
            return this._loadObj;
        }
    }

    void OnEnable()
    {
        // The null check keeps a single view and a single OnLoadComplete handler however many
        // times the object is enabled.
        if (_webView == null)
        {
            _webView = gameObject.AddComponent<UniWebView>();
            _webView.SetShowSpinnerWhenLoading(false);
            _webView.backButtonEnable = false;
            _webView.autoShowWhenLoadComplete = true;
            _webView.immersiveMode = false;
            var insetsParam = WebviewLayout.GetInsetsWebview(0.03f, 0.03f, 0.12f);
            _webView.insets = new UniWebViewEdgeInsets((int)insetsParam.top, (int)insetsParam.side, (int)insetsParam.bottom, (int)insetsParam.side);
            _webView.SetTransparentBackground(true);
            _webView.OnLoadComplete += OnLoadComplete;
        }
        var uDevice = Extention.CommonPlayerPrefs.CommonLoad<Api.UserDeviceEntity.UserDevice>("user_device");
        _loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
        _loadObj.transform.localPosition = new Vector3(0, -20, 0);
        // The URL is rebuilt on each enable, so a changed user_device record is used the next
        // time.
        _webView.url = ApiData.GetWebviewDataURL("API_WEBVIEW_RAID_URI").Replace("{0}", uDevice.user_id);
        _webView.Load();
    }

    void OnDisable()
    {
        _webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        Destroy(_loadObj);
        if (!success)
        {
            string html =
                @"<html><body><font color='#ffffff'></font></body></html>";
            _webView.LoadHTMLString(html, string.Empty);
        }
    }
}

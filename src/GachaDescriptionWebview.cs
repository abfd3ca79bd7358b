/*
 * Shows a web page in a UniWebView attached to this object. Awake creates and configures the view
 * once. Each OnEnable puts up a loading overlay and loads the URL that PageUrl builds for the
 * stored user. OnLoadComplete removes the overlay. Subclasses change only the address, by
 * overriding PageUrl.
 */
using UnityEngine;

/// <summary>
/// ガチャ説明ページのWebView。ページ（02_GachaDescription）が開かれると読み込む。
/// 閉じる時は GachaButtonManager が loadingObj を消して WebView を隠す。
/// </summary>
public class GachaDescriptionWebview : MonoBehaviour {

    private UniWebView _webView;
    private GameObject _loadObj;

    public GameObject loadingObj
    {
        get
        {
            return this._loadObj;
        }
    }

    void Awake()
    {
        _webView = gameObject.AddComponent<UniWebView>();
        _webView.SetShowSpinnerWhenLoading(false);
        _webView.backButtonEnable = false;
        // The view shows itself once loading finishes, so no code here calls Show.
        _webView.autoShowWhenLoadComplete = true;
        _webView.immersiveMode = false;
        _webView.SetTransparentBackground(true);
        _webView.OnLoadComplete += OnLoadComplete;
    }

    /// <summary>
    /// 読み込むページ（{0}=user_id）
    /// </summary>
    protected virtual string PageUrl(string userId)
    {
        return ApiData.GetWebviewDataURL("API_WEBVIEW_GACHA_DESCRIPTION_URI").Replace("{0}", userId);
    }

    void OnEnable()
    {
        var uDevice = Extention.CommonPlayerPrefs.CommonLoad<Api.UserDeviceEntity.UserDevice>("user_device");
        var loadUrl = PageUrl(uDevice.user_id);
        Debug.Log("loadUrl : " + loadUrl);
        _loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
        _loadObj.transform.localPosition = new Vector3(0, -20, 0);
        _webView.Load(loadUrl);
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        // The overlay is destroyed whether or not the load succeeded; on failure an empty HTML
        // page replaces the failed one.
        Destroy(_loadObj);
        if (!success)
        {
            string html =
                @"<html><body><font color='#ffffff'></font></body></html>";
            _webView.LoadHTMLString(html, string.Empty);
        }
    }
}

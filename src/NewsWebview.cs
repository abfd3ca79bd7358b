/*
 * Keeps one UniWebView per object. Awake builds the top URL once from the stored user id and the
 * key in UrlKey, and sets the view's insets from WebviewLayout. Every OnEnable shows a loading
 * overlay and reloads the top page, and OnDisable hides the view. OnLoadComplete clears the
 * overlay and, when a quest webview exists, tells it whether a page other than the top is showing.
 */
using UnityEngine;

/// <summary>
/// お知らせのWebview。パネルが開くたびに設定のURL（{0}=user_id）を読み込み、
/// トップ以外のページを開いている間は戻るボタンを出す
/// </summary>
public class NewsWebview : MonoBehaviour {

    private UniWebView _webView;
    private string _topUrl;
    private GameObject _loadObj;

    public GameObject loadingObj
    {
        get
        {
            return this._loadObj;
        }
    }

    /// <summary>
    /// 読み込むページの設定キー
    /// </summary>
    protected virtual string UrlKey { get { return "API_WEBVIEW_NEWS_URI"; } }

    void Awake()
    {
        Api.UserDeviceEntity.UserDevice uDevice = Extention.CommonPlayerPrefs.CommonLoad<Api.UserDeviceEntity.UserDevice>("user_device");
        // UrlKey is virtual and is read here in Awake, so a subclass's key applies from the first
        // load.
        _topUrl = ApiData.GetWebviewDataURL(UrlKey).Replace("{0}", uDevice.user_id);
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

    void OnEnable()
    {
        // 全ブラウザ共有
        _loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
        _loadObj.transform.localPosition = new Vector3(0, -20, 0);
        _webView.Load(_topUrl);
    }

    void OnDisable()
    {
        _webView.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
    }

    void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        Destroy(_loadObj);
        // The title's help (01_Start) has no quest webview whose back button to place.
        if (SingletonMonoBehaviourFast<ViewLogic.QuestWebview>.Instance != null)
        {
            // Any URL not exactly equal to _topUrl counts as a sub page and turns the back button
            // on.
            SingletonMonoBehaviourFast<ViewLogic.QuestWebview>.Instance.ButtonPossition(webView.url != _topUrl);
        }
        if (!success)
        {
            string html =
                @"<html><body><font color='#ffffff'></font></body></html>";
            _webView.LoadHTMLString(html, string.Empty);
        }
    }

    /// <summary>
    /// [ボタン]トップページに戻る
    /// </summary>
    public void OnGoBack()
    {
        // Reloads the top URL; when that load completes, the url matches _topUrl and the back
        // button flag goes back to false.
        _webView.Load(_topUrl);
    }
}

/*
 * Shows the battle arena web page in a UniWebView over the game screen. Awake builds and
 * configures the view and reads the base URL and saved device data; Init must be called afterwards
 * to substitute the user ID, show a loading object and start the load. When loading completes the
 * loading object is destroyed, and a failed load is replaced by a blank page; the view is hidden
 * on disable and while the app is paused.
 */
using UnityEngine;
using System.Security.Policy;

public class BattleArenaWebview : SingletonMonoBehaviourFast<BattleArenaWebview> {

    private UniWebView _webView;
    private string _baseUrl;
    private Api.UserDeviceEntity.UserDevice uDevice;
    private GameObject _loadObj;

    public GameObject loadingObj
    {
        get
        {
            return this._loadObj;
        }
        set
        {
            this._loadObj = value;
        }
    }

    void Awake()
    {
        _baseUrl = ApiData.GetWebviewDataURL("API_WEBVIEW_BATTLE_ARENA_URI");
        uDevice = Extention.CommonPlayerPrefs.CommonLoad<Api.UserDeviceEntity.UserDevice>("user_device");
        _webView = gameObject.AddComponent<UniWebView>();
        _webView.SetShowSpinnerWhenLoading(false);
        _webView.backButtonEnable = false;
        _webView.autoShowWhenLoadComplete = true;
        _webView.immersiveMode = false;
        var insetsParam = WebviewLayout.GetInsetsWebview(0.03f, 0.03f, 0.12f);
        _webView.insets = new UniWebViewEdgeInsets((int)insetsParam.top, (int)insetsParam.side, (int)insetsParam.bottom, (int)insetsParam.side);
        _webView.SetTransparentBackground(true);
    }
    
    public void Init()
    {
        // The base URL holds a {0} placeholder for the user ID taken from the saved device data,
        // so Awake must already have run.
        var loadUrl = _baseUrl.Replace("{0}", this.uDevice.user_id);
        Debug.Log("loadUrl : " + loadUrl);
        // 全ブラウザ共有
        _loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero ,Quaternion.identity) as GameObject;
        _loadObj.transform.localPosition = new Vector3(0, -20, 0);
        _webView.url = loadUrl;
        _webView.OnLoadComplete += OnLoadComplete;
        _webView.Load();
    }

    void OnDisable()
    {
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
        Destroy(_loadObj);
        if (!success)
        {
            Debug.Log("load error");
            // A failed load shows an empty HTML page instead of the browser's error page; with the
            // transparent background set in Awake, the view looks blank.
            string html =
                @"<html><body><font color='#ffffff'></font></body></html>";
            _webView.LoadHTMLString(html, string.Empty);
        }
    }
}

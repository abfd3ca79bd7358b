/// <summary>
/// ヘルプのWebview。お知らせと同じ動きで、読み込むページだけが違う
/// </summary>
public class HelpWebview : NewsWebview {

    /// <summary>
    /// NewsWebview reads this key in Awake to build its top URL.
    /// </summary>
    protected override string UrlKey { get { return "API_WEBVIEW_HELP_URI"; } }
}

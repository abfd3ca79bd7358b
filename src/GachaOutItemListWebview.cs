/// <summary>
/// ガチャ出現率ページのWebView。説明ページと同じ動きで、選ばれたガチャグループの出現率を読み込む。
/// </summary>
public class GachaOutItemListWebview : GachaDescriptionWebview {

    protected override string PageUrl(string userId)
    {
        // {0} is filled with the user id, and {1} with the gacha group id that GachaButtonManager
        // holds when the object is enabled.
        return ApiData.GetWebviewDataURL("API_WEBVIEW_GACHA_OUT_ITEM_LIST_URI").Replace("{0}", userId).Replace("{1}", ButtonManager.GachaButtonManager.gachaGroupId);
    }
}

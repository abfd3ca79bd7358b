/// <summary>
/// Webviewの余白。画面の高さ・幅に対する割合をピクセルにする
/// </summary>
public static class WebviewLayout
{
	public struct Insets
	{
		public float top;
		public float side;
		public float bottom;
	}

	/// <summary>
	/// Each argument is a fraction; top and bottom scale the screen height, side the width, e.g.
	/// top 0.1 at height 1920 gives 192.
	/// </summary>
	public static Insets GetInsetsWebview(float top, float side, float bottom)
	{
		Insets insets = new Insets();
		insets.top = UniWebViewHelper.screenHeight * top;
		insets.side = UniWebViewHelper.screenWidth * side;
		insets.bottom = UniWebViewHelper.screenHeight * bottom;
		return insets;
	}
}

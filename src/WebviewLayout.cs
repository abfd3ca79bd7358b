using UnityEngine;

/// <summary>
/// Webviewの余白。画面の高さ・幅に対する割合から、上・左右・下の余白（px）を求める
/// </summary>
public class WebviewLayout
{
	public float top;
	public float side;
	public float bottom;

	public static WebviewLayout GetInsetsWebview(float topRate, float sideRate, float bottomRate)
	{
		WebviewLayout insets = new WebviewLayout();
		insets.top = Screen.height * topRate;
		insets.side = Screen.width * sideRate;
		insets.bottom = Screen.height * bottomRate;
		return insets;
	}
}

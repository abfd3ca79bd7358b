// Stand-in for NGUI's widgets (UIWidget, UIBasicSprite, UISprite, UILabel, UITexture): each keeps the values
// the game gives it (text, sprite name, texture, colour, alpha, size, depth, pivot, flip). Nothing is drawn;
// the host reads these values to show what a screen holds.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Center, Right }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public Pivot pivot = Pivot.Center;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = Mathf.Clamp01(value); color = c; }
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Flip { Nothing, Horizontally, Both }

	public Flip flip = Flip.Nothing;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture;
	public Material material;
}

public class UILabel : UIWidget
{
	string mText = "";

	public int fontSize = 16;
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);
	/// <summary>0: as many lines as the text needs.</summary>
	public int maxLineCount;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

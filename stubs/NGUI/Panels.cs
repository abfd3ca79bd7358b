// Stand-in for NGUI's panels and layout: UIPanel (alpha, clip offset, view size), UIScrollView and
// UIDragScrollView, SpringPanel (moves its panel toward a target over frames, then stops), UIGrid (lays its
// children out in cells when enabled, then disables itself) and UISlider (a value from 0 to 1).
// Nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;

	public Vector2 clipOffset;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	/// <summary>No clip region is drawn here, so the panel sees the whole screen.</summary>
	public Vector2 GetViewSize() { return new Vector2(Screen.width, Screen.height); }
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Scrolls to the relative place (0..1 on each axis) in the content. The content's extent is not
	/// measured here, so the panel goes back to its start: position and clip offset at the origin.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		transform.localPosition = Vector3.zero;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = Vector2.zero;
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

/// <summary>Moves its panel's position toward target each frame (the clip offset follows, so the view
/// scrolls); when there, it stops and disables itself.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
		transform.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= (Vector2)(after - before);
	}
}

/// <summary>Lays out its active children in one row (Horizontal) or one column (Vertical) of cells, at its
/// first frame and whenever it is enabled again; then it disables itself.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Update()
	{
		Reposition();
		enabled = false;
	}

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * i, 0f, z) : new Vector3(0f, -cellHeight * i, z);
			i++;
		}
	}
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

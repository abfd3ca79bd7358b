// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenAlpha, TweenRotation, TweenScale) and the
// AnimationOrTween direction: an enabled tween waits its delay, then moves its value from `from` to `to`
// over `duration` seconds of frame time, one step each Update, and at the end disables itself and runs its
// onFinished delegates.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Forward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	Direction mDirection = Direction.Forward;
	float mFactor;
	bool mStarted;
	float mStartTime;

	/// <summary>Sets the tweened value at factor f (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float f);

	void Update()
	{
		if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
		if (Time.time < mStartTime) return;
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + step * (int)mDirection);
		OnUpdate(mFactor);
		if (mFactor == (mDirection == Direction.Forward ? 1f : 0f))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void Play(bool forward)
	{
		mDirection = forward ? Direction.Forward : Direction.Reverse;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	/// <summary>Goes back to the start of the current direction; the delay counts again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection == Direction.Forward ? 0f : 1f;
		OnUpdate(mFactor);
	}

	/// <summary>Gets or adds the tween on go and starts it afresh, keeping its delay.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.mDirection = Direction.Forward;
		tween.mStarted = false;
		tween.mFactor = 0f;
		tween.enabled = true;
		return tween;
	}

	/// <summary>A tween of no duration ends at once.</summary>
	protected void EndIfInstant()
	{
		if (duration > 0f) return;
		OnUpdate(1f);
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate(float f) { value = Vector3.LerpUnclamped(from, to, f); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 position)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = tween.value;
		tween.to = position;
		tween.EndIfInstant();
		return tween;
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate(float f) { value = Quaternion.Euler(Vector3.LerpUnclamped(from, to, f)); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate(float f) { value = Vector3.LerpUnclamped(from, to, f); }
}

/// <summary>Fades the widget on this object, else its panel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	public float value
	{
		get
		{
			UIWidget[] w = GetComponents<UIWidget>();
			if (w.Length > 0) return w[0].alpha;
			UIPanel[] p = GetComponents<UIPanel>();
			return p.Length > 0 ? p[0].alpha : mAlpha;
		}
		set
		{
			mAlpha = value;
			foreach (UIWidget w in GetComponents<UIWidget>()) w.alpha = value;
			foreach (UIPanel p in GetComponents<UIPanel>()) p.alpha = value;
		}
	}

	protected override void OnUpdate(float f) { value = Mathf.LerpUnclamped(from, to, f); }
}

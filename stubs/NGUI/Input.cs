// Stand-in for NGUI's input side: UICamera (touches become OnPress / OnClick messages on the touched object),
// UIButton (runs its onClick EventDelegates), UIButtonMessage (sends its functionName to its target),
// UIButtonActivate (sets its target active or inactive), EventDelegate (a target behaviour and method name, or a
// callback) and UIInput (a text field that keeps its value and shows it on its label). Nothing is drawn; the
// host's taps and typing come in through UICamera.Tap and UIInput.TypeAndSubmit.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>How long the host's finger stays down on a tap, in seconds.</summary>
	public const float TapTime = 0.15f;

	static MonoBehaviour touches;

	/// <summary>
	/// Host: a finger touches the object and lifts from it TapTime later. As NGUI does, the object gets
	/// OnPress(true) now, then OnPress(false) and OnClick when the finger lifts (while it is still active).
	/// An object whose colliders are all disabled cannot be touched. Returns whether the touch reached it.
	/// A long press holds the finger down for hold seconds.
	/// </summary>
	public static bool Tap(GameObject target, float hold = TapTime)
	{
		if (target == null || !target.activeInHierarchy || !Touchable(target)) return false;
		if (touches == null)
		{
			GameObject go = new GameObject("UICamera touches");
			DontDestroyOnLoad(go);
			touches = go.AddComponent<Touches>();
		}
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		touches.StartCoroutine(Release(target, hold));
		return true;
	}

	static IEnumerator Release(GameObject target, float hold)
	{
		yield return new WaitForSeconds(hold);
		if (target == null || !target.activeInHierarchy) yield break;
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		if (target.activeInHierarchy) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	class Touches : MonoBehaviour { }

	static bool Touchable(GameObject go)
	{
		// The object's own colliders (asking a placeholder for them would add new ones).
		Collider[] c = go.GetComponents(typeof(Collider)).Cast<Collider>().ToArray();
		Collider2D[] c2 = go.GetComponents(typeof(Collider2D)).Cast<Collider2D>().ToArray();
		return c.Length + c2.Length == 0 || c.Any(x => x.enabled) || c2.Any(x => x.enabled);
	}
}

public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
		else if (target != null && !string.IsNullOrEmpty(methodName)) Engine.Invoke(target, methodName, null, false);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public GameObject tweenTarget;
	Color mDefaultColor = Color.white;

	/// <summary>The colour of the tween target's widget when the button is not touched.</summary>
	public Color defaultColor
	{
		get { return mDefaultColor; }
		set
		{
			mDefaultColor = value;
			UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
			if (w != null) w.color = value;
		}
	}

	void Awake() { if (tweenTarget == null) tweenTarget = gameObject; }

	void OnClick()
	{
		if (!enabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick() { if (target != null) target.SetActive(state); }
}

public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onChange or onSubmit is running.</summary>
	public static UIInput current;

	UILabel mLabel;
	string mValue = "";

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	/// <summary>The label that shows the text: the one set, else the first in this object's children.</summary>
	public UILabel label
	{
		get { if (mLabel == null) mLabel = GetComponentInChildren<UILabel>(); return mLabel; }
		set { mLabel = value; }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			Run(onChange);
		}
	}

	void Run(List<EventDelegate> list)
	{
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = null; }
	}

	/// <summary>Host: the user types text into the input on this object (or in its children) and submits it.</summary>
	public static bool TypeAndSubmit(GameObject target, string text)
	{
		if (target == null || !target.activeInHierarchy) return false;
		UIInput input = target.GetComponentInChildren<UIInput>();
		if (input == null) return false;
		input.value = text;
		input.Run(input.onSubmit);
		return true;
	}
}

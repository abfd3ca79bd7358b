// Stand-in for FingerGestures: the gestures (tap, long press, swipe, drag) and their recognizers' messages.
// The recognizers are set up in scenes that are not written, each naming the handler it calls, so a gesture
// goes to every handler that takes it: each method of a MonoBehaviour on an active object whose one parameter
// is that gesture. Selection is the touched object, as the handler's ScreenRaycaster sees it: none when that
// raycaster is disabled or the object's colliders are all disabled. While every FingerGestures component in
// the scene is disabled, no gesture is recognized. The host delivers gestures through the static entries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

public enum GestureRecognitionState { Started, InProgress, Ended }

public class Gesture
{
	public GestureRecognitionState State = GestureRecognitionState.Ended;
	/// <summary>The object under the finger now, and where the gesture started.</summary>
	public GameObject Selection;
	public GameObject StartSelection;
	/// <summary>Seconds since the finger went down.</summary>
	public float ElapsedTime;
}

public class TapGesture : Gesture { }
public class LongPressGesture : Gesture { }
public class SwipeGesture : Gesture { public FingerGestures.SwipeDirection Direction; }
public class DragGesture : Gesture { public Vector2 DeltaMove; public Vector2 TotalMove; }

public class ScreenRaycaster : MonoBehaviour
{
	public Camera[] Cameras = new Camera[1];
}

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection { Right, Left, Up, Down }

	/// <summary>How long the host's finger stays down for each gesture, in seconds.</summary>
	public const float TapTime = 0.15f, LongPressTime = 1f, SwipeTime = 0.2f;

	/// <summary>Host: a short tap on target.</summary>
	public static bool Tap(GameObject target) { return Deliver(new TapGesture { ElapsedTime = TapTime }, target); }

	/// <summary>Host: the finger rests on target, then lifts.</summary>
	public static bool LongPress(GameObject target) { return Deliver(new LongPressGesture { ElapsedTime = LongPressTime }, target); }

	/// <summary>Host: a swipe starting on target.</summary>
	public static bool Swipe(GameObject target, SwipeDirection direction)
	{
		return Deliver(new SwipeGesture { Direction = direction, ElapsedTime = SwipeTime }, target);
	}

	/// <summary>Host: a drag from target by move (screen pixels): Started, InProgress with the whole move, Ended.</summary>
	public static bool Drag(GameObject target, Vector2 move)
	{
		return Deliver(new DragGesture { State = GestureRecognitionState.Started }, target)
			&& Deliver(new DragGesture { State = GestureRecognitionState.InProgress, DeltaMove = move, TotalMove = move }, target)
			&& Deliver(new DragGesture { State = GestureRecognitionState.Ended, TotalMove = move }, target);
	}

	static readonly Dictionary<KeyValuePair<Type, Type>, MethodInfo[]> handlers = new Dictionary<KeyValuePair<Type, Type>, MethodInfo[]>();

	static MethodInfo[] HandlersOf(Type type, Type gesture)
	{
		var key = new KeyValuePair<Type, Type>(type, gesture);
		MethodInfo[] found;
		if (handlers.TryGetValue(key, out found)) return found;
		List<MethodInfo> list = new List<MethodInfo>();
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 1 && p[0].ParameterType == gesture && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			}
		return handlers[key] = list.ToArray();
	}

	static bool Touchable(GameObject go)
	{
		// The object's own colliders (asking a placeholder for them would add new ones).
		Collider[] c = go.GetComponents(typeof(Collider)).Cast<Collider>().ToArray();
		Collider2D[] c2 = go.GetComponents(typeof(Collider2D)).Cast<Collider2D>().ToArray();
		return c.Length + c2.Length == 0 || c.Any(x => x.enabled) || c2.Any(x => x.enabled);
	}

	/// <summary>Gives the gesture to every handler in the scene; false when gestures are off or target is not there.</summary>
	static bool Deliver(Gesture gesture, GameObject target)
	{
		if (target == null || !target.activeInHierarchy) return false;
		FingerGestures[] all = FindObjectsOfType<FingerGestures>();
		if (all.Length > 0 && !all.Any(f => f.enabled)) return false;
		bool touchable = Touchable(target);
		foreach (GameObject go in Engine.ActiveObjects())
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
			{
				MethodInfo[] ms = HandlersOf(b.GetType(), gesture.GetType());
				if (ms.Length == 0) continue;
				bool sees = touchable && !go.GetComponents<ScreenRaycaster>().Any(r => !r.enabled);
				gesture.Selection = gesture.StartSelection = sees ? target : null;
				foreach (MethodInfo m in ms)
				{
					if (!b || !go.activeInHierarchy) break;
					try { m.Invoke(b, new object[] { gesture }); }
					catch (Exception e) { Engine.Exception(b.GetType().Name + "." + m.Name, e); }
				}
			}
		return true;
	}
}

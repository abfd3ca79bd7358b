// Stand-in for Unity's runtime services: coroutine yield instructions, Time, Application, Screen, Input,
// Debug, PlayerPrefs (kept in a file under Application.persistentDataPath), Resources, QualitySettings,
// SystemInfo and Random. Values are kept; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StandIn;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Engine.CoroutineState state;
		internal Coroutine(Engine.CoroutineState s) { state = s; }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		/// <summary>
		/// Counts against Engine.Time, the same clock Time.time reads here; Unity's
		/// WaitForSecondsRealtime uses real time, unaffected by the time scale.
		/// </summary>
		public WaitForSecondsRealtime(float time) { until = Engine.Time + time; }
		public override bool keepWaiting { get { return Engine.Time < until; } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
		public static float time { get { return Engine.Time; } }
	}

	public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static string loadedLevelName { get { return Engine.LoadedScene; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get; set; } = "1.0.0";
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string persistentDataPath { get { return Path.Combine(Engine.DataFolder, "Documents"); } }
		public static string streamingAssetsPath { get { return Path.Combine(Engine.DataFolder, "StreamingAssets"); } }

		public static void LoadLevel(string name) { Engine.LoadScene(name); }
		public static void Quit() { Engine.Report("quit"); Engine.QuitRequested = true; }
		/// <summary>
		/// Only reports the URL; nothing is opened, unlike Unity.
		/// </summary>
		public static void OpenURL(string url) { Engine.Report("open url " + url); }
	}

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here and fixed at these sizes; in Unity width and height are read-only and
		/// report the real display.
		/// </summary>
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 1136;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	/// <summary>Input: the host's taps are seen as a press in one frame and a release in the next.</summary>
	public static class Input
	{
		static readonly Queue<int> pending = new Queue<int>(); // 1 press, 2 release
		static int phase;
		public static Vector3 mousePosition { get; set; }
		public static GameObject tappedObject { get; private set; }

		/// <summary>Host: a finger presses and lifts on the object, in the next two frames.</summary>
		public static void Tap(GameObject target) { tappedObject = target; pending.Enqueue(1); pending.Enqueue(2); }
		internal static void Clear() { pending.Clear(); phase = 0; tappedObject = null; }
		internal static void BeginFrame() { phase = pending.Count > 0 ? pending.Dequeue() : 0; }
		internal static void EndFrame() { if (phase == 2 && pending.Count == 0) tappedObject = null; }

		public static bool GetMouseButtonDown(int button) { return button == 0 && phase == 1; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && phase == 2; }
		public static int touchCount { get { return phase == 0 ? 0 : 1; } }
		/// <summary>
		/// The index is ignored and the phase is Ended whenever no press is pending, even when
		/// touchCount is 0; Unity throws for an index beyond its touches.
		/// </summary>
		public static Touch GetTouch(int index)
		{
			return new Touch { position = mousePosition, phase = phase == 1 ? TouchPhase.Began : TouchPhase.Ended, tapCount = 1 };
		}
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Engine.Trace((type == LogType.Log ? "" : type + ": ") + text);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Engine.Exception("LogException", exception); }
	}

	/// <summary>PlayerPrefs kept in a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		/// <summary>The game also writes prefs from download threads; one at a time.</summary>
		static readonly object gate = new object();

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null && loadedFrom == FilePath) return values;
				values = new Dictionary<string, string>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					b.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		/// <summary>
		/// Each set writes the whole file at once; Unity writes to disk only on Save or when the
		/// application quits.
		/// </summary>
		static void Set(string key, string value) { lock (gate) { Values[key] = value; Save(); } }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; lock (gate) return Values.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// A value set with SetString that parses as a number is returned here; Unity keeps ints
		/// and strings apart and gives the default.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { string v; int i; lock (gate) return Values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static bool HasKey(string key) { lock (gate) return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { lock (gate) if (Values.Remove(key)) Save(); }
		public static void Save()
		{
			lock (gate)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
				StringBuilder b = new StringBuilder();
				foreach (var kv in Values) b.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
				File.WriteAllText(FilePath, b.ToString(), Encoding.UTF8);
			}
		}
		internal static void Forget() { lock (gate) values = null; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path, null); }
		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return Engine.LoadResource(path, typeof(T)) as T; }
		/// <summary>
		/// Frees nothing and hands back an operation that is already done.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class QualitySettings
	{
		static int level = 3;
		public static void SetQualityLevel(int index) { level = index; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class SystemInfo
	{
		/// <summary>
		/// A fixed name, not the device's.
		/// </summary>
		public static string deviceModel { get { return "StandIn Phone"; } }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with a fixed number, so every run draws the same sequence; Unity's start seed
		/// differs from run to run.
		/// </summary>
		static System.Random rng = new System.Random(12345);
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type t) { }
		public RequireComponent(Type t, Type t2) { }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
}

// The engine stand-in's core: what Unity's player loop does, so that the game's code runs without Unity.
// It keeps every GameObject, calls the MonoBehaviour lifecycle by name, runs coroutines and deferred
// Destroy, loads scenes through a builder that the host (stubs/Player) gives, and makes blank placeholders
// for serialized fields that a scene or prefab would fill. Time advances a fixed 1/30 s a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		/// <summary>Placeholders made for a serialized array or list field.</summary>
		public const int PlaceholderArrayLength = 8;
		/// <summary>How deep placeholders fill the fields of placeholders' components.</summary>
		public const int PlaceholderMaxDepth = 4;
		/// <summary>Components of one type that a placeholder answers GetComponents with.</summary>
		public const int PlaceholderComponentCount = 2;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Behaviour> behaviours = new List<Behaviour>();
		static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
		static readonly List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static List<Component> awakeQueue;
		static string pendingScene;

		public static float Time;
		public static int FrameCount;
		public static string LoadedScene = "";
		/// <summary>Builds a scene's objects: the host's scene table.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Fills the prefab a Resources path names (the root given) and answers whether the host's table
		/// has it; a prefab it does not have is a blank placeholder.</summary>
		public static Func<string, GameObject, bool> PrefabBuilder;
		/// <summary>Debug.Log and exceptions go here.</summary>
		public static TextWriter Log = TextWriter.Null;
		/// <summary>What stand-ins report (a sound that plays, a page a webview loads): the host shows it.</summary>
		public static Action<string> Report = s => { };
		public static readonly List<string> Errors = new List<string>();
		/// <summary>The device's data folder: Documents (persistentDataPath) and Library lie in it.</summary>
		public static string DataFolder = Path.GetFullPath(Environment.GetEnvironmentVariable("PLAYER_DATA") ?? ".player-data");
		/// <summary>Set by Application.Quit or the player's quit command: the run ends.</summary>
		public static bool QuitRequested;
		/// <summary>Folders searched by Resources.Load for real files.</summary>
		public static readonly List<string> ResourceFolders = new List<string>();

		/// <summary>Forgets every object and all state: a new run.</summary>
		public static void Reset()
		{
			// The last run's objects are gone: a reference the game's statics still hold reads as destroyed.
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); assets.Clear();
			awakeQueue = null; pendingScene = null; Time = 0; FrameCount = 0; LoadedScene = ""; Errors.Clear(); QuitRequested = false;
			Input.Clear();
			// Every run starts from this same seed, so random values repeat from one run to the
			// next; Unity seeds its generator differently at each start.
			UnityEngine.Random.InitState(12345);
			PlayerPrefs.Forget();
		}

		/// <summary>Writes a line to Log; Debug.Log is called from the game's download threads too.</summary>
		public static void Trace(string message) { lock (Log) Log.WriteLine(message); }
		public static void Exception(string where, Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string text = "Exception in " + where + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(text);
			Trace(text);
			Report("! " + where + ": " + e.GetType().Name + ": " + e.Message);
		}

		// ---- objects ----
		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed).ToArray(); }
		public static IEnumerable<GameObject> ActiveObjects() { return objects.Where(o => o.activeInHierarchy).ToArray(); }

		internal static Transform TransformOf(Object o)
		{
			if (o is GameObject) return ((GameObject)o).transform;
			if (o is Component) return ((Component)o).transform;
			return null;
		}

		public static Component AddComponent(GameObject go, Type type)
		{
			if (type.IsAbstract || type.IsInterface) { Debug.LogError("AddComponent: " + type.Name + " is abstract"); return null; }
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(go);
			go.components.Add(c);
			if (c is Behaviour) behaviours.Add((Behaviour)c);
			InitSerialized(c, go.isPlaceholder || awakeQueue != null || go.transform.root.gameObject.isAsset);
			if (go.isPlaceholder) FillFields(c, go.placeholderDepth + 1);
			if (go.activeInHierarchy) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			if (awakeQueue != null) { awakeQueue.Add(c); return; }
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Call(c, "Awake");
			if (!c.destroyed && c is Behaviour && ((Behaviour)c)._enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		/// <summary>Builds objects whose Awake runs only when all are built, as a scene load does.</summary>
		public static void Build(Action build)
		{
			List<Component> outer = awakeQueue;
			awakeQueue = new List<Component>();
			try { build(); }
			finally
			{
				List<Component> queue = awakeQueue;
				awakeQueue = outer;
				foreach (Component c in queue) if (c.gameObject != null && c.gameObject.activeInHierarchy) Wake(c);
			}
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed) continue;
				if (nowActive) { if (!c.awoken) Wake(c); else if (c is Behaviour && ((Behaviour)c)._enabled) Call(c, "OnEnable"); }
				else
				{
					if (c.awoken && c is Behaviour && ((Behaviour)c)._enabled) Call(c, "OnDisable");
					if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
				}
			}
			foreach (Transform child in go.transform.Children())
				if (child.gameObject._activeSelf) ActivationChanged(child.gameObject, nowActive);
		}

		internal static void ParentChanged(GameObject go, bool before)
		{
			bool after = go.activeInHierarchy;
			if (before != after) ActivationChanged(go, after);
		}

		public static IEnumerable<Transform> Descendants(Transform t, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) yield break;
			yield return t;
			foreach (Transform c in t.Children())
				foreach (Transform d in Descendants(c, includeInactive)) yield return d;
		}

		internal static IEnumerable<Component> ComponentsInChildren(GameObject go, Type type, bool includeInactive)
		{
			foreach (Transform t in Descendants(go.transform, includeInactive || !go.activeInHierarchy))
				foreach (Component c in t.gameObject.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
		}

		internal static GameObject FindByName(string name)
		{
			if (name.StartsWith("/"))
			{
				string[] parts = name.Substring(1).Split(new[] { '/' }, 2);
				foreach (GameObject go in ActiveObjects())
					if (go.transform.parent == null && go.name == parts[0])
					{
						if (parts.Length == 1) return go;
						Transform t = go.transform.Find(parts[1], false);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			if (name.Contains("/"))
			{
				string[] parts = name.Split(new[] { '/' }, 2);
				foreach (GameObject go in ActiveObjects())
				{
					if (go.name != parts[0]) continue;
					Transform t = go.transform.Find(parts[1], false);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in ActiveObjects()) if (go.name == name) return go;
			return null;
		}

		internal static IEnumerable<GameObject> FindWithTag(string tag)
		{
			return ActiveObjects().Where(go => go.tag == tag);
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in ActiveObjects())
				foreach (Component c in go.components.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
		}

		internal static void KeepOnLoad(Object o)
		{
			Transform t = TransformOf(o);
			if (t != null) t.root.gameObject.keepOnLoad = true;
		}

		// ---- destroy ----
		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			destroyQueue.Add(new KeyValuePair<float, Object>(Time + delay, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			// A Transform given here destroys its whole GameObject, and an object that is neither
			// a GameObject nor a component is only marked destroyed; Unity refuses to destroy a
			// Transform and logs an error instead.
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				foreach (Transform child in go.transform.Children()) DestroyNow(child.gameObject);
				bool active = go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Transform) DestroyNow(((Transform)obj).gameObject);
			else if (obj is Component)
			{
				Component c = (Component)obj;
				DestroyComponent(c, c.gameObject != null && c.gameObject.activeInHierarchy);
				if (c.gameObject != null) c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (active && c.awoken && c is Behaviour && ((Behaviour)c)._enabled) Call(c, "OnDisable");
			if (c.awoken) Call(c, "OnDestroy");
			if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
			c.destroyed = true;
			if (c is Behaviour) behaviours.Remove((Behaviour)c);
		}

		// ---- calls by name ----
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		public static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && (args < 0 || x.GetParameters().Length == args));
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a lifecycle method by name; one that returns IEnumerator runs as a coroutine.</summary>
		public static bool Call(Component c, string method)
		{
			MethodInfo m = FindMethod(c.GetType(), method, 0);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, null);
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, method);
			}
			catch (Exception e) { Exception(c.GetType().Name + "." + method, e); }
			return true;
		}

		/// <summary>Calls a method by name with an argument when it takes one.</summary>
		public static bool Invoke(Component c, string method, object arg, bool hasArg)
		{
			MethodInfo m = hasArg ? FindMethod(c.GetType(), method, 1) : null;
			object[] args = null;
			if (m != null) args = new[] { arg };
			else
			{
				m = FindMethod(c.GetType(), method, 0);
				if (m == null)
				{
					m = FindMethod(c.GetType(), method, 1);
					if (m == null) return false;
					args = new[] { hasArg ? arg : DefaultOf(m.GetParameters()[0].ParameterType) };
				}
			}
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, method);
			}
			catch (Exception e) { Exception(c.GetType().Name + "." + method, e); }
			return true;
		}

		static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

		internal static void SendMessage(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
		{
			if (go == null) return;
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Invoke(c, method, value, hasValue)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		// ---- coroutines ----
		internal class CoroutineState
		{
			public MonoBehaviour owner;
			public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public IEnumerator root;
			public string method;
			public Coroutine handle;
			public object wait;
			public float until;
			public bool endOfFrame;
			public bool done;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			CoroutineState s = new CoroutineState { owner = owner, root = routine, method = method };
			s.handle = new Coroutine(s);
			s.stack.Push(routine);
			coroutines.Add(s);
			Advance(s);
			return s.handle;
		}

		static void Advance(CoroutineState s)
		{
			s.wait = null; s.endOfFrame = false; s.until = 0;
			while (!s.done)
			{
				IEnumerator top = s.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Exception(s.owner.GetType().Name + " coroutine " + (s.method ?? top.GetType().Name), e); Finish(s); return; }
				if (s.done) return;
				if (!moved)
				{
					s.stack.Pop();
					if (s.stack.Count == 0) { Finish(s); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { s.stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine)
				{
					if (((Coroutine)y).state.done) continue;
					s.wait = y; return;
				}
				if (y is WaitForSeconds) { s.until = Time + ((WaitForSeconds)y).seconds; s.wait = y; return; }
				if (y is WaitForEndOfFrame) { s.endOfFrame = true; return; }
				if (y is CustomYieldInstruction || y is WWW || y is AsyncOperation) { s.wait = y; return; }
				return; // null or any other value: the next frame
			}
		}

		static void Finish(CoroutineState s) { s.done = true; coroutines.Remove(s); }

		static bool Ready(CoroutineState s)
		{
			if (s.wait is Coroutine) return ((Coroutine)s.wait).state.done;
			if (s.wait is WaitForSeconds) return Time >= s.until;
			if (s.wait is CustomYieldInstruction) return !((CustomYieldInstruction)s.wait).keepWaiting;
			if (s.wait is WWW) return ((WWW)s.wait).isDone;
			if (s.wait is AsyncOperation) return ((AsyncOperation)s.wait).isDone;
			return true;
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (CoroutineState s in coroutines.ToArray()) if (ReferenceEquals(s.owner, owner)) Finish(s);
		}

		// ---- the frame ----
		/// <summary>Runs one frame: scene load, Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame, Destroy.</summary>
		public static void Step()
		{
			if (pendingScene != null) DoLoadScene();
			Input.BeginFrame();
			foreach (Behaviour b in behaviours.ToArray())
				if (!b.destroyed && !b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per frame here; Unity calls it zero or more times a
			// frame to keep pace with its fixed timestep.
			Each("FixedUpdate");
			Each("Update");
			// A coroutine started earlier in this same Step (in Start, FixedUpdate or Update) that
			// yielded null is already in this list and counts as Ready, so it resumes a second
			// time in its first frame; Unity resumes such a coroutine only after the next frame's
			// Update.
			foreach (CoroutineState s in coroutines.ToArray())
				if (!s.done && !s.endOfFrame && Ready(s)) Advance(s);
			Each("LateUpdate");
			foreach (CoroutineState s in coroutines.ToArray())
				if (!s.done && s.endOfFrame) Advance(s);
			foreach (var d in destroyQueue.ToArray())
				if (d.Key <= Time) { destroyQueue.Remove(d); DestroyNow(d.Value); }
			Input.EndFrame();
			Time += FrameTime;
			FrameCount++;
		}

		static void Each(string method)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (!b.destroyed && b.started && b.isActiveAndEnabled) Call(b, method);
		}

		// ---- scenes ----
		public static void LoadScene(string name) { pendingScene = name; }

		static void DoLoadScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.isAsset) DestroyNow(go);
			LoadedScene = name;
			Report("scene " + name);
			if (SceneBuilder != null) Build(() => SceneBuilder(name));
		}

		// ---- placeholders ----
		/// <summary>A blank object that stands for one a scene or prefab would hold.</summary>
		public static Transform NewPlaceholder(string name, Transform parent, int depth)
		{
			GameObject go = new GameObject(name) { isPlaceholder = true, placeholderDepth = depth };
			if (parent != null) go.transform.SetParent(parent, false);
			return go.transform;
		}

		/// <summary>As Unity's serializer does for a new component: null serialized strings, lists, arrays and, for
		/// one a scene or prefab holds (not one the code adds at run time), plain serializable objects of the game's
		/// fields become empty ones.</summary>
		static void InitSerialized(Component c, bool deserialized)
		{
			foreach (FieldInfo f in Fields(c.GetType(), typeof(MonoBehaviour)))
			{
				if (f.DeclaringType.Assembly == typeof(Object).Assembly || !Serialized(f) || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
				else if (deserialized && t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(t))
					f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		/// <summary>Gives each null serialized field of an engine-object type a placeholder named after it, but
		/// those named in set (fields the scene itself sets, or leaves empty).</summary>
		public static void FillFields(Component c, int depth, ICollection<string> set = null)
		{
			// Unity leaves an unassigned reference null; here it gets a blank object, and an empty
			// array or list counts as unassigned and gets eight. Each placeholder's components are
			// filled one level deeper, so a chain ends once depth passes 4: a placeholder made at
			// depth 4 fills its own components at depth 5, and that call returns at once.
			if (depth > PlaceholderMaxDepth) return;
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (!(f.IsPublic && !f.IsNotSerialized) && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (set != null && set.Contains(f.Name)) continue;
					object now = f.GetValue(c);
					if (now != null && !(now is ICollection && ((ICollection)now).Count == 0)) continue;
					object v = PlaceholderFor(f.FieldType, f.Name, c.transform, depth);
					if (v != null) f.SetValue(c, v);
				}
			}
		}

		static object PlaceholderFor(Type type, string name, Transform owner, int depth)
		{
			if (type.IsArray && type.GetArrayRank() == 1 && typeof(Object).IsAssignableFrom(type.GetElementType()))
			{
				Array a = Array.CreateInstance(type.GetElementType(), PlaceholderArrayLength);
				for (int i = 0; i < a.Length; i++) a.SetValue(Placeholder(type.GetElementType(), name + i, owner, depth), i);
				return a;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(type.GetGenericArguments()[0]))
			{
				IList l = (IList)Activator.CreateInstance(type);
				for (int i = 0; i < PlaceholderArrayLength; i++) l.Add(Placeholder(type.GetGenericArguments()[0], name + i, owner, depth));
				return l;
			}
			if (typeof(Object).IsAssignableFrom(type)) return Placeholder(type, name, owner, depth);
			return null;
		}

		static Object Placeholder(Type type, string name, Transform owner, int depth)
		{
			if (type == typeof(GameObject) || type == typeof(Object)) return NewPlaceholder(name, owner, depth).gameObject;
			if (typeof(Transform).IsAssignableFrom(type) && type == typeof(Transform)) return NewPlaceholder(name, owner, depth);
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract || type.IsInterface) return null;
				return NewPlaceholder(name, owner, depth).gameObject.AddComponent(type);
			}
			return NewAsset(type, name);
		}

		/// <summary>A blank asset (texture, material, clip ...) of the given type.</summary>
		public static Object NewAsset(Type type, string name)
		{
			if (type.IsAbstract)
			{
				if (type == typeof(Texture)) type = typeof(Texture2D);
				else return null;
			}
			Object o;
			if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
			else
			{
				ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (ctor == null) return null;
				o = (Object)ctor.Invoke(null);
			}
			o.name = name;
			return o;
		}

		// ---- Resources ----
		public static Object LoadResource(string path, Type type)
		{
			string key = path + "|" + (type == null ? "" : type.FullName);
			Object o;
			if (assets.TryGetValue(key, out o) && o) return o;
			o = LoadResourceFile(path, type);
			string leaf = path.Substring(path.LastIndexOf('/') + 1);
			// A path found in no folder still gives an object here. With no type, or a plain
			// Object type, the kind is picked by a Material/ or Texture/ prefix, and any other
			// path gets a GameObject. A GameObject is filled by the host's PrefabBuilder or left
			// as a blank placeholder, and other types get a blank component or asset. It is cached
			// like a real one, whereas Unity's Resources.Load gives null.
			if (o == null)
			{
				if (type == null || type == typeof(Object))
				{
					if (path.StartsWith("Material/")) type = typeof(Material);
					else if (path.StartsWith("Texture/")) type = typeof(Texture2D);
					else type = typeof(GameObject);
				}
				if (type == typeof(GameObject))
				{
					GameObject go = new GameObject(leaf, true);
					go.isPlaceholder = PrefabBuilder == null || !PrefabBuilder(path, go);
					o = go;
				}
				else if (typeof(Component).IsAssignableFrom(type))
				{
					GameObject go = new GameObject(leaf, true) { isPlaceholder = true };
					o = go.GetComponent(type);
				}
				else o = NewAsset(type, leaf);
			}
			if (o != null) assets[key] = o;
			return o;
		}

		static Object LoadResourceFile(string path, Type type)
		{
			foreach (string folder in ResourceFolders.Concat(new[] { Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources") }))
			{
				string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
				if (!Directory.Exists(dir)) continue;
				string leaf = Path.GetFileName(path);
				string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == leaf && !f.EndsWith(".meta"));
				if (file == null) continue;
				byte[] bytes = File.ReadAllBytes(file);
				if (type != null && typeof(Texture2D).IsAssignableFrom(type))
				{
					Texture2D tex = new Texture2D(2, 2) { name = leaf };
					tex.LoadImage(bytes);
					return tex;
				}
				if (type != null && !typeof(TextAsset).IsAssignableFrom(type) && type != typeof(Object)) return null;
				return new TextAsset(bytes) { name = leaf };
			}
			return null;
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
			if (source == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
			GameObject root = null;
			Build(() =>
			{
				root = CopyTree(source, map);
				root.name = source.name + "(Clone)";
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) Remap((Component)pair.Value, map);
				if (parent != null) root.transform.SetParent(parent, false);
			});
			return original is GameObject ? (Object)root : map[original];
		}

		class RefEq : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { isPlaceholder = src.isPlaceholder, placeholderDepth = src.placeholderDepth };
			go._activeSelf = src._activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = CopyComponent(c);
				copy.Reinit(go);
				go.components.Add(copy);
				if (copy is Behaviour) behaviours.Add((Behaviour)copy);
				map[c] = copy;
				if (go.activeInHierarchy || awakeQueue != null) Wake(copy);
			}
			foreach (Transform child in src.transform.Children())
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform._parent = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static IEnumerable<FieldInfo> Fields(Type type, Type stop)
		{
			for (Type t = type; t != null && t != stop; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static bool Serialized(FieldInfo f) { return !f.IsInitOnly && ((f.IsPublic && !f.IsNotSerialized) || f.GetCustomAttribute<SerializeField>() != null); }

		/// <summary>A copy as Unity's Instantiate makes it: the game's components are new objects that get the
		/// serialized fields; the stand-ins' own components keep all their values. Lists and arrays are copied.</summary>
		static Component CopyComponent(Component c)
		{
			Type type = c.GetType();
			if (type.Assembly == typeof(Object).Assembly)
			{
				Component copy = (Component)MemberwiseCopy(c);
				foreach (FieldInfo f in Fields(type, typeof(Component))) f.SetValue(copy, CopyValue(f.GetValue(c), 1));
				return copy;
			}
			// Only fields declared below MonoBehaviour are copied, so the new instance keeps the
			// initial enabled value of true: a disabled MonoBehaviour of the game's comes out
			// enabled in the clone, whereas Unity's Instantiate keeps its enabled state.
			Component made = (Component)Activator.CreateInstance(type, true);
			foreach (FieldInfo f in Fields(type, typeof(MonoBehaviour)))
				if (Serialized(f)) f.SetValue(made, CopyValue(f.GetValue(c), 1));
			return made;
		}

		static object MemberwiseCopy(object o) { return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null); }

		/// <summary>Lists and arrays become new ones; plain serializable objects in them are copied too.</summary>
		static object CopyValue(object v, int depth)
		{
			if (v == null || v is Object || v is string || v.GetType().IsValueType || v is Delegate) return v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), depth + 1), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(CopyValue(e, depth + 1));
				return l;
			}
			// A dictionary, a value of a type that is not serializable, and a plain object at
			// depth 4 or deeper are not copied: the clone shares them with the original. For
			// example, a plain object held inside plain objects three levels down from the
			// component is shared. Unity does not serialize dictionaries or such types, so a clone
			// there keeps what its own field initializer made.
			if (depth < 4 && (v.GetType().IsSerializable || v.GetType().Assembly == typeof(Object).Assembly) && !(v is IDictionary))
			{
				object copy = MemberwiseCopy(v);
				foreach (FieldInfo f in Fields(v.GetType(), null)) f.SetValue(copy, CopyValue(f.GetValue(v), depth + 1));
				return copy;
			}
			return v;
		}

		/// <summary>Points references into the copied hierarchy at their copies, in the component and in the
		/// lists, arrays and plain objects it holds.</summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Fields(c.GetType(), typeof(Component)))
			{
				if (f.DeclaringType.Assembly == typeof(Object).Assembly && f.DeclaringType.Namespace == "UnityEngine") continue;
				f.SetValue(c, RemapValue(f.GetValue(c), map, 0));
			}
		}

		static object RemapValue(object v, Dictionary<Object, Object> map, int depth)
		{
			Object m;
			if (v is Object) return map.TryGetValue((Object)v, out m) ? m : v;
			if (v == null || v is string || v.GetType().IsValueType || depth > 4 || v is Delegate || v is IDictionary) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				for (int i = 0; i < a.Length; i++) a.SetValue(RemapValue(a.GetValue(i), map, depth + 1), i);
			}
			else if (v is IList)
			{
				IList l = (IList)v;
				for (int i = 0; i < l.Count; i++) l[i] = RemapValue(l[i], map, depth + 1);
			}
			else if (v.GetType().IsSerializable || v.GetType().Assembly == typeof(Object).Assembly)
				foreach (FieldInfo f in Fields(v.GetType(), null)) f.SetValue(v, RemapValue(f.GetValue(v), map, depth + 1));
			return v;
		}
	}
}

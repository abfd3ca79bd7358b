// The player: it does the host's part that Unity and the phone would do, and no more. It starts the game
// server's stand-in on a free loopback port and points the game's settings at it (its own copy of
// EnvironmentSetting.json with the server's address, in a folder that Resources searches first), builds each scene from the
// scene table (scenes.txt: the objects and components a scene starts with, and the prefabs that Resources loads),
// runs frames, and carries out the typed commands (frames, scene, tap, call, input, screen, quit). Tests drive the
// same commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
	public class Host : IDisposable
	{
		public const string FirstScene = "99_Loading";
		readonly Dictionary<string, List<string>> scenes = new Dictionary<string, List<string>>();
		readonly List<Assembly> assemblies = new List<Assembly>();
		public readonly List<string> Reports = new List<string>();
		public GameServer Server { get; private set; }

		/// <summary>Starts a run: the data folder holds the device's files (empty for a new install); onReport gets
		/// each stand-in's report from the first frame on.</summary>
		public Host(string dataFolder, TextWriter log = null, Action<string> onReport = null)
		{
			Engine.Reset();
			// The content download's threads come from the pool and each waits on a blocking HTTP request whose
			// own completion needs a pool thread: with the pool kept at the core count they can starve.
			System.Threading.ThreadPool.SetMinThreads(32, 32);
			NewProgram(typeof(LoadingManager).Assembly);
			Engine.DataFolder = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(Engine.DataFolder);
			Engine.Log = log ?? TextWriter.Null;
			Engine.Report = s => { Reports.Add(s); if (onReport != null) onReport(s); };
			assemblies.Add(typeof(LoadingManager).Assembly);
			assemblies.Add(typeof(GameObject).Assembly);
			ReadSceneTable(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "scenes.txt"));
			Server = new GameServer(0, null, Path.Combine(Engine.DataFolder, "server-state.json"));
			Server.Start();
			PointSettingsAtServer();
			Engine.SceneBuilder = BuildScene;
			Engine.PrefabBuilder = BuildPrefab;
			Engine.LoadScene(FirstScene);
			Engine.Step();
		}

		/// <summary>A run is a new start of the program: the game's static fields take their initial values again
		/// (each class's static initializer runs again), as in a new process.</summary>
		static void NewProgram(Assembly game)
		{
			foreach (Type t in game.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer != null) t.TypeInitializer.Invoke(null, null);
			}
		}

		void PointSettingsAtServer()
		{
			string folder = Path.Combine(Engine.DataFolder, "HostResources");
			Directory.CreateDirectory(folder);
			string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "EnvironmentSetting.json"));
			File.WriteAllText(Path.Combine(folder, "EnvironmentSetting.json"), shipped.Replace("localhost:8080", "127.0.0.1:" + Server.Port));
			Engine.ResourceFolders.Clear();
			Engine.ResourceFolders.Add(folder);
		}

		// ---- the scene table ----
		void ReadSceneTable(string file)
		{
			List<string> current = null;
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("//")) continue;
				if (line.StartsWith("[") && line.EndsWith("]")) { scenes[line.Substring(1, line.Length - 2)] = current = new List<string>(); continue; }
				if (current != null) current.Add(line);
			}
		}

		public Type FindType(string name)
		{
			foreach (Assembly a in assemblies)
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			foreach (Assembly a in assemblies)
				foreach (Type t in a.GetTypes())
					if (t.Name == name && !t.IsNested) return t;
			return null;
		}

		/// <summary>Builds a scene: each line "[-]Path/To/Object [#Tag] = Type, Type ..." of the scene's section
		/// (after those of the [*] section, which every scene has) makes the object (inactive with "-") and adds
		/// its components, whose serialized fields get placeholders; then the "->" and ":=" lines set fields.</summary>
		void BuildScene(string name)
		{
			List<string> lines, common;
			if (!scenes.TryGetValue(name, out lines)) { Engine.Report("scene " + name + " is not in the scene table"); return; }
			if (scenes.TryGetValue("*", out common)) lines = common.Concat(lines).ToList();
			foreach (string line in lines.Where(l => !IsLink(l))) BuildLine(line, null, lines);
			foreach (string line in lines.Where(IsLink)) Link(line, null);
		}

		static bool IsLink(string line) { return line.Contains("->") || line.Contains(":="); }

		/// <summary>Fills a prefab that Resources loads: the section named by its Resources path, whose paths start
		/// at the prefab's root (named after the path's last part).</summary>
		bool BuildPrefab(string path, GameObject root)
		{
			List<string> lines;
			if (!path.Contains("/") || !scenes.TryGetValue(path, out lines)) return false;
			foreach (string line in lines.Where(l => !IsLink(l))) BuildLine(line, root, lines);
			foreach (string line in lines.Where(IsLink)) Link(line, root);
			return true;
		}

		/// <summary>A field that a link line of the section sets gets no placeholder; ":= []" and ":= null" say the
		/// scene leaves it empty (a list or object the code fills at run time).</summary>
		void BuildLine(string line, GameObject prefab, List<string> section)
		{
			string[] parts = line.Split(new[] { '=' }, 2);
			string left = parts[0].Trim(), tag = null;
			bool inactive = left.StartsWith("-");
			if (inactive) left = left.Substring(1).Trim();
			int hash = left.IndexOf('#');
			if (hash >= 0) { tag = left.Substring(hash + 1).Trim(); left = left.Substring(0, hash).Trim(); }
			GameObject go = MakePath(left, prefab);
			if (tag != null) go.tag = tag;
			if (inactive) go.SetActive(false);
			if (parts.Length < 2) return;
			List<Type> added = new List<Type>();
			foreach (string typeName in parts[1].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
			{
				Type t = FindType(typeName);
				if (t == null) { Engine.Report("scene table: no type " + typeName); continue; }
				// A type named twice on one line is two components (e.g. two tweens).
				Component c = (added.Contains(t) ? null : go.GetComponent(t)) ?? go.AddComponent(t);
				added.Add(t);
				string owner = left + ":" + typeName + ".";
				Engine.FillFields(c, 0, new HashSet<string>(section.Where(l => IsLink(l) && l.StartsWith(owner))
					.Select(l => l.Substring(owner.Length).Split(new[] { ' ', '-', ':' }, 2)[0])));
			}
		}

		/// <summary>"Path:Type.field -> Other/Path": the field holds that object (or its component of the field's
		/// type), as when two fields of a scene name one object; the placeholder it held goes. A list field holds the objects
		/// of "-> A, B, C"; a button's onClick gets "-> Other/Path:Type.Method". "Path:Type.field := value": the field holds a
		/// value set in the scene (a number, a string, an enum member's name, an asset's name, or null: a field the scene
		/// leaves empty).</summary>
		void Link(string line, GameObject prefab)
		{
			bool literal = !line.Contains("->");
			string[] parts = line.Split(new[] { literal ? ":=" : "->" }, 2, StringSplitOptions.None);
			string left = parts[0].Trim();
			int colon = left.LastIndexOf(':'), dot = left.LastIndexOf('.');
			GameObject owner = MakePath(left.Substring(0, colon), prefab);
			Type t = FindType(left.Substring(colon + 1, dot - colon - 1));
			Component c = t == null ? null : owner.GetComponent(t);
			FieldInfo f = c == null ? null : c.GetType().GetField(left.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f == null) { Engine.Report("scene table: no field " + left); return; }
			if (literal && parts[1].Trim() == "[]") return;
			if (literal) { f.SetValue(c, ConvertArg(parts[1].Trim(), f.FieldType)); return; }
			if (f.FieldType == typeof(List<EventDelegate>))
			{
				string[] to = parts[1].Trim().Split(new[] { ':' }, 2);
				int at = to[1].LastIndexOf('.');
				MonoBehaviour handler = (MonoBehaviour)MakePath(to[0], prefab).GetComponent(FindType(to[1].Substring(0, at)));
				((List<EventDelegate>)f.GetValue(c)).Add(new EventDelegate(handler, to[1].Substring(at + 1)));
				return;
			}
			if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(f.FieldType);
				foreach (string path in parts[1].Split(',')) list.Add(Held(MakePath(path.Trim(), prefab), f.FieldType.GetGenericArguments()[0]));
				f.SetValue(c, list);
				return;
			}
			GameObject target = MakePath(parts[1].Trim(), prefab);
			Component old = f.GetValue(c) as Component;
			GameObject placeholder = f.GetValue(c) as GameObject ?? (old == null ? null : old.gameObject);
			if (placeholder != null && placeholder != target && placeholder.name == f.Name && placeholder.transform.parent == owner.transform)
				Object.DestroyImmediate(placeholder);
			f.SetValue(c, Held(target, f.FieldType));
		}

		static object Held(GameObject target, Type type)
		{
			if (type == typeof(GameObject)) return target;
			if (type == typeof(Transform)) return target.transform;
			return target.GetComponent(type) ?? target.AddComponent(type);
		}

		static GameObject MakePath(string path, GameObject prefab = null)
		{
			Transform parent = null;
			foreach (string part in path.Split('/'))
			{
				Transform found = null;
				if (parent == null && prefab != null) found = prefab.transform;
				// A root: an active one, else one set inactive ("-Root"; a loaded prefab is inactive only as an asset).
				else if (parent == null) { GameObject root = Engine.AllObjects().Where(o => o.transform.parent == null && o.name == part && (o.activeInHierarchy || !o.activeSelf)).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault(); found = root == null ? null : root.transform; }
				else foreach (Transform c in parent) if (c.name == part) { found = c; break; }
				if (found == null) { found = new GameObject(part).transform; if (parent != null) found.SetParent(parent, false); }
				parent = found;
			}
			return parent.gameObject;
		}

		// ---- commands ----
		/// <summary>Carries out one typed command and returns what it prints.</summary>
		public string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return "";
			string arg = words.Length > 1 ? line.Trim().Substring(line.Trim().IndexOf(' ') + 1).Trim() : "";
			switch (words[0])
			{
				case "frames": Frames(words.Length > 1 ? int.Parse(words[1]) : 1); return "";
				case "scene": return Engine.LoadedScene;
				case "tap": return Tap(arg);
				case "call": return Call(arg);
				case "input": return InputText(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : "");
				case "longpress": return Gesture(arg, go => FingerGestures.LongPress(go) | UICamera.Tap(go, FingerGestures.LongPressTime), FingerGestures.LongPressTime);
				case "swipe": return Swipe(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : "");
				case "drag": return Drag(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : "");
				case "screen": return Screen();
				case "quit": Engine.QuitRequested = true; return "";
				default: return "unknown command " + words[0] + " (frames N, scene, tap NAME, longpress NAME, swipe NAME Left|Right|Up|Down, drag NAME DX,DY, call Class.Method [arg], input NAME TEXT, screen, quit)";
			}
		}

		public void Frames(int n)
		{
			for (int i = 0; i < n && !Engine.QuitRequested; i++)
			{
				Engine.Step();
				// A frame takes no time here: while the game's pool threads work (the content download), each frame
				// gives them a moment of wall time, as a device's frame would.
				int busy, io, max;
				System.Threading.ThreadPool.GetAvailableThreads(out busy, out io);
				System.Threading.ThreadPool.GetMaxThreads(out max, out io);
				if (busy < max) System.Threading.Thread.Sleep(1);
			}
		}

		static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		/// <summary>The active object with that name or path; when several, the newest.</summary>
		public GameObject Find(string name)
		{
			GameObject best = null;
			foreach (GameObject go in Engine.ActiveObjects())
			{
				string path = PathOf(go.transform);
				if (go.name == name || path == name || path.EndsWith("/" + name))
					if (best == null || go.GetInstanceID() > best.GetInstanceID()) best = go;
			}
			return best;
		}

		/// <summary>A touch on the object: NGUI's press and click (which land after UICamera.TapTime, so the
		/// frames until then run), FingerGestures' tap, and the press that Input and raycasts see.</summary>
		string Tap(string name)
		{
			GameObject go = Find(name);
			if (go == null) return "no active object named " + name;
			string path = PathOf(go.transform);
			Input.Tap(go);
			FingerGestures.Tap(go);
			UICamera.Tap(go);
			Frames((int)Math.Ceiling(UICamera.TapTime / Engine.FrameTime) + 1);
			return "tapped " + path;
		}

		string Gesture(string name, Func<GameObject, bool> deliver, float seconds = 0)
		{
			GameObject go = Find(name);
			if (go == null) return "no active object named " + name;
			deliver(go);
			Frames((int)Math.Ceiling(seconds / Engine.FrameTime) + 1);
			return "done on " + PathOf(go.transform);
		}

		string Swipe(string name, string direction)
		{
			FingerGestures.SwipeDirection d;
			if (!Enum.TryParse(direction, true, out d)) return "swipe NAME Left|Right|Up|Down";
			return Gesture(name, go => FingerGestures.Swipe(go, d));
		}

		string Drag(string name, string move)
		{
			string[] xy = move.Split(',');
			if (xy.Length != 2) return "drag NAME DX,DY";
			Vector2 v = new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture));
			return Gesture(name, go => FingerGestures.Drag(go, v));
		}

		string Call(string arg)
		{
			string[] parts = arg.Split(new[] { ' ' }, 2);
			// "NAME:Class.Method": the component on that object or the nearest parent that has one.
			int colon = parts[0].LastIndexOf(':');
			GameObject on = colon < 0 ? null : Find(parts[0].Substring(0, colon));
			parts[0] = parts[0].Substring(colon + 1);
			int dot = parts[0].LastIndexOf('.');
			if (dot < 0) return "call [NAME:]Class.Method [arg]";
			string typeName = parts[0].Substring(0, dot), method = parts[0].Substring(dot + 1);
			Type t = FindType(typeName);
			if (t == null) return "no type " + typeName;
			Component c = colon < 0 ? Object.FindObjectOfType(t) as Component : null;
			for (Transform p = on == null ? null : on.transform; p != null && c == null; p = p.parent) c = p.gameObject.GetComponent(t);
			if (c == null) return "no live " + typeName;
			// A button's event may call a method whose further parameters are optional: they keep their defaults.
			MethodInfo m = Engine.FindMethod(t, method, parts.Length > 1 ? 1 : 0) ?? Engine.FindMethod(t, method, -1);
			if (m == null || m.GetParameters().Skip(parts.Length > 1 ? 1 : 0).Any(p => !p.IsOptional)) return "no method " + method;
			object[] args = m.GetParameters().Select((p, i) => i == 0 && parts.Length > 1 ? ConvertArg(parts[1], p.ParameterType) : p.DefaultValue).ToArray();
			try
			{
				object r = m.Invoke(m.IsStatic ? null : c, args);
				if (r is IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((IEnumerator)r);
			}
			catch (Exception e) { Engine.Exception(typeName + "." + method, e); }
			return "called " + typeName + "." + method;
		}

		static object ConvertArg(string s, Type t)
		{
			if (s == "null" && !t.IsValueType) return null;
			if (t.IsEnum) return Enum.Parse(t, s);
			if (t == typeof(GameObject)) return GameObject.Find(s);
			if (typeof(Object).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t)) return Engine.NewAsset(t, s);
			return Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>Text typed into a UIInput and submitted; on an object with only a label (the label an input
		/// writes to), the label takes the text; on a slider, the value it is moved to.</summary>
		string InputText(string name, string text)
		{
			GameObject go = Find(name);
			if (go == null) return "no active object named " + name;
			UISlider slider = go.GetComponent("UISlider") as UISlider;
			if (slider != null) slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
			else if (!UIInput.TypeAndSubmit(go, text))
			{
				UILabel label = go.GetComponent<UILabel>();
				if (label == null) return name + " has no UIInput or UILabel";
				label.text = text;
			}
			Frames(1);
			return "input " + PathOf(go.transform) + " = " + text;
		}

		/// <summary>The scene's name and every active label's text, sprite and texture, and the objects a tap reaches.</summary>
		public string Screen()
		{
			StringBuilder b = new StringBuilder("scene " + Engine.LoadedScene + "\n");
			foreach (GameObject go in Engine.ActiveObjects())
			{
				string path = null;
				foreach (Component c in go.GetComponents<Component>())
				{
					Behaviour be = c as Behaviour;
					if (be != null && !be.enabled) continue;
					string line = Describe(c);
					if (line == null) continue;
					path = path ?? PathOf(go.transform);
					b.Append(line).Append("  ").Append(path).Append('\n');
				}
			}
			return b.ToString().TrimEnd('\n');
		}

		static string Describe(Component c)
		{
			if (c is UILabel) return string.IsNullOrEmpty(((UILabel)c).text) ? null : "label   \"" + ((UILabel)c).text.Replace("\n", "\\n") + "\"";
			if (c is UISprite) return string.IsNullOrEmpty(((UISprite)c).spriteName) ? null : "sprite  " + ((UISprite)c).spriteName;
			if (c is UITexture) return ((UITexture)c).mainTexture == null ? null : "texture " + ((UITexture)c).mainTexture.name;
			return null;
		}

		public void Dispose()
		{
			if (Server != null) Server.Stop();
			Server = null;
		}
	}
}

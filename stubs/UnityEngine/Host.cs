// Stand-in for the Unity engine's player loop: object registry, messages, coroutines, time, input, scenes and the frame.
// The Player (stubs/Player) drives it; nothing here is the project's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	/// <summary>One thing drawn during the last Repaint: what the `screen` command prints.</summary>
	public class ScreenItem
	{
		public string kind, text;
		public Rect rect;
		public override string ToString() { return string.Format("{0} [{1:F0},{2:F0} {3:F0}x{4:F0}] {5}", kind, rect.x, rect.y, rect.width, rect.height, text); }
	}

	public static class Host
	{
		static List<GameObject> _objects = new List<GameObject>();
		static List<Object> _destroyQueue = new List<Object>();
		static List<Behaviour> _pendingAwake = new List<Behaviour>();
		static List<CoroutineRunner> _coroutines = new List<CoroutineRunner>();
		static Dictionary<string, Type> _types = new Dictionary<string, Type>();
		static int _building;
		static string _pendingLevel;
		static bool _pendingAdditive;
		static AsyncOperation _pendingOperation;

		/// <summary>Builds a scene by name; set by the Player. Returns false for an unknown scene.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Everything Debug prints goes here (the Player writes it to standard output).</summary>
		public static Action<string> LogSink = Console.WriteLine;
		public static List<string> LogLines = new List<string>();
		public static List<ScreenItem> LastScreen = new List<ScreenItem>();
		public static int FrameCount;
		public static bool HasQuit;
		internal static bool quitCancelled;
		internal static List<MovieTexture> movies = new List<MovieTexture>();

		// Input for the next frame.
		internal static Vector2 mouse = new Vector2(512, 384);   // top-left origin
		internal static bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		internal static string typed = "";
		internal static List<Event> events = new List<Event>();
		static bool _mouseMoved;
		static GameObject _mouseTarget;

		/// <summary>Clears everything: a fresh engine for a new run or test.</summary>
		public static void Reset(string dataPath, string persistentDataPath, int seed)
		{
			foreach (GameObject go in _objects.ToList()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			_objects.Clear(); _destroyQueue.Clear(); _pendingAwake.Clear(); _coroutines.Clear(); movies.Clear();
			LogLines.Clear(); LastScreen.Clear();
			_pendingLevel = null; _pendingOperation = null; _building = 0; _mouseTarget = null;
			FrameCount = 0; HasQuit = false; quitCancelled = false;
			Time.time = 0;
			Application.dataPath = Path.GetFullPath(dataPath).TrimEnd('/');
			Application.persistentDataPath = Path.GetFullPath(persistentDataPath).TrimEnd('/');
			Application.loadedLevelName = "";
			Screen.fullScreen = false;
			Random.InitState(seed);
			PlayerPrefs.Reset();
			Resources.Reset();
			GUI.Reset();
			mouse = new Vector2(512, 384);
			ClearInput();
		}

		/// <summary>Static fields of the scripts start over, as they do when the engine starts.</summary>
		public static void ResetStatics(Assembly scripts)
		{
			foreach (Type t in scripts.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				if (t.TypeInitializer != null) RunTypeInitializer(t);
			}
		}

		/// <summary>Runs a class's static initializer again: reflection's Invoke runs it only the first time on .NET.</summary>
		static void RunTypeInitializer(Type t)
		{
			DynamicMethod m = new DynamicMethod("cctor", null, null, t, true);
			ILGenerator il = m.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			m.Invoke(null, null);
		}

		static IEnumerable<Type> AllTypes()
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types) yield return t;
			}
		}

		/// <summary>A class by its name, the project's global classes first.</summary>
		public static Type FindType(string name)
		{
			Type found;
			if (_types.TryGetValue(name, out found)) return found;
			found = AllTypes().Where(t => t.Name == name || t.FullName == name).OrderBy(t => t.Namespace == null ? 0 : 1).FirstOrDefault();
			if (found != null) _types[name] = found;
			return found;
		}

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static List<GameObject> Live() { return _objects.Where(go => !go.destroyed).ToList(); }

		/// <summary>Scene building: inspector values are set before Awake, as when a scene loads.</summary>
		public static void BeginBuild() { _building++; }

		public static void EndBuild()
		{
			if (--_building > 0) return;
			List<Behaviour> pending = _pendingAwake.ToList();
			_pendingAwake.Clear();
			foreach (Behaviour b in pending) if (!b.destroyed && b.gameObject.active) Awake(b);
		}

		internal static void Added(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (_building > 0 || !c.gameObject.active) _pendingAwake.Add(b);
			else Awake(b);
		}

		internal static void Activated(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed) continue;
				if (!b.awoken) { if (_building == 0) { _pendingAwake.Remove(b); Awake(b); } }
				else if (b.enabled) Send(b, "OnEnable");
			}
		}

		static void Awake(Behaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled && !b.destroyed) Send(b, "OnEnable");
		}

		static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Method(Type t, string name)
		{
			MethodInfo m;
			if (_methods.TryGetValue((t, name), out m)) return m;
			for (Type s = t; s != null && s != typeof(MonoBehaviour) && m == null; s = s.BaseType)
				m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			_methods[(t, name)] = m;
			return m;
		}

		internal static bool Has(Component c, string name) { return c is MonoBehaviour && Method(c.GetType(), name) != null; }

		/// <summary>Calls a message on one script; an exception is logged with the script's name and the frame goes on.</summary>
		internal static bool Send(Component c, string name, params object[] args)
		{
			if (!(c is MonoBehaviour)) return false;
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return false;
			int n = m.GetParameters().Length;
			object[] a = args == null ? new object[] { null } : args;
			object[] callArgs = a.Take(n).Concat(Enumerable.Repeat<object>(null, Math.Max(0, n - a.Length))).ToArray();
			try
			{
				object result = m.Invoke(c, callArgs);
				if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				LogException(c, e.InnerException);
			}
			return true;
		}

		internal static void LogException(Object script, Exception e)
		{
			Debug.LogError(script.GetType().Name + ": " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static IEnumerable<MonoBehaviour> Scripts()
		{
			foreach (GameObject go in Live())
			{
				if (!go.active) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.enabled && b.awoken && go.active) yield return b;
				}
			}
		}

		// ---- coroutines ----

		internal class CoroutineRunner
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public Coroutine handle = new Coroutine();
			public object waitingOn;
			public float until;
			public int frame;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			CoroutineRunner r = new CoroutineRunner { owner = owner, routine = routine };
			if (Step(r)) _coroutines.Add(r);
			return r.handle;
		}

		/// <summary>Runs a coroutine to its next yield; false when it has ended.</summary>
		static bool Step(CoroutineRunner r)
		{
			try
			{
				if (!r.routine.MoveNext()) { r.handle.done = true; return false; }
			}
			catch (Exception e)
			{
				LogException(r.owner, e);
				r.handle.done = true;
				return false;
			}
			r.waitingOn = r.routine.Current;
			r.frame = FrameCount;
			if (r.waitingOn is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)r.waitingOn).seconds;
			return true;
		}

		static bool Ready(CoroutineRunner r)
		{
			object w = r.waitingOn;
			if (w is WaitForSeconds) return Time.time >= r.until - 1e-4f;
			if (w is WWW) return ((WWW)w).isDone && FrameCount > r.frame;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return FrameCount > r.frame;
		}

		static void RunCoroutines()
		{
			foreach (CoroutineRunner r in _coroutines.ToList())
			{
				if (!_coroutines.Contains(r)) continue;
				if (r.owner.destroyed || !r.owner.gameObject.active) { r.handle.done = true; _coroutines.Remove(r); continue; }
				if (!Ready(r)) continue;
				if (!Step(r)) _coroutines.Remove(r);
			}
		}

		// ---- destroying, cloning ----

		internal static void QueueDestroy(Object o) { if ((object)o != null && !_destroyQueue.Contains(o)) _destroyQueue.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if ((object)o == null || o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToList()) DestroyComponent(c);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.SetParentLocal(null);
				_objects.Remove(go);
				if (_mouseTarget == (object)go) _mouseTarget = null;
			}
			else if (o is Transform) DestroyNow(((Transform)o).gameObject);
			else if (o is Component) { DestroyComponent((Component)o); ((Component)o).gameObject.components.Remove((Component)o); }
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			Behaviour b = c as Behaviour;
			if (b != null && b.awoken)
			{
				if (b.enabled && c.gameObject.active) Send(c, "OnDisable");
				Send(c, "OnDestroy");
			}
			c.destroyed = true;
			foreach (CoroutineRunner r in _coroutines.Where(r => r.owner == (object)c).ToList()) { r.handle.done = true; _coroutines.Remove(r); }
		}

		internal static GameObject Clone(GameObject source)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			BeginBuild();
			GameObject clone = CloneTree(source, null, map, source.name + "(Clone)");
			// References into the original hierarchy point at the matching clones.
			foreach (Object copy in map.Values.OfType<Component>())
				for (Type t = copy.GetType(); t != null && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(copy);
						Object target;
						if (v is Object && map.TryGetValue((Object)v, out target)) f.SetValue(copy, target);
						else if (v is Object[] && f.FieldType.IsArray)
						{
							Array arr = (Array)((Array)v).Clone();
							for (int i = 0; i < arr.Length; i++)
								if (arr.GetValue(i) is Object && map.TryGetValue((Object)arr.GetValue(i), out target)) arr.SetValue(target, i);
							f.SetValue(copy, arr);
						}
					}
			EndBuild();
			return clone;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, string name)
		{
			GameObject go = new GameObject(name);
			map[source] = go;
			map[source.transform] = go.transform;
			go.tag = source.tag;
			go.layer = source.layer;
			go.transform.SetParentLocal(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
			{
				if (c.destroyed) continue;
				Component copy = (Component)c.ShallowCopy();
				copy.gameObject = go;
				if (copy is Behaviour) { ((Behaviour)copy).awoken = false; ((Behaviour)copy).started = false; }
				copy.Cloned();
				go.components.Add(copy);
				map[c] = copy;
				Added(copy);
			}
			foreach (Transform child in source.transform.children.ToList())
				CloneTree(child.gameObject, go.transform, map, child.gameObject.name);
			if (!source.active) go.active = false;
			return go;
		}

		/// <summary>Takes an object and its children out of the scene: a prefab the scripts Instantiate, which itself never runs.</summary>
		public static void MakePrefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
			{
				_objects.Remove(t.gameObject);
				_pendingAwake.RemoveAll(b => b.gameObject == (object)t.gameObject);
			}
		}

		/// <summary>Placeholder art with see-through parts: pixels row by row from the bottom left.</summary>
		public static void SetPixels(Texture2D texture, Color[] pixels) { texture.pixels = pixels; }

		// ---- scenes ----

		internal static AsyncOperation LoadLevel(string name, bool additive)
		{
			_pendingLevel = name;
			_pendingAdditive = additive;
			_pendingOperation = new AsyncOperation();
			return _pendingOperation;
		}

		/// <summary>Loads a scene now: clears the old one (not for additive) except objects kept on load, then builds the new one.</summary>
		public static void LoadSceneNow(string name, bool additive)
		{
			if (!additive)
				foreach (GameObject go in Live())
					if (!go.Root.keepOnLoad) DestroyNow(go);
			Application.loadedLevelName = name;
			BeginBuild();
			bool known = SceneBuilder != null && SceneBuilder(name);
			EndBuild();
			if (!known) Debug.Log("No scene named '" + name + "': nothing was built.");
		}

		// ---- input (the Player calls these before a frame) ----

		public static void MouseMove(float x, float y) { mouse = new Vector2(x, y); _mouseMoved = true; }

		public static void MouseDown(float x, float y)
		{
			MouseMove(x, y);
			mouseHeld[0] = mouseDown[0] = true;
			events.Add(new Event { type = EventType.MouseDown, mousePosition = mouse, button = 0 });
		}

		public static void MouseUp(float x, float y)
		{
			MouseMove(x, y);
			mouseHeld[0] = false;
			mouseUp[0] = true;
			events.Add(new Event { type = EventType.MouseUp, mousePosition = mouse, button = 0 });
		}

		public static void Type(string text)
		{
			typed += text;
			foreach (char ch in text) events.Add(new Event { type = EventType.KeyDown, character = ch, keyCode = KeyCode.None });
		}

		public static void Key(params KeyCode[] keys)
		{
			foreach (KeyCode k in keys)
			{
				keysHeld.Add(k);
				keysDown.Add(k);
				events.Add(new Event { type = EventType.KeyDown, keyCode = k, character = k == KeyCode.Backspace ? '\b' : k == KeyCode.Return ? '\n' : '\0' });
			}
		}

		static void ClearInput()
		{
			for (int i = 0; i < 3; i++) { mouseDown[i] = mouseUp[i] = false; }
			keysDown.Clear(); keysHeld.Clear();
			typed = "";
			events.Clear();
			_mouseMoved = false;
		}

		// ---- the frame ----

		/// <summary>Runs one frame with the input given since the last one.</summary>
		public static void Frame()
		{
			FrameCount++;
			Time.time += Time.deltaTime;
			if (_mouseMoved && mouseHeld[0] && !mouseDown[0]) events.Insert(0, new Event { type = EventType.MouseDrag, mousePosition = mouse, button = 0 });

			CallStarts();
			// FixedUpdate runs exactly once per Frame in this stub, whereas Unity calls it zero or
			// more times per frame, as many fixed steps as fit into the elapsed time.
			foreach (MonoBehaviour b in Scripts().ToList()) if (!b.destroyed && b.enabled) Send(b, "FixedUpdate");
			MouseOnObjects();
			CallStarts();
			foreach (MonoBehaviour b in Scripts().ToList()) if (!b.destroyed && b.enabled && b.gameObject.active) Send(b, "Update");
			RunCoroutines();
			foreach (GameObject go in Live())
				if (go.active) foreach (Component c in go.components.ToArray()) if (!c.destroyed) c.EngineUpdate();
			foreach (MovieTexture m in movies.ToList()) m.Advance();
			foreach (MonoBehaviour b in Scripts().ToList()) if (!b.destroyed && b.enabled) Send(b, "LateUpdate");
			RenderImageEffects();
			GUI.RunFrame(events);
			foreach (Object o in _destroyQueue.ToList()) DestroyNow(o);
			_destroyQueue.Clear();
			ClearInput();
			if (_pendingLevel != null)
			{
				string level = _pendingLevel;
				AsyncOperation op = _pendingOperation;
				_pendingLevel = null;
				LoadSceneNow(level, _pendingAdditive);
				op.isDone = true;
			}
		}

		static void CallStarts()
		{
			foreach (MonoBehaviour b in Scripts().ToList())
			{
				if (b.started || b.destroyed) continue;
				b.started = true;
				Send(b, "Start");
			}
		}

		static void MouseOnObjects()
		{
			if (mouseDown[0])
			{
				Camera cam = Camera.main;
				RaycastHit hit;
				_mouseTarget = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null;
				SendToTarget("OnMouseDown");
			}
			else if (mouseHeld[0]) SendToTarget("OnMouseDrag");
			if (mouseUp[0])
			{
				SendToTarget("OnMouseUp");
				_mouseTarget = null;
			}
		}

		static void SendToTarget(string message)
		{
			if (_mouseTarget == null || !_mouseTarget.active) return;
			foreach (Component c in _mouseTarget.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && ((Behaviour)c).enabled) Send(c, message);
		}

		static void RenderImageEffects()
		{
			foreach (Camera cam in Camera.allCameras)
			{
				RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24);
				foreach (Component c in cam.gameObject.components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed || !((Behaviour)c).enabled || !Has(c, "OnRenderImage")) continue;
					RenderTexture destination = new RenderTexture(Screen.width, Screen.height, 24);
					Send(c, "OnRenderImage", source, destination);
					source = destination;
				}
			}
		}

		/// <summary>Asks every script whether the game may quit; one that calls Application.CancelQuit keeps it running.</summary>
		internal static void Quit()
		{
			quitCancelled = false;
			foreach (MonoBehaviour b in Scripts().ToList()) Send(b, "OnApplicationQuit");
			if (quitCancelled) { Debug.Log("Quit cancelled"); return; }
			PlayerPrefs.Save();
			HasQuit = true;
			Debug.Log("Application.Quit");
		}

		internal static void Print(string line)
		{
			LogLines.Add(line);
			if (LogSink != null) LogSink(line);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// deltaTime is fixed at 0.02 in this stub, so Time.time grows by exactly 0.02 each Frame,
		/// for example 0.1 after five frames; in Unity it is the measured length of the last frame
		/// and varies.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		/// <summary>
		/// fixedDeltaTime is a fixed 0.02 with no setter in this stub, while Unity lets scripts set
		/// it.
		/// </summary>
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public static class Application
	{
		public static string dataPath { get; internal set; }
		public static string persistentDataPath { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// In this stub the scene is swapped only at the end of the current Frame, and the
		/// operation's isDone turns true right then; Unity loads in the background, possibly over
		/// several frames, and reports progress meanwhile.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) { return Host.LoadLevel(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Host.LoadLevel(name, true); }
		/// <summary>
		/// OpenURL only logs the address in this stub; Unity hands the address to the system to
		/// open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Host.Quit(); }
		public static void CancelQuit() { Host.quitCancelled = true; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1024 by 768 here, whatever fullScreen says; Unity reports
		/// the real window or display size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool fullScreen { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Warnings and errors differ only by a text prefix on the same log line in this stub,
		/// whereas Unity keeps them as separate log types.
		/// </summary>
		public static void LogWarning(object message) { Host.Print("WARNING: " + message); }
		public static void LogError(object message) { Host.Print("ERROR: " + message); }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return new Vector3(Host.mouse.x, Screen.height - Host.mouse.y, 0); } }
		public static bool GetMouseButtonDown(int button) { return Host.mouseDown[button]; }
		public static bool GetKey(KeyCode key) { return Host.keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
		public static string inputString { get { return Host.typed; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, RightApple = 309, LeftApple = 310
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}

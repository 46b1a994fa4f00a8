// Stand-in for the Unity engine: the player loop that a host (the Player, a test) drives. It holds the
// live objects, registers scene builders, runs Awake/Start/Update/coroutines/OnGUI each frame and
// loads levels at the end of a frame, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static List<GameObject> _objects = new List<GameObject>();
		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static Dictionary<string, float> _streamSeconds = new Dictionary<string, float>();
		static List<Coroutine> _coroutines = new List<Coroutine>();
		static Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();
		static List<Component> _pendingAwake;
		static string _pendingLevel;
		static bool _pendingAdditive;

		/// <summary>Frame step in seconds.</summary>
		public const float FrameTime = 1f / 30f;
		static int frameCount;
		/// <summary>What the game logged as errors (exceptions thrown by its messages too).</summary>
		public static List<string> errors = new List<string>();
		/// <summary>The scripts given to Application.ExternalEval.</summary>
		public static List<string> externalEvals = new List<string>();
		/// <summary>This frame's GUI draws, in the order they were made.</summary>
		public static List<GuiDraw> draws = new List<GuiDraw>();

		/// <summary>Clears every object, scene, input and time, as a fresh start of the engine.</summary>
		public static void Reset()
		{
			foreach (GameObject go in liveObjects()) destroyTree(go);
			_objects.Clear(); _scenes.Clear(); _streamSeconds.Clear(); _coroutines.Clear();
			_pendingLevel = null; _pendingAwake = null;
			errors.Clear(); externalEvals.Clear(); draws.Clear();
			frameCount = 0;
			Time.time = 0;
			Application.loadedLevelName = "";
			Input.clear(true);
			Screen.width = 1024; Screen.height = 768;
		}

		/// <summary>Registers the builder of a level; streamSeconds is how long the web player takes to stream it in.</summary>
		public static void RegisterScene(string name, Action builder, float streamSeconds = 0)
		{
			_scenes[name] = builder;
			_streamSeconds[name] = streamSeconds;
		}
		internal static bool hasScene(string name) { return _scenes.ContainsKey(name); }
		internal static float streamProgress(string name)
		{
			if (!_scenes.ContainsKey(name)) return 0;
			return _streamSeconds[name] <= 0 ? 1 : Mathf.Clamp01(Time.time / _streamSeconds[name]);
		}

		internal static void requestLevel(string name, bool additive)
		{
			_pendingLevel = name;
			_pendingAdditive = additive;
		}

		/// <summary>Loads a level at once (the host's start); an unknown one logs an error, as LoadLevel does.</summary>
		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			if (_pendingLevel != null) loadPending();
		}

		// Builds objects as a scene does: Awake runs once the whole build is done.
		static void build(Action builder)
		{
			_pendingAwake = new List<Component>();
			try { builder(); }
			finally
			{
				List<Component> list = _pendingAwake;
				_pendingAwake = null;
				foreach (Component c in list) awake(c);
			}
		}

		static void loadPending()
		{
			string level = _pendingLevel;
			_pendingLevel = null;
			if (!_pendingAdditive)
			{
				foreach (GameObject go in liveObjects()) destroyTree(go);
				_objects.Clear();
				_coroutines.Clear();
			}
			Application.loadedLevelName = level;
			build(_scenes[level]);
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			frameCount++;
			Time.time += FrameTime;
			draws.Clear();
			foreach (MonoBehaviour mb in behaviours())
				if (!mb.started && mb.enabled && alive(mb))
				{
					mb.started = true;
					object r = send(mb, "Start");
					if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
				}
			foreach (MonoBehaviour mb in behaviours())
				if (mb.started && mb.enabled && alive(mb)) send(mb, "Update");
			foreach (Coroutine co in _coroutines.ToArray()) stepCoroutine(co);
			_coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour mb in behaviours())
				if (mb.started && mb.enabled && alive(mb))
				{
					GUI.begin();
					send(mb, "OnGUI");
				}
			Input.clear(false);
			if (_pendingLevel != null) loadPending();
		}

		/// <summary>Runs frames for the given game time.</summary>
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += FrameTime) Step();
		}

		public static void MouseMove(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
		public static void MouseButton(int button, bool down)
		{
			if (down) { Input.down[button] = true; Input.anyKeyDown = true; }
			else Input.up[button] = true;
		}
		/// <summary>Left click at a screen point (bottom-left origin): down in one frame, up in the next.</summary>
		public static void Click(float x, float y)
		{
			MouseMove(x, y);
			MouseButton(0, true);
			Step();
			MouseButton(0, false);
			Step();
		}
		/// <summary>Text typed into the text field drawn next.</summary>
		public static void Type(string text) { Input.typed += text; }

		// --- internals used by the other stand-in classes ---

		internal static void register(GameObject go) { _objects.Add(go); }
		internal static List<GameObject> liveObjects() { return _objects.FindAll(o => !o.destroyed); }
		static bool alive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in liveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void awake(Component c)
		{
			if (_pendingAwake != null) { _pendingAwake.Add(c); return; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || !c.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			send(mb, "Awake");
		}

		internal static void awakeTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) awake(c);
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) awakeTree(t.gameObject);
		}

		internal static void destroyTree(GameObject go)
		{
			foreach (Transform t in go.transform.children.ToArray()) destroyTree(t.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
		}

		internal static GameObject cloneTree(GameObject source, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = cloneObject(source, parent, map);
			foreach (object o in map.Values)
				if (o is Component && !(o is Transform))
					foreach (FieldInfo f in allFields(o.GetType()))
					{
						object v = f.GetValue(o);
						if (v != null && map.ContainsKey(v)) f.SetValue(o, map[v]);
					}
			awakeTree(copy);
			return copy;
		}

		static GameObject cloneObject(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.transform.parent = parent;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				foreach (FieldInfo f in allFields(c.GetType())) f.SetValue(cc, f.GetValue(c));
				cc.gameObject = copy;
				cc.destroyed = false;
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) { mb.awoken = false; mb.started = false; }
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform t in source.transform.children) cloneObject(t.gameObject, copy.transform, map);
			if (!source.activeSelf) copy.SetActive(false);
			return copy;
		}

		static List<FieldInfo> allFields(Type t)
		{
			List<FieldInfo> list = new List<FieldInfo>();
			for (; t != null && t != typeof(object); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return list;
		}

		internal static MethodInfo findMessage(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (_messages.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			_messages[key] = m;
			return m;
		}

		/// <summary>Calls a message by name; an exception is logged, as Unity does, and the frame goes on.</summary>
		static object send(MonoBehaviour mb, string message)
		{
			MethodInfo m = findMessage(mb.GetType(), message);
			if (m == null || m.GetParameters().Length != 0) return null;
			try { return m.Invoke(mb, null); }
			catch (TargetInvocationException e) { logException(e.InnerException); return null; }
		}

		static void logException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.methodName = name;
			co.stack.Push(routine);
			advance(co);
			if (!co.done) _coroutines.Add(co);
			return co;
		}

		internal static void stopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in _coroutines)
				if (co.owner == owner && co.methodName == name) co.done = true;
		}

		static void stepCoroutine(Coroutine co)
		{
			if (co.done) return;
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
			if (frameCount < co.resumeFrame || Time.time < co.waitUntil) return;
			// Frames are not paced in real time, so a frame waits for a request the game waits on.
			if (co.waitFor is WWW) ((WWW)co.waitFor).finish();
			if (co.waitFor is Coroutine && !((Coroutine)co.waitFor).done) return;
			co.waitFor = null;
			advance(co);
		}

		static void advance(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { logException(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is IEnumerator) { co.stack.Push((IEnumerator)cur); continue; }
				if (cur is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)cur).seconds;
				else if (cur is WWW || cur is Coroutine) co.waitFor = cur;
				else co.resumeFrame = frameCount + 1;
				return;
			}
			co.done = true;
		}
	}

	public class GuiDraw
	{
		public string kind, text;
		public Rect rect;
		public override string ToString() { return kind + " (" + (int)rect.x + ", " + (int)rect.y + ", " + (int)rect.width + ", " + (int)rect.height + ") \"" + text + "\""; }
	}
}

// Stand-in for the Unity engine: time, levels, input, screen, log, saved preferences, resources,
// cursor and the web request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian,
		Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, Hungarian, Unknown
	}

	public enum CursorMode { Auto, ForceSoftware }

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return EngineHost.FrameTime; } }
		/// <summary>
		/// Fixed at 1 and read-only here; Unity lets scripts set it to slow or pause time.
		/// </summary>
		public static float timeScale { get { return 1; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Always English here, whatever the machine's language, unlike Unity.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		/// <summary>Loads at the end of this frame; a level not in the build logs an error and changes nothing.</summary>
		public static void LoadLevel(string name) { load(name, false); }
		public static void LoadLevelAdditive(string name) { load(name, true); }
		static void load(string name, bool additive)
		{
			if (!EngineHost.hasScene(name)) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			EngineHost.requestLevel(name, additive);
		}

		// The web player's streaming of levels.
		public static bool CanStreamedLevelBeLoaded(string name) { return EngineHost.streamProgress(name) >= 1; }
		public static float GetStreamProgressForLevel(string name) { return EngineHost.streamProgress(name); }

		/// <summary>There is no browser: the script is written to standard output.</summary>
		public static void ExternalEval(string script)
		{
			EngineHost.externalEvals.Add(script);
			Console.WriteLine("ExternalEval: " + script);
		}
	}

	public static class Input
	{
		internal static bool[] down = new bool[3], up = new bool[3];
		internal static string typed = "";
		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKeyDown { get; internal set; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }

		internal static void clear(bool all)
		{
			down = new bool[3]; up = new bool[3];
			anyKeyDown = false;
			typed = "";
			if (all) mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, unlike Unity, where width and height are read-only and change through
		/// Screen.SetResolution.
		/// </summary>
		public static int width { get; set; }
		public static int height { get; set; }
		public static bool showCursor = true;
		static Screen() { width = 1024; height = 768; }
	}

	public static class Cursor
	{
		/// <summary>Name of the cursor texture set last.</summary>
		public static string current { get; private set; }
		/// <summary>
		/// Only records the texture's name; hotspot and mode are ignored and no cursor image
		/// changes, unlike Unity.
		/// </summary>
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { current = texture == null ? null : texture.name; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message)
		{
			EngineHost.errors.Add("" + message);
			Console.Error.WriteLine("ERROR: " + message);
		}
	}

	/// <summary>Kept in memory; loaded from and saved to the file that PLAYERPREFS_FILE names (none: nothing is written).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;
		public static string file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");

		static Dictionary<string, object> values
		{
			get
			{
				if (_values != null) return _values;
				_values = new Dictionary<string, object>();
				if (!string.IsNullOrEmpty(file) && File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						_values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? (object)int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
					}
				return _values;
			}
		}

		static T get<T>(string key, T def) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static int GetInt(string key, int def = 0) { return get(key, def); }
		public static float GetFloat(string key, float def = 0) { return get(key, def); }
		public static string GetString(string key, string def = "") { return get(key, def); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }

		/// <summary>
		/// Nothing reaches the file unless Save is called; Unity also writes preferences to disk on
		/// quit by itself.
		/// </summary>
		public static void Save()
		{
			if (string.IsNullOrEmpty(file)) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(t + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(file, lines);
		}
	}

	/// <summary>Reads the Resources folder beside the program: .xml/.txt give a TextAsset, .png a blank texture or sprite of its size.</summary>
	public static class Resources
	{
		static Dictionary<string, Object> _cache = new Dictionary<string, Object>();
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object found;
			if (_cache.TryGetValue(key, out found)) return found;
			string file = Path.Combine(root, path);
			string name = Path.GetFileName(path);
			if ((type == typeof(Object) || type == typeof(TextAsset)) && (File.Exists(file + ".xml") || File.Exists(file + ".txt")))
			{
				TextAsset t = new TextAsset();
				t.text = File.ReadAllText(File.Exists(file + ".xml") ? file + ".xml" : file + ".txt");
				found = t;
			}
			else if (File.Exists(file + ".png") && (type == typeof(Sprite) || type.IsAssignableFrom(typeof(Texture2D))))
			{
				byte[] h = new byte[24];
				using (FileStream fs = File.OpenRead(file + ".png")) fs.ReadExactly(h, 0, 24);
				Texture2D tex = new Texture2D(h[16] << 24 | h[17] << 16 | h[18] << 8 | h[19], h[20] << 24 | h[21] << 16 | h[22] << 8 | h[23]);
				tex.name = name;
				if (type == typeof(Sprite)) { Sprite s = new Sprite(); s.texture = tex; found = s; }
				else found = tex;
			}
			// Audio clips, materials and any other asset kind or file type come back null here,
			// unlike Unity, which loads any asset found under Resources.
			if (found == null) return null;
			found.name = name;
			_cache[key] = found;
			return found;
		}

		public static void UnloadAsset(Object asset)
		{
			foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(_cache))
				if (ReferenceEquals(kv.Value, asset)) _cache.Remove(kv.Key);
		}
	}

	/// <summary>A real HTTP GET started by the constructor; the http_proxy setting routes it.</summary>
	public class WWW
	{
		static HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task _task;
		string _text = "", _error;

		public WWW(string url) { _task = fetch(url); }

		async Task fetch(string url)
		{
			try
			{
				HttpResponseMessage r = await _client.GetAsync(url).ConfigureAwait(false);
				_text = await r.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { _error = e.Message; }
		}

		public bool isDone { get { return _task.IsCompleted; } }
		internal void finish() { _task.Wait(); }
		public string error { get { return isDone ? _error : null; } }
		public string text { get { return isDone ? _text : ""; } }
	}
}

// Stand-ins for Unity's static services: Time (the host's clock), Input (set by the host), Debug
// (printed by the host), PlayerPrefs (in memory), Resources (files under src/Resources) and
// Application (scene loading by build order, quitting).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		internal static float fixedTime;
	}

	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> down = new HashSet<string>();
		internal static readonly HashSet<string> up = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly List<string> joysticks = new List<string>();

		public static Vector3 mousePosition = Vector3.zero;
		public static bool mousePresent;

		/// <summary>
		/// An unknown or null button name gives false here, while Unity throws an ArgumentException
		/// for a button that is not set up in its Input Manager.
		/// </summary>
		public static bool GetButton(string name) { return name != null && held.Contains(name); }
		public static bool GetButtonDown(string name) { return name != null && down.Contains(name); }
		public static bool GetButtonUp(string name) { return name != null && up.Contains(name); }

		public static float GetAxis(string name)
		{
			float v;
			return name != null && axes.TryGetValue(name, out v) ? v : 0f;
		}

		/// <summary>
		/// Gives exactly what GetAxis gives. In Unity, GetAxis is smoothed over time for key input
		/// and GetAxisRaw is not.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("Mouse" + button); }
		public static string[] GetJoystickNames() { return joysticks.ToArray(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.Print("[warning] " + message); }
		public static void LogError(object message) { Host.Print("[error] " + message); }

		public static void LogException(Exception e)
		{
			if (e is System.Reflection.TargetInvocationException && e.InnerException != null) e = e.InnerException;
			string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Host.Print("[error] " + e.GetType().Name + ": " + e.Message + " " + where);
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// The file under Resources/ with that path and any extension; the same asset each time.
		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = null;
			if (Directory.Exists(dir))
			{
				foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
				{
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) file = f;
				}
			}
			if (file == null) return null;
			switch (Path.GetExtension(file))
			{
				case ".txt":
					asset = new TextAsset(File.ReadAllText(file));
					break;
				// A .mat gives a new Material that ignores the file's contents, while Unity loads
				// the material's saved settings.
				case ".mat":
					asset = new Material();
					break;
				// A .png gives a new empty Sprite without reading the file, while Unity's untyped
				// Load returns the image as a Texture2D.
				case ".png":
					asset = new Sprite();
					break;
				case ".prefab":
					GameObject prefab = new GameObject(Path.GetFileName(path), true);
					prefab.prefabComponents = new List<Type>();
					foreach (string line in File.ReadAllLines(file))
					{
						if (line.Trim() != "") prefab.prefabComponents.Add(Host.FindType(line.Trim()));
					}
					asset = prefab;
					break;
				default:
					return null;
			}
			asset.name = Path.GetFileName(path);
			loaded[path] = asset;
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;

		public static void LoadLevel(string name) { Host.pendingLoad = Host.SceneIndex(name); }

		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Host.SceneIndex(name)); }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation { sceneIndex = index, allowSceneActivation = true };
			Host.loads.Add(op);
			return op;
		}

		public static void Quit() { Host.quitRequested = true; }
	}
}

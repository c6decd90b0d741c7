// Stand-in for the Unity engine (not Unity's code): application, screen, time, input, GUI, files
// and logging. The host (example/) hands in the input; Engine runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		// The host points these at the game's files and at the folder progress is saved in.
		public static string dataPath { get; set; }
		public static string persistentDataPath { get; set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		// The scene is switched at the end of the frame.
		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		public static void Quit()
		{
			foreach (GameObject go in Engine.sceneObjects())
				foreach (Component c in go.components.ToArray()) Engine.call(c, "OnApplicationQuit");
			Engine.quit = true;
		}
	}

	public static class Screen
	{
		public static int width { get { return 2048; } }
		public static int height { get { return 1536; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class Input
	{
		internal static Vector3 position, delta;
		internal static bool held, down, up;
		internal static KeyCode key;
		internal static float wheel;
		internal static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get { return position; } }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetKeyDown(KeyCode k) { return k == key; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		// Mouse axes are the pointer's movement this frame at Unity's default sensitivity.
		public static float GetAxis(string axis)
		{
			switch (axis)
			{
				case "Mouse X": return delta.x * 0.1f;
				case "Mouse Y": return delta.y * 0.1f;
				case "Mouse ScrollWheel": return wheel;
			}
			return 0;
		}
	}

	// Immediate-mode GUI: controls answer the host's tap of this frame, in screen coordinates
	// with the origin top left. What was drawn is kept for the host to show.
	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static bool changed;
		internal static List<string> drawn = new List<string>();

		static Rect screen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0)), b = matrix.MultiplyPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
			return new Rect(a.x, a.y, b.x - a.x, b.y - a.y);
		}

		static bool tapped(Rect r) { return Engine.tapAt.HasValue && r.Contains(Engine.tapAt.Value); }

		public static void Label(Rect position, string text, GUIStyle style)
		{
			drawn.Add("label \"" + text + "\" " + screen(position));
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect r = screen(position);
			drawn.Add("button \"" + text + "\" " + r);
			return tapped(r);
		}

		// The top of the slider gives topValue, the bottom bottomValue.
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			Rect r = screen(position);
			drawn.Add("slider " + value.ToString("0.##", CultureInfo.InvariantCulture) + " " + r);
			if (!tapped(r)) return value;
			float v = topValue + (bottomValue - topValue) * (Engine.tapAt.Value.y - r.y) / r.height;
			changed |= v != value;
			return v;
		}
	}

	public static class Resources
	{
		// Reads Resources/<path>.xml under dataPath, the file the level editor saves.
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(Application.dataPath, "Resources", path + ".xml");
			if (!File.Exists(file)) return null;
			TextAsset asset = new TextAsset();
			asset.text = File.ReadAllText(file);
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}

	// Kept in a file under persistentDataPath, so that values survive a restart.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> prefs()
		{
			if (values != null && loadedFrom == file) return values;
			values = new Dictionary<string, string>();
			loadedFrom = file;
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return values;
		}

		static void set(string key, string value)
		{
			prefs()[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in values) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(file, lines);
		}

		static string get(string key) { string v; return prefs().TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { set(key, value); }
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { float v; return float.TryParse(get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue) { return get(key) ?? defaultValue; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}

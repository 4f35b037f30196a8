// Plain stand-in for Unity's Time, Debug, PlayerPrefs and Application. Debug prints to standard
// output; PlayerPrefs persist to a file in Application.persistentDataPath (MERMAID_DATA_PATH points
// it elsewhere).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get { return Engine.frameCount; } }
		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
		internal static void Reset() { timeScale = 1; time = 0; deltaTime = 0; unscaledTime = 0; unscaledDeltaTime = 0; }
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the player prints it, tests may read it.</summary>
		public static Action<string> Output = Console.WriteLine;
		public static void Log(object message) { Output(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Unity's warnings and errors go to separate log levels; this stub only prefixes the text.
		/// </summary>
		public static void LogWarning(object message) { Output("Warning: " + message); }
		public static void LogError(object message) { Output("Error: " + message); }
		public static void LogException(Exception e) { Output("Exception: " + e); }
		/// <summary>
		/// Empty here, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		/// <summary>Runs like the editor's play mode, so the game takes its editor branches (no device bridge).</summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
		public static bool isEditor { get { return true; } }
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Unity's default is -1, which lets the platform choose the frame rate.
		/// </summary>
		public static int targetFrameRate = 30;
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("MERMAID_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MermaidHighSchool");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>As the editor's project Assets folder: the game writes its screenshot beside it (its parent).</summary>
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[Application.OpenURL] " + url); }
		/// <summary>
		/// Unity ignores Quit in the editor; this stub logs it and sets QuitRequested.
		/// </summary>
		public static void Quit() { Debug.Log("[Application.Quit]"); QuitRequested = true; }
		public static bool QuitRequested;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null) Reload();
				return s_Values;
			}
		}
		/// <summary>Reads the stored prefs again from their file, as a new start of the game does.</summary>
		public static void Reload()
		{
			s_Values = new Dictionary<string, string>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
			}
		}
		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in Values) sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
			File.WriteAllText(FilePath, sb.ToString());
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		/// <summary>
		/// Writes the whole file on every change, unlike Unity, which keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, "i" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f" + value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int r;
			return Values.TryGetValue(key, out v) && v[0] == 'i' && int.TryParse(v.Substring(1), out r) ? r : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0)
		{
			string v;
			float r;
			return Values.TryGetValue(key, out v) && v[0] == 'f' && float.TryParse(v.Substring(1), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v[0] == 's' ? v.Substring(1) : defaultValue;
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}
}

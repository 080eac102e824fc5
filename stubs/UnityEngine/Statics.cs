// Stand-in for the Unity 4 engine (UnityEngine): static services (Time, Input, Screen, Application, Resources, PlayerPrefs, SystemInfo, Debug, GUI).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Gives the raw deltaTime; Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; private set; }
		/// <summary>
		/// Advances only by the dt passed to Tick, so it follows simulated time, not wall-clock
		/// time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }

		internal static void Tick(float dt)
		{
			deltaTime = dt;
			time += dt;
			realtimeSinceStartup += dt;
		}
		internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; }
	}

	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static Vector3 s_Mouse, s_NextMouse;
		static bool s_Down, s_Up, s_NextPressed, s_NextDown, s_NextUp;
		static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_NextKeys = new HashSet<KeyCode>();

		// host: the mouse / finger as the next frame sees it
		public static void SetMouse(Vector3 screenPosition, bool pressed)
		{
			s_NextMouse = screenPosition;
			if (pressed && !s_NextPressed) s_NextDown = true;
			if (!pressed && s_NextPressed) s_NextUp = true;
			s_NextPressed = pressed;
		}
		// host: the key is down during the next frame
		public static void PressKey(KeyCode key) { s_NextKeys.Add(key); }

		internal static void Tick()
		{
			s_Mouse = s_NextMouse;
			s_Down = s_NextDown;
			s_Up = s_NextUp;
			s_NextDown = s_NextUp = false;
			s_Keys = s_NextKeys;
			s_NextKeys = new HashSet<KeyCode>();
		}
		internal static void Reset()
		{
			s_Mouse = s_NextMouse = Vector3.zero;
			s_Down = s_Up = s_NextPressed = s_NextDown = s_NextUp = false;
			s_Keys.Clear();
			s_NextKeys.Clear();
		}

		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// Only button 0 can report a press here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
		/// <summary>
		/// Always 0 in this stub, so touch handling never runs; Unity reports the current touches.
		/// </summary>
		public static int touchCount { get { return 0; } }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 96f;
	}

	public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Unknown }

	public static class Application
	{
		internal static string s_Level = "";
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get { return s_Level; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void Quit() { Engine.Quit(); }
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "zh": return SystemLanguage.Chinese;
					case "nl": return SystemLanguage.Dutch;
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "pt": return SystemLanguage.Portuguese;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.Unknown;
				}
			}
		}
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

		// host: an asset (usually a prefab made in Engine.PrefabScope) loadable under this path
		public static void Register(string path, Object asset) { s_Assets[path] = asset; }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (s_Assets.TryGetValue(path, out o) && o && systemTypeInstance.IsInstanceOfType(o)) return o;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public static class PlayerPrefs
	{
		public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Read().TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value)
		{
			Dictionary<string, string> d = Read();
			d[key] = value;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> kv in d) sb.Append(Escape(kv.Key)).Append('=').Append(Escape(kv.Value)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			// Writes the file on every SetString; Unity keeps changes in memory until
			// PlayerPrefs.Save or quit.
			File.WriteAllText(FilePath, sb.ToString());
		}

		static Dictionary<string, string> Read()
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int i = line.IndexOf('=');
					if (i > 0) d[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
				}
			return d;
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
			}
			return sb.ToString();
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] h = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
				return Convert.ToHexString(h).ToLowerInvariant();
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class GUI
	{
		/// <summary>
		/// Draws nothing; Unity draws the label during OnGUI.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { }
	}
	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}
	public class GUIStyleState
	{
		public Color textColor;
	}
}

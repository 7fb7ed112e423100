// Stand-in for the Unity engine: Application, Screen, Input, Debug, LayerMask, PlayerPrefs and the platform enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
		Hungarian = 18
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		// Set by the host: what a quit does (the player stops).
		public static Action OnQuit = delegate { };

		public static void Quit() { OnQuit(); }
	}

	public static class Screen
	{
		public static int width = 720;
		public static int height = 1280;
		public static int sleepTimeout;
	}

	public struct Touch
	{
		public Vector2 position;
		public int fingerId;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> sPressed = new HashSet<KeyCode>();
		static bool sTouched;
		static Vector3 sMouse;

		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetKey(KeyCode key) { return sDown.Contains(key) || sPressed.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sTouched; }
		public static bool GetMouseButton(int button) { return button == 0 && sTouched; }
		public static Vector3 mousePosition { get { return sMouse; } }
		public static int touchCount { get { return sTouched ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			Touch t = new Touch();
			t.position = sMouse;
			return t;
		}

		// Host hooks: a key or a touch counts for the next frame only.
		public static void PressKey(KeyCode key) { sDown.Add(key); }
		public static void TouchScreen(Vector2 position)
		{
			sTouched = true;
			sMouse = position;
		}

		public static void ResetInputAxes() { EndFrame(); }

		internal static void EndFrame()
		{
			sDown.Clear();
			sTouched = false;
		}
	}

	public static class Debug
	{
		// Where log lines go; the player writes them to standard error.
		public static Action<string> Sink = delegate(string line) { Console.Error.WriteLine(line); };

		public static void Log(object message) { Sink("[log] " + message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Sink("[warning] " + message); }
		public static void LogError(object message) { Sink("[error] " + message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Sink("[exception] " + exception); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public struct LayerMask
	{
		// Layer indices by name; BallTypes.LayerTag gives Monster 8 and Ball 10.
		static readonly Dictionary<string, int> sLayers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "UI", 5 }, { "Monster", 8 }, { "Monster_Spear", 9 }, { "Ball", 10 },
			{ "Ball_Spear", 11 }, { "Bumper", 12 }
		};

		public int value;

		public static int NameToLayer(string layerName)
		{
			int layer;
			return sLayers.TryGetValue(layerName, out layer) ? layer : -1;
		}

		public static implicit operator int(LayerMask mask) { return mask.value; }
	}

	// Kept in a file on this machine, as a device keeps its preferences across runs.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sValues;
		static string sFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ball-rpg", "playerprefs.txt");

		// Host hook: where the preferences are kept (the next read comes from there).
		public static string FilePath
		{
			get { return sFilePath; }
			set
			{
				sFilePath = value;
				sValues = null;
			}
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (sValues == null)
				{
					sValues = new Dictionary<string, string>();
					if (File.Exists(sFilePath))
						foreach (string line in File.ReadAllLines(sFilePath))
						{
							int eq = line.IndexOf('=');
							if (eq > 0)
								sValues[line.Substring(0, eq)] = Uri.UnescapeDataString(line.Substring(eq + 1));
						}
				}
				return sValues;
			}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(sFilePath));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "=" + Uri.EscapeDataString(pair.Value));
			File.WriteAllLines(sFilePath, lines);
		}
	}
}

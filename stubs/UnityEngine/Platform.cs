// Stand-in for the Unity engine: Application, Screen, Input, Debug, LayerMask, PlayerPrefs and the platform enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { English = 10, Japanese = 22 }

	public enum KeyCode { Escape = 27 }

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
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }

		// Host hooks: a key counts for the next frame only; a touch reaches nothing, since no script of the game
		// reads touches.
		public static void PressKey(KeyCode key) { sDown.Add(key); }
		public static void TouchScreen(Vector2 position) { }

		public static void ResetInputAxes() { EndFrame(); }

		internal static void EndFrame()
		{
			sDown.Clear();
		}
	}

	public static class Debug
	{
		// Where log lines go; the player writes them to standard error.
		public static Action<string> Sink = delegate(string line) { Console.Error.WriteLine(line); };

		public static void Log(object message) { Sink("[log] " + message); }
		public static void LogWarning(object message) { Sink("[warning] " + message); }
		public static void LogError(object message) { Sink("[error] " + message); }
		public static void LogException(Exception exception) { Sink("[exception] " + exception); }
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

		public static int NameToLayer(string layerName)
		{
			int layer;
			return sLayers.TryGetValue(layerName, out layer) ? layer : -1;
		}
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

// Stand-in for the Unity engine (not Unity itself): scenes, time, input, screen, logs and the
// data the game keeps on the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(Host.dataPath);
				return Host.dataPath;
			}
		}

		/// <summary>From the current culture's language; Unknown when it has none of the names.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo culture = CultureInfo.CurrentCulture;
				while (!culture.IsNeutralCulture && culture.Parent != culture) culture = culture.Parent;
				SystemLanguage language;
				return Enum.TryParse(culture.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void LoadLevel(string name) { Player.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Player.RequestLoad(name, true); }
		public static AsyncOperation LoadLevelAsync(string name) { return Player.LoadAsync(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Player.LoadAsync(name, true); }

		public static void Quit() { Host.quit = true; }
	}

	/// <summary>
	/// Only ten languages and Unknown exist here, where Unity's enum has many more, so any other
	/// culture's language gives Unknown.
	/// </summary>
	public enum SystemLanguage { English, Spanish, French, German, Italian, Korean, Chinese, Japanese, Russian, Portuguese, Unknown }

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { Escape = 27 }

	/// <summary>Mouse button 0 is the touch; edges last one frame.</summary>
	public static class Input
	{
		internal static HashSet<KeyCode> queued = new HashSet<KeyCode>();
		private static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		private static bool held, down, up;

		internal static void NextFrame()
		{
			down = Host.touch && !held;
			up = !Host.touch && held;
			held = Host.touch;
			keysDown = queued;
			queued = new HashSet<KeyCode>();
		}

		/// <summary>
		/// Only mouse button 0 ever reads pressed here, while Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here, where Unity gives false in a release build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	/// <summary>Kept in a file in the data folder, so values last between runs.</summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, int> values;
		private static string loadedFrom;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		private static Dictionary<string, int> Values
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom)
						? File.ReadAllLines(loadedFrom).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		/// <summary>
		/// Only int values are kept here, and each SetInt rewrites the whole file at once. Unity
		/// also keeps floats and strings and writes them on Save or quit.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public sealed class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		/// <summary>A text asset from the Resources folder beside the program (.xml or .txt); null when missing.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Only text assets are found here, from .xml or .txt files, while Unity's
			// Resources.Load can give any asset type.
			foreach (string extension in new[] { ".xml", ".txt" })
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}

	public static class SystemInfo
	{
		/// <summary>32 hex digits stable for the machine: its machine id, else a hash of its name.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : string.Empty;
				if (id.Length == 32) return id;
				return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly System.Collections.IEnumerator routine;
		internal bool done;
		internal float resumeAt;
		internal int frame;
		internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine) { this.owner = owner; this.routine = routine; }
	}

	/// <summary>A scene load that happens at the end of a frame once activation is allowed.</summary>
	public sealed class AsyncOperation : YieldInstruction
	{
		internal string scene;
		internal bool additive;
		public bool allowSceneActivation { get; set; } = true;
		internal bool isDone;
	}
}

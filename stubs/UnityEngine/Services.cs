// Stand-in for Unity's UnityEngine Time, Debug, Random, PlayerPrefs, Application, Screen, Input, Resources (Unity can't run here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)UnityHost.time;
		/// <summary>
		/// Each frame lasts exactly UnityHost.FrameTime here, and unscaledDeltaTime below gives the
		/// same value. In Unity, both follow the real frame duration, and only deltaTime is scaled
		/// by Time.timeScale.
		/// </summary>
		public static float deltaTime => UnityHost.FrameTime;
		public static float unscaledDeltaTime => UnityHost.FrameTime;
		public static int frameCount => UnityHost.frameCount;
	}

	public static class Debug
	{
		static string S(object m) => m == null ? "Null" : m.ToString();
		public static void Log(object message) => UnityHost.Out.WriteLine(S(message));
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogError(object message) => UnityHost.Out.WriteLine("Error: " + S(message));
	}

	public static class Random
	{
		static System.Random rnd = new System.Random();
		public static void InitState(int seed) => rnd = new System.Random(seed);
		/// min inclusive, max exclusive.
		public static int Range(int min, int max) => max <= min ? min : rnd.Next(min, max);
		/// Both ends inclusive.
		public static float Range(float min, float max) => min + (max - min) * value;
		public static float value => (float)(rnd.Next(0, 0x1000001) / (double)0x1000000);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static Dictionary<string, object> P { get { if (prefs == null) Load(); return prefs; } }
		static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unesc(string s) => System.Text.RegularExpressions.Regex.Replace(s, @"\\(.)", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value);
		/// Reads UnityHost.PrefsPath: lines "i|s TAB key TAB value".
		internal static void Load()
		{
			prefs = new Dictionary<string, object>();
			if (UnityHost.PrefsPath == null || !File.Exists(UnityHost.PrefsPath)) return;
			foreach (string line in File.ReadAllLines(UnityHost.PrefsPath))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3) continue;
				string k = Unesc(f[1]), v = Unesc(f[2]);
				prefs[k] = f[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}
		public static void Save()
		{
			if (UnityHost.PrefsPath == null) return;
			string dir = Path.GetDirectoryName(Path.GetFullPath(UnityHost.PrefsPath));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(UnityHost.PrefsPath, P.Select(kv =>
				(kv.Value is int ? "i" : "s") + "\t" + Esc(kv.Key) + "\t" + Esc(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
		static T Get<T>(string key, T def) => P.TryGetValue(key, out object v) && v is T t ? t : def;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) => P[key] = value;
		public static void SetString(string key, string value) => P[key] = value ?? "";
	}

	public enum RuntimePlatform { Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// This stub always reports Android, unlike Unity, which reports the platform that is
		/// actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static NetworkReachability internetReachability => UnityHost.Reachability;
		public static string persistentDataPath => UnityHost.PersistentDataPath;
		/// <summary>
		/// This stub only records the URL and writes a note, and Quit below only sets QuitCalled.
		/// Unity opens the URL and closes the player.
		/// </summary>
		public static void OpenURL(string url) { UnityHost.OpenedUrls.Add(url); UnityHost.Note("OpenURL " + url); }
		public static void Quit() { UnityHost.QuitCalled = true; UnityHost.Note("Application.Quit"); }
	}

	public static class Screen
	{
		public static int width => UnityHost.ScreenWidth;
		public static int height => UnityHost.ScreenHeight;
	}

	public enum KeyCode { Escape = 27, K = 107 }
	public enum TouchPhase { Began, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => UnityHost.keysDown.Contains(key);
		public static Touch[] touches => UnityHost.Touches();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public static class Resources
	{
		/// The prefab the host registered for the path (an asset, not in the scene), or null.
		public static Object Load(string path)
		{
			var a = UnityHost.LoadPrefab(path);
			if (a == null) UnityHost.Note("Resources.Load: nothing at " + path);
			return a;
		}
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type type)
		{
			var a = Load(path) as GameObject;
			return a == null || type.IsInstanceOfType(a) ? a : typeof(Component).IsAssignableFrom(type) ? a.GetComponent(type) : null;
		}
	}
}

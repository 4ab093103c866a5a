// Stand-in for UnityEngine's Time, Application, Input, PlayerPrefs, Debug, Resources and Screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime = Engine.FrameTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time;
		public static float realtimeSinceStartup;
	}

	public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, WindowsEditor }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Always LinuxPlayer, whatever the host, unlike Unity, which reports the platform it runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(Engine.order[index]); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoadAsync(name); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLoadAsync(Engine.order[index]); }
		public static void Quit() { PlayerPrefs.Save(); Engine.quit = true; }
	}

	public enum KeyCode { None, Space, Escape, Return, UpArrow, DownArrow, LeftArrow, RightArrow, LeftShift, F1, F2,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(),
			pending = new HashSet<KeyCode>(), once = new HashSet<KeyCode>();

		// The host's side: press goes down for the next frame and up after it; hold keeps it down.
		public static void Press(KeyCode k) { pending.Add(k); once.Add(k); }
		public static void Hold(KeyCode k) { pending.Add(k); }
		public static void Release(KeyCode k) { held.Remove(k); }
		internal static void Clear() { held.Clear(); down.Clear(); pending.Clear(); once.Clear(); }
		internal static void BeginFrame()
		{
			foreach (KeyCode k in pending) if (held.Add(k)) down.Add(k);
			pending.Clear();
		}
		internal static void EndFrame()
		{
			down.Clear();
			held.ExceptWith(once);
			once.Clear();
		}

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyDown(string name) { return down.Contains((KeyCode)Enum.Parse(typeof(KeyCode), name, true)); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		/// <summary>
		/// Unlike Unity's smoothed axes, the value jumps straight to -1, 0 or 1 from held keys, and
		/// any name but Horizontal reads the vertical keys where Unity rejects an axis that is not
		/// set up.
		/// </summary>
		public static float GetAxis(string axis)
		{
			if (axis == "Horizontal") return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
			return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
		}
		static float Axis(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }
	}

	public static class PlayerPrefs
	{
		public static string path = "game.prefs";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs()
		{
			if (prefs != null) return prefs;
			prefs = new Dictionary<string, string>();
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0) prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			return prefs;
		}
		// Forgets what is in memory, so the next read comes from the file, as after a restart.
		public static void Reload() { prefs = null; }

		static string Get(string key, string def) { string v; return Prefs().TryGetValue(key, out v) ? v : def; }
		public static int GetInt(string key, int def = 0) { return int.Parse(Get(key, def.ToString())); }
		public static float GetFloat(string key, float def = 0) { return float.Parse(Get(key, def.ToString("R", System.Globalization.CultureInfo.InvariantCulture)), System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string def = "") { return Get(key, def); }
		public static void SetInt(string key, int v) { Prefs()[key] = v.ToString(); }
		public static void SetFloat(string key, float v) { Prefs()[key] = v.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
		public static void SetString(string key, string v) { Prefs()[key] = v; }
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Prefs()) lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	public static class Resources
	{
		/// <summary>
		/// Only checks for a png under Resources beside the program and returns a Texture carrying
		/// just the name, where Unity loads the asset itself.
		/// </summary>
		public static Object Load(string name)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".png");
			return File.Exists(file) ? new Texture { name = name } : null;
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}
}

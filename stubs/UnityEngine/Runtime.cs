// Stands in for the Unity engine: time, screen, input, platform, log and saved preferences.
// The host sets the input and the screen size; Engine.Frame advances the time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public enum KeyCode { W, A, S, D, Space, Escape }

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();	// held keys
		public static readonly HashSet<int> buttons = new HashSet<int>();	// held mouse buttons
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static void Quit() { Engine.Quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Kept in memory; once the host names a file, read from it and written to it on each change.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static string file;

		public static void Open(string path)
		{
			ints.Clear();
			file = path;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] kv = line.Split('=');
				int v;
				if (kv.Length == 2 && int.TryParse(kv[1], out v)) ints[kv[0].Trim()] = v;
			}
		}
		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return ints.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value)
		{
			ints[key] = value;
			if (file != null) File.WriteAllLines(file, ints.Select(kv => kv.Key + "=" + kv.Value));
		}
	}
}

// Stand-in for Unity's runtime services: Time, Screen, Application, Debug, Gizmos, PlayerPrefs and
// Input. The host and the tests feed Input and read Application's requests; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static class Application {
		/// <summary>Set by Quit; the host ends after the frame.</summary>
		public static bool quitRequested;
		/// <summary>Set by LoadLevel; the host loads that scene after the frame.</summary>
		public static string levelRequested;
		public static void Quit() { quitRequested = true; }
		public static void LoadLevel(string name) { levelRequested = name; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	/// <summary>Kept in a file: $PLAYERPREFS_FILE, or PlayerPrefs.txt in the working folder.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"; } }
		static Dictionary<string, string> All { get { if (values == null) Load(); return values; } }

		/// <summary>Reads the saved values, as a new start of the game does.</summary>
		public static void Load() {
			values = new Dictionary<string, string>();
			if (!File.Exists(Path)) return;
			foreach (string line in File.ReadAllLines(Path)) {
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}
		/// <summary>
		/// Values reach the file only through Save; Unity also writes them when the application
		/// quits.
		/// </summary>
		public static void Save() { File.WriteAllLines(Path, All.Select(p => p.Key + "\t" + p.Value)); }
		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static void SetFloat(string key, float value) { All[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { All[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static float GetFloat(string key) { float v; return All.ContainsKey(key) && float.TryParse(All[key], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static int GetInt(string key) { int v; return All.ContainsKey(key) && int.TryParse(All[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode {
		None, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119,
		KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		RightShift = 303, LeftShift = 304
	}

	/// <summary>
	/// Fed by the host and the tests before each frame: the fingers on the screen, the keys and
	/// mouse buttons held, the mouse position and the scroll. Fingers and scroll last one frame.
	/// </summary>
	public static class Input {
		static Touch[] fingers = new Touch[0];
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), was = new HashSet<KeyCode>();
		static bool[] buttons = new bool[3], buttonsWas = new bool[3];
		static Vector3 mouse, mouseWas;
		static Vector2 scroll;
		public static bool mousePresent = true;

		public static void SetTouches(params Touch[] touches) { fingers = touches; }
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetMouse(Vector3 position) { mouse = position; }
		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
		public static void SetScroll(float dy) { scroll = new Vector2(0, dy); }
		/// <summary>Lets go of every finger, key and button.</summary>
		public static void Reset() {
			fingers = new Touch[0];
			held.Clear();
			buttons = new bool[3];
			scroll = Vector2.zero;
		}

		internal static void EndFrame() {
			fingers = new Touch[0];
			was = new HashSet<KeyCode>(held);
			buttonsWas = (bool[])buttons.Clone();
			mouseWas = mouse;
			scroll = Vector2.zero;
		}

		public static int touchCount { get { return fingers.Length; } }
		public static Touch GetTouch(int index) { return fingers[index]; }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !was.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && was.Contains(key); }
		/// <summary>
		/// Only Jump on Space is known here, and any other name gives false, where Unity reports a
		/// button that is not set up.
		/// </summary>
		public static bool GetButton(string name) { return name == "Jump" && GetKey(KeyCode.Space); }
		/// <summary>
		/// Keyboard axes jump straight to -1, 0 or 1, and mouse axes give the raw pixel change
		/// since the last frame. Unity smooths keyboard axes and scales mouse motion by the axis
		/// sensitivity.
		/// </summary>
		public static float GetAxis(string name) {
			switch (name) {
			case "Horizontal": return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
			case "Vertical": return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
			case "Mouse X": return mouse.x - mouseWas.x;
			case "Mouse Y": return mouse.y - mouseWas.y;
			}
			return 0;
		}
		static float Axis(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1 : 0; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Vector2 mouseScrollDelta { get { return scroll; } }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsWas[button]; }
	}
}

/*
 * Turns typed commands into player input and steps the game one frame at a time. Run splits a line
 * into words, sets touches, mouse, keys or UI values through Input and Scenes, runs one or more
 * frames and prints Status. Frame steps the engine and then acts on any scene-load or quit request
 * the scripts left in Application, so scene changes happen between frames. Start must run first to
 * load preferences and the first scene. Once quit is set, Frames runs no more frames and Run
 * returns false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: runs frames at 60 a second and turns typed lines into a player's touches,
/// clicks and keys. After each command it prints one status line.
/// </summary>
public class Host {
	public string scene;
	public bool quit;
	public TextWriter output = Console.Out;

	public void Start(string name) {
		PlayerPrefs.Load();
		Load(name);
	}

	void Load(string name) {
		// Input is reset before the name is checked, so it is reset even when the scene is refused
		// and the old one stays.
		Input.Reset();
		if (Scenes.Load(name)) {
			scene = name;
		} else {
			output.WriteLine("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
		}
	}

	/// <summary>One frame, then what the scripts asked of the host: a scene to load, or to quit.</summary>
	public void Frame() {
		Engine.Frame();
		if (Application.levelRequested != null) {
			string level = Application.levelRequested;
			// The request is cleared before Load, so a request that a script makes while the new
			// scene is being built survives for the next frame instead of being erased.
			Application.levelRequested = null;
			Load(level);
		}
		// Nothing in this class clears quit once it is set, whether here or by the quit command.
		if (Application.quitRequested) quit = true;
	}
	public void Frames(int n) {
		for (int i = 0; i < n && !quit; i++) Frame();
	}

	/// <summary>
	/// Parsing with the invariant culture makes "0.5" read the same under any locale; text that is
	/// not a number throws out of Run.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>A screen point: "X Y", or the point where the camera sees a named object.</summary>
	Vector2? Point(string[] w, int at) {
		// Two words where the first is a number are X and Y in pixels, so "tap 640 360" is (640,
		// 360), and the second word must then parse too; anything else, a lone number included, is
		// looked up as an object name.
		if (w.Length > at + 1 && float.TryParse(w[at], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) {
			return new Vector2(x, F(w[at + 1]));
		}
		GameObject g = w.Length > at ? GameObject.Find(w[at]) : null;
		if (g == null || Camera.main == null) {
			output.WriteLine("nothing named " + (w.Length > at ? w[at] : "") + " is shown");
			return null;
		}
		return Camera.main.WorldToScreenPoint(g.transform.position);
	}

	static Touch Finger(int id, Vector2 pos, Vector2 delta, TouchPhase phase) {
		return new Touch { fingerId = id, position = pos, deltaPosition = delta, phase = phase };
	}

	/// <summary>Runs one typed command; false once the game has quit.</summary>
	public bool Run(string line) {
		// A null separator splits on any whitespace, and dropping empty entries keeps runs of
		// spaces or tabs from making empty words.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return !quit;
		int frames;
		switch (w[0]) {
		// One finger goes down (Began) for one frame and lifts (Ended) on the next, then one more
		// frame runs: three frames in all.
		case "tap": {
			Vector2? p = Point(w, 1);
			if (p == null) return !quit;
			Input.SetTouches(Finger(0, p.Value, Vector2.zero, TouchPhase.Began));
			Frame();
			Input.SetTouches(Finger(0, p.Value, Vector2.zero, TouchPhase.Ended));
			Frame();
			Frame();
			break;
		}
		case "swipe": {
			// Missing coordinates throw. "swipe 0 0 100 0 4" sends Began at (0,0), then Moved at x
			// 25, 50, 75 and 100, each with delta (25,0), then Ended at (100,0) and one extra
			// frame: 7 frames.
			Vector2 a = new Vector2(F(w[1]), F(w[2])), b = new Vector2(F(w[3]), F(w[4]));
			frames = w.Length > 5 ? int.Parse(w[5]) : 5;
			Input.SetTouches(Finger(0, a, Vector2.zero, TouchPhase.Began));
			Frame();
			// With a count of 0 or less this loop doesn't run, and the swipe is only Began then
			// Ended.
			for (int i = 1; i <= frames; i++) {
				Input.SetTouches(Finger(0, a + (b - a) * ((float)i / frames), (b - a) / frames, TouchPhase.Moved));
				Frame();
			}
			Input.SetTouches(Finger(0, b, Vector2.zero, TouchPhase.Ended));
			Frame();
			Frame();
			break;
		}
		case "pinch": {
			Vector2 c = new Vector2(F(w[1]), F(w[2]));
			float from = F(w[3]), to = F(w[4]);
			frames = w.Length > 5 ? int.Parse(w[5]) : 5;
			// Two fingers lie on a horizontal line through the centre, d apart. "pinch 640 360 100
			// 200 2" sends Began at x 590 and 690, Moved at d 150 with deltas -25 and +25, Moved
			// at d 200, and Ended at d 200 because i is capped at frames, then one more frame.
			for (int i = 0; i <= frames + 1; i++) {
				float d = from + (to - from) * Math.Min(i, frames) / frames, step = i == 0 || i > frames ? 0 : (to - from) / frames;
				TouchPhase ph = i == 0 ? TouchPhase.Began : i > frames ? TouchPhase.Ended : TouchPhase.Moved;
				Input.SetTouches(Finger(0, c - new Vector2(d / 2, 0), new Vector2(-step / 2, 0), ph), Finger(1, c + new Vector2(d / 2, 0), new Vector2(step / 2, 0), ph));
				Frame();
			}
			Frame();
			break;
		}
		case "fingers": {
			// Puts n fingers down at (100,100), (200,100) and so on, all Began, for a single
			// frame; no Ended phase is sent.
			int n = int.Parse(w[1]);
			Input.SetTouches(Enumerable.Range(0, n).Select(i => Finger(i, new Vector2(100 + 100 * i, 100), Vector2.zero, TouchPhase.Began)).ToArray());
			Frame();
			break;
		}
		case "click": {
			Vector2? p = Point(w, 1);
			if (p == null) return !quit;
			Input.SetMouse(p.Value);
			Input.SetMouseButton(0, true);
			Frame();
			Input.SetMouseButton(0, false);
			Frame();
			break;
		}
		case "rdrag": {
			Vector2 d = new Vector2(F(w[1]), F(w[2]));
			frames = w.Length > 3 ? int.Parse(w[3]) : 5;
			Input.SetMouseButton(1, true);
			// The mouse moves from wherever it already is by d/frames each frame while button 1 is
			// held, so "rdrag 50 0 5" adds (10,0) five times.
			for (int i = 0; i < frames; i++) {
				Input.SetMouse(Input.mousePosition + (Vector3)(d / frames));
				Frame();
			}
			Input.SetMouseButton(1, false);
			Frame();
			break;
		}
		case "scroll":
			Input.SetScroll(F(w[1]));
			Frame();
			break;
		case "key":
		case "hold": {
			KeyCode k;
			if (!Enum.TryParse(w[1], true, out k)) { output.WriteLine("no key " + w[1]); return !quit; }
			Input.SetKey(k, true);
			// "key" holds for one frame and "hold K n" for n frames, followed by one release
			// frame, so "hold space 10" runs 11 frames.
			Frames(w[0] == "hold" ? int.Parse(w[2]) : 1);
			Input.SetKey(k, false);
			Frame();
			break;
		}
		case "press":
			if (!Scenes.Press(w[1])) { output.WriteLine(w[1] + " is not shown"); return !quit; }
			Frame();
			break;
		case "slide":
		case "toggle":
			// For toggle, only the word "on" sends 1; any other word sends 0, which Set treats as
			// off.
			if (!Scenes.Set(w[1], w[0] == "slide" ? F(w[2]) : w[2] == "on" ? 1 : 0)) { output.WriteLine(w[1] + " is not shown"); return !quit; }
			Frame();
			break;
		case "orient":
			// An unknown orientation name throws. The portrait modes make the screen 720×1280 and
			// every other mode 1280×720, before the frame runs.
			Screen.orientation = (ScreenOrientation)Enum.Parse(typeof(ScreenOrientation), w[1], true);
			bool portrait = Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;
			Screen.width = portrait ? 720 : 1280;
			Screen.height = portrait ? 1280 : 720;
			Frame();
			break;
		case "wait":
			Frames(int.Parse(w[1]));
			break;
		case "quit":
			quit = true;
			return false;
		case "look":
			// The rest of the line is rejoined with single spaces, so names with spaces such as
			// "Main Camera" work; look runs no frame and prints no status.
			output.Write(Look(w.Length > 1 ? string.Join(" ", w.Skip(1)) : null));
			return !quit;
		default:
			output.WriteLine("unknown command: " + w[0]);
			return !quit;
		}
		output.WriteLine(Status());
		return !quit;
	}

	public string Status() {
		StringBuilder s = new StringBuilder();
		s.AppendFormat(CultureInfo.InvariantCulture, "frame {0} time {1:F2} scale {2:G3}", Engine.frame, Time.time, Time.timeScale);
		Camera cam = Camera.main;
		if (cam != null) s.AppendFormat(" camera {0} {1}", cam.transform.position, cam.transform.eulerAngles);
		// The menu and time-mode values are shown only in a scene that has a CamHolder object.
		if (Engine.Find("CamHolder", true) != null) s.AppendFormat(" menu {0} time mode {1}", MenuCamUI.value, TCamUI.ttime);
		if (quit) s.Append(" (quit)");
		return s.ToString();
	}

	/// <summary>The scene tree, or one object's: position, state, tag, layer and components.</summary>
	public string Look(string name) {
		StringBuilder s = new StringBuilder();
		if (name == null) {
			foreach (GameObject g in Engine.objects.Where(o => o.transform.parent == null).ToList()) Tree(g, 0, s);
		} else {
			GameObject g = Engine.Find(name, true);
			if (g == null) s.AppendLine("nothing named " + name);
			else Tree(g, 0, s);
		}
		return s.ToString();
	}

	static void Tree(GameObject g, int depth, StringBuilder s) {
		s.Append(new string(' ', depth * 2)).Append(g.name).Append(' ').Append(g.transform.position);
		if (!g.activeSelf) s.Append(" inactive");
		if (g.tag != "Untagged") s.Append(" tag ").Append(g.tag);
		if (g.layer != 0) s.Append(" layer ").Append(g.layer);
		string comps = string.Join(", ", g.GetComponents<Component>().Where(c => !(c is Transform)).Select(Describe));
		if (comps.Length > 0) s.Append(": ").Append(comps);
		s.AppendLine();
		for (int i = 0; i < g.transform.childCount; i++) Tree(g.transform.GetChild(i).gameObject, depth + 1, s);
	}

	static string Describe(Component c) {
		string n = c.GetType().Name;
		// && binds tighter than ||, so the mark goes on either a disabled Behaviour or a disabled
		// Collider.
		if (c is Behaviour b && !b.enabled || c is Collider col && !col.enabled) n += " (off)";
		if (c is AudioSource a && a.isPlaying) n += " (playing " + a.clip.name + ")";
		if (c is Text t && !string.IsNullOrEmpty(t.text)) n += " \"" + t.text + "\"";
		if (c is Slider sl) n += " " + sl.value;
		if (c is Toggle tg) n += tg.isOn ? " on" : " off";
		if (c is Rigidbody r) n += (r.isKinematic ? " kinematic" : "") + " mass " + r.mass;
		return n;
	}
}

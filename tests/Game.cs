using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh start of the game would: the scripts' static state as loaded, no
/// saved settings, normal time, a landscape screen and an empty scene.
/// </summary>
public abstract class Game {
	static readonly Dictionary<FieldInfo, object> statics = typeof(MenuCamUI).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.GetValue(null));
	protected Host host;

	protected Game() {
		foreach (KeyValuePair<FieldInfo, object> s in statics) s.Key.SetValue(null, s.Value);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt"));
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		Screen.width = 1280;
		Screen.height = 720;
		Application.quitRequested = false;
		Application.levelRequested = null;
		Input.Reset();
		Engine.Clear();
		Engine.errors.Clear();
	}

	/// <summary>Starts the host on a scene, as README's start command does.</summary>
	protected void Play(string scene = "stig") {
		host = new Host { output = TextWriter.Null };
		host.Start(scene);
		host.Frame();
	}
	protected void Do(params string[] lines) { foreach (string l in lines) host.Run(l); }
	/// <summary>From the main menu through Select and the ad into the round with the slot's model.</summary>
	protected void ToRound(int slot = 1) {
		Do("tap Play", "wait 70");
		for (int i = 1; i < slot; i++) Do("key RightArrow", "wait 40");
		Do("tap Select", "wait 5", "press AdButton", "wait 220");
	}
	protected static GameObject Find(string path) { return Engine.Find(path, true); }
	protected static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
	protected static TCamUI Cam { get { return Get<TCamUI>("CamHolder"); } }
	protected static float Yaw { get { return Camera.main.transform.eulerAngles.y; } }
	protected static void Close(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }
	protected static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

	/// <summary>An inactive root for a setup; activate it once its fields are wired.</summary>
	protected static GameObject Root(string name, Vector3 pos) {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		g.transform.position = pos;
		return g;
	}
	protected static GameObject Child(string name, GameObject parent, Vector3 local) {
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = local;
		return g;
	}
	protected static T With<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }
	protected static GameObject Ground() {
		GameObject f = new GameObject("Floor");
		f.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		f.transform.position = new Vector3(0, -0.5f, 0);
		f.tag = "pol";
		return f;
	}
	protected static GameObject MainCamera(Vector3 pos, Vector3 euler) {
		GameObject c = new GameObject("Main Camera");
		c.tag = "MainCamera";
		c.transform.position = pos;
		c.transform.rotation = Quaternion.Euler(euler);
		c.AddComponent<Camera>();
		return c;
	}
	protected static Touch Finger(Vector2 p, TouchPhase phase, Vector2 delta = default(Vector2)) {
		return new Touch { position = p, phase = phase, deltaPosition = delta };
	}
	/// <summary>A still tap at a world point seen by the main camera: down, up, then no finger.</summary>
	protected static void TapAt(Vector3 world) {
		Vector2 p = Camera.main.WorldToScreenPoint(world);
		Input.SetTouches(Finger(p, TouchPhase.Began));
		Engine.Frame();
		Input.SetTouches(Finger(p, TouchPhase.Ended));
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>A camera under a holder with TCamUI (off), as ListTest expects, looking along -x.</summary>
	protected static TCamUI Viewer() {
		GameObject holder = Root("CamHolder", new Vector3(5, 1, 0));
		With<TCamUI>(holder).enabled = false;
		GameObject cam = Child("Main Camera", holder, Vector3.zero);
		cam.tag = "MainCamera";
		With<Camera>(cam);
		holder.transform.rotation = Quaternion.Euler(0, 270, 0);
		holder.SetActive(true);
		return holder.GetComponent<TCamUI>();
	}

	/// <summary>Pieces with a MeshCollider, a SphereCollider, an AudioSource and a disabled SoundTest.</summary>
	protected static GameObject Piece(GameObject group, Vector3 local, float size = 0.25f) {
		GameObject p = Child("p", group, local);
		p.transform.localScale = Vector3.one * size;
		With<MeshCollider>(p);
		With<SphereCollider>(p);
		With<AudioSource>(p);
		With<SoundTest>(p).enabled = false;
		return p;
	}

	/// <summary>A figure root with torso parts "4" and "5" (layer 8, tag fl), each of three groups one behind the other along x.</summary>
	protected static GameObject Body<T>() where T : Component {
		GameObject fig = Root("Fig", Vector3.zero);
		With<Rigidbody>(fig).isKinematic = true;
		for (int k = 4; k <= 5; k++) {
			GameObject part = Child(k.ToString(), fig, new Vector3(0, 2 - 0.2f * k, 0));
			part.layer = 8;
			part.tag = "fl";
			With<tulo>(part);
			for (int g = 0; g < 3; g++) Piece(Child("g" + g, part, new Vector3(0.3f - 0.3f * g, 0, 0)), Vector3.zero);
		}
		With<T>(fig);
		return fig;
	}
}

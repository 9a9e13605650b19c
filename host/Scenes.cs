/*
 * Builds each scene in code. Load empties the engine, makes a fresh audio mixer and mixer group,
 * calls the named builder and activates the roots it returns. Builders create top-level objects
 * inactive, add placeholder children and components, and point the scripts' fields at each other,
 * so all wiring is done before any root is switched on. Small helpers give the recurring shapes:
 * boxes with colliders, plain pieces, triggers, three-part buttons and clips of a given length.
 * Press and Set let the host fire UI handlers by control name, through the scripts on CamHolder.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the game's scenes in code on the stand-in engine, as ../shared/SCENE.md describes them,
/// with blank placeholder art: each scene is built inactive, wired, then activated.
/// </summary>
public static class Scenes {
	public static readonly string[] names = { "stig", "range", "car" };
	/// <summary>
	/// These are replaced on every Load, and Sound, Figure and Building read them, so they must be
	/// set before a builder runs.
	/// </summary>
	static AudioMixer mixer;
	static AudioMixerGroup group;

	/// <summary>Clears the scene and builds the named one; false for a scene the host does not have.</summary>
	public static bool Load(string name) {
		// The name is checked before Clear, so an unknown name leaves the running scene in place.
		if (!names.Contains(name)) return false;
		Engine.Clear();
		mixer = new AudioMixer();
		group = new AudioMixerGroup();
		GameObject[] roots = name == "stig" ? Stig() : name == "range" ? Range() : Car();
		// Only the returned roots are activated; anything else built with Root, such as Stig's
		// Prefabs, stays inactive.
		foreach (GameObject r in roots) r.SetActive(true);
		return true;
	}

	/// <summary>
	/// Every top-level object starts inactive so the whole scene can be wired before anything comes
	/// up.
	/// </summary>
	static GameObject Root(string name, Vector3 pos) {
		GameObject g = new GameObject(name);
		g.SetActive(false);
		g.transform.position = pos;
		return g;
	}
	/// <summary>
	/// SetParent with false keeps the local values, and localPosition then places the object; a
	/// null parent makes it top-level.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 local) {
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = local;
		return g;
	}
	/// <summary>
	/// A placeholder solid: the collider takes the size while the scale stays 1.
	/// </summary>
	static GameObject Box(string name, Transform parent, Vector3 local, Vector3 size) {
		GameObject g = Obj(name, parent, local);
		g.AddComponent<BoxCollider>().size = size;
		g.AddComponent<MeshRenderer>();
		return g;
	}
	/// <summary>
	/// A placeholder with no collider, sized by its scale.
	/// </summary>
	static GameObject Piece(string name, Transform parent, Vector3 local, Vector3 scale) {
		GameObject g = Obj(name, parent, local);
		g.transform.localScale = scale;
		g.AddComponent<MeshRenderer>();
		return g;
	}
	/// <summary>
	/// Mono at 44100 Hz, so the length comes out in seconds: 0.5 gives 22050 samples, which is a
	/// 0.5 s clip.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false); }
	static AudioSource Sound(GameObject g, string clip, float seconds) {
		AudioSource a = g.AddComponent<AudioSource>();
		a.clip = Clip(clip, seconds);
		// Nothing plays until a script calls Play, and every source goes to the current scene's
		// mixer group.
		a.playOnAwake = false;
		a.outputAudioMixerGroup = group;
		return a;
	}
	static GameObject Floor() {
		// A 200×200 slab one unit thick, centred at y -0.5, so its top is the ground at y 0.
		GameObject f = Box("Floor", null, new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));
		// Box created it active with no parent, so it is switched off here like a Root.
		f.SetActive(false);
		f.tag = "pol";
		return f;
	}
	static GameObject Trigger<T>(string name, Vector3 pos, Vector3 size) where T : Component {
		GameObject g = Root(name, pos);
		// Layer 2 is Unity's Ignore Raycast layer.
		g.layer = 2;
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = size;
		b.isTrigger = true;
		g.AddComponent<T>();
		return g;
	}

	/// <summary>A ButtonDes made of three parts, about 4 ahead and 1 below its menu's origin.</summary>
	static GameObject Button(string name, Transform parent, Vector3 local, ButtonDes.BStat status) {
		// The collider is 0.6×0.3×0.1. An otstup of 2 sends thrown-out parts toward points 2 units
		// from the centre, along the ray that ButtonDes casts to each part.
		GameObject b = Box(name, parent, local, new Vector3(0.6f, 0.3f, 0.1f));
		ButtonDes d = b.AddComponent<ButtonDes>();
		d.status = status;
		d.otstup = 2;
		// Three parts sit at local x -0.2, 0 and 0.2, each 0.18 wide.
		for (int i = 0; i < 3; i++) Piece("part" + i, b.transform, new Vector3(-0.2f + 0.2f * i, 0, 0), new Vector3(0.18f, 0.28f, 0.1f));
		return b;
	}
	static GameObject UI(string name, Transform parent, bool active) {
		GameObject g = Obj(name, parent, Vector3.zero);
		// Sets the object's own active flag; the object shows only when its parents are active
		// too.
		g.SetActive(active);
		return g;
	}

	static GameObject[] Stig() {
		GameObject floor = Floor();
		GameObject svet = Root("svet", Vector3.zero);
		svet.transform.rotation = Quaternion.Euler(50, 0, 0);

		// Prefabs is not among the returned roots, so it stays inactive, along with everything
		// under it: the effects, the bullet, the menus and the three models.
		GameObject prefabs = Root("Prefabs", Vector3.zero);
		GameObject bam = Effect("BAM", prefabs.transform), bams = Effect("BAMS", prefabs.transform);
		GameObject bullet = Obj("Bullet", prefabs.transform, Vector3.zero);
		// The body is kinematic, so physics does not move the bullet.
		bullet.AddComponent<Rigidbody>().isKinematic = true;
		GameObject trail1 = Obj("trail1", bullet.transform, Vector3.zero), trail2 = Obj("trail2", bullet.transform, Vector3.zero);
		BDES4BOX box = bullet.AddComponent<BDES4BOX>();
		// All three projectile scripts share the effects and start disabled; BDesGround casts its
		// ray in OnEnable, so enabling it on a copy is what fires that copy.
		box.BAM = bam; box.BAMS = bams; box.trail1 = trail1; box.trail2 = trail2; box.power = 50; box.enabled = false;
		BDES4EVO evo = bullet.AddComponent<BDES4EVO>();
		evo.BAM = bam; evo.BAMS = bams; evo.trail1 = trail1; evo.trail2 = trail2; evo.power = 50; evo.enabled = false;
		BDesGround ground = bullet.AddComponent<BDesGround>();
		ground.BAM = bam; ground.BAMS = bams; ground.enabled = false;
		GameObject menus = Obj("Menus", prefabs.transform, Vector3.zero);
		menus.tag = "PMenu";
		string[] pause = { "GBack", "POptions", "Restart", "Mmenu", "ExitP" };
		// Five pause buttons form a row from x -1.6 to 1.6, 0.8 apart, 1 below and 4 ahead of the
		// menu origin, and they start assembled.
		for (int i = 0; i < pause.Length; i++) Button(pause[i], menus.transform, new Vector3(-1.6f + 0.8f * i, -1, 4), ButtonDes.BStat.form);
		// All three confirmation pairs share the same two spots below the row, and each starts
		// scattered with its collider off.
		foreach (string[] pair in new[] { new[] { "Yes", "No" }, new[] { "YesR", "NoR" }, new[] { "YesM", "NoM" } }) {
			Button(pair[0], menus.transform, new Vector3(-0.5f, -1.6f, 4), ButtonDes.BStat.razbros);
			Button(pair[1], menus.transform, new Vector3(0.5f, -1.6f, 4), ButtonDes.BStat.razbros);
		}
		GameObject figure = Figure(prefabs.transform), building = Building(prefabs.transform);
		GameObject soon = Obj("Soon", prefabs.transform, Vector3.zero);
		Box("Cube", soon.transform, new Vector3(0, 0.5f, 0), Vector3.one);

		// MainM sits at CamHolder's start position (0,5,0), so its buttons are 4 ahead of and 1
		// below the camera.
		GameObject mainM = Root("MainM", new Vector3(0, 5, 0));
		Button("Play", mainM.transform, new Vector3(-1.2f, -1, 4), ButtonDes.BStat.form);
		Button("Options", mainM.transform, new Vector3(0, -1, 4), ButtonDes.BStat.form);
		Button("Exit", mainM.transform, new Vector3(1.2f, -1, 4), ButtonDes.BStat.form);
		Button("Yes", mainM.transform, new Vector3(-0.5f, -1.6f, 4), ButtonDes.BStat.razbros);
		Button("No", mainM.transform, new Vector3(0.5f, -1.6f, 4), ButtonDes.BStat.razbros);

		GameObject line = Root("LineOfObj", new Vector3(6, 3.5f, 0));
		GameObject[] models = { figure, building, soon };
		for (int i = 0; i < 3; i++) {
			// Slots run along -z from the line's origin, 8 apart (z 0, -8, -16); each is tagged
			// with its number and holds the model at the same index.
			GameObject slot = Box("Slot" + (i + 1), line.transform, new Vector3(0, 0, -8 * i), new Vector3(0.8f, 0.8f, 0.8f));
			slot.layer = 11;
			slot.tag = (i + 1).ToString();
			ModelSlot m = slot.AddComponent<ModelSlot>();
			m.DesModel = models[i];
			m.speed = 90;
		}
		// SelectObjPos sits at the line's origin, where the first slot is.
		GameObject selPos = Trigger<ObjNumberTrigg>("SelectObjPos", line.transform.position, Vector3.one);
		GameObject holder = Root("LineButtons", new Vector3(6, 2.5f, 0));
		GameObject back = Button("Back", holder.transform, new Vector3(0, 0, 4), ButtonDes.BStat.form);
		GameObject select = Button("Select", holder.transform, new Vector3(0, 0, -4), ButtonDes.BStat.form);
		// Back and Select sit 4 to either side along z and are turned 90° to face along x.
		back.transform.localRotation = select.transform.localRotation = Quaternion.Euler(0, 90, 0);

		GameObject spawn = Trigger<ModelSpawnTrigg>("DesModelSpawPos", new Vector3(-15, 0, 0), new Vector3(2, 0.2f, 2));
		GameObject area = Root("PlayArea", spawn.transform.position);
		foreach (Vector3 side in new[] { Vector3.right, -Vector3.right, Vector3.forward, Vector3.back }) {
			// Walls stand 30 out on each side, centred 30 up and 60 tall. The x walls are 61 deep
			// and the z walls 61 wide, so they close the corners of a 60×60 pen around the spawn.
			Box("Wall", area.transform, side * 30 + Vector3.up * 30, side.x != 0 ? new Vector3(1, 60, 61) : new Vector3(61, 60, 1)).tag = "Walls";
		}
		GameObject pivot = Root("SpPivot", new Vector3(-15, 1, 0));
		GameObject cam = Root("CAM", new Vector3(-15, 1, 0));
		cam.transform.rotation = Quaternion.Euler(0, 270, 0);
		// posCam is 0.8 up and 5 behind CAM in CAM's local frame.
		GameObject posCam = Obj("posCam", cam.transform, new Vector3(0, 0.8f, -5));

		// CamHolder carries MenuCamUI, TCamUI, SVAL and Beda; Press, Set and the host's Status
		// look these up by this name.
		GameObject holderCam = Root("CamHolder", new Vector3(0, 5, 0));
		MenuCamUI menu = holderCam.AddComponent<MenuCamUI>();
		TCamUI tcam = holderCam.AddComponent<TCamUI>();
		tcam.enabled = false;
		SVAL sval = holderCam.AddComponent<SVAL>();
		holderCam.AddComponent<Beda>();
		GameObject mainCam = Obj("Main Camera", holderCam.transform, Vector3.zero);
		// The tag makes this Camera.main, which the host uses to turn object names into screen
		// points; BackCamera has no tag.
		mainCam.tag = "MainCamera";
		Camera main = mainCam.AddComponent<Camera>();
		Fisheye fish = mainCam.AddComponent<Fisheye>();
		fish.fishEyeShader = Shader.Find("Hidden/FisheyeShader");
		fish.enabled = false;
		Camera backCam = Obj("BackCamera", holderCam.transform, Vector3.zero).AddComponent<Camera>();
		GameObject spos = Obj("Spos", holderCam.transform, new Vector3(0, -0.3f, 0.5f));
		LandPort lp = mainCam.AddComponent<LandPort>();
		lp.main = main; lp.back = backCam; lp.bak = back.transform; lp.sel = select.transform;

		TouchCam touch = cam.AddComponent<TouchCam>();
		touch.Cams = holderCam.transform;
		touch.camPivot = pivot.transform;
		touch.enabled = false;
		camTest follow = cam.AddComponent<camTest>();
		follow.stick = pivot.transform;
		follow.enabled = false;

		GameObject canv = Root("canv", Vector3.zero);
		// The FPS readout starts hidden; opt itself is active, but each option control under it is
		// not.
		GameObject fps = UI("fps", canv.transform, false);
		fps.AddComponent<Text>();
		fps.AddComponent<FPS>();
		UI("Back", canv.transform, false).AddComponent<Text>();
		GameObject opt = UI("opt", canv.transform, true);
		foreach (string n in new[] { "SenseT", "SoundT", "MusicT" }) UI(n, opt.transform, false).AddComponent<Text>();
		foreach (string n in new[] { "SenseS", "SoundS", "MusicS" }) UI(n, opt.transform, false).AddComponent<Slider>();
		foreach (string n in new[] { "ToggleFPS", "MirrorUI" }) UI(n, opt.transform, false).AddComponent<Toggle>();
		// Each call adds a hidden child of canv with the given name.
		Func<string, GameObject> ui = n => UI(n, canv.transform, false);
		tcam.menuBL = ui("menuBL"); tcam.menuBR = ui("menuBR");
		tcam.slomoBL = ui("slomoBL"); tcam.slomoBR = ui("slomoBR");
		tcam.fireBL = ui("fireBL"); tcam.fireBR = ui("fireBR");
		tcam.imgL = ui("imgL"); tcam.imgR = ui("imgR");
		menu.AdText = ui("AdText");
		menu.AdButton = ui("AdButton");
		menu.HighLoad = ui("HighLoad");

		menu.rotSpeed = 5;
		menu.MainM = mainM.transform;
		menu.MCamStartP = mainM.transform;
		menu.CAM = cam;
		menu.posCam = posCam.transform;
		menu.SelectObjPos = selPos.transform;
		menu.LineOfObj = line.transform;
		menu.DesModelSpawPos = spawn.transform;
		menu.SpPivot = pivot.transform;
		menu.svet = svet.transform;
		menu.canv = canv;
		menu.opt = opt;
		menu.wzooh = Sound(holderCam, "wzooh", 1);
		menu.bzooh = Sound(holderCam, "bzooh", 0.5f);
		menu.AM = mixer;
		menu.sel = select;
		tcam.Spos = spos.transform;
		tcam.posCam = posCam.transform;
		tcam.bullet = bullet;
		tcam.Menus = menus;
		tcam.CAM = cam;
		tcam.Mcam = mainCam;
		tcam.dopp = Sound(holderCam, "dopp", 1);
		tcam.trig = Sound(holderCam, "trig", 0.3f);
		sval.canvas = opt;
		sval.am = mixer;
		// CAM, SpPivot, PlayArea and the two triggers are roots of their own, so each is activated
		// along with the rest.
		return new[] { floor, svet, mainM, line, selPos, holder, spawn, area, pivot, cam, holderCam, canv };
	}

	static GameObject Effect(string name, Transform parent) {
		GameObject e = Obj(name, parent, Vector3.zero);
		// Effects get a one-second particle duration.
		e.AddComponent<ParticleSystem>().duration = 1;
		e.AddComponent<DesPartSYS>();
		return e;
	}

	/// <summary>A group of two pieces, each with a MeshCollider, an AudioSource and a disabled SoundTest.</summary>
	static GameObject Group(Transform parent, Vector3 local, Vector3 pieceScale, float depth) {
		GameObject g = Obj("g", parent, local);
		for (int i = 0; i < 2; i++) {
			// The first piece goes to +depth and the second to -depth along local x.
			GameObject p = Piece("p" + i, g.transform, new Vector3(i == 0 ? depth : -depth, 0, 0), pieceScale);
			p.AddComponent<MeshCollider>();
			Sound(p, "hit", 0.4f);
			p.AddComponent<SoundTest>().enabled = false;
		}
		return g;
	}

	static GameObject Figure(Transform parent) {
		GameObject fig = Obj("Figure", parent, Vector3.zero);
		fig.AddComponent<Rigidbody>().isKinematic = true;
		ListTest list = fig.AddComponent<ListTest>();
		list.clip = Clip("fall", 1);
		list.amg = group;
		Vector3 torso = new Vector3(0.09f, 0.13f, 0.18f);
		for (int k = 1; k <= 12; k++) {
			// Twelve torso parts run from y 2.45 down to 0.8, 0.15 apart; each has three groups at
			// z -0.2, 0 and 0.2, which makes 72 pieces.
			GameObject part = Obj(k.ToString(), fig.transform, new Vector3(0, 2.6f - 0.15f * k, 0));
			part.layer = 8;
			part.tag = "fl";
			part.AddComponent<tulo>();
			for (int g = 0; g < 3; g++) Group(part.transform, new Vector3(0, 0, -0.2f + 0.2f * g), torso, 0.05f);
		}
		GameObject arm = Obj("RArm", fig.transform, new Vector3(0, 0, -0.45f));
		arm.tag = "ryka";
		arm.AddComponent<tulo>();
		for (int k = 1; k <= 3; k++) {
			// Arm segments sit at y 2.3, 2.1 and 1.9, and only the lowest gets RHRoot.
			GameObject seg = Obj(k.ToString(), arm.transform, new Vector3(0, 2.5f - 0.2f * k, 0));
			seg.AddComponent<ruka>();
			Group(seg.transform, Vector3.zero, new Vector3(0.09f, 0.18f, 0.1f), 0.05f);
			if (k == 3) seg.AddComponent<RHRoot>();
		}
		foreach (string leg in new[] { "LLeg", "RLeg" }) {
			GameObject l = Obj(leg, fig.transform, new Vector3(0, 0, leg == "LLeg" ? -0.12f : 0.12f));
			l.tag = "nogi";
			l.AddComponent<tulo>();
			for (int k = 1; k <= 3; k++) {
				// Leg segments sit at y 0.6, 0.4 and 0.2, with the left leg at z -0.12 and the
				// right at 0.12.
				GameObject seg = Obj(k.ToString(), l.transform, new Vector3(0, 0.8f - 0.2f * k, 0));
				seg.AddComponent<noga>();
				Group(seg.transform, Vector3.zero, new Vector3(0.09f, 0.18f, 0.1f), 0.05f);
			}
			if (leg == "LLeg") list.llg = l; else list.RLg = l;
		}
		return fig;
	}

	/// <summary>Building pieces: a SphereCollider, a disabled MeshCollider, a disabled SoundTest and an AudioSource.</summary>
	static void Stone(Transform parent, Vector3 local) {
		GameObject p = Piece("p", parent, local, Vector3.one * 0.45f);
		p.AddComponent<SphereCollider>();
		p.AddComponent<MeshCollider>().enabled = false;
		Sound(p, "hit", 0.4f);
		p.AddComponent<SoundTest>().enabled = false;
	}

	static GameObject Building(Transform parent) {
		GameObject b = Obj("MajjDes", parent, Vector3.zero);
		ListEVO list = b.AddComponent<ListEVO>();
		list.AuSo = Sound(b, "collapse", 2);
		list.clip = Clip("fall", 1);
		list.amg = group;
		b.AddComponent<Rigidbody>().isKinematic = true;
		for (int f = 1; f <= 3; f++) {
			// Three floors stand one unit apart from y 0.5. Each holds four groups at z -1.5 to
			// 1.5 with two stones 0.5 apart, which is 8 stones a floor, and koms is set to the
			// group count, 4.
			GameObject floor = Obj(f.ToString(), b.transform, new Vector3(0, 0.5f + (f - 1), 0));
			floor.AddComponent<GFL>();
			GameObject nesu = Obj("Nesu", floor.transform, Vector3.zero);
			nesu.AddComponent<FloorM>().koms = 4;
			for (int g = 0; g < 4; g++) {
				GameObject grp = Obj("g" + g, nesu.transform, new Vector3(0, 0, -1.5f + g));
				Stone(grp.transform, new Vector3(0.25f, 0, 0));
				Stone(grp.transform, new Vector3(-0.25f, 0, 0));
			}
		}
		// The balcony sits 2.5 out along z at the first floor's height and has two stones of its
		// own.
		GameObject balcony = Obj("Balcony", b.transform, new Vector3(0, 0.5f, 2.5f));
		balcony.AddComponent<OtvalEVO>();
		GameObject holder = Obj("Nesu", balcony.transform, Vector3.zero);
		Stone(holder.transform, new Vector3(0, 0, -0.2f));
		Stone(holder.transform, new Vector3(0, 0, 0.3f));
		return b;
	}

	static GameObject[] Range() {
		GameObject floor = Floor();
		// The camera is 6 back and 1.5 up, looking along +z at the two characters at x -1 and 1.
		GameObject cam = Root("Main Camera", new Vector3(0, 1.5f, -6));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<RasstrelTouch>();
		return new[] { floor, cam, Character("Character1", -1), Character("Character2", 1) };
	}

	static GameObject Character(string name, float x) {
		GameObject c = Root(name, new Vector3(x, 0, 0));
		c.AddComponent<Animator>();
		// The capsule is centred 1 up; the root body is the only one in the character that is not
		// kinematic.
		CapsuleCollider cap = c.AddComponent<CapsuleCollider>();
		cap.center = new Vector3(0, 1, 0);
		cap.radius = 0.3f;
		c.AddComponent<Rigidbody>();
		Rigidbody hips = null;
		string[] limbs = { "hips", "chest", "head", "armL", "armR", "legL", "legR" };
		Vector3[] at = { new Vector3(0, 1, 0), new Vector3(0, 1.35f, 0), new Vector3(0, 1.75f, 0), new Vector3(-0.35f, 1.35f, 0),
			new Vector3(0.35f, 1.35f, 0), new Vector3(-0.12f, 0.45f, 0), new Vector3(0.12f, 0.45f, 0) };
		Vector3[] size = { new Vector3(0.3f, 0.2f, 0.2f), new Vector3(0.4f, 0.5f, 0.2f), new Vector3(0.25f, 0.25f, 0.25f), new Vector3(0.1f, 0.5f, 0.1f),
			new Vector3(0.1f, 0.5f, 0.1f), new Vector3(0.12f, 0.9f, 0.12f), new Vector3(0.12f, 0.9f, 0.12f) };
		for (int i = 0; i < limbs.Length; i++) {
			Rigidbody r = Box(limbs[i], c.transform, at[i], size[i]).AddComponent<Rigidbody>();
			r.isKinematic = true;
			// hips is the first limb, so its body is the one given to NOSlow.
			if (i == 0) hips = r;
		}
		// A 0.1 cube just above the ground, handed to ShutDown.
		GameObject st = Box("st", c.transform, new Vector3(0, 0.05f, 0), Vector3.one * 0.1f);
		ShutDown sd = c.AddComponent<ShutDown>();
		sd.st = st;
		NOSlow slow = c.AddComponent<NOSlow>();
		slow.telo = hips;
		slow.porog = 0.01f;
		return c;
	}

	static GameObject[] Car() {
		GameObject floor = Floor();
		GameObject cam = Root("Main Camera", new Vector3(0, 3, -8));
		cam.tag = "MainCamera";
		// The camera is pitched 15° down, 8 back and 3 up.
		cam.transform.rotation = Quaternion.Euler(15, 0, 0);
		cam.AddComponent<Camera>();
		GCarScript g = Vehicle<GCarScript>("Car", -3);
		GameObject car = g.gameObject;
		HodorSystem h = car.AddComponent<HodorSystem>();
		h.LBW = g.backCols[0]; h.RBW = g.databack[1];
		h.LFW = g.datafront[0]; h.RFW = g.datafront[1];
		// Any public Transform field of HodorSystem still unset gets a new child named after the
		// field: names ending in Target go at (0.3, 0.1, 0.5) and the rest at (0, 0.2, 0).
		foreach (FieldInfo f in typeof(HodorSystem).GetFields()) {
			if (f.FieldType == typeof(Transform) && (Transform)f.GetValue(h) == null) {
				f.SetValue(h, Obj(f.Name, car.transform, f.Name.EndsWith("Target") ? new Vector3(0.3f, 0.1f, 0.5f) : new Vector3(0, 0.2f, 0)).transform);
			}
		}
		// The touch-driven car goes at x 3 and the other at -3.
		MobGcar m = Vehicle<MobGcar>("TouchCar", 3);
		m.sens = 0.05f;
		return new[] { floor, cam, car, m.gameObject };
	}

	/// <summary>A car with its driving script; GCarScript and MobGcar name their wheels, joints and settings alike.</summary>
	static T Vehicle<T>(string name, float x) where T : Component {
		// Mass is 1000; with wheels at local y -0.1 and radius 0.35, the wheel bottoms start at
		// 0.05, just above the floor.
		GameObject car = Root(name, new Vector3(x, 0.5f, 0));
		car.AddComponent<Rigidbody>().mass = 1000;
		Box("Body", car.transform, new Vector3(0, 0.2f, 0), new Vector3(1.6f, 0.4f, 3));
		T script = car.AddComponent<T>();
		// Fields are set by name through reflection, so GCarScript and MobGcar need not share a
		// type; a field that T lacks makes GetField return null, and the call throws.
		Action<string, object> set = (field, value) => typeof(T).GetField(field).SetValue(script, value);
		set("centerOfMass", Obj("centerOfMass", car.transform, new Vector3(0, -0.2f, 0)).transform);
		string[] n = { "LF", "RF", "LB", "RB" };
		WheelCollider[] w = new WheelCollider[4];
		Transform[] v = new Transform[4];
		for (int i = 0; i < 4; i++) {
			// Index order is LF, RF, LB, RB: even indices are on the left (x -0.9) and the first
			// two are at the front (z 1.2).
			Vector3 at = new Vector3(i % 2 == 0 ? -0.9f : 0.9f, -0.1f, i < 2 ? 1.2f : -1.2f);
			w[i] = Obj(n[i] + "Wheel", car.transform, at).AddComponent<WheelCollider>();
			w[i].radius = 0.35f;
			v[i] = Piece(n[i] + "Vis", car.transform, at, Vector3.one * 0.7f).transform;
			set(n[i] + "C", Obj(n[i] + "C", car.transform, at).AddComponent<HingeJoint>());
			// Only the front wheels get a ConfigurableJoint.
			if (i < 2) set(n[i] + "D", Obj(n[i] + "D", car.transform, at).AddComponent<ConfigurableJoint>());
		}
		set("frontCols", new[] { w[0], w[1] });
		set("datafront", new[] { v[0], v[1] });
		set("backCols", new[] { w[2], w[3] });
		set("databack", new[] { v[2], v[3] });
		set("maxSpeed", 300f);
		set("brakeSpeed", 1000f);
		return script;
	}

	/// <summary>What the scene's UI event does when a shown control is pressed; false when it is not shown.</summary>
	public static bool Press(string name) {
		GameObject g = GameObject.Find(name);
		GameObject holder = Engine.Find("CamHolder", true);
		if (g == null || holder == null) return false;
		TCamUI t = holder.GetComponent<TCamUI>();
		// Prefix matches cover both sides, so menuBL and menuBR both call Escape; a shown control
		// with no handler here returns false, like a missing one.
		if (name.StartsWith("menuB")) t.Escape();
		else if (name.StartsWith("slomoB")) t.SloMove();
		else if (name.StartsWith("fireB")) t.Fire();
		else if (name == "AdButton") holder.GetComponent<Beda>().AdShow();
		else if (name == "Back") holder.GetComponent<MenuCamUI>().Back();
		else return false;
		return true;
	}

	/// <summary>Moves a shown slider or toggle and runs its event.</summary>
	public static bool Set(string name, float value) {
		GameObject g = GameObject.Find(name);
		GameObject holder = Engine.Find("CamHolder", true);
		if (g == null || holder == null) return false;
		SVAL s = holder.GetComponent<SVAL>();
		if (g.GetComponent<Slider>() != null) {
			// The control's value changes before the handler runs, so the control already holds
			// the new value when the handler is called.
			g.GetComponent<Slider>().value = value;
			if (name == "SenseS") s.Sens(value);
			if (name == "SoundS") s.Sound(value);
			if (name == "MusicS") s.Music(value);
		} else if (g.GetComponent<Toggle>() != null) {
			g.GetComponent<Toggle>().isOn = value != 0;
			if (name == "ToggleFPS") s.FpsVis(value != 0);
			if (name == "MirrorUI") s.MirrorUI(value != 0);
		} else {
			// A found object that is neither a slider nor a toggle counts as not shown.
			return false;
		}
		return true;
	}
}

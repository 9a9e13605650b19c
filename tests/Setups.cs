/*
 * Tests components that no scene holds, each in a small hand-made setup: a figure or building in
 * front of the Viewer camera, a bullet facing -x, and only the references each script reads.
 * Helpers build the shared pieces, and each test activates its roots last, steps frames and checks
 * the parents, layers, masses and flags that result. The tests cover the older bullet types,
 * capsule and layer-13 casts, tap breaking, the older menu camera's full flow, slow-motion breakup
 * and ListEVO2, breakage from fast bodies, small gameplay helpers and editor helpers that act on
 * flags.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Components that no written scene holds, each in a small setup of objects.</summary>
public class Setups : Game {
	/// <summary>
	/// Yaw 270 points the bullet along -x; a kinematic rigidbody is not pulled by gravity while
	/// frames run.
	/// </summary>
	static GameObject Bullet(Vector3 at) {
		GameObject b = Root("Bullet", at);
		b.transform.rotation = Quaternion.Euler(0, 270, 0);
		With<Rigidbody>(b).isKinematic = true;
		return b;
	}

	[Theory]
	[InlineData(typeof(BDesEXP))]
	[InlineData(typeof(BDesEXP3))]
	[InlineData(typeof(BDesEXP4))]
	[InlineData(typeof(BDES4SLO))]
	public void EarlierBulletsBreakTheGroupsOnTheirLineAndReportThemToListTest(Type bullet) {
		TCamUI cam = Viewer();
		GameObject fig = Body<ListTest>();
		fig.SetActive(true);
		// A thin wall at x -2 ends the bullet's line just behind the figure.
		Child("wall", Root("Wall", new Vector3(-2, 1, 0)), Vector3.zero).AddComponent<BoxCollider>().size = new Vector3(0.2f, 4, 4);
		Find("Wall").SetActive(true);
		GameObject bam = Root("BAM", Vector3.zero);
		GameObject b = Bullet(new Vector3(2, 1, 0));
		Component c = b.AddComponent(bullet);
		// BAM is set through reflection because the bullet type arrives only as a Type; GetField
		// finds only public fields.
		bullet.GetField("BAM").SetValue(c, bam);
		if (c is BDES4SLO slo) {
			// BDES4SLO runs under a 0.03 time scale with shotSlo set, so the groups come into
			// range over many frames.
			Time.timeScale = 0.03f;
			slo.shotSlo = true;
		}
		ListTest list = fig.GetComponent<ListTest>();
		b.SetActive(true);
		Frames(90);
		Assert.Empty(Engine.errors);
		if (c is BDES4SLO) {
			// The groups come into range on different frames: each fills one slot, one breakup frees them
			// (the struck piece goes) and reports each once.
			Assert.Equal(3, list.detals.Count);
			Assert.Single(Engine.objects, o => o.name == "BAM(Clone)");
			Assert.Equal(2, Engine.objects.Count(o => o.name == "p" && o.transform.parent == null));
		}
		// Checked before calling gameObject so a missing segment gives null rather than an
		// exception.
		GameObject part = fig.transform.Find("5") == null ? null : fig.transform.Find("5").gameObject;
		Assert.Null(part);
		Assert.Null(fig.transform.Find("4"));
		// The one entry in ListofDes is the upper body holding segment 4, and it carries its own
		// ListTest.
		GameObject upper = cam.ListofDes.Single();
		Assert.NotNull(upper.transform.Find("4"));
		Assert.NotNull(upper.GetComponent<ListTest>());
		Assert.All(Engine.objects.Where(o => o.name == "p" && o.transform.parent == null), p => Assert.Equal(5, p.GetComponent<Rigidbody>().mass));
	}

	[Theory]
	[InlineData(typeof(BDesEXP))]
	[InlineData(typeof(BDesEXP3))]
	[InlineData(typeof(BDesEXP4))]
	public void EarlierBulletsBreakALoneGroupWithOrWithoutAWallBehindAndLeaveWhenNothingBreakableIsOnTheLine(Type bullet) {
		// Runs all four cases of group present or absent and wall present or absent, clearing the
		// engine and its errors first so that no case sees another's objects.
		foreach (bool group in new[] { true, false }) {
			foreach (bool wall in new[] { true, false }) {
				Engine.Clear();
				Engine.errors.Clear();
				Viewer();
				GameObject fig = Body<ListTest>();
				Transform part = fig.transform.Find("5");
				// Child 2 goes before child 1 because the indexes shift after a removal: removing
				// index 1 first would leave index 2 out of range with three children.
				UnityEngine.Object.DestroyImmediate(part.GetChild(2).gameObject);
				UnityEngine.Object.DestroyImmediate(part.GetChild(1).gameObject);
				// With group false the figure stays inactive, so nothing breakable is on the line.
				fig.SetActive(group);
				if (wall) Child("wall", Root("Wall", new Vector3(-2, 1, 0)), Vector3.zero).AddComponent<BoxCollider>().size = new Vector3(0.2f, 4, 4);
				if (wall) Find("Wall").SetActive(true);
				GameObject b = Bullet(new Vector3(2, 1, 0));
				bullet.GetField("BAM").SetValue(b.AddComponent(bullet), Root("BAM", Vector3.zero));
				b.SetActive(true);
				Frames(90);
				Assert.Empty(Engine.errors);
				if (group) {
					Assert.Null(fig.transform.Find("5"));
					Assert.Single(Engine.objects, o => o.name == "BAM(Clone)");
				} else if (bullet != typeof(BDesEXP)) {
					// Unity's == reports a destroyed object as null, so this shows the bullet
					// removed itself; BDesEXP is left out of this check.
					Assert.True(b == null);
				}
			}
		}
	}

	/// <summary>
	/// Two floors at y 1 and 2, each with a Nesu holding four groups along z at -0.9 + 0.6g, so
	/// -0.9, -0.3, 0.3 and 0.9. The pieces go on the given layer with their sphere colliders off.
	/// </summary>
	static GameObject Building(float koms, int layer) {
		GameObject b = Root("Building", Vector3.zero);
		ListEVO list = With<ListEVO>(b);
		list.AuSo = With<AudioSource>(b);
		With<Rigidbody>(b).isKinematic = true;
		for (int f = 1; f <= 2; f++) {
			GameObject floor = Child(f.ToString(), b, new Vector3(0, f, 0));
			With<GFL>(floor);
			GameObject nesu = Child("Nesu", floor, Vector3.zero);
			With<FloorM>(nesu).koms = koms;
			for (int g = 0; g < 4; g++) {
				GameObject p = Piece(Child("g" + g, nesu, new Vector3(0, 0, -0.9f + 0.6f * g)), Vector3.zero, 0.4f);
				p.layer = layer;
				p.GetComponent<SphereCollider>().enabled = false;
			}
		}
		return b;
	}

	[Fact]
	public void CapsuleAndLayer13BulletsFreeThePiecesBehindTheHit() {
		Viewer();
		GameObject row = Root("Row", new Vector3(0, 1, 0));
		// Row pieces sit at x 0.5, 0.1, -0.3 and -0.7, and one more at z 2 lies off the line.
		for (int i = 0; i < 4; i++) Piece(Child("g", row, new Vector3(0.5f - 0.4f * i, 0, 0)), Vector3.zero, 0.3f);
		GameObject aside = Piece(Child("g", row, new Vector3(0, 0, 2)), Vector3.zero, 0.3f);
		row.SetActive(true);
		GameObject b = Bullet(new Vector3(3, 1, 0));
		BDesEXP2 cap = With<BDesEXP2>(b);
		cap.rayDist = 4; cap.diam = 0.2f; cap.power = 1;
		b.SetActive(true);
		Frames(1);
		// Three of the row's pieces end as free rigid roots, and the piece aside gets no
		// rigidbody.
		Assert.Equal(3, Engine.objects.Count(o => o.name == "p" && o.transform.parent == null && o.GetComponent<Rigidbody>() != null));
		Assert.Null(aside.GetComponent<Rigidbody>());

		GameObject building = Building(6, 13);
		building.SetActive(true);
		GameObject bam = Root("BAM", Vector3.zero);
		// z -0.3 is group g1 (-0.9 + 0.6 × 1), and y 1 is floor 1.
		GameObject e = Bullet(new Vector3(3, 1, -0.3f));
		BDesEVO evo = With<BDesEVO>(e);
		evo.BAM = evo.BAMS = bam; evo.power = 10; evo.radius = 1;
		e.SetActive(true);
		Frames(5);
		GameObject hit = evo.gertva1.gameObject;
		Assert.Null(hit.transform.parent);
		Assert.Equal(5, hit.GetComponent<Rigidbody>().mass);
		Assert.Equal(2, hit.layer);
		Assert.Null(building.transform.Find("2"));
		// The struck piece is freed on layer 2 with mass 5, and floor 2 above leaves the building
		// inside a new ListEVO body with a rigidbody.
		Assert.NotNull(Engine.objects.Single(o => o.GetComponent<ListEVO>() != null && o.transform.Find("2") != null).GetComponent<Rigidbody>());
	}

	[Fact]
	public void AStillTapBreaksTheTappedGroupAndTheOneBehindAndFiresTheBullet() {
		GameObject cam = MainCamera(new Vector3(5, 1, 0), new Vector3(0, 270, 0));
		DSYSTouch d = With<DSYSTouch>(cam);
		GameObject prefab = Root("Bullet", Vector3.zero);
		With<Rigidbody>(prefab).isKinematic = true;
		d.bullet = prefab;
		GameObject wall = Root("Wall", Vector3.zero);
		// From the camera at x 5, looking along -x, front at 0.3 is hit first, back at -0.3 is
		// behind it and third at -0.9 is further on.
		GameObject front = Child("front", wall, new Vector3(0.3f, 1, 0)), back = Child("back", wall, new Vector3(-0.3f, 1, 0)), third = Child("third", wall, new Vector3(-0.9f, 1, 0));
		foreach (GameObject g in new[] { front, back, third }) Piece(g, Vector3.zero, 0.4f);
		wall.SetActive(true);
		Frames(1);
		TapAt(front.transform.position);
		Assert.Null(front.transform.parent);
		Assert.Null(back.transform.parent);
		Assert.NotNull(third.transform.parent);
		// The still tap frees front and back but leaves third, and the fired clone is no longer
		// kinematic.
		Assert.False(Find("Bullet(Clone)").GetComponent<Rigidbody>().isKinematic);
		// A group with nothing behind it breaks alone.
		GameObject lone = Child("lone", Root("Lone", new Vector3(0, 3, 0)), Vector3.zero);
		Piece(lone, Vector3.zero, 0.4f);
		Find("Lone").SetActive(true);
		TapAt(lone.transform.position);
		Assert.Null(lone.transform.parent);
		// The lone group breaks by itself, and a second bullet is fired.
		Assert.Equal(2, Engine.objects.Count(o => o.name == "Bullet(Clone)"));
	}

	/// <summary>Yes and No with their shown and hidden places, under a button that opens them.</summary>
	static void YesNo(GameObject button) {
		foreach (string n in new[] { "Yes", "No", "YesPos", "NoPos", "YesHidPos", "NoHidPos" }) {
			// Names shorter than four letters are the buttons; they and the Hid places sit hidden
			// at y -3, and the Pos places are shown at y -0.5. Yes names go to x -0.3 and No names
			// to 0.3, so "NoPos" lands at (0.3, -0.5).
			GameObject g = Child(n, button, new Vector3(n.StartsWith("Yes") ? -0.3f : 0.3f, n.Length < 4 || n.Contains("Hid") ? -3 : -0.5f, 0));
			if (n.Length < 4) { With<BoxCollider>(g).size = new Vector3(0.4f, 0.2f, 0.1f); With<MeshRenderer>(g); }
		}
	}
	static GameObject Button(string name, GameObject parent, Vector3 local) {
		GameObject b = Child(name, parent, local);
		With<CapsuleCollider>(b).radius = 0.2f;
		return b;
	}
	static GameObject PauseMenu() {
		// Built far from the other roots and activated at once; Exit, ExSP and ExNP are plain
		// children.
		GameObject p = Root("PMenu", new Vector3(-15, 15, 0));
		Button("Restart", p, new Vector3(-0.6f, -1, 4));
		YesNo(Button("ToMainM", p, new Vector3(0.6f, -1, 4)));
		foreach (string n in new[] { "Exit", "ExSP", "ExNP" }) Child(n, p, new Vector3(1.5f, -1, 4));
		p.SetActive(true);
		return p;
	}

	[Fact]
	public void TheEarlierMenuCameraRunsTheMenuTheLineTheRoundThePauseAndBack() {
		GameObject mainM = Root("MainM", new Vector3(0, 5, 0));
		Button("Start", mainM, new Vector3(-1, -1, 4));
		GameObject exit = Button("Exit", mainM, new Vector3(1, -1, 4));
		YesNo(exit);
		GameObject line = Root("Line", new Vector3(6, 3.5f, 0));
		Child("a", line, Vector3.zero);
		Child("b", line, new Vector3(0, 0, -8));
		Button("SelectStart", line, new Vector3(0, -1, -3));
		GameObject spawn = Root("Spawn", new Vector3(-15, 0, 0));
		Child("stick", spawn, new Vector3(0, 1, 0));
		GameObject rig = Root("CAM", new Vector3(-15, 1, 0));
		With<camTest>(rig).enabled = false;
		TouchCam tc = With<TouchCam>(rig);
		tc.enabled = false;
		tc.camPivot = spawn.transform.GetChild(0);
		GameObject posCam = Child("posCam", rig, new Vector3(0, 0.8f, -5));
		GameObject model = Child("Model", Root("Prefabs", Vector3.zero), Vector3.zero);
		With<MeshCollider>(Child("m", model, Vector3.zero));
		GameObject cam = Root("Menu Camera", Vector3.zero);
		cam.tag = "MainCamera";
		With<Camera>(cam);
		MenuCamUIC m = With<MenuCamUIC>(cam);
		With<TCamUI>(cam).enabled = false;
		With<MenuCamUI>(cam).enabled = false;
		m.rotSpeed = 5; m.MainM = mainM.transform; m.MCamStartP = mainM.transform.position; m.CAM = rig; m.posCam = posCam.transform;
		m.SelectObjPos = line.transform; m.LineOfObj = line.transform; m.DesModelSpawPos = spawn.transform;
		// The static selection and number are set before activation, so the first update already
		// sees them.
		MenuCamUIC.SelObj = model;
		MenuCamUIC.number = 1;
		foreach (GameObject r in new[] { mainM, line, spawn, rig, cam }) r.SetActive(true);
		Frames(2);
		TapAt(exit.transform.position);
		Frames(40);
		Assert.Equal(MenuCamUIC.Menu.exit, MenuCamUIC.value);
		// Opening Exit brings Yes to its shown place, and No sends it back to the hidden place.
		Close(exit.transform.Find("YesPos").position, exit.transform.Find("Yes").position);
		TapAt(exit.transform.Find("No").position);
		Frames(40);
		Close(exit.transform.Find("NoHidPos").position, exit.transform.Find("No").position);
		TapAt(mainM.transform.Find("Start").position);
		Frames(90);
		// Start turns the camera to yaw 90, facing the line.
		Assert.Equal(90, cam.transform.eulerAngles.y, 0);
		Input.SetTouches(Finger(new Vector2(700, 300), TouchPhase.Moved, new Vector2(-20, 0)));
		Frames(60);
		// A 20-pixel drag moves the line to z 8, the far end set by child "b".
		Assert.Equal(8, line.transform.position.z, 2);
		TapAt(line.transform.Find("SelectStart").position);
		Frames(300);
		GameObject first = Find("Model(Clone)");
		// SelectStart spawns a Model clone at the spawn point, parents the camera to the rig and
		// enables TCamUI.
		Assert.Equal(rig.transform, cam.transform.parent);
		Assert.True(cam.GetComponent<TCamUI>().enabled);
		m.PMenu = PauseMenu();
		// The pause state is set directly, and the camera is then expected at the pause menu.
		MenuCamUIC.value = MenuCamUIC.Menu.gamePause;
		Frames(120);
		Close(m.PMenu.transform.position, cam.transform.position);
		TapAt(m.PMenu.transform.Find("Restart").position);
		Frames(2);
		// Restart removes the first clone, spawns another and returns to ingame.
		Assert.True(first == null);
		Assert.NotNull(Find("Model(Clone)"));
		Assert.Equal(MenuCamUIC.Menu.ingame, MenuCamUIC.value);
		m.PMenu = PauseMenu();
		MenuCamUIC.value = MenuCamUIC.Menu.gamePause;
		Frames(80);
		TapAt(m.PMenu.transform.Find("ToMainM").position);
		Frames(40);
		TapAt(Find("PMenu/ToMainM/Yes").transform.position);
		Frames(120);
		Assert.Equal(MenuCamUIC.Menu.toMainm, MenuCamUIC.value);
		// ToMainM and then Yes go to toMainm, bring the camera back to the main menu and remove
		// the model.
		Close(mainM.transform.position, cam.transform.position);
		Assert.Null(Find("Model(Clone)"));
	}

	[Fact]
	public void ListTestSloBreaksOnlyInSlowMotionAndListEVO2DropsTheFloorsAbove() {
		Viewer();
		GameObject fig = Body<ListTestSlo>();
		Piece(Child("g", Child("6", fig, new Vector3(0, 0.6f, 0)), Vector3.zero), Vector3.zero);
		// Mesh colliders start disabled so the test can see the breakup turn them on in the freed
		// pieces.
		foreach (MeshCollider mc in fig.GetComponentsInChildren<MeshCollider>(true)) mc.enabled = false;
		fig.SetActive(true);
		ListTestSlo slo = fig.GetComponent<ListTestSlo>();
		GameObject part = fig.transform.Find("5").gameObject;
		UnityEngine.Object.DestroyImmediate(part.transform.GetChild(0).gameObject);
		slo.detals.Add(part);
		Frames(2);
		Assert.NotNull(fig.transform.Find("4"));
		ListTestSlo.SloMo = true;
		Frames(2);
		// A damaged part waits in detals until the static SloMo is true, then splits segment 4
		// upward into a body with ListTest.
		Assert.Null(fig.transform.Find("4"));
		Assert.NotNull(Engine.objects.Single(o => o.activeInHierarchy && o.transform.Find("4") != null).GetComponent<ListTest>());
		Assert.True(Engine.objects.Where(o => o.name == "p" && o.transform.parent == null).All(p => p.GetComponent<MeshCollider>().enabled && !p.GetComponent<SphereCollider>().enabled));
		// The broken part leaves detals, so slow motion ends.
		Frames(2);
		Assert.False(ListTestSlo.SloMo);

		GameObject b = Root("Floors", Vector3.zero);
		With<Rigidbody>(b).isKinematic = true;
		for (int f = 1; f <= 3; f++) {
			GameObject floor = Child(f.ToString(), b, new Vector3(0, f, 0));
			With<FloorM>(floor).koms = 4;
			// Floor 2 gets three pieces and the others four, against koms 4.
			for (int i = 0; i < (f == 2 ? 3 : 4); i++) With<MeshCollider>(Child("q", floor, new Vector3(i, 0, 0)));
		}
		ListEVO2 evo = With<ListEVO2>(b);
		b.SetActive(true);
		evo.Demol(b.transform.Find("1").gameObject);
		Assert.NotNull(b.transform.Find("2"));
		// Demol on the full floor 1 does nothing, while on floor 2 it removes floors 2 and 3 from
		// b by the next frame.
		evo.Demol(b.transform.Find("2").gameObject);
		Frames(1);
		Assert.Null(b.transform.Find("2"));
		Assert.Null(b.transform.Find("3"));
		GameObject upper = Engine.objects.Single(o => o != b && o.GetComponent<ListEVO2>() != null);
		Assert.Equal(20, upper.GetComponent<Rigidbody>().mass);
		// The new body weighs 20 and lists only floor 3, and floor 2's three pieces fall free at
		// mass 5 each.
		Assert.Equal("3", upper.GetComponent<ListEVO2>().gmo.Single().name);
		Assert.Equal(3, Engine.objects.Count(o => o.name == "q" && o.transform.parent == null && o.GetComponent<Rigidbody>().mass == 5));
	}

	static GameObject Ball<T>(Vector3 at) where T : Component {
		GameObject ball = Root("Ball", at);
		With<SphereCollider>(ball).radius = 0.1f;
		With<Rigidbody>(ball);
		With<T>(ball);
		ball.SetActive(true);
		return ball;
	}

	[Fact]
	public void BodiesHittingAStructureFastBreakThePiecesAtTheContact() {
		Viewer();
		GameObject b = Building(4, 0);
		b.SetActive(true);
		Transform g0 = b.transform.Find("2/Nesu/g0"), g3 = b.transform.Find("2/Nesu/g3");
		GameObject[] hit = { g0.GetChild(0).gameObject, g3.GetChild(0).gameObject };
		// The ball's own part sits under a scene root and is caught at the contact too.
		GameObject ball = Ball<POLScript>(g0.position + new Vector3(0, 3, 0));
		With<SphereCollider>(Child("shell", ball, Vector3.zero)).radius = 0.1f;
		Ball<POLScript2>(g3.position + new Vector3(0, 1, 0));
		Frames(60);
		Assert.Empty(Engine.errors);
		// p checks for destroyed pieces; each contact piece ends up as a root on layer 2 with mass
		// 5.
		Assert.All(hit, p => Assert.True(p && p.transform.parent == null && p.layer == 2 && p.GetComponent<Rigidbody>().mass == 5));
	}

	[Fact]
	public void SmallPlayHelpersDoTheirWork() {
		GameObject cam = MainCamera(new Vector3(0, 1, -5), Vector3.zero);
		GameObject root = Root("Helpers", Vector3.zero);
		GameObject pusher = Child("pusher", root, new Vector3(10, 0, 0));
		desTest1 push = With<desTest1>(pusher);
		push.centr = pusher.transform;
		GameObject rb = Child("rb", pusher, new Vector3(1, 0, 0));
		rb.transform.rotation = Quaternion.Euler(0, 180, 0);
		With<Rigidbody>(rb).isKinematic = true;
		GameObject mover = Child("mover", root, Vector3.zero);
		LerpTest lerp = With<LerpTest>(mover);
		lerp.finPos = Child("target", root, new Vector3(0, 0, 10)).transform;
		lerp.speed = 1;
		lerp.start = true;
		GameObject com = Child("com", root, new Vector3(-10, 0, 0));
		With<Rigidbody>(com).isKinematic = true;
		With<SphereCollider>(Child("s1", com, new Vector3(1, 0, 0)));
		With<SphereCollider>(Child("s2", com, new Vector3(3, 0, 0)));
		CenterTest ct = With<CenterTest>(com);
		ct.visCenterOM = true;
		senter sn = With<senter>(com);
		sn.findS = true;
		GameObject kom = Child("kom", root, Vector3.zero);
		for (int i = 0; i < 3; i++) Child("c", kom, Vector3.zero);
		KoM k = With<KoM>(kom);
		k.root = root.transform;
		With<MrKarter>(com);
		Pos pos = With<Pos>(mover);
		GameObject wall = Child("wall", root, new Vector3(0, 0, 20));
		wall.tag = "Walls";
		With<BoxCollider>(wall);
		GameObject wall2 = Child("wall2", root, new Vector3(0, 0, 20.5f));
		wall2.tag = "Walls";
		With<BoxCollider>(wall2);
		GameObject trig = Child("trig", root, new Vector3(0, 0, 20));
		With<BoxCollider>(trig).isTrigger = true;
		UpTrig up = With<UpTrig>(trig);
		DownTrig down = With<DownTrig>(trig);
		LeftTrig left = With<LeftTrig>(trig);
		RightTrig right = With<RightTrig>(trig);
		MeshColTest mct = With<MeshColTest>(root);
		mct.myT = wall;
		mct.lowcar = new Mesh();
		GameObject hand = Child("hand", root, new Vector3(0, 5, 0));
		With<HingeJoint>(hand);
		GameObject grab = Child("grab", root, new Vector3(0, 5, 0.3f));
		Hvatalka hv = With<Hvatalka>(grab);
		hv.hand = hand.transform;
		GameObject held = Child("held", root, new Vector3(0, 5, 0.2f));
		With<BoxCollider>(held).size = Vector3.one * 0.1f;
		With<Rigidbody>(held).isKinematic = true;
		MenuCamUI menu = With<MenuCamUI>(cam);
		menu.enabled = false;
		menu.LineOfObj = Child("line", root, new Vector3(0, 0, 7)).transform;
		GameObject text = Child("text", root, Vector3.zero);
		With<GUIText>(text);
		With<OutputText>(text).cam = cam;
		GameObject hand2 = Child("hand2", root, Vector3.zero);
		With<RHRoot>(hand2);
		camTest follow = With<camTest>(Child("follower", root, Vector3.zero));
		follow.stick = lerp.finPos;
		root.SetActive(true);
		for (int i = 0; i < 30; i++) {
			// Each frame gets three default touches before the engine steps.
			Input.SetTouches(new Touch(), new Touch(), new Touch());
			Engine.Frame();
		}
		Assert.True(rb.transform.position.x > 11.4f);
		Close(new Vector3(0, 0, 5), mover.transform.position);
		Close(new Vector3(0, 0, 5), pos.posi);
		// The two spheres sit at local x 1 and 3 under com at x -10, so the centre of mass is -10
		// + 2 = -8.
		Close(new Vector3(-8, 0, 0), com.transform.TransformPoint(com.GetComponent<Rigidbody>().centerOfMass));
		Assert.NotNull(com.transform.Find("Cube"));
		Assert.NotNull(sn.sph);
		// Both walls sit at z 20 and 20.5, overlapping the trigger, so all four direction flags
		// are set.
		Assert.True(up.up && down.down && left.left && right.right);
		Assert.Same(mct.lowcar, wall.GetComponent<MeshCollider>().sharedMesh);
		Assert.Same(held.GetComponent<Rigidbody>(), hand.GetComponent<HingeJoint>().connectedBody);
		// With the line at z 7, the text reads "7".
		Assert.Equal("7", text.GetComponent<GUIText>().text);
		Assert.Same(hand2, RHRoot.RH);
		Assert.Same(root, RHRoot.root);
		Close(new Vector3(0, 0, 10), follow.transform.position);
		kom.transform.parent = null;
		Frames(1);
		// KoM puts its object back under root once it is detached.
		Assert.Same(root.transform, kom.transform.parent);
		wall.transform.position = new Vector3(0, 50, 0);
		Frames(2);
		// The flags stay set while wall2 still overlaps and clear only once both walls have left.
		Assert.True(up.up && down.down && left.left && right.right);
		wall2.transform.position = new Vector3(0, 60, 0);
		Frames(2);
		Assert.False(up.up || down.down || left.left || right.right);
	}

	[Fact]
	public void EditorHelpersActWhenTheirFlagIsSet() {
		GameObject model = Root("Model", Vector3.zero);
		GameObject grp = Child("grp", model, Vector3.zero);
		GameObject nesu = Child("Nesu", model, Vector3.zero);
		GameObject[] ps = { Child("a", grp, new Vector3(1, 0, 0)), Child("b", nesu, new Vector3(2, 0, 0)) };
		foreach (GameObject p in ps) { With<MeshCollider>(p); With<MeshRenderer>(p); With<Rigidbody>(p); }
		AddAudio add = With<AddAudio>(model);
		add.SetAudioSo = add.interpol = add.coldet = add.ResetSize = true;
		add.clip = AudioClip.Create("c", 100, 1, 100, false);
		ps[0].transform.localScale = Vector3.one * 3;
		model.SetActive(true);
		Frames(2);
		add.enabled = false;
		// The flags made AddAudio add one SoundTest, set the clip, set Extrapolate and
		// ContinuousDynamic, and reset the scale of 3 back to 1.
		Assert.Single(ps[0].GetComponents<SoundTest>());
		Assert.Same(add.clip, ps[1].GetComponent<AudioSource>().clip);
		Assert.Equal(RigidbodyInterpolation.Extrapolate, ps[0].GetComponent<Rigidbody>().interpolation);
		Assert.Equal(CollisionDetectionMode.ContinuousDynamic, ps[1].GetComponent<Rigidbody>().collisionDetectionMode);
		Assert.Equal(Vector3.one, ps[0].transform.localScale);
		ps[0].GetComponent<SoundTest>().enabled = true;
		With<SounDisable>(model).disable = true;
		Farba farba = With<Farba>(model);
		farba.adR = farba.Refarb = true;
		COMCount cc = With<COMCount>(model);
		cc.toArray = cc.plusFloorM = true;
		Frames(1);
		Assert.False(ps[0].GetComponent<SoundTest>().enabled);
		Assert.False(ps[1].GetComponent<MeshRenderer>().enabled);
		// Farba hides the renderers, SounDisable turns SoundTest off, and COMCount sets koms to 1,
		// from the one group under Nesu.
		Assert.Equal(1, nesu.GetComponent<FloorM>().koms);
		DelRigidPlus del = With<DelRigidPlus>(model);
		del.find = del.findFl = del.EdTag = true;
		Child("c", nesu, Vector3.zero);
		del.komsAdd = true;
		Frames(1);
		Assert.Equal("detal", ps[0].tag);
		// DelRigidPlus tags pieces "detal", and after an extra child under Nesu with komsAdd set,
		// koms becomes 2.
		Assert.Equal(2, nesu.GetComponent<FloorM>().koms);
		del.del = true;
		Frames(1);
		// del removes the pieces' mesh colliders.
		Assert.Null(ps[0].GetComponent<MeshCollider>());
		del.enabled = false;

		GameObject prefab = Root("Prefab", Vector3.zero);
		With<MeshCollider>(Child("x", Child("arm", prefab, Vector3.zero), Vector3.zero));
		GameObject fresh = Root("Fresh", Vector3.zero);
		Child("arm", fresh, Vector3.zero);
		GameObject x = Child("x", fresh, Vector3.zero);
		With<MeshCollider>(x);
		With<MeshToBox>(fresh).tobox = true;
		ZamenaModeley z = With<ZamenaModeley>(fresh);
		z.prefab = prefab; z.model = fresh; z.zamenit = true;
		prefab.SetActive(true);
		fresh.SetActive(true);
		Frames(1);
		// ZamenaModeley moves x under "arm", as in the prefab, and MeshToBox disables its mesh
		// collider and adds a sphere collider.
		Assert.Equal("arm", x.transform.parent.name);
		Assert.False(x.GetComponent<MeshCollider>().enabled);
		Assert.NotNull(x.GetComponent<SphereCollider>());

		GameObject mini = Root("Mini", new Vector3(0, 20, 0));
		With<BoxCollider>(mini).isTrigger = true;
		MiniONE one = With<MiniONE>(mini);
		one.batia = mini;
		GameObject piece = Root("piece", new Vector3(0, 20, 0));
		With<MeshCollider>(piece);
		piece.layer = 13;
		piece.tag = "1";
		Material mat = new Material(Shader.Find("x"));
		one.mat = mat;
		With<MeshRenderer>(piece);
		mini.SetActive(true);
		piece.SetActive(true);
		Frames(2);
		one.paint = one.newGo = true;
		Frames(1);
		Assert.Equal("2", piece.tag);
		Assert.Same(mat, piece.GetComponent<MeshRenderer>().material);
		// paint retags the piece from "1" to "2" and sets the material; newGo places the piece
		// under a new object that sits under mini.
		Assert.Same(mini.transform, piece.transform.parent.parent);

		GameObject deco = Root("Deco", Vector3.zero);
		GameObject part = Child("part", deco, new Vector3(1, 0, 0));
		With<MeshRenderer>(part);
		DecorTest dt = With<DecorTest>(deco);
		dt.Center = deco.transform;
		dt.otstup = 11;
		dt.modpos = dt.sp = true;
		deco.SetActive(true);
		Frames(1);
		// otstup 11 moves the part from x 1 to x 2, and the Vector component stores its first
		// place (1, 0, 0).
		Assert.Equal(2, part.transform.position.x, 3);
		Assert.Equal(new Vector3(1, 0, 0), part.GetComponent<Vector>().modPos);
		part.GetComponent<Vector>().defPos = Vector3.zero;
		dt.back = true;
		Frames(30);
		// back slides the part to the defPos set just before, here the origin.
		Assert.Equal(0, part.transform.localPosition.x, 2);
	}
}

/*
 * Checks the breakup and control rules on the default scene and on small built setups. Figure
 * spawns a figure from the scene's Prefabs, and Break damages one of its segments and queues it in
 * detals or kons. The figure tests then use BodyWith to find the split-off root and check its
 * mass, its children and what stays on the figure. Other tests cover floor collapse in ListEVO,
 * how BDES4BOX arms itself, the spawn trigger flag, the slow-motion and fire-window rules, the
 * line's swipe limits, the defaults used when nothing is saved, and the camera's pitch limit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches the jobs rest on.</summary>
public class Rules : Game {
	/// <summary>The scene's figure, spawned as in a round, after its scripts have started.</summary>
	GameObject Figure() {
		Play();
		// Spawned at (-15, 0, 0) from the Prefabs/Figure object in the scene.
		GameObject fig = Object.Instantiate(Find("Prefabs/Figure"), new Vector3(-15, 0, 0), Quaternion.identity);
		// Two frames let the figure's scripts start before a test breaks anything.
		host.Frames(2);
		return fig;
	}

	/// <summary>
	/// Removes the segment's first child, then queues the segment in detals when detal is true and
	/// in kons otherwise; the tests below get different splits from the two lists.
	/// </summary>
	static void Break(GameObject fig, string part, bool detal) {
		Transform t = fig.transform.Find(part);
		// DestroyImmediate removes the child at once, not at frame end, so the segment already has
		// one child fewer when ListTest next runs.
		Object.DestroyImmediate(t.GetChild(0).gameObject);
		if (detal) fig.GetComponent<ListTest>().detals.Add(t.gameObject);
		else fig.GetComponent<ListTest>().kons.Add(t.gameObject);
	}

	static GameObject BodyWith(string child) {
		// Split-off bodies are new root objects with the default name "New Game Object";
		// SingleOrDefault returns null when none holds the child and throws when more than one
		// does.
		return Engine.objects.SingleOrDefault(o => o.activeInHierarchy && o.transform.parent == null && o.name == "New Game Object" && o.transform.Find(child) != null);
	}

	/// <summary>
	/// Worked rows: part 5 leaves segments 1–4 above at (5−1)×20 = 80 mass, with no arm and the
	/// hand freed; part 6 takes the arm, so (6−1+1)×20 = 120; part 12 gives (12−1+1)×20 = 240 and
	/// frees both legs.
	/// </summary>
	[Theory]
	[InlineData(3, false, false, false)]
	[InlineData(5, false, true, false)]
	[InlineData(6, true, false, false)]
	[InlineData(12, true, false, true)]
	public void ListTestSplitsTheTorsoAboveTheBreakWithArmsHandAndLegsByIndex(int part, bool armGoes, bool handFreed, bool legsFreed) {
		GameObject fig = Figure();
		Break(fig, part.ToString(), true);
		host.Frames(2);
		Assert.Null(fig.transform.Find(part.ToString()));
		GameObject upper = BodyWith("1");
		Assert.NotNull(upper.transform.Find((part - 1).ToString()));
		Assert.Equal((part - 1 + (armGoes ? 1 : 0)) * 20, upper.GetComponent<Rigidbody>().mass);
		Assert.Contains(upper, Cam.ListofDes);
		Assert.Equal(armGoes, upper.transform.Find("RArm") != null);
		// Exactly one active object carries RHRoot; it counts as freed only as a root that has its
		// own ListTest.
		Transform hand = Engine.objects.Single(o => o.GetComponent<RHRoot>() != null && o.activeInHierarchy).transform;
		Assert.Equal(handFreed, hand.parent == null && hand.GetComponent<ListTest>() != null);
		Assert.Equal(legsFreed, Engine.Find("LLeg", false).transform.parent == null && Engine.Find("RLeg", false).transform.parent == null);
	}

	[Fact]
	public void ListTestCutsTheArmBelowAnEmptySegmentAndTheLegAboveTheHitOne() {
		GameObject fig = Figure();
		// A kons break at RArm/2 frees the hand as a root tagged "ryka" with segment 3 and mass 5,
		// removes segment 2 and keeps segment 1.
		Break(fig, "RArm/2", false);
		host.Frames(2);
		GameObject hand = Engine.objects.Single(o => o.activeInHierarchy && o.tag == "ryka" && o.transform.parent == null);
		Assert.NotNull(hand.transform.Find("3"));
		Assert.Equal(5, hand.GetComponent<Rigidbody>().mass);
		Assert.Null(fig.transform.Find("RArm/2"));
		Assert.NotNull(fig.transform.Find("RArm/1"));
		Break(fig, "LLeg/1", false);
		host.Frames(2);
		GameObject leg = BodyWith("2");
		Assert.NotNull(leg.transform.Find("3"));
		// The freed leg holds segments 2 and 3 and stays kinematic, while the figure itself
		// becomes non-kinematic.
		Assert.True(leg.GetComponent<Rigidbody>().isKinematic);
		Assert.False(fig.GetComponent<Rigidbody>().isKinematic);
		Assert.NotNull(fig.transform.Find("LLeg/1"));
	}

	[Fact]
	public void AFloorCollapsesOnlyAtKomsHalfPlusOneGroupsAndTheFloorsAboveBecomeOneBody() {
		Play();
		GameObject b = Object.Instantiate(Find("Prefabs/MajjDes"), new Vector3(-15, 0, 0), Quaternion.identity);
		host.Frames(1);
		ListEVO list = b.GetComponent<ListEVO>();
		GameObject nesu = b.transform.Find("2/Nesu").gameObject;
		// Demol on a floor whose Nesu still holds all of its groups changes nothing.
		list.Demol(nesu);
		Assert.NotNull(b.transform.Find("2"));
		Assert.NotNull(b.transform.Find("3"));
		Object.DestroyImmediate(nesu.transform.GetChild(0).gameObject);
		// With one group gone the second Demol collapses the floor: the sound starts at once, and
		// a frame later floor 2 is gone while floor 1 stays.
		list.Demol(nesu);
		Assert.True(list.AuSo.isPlaying);
		host.Frames(1);
		Assert.Null(b.transform.Find("2"));
		Assert.NotNull(b.transform.Find("1"));
		GameObject upper = BodyWith("3");
		// The floors above become one body of mass 200, with its own AudioSource that plays the
		// same clip.
		Assert.Equal(200, upper.GetComponent<Rigidbody>().mass);
		Assert.NotSame(list.AuSo, upper.GetComponent<ListEVO>().AuSo);
		Assert.Same(list.AuSo.clip, upper.GetComponent<ListEVO>().AuSo.clip);
	}

	[Fact]
	public void TheBulletsRepeatedCastsPassThroughCollectedGroupsOnTheIgnoreRaycastLayer() {
		Viewer();
		GameObject fig = Body<ListTest>();
		fig.SetActive(true);
		// Rotated 270° about y, the bullet faces -x, toward the figure at the origin.
		GameObject b = Root("Bullet", new Vector3(2, 1, 0));
		b.transform.rotation = Quaternion.Euler(0, 270, 0);
		BDES4BOX box = With<BDES4BOX>(b);
		b.SetActive(true);
		Transform part = fig.transform.Find("5");
		// On enabling, the bullet collects the three groups of segment 5 and arms shotEn.
		Assert.Same(part.Find("g0").gameObject, box.origin);
		Assert.Same(part.Find("g1").gameObject, box.origin1);
		Assert.Same(part.Find("g2").gameObject, box.origin2);
		Assert.True(box.shotEn);
		// Every collected mesh collider moves to layer 2, the Ignore Raycast layer, so later casts
		// pass through it, while segment 4 stays on layer 0.
		Assert.All(part.GetComponentsInChildren<MeshCollider>(), m => Assert.Equal(2, m.gameObject.layer));
		Assert.Equal(0, fig.transform.Find("4/g0/p").gameObject.layer);
		// Aimed at a plain wall, with no group to break, it is not armed.
		GameObject wall = Root("Wall", new Vector3(0, 5, 0));
		With<BoxCollider>(wall);
		wall.SetActive(true);
		GameObject w = Root("Bullet", new Vector3(2, 5, 0));
		w.transform.rotation = Quaternion.Euler(0, 270, 0);
		BDES4BOX idle = With<BDES4BOX>(w);
		w.SetActive(true);
		// A bullet facing a plain box at y 5, with no groups on its line, stays unarmed.
		Assert.False(idle.shotEn);
	}

	[Fact]
	public void TheSpawnPointIsHeldWhileATargetStaysAndFreedOnceItLeaves() {
		GameObject spawn = Root("Spawn", Vector3.zero);
		With<BoxCollider>(spawn).isTrigger = true;
		With<ModelSpawnTrigg>(spawn);
		GameObject target = Root("Target", Vector3.zero);
		target.tag = "Target";
		With<BoxCollider>(target);
		With<Rigidbody>(target).isKinematic = true;
		spawn.SetActive(true);
		target.SetActive(true);
		Frames(5);
		// While the kinematic Target-tagged body overlaps the trigger, spawnEmpty stays false;
		// five frames after it is lifted to y 20, the flag is true.
		Assert.False(MenuCamUI.spawnEmpty);
		target.transform.position = new Vector3(0, 20, 0);
		Frames(5);
		Assert.True(MenuCamUI.spawnEmpty);
	}

	[Fact]
	public void BDES4EVOFreesAStruckBoxPartAlone() {
		Viewer();
		GameObject b = Root("Building", Vector3.zero);
		With<ListEVO>(b);
		GameObject part = Child("p", Child("Nesu", Child("1", b, Vector3.zero), Vector3.zero), new Vector3(0, 1, 0));
		With<BoxCollider>(part).size = Vector3.one * 0.5f;
		With<AudioSource>(part);
		With<SoundTest>(part).enabled = false;
		b.SetActive(true);
		GameObject bullet = Root("Bullet", new Vector3(2, 1, 0));
		bullet.transform.rotation = Quaternion.Euler(0, 270, 0);
		BDES4EVO evo = With<BDES4EVO>(bullet);
		evo.BAM = evo.BAMS = Root("BAM", Vector3.zero);
		evo.trail1 = Child("trail1", bullet, Vector3.zero);
		evo.trail2 = Child("trail2", bullet, Vector3.zero);
		bullet.SetActive(true);
		// The single box part sits at y 1 on the bullet's -x line; after 30 frames it is a free
		// root of mass 9.
		Frames(30);
		Assert.Empty(Engine.errors);
		Assert.Null(part.transform.parent);
		Assert.Equal(9, part.GetComponent<Rigidbody>().mass);
	}

	[Fact]
	public void SlowMotionCannotBeLeftWithShotsQueuedAndTapsInTheFireWindowShootAtOnce() {
		Play();
		ToRound();
		Do("key Space", "wait 10", "tap 640 40", "key Space", "wait 5");
		// A second Space with a shot queued does not leave slow time.
		Assert.Equal(TCamUI.ETime.slowTime, TCamUI.ttime);
		Do("key Return", "wait 10", "tap 640 40");
		Assert.Equal(TCamUI.ETime.fireTime, TCamUI.ttime);
		// Return moves to fireTime, enables BDesGround on every bullet clone and empties burst.
		Assert.True(Engine.objects.Where(o => o.name == "Bullet(Clone)").All(o => o.GetComponent<BDesGround>().enabled));
		Assert.Empty(Cam.burst);
		Do("wait 700", "key Space", "wait 5", "key Space", "wait 5");
		// After the fire window runs out, Space in and out of slow motion returns to normTime.
		Assert.Equal(TCamUI.ETime.normTime, TCamUI.ttime);
	}

	[Fact]
	public void TheLineDoesNotSwipePastItsEndsAndAShortDragGlidesBack() {
		Play();
		Do("tap Play", "wait 70", "swipe 600 300 700 300 2", "wait 30");
		// A swipe past the first end leaves the line at z 0, and a short drag slides it out past
		// 0.3 and back to 0.
		Assert.Equal(0, Find("LineOfObj").transform.position.z, 2);
		Do("swipe 700 300 685 300 3");
		Assert.True(Find("LineOfObj").transform.position.z > 0.3f);
		Do("wait 60");
		Assert.Equal(0, Find("LineOfObj").transform.position.z, 2);
		Do("key D", "wait 40", "key D", "wait 40", "key D", "wait 40", "swipe 700 300 600 300 2", "wait 40");
		// After three D presses, a swipe at the far end holds z at 16, with item 3 selected.
		Assert.Equal(16, Find("LineOfObj").transform.position.z, 2);
		Assert.Equal(3, MenuCamUI.number);
	}

	[Fact]
	public void WithNothingSavedTheDefaultsApply() {
		Play();
		float v;
		// With nothing saved, sensitivity is 1, music is at -40, sound is at 0 and the fps counter
		// is off.
		Assert.Equal(1, SVAL.sens);
		Assert.True(Get<MenuCamUI>("CamHolder").AM.GetFloat("MusicVol", out v) && v == -40);
		Assert.True(Get<MenuCamUI>("CamHolder").AM.GetFloat("SoundVol", out v) && v == 0);
		Assert.False(SVAL.fpsV);
		ToRound();
		Assert.True(Find("canv/menuBR").activeSelf);
		Assert.False(Find("canv/fps").activeSelf);
	}

	[Fact]
	public void ThePitchLimitFollowsTheZoomAndACloseSteepPitchMovesThePivot() {
		Play();
		ToRound();
		TouchCam t = Get<TouchCam>("CAM");
		float pivot = t.camStPosY;
		Do("pinch 640 360 100 1200 5", "pinch 640 360 100 1200 5", "rdrag 0 3000 10", "wait 150");
		// After zooming in and dragging hard, pitch stops at 40 and SpPivot drops 0.6; zooming
		// back out lowers the limit to 10, and the pivot returns after 150 frames.
		Assert.Equal(40, t.rotationY, 2);
		Assert.Equal(pivot - 0.6f, Find("SpPivot").transform.position.y, 2);
		for (int i = 0; i < 10; i++) Do("scroll -30");
		Assert.Equal(10, t.rotationY, 2);
		Do("wait 150");
		Assert.Equal(pivot, Find("SpPivot").transform.position.y, 2);
		// 730 loses one full turn of 360, which leaves 370 inside the range.
		Assert.Equal(370, TouchCam.ClampAngle(730, -1000, 1000));
	}
}

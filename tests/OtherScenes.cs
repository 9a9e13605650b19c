/*
 * Drives three scenes through the engine: the first test builds a shooting camera by hand, and the
 * other two load the range and car scenes by name and steer them with taps, keys and touches. The
 * camera test wires TCamForDes to two bullet prefabs, a target sphere, a camera rig and three
 * button boxes. It then checks firing, queuing shots in slow motion, releasing them with Fire,
 * pausing with Esc, and the three-finger level request. The scene tests check the ragdoll and
 * time-scale rules of range, and the wheel and joint values that keys and a touch drag give in
 * car.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The other scenes the code names: des1 (set up here), range and car (built by the host).</summary>
public class OtherScenes : Game {
	/// <summary>
	/// Builds a bullet prefab holding both BDES4BOX and BDesGround, each disabled, so the tests can
	/// tell which shot was fired by which component is enabled on the clone; both components point
	/// their BAM fields at one shared "BAM" object.
	/// </summary>
	static GameObject Prefab(string name, GameObject prefabs) {
		GameObject b = Child(name, prefabs, Vector3.zero);
		With<Rigidbody>(b).isKinematic = true;
		GameObject bam = Child("BAM", prefabs, Vector3.zero);
		With<ParticleSystem>(bam);
		BDES4BOX box = With<BDES4BOX>(b);
		box.enabled = false;
		box.BAM = box.BAMS = bam;
		box.trail1 = Child("trail1", b, Vector3.zero);
		box.trail2 = Child("trail2", b, Vector3.zero);
		BDesGround g = With<BDesGround>(b);
		g.enabled = false;
		g.BAM = g.BAMS = bam;
		return b;
	}

	[Fact]
	public void TheEarlierShootingCameraFiresQueuesReleasesPausesAndReloads() {
		GameObject floor = Ground();
		GameObject prefabs = Root("Prefabs", Vector3.zero);
		GameObject holder = Root("Holder", new Vector3(0, 1, -5));
		GameObject cam = Child("Main Camera", holder, Vector3.zero);
		cam.tag = "MainCamera";
		With<Camera>(cam);
		TCamForDes t = With<TCamForDes>(cam);
		t.bullet = Prefab("Bullet", prefabs);
		t.bulletGround = Prefab("BulletGround", prefabs);
		t.Spos = cam.transform;
		t.Menus = Child("Menus", prefabs, Vector3.zero);
		GameObject rig = Root("CAM", Vector3.zero);
		With<camTest>(rig);
		TouchCam tc = With<TouchCam>(rig);
		tc.camPivot = rig.transform;
		t.CAM = rig;
		t.posCam = Child("posCam", rig, Vector3.zero).transform;
		With<MenuCamUI>(cam).enabled = false;
		foreach (string b in new[] { "Esc", "Slomo", "Fire" }) {
			// Places the buttons left to right in front of the camera at z 2 and y -0.6: Esc at x
			// -1, Slomo at 0, Fire at 1.
			GameObject g = Child(b, cam, new Vector3(b == "Esc" ? -1 : b == "Slomo" ? 0 : 1, -0.6f, 2));
			With<BoxCollider>(g).size = new Vector3(0.4f, 0.2f, 0.1f);
			With<MeshRenderer>(g).enabled = false;
		}
		GameObject sphere = Root("Sphere", new Vector3(0, 1, 3));
		Child("1", sphere, Vector3.zero).layer = 8;
		// The tapped part sits two levels under the sphere's child "1", which is on layer 8, and
		// it carries the sphere, mesh collider and sound pieces a break uses.
		GameObject part = Child("p", Child("g", sphere.transform.GetChild(0).gameObject, Vector3.zero), Vector3.zero);
		With<SphereCollider>(part).radius = 0.3f;
		With<MeshCollider>(part);
		With<AudioSource>(part);
		With<SoundTest>(part).enabled = false;
		With<Rigidbody>(sphere).isKinematic = true;
		With<ListTest>(sphere);
		t.ListofDes.Add(sphere);
		// Roots are activated only after every field is set, so the scripts see the full wiring
		// when they start.
		foreach (GameObject r in new[] { holder, rig, sphere }) r.SetActive(true);
		Frames(2);
		TapAt(part.transform.position);
		// Single also proves that the tap spawned exactly one Bullet clone.
		Assert.True(Engine.objects.Single(o => o.name == "Bullet(Clone)").GetComponent<BDES4BOX>().enabled);
		TapAt(new Vector3(2, 0, 4));
		Assert.True(Find("BulletGround(Clone)").GetComponent<BDesGround>().enabled);
		// Slomo sets slomo, shows the Fire button and disables the sphere's ListTest until the
		// shots are released.
		TapAt(cam.transform.Find("Slomo").position);
		Assert.True(t.slomo);
		Assert.True(cam.transform.Find("Fire").GetComponent<MeshRenderer>().enabled);
		Assert.False(sphere.GetComponent<ListTest>().enabled);
		// Six taps leave five shots in burst, so the sixth is not queued.
		for (int i = 0; i < 6; i++) TapAt(new Vector3(2, 0, 4));
		Assert.Equal(5, t.burst.Count);
		GameObject queued = t.burst[0];
		// Fire moves ttime to fireTime, enables the first queued shot's BDesGround and turns
		// ListTest back on.
		TapAt(cam.transform.Find("Fire").position);
		Assert.Equal(TCamForDes.ETime.fireTime, t.ttime);
		Assert.True(queued.GetComponent<BDesGround>().enabled);
		Assert.True(sphere.GetComponent<ListTest>().enabled);
		Frames(40);
		// Esc pauses: MenuCamUI.value becomes gamePause, a Menus clone appears, and control passes
		// from TCamForDes to MenuCamUI.
		TapAt(cam.transform.Find("Esc").position);
		Assert.Equal(MenuCamUI.Menu.gamePause, MenuCamUI.value);
		Assert.NotNull(Find("Menus(Clone)"));
		Assert.True(cam.GetComponent<MenuCamUI>().enabled);
		Assert.False(t.enabled);
		// Re-enabled by hand so the three-finger check below reaches TCamForDes.
		t.enabled = true;
		// Three touches beginning in one frame request the level "des1".
		Input.SetTouches(Finger(Vector2.zero, TouchPhase.Began), Finger(Vector2.zero, TouchPhase.Began), Finger(Vector2.zero, TouchPhase.Began));
		Engine.Frame();
		Assert.Equal("des1", Application.levelRequested);
	}

	[Fact]
	public void ATapKillsALiveCharacterPushesALooseBodyAndEscapeLoadsTheGame() {
		Play("range");
		Do("wait 5", "tap Character1/chest");
		// The chest tap drops the time scale to 0.2.
		Assert.Equal(0.2f, Time.timeScale);
		Do("wait 10");
		// The struck character's animator is off, its hips rigidbody is no longer kinematic and
		// its root rigidbody is gone, while Character2 keeps its animator.
		Assert.False(Get<Animator>("Character1").enabled);
		Assert.False(Get<Rigidbody>("Character1/hips").isKinematic);
		Assert.Null(Get<Rigidbody>("Character1"));
		Assert.True(Get<Animator>("Character2").enabled);
		Do("wait 200");
		Assert.Equal(1, Time.timeScale);
		Vector3 head = Find("Character1/head").transform.position;
		Do("tap Character1/head");
		// Once time runs at 1 again, a tap on the fallen head moves it more than one unit.
		Assert.True((Find("Character1/head").transform.position - head).magnitude > 1);
		// A loose body with no character above it is pushed too.
		GameObject crate = new GameObject("Crate");
		crate.transform.position = new Vector3(3, 0.3f, 0);
		crate.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
		crate.AddComponent<Rigidbody>();
		Do("wait 5", "tap Crate");
		// The crate sits at (3, 0.3, 0) under no character, and the tap still leaves it moving
		// faster than 10.
		Assert.True(crate.GetComponent<Rigidbody>().velocity.magnitude > 10);
		Do("key Escape");
		// Escape loads the "stig" scene, which holds MainM.
		Assert.Equal("stig", host.scene);
		Assert.NotNull(Find("MainM"));
	}

	[Fact]
	public void TheKeyboardAndTouchCarsDriveSteerBrakeAndMoveTheirParts() {
		Play("car");
		GCarScript car = Get<GCarScript>("Car");
		Input.SetKey(KeyCode.UpArrow, true);
		Input.SetKey(KeyCode.RightArrow, true);
		Input.SetKey(KeyCode.Space, true);
		host.Frames(3);
		// With up, right and space held for three frames, back wheel 1 gets 300 motor torque,
		// front wheel 0 steers -25 and all four wheels brake at 1000.
		Assert.Equal(300, car.backCols[1].motorTorque);
		Assert.Equal(-25, car.frontCols[0].steerAngle);
		Assert.True(car.frontCols.Concat(car.backCols).All(w => w.brakeTorque == 1000));
		// The front wheel model turns by the same -25 yaw, while the RFD joint targets +25, the
		// opposite sign.
		Assert.True(car.datafront[0].rotation == car.frontCols[0].transform.rotation * Quaternion.Euler(0, -25, 0));
		Assert.True(car.LBC.useMotor && car.LBC.motor.force == 500);
		Assert.True(car.RFD.targetRotation == Quaternion.Euler(0, 25, 0));
		HodorSystem h = Get<HodorSystem>("Car");
		Assert.Equal(car.backCols[0].transform.position, h.HodorBack.position);
		// HodorSystem puts HodorBack on back wheel 0 and aims mostPivot at mostTarget.
		Assert.True(h.mostPivot.rotation == Quaternion.LookRotation(h.mostTarget.position - h.mostPivot.position));
		Input.Reset();
		host.Frames(2);
		// Two frames after the keys are released, torque and brake are both back to 0.
		Assert.Equal(0, car.backCols[1].motorTorque);
		Assert.Equal(0, car.backCols[1].brakeTorque);
		MobGcar touch = Get<MobGcar>("TouchCar");
		Input.SetTouches(Finger(new Vector2(640, 300), TouchPhase.Began));
		host.Frame();
		Input.SetTouches(Finger(new Vector2(540, 400), TouchPhase.Moved, new Vector2(-100, 100)));
		host.Frames(2);
		// A drag of (-100, 100) from (640, 300) gives 5 × 300 = 1500 motor torque and a steer
		// angle of -5 × 25 × 0.02 = -2.5.
		Assert.Equal(5 * 300, touch.backCols[0].motorTorque);
		Assert.Equal(-5 * 25 * 0.02f, touch.frontCols[1].steerAngle, 3);
		Assert.True(touch.datafront[1].rotation == touch.frontCols[1].transform.rotation * Quaternion.Euler(0, touch.frontCols[1].steerAngle, 0));
	}
}

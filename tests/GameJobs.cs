/*
 * Plays scene stig through the host's text commands, as a player would, and checks the results in
 * the menu's static state, in objects found by path and in component fields. Each test starts the
 * host with Play and reaches the state it needs with commands such as tap, key, swipe, pinch,
 * slide and wait. Most tests go through ToRound to reach the round with a spawned model. The wait
 * counts set how far each step has run before the checks, so shortening them can make a check read
 * a half-done state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The jobs of scene stig, played through the host as a player would.</summary>
public class GameJobs : Game {
	/// <summary>
	/// Compares angles across the 0/360 seam. For a = 359.5 and b = 0, 359.5 % 360 + 540 = 899.5, %
	/// 360 gives 179.5, and minus 180 gives -0.5, within the default tolerance. Adding 540 keeps
	/// the value positive, since C# % keeps the sign of a negative difference.
	/// </summary>
	static bool Near(float a, float b, float tol = 1) { return System.Math.Abs(((a - b) % 360 + 540) % 360 - 180) <= tol; }

	[Fact]
	public void PlayTurnsToTheModelLineAndEscapeOrBackTurnsBack() {
		Play();
		Do("tap Play", "wait 90");
		Assert.Equal(MenuCamUI.Menu.start, MenuCamUI.value);
		Assert.True(Near(Yaw, 90), "yaw " + Yaw);
		Do("key Escape", "wait 90");
		Assert.Equal(MenuCamUI.Menu.main, MenuCamUI.value);
		Assert.True(Near(Yaw, 0), "yaw " + Yaw);
		// The Back button leaves the model line as Escape does; only the menu value is checked
		// here.
		Do("tap Play", "wait 90", "tap Back", "wait 90");
		Assert.Equal(MenuCamUI.Menu.main, MenuCamUI.value);
	}

	[Fact]
	public void SwipeKeysAndScrollMoveTheLineOneSlotAndTheSlotSetsTheModel() {
		Play();
		// A leftward swipe from x 700 to 600 moves the line one slot, to slot 2 at z 8 with
		// MajjDes selected. That slot's model turns (rot) and HighLoad shows.
		Do("tap Play", "wait 70", "swipe 700 300 600 300 2", "wait 40");
		Assert.Equal(8, Find("LineOfObj").transform.position.z, 2);
		Assert.Equal(2, MenuCamUI.number);
		Assert.Equal("MajjDes", MenuCamUI.SelObj.name);
		Assert.True(Find("HighLoad").activeSelf);
		Assert.True(Get<ModelSlot>("LineOfObj/Slot2").rot);
		// D moves one more slot, to Soon, which sets Select to deform and hides HighLoad. Scroll
		// and LeftArrow then step back twice, to Figure.
		Do("key D", "wait 40");
		Assert.Equal("Soon", MenuCamUI.SelObj.name);
		Assert.Equal(ButtonDes.BStat.deform, Get<ButtonDes>("LineButtons/Select").status);
		Assert.False(Find("HighLoad").activeSelf);
		Do("scroll 1", "wait 40", "key LeftArrow", "wait 40");
		Assert.Equal("Figure", MenuCamUI.SelObj.name);
		Assert.Equal(ButtonDes.BStat.form, Get<ButtonDes>("LineButtons/Select").status);
		// The same swipe with 20 in place of 2 as its last value still moves exactly one slot,
		// from Figure to slot 2.
		Do("swipe 700 300 600 300 20", "wait 40");
		Assert.Equal(8, Find("LineOfObj").transform.position.z, 2);
		Assert.Equal(2, MenuCamUI.number);
	}

	[Fact]
	public void SelectSpawnsTheModelAndHandsTheCameraToTheRound() {
		Play();
		ToRound();
		GameObject fig = Find("Figure(Clone)");
		// Slot 1 spawns Figure at (-15, 0, 0), and the round's TCamUI lists it in ListofDes.
		Assert.Equal(new Vector3(-15, 0, 0), fig.transform.position);
		Assert.Contains(fig, Cam.ListofDes);
		Assert.True(Cam.enabled);
		Assert.False(Get<MenuCamUI>("CamHolder").enabled);
		// The holder goes under CAM, whose TouchCam is on. The menu objects hide, and canv/fps
		// stays off with the fresh start's settings.
		Assert.Equal(Find("CAM").transform, Find("CamHolder").transform.parent);
		Assert.True(Get<TouchCam>("CAM").enabled);
		Assert.False(Find("MainM").activeSelf);
		Assert.False(Find("LineOfObj").activeSelf);
		Assert.True(Find("canv/menuBR").activeSelf);
		Assert.False(Find("canv/fps").activeSelf);
		Assert.True(Near(Yaw, 270));
	}

	[Fact]
	public void AdBeforeTheRoundIsShownOnceThenTheChosenActionGoesOn() {
		Play();
		Do("tap Play", "wait 70", "tap Select", "wait 5");
		// Select first stops at the ad step: AdButton and AdText show, and no model exists yet.
		// Return then leads into the round and sets AdWatched.
		Assert.Equal(MenuCamUI.Menu.Ads, MenuCamUI.value);
		Assert.True(Find("canv/AdButton").activeSelf && Find("canv/AdText").activeSelf);
		Assert.Null(Find("Figure(Clone)"));
		Do("key Return", "wait 220");
		Assert.NotNull(Find("Figure(Clone)"));
		Assert.True(Get<MenuCamUI>("CamHolder").AdWatched);
		// After a restart with AdWatched set, the ad step is not entered again.
		Do("key Escape", "wait 80", "tap Restart", "wait 20", "tap YesR", "wait 3");
		Assert.False(Find("canv/AdButton").activeSelf);
		Assert.NotEqual(MenuCamUI.Menu.Ads, MenuCamUI.value);
	}

	[Fact]
	public void ShootingAFigurePartBreaksItsGroupAndSplitsTheUnsupportedParts() {
		Play();
		ToRound();
		// Part 2 is above the camera: the shot ends on the play area's wall, as BDES4BOX expects.
		Do("tap Figure(Clone)/2", "wait 5");
		GameObject fig = Find("Figure(Clone)");
		// Part 2 leaves the figure, and the unsupported part 1 ends up on another object in
		// ListofDes.
		Assert.Null(fig.transform.Find("2"));
		Assert.NotNull(Cam.ListofDes.Single(d => d != fig).transform.Find("1"));
		// Shooting 8 removes 8, 1 and RArm from the figure while 9 stays. One other object then
		// holds 3, 7 and RArm, as a non-kinematic body with a ListTest.
		Do("tap Figure(Clone)/8", "wait 5");
		Assert.Null(fig.transform.Find("8"));
		Assert.Null(fig.transform.Find("1"));
		Assert.Null(fig.transform.Find("RArm"));
		Assert.NotNull(fig.transform.Find("9"));
		GameObject top = Cam.ListofDes.Single(d => d != fig && d.transform.Find("3") != null);
		Assert.NotNull(top.transform.Find("7"));
		Assert.NotNull(top.transform.Find("RArm"));
		Assert.False(top.GetComponent<Rigidbody>().isKinematic);
		Assert.NotNull(top.GetComponent<ListTest>());
		Rigidbody piece = Engine.objects.Where(o => o.name.StartsWith("p") && o.transform.parent == null).Select(o => o.GetComponent<Rigidbody>()).First();
		Assert.Equal(5, piece.mass);
		Assert.Equal(2, piece.gameObject.layer);
		Assert.NotNull(Find("BAM(Clone)"));
	}

	[Fact]
	public void ShootingTheBuildingDropsTheUpperFloorsAndTheBalcony() {
		Play();
		ToRound(2);
		GameObject b = Find("MajjDes(Clone)");
		// One shot at g1 leaves floor 2 in place; only the second shot, at g2 of the same part,
		// brings it down.
		Do("tap MajjDes(Clone)/1/Nesu/g1", "wait 5");
		Assert.NotNull(b.transform.Find("2"));
		Do("tap MajjDes(Clone)/1/Nesu/g2", "wait 5");
		Assert.Null(b.transform.Find("2"));
		// The upper floors become one active ListEVO object holding 3, with mass 400, two entries
		// in gmo and SoundTest on. After ten more waits it must have fallen more than 0.1.
		GameObject upper = Engine.objects.Single(o => o.activeInHierarchy && o.GetComponent<ListEVO>() != null && o.transform.Find("3") != null);
		Assert.Equal(400, upper.GetComponent<Rigidbody>().mass);
		Assert.Equal(2, upper.GetComponent<ListEVO>().gmo.Count);
		Assert.True(upper.GetComponent<SoundTest>().enabled);
		float y = upper.transform.position.y;
		Do("wait 10");
		Assert.True(upper.transform.position.y < y - 0.1f);
		// The balcony's shot detaches Balcony as a root object with mass 50 and a ListEVO.
		Do("tap MajjDes(Clone)/Balcony/Nesu/p", "wait 5");
		GameObject balcony = Engine.Find("Balcony", false);
		Assert.Null(balcony.transform.parent);
		Assert.Equal(50, balcony.GetComponent<Rigidbody>().mass);
		Assert.NotNull(balcony.GetComponent<ListEVO>());
	}

	[Fact]
	public void ShootingTheGroundLeavesTheImpactEffectAtThePoint() {
		Play();
		ToRound();
		// A tap at screen (640, 40) shoots the ground: the bullet gets BDesGround. Within ten
		// waits the bullet is gone, a BAM stands at height 0, and BullTrigg.shottt is set.
		Do("tap 640 40");
		GameObject bullet = Find("Bullet(Clone)");
		Assert.True(bullet.GetComponent<BDesGround>().enabled);
		Do("wait 10");
		Assert.Null(Find("Bullet(Clone)"));
		GameObject bam = Find("BAM(Clone)");
		Assert.Equal(0, bam.transform.position.y, 2);
		Assert.True(BullTrigg.shottt);
	}

	[Fact]
	public void SlowMotionQueuesUpToTwentyShotsAndFireReleasesThem() {
		Play();
		ToRound();
		// Space brings slow time, with timeScale between 0.0001 and 0.0002, the imgR marker and a
		// Fisheye on the camera.
		Do("key Space", "wait 120");
		Assert.Equal(TCamUI.ETime.slowTime, TCamUI.ttime);
		Assert.InRange(Time.timeScale, 0.0001f, 0.0002f);
		Assert.True(Find("canv/imgR").activeSelf);
		Assert.NotNull(Get<Fisheye>("CamHolder/Main Camera"));
		// Of 21 taps only 20 are queued in burst, which shows the cap. The queue also starts trig
		// playing and shows fireBR.
		for (int i = 0; i < 21; i++) Do("tap 640 40");
		Assert.Equal(20, Cam.burst.Count);
		Assert.True(Cam.trig.isPlaying);
		Assert.True(Find("canv/fireBR").activeSelf);
		GameObject queued = Cam.burst[0];
		// Return fires: the first queued bullet gets BDesGround and the queue empties. After 700
		// waits, time is normal again with timeScale near 1.
		Do("key Return", "wait 5");
		Assert.Equal(TCamUI.ETime.fireTime, TCamUI.ttime);
		Assert.True(queued.GetComponent<BDesGround>().enabled);
		Assert.Empty(Cam.burst);
		Do("wait 700");
		Assert.Equal(TCamUI.ETime.normTime, TCamUI.ttime);
		Assert.InRange(Time.timeScale, 0.99f, 1);
	}

	[Fact]
	public void DragPinchAndScrollOrbitAndZoomWithinTheLimits() {
		Play();
		ToRound();
		TouchCam t = Get<TouchCam>("CAM");
		// Starting from yaw 270, a rightward swipe raises rotationX above 270, and CAM's yaw
		// follows it.
		Do("swipe 640 300 900 300 5");
		Assert.True(t.rotationX > 270);
		Assert.True(Near(Find("CAM").transform.eulerAngles.y, t.rotationX));
		// Pinching in moves the holder's local z out past -5. Two outward pinches stop at -2.5,
		// and ten scrolls of -30 stop at -10: the two zoom limits.
		Do("pinch 640 360 400 100 10");
		Assert.True(t.z < -5);
		Assert.Equal(t.z, Find("CamHolder").transform.localPosition.z, 3);
		Do("pinch 640 360 100 1200 5", "pinch 640 360 100 1200 5");
		Assert.Equal(-2.5f, t.z);
		for (int i = 0; i < 10; i++) Do("scroll -30");
		Assert.Equal(-10, t.z);
		// rdrag 0 1000 ends with rotationY at 10, and a portrait screen sets the field of view to
		// 78.
		Do("rdrag 0 1000 5");
		Assert.Equal(10, t.rotationY, 2);
		Do("orient Portrait");
		Assert.Equal(78, Camera.main.fieldOfView);
	}

	[Fact]
	public void ImpactEffectsRemoveThemselvesAndDebrisHittingTheFloorSounds() {
		Play();
		ToRound();
		Do("tap 640 40", "wait 10");
		Assert.NotNull(Find("BAM(Clone)"));
		Do("wait 150");
		Assert.Null(Find("BAM(Clone)"));
		GameObject piece = Root("piece", new Vector3(-15, 3, 5));
		With<MeshCollider>(piece);
		AudioSource a = With<AudioSource>(piece);
		a.clip = AudioClip.Create("hit", 44100, 1, 44100, false);
		With<Rigidbody>(piece);
		piece.SetActive(true);
		With<SoundTest>(piece);
		Do("wait 60");
		Assert.True(a.isPlaying);
	}

	[Fact]
	public void PauseMenuReturnsRestartsAndGoesBackToTheMainMenu() {
		Play();
		ToRound();
		// Pausing lifts the holder to height 15 and turns TCamUI off. GBack must put it back under
		// CAM at the local position saved here.
		Vector3 local = Find("CamHolder").transform.localPosition;
		Do("key Escape", "wait 80");
		Assert.Equal(MenuCamUI.Menu.gamePause, MenuCamUI.value);
		Assert.Equal(15, Find("CamHolder").transform.position.y, 1);
		Assert.False(Cam.enabled);
		Do("tap GBack", "wait 120");
		Assert.Equal(Find("CAM").transform, Find("CamHolder").transform.parent);
		Assert.Equal(local, Find("CamHolder").transform.localPosition);
		Assert.True(Cam.enabled);
		// menuBR opens the same pause menu, and Options from there shows the sensitivity slider.
		Do("press menuBR", "wait 80", "tap POptions", "wait 60");
		Assert.True(Find("opt/SenseS").activeSelf);
		// NoR on the restart question returns GBack to sbor; YesR then replaces the figure with a
		// new one.
		Do("key Escape", "wait 60", "tap Restart", "wait 20", "tap NoR", "wait 20");
		Assert.Equal(ButtonDes.BStat.sbor, Get<ButtonDes>("Menus(Clone)/GBack").status);
		GameObject old = Find("Figure(Clone)");
		Do("tap Restart", "wait 20", "tap YesR", "wait 5");
		// Uses ==, which Unity's Object overrides so a destroyed object equals null; Assert.Null
		// checks the reference only.
		Assert.True(old == null);
		Assert.NotNull(Find("Figure(Clone)"));
		// Main menu also asks first: NoM stays, and YesM clears the model, shows MainM and puts
		// timeScale back to 1.
		Do("wait 200", "key Escape", "wait 80", "tap Mmenu", "wait 20", "tap NoM", "wait 20", "tap Mmenu", "wait 20", "tap YesM", "wait 60");
		Assert.Equal(MenuCamUI.Menu.toMainm, MenuCamUI.value);
		Assert.True(Find("MainM").activeSelf);
		Assert.Null(Find("Figure(Clone)"));
		Assert.Equal(1, Time.timeScale);
		Do("key Escape");
		// A second Play starts a new host to check that ExitP then Yes from the pause menu sets
		// host.quit.
		Play();
		ToRound();
		Do("key Escape", "wait 80", "tap ExitP", "wait 20", "tap Yes");
		Assert.True(host.quit);
	}

	[Fact]
	public void OptionsAreSavedAtOnceAndUsedOnTheNextStart() {
		Play();
		Do("tap Options", "wait 60");
		Assert.True(Find("opt/SenseS").activeSelf && Find("canv/Back").activeSelf);
		Do("slide SenseS 2", "slide SoundS -10", "slide MusicS -20", "toggle ToggleFPS on", "toggle MirrorUI on");
		float v;
		// MsoundVol already holds -10 before leaving options, so the slider writes to the mixer at
		// once.
		Get<MenuCamUI>("CamHolder").AM.GetFloat("MsoundVol", out v);
		Assert.Equal(-10, v);
		Do("press Back", "wait 60");
		Assert.Equal(MenuCamUI.Menu.main, MenuCamUI.value);
		Assert.False(Find("opt/SenseS").activeSelf);
		// Re-reads the settings file this test wrote, as a new start would, before the second
		// Play.
		PlayerPrefs.Load();
		Play();
		Assert.Equal(2, SVAL.sens);
		Assert.Equal(2, Get<Slider>("opt/SenseS").value);
		Assert.Equal(-20, Get<Slider>("opt/MusicS").value);
		Assert.True(Get<Toggle>("opt/MirrorUI").isOn);
		ToRound();
		Assert.True(Find("canv/fps").activeSelf);
		// MirrorUI on puts the round's menu button at the left, menuBL, in place of menuBR.
		Assert.True(Find("canv/menuBL").activeSelf);
		Assert.False(Find("canv/menuBR").activeSelf);
	}

	[Fact]
	public void ExitAsksYesOrNoAndYesMutesAndQuits() {
		Play();
		Do("tap Exit", "wait 30");
		// Exit moves Play to randomR and shows Yes as sbor; No swaps them back, with Yes going to
		// razbros.
		Assert.Equal(ButtonDes.BStat.randomR, Get<ButtonDes>("MainM/Play").status);
		Assert.Equal(ButtonDes.BStat.sbor, Get<ButtonDes>("MainM/Yes").status);
		Do("tap No", "wait 30");
		Assert.Equal(ButtonDes.BStat.sbor, Get<ButtonDes>("MainM/Play").status);
		Assert.Equal(ButtonDes.BStat.razbros, Get<ButtonDes>("MainM/Yes").status);
		Do("tap Exit", "wait 30", "tap Yes");
		Assert.True(host.quit);
		float v;
		Get<MenuCamUI>("CamHolder").AM.GetFloat("GlobalVol", out v);
		// Yes sets GlobalVol to -80 dB, the mixer's lowest level, while quitting.
		Assert.Equal(-80, v);
	}
}

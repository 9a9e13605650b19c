/*
 * Runs a 3D menu camera that turns between fixed views, one per screen, driven by the static Menu
 * value. Each frame, Update reads taps, clicks and keys, raycasts to named button objects, and
 * writes a new value. It then runs any action queued by backcall after an ad. Next, a switch on
 * value eases this transform and the light svet toward that screen's rotation, and spawns or
 * erases the selected model. While swipes is set, a row of models under LineOfObj slides in steps
 * of 8 units along z. Entering play or returning from pause parents this object to CAM, enables
 * camTest, TouchCam and TCamUI, and disables this component.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MenuCamUI:MonoBehaviour{
	/// <summary>
	/// Screens the camera can be in. Update switches on this every frame to pick a target rotation
	/// and the per-screen work.
	/// </summary>
	public enum Menu{main, options, start, selectStart, ingame, gamePause, gameBack, toMainm, poptions, restart, exit, Ads};
	/// <summary>
	/// Static, so it is shared by every instance and readable from other classes. Its default is
	/// main, the first member (0), so the camera starts on the main menu.
	/// </summary>
	public static Menu value;
	/// <summary>
	/// Screen to reach once the ad screen is done. It is read in the Ads case to choose which
	/// backcall to queue.
	/// </summary>
	private Menu Advalue;
	/// <summary>
	/// Slerp rate per second for both MenuRot and SunRot, before the time-scale factor t is
	/// applied.
	/// </summary>
	public float rotSpeed;
	public Transform MainM;
	public GameObject PMenu;
	/// <summary>
	/// Target rotations. All except pop are built once in Start from MainM's rotation; pop is
	/// rebuilt on every POptions hit from the camera's rotation at that moment.
	/// </summary>
	private Quaternion startG, main, options, shotCamRot, togame, Ads, pop;
	/// <summary>
	/// Recomputed every frame of gamePause, so gameBack uses the value from the last pause frame.
	/// </summary>
	public Quaternion returnCamRot;
	Quaternion defSun, selectSun, pauseSun;
	/// <summary>
	/// Local position under CAM that gameBack restores once the camera is back in place.
	/// </summary>
	public Vector3 returnCapPos;
	/// <summary>
	/// Set only by the start case. It enables the swipe, scroll and arrow-key block that slides
	/// LineOfObj.
	/// </summary>
	public bool swipes;
	public GameObject CAM;
	public Transform MCamStartP, posCam;
	public Vector3 posCamV, globPosCam;
	public Vector2 deltapost;
	public Transform SelectObjPos, LineOfObj;
	/// <summary>
	/// Prefab that selectStart and restart instantiate. Update reads SelObj.name every frame, so it
	/// must be assigned before the first Update.
	/// </summary>
	public static GameObject SelObj;
	public Vector3 SelObjp;
	/// <summary>
	/// Gate for spawning in the selectStart case; spawning happens only while this is true.
	/// </summary>
	public static bool spawnEmpty = true;
	/// <summary>
	/// Static slot index. Stepping forward needs number &lt; 3 and stepping back needs number &gt;
	/// 1, so the checks allow steps only between 1 and 3. pnumber copies it each frame.
	/// </summary>
	public static int number;
	public int pnumber;
	/// <summary>
	/// Easing flags for LineOfObj: dvigl moves it toward a larger z, dvigr toward a smaller z. Each
	/// clears itself once the line no longer lies on its side of SelObjp.
	/// </summary>
	public bool dvigl, dvigr;
	/// <summary>
	/// Z bounds of the slot row, set in Start. SelObjp.z may only step forward below maxLinepos and
	/// back above startLinepoz.
	/// </summary>
	public float maxLinepos, startLinepoz;
	/// <summary>
	/// Distance from the line to the next slot during a slow drag. 0 means no partial drag is
	/// pending; a value above 6.5 at touch end makes the line ease back.
	/// </summary>
	public float dist;
	float speed;
	public Transform DesModelSpawPos, SpPivot;
	/// <summary>
	/// startPosA is the world position gameBack moves toward before reparenting. LineSpos holds the
	/// line's position as the start point of each easing step.
	/// </summary>
	public Vector3 startPosA, LineSpos;
	/// <summary>
	/// Factor that cancels Time.timeScale in MenuRot, SunRot and LerpFromTo. It is set at the top
	/// of every Update.
	/// </summary>
	private float t=1;
	private GameObject targ;
	/// <summary>
	/// Colliders of the spawned target, cached at spawn. EraseTarget destroys the root of each of
	/// them.
	/// </summary>
	public Collider[] targetcols;
	public Transform svet;
	public GameObject canv, opt;
	public AudioSource wzooh, bzooh;
	public AudioMixer AM;
	public GameObject sel, selG;
	/// <summary>
	/// Set once an ad has been watched. The Select, YesR and YesM handlers branch on it.
	/// </summary>
	public bool AdWatched;
	public GameObject AdText, AdButton;
	/// <summary>
	/// Read only in the Ads case. When it is true there, the queued action and the AdWatched flag
	/// are set.
	/// </summary>
	public bool WatchedNow;
	public GameObject HighLoad;
	/// <summary>
	/// Deferred actions, one for each screen that can sit behind the ad.
	/// </summary>
	public enum Adret{selAd, resAd, mainAd, neutral};
	/// <summary>
	/// Holds the queued action until the next Update runs it and resets it to neutral.
	/// </summary>
	Adret backcall = Adret.neutral;
	/// <summary>
	/// Allows one swipe step per touch. A step clears it, and the end of a touch sets it again.
	/// </summary>
	public bool enable = true;
	void Awake(){
		// Places the camera at its start point before Start reads any positions.
		transform.position = MCamStartP.position;
	}
	void Start(){
		// Slots are 8 units apart, so the last slot lies (children − 1) × 8 past the first. For
		// example, 4 children with the line at z 10 give 3 × 8 + 10 = 34.
		maxLinepos = (LineOfObj.childCount-1) * 8 + LineOfObj.position.z;
		startLinepoz = LineOfObj.position.z;
		SelObjp = LineOfObj.position;
		// Every menu view is an offset from MainM. startG tilts down 14° and turns 90°, main tilts
		// 14° with no turn, and options pitches −60° and turns −90°.
		startG = Quaternion.Euler(MainM.rotation.eulerAngles.x + 14, MainM.rotation.eulerAngles.y + 90, MainM.rotation.eulerAngles.z);
		main = Quaternion.Euler(MainM.rotation.eulerAngles.x + 14, MainM.rotation.eulerAngles.y, MainM.rotation.eulerAngles.z);
		options = Quaternion.Euler(MainM.rotation.eulerAngles.x - 60, MainM.rotation.eulerAngles.y - 90, MainM.rotation.eulerAngles.z);
		// Local rotation applied after parenting to CAM, in both the ingame and gameBack cases.
		shotCamRot=Quaternion.Euler(7, 0, 0);
		// togame and Ads are the play-entry view (7° tilt, −90° turn) and the ad view (pitched
		// −90°).
		togame=Quaternion.Euler(MainM.rotation.eulerAngles.x + 7, MainM.rotation.eulerAngles.y - 90, MainM.rotation.eulerAngles.z);
		Ads=Quaternion.Euler(MainM.rotation.eulerAngles.x-90, MainM.rotation.eulerAngles.y, MainM.rotation.eulerAngles.z);
		// The light stays at 50° elevation. The start screen turns it 90° in yaw.
		defSun = Quaternion.Euler(50, 0, 0);
		selectSun = Quaternion.Euler(50, 90, 0);
	}
	// Update is called once per frame
	void Update(){
		// Time.deltaTime shrinks with timeScale, so multiplying by 1/timeScale keeps menu motion
		// at full speed. For example, timeScale 0.25 gives t = 4, and deltaTime × 4 is back to the
		// unscaled step.
		if (Time.timeScale != 1) { 
			t = 1f / Time.timeScale;
		} else {
			t = 1;
		}
		// Copies posCam's position and the static number into public fields each frame.
		posCamV = posCam.position;
		pnumber = number;

		// Only one-finger taps, on the frame they begin, are treated as presses. The ray is capped
		// at 100 units. Each name is tested with its own if, so handlers for different names can't
		// both fire on one hit.
		if (Input.touchCount == 1) {
			if (Input.GetTouch (0).phase == TouchPhase.Began) {
				Ray Mray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				RaycastHit Mhit;
				if (Physics.Raycast (Mray, out Mhit, 100)) {

					if (Mhit.transform.gameObject.name == "Play") {
						value = Menu.start;
						RotSound ();
					}
					if (Mhit.transform.gameObject.name == "Options") {
						value = Menu.options;
						RotSound ();
					}
					// Opens the quit confirmation. Exit deforms, Play and Options scatter away
					// from the hit point, and Yes and No get status sbor.
					if (Mhit.transform.gameObject.name == "Exit") {
						ButSound ();
						Mhit.transform.gameObject.GetComponent<ButtonDes> ().status = ButtonDes.BStat.deform;
						DesBut (Mhit.transform.parent.FindChild ("Play"), Mhit.point, 2f);
						DesBut (Mhit.transform.parent.FindChild ("Options"), Mhit.point, 2f);

						Mhit.transform.parent.FindChild ("Yes").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.parent.FindChild ("No").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					}
					// The pause-menu version of the quit confirmation. It scatters the other four
					// pause buttons.
					if (Mhit.transform.gameObject.name == "ExitP") {
						ButSound ();
						Mhit.transform.gameObject.GetComponent<ButtonDes> ().status = ButtonDes.BStat.deform;
						DesBut (Mhit.transform.parent.FindChild ("GBack"), Mhit.point, 2f);
						DesBut (Mhit.transform.parent.FindChild ("POptions"), Mhit.point, 2f);
						DesBut (Mhit.transform.parent.FindChild ("Restart"), Mhit.point, 2f);
						DesBut (Mhit.transform.parent.FindChild ("Mmenu"), Mhit.point, 2f);

						Mhit.transform.parent.FindChild ("Yes").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.parent.FindChild ("No").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					}
					// Opens the return-to-menu confirmation. The exit state does nothing in the
					// switch, so the camera holds still while YesM and NoM are shown.
					if (Mhit.transform.gameObject.name == "Mmenu") {
						ButSound ();
						Mhit.transform.gameObject.GetComponent<ButtonDes> ().status = ButtonDes.BStat.deform;
						DesBut (Mhit.transform.parent.FindChild ("GBack"), Mhit.point, 2f);
						DesBut (Mhit.transform.parent.FindChild ("POptions"), Mhit.point, 2f);
						DesBut (Mhit.transform.parent.FindChild ("Restart"), Mhit.point, 2f);
						DesBut (Mhit.transform.parent.FindChild ("ExitP"), Mhit.point, 4f);

						Mhit.transform.parent.FindChild ("YesM").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.parent.FindChild ("NoM").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						value = Menu.exit;
					}
					// The AdReady test runs after the AdWatched branch, so it decides the final
					// value. It gives Ads, with Advalue remembering selectStart, or selectStart
					// directly.
					if (Mhit.transform.gameObject.name == "Select") {
						if (AdWatched) {
							value = Menu.selectStart;
							RotSound ();
						} else {
							GetComponent<Beda> ().AdRed ();
						}
						if (GetComponent<Beda> ().AdReady) {
							Advalue = Menu.selectStart;
							value = Menu.Ads;
						} else {
							value = Menu.selectStart;
							RotSound ();
						}
					}
					// From the in-game options this returns to the pause view; from anywhere else
					// it returns to the main menu.
					if (Mhit.transform.gameObject.name == "Back") {
						if (value == Menu.poptions) {
							value = Menu.gamePause;
							RotSound ();
						} else {
							value = Menu.main;
							RotSound ();
						}
					}
					if (Mhit.transform.gameObject.name == "GBack") {
						value = Menu.gameBack;
						RotSound ();
					}
					// Yes and No exist under both MainM and the PMenu-tagged root, so the root
					// tells them apart. Yes sets the mixer's GlobalVol to −80 dB, the mixer's
					// floor, before quitting.
					if (Mhit.transform.root.gameObject.name == "MainM") {
						if (Mhit.transform.gameObject.name == "Yes") {
							ButSound ();
							AM.SetFloat ("GlobalVol", -80);
							Application.Quit ();
						}
						// Cancels the quit. It restores Play and Options, gives Exit status form,
						// and scatters both confirmation buttons.
						if (Mhit.transform.gameObject.name == "No") {
							ButSound ();
							Mhit.transform.root.FindChild ("Play").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
							Mhit.transform.root.FindChild ("Options").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
							Mhit.transform.root.FindChild ("Exit").GetComponent<ButtonDes> ().status = ButtonDes.BStat.form;

							Mhit.transform.root.FindChild ("Yes").GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
							Mhit.transform.GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
						}
					}
					// The same Yes and No handling for the pause menu. Cancel restores the four
					// pause buttons and gives ExitP status form.
					if (Mhit.transform.root.gameObject.tag == "PMenu") {
						if (Mhit.transform.gameObject.name == "Yes") {
							ButSound ();
							AM.SetFloat ("GlobalVol", -80);
							Application.Quit ();
						}
						if (Mhit.transform.gameObject.name == "No") {
							ButSound ();
							Mhit.transform.root.FindChild ("GBack").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
							Mhit.transform.root.FindChild ("POptions").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
							Mhit.transform.root.FindChild ("Restart").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
							Mhit.transform.root.FindChild ("Mmenu").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
							Mhit.transform.root.FindChild ("ExitP").GetComponent<ButtonDes> ().status = ButtonDes.BStat.form;

							Mhit.transform.root.FindChild ("Yes").GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
							Mhit.transform.GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
						}
					}
					// pop is taken from the camera's current rotation (pitch −74°, yaw −90°), so
					// the in-game options view depends on where the pause view left the camera.
					if (Mhit.transform.gameObject.name == "POptions") {
						pop = Quaternion.Euler (transform.rotation.eulerAngles.x - 74, transform.rotation.eulerAngles.y - 90, transform.rotation.eulerAngles.z);
						value = Menu.poptions;
						RotSound ();
					}
					// Restart confirmation. Mmenu and ExitP get offset 4 instead of 2 when
					// scattered.
					if (Mhit.transform.gameObject.name == "Restart") {
						ButSound ();
						Mhit.transform.gameObject.GetComponent<ButtonDes> ().status = ButtonDes.BStat.deform;
						DesBut (Mhit.transform.parent.FindChild ("GBack"), Mhit.point, 2f);
						DesBut (Mhit.transform.parent.FindChild ("POptions"), Mhit.point, 2f);
						DesBut (Mhit.transform.parent.FindChild ("Mmenu"), Mhit.point, 4f);
						DesBut (Mhit.transform.parent.FindChild ("ExitP"), Mhit.point, 4f);

						Mhit.transform.parent.FindChild ("YesR").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.parent.FindChild ("NoR").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					}
					// Restart sequence: clears the bullets, sets BullTrigg.shottt, empties
					// TCamUI.ListofDes, and switches to restart. As with Select, the later AdReady
					// test can redirect to Ads with Advalue set to restart.
					if (Mhit.transform.gameObject.name == "YesR") {
						if (AdWatched) {
							ButSound ();
							RemoveBullets ();
							BullTrigg.shottt = true;
							GetComponent<TCamUI> ().ListofDes.Clear ();
							value = Menu.restart;
							// CAM goes back to the round's starting view, level at yaw 270.
							CAM.transform.rotation = Quaternion.Euler (0, 270, 0);
						} else {
							GetComponent<Beda> ().AdRed ();
						}
						if (GetComponent<Beda> ().AdReady) {
							Advalue = Menu.restart;
							value = Menu.Ads;
						} else {
							ButSound ();
							RemoveBullets ();
							BullTrigg.shottt = true;
							GetComponent<TCamUI> ().ListofDes.Clear ();
							value = Menu.restart;
							CAM.transform.rotation = Quaternion.Euler (0, 270, 0);
						}
					}
					// Cancels the restart and rebuilds the pause menu, with Restart set to form
					// and the confirmation buttons scattered.
					if (Mhit.transform.gameObject.name == "NoR") {
						ButSound ();
						Mhit.transform.root.FindChild ("GBack").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("POptions").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("Restart").GetComponent<ButtonDes> ().status = ButtonDes.BStat.form;
						Mhit.transform.root.FindChild ("Mmenu").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("ExitP").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;

						Mhit.transform.root.FindChild ("YesR").GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
						Mhit.transform.GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
					}
					// Return-to-menu sequence. It clears the bullets, switches to toMainm and
					// destroys PMenu, unless AdReady sends it to Ads first.
					if (Mhit.transform.gameObject.name == "YesM") {
						if (AdWatched) {
							RemoveBullets ();
							value = Menu.toMainm;
							RotSound ();
							Destroy (PMenu);
						} else {
							GetComponent<Beda> ().AdRed ();
						}
						if (GetComponent<Beda> ().AdReady) {
							Advalue = Menu.toMainm;
							value = Menu.Ads;
						} else {
							RemoveBullets ();
							value = Menu.toMainm;
							RotSound ();
							Destroy (PMenu);
						}
					}
					// Cancels the return to the menu, with Mmenu set to form.
					if (Mhit.transform.gameObject.name == "NoM") {
						ButSound ();
						Mhit.transform.root.FindChild ("GBack").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("POptions").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("Restart").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("Mmenu").GetComponent<ButtonDes> ().status = ButtonDes.BStat.form;
						Mhit.transform.root.FindChild ("ExitP").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;

						Mhit.transform.root.FindChild ("YesM").GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
						Mhit.transform.GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
					}
				}
			}
		}
		// Escape or Backspace closes either options screen through Back, which also hides the
		// option widgets.
		if (value == Menu.options || value == Menu.poptions) {
			if (Input.GetKeyUp (KeyCode.Escape) || Input.GetKeyUp (KeyCode.Backspace)) {
				Back ();
			}
		}
		if (value == Menu.start && Input.GetKeyUp (KeyCode.Escape)
			|| value == Menu.start && Input.GetKeyUp (KeyCode.Backspace)) {
			value = Menu.main;
			RotSound ();
		}
		// Escape or Backspace on the pause screen resumes play through gameBack.
		if (value == Menu.gamePause && Input.GetKeyDown (KeyCode.Escape)
			|| value == Menu.gamePause && Input.GetKeyDown (KeyCode.Backspace)) {
			value = Menu.gameBack;
			RotSound ();
		}
		// Return or keypad Enter on the start screen acts like hitting Select, including the ad
		// routing.
		if (value == Menu.start && Input.GetKeyUp (KeyCode.Return) 
			|| value == Menu.start && Input.GetKeyUp (KeyCode.KeypadEnter)) {
			if (AdWatched) {
				value = Menu.selectStart;
				RotSound ();
			} else {
				GetComponent<Beda> ().AdRed ();
			}
			if (GetComponent<Beda> ().AdReady) {
				Advalue = Menu.selectStart;
				value = Menu.Ads;
			} else {
				value = Menu.selectStart;
				RotSound ();
			}
		}
		// On the ad screen, Enter starts the ad through Beda, but only while AdButton is showing.
		if (value == Menu.Ads && AdButton.activeSelf) {
			if (Input.GetKeyDown (KeyCode.Return) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
				GetComponent<Beda> ().AdShow ();
			}
		}
		// Left mouse clicks go through the same name handlers as one-finger taps.
		if (Input.GetMouseButtonDown (0)) {
			Ray Mray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit Mhit;
			if (Physics.Raycast (Mray, out Mhit, 100)) {

				if (Mhit.transform.gameObject.name == "Play") {
					value = Menu.start;
					RotSound ();
				}
				if (Mhit.transform.gameObject.name == "Options") {
					value = Menu.options;
					RotSound ();
				}
				if (Mhit.transform.gameObject.name == "Exit") {
					ButSound ();
					Mhit.transform.gameObject.GetComponent<ButtonDes> ().status = ButtonDes.BStat.deform;
					DesBut (Mhit.transform.parent.FindChild ("Play"), Mhit.point, 2f);
					DesBut (Mhit.transform.parent.FindChild ("Options"), Mhit.point, 2f);

					Mhit.transform.parent.FindChild ("Yes").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.parent.FindChild ("No").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
				}
				if (Mhit.transform.gameObject.name == "ExitP") {
					ButSound ();
					Mhit.transform.gameObject.GetComponent<ButtonDes> ().status = ButtonDes.BStat.deform;
					DesBut (Mhit.transform.parent.FindChild ("GBack"), Mhit.point, 2f);
					DesBut (Mhit.transform.parent.FindChild ("POptions"), Mhit.point, 2f);
					DesBut (Mhit.transform.parent.FindChild ("Restart"), Mhit.point, 2f);
					DesBut (Mhit.transform.parent.FindChild ("Mmenu"), Mhit.point, 2f);

					Mhit.transform.parent.FindChild ("Yes").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.parent.FindChild ("No").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
				}
				if (Mhit.transform.gameObject.name == "Mmenu") {
					ButSound ();
					Mhit.transform.gameObject.GetComponent<ButtonDes> ().status = ButtonDes.BStat.deform;
					DesBut (Mhit.transform.parent.FindChild ("GBack"), Mhit.point, 2f);
					DesBut (Mhit.transform.parent.FindChild ("POptions"), Mhit.point, 2f);
					DesBut (Mhit.transform.parent.FindChild ("Restart"), Mhit.point, 2f);
					DesBut (Mhit.transform.parent.FindChild ("ExitP"), Mhit.point, 4f);

					Mhit.transform.parent.FindChild ("YesM").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.parent.FindChild ("NoM").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					value = Menu.exit;
				}
				if (Mhit.transform.gameObject.name == "Select") {
					if (AdWatched) {
						value = Menu.selectStart;
						RotSound ();
					} else {
						GetComponent<Beda> ().AdRed ();
					}
					if (GetComponent<Beda> ().AdReady) {
						Advalue = Menu.selectStart;
						value = Menu.Ads;
					} else {
						value = Menu.selectStart;
						RotSound ();
					}
				}
				if (Mhit.transform.gameObject.name == "Back") {
					if (value == Menu.poptions) {
						value = Menu.gamePause;
						RotSound ();
					} else {
						value = Menu.main;
						RotSound ();
					}
				}
				if (Mhit.transform.gameObject.name == "GBack") {
					value = Menu.gameBack;
					RotSound ();
				}
				if (Mhit.transform.root.gameObject.name == "MainM") {
					if (Mhit.transform.gameObject.name == "Yes") {
						ButSound ();
						AM.SetFloat ("GlobalVol", -80);
						Application.Quit ();
					}
					if (Mhit.transform.gameObject.name == "No") {
						ButSound ();
						Mhit.transform.root.FindChild ("Play").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("Options").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("Exit").GetComponent<ButtonDes> ().status = ButtonDes.BStat.form;

						Mhit.transform.root.FindChild ("Yes").GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
						Mhit.transform.GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
					}
				}
				if (Mhit.transform.root.gameObject.tag == "PMenu") {
					if (Mhit.transform.gameObject.name == "Yes") {
						ButSound ();
						AM.SetFloat ("GlobalVol", -80);
						Application.Quit ();
					}
					if (Mhit.transform.gameObject.name == "No") {
						ButSound ();
						Mhit.transform.root.FindChild ("GBack").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("POptions").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("Restart").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("Mmenu").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
						Mhit.transform.root.FindChild ("ExitP").GetComponent<ButtonDes> ().status = ButtonDes.BStat.form;

						Mhit.transform.root.FindChild ("Yes").GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
						Mhit.transform.GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
					}
				}
				if (Mhit.transform.gameObject.name == "POptions") {
					pop = Quaternion.Euler (transform.rotation.eulerAngles.x - 74, transform.rotation.eulerAngles.y - 90, transform.rotation.eulerAngles.z);
					value = Menu.poptions;
					RotSound ();
				}
				if (Mhit.transform.gameObject.name == "Restart") {
					ButSound ();
					Mhit.transform.gameObject.GetComponent<ButtonDes> ().status = ButtonDes.BStat.deform;
					DesBut (Mhit.transform.parent.FindChild ("GBack"), Mhit.point, 2f);
					DesBut (Mhit.transform.parent.FindChild ("POptions"), Mhit.point, 2f);
					DesBut (Mhit.transform.parent.FindChild ("Mmenu"), Mhit.point, 4f);
					DesBut (Mhit.transform.parent.FindChild ("ExitP"), Mhit.point, 4f);

					Mhit.transform.parent.FindChild ("YesR").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.parent.FindChild ("NoR").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
				}
				if (Mhit.transform.gameObject.name == "YesR") {
					if (AdWatched) {
						ButSound ();
						RemoveBullets ();
						BullTrigg.shottt = true;
						GetComponent<TCamUI> ().ListofDes.Clear ();
						value = Menu.restart;
						CAM.transform.rotation = Quaternion.Euler (0, 270, 0);
					} else {
						GetComponent<Beda> ().AdRed ();
					}
					if (GetComponent<Beda> ().AdReady) {
						Advalue = Menu.restart;
						value = Menu.Ads;
					} else {
						ButSound ();
						RemoveBullets ();
						BullTrigg.shottt = true;
						GetComponent<TCamUI> ().ListofDes.Clear ();
						value = Menu.restart;
						CAM.transform.rotation = Quaternion.Euler (0, 270, 0);
					}
				}
				if (Mhit.transform.gameObject.name == "NoR") {
					ButSound ();
					Mhit.transform.root.FindChild ("GBack").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.root.FindChild ("POptions").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.root.FindChild ("Restart").GetComponent<ButtonDes> ().status = ButtonDes.BStat.form;
					Mhit.transform.root.FindChild ("Mmenu").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.root.FindChild ("ExitP").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;

					Mhit.transform.root.FindChild ("YesR").GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
					Mhit.transform.GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
				}
				if (Mhit.transform.gameObject.name == "YesM") {
					if (AdWatched) {
						RemoveBullets ();
						value = Menu.toMainm;
						RotSound ();
						Destroy (PMenu);
					} else {
						GetComponent<Beda> ().AdRed ();
					}
					if (GetComponent<Beda> ().AdReady) {
						Advalue = Menu.toMainm;
						value = Menu.Ads;
					} else {
						RemoveBullets ();
						value = Menu.toMainm;
						RotSound ();
						Destroy (PMenu);
					}
				}
				if (Mhit.transform.gameObject.name == "NoM") {
					ButSound ();
					Mhit.transform.root.FindChild ("GBack").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.root.FindChild ("POptions").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.root.FindChild ("Restart").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;
					Mhit.transform.root.FindChild ("Mmenu").GetComponent<ButtonDes> ().status = ButtonDes.BStat.form;
					Mhit.transform.root.FindChild ("ExitP").GetComponent<ButtonDes> ().status = ButtonDes.BStat.sbor;

					Mhit.transform.root.FindChild ("YesM").GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
					Mhit.transform.GetComponent<ButtonDes> ().status = ButtonDes.BStat.razbros;
				}
			}
		}

		// The Ads case below queues this action, so it runs on the next Update. For example, value
		// is Ads and WatchedNow turns true in frame N; in frame N+1 this switch moves on.
		// Resetting to neutral keeps it from repeating every frame.
		switch (backcall) {
		case Adret.neutral:
			break;
		case Adret.selAd:
			value = Menu.selectStart;
			RotSound ();
			backcall = Adret.neutral;
			break;
		// Same restart steps as the YesR handler, run here after the ad.
		case Adret.resAd:
			ButSound ();
			RemoveBullets ();
			BullTrigg.shottt = true;
			GetComponent<TCamUI> ().ListofDes.Clear ();
			value = Menu.restart;
			CAM.transform.rotation = Quaternion.Euler (0, 270, 0);
			backcall = Adret.neutral;
			break;
		case Adret.mainAd:
			RemoveBullets ();
			value = Menu.toMainm;
			RotSound ();
			Destroy (PMenu);
			backcall = Adret.neutral;
			break;
		}

		// Runs every frame for the current screen. Most cases ease toward a target and test a
		// tolerance, because Slerp and Lerp only approach their targets.
		switch (value) {
		// The ad text and button stay visible until WatchedNow. Then Advalue picks the queued
		// action, AdWatched is set and the Beda component is disabled.
		case Menu.Ads:
			MenuRot (Ads);	
			AdText.SetActive (true);
			AdButton.SetActive (true);
			if (WatchedNow) {
				if (Advalue == Menu.selectStart) {
					backcall = Adret.selAd;
				}
				if (Advalue == Menu.restart) {
					backcall = Adret.resAd;
				}
				if (Advalue == Menu.toMainm) {
					backcall = Adret.mainAd;
				}
				AdText.SetActive (false);
				AdButton.SetActive (false);
				AdWatched = true;
				GetComponent<Beda> ().enabled = false;
			}
			break;
		case Menu.start:
			swipes = true;
			MenuRot (startG);
			SunRot (selectSun);
			break;
		case Menu.main:
			if (swipes) {
				swipes = false;
			}
			// Leaving the select screen puts the row back at its first slot.
			if (LineOfObj.position.z != startLinepoz) {
				LineOfObj.position = new Vector3 (LineOfObj.position.x, LineOfObj.position.y, startLinepoz);
				SelObjp = SelectObjPos.position;
			}
			MenuRot (main);
			SunRot (defSun);
			break;
		case Menu.options:
			if (swipes) {
				swipes = false;
			}
			MenuRot (options);
			// The option widgets appear once the yaw is within ±20° of the target. For example,
			// MainM yaw 0 gives an options yaw of −90, read back as 270, so they show between 250°
			// and 290°.
			if (transform.rotation.eulerAngles.y > options.eulerAngles.y - 20) {
				if (transform.rotation.eulerAngles.y < options.eulerAngles.y + 20f) {
					OptionsTug (true);
				}
			}
			break;
		case Menu.selectStart:
			if (swipes) {
				swipes = false;
			}
			// Spawns the chosen model once. Switching to ingame in the same step keeps this case
			// from running again.
			if (spawnEmpty) {
				if (SelObj.gameObject != null) {
					targ = Instantiate (SelObj, DesModelSpawPos.position, DesModelSpawPos.rotation);
					CenterofRost (targ);
					GetComponent<TCamUI> ().ListofDes.Add (targ);
					targetcols = targ.GetComponentsInChildren<Collider> ();
					value = Menu.ingame;
				}
			}
			break;
		case Menu.exit:
			break;
		// Two stages. First the camera turns to togame. When its yaw is within 0.01° it moves to
		// posCam. When its height is within 0.01 it becomes a child of CAM.
		case Menu.ingame:
			GetComponent<Beda> ().enabled = false;
			MenuRot (togame);
			CAM.GetComponent<camTest> ().enabled = true;
			if (CAM.GetComponent<camTest> ().stick == null) {
				CAM.GetComponent<camTest> ().stick = SpPivot;
			}
			// The tight 0.01° window means the turn must have settled before the move starts.
			if (transform.rotation.eulerAngles.y > togame.eulerAngles.y - 0.01f) {
				if (transform.rotation.eulerAngles.y < togame.eulerAngles.y + 0.01f) {
					LerpFromTo (transform, transform.position, posCam.position, 0.1f);
					CAM.GetComponent<TouchCam> ().Ready ();
					if (transform.position.y > posCam.position.y - 0.01f) {
						if (transform.position.y < posCam.position.y + 0.01f) {
							transform.SetParent (CAM.transform);
							if (Screen.orientation == ScreenOrientation.LandscapeLeft) {
								transform.localPosition = new Vector3 (0, 0.8f, -5f);
							} else {
								transform.localPosition = new Vector3 (0, 0.8f, -5f);
							}
							// localRotation was just set to shotCamRot, so the 0.06° test below
							// normally passes in this same frame.
							transform.localRotation = shotCamRot;
							CAM.GetComponent<TouchCam> ().enabled = true;
							if (transform.localRotation.eulerAngles.x > shotCamRot.eulerAngles.x - 0.06 
							          && transform.localRotation.eulerAngles.x < shotCamRot.eulerAngles.x + 0.06) {
								GetComponent<TCamUI> ().enabled = true;
								TCamUI.ttime = TCamUI.ETime.normTime;
								// With this component disabled, Update stops and the camera simply
								// follows CAM as its child. The menu objects are hidden, and fps
								// visibility comes from SVAL.fpsV.
								this.enabled = false;
								MainM.gameObject.SetActive (false);
								LineOfObj.gameObject.SetActive (false);
								canv.transform.FindChild ("fps").gameObject.SetActive (SVAL.fpsV);
							}
						}
					}
				}
			}
			SunRot (defSun);
			break;
		case Menu.gamePause:
			// returnCamRot combines this camera's pitch (less 6.946°) with CAM's pitch, yaw and
			// roll. It is refreshed each frame while the camera turns and moves toward PMenu.
			canv.transform.FindChild ("fps").gameObject.SetActive (false);
			returnCamRot = Quaternion.Euler (transform.rotation.eulerAngles.x - 6.946f + CAM.transform.rotation.eulerAngles.x,
				CAM.transform.rotation.eulerAngles.y, CAM.transform.rotation.eulerAngles.z);
			Quaternion pauseRot = Quaternion.Euler (PMenu.transform.rotation.eulerAngles.x + 14,
				                        PMenu.transform.rotation.eulerAngles.y, PMenu.transform.rotation.eulerAngles.z);
			pauseSun = Quaternion.Euler (50, PMenu.transform.rotation.eulerAngles.y - 0, 0);
			MenuRot (pauseRot);
			SunRot (pauseSun);
			LerpFromTo (transform, transform.position, PMenu.transform.position, 0.2f);
			break;
		// Mirror of the ingame hand-off. The camera eases back to startPosA and returnCamRot, then
		// reparents to CAM and turns the play controls back on. fireB is shown only when
		// TCamUI.slomo is set.
		case Menu.gameBack:
			MenuRot (returnCamRot);
			SunRot (defSun);
			LerpFromTo (transform, transform.position, startPosA, 0.2f);
			if (transform.position.y > startPosA.y - 0.01f) {
				if (transform.position.y < startPosA.y + 0.01f) {
					transform.SetParent (CAM.transform);
					transform.localPosition = returnCapPos;
					transform.localRotation = shotCamRot;
					CAM.GetComponent<camTest> ().enabled = true;
					CAM.GetComponent<TouchCam> ().enabled = true;
					GetComponent<TCamUI> ().enabled = true;
					Destroy (PMenu.gameObject);
					GetComponent<TCamUI> ().menuB.SetActive (true);
					GetComponent<TCamUI> ().slomoB.SetActive (true);
					canv.transform.FindChild ("fps").gameObject.SetActive (SVAL.fpsV);
					if (GetComponent<TCamUI> ().slomo) {
						GetComponent<TCamUI> ().fireB.SetActive (true);
					}
					this.enabled = false;
				}
			}
			break;
		// Restores normal time (timeScale 1, fixedDeltaTime 0.02) and the menu objects while
		// easing toward MainM. EraseTarget runs every frame here; colliders already destroyed
		// compare equal to null and are skipped.
		case Menu.toMainm:
			LerpFromTo (transform, transform.position, MainM.position, 0.1f);
			MainM.gameObject.SetActive (true);
			LineOfObj.gameObject.SetActive (true);
			if (LineOfObj.position.z != startLinepoz) {
				LineOfObj.position = new Vector3 (LineOfObj.position.x, LineOfObj.position.y, startLinepoz);
				SelObjp = SelectObjPos.position;
			}
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			MenuRot (main);
			SunRot (defSun);
			EraseTarget ();
			break;
		// The in-game options view, using the same ±20° window as options but around pop.
		case Menu.poptions:
			MenuRot (pop);
			if (transform.rotation.eulerAngles.y > pop.eulerAngles.y - 20) {
				if (transform.rotation.eulerAngles.y < pop.eulerAngles.y + 20f) {
					OptionsTug (true);
				}
			}
			break;
		// Respawns the current prefab for a new round and goes straight to ingame. CenterofRost
		// isn't called here, so TouchCam.camStPosY keeps the value from the first spawn.
		case Menu.restart:
			EraseTarget ();
			Destroy (PMenu);
			targ = Instantiate (SelObj, DesModelSpawPos.position, DesModelSpawPos.rotation);
			GetComponent<TCamUI> ().ListofDes.Add (targ);
			targetcols = targ.GetComponentsInChildren<Collider> ();
			value = Menu.ingame;
			break;
		}
										
		// Slides the slot row. A step moves SelObjp by 8 along z, and the dvigl and dvigr blocks
		// ease LineOfObj toward it.
		if (swipes) {
			if (Input.touchCount == 1) {
				Touch touche = Input.GetTouch (0);
				if (touche.phase == TouchPhase.Moved) {
					deltapost = Input.GetTouch (0).deltaPosition;
					// A fast drag, more than 7 px left in one frame, steps forward at once. A
					// slower leftward drag moves the line in proportion to the finger instead.
					if (enable && SelObjp.z < maxLinepos && number < 3 
					    && Input.GetTouch (0).deltaPosition.x < -7) {
						SelObjp = new Vector3 (SelObjp.x, SelObjp.y, SelObjp.z + 8);
						speed = 15f;
						dvigl = true;
						enable = false;
						dist = 0;
					} else 
					{
						// A slow drag commits when the line comes within 6.5 of the next slot.
						// With SelObjp at z 10 and matching x and y, the next slot is at 18, so it
						// commits once the line passes z 11.5.
						if (enable && SelObjp.z < maxLinepos && number < 3 && Input.GetTouch (0).deltaPosition.x < 0) {
							Vector3 belp1 = new Vector3 (SelObjp.x, SelObjp.y, SelObjp.z + 8);
							dist = Vector3.Distance (LineOfObj.position, belp1);
							// Translate uses local space by default, so this moves along the
							// line's own forward axis, at twice the finger's x delta per second.
							LineOfObj.Translate (Vector3.forward * Time.deltaTime * -Input.GetTouch (0).deltaPosition.x * 2);
							if (dist < 6.5f) {
								SelObjp = belp1;
								speed = 15f;
								dvigl = true;
								enable = false;
								dist = 0;
							}
						}
					}
					// Mirror of the forward step: a rightward drag steps back 8 units, toward
					// startLinepoz.
					if (enable && SelObjp.z > startLinepoz && number > 1 && Input.GetTouch (0).deltaPosition.x > 7) {
						SelObjp = new Vector3 (SelObjp.x, SelObjp.y, SelObjp.z - 8);
						speed = 15f;
						dvigr = true;
						enable = false;
						dist = 0;
					} else 
					{
						if (enable && SelObjp.z > startLinepoz && number > 1 && Input.GetTouch (0).deltaPosition.x > 0) {
							Vector3 belp1 = new Vector3 (SelObjp.x, SelObjp.y, SelObjp.z - 8);
							dist = Vector3.Distance (LineOfObj.position, belp1);
							LineOfObj.Translate (Vector3.back * Time.deltaTime * Input.GetTouch (0).deltaPosition.x * 2);
							if (dist < 6.5f) {
								SelObjp = belp1;
								speed = 15f;
								dvigr = true;
								enable = false;
								dist = 0;
							}
						}
					}
				}
				// A drag released while dist is still above 6.5 leaves SelObjp unchanged, so the
				// line eases back to the slot it came from.
				if (dist != 0) {
					Touch touch = Input.GetTouch (0);
					if (touch.phase == TouchPhase.Ended && dist > 6.5f) {
						if (LineOfObj.position.z < SelObjp.z) {
							speed = 3f;
							dvigl = true;
							enable = false;
						} else if (LineOfObj.position.z != SelObjp.z) {
							speed = 3f;
							dvigr = true;
							enable = false;
						}
					}
				}
			}
			// Eases the line toward SelObjp and snaps it exactly onto the target once within 0.03.
			// The flag clears when the line is no longer below the target.
			if (dvigl) {
				if (LineOfObj.position.z < SelObjp.z) {
					LineSpos = LineOfObj.position;
					LerpFromTo (LineOfObj, LineSpos, SelObjp, 0.2f);

					if (LineOfObj.position.z > SelObjp.z - 0.03f) {
						if (LineOfObj.position.z < SelObjp.z + 0.03f) {
							LineOfObj.position = new Vector3 (LineOfObj.position.x, LineOfObj.position.y, SelObjp.z);
						}
					}
				} else {
					dvigl = false;
				}
			}
			if (dvigr) {
				if (LineOfObj.position.z > SelObjp.z) {
					LineSpos = LineOfObj.position;
					LerpFromTo (LineOfObj, LineSpos, SelObjp, 0.2f);

					if (LineOfObj.position.z > SelObjp.z - 0.03f) {
						if (LineOfObj.position.z < SelObjp.z + 0.03f) {
							LineOfObj.position = new Vector3 (LineOfObj.position.x, LineOfObj.position.y, SelObjp.z);
						}
					}
				} else {
					dvigr = false;
				}
			}
			// Re-arms stepping only when the touch ends, so one drag gives at most one step.
			if (Input.touchCount > 0 && !enable) {
				if (Input.GetTouch (0).phase == TouchPhase.Ended) {
					enable = true;
				}
			}

			// Scroll, with its delta scaled by 10 so a step needs more than 0.7, and arrow or A/D
			// keys step the row. These aren't gated by enable. Each || group repeats its own
			// bounds check because && binds tighter than ||.
			if (Input.mousePresent) {
				if (SelObjp.z < maxLinepos && number < 3
					&& Input.mouseScrollDelta.y * 10 < -7 || (SelObjp.z < maxLinepos && number < 3
					&& Input.GetKeyUp (KeyCode.RightArrow)) || (SelObjp.z < maxLinepos && number < 3
					&& Input.GetKeyUp (KeyCode.D))) {
					SelObjp = new Vector3 (SelObjp.x, SelObjp.y, SelObjp.z + 8);
					speed = 15f;
					dvigl = true;
					dist = 0;
				}
				if (SelObjp.z > startLinepoz && number > 1 
					&& Input.mouseScrollDelta.y * 10 > 7 || (SelObjp.z > startLinepoz && number > 1 
					&& Input.GetKeyUp (KeyCode.LeftArrow)) || (SelObjp.z > startLinepoz && number > 1
					&& Input.GetKeyUp (KeyCode.A))) {
					SelObjp = new Vector3 (SelObjp.x, SelObjp.y, SelObjp.z - 8);
					speed = 15f;
					dvigr = true;
					dist = 0;
				}
			}
			// The easing runs again after the mouse and key checks, so a step they start begins
			// moving in the same frame.
			if (dvigl) {
				if (LineOfObj.position.z < SelObjp.z) {
					LineSpos = LineOfObj.position;
					LerpFromTo (LineOfObj, LineSpos, SelObjp, 0.2f);

					if (LineOfObj.position.z > SelObjp.z - 0.03f) {
						if (LineOfObj.position.z < SelObjp.z + 0.03f) {
							LineOfObj.position = new Vector3 (LineOfObj.position.x, LineOfObj.position.y, SelObjp.z);
						}
					}
				} else {
					dvigl = false;
				}
			}
			if (dvigr) {
				if (LineOfObj.position.z > SelObjp.z) {
					LineSpos = LineOfObj.position;
					LerpFromTo (LineOfObj, LineSpos, SelObjp, 0.2f);

					if (LineOfObj.position.z > SelObjp.z - 0.03f) {
						if (LineOfObj.position.z < SelObjp.z + 0.03f) {
							LineOfObj.position = new Vector3 (LineOfObj.position.x, LineOfObj.position.y, SelObjp.z);
						}
					}
				} else {
					dvigr = false;
				}
			}
		}

		// Deforms the Select button while the chosen model is named Soon and reforms it otherwise.
		// The status check first avoids setting it again every frame.
		if (SelObj.name == "Soon") {
			if (sel.GetComponent<ButtonDes> ().status == ButtonDes.BStat.form) {
				sel.GetComponent<ButtonDes> ().status = ButtonDes.BStat.deform;
			}
		} else {
			if (SelObj.name != "Soon" && sel.GetComponent<ButtonDes> ().status == ButtonDes.BStat.deform) {
				sel.GetComponent<ButtonDes> ().status = ButtonDes.BStat.form;
			}
		}
		// HighLoad is shown only on the start screen while the chosen model is MajjDes.
		if (SelObj.name == "MajjDes" && value == Menu.start) {
			if (HighLoad.activeSelf == false) {
				HighLoad.SetActive (true);
			}
		} else {
			if (SelObj.name != "MajjDes" || value != Menu.start) {
				if (HighLoad.activeSelf == true) {
					HighLoad.SetActive (false);
				}
			}
		}
	}
	/// <summary>
	/// Slerp fraction is rotSpeed × deltaTime × t per frame. With rotSpeed 5 at 60 fps that is
	/// about 0.083 of the remaining angle, so the rotation closes in without ever landing exactly.
	/// </summary>
	void MenuRot(Quaternion qa){
		transform.rotation = Quaternion.Slerp (transform.rotation, qa, rotSpeed * Time.deltaTime * t);
	}
	/// <summary>
	/// Plays only when the sound isn't already playing, so handlers firing on several frames don't
	/// restart it.
	/// </summary>
	public void RotSound(){
		if (!wzooh.isPlaying) {
			wzooh.Play ();
		}
	}
	void ButSound(){
		if (!bzooh.isPlaying) {
			bzooh.Play ();
		}
	}
	/// <summary>
	/// Turns the light toward qu at the same rate as MenuRot.
	/// </summary>
	void SunRot(Quaternion qu){
		svet.rotation = Quaternion.Slerp (svet.rotation, qu, rotSpeed * Time.deltaTime * t);
	}
	void SwipeObj(Vector3 zl){
		LineOfObj.Translate (zl * Time.deltaTime * 10);
	}
	/// <summary>
	/// distCovered starts at 0 on every call, so the fraction is min(deltaTime, spd) / spd × t.
	/// With spd 0.2 at 60 fps that is 0.0167 / 0.2 ≈ 0.083. Callers pass the current position as
	/// frm, so each call covers that share of the remaining distance.
	/// </summary>
	void LerpFromTo(Transform trz,Vector3 frm, Vector3 to, float spd){
		float distCovered = 0;
		distCovered += Time.deltaTime;
		if (distCovered >= spd) {
			distCovered = spd;
		}
		float fracJourney = distCovered / spd;

		trz.position = Vector3.Lerp (frm, to, fracJourney * t);
	}
	/// <summary>
	/// Destroys the root of each collider's object, so the whole spawned hierarchy goes even when
	/// the colliders sit on children. Null entries are skipped.
	/// </summary>
	void EraseTarget(){
		foreach(Collider col in targetcols){
			if (col != null) {
				Destroy (col.transform.root.gameObject);
			}
		}
	}
	/// <summary>
	/// Destroys every object in TCamUI.burst, then empties the list so the next pass starts clean.
	/// </summary>
	void RemoveBullets(){
		foreach(GameObject b in GetComponent<TCamUI>().burst){
			if (b != null) {
				Destroy (b);
			}
		}
		GetComponent<TCamUI> ().burst.Clear();
	}

	/// <summary>
	/// Prepares a button to scatter from the hit point tp, with offset ot. Callers pass 2 for most
	/// buttons and 4 for some.
	/// </summary>
	void DesBut(Transform tr, Vector3 tp, float ot){
		tr.GetComponent<ButtonDes> ().tpoint = tp;
		tr.GetComponent<ButtonDes> ().StartUse ();
		tr.GetComponent<ButtonDes> ().otstup = ot;
		tr.GetComponent<ButtonDes> ().status = ButtonDes.BStat.randomR;
	}
	/// <summary>
	/// Shows or hides the eight option widgets under opt and the Back object under canv together.
	/// The options cases call it with true every frame while inside their window.
	/// </summary>
	public void OptionsTug(bool bl){
		opt.transform.FindChild ("SenseT").gameObject.SetActive (bl);
		opt.transform.FindChild ("SenseS").gameObject.SetActive (bl);
		opt.transform.FindChild ("SoundT").gameObject.SetActive (bl);
		opt.transform.FindChild ("SoundS").gameObject.SetActive (bl);
		opt.transform.FindChild ("MusicT").gameObject.SetActive (bl);
		opt.transform.FindChild ("MusicS").gameObject.SetActive (bl);
		opt.transform.FindChild ("ToggleFPS").gameObject.SetActive (bl);
		opt.transform.FindChild ("MirrorUI").gameObject.SetActive (bl);
		canv.transform.FindChild ("Back").gameObject.SetActive (bl);
	}

	/// <summary>
	/// Hides the option widgets, then routes like a hit on Back: from the in-game options to
	/// gamePause, otherwise to main.
	/// </summary>
	public void Back(){
		OptionsTug (false);
		if (value == Menu.poptions) {
			value = Menu.gamePause;
			RotSound ();
		} else {
			value = Menu.main;
			RotSound ();
		}
	}
	/// <summary>
	/// Averages the transform positions of all colliders on the model and passes the centre's
	/// height to TouchCam.camStPosY. For example, colliders at y 1 and y 3 give 2. The count is a
	/// float so the division isn't integer. A model with no colliders changes nothing.
	/// </summary>
	public void CenterofRost(GameObject gO){
		Collider[] raz = gO.GetComponentsInChildren<Collider> ();
		float raz1 = raz.Length;
		if (raz1 > 0) {
			// An empty marker object is left at the centre as a child of the model, so it is
			// destroyed along with the model.
			Transform cent = new GameObject ().transform;
			cent.position = new Vector3 (0, 0, 0);
			foreach (Collider ti in raz) {
				cent.position = cent.position + ti.transform.position;
			}
			cent.position = cent.position / raz1;
			CAM.GetComponent<TouchCam> ().camStPosY = cent.position.y;
			cent.transform.SetParent (gO.transform);
		}
	}
}

/*
 * Turns taps and left clicks into bullets fired from Spos and runs a three-mode time system
 * through the static ttime. Update handles keys first, then shows or hides the fire button, then
 * spawns bullets for the current mode, then eases Time.timeScale toward that mode's target, and
 * re-arms shot last. In normal mode a second raycast from Spos decides which component the bullet
 * gets. In slow motion up to 20 bullets wait in burst until Fire or AllFire enables BDesGround on
 * them. Escape hands control to MenuCamUI and disables this component until OnEnable runs again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class TCamUI : MonoBehaviour {

    #region enum
    /// <summary>
    /// Update maps each mode to a target time scale: fireTime 0.05 for 0.45 scaled seconds and then
    /// normTime, slowTime 0.0001, and normTime 1.
    /// </summary>
    public enum ETime { 
		fireTime,
		slowTime,
		normTime,
	}
	#endregion
	
	#region variables
	#region vector
	/// <summary>
	/// Points from the hit point back to Spos, so LookRotation(-napr) turns a new bullet from Spos
	/// toward the target.
	/// </summary>
	public Vector3 napr;
	#endregion
	
	#region transform
	public Transform Spos;
	public Transform posCam;
	#endregion
	
	#region gameobject
	public GameObject bullet;
	public GameObject Menus;
	public GameObject CAM;
	public GameObject menuB;
	public GameObject menuBL;
	public GameObject menuBR;
	public GameObject slomoB;
	public GameObject slomoBL;
	public GameObject slomoBR;
	public GameObject fireB;
	public GameObject fireBL;
	public GameObject fireBR;
	public GameObject img;
	public GameObject imgL;
	public GameObject imgR;
	public GameObject Mcam;
	#endregion
	
	#region bool
	/// <summary>
	/// Re-armed only in a frame with no touches. It is cleared by a second finger, by a drag, and
	/// by Escape, SloMove and Fire, so a drag or a button press does not also fire a bullet when
	/// the finger lifts.
	/// </summary>
	public bool shot;
	public bool slomo;
	public bool fire;
	#endregion
	
	#region float
	public float Times;
	/// <summary>
	/// Counts scaled seconds spent in fireTime and is reset when slow motion starts.
	/// </summary>
	public float timer;
	#endregion
	
	#region bool
	public bool shott;
	#endregion
	
	#region audio
	public AudioSource dopp;
	public AudioSource trig;
	#endregion
	
	#region list
	/// <summary>
	/// Holds the bullets spawned in slow motion with no destruction component enabled, up to 20 of
	/// them. AllFire enables BDesGround on them and then empties the list.
	/// </summary>
	public List<GameObject> burst = new List<GameObject>();
	public List<GameObject> ListofDes = new List<GameObject>();
	#endregion
	#endregion

	#region statickey
	/// <summary>
	/// It is static, so every TCamUI shares one mode, and the mode keeps its value while this
	/// component is disabled.
	/// </summary>
	public static ETime ttime = ETime.normTime;
	#endregion

	/// <summary>
	/// Also runs after Escape disabled this component, and brings back the buttons that Escape hid.
	/// </summary>
	void OnEnable()
	{
		gameObject.GetComponent<SVAL> ().Miu ();
		shot = false;	
		menuB.SetActive(true);
		slomoB.SetActive(true);
	}

    /// <summary>
    /// Both positions are stored in MenuCamUI before the object is unparented, so they hold its
    /// pose under the former parent. The pause menu is created only once, at height 15 over posCam
    /// and turned to the yaw of posCam's parent minus 90, and it is reused after that.
    /// </summary>
    public void Escape()
    {
        shot = false;
        CAM.GetComponent<camTest> ().enabled = false;
		CAM.GetComponent<TouchCam> ().enabled = false;
		gameObject.GetComponent<MenuCamUI> ().startPosA = gameObject.transform.position;
		gameObject.GetComponent<MenuCamUI> ().returnCapPos = gameObject.transform.localPosition;
		gameObject.transform.SetParent (null);
		if (gameObject.GetComponent<MenuCamUI> ().PMenu == null) {
			gameObject.GetComponent<MenuCamUI> ().PMenu = Instantiate (Menus, new Vector3 (posCam.position.x, 15, posCam.position.z), Quaternion.Euler (0, posCam.parent.rotation.eulerAngles.y - 90, 0));
		} 
		MenuCamUI.value = MenuCamUI.Menu.gamePause;
		gameObject.GetComponent<MenuCamUI> ().enabled = true;
		gameObject.GetComponent<MenuCamUI> ().RotSound ();
		menuB.SetActive (false);
		slomoB.SetActive (false);
		img.SetActive (false);
		if (fireB.active) {
			fireB.SetActive (false);
		}
		gameObject.GetComponent<TCamUI> ().enabled = false;
		if (!gameObject.GetComponent<MenuCamUI> ().AdWatched) {
			gameObject.GetComponent<Beda> ().enabled = true;
		}
	}

	/// <summary>
	/// Works as a toggle. From normal or fire mode it enters slow motion, turns on Fisheye, starts
	/// dopp and resets timer. In slow motion it returns to normal only when burst is empty, so
	/// queued bullets must be fired first.
	/// </summary>
	public void SloMove()
	{
		shot = false;
		if (ttime != TCamUI.ETime.slowTime )
		{
			Mcam.GetComponent<UnityStandardAssets.ImageEffects.Fisheye> ().enabled = true;
			if (!dopp.isPlaying) {
				dopp.Play ();
			}
			ttime = TCamUI.ETime.slowTime;
			timer = 0;
		}
		else if (ttime != TCamUI.ETime.normTime && burst.Count == 0)
		{
			ttime = TCamUI.ETime.normTime;
		}
	}

	/// <summary>
	/// fireTime makes Update ease the time scale toward 0.05, then fall back to normal after 0.45
	/// scaled seconds.
	/// </summary>
	public void Fire()
	{
		shot = false;
		ttime = TCamUI.ETime.fireTime;
		AllFire ();
	}

	#region Update
	void Update()  {

	
		if (Input.GetKeyUp(KeyCode.Escape)||Input.GetKeyUp(KeyCode.Backspace))
		{
            Escape ();
		}

		if (Input.GetKeyUp(KeyCode.Space)||Input.GetKeyUp(KeyCode.RightShift)||Input.GetKeyUp(KeyCode.LeftShift))
		{

            SloMove ();
		}

		// Return and Enter fire only while one of the side fire buttons is active.
		if (fireBL.activeSelf || fireBR.activeSelf) {
				if (Input.GetKeyUp (KeyCode.Return) || Input.GetKeyUp (KeyCode.KeypadEnter)) {
					Fire ();
				}
		} 

		shott = BullTrigg.shottt;
		Times = Time.timeScale;
		// The fire button shows only in slow motion with at least one bullet queued.
		if (ttime == TCamUI.ETime.slowTime && burst.Count > 0) {
			fireB.SetActive(true);
		} else {
			fireB.SetActive(false);
		}

		#region releaseShotife
		// A second finger disarms the shot, so lifting after a pinch zoom fires nothing.
		if (Input.touchCount > 1) {
			shot = false;
		}
		if(Input.touchCount == 1) {
			// A move of more than 3 pixels in one frame counts as a drag. It disarms the shot but
			// sets BullTrigg.shottt.
			if (Input.GetTouch(0).deltaPosition.magnitude > 3) {
				shot = false;
				BullTrigg.shottt = true;
			} 

			// The first ray finds the point under the finger, within 400 units. The second goes
			// from Spos toward it, so whatever lies between muzzle and target decides the outcome.
			// A mesh or sphere collider, or a box collider whose root has ListEVO, enables
			// BDES4BOX when the root has ListTest and BDES4EVO otherwise; any other hit enables
			// BDesGround.
			if(shot && (BullTrigg.shottt == true)&& (Input.GetTouch(0).phase ==  TouchPhase.Ended) && (ttime == TCamUI.ETime.normTime))
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 400)) {
					Debug.DrawLine (ray.origin, hit.point);
					Vector3 direct = Spos.position - hit.point;
					Ray emerRay = new Ray (Spos.position, -direct);
					RaycastHit hits;
					if (Physics.Raycast (emerRay, out hits, 400)) {
						if (hits.collider.transform.GetComponent<MeshCollider> () || hits.collider.transform.GetComponent<SphereCollider> () || (hits.collider.transform.GetComponent<BoxCollider> () && hits.collider.transform.root.gameObject.GetComponent<ListEVO> ())) {
							napr = Spos.transform.position - hits.point;
							GameObject clone = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));
							if (hits.transform.root.gameObject.GetComponent<ListTest> ()) {
								clone.GetComponent<BDES4BOX> ().enabled = true;
							} else {
								clone.GetComponent<BDES4EVO> ().enabled = true;
							}
						} else {
							napr = Spos.transform.position - hits.point;
							GameObject clone = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));
							clone.GetComponent<BDesGround>().enabled = true;
						}
					}
				}
			}

			// The bullet aims straight at the first hit, with no second ray and no component
			// enabled, and waits in burst. Once 20 are queued, further taps only play trig.
			if(shot && (BullTrigg.shottt == true)&& (Input.GetTouch(0).phase ==  TouchPhase.Ended) && (ttime == TCamUI.ETime.slowTime))
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 400)) {
					Debug.DrawLine (ray.origin, hit.point);
					if (burst.Count < 20) {
						napr = Spos.transform.position - hit.point;
						GameObject clone = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));
						burst.Add (clone);
					} else {
						if (!trig.isPlaying) {
							trig.Play ();
						}
					}
				}
			}
			// Each tap fires at once with BDesGround enabled.
			if(shot && (BullTrigg.shottt == true)&& (Input.GetTouch(0).phase ==  TouchPhase.Ended) && (ttime == TCamUI.ETime.fireTime))
			{
				Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 400)) {
					Debug.DrawLine (ray.origin, hit.point);
					napr = Spos.transform.position - hit.point;
					GameObject clone = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));
					clone.GetComponent<BDesGround>().enabled = true;
				}
			}
		}


			#region mouse
			else if (Input.mousePresent) {
				// Runs only when touchCount is not 1. With two or more touches shot is already
				// false, and here a press fires rather than a release.
				if (shot && (BullTrigg.shottt == true) && Input.GetMouseButtonDown (0)&& (ttime == TCamUI.ETime.normTime)) {
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit, 400)) {
						Debug.DrawLine (ray.origin, hit.point);
						Vector3 direct = Spos.position - hit.point;
						Ray emerRay = new Ray (Spos.position, -direct);
						RaycastHit hits;
						if (Physics.Raycast (emerRay, out hits, 400)) {
							if (hits.collider.transform.GetComponent<MeshCollider> () || hits.collider.transform.GetComponent<SphereCollider> () || (hits.collider.transform.GetComponent<BoxCollider> () && hits.collider.transform.root.gameObject.GetComponent<ListEVO> ())) {
								napr = Spos.transform.position - hits.point;
								GameObject clone = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));

								if (hits.transform.root.gameObject.GetComponent<ListTest> ()) {
									clone.GetComponent<BDES4BOX> ().enabled = true;
								} else {
									clone.GetComponent<BDES4EVO> ().enabled = true;
								}
							} else {
								napr = Spos.transform.position - hits.point;
								GameObject clone = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));
								clone.GetComponent<BDesGround>().enabled = true;
							}
						}
					}
				}
				if (shot && (BullTrigg.shottt == true) && Input.GetMouseButtonDown (0) && (ttime == TCamUI.ETime.slowTime)) {
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit;

					if (Physics.Raycast (ray, out hit, 400)) {
						Debug.DrawLine (ray.origin, hit.point);
						if (burst.Count < 20) {
							napr = Spos.transform.position - hit.point;
							GameObject clone = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));
							burst.Add (clone);
						} else {
							if (!trig.isPlaying) {
								trig.Play ();
							}
						}
					}
				}
				if (shot && (BullTrigg.shottt == true) && Input.GetMouseButtonDown (0) && (ttime == TCamUI.ETime.fireTime)) {
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
					RaycastHit hit;

					if (Physics.Raycast (ray, out hit, 400)) {
						Debug.DrawLine (ray.origin, hit.point);
						napr = Spos.transform.position - hit.point;
						GameObject clone = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));
						clone.GetComponent<BDesGround>().enabled = true;
					}
				}
			}
		#endregion
		#endregion	
		// TimeTune runs only while the scale differs from the target, closing 10% of the gap each
		// frame. Going from 1 toward 0.05, that is 1, then 0.905, then 0.8195.
		switch (ttime) {
		case TCamUI.ETime.fireTime:
			if (Time.timeScale != 0.05f) {
				TimeTune (0.05f);
				img.SetActive (false);
			}
			// Time.deltaTime is scaled, so 0.45 is game time. Held at a scale of 0.05 it would
			// last 0.45 / 0.05 = 9 real seconds.
			if (timer < 0.45f) {
				timer += Mathf.Abs (Time.deltaTime);
			} else {
				ttime = TCamUI.ETime.normTime;
				timer = 0;
			}
			break;
		case TCamUI.ETime.slowTime:
			if (Time.timeScale != 0.0001f) {
				TimeTune (0.0001f);
				img.SetActive (true);
			}
			break;
		case TCamUI.ETime.normTime:
			if (Time.timeScale != 1f) {
				TimeTune (1f);
				img.SetActive (false);
			}
			break;
		}
		// A frame with no fingers down re-arms shooting for the next tap.
		if(Input.touchCount == 0)
		{
			shot = true;
		}
	}
	#endregion

	/// <summary>
	/// Null entries, including destroyed objects, are skipped.
	/// </summary>
	void ReActivate(bool VkilVikl)
	{
		foreach (GameObject Des in ListofDes) {
			if (Des != null) {
				if (Des.GetComponent<ListTest> ()) {
					Des.GetComponent<ListTest> ().enabled = VkilVikl;
				}
			}
		}
	}
	/// <summary>
	/// Bullets without BDesGround stay as they are. Clearing burst lets SloMove return to normal
	/// afterwards.
	/// </summary>
	void AllFire()
	{
		foreach (GameObject curBull in burst) {
			if (curBull != null) {
				if (curBull.GetComponent<BDesGround> ()) {
					curBull.GetComponent<BDesGround> ().enabled = true;
				}
			}
		}
		burst.Clear ();
		ReActivate (true);
	}
	/// <summary>
	/// fixedDeltaTime scales with the time scale, so physics still steps 50 times per real second.
	/// At a scale of 0.05 it becomes 0.001.
	/// </summary>
	void TimeTune(float acTime)
	{
		Time.timeScale = Mathf.Lerp (Time.timeScale, acTime, 0.1f);
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}
}

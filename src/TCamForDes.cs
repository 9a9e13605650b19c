/*
 * Turns single-finger taps into raycasts from the main camera and spawns projectiles at Spos aimed
 * at the hit point, or treats objects named "Esc", "Slomo" and "Fire" as buttons. A tap is armed
 * only after a frame with no touches and is cancelled if the finger moves; it acts on the touch's
 * Ended phase. In normal mode each tap spawns a projectile with its script enabled at once. In
 * slow mode up to five projectiles are queued in burst until "Fire" enables them. Each frame ends
 * by easing Time.timeScale toward the target of the ttime state.
 */
using UnityEngine;
using System.Collections.Generic;


public class TCamForDes : MonoBehaviour
{

	/// <summary>
	/// Armed when no finger is down and cleared by multi-touch or dragging, so one press yields at
	/// most one shot.
	/// </summary>
	public bool shot;
	public GameObject bullet;
	public GameObject bulletGround;
	public Transform Spos;
	public Vector3 napr;
	public GameObject Menus;
	public Transform posCam;
	public GameObject CAM;
	/// <summary>
	/// Projectiles spawned in slow mode, held with their scripts disabled until AllFire runs;
	/// capped at five by the checks in Update.
	/// </summary>
	public List<GameObject> burst = new List<GameObject>();
	public bool slomo;
	public bool fire;
	public float Times;
	public float timer;
	public bool shott;
	/// <summary>
	/// Target time scale per state: fireTime 0.05, slowTime 0.001, normTime 1, applied in the
	/// switch at the end of Update.
	/// </summary>
	public enum ETime
	{
		fireTime,
		slowTime,
		normTime
	}

	public ETime ttime = ETime.normTime;

	public List<GameObject> ListofDes = new List<GameObject>();

	void OnEnable ()
	{
		shot = false;
	}

	void Update ()
	{
		GameObject Des;
		shott = BullTrigg.shottt;
		Times = Time.timeScale;
		if (Input.touchCount > 1)
			shot = false;
		if (Input.touchCount == 1) {
			// A single touch moving more than 0.5 screen units in a frame counts as a drag, so the
			// pending tap is dropped.
			if (Input.GetTouch (0).deltaPosition.magnitude > 0.5f) {
				shot = false;
				BullTrigg.shottt = true;
			}
		if (shot && BullTrigg.shottt) {
			Touch touch = Input.GetTouch (0);
							
							// Normal mode: tap actions run on release, and only while a tap is
							// armed and BullTrigg.shottt is set.
							if (touch.phase == TouchPhase.Ended && !slomo) {
					Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position); //меняем положение экранных координат касания в позицию луча
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit, 400f)) { //пускаем луч в сцену

							Debug.DrawLine (ray.origin, hit.point);
							if (hit.collider.transform.GetComponent<SphereCollider> ()) {
									
									// Vector from the hit point back to Spos; LookRotation of its
									// negation faces the spawned projectile from Spos toward the
									// hit.
									napr = Spos.transform.position - hit.point;
									
									Des = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));
									Des.GetComponent<BDES4BOX> ().enabled = true;
							} else if (hit.collider.gameObject.name == "Esc" || hit.collider.gameObject.name == "Slomo" || hit.collider.gameObject.name == "Fire") {
										if (hit.collider.gameObject.name == "Esc") {
												CAM.GetComponent<camTest> ().enabled = false;
												CAM.GetComponent<TouchCam> ().enabled = false;
												// The current world and local positions are stored
												// on this object's MenuCamUI before the object is
												// detached from its parent.
												gameObject.GetComponent<MenuCamUI> ().startPosA = transform.position;
												gameObject.GetComponent<MenuCamUI> ().returnCapPos = transform.localPosition;
												gameObject.transform.SetParent (null);
												// The pause menu is placed over posCam at height 15,
												// turned 90 degrees from the yaw of posCam's parent.
												Camera.main.GetComponent<MenuCamUI> ().PMenu = Instantiate (Menus, new Vector3 (posCam.position.x, 15f, posCam.position.z), Quaternion.Euler (0, posCam.parent.rotation.eulerAngles.y - 90, 0));
												MenuCamUI.value = MenuCamUI.Menu.gamePause;
												gameObject.GetComponent<MenuCamUI> ().enabled = true;
												gameObject.GetComponent<TCamForDes> ().enabled = false;
										}
										if (hit.collider.gameObject.name == "Slomo") {
										        slomo = true;
								                ttime = ETime.slowTime;
												if (transform.FindChild ("Fire").GetComponent<MeshRenderer> ().enabled == false) {
														
														transform.FindChild ("Fire").GetComponent<MeshRenderer> ().enabled = true;
												}
												// Entering slow mode disables ListTest on every live
												// entry of ListofDes.
												ReActivate (false);
										}
								} else {
									
									napr = Spos.transform.position - hit.point;
									
									Des = Instantiate (bulletGround, Spos.transform.position, Quaternion.LookRotation (-napr));
									Des.GetComponent<BDesGround> ().enabled = true;
							}
					}
				} else if (touch.phase == TouchPhase.Ended && slomo) {
					Ray ray = Camera.main.ScreenPointToRay (Input.GetTouch (0).position); //меняем положение экранных координат касания в позицию луча
					RaycastHit hit;
									
					if (Physics.Raycast (ray, out hit, 400f)) { //пускаем луч в сцену
							
							Debug.DrawLine (ray.origin, hit.point);
							// Slow mode: hits are queued in burst without enabling their scripts;
							// once five are queued, further non-button hits are ignored.
							if (hit.collider.transform.GetComponent<SphereCollider> () && burst.Count < 5) {
									
									napr = Spos.transform.position - hit.point;
									
									Des = Instantiate (bullet, Spos.transform.position, Quaternion.LookRotation (-napr));
									burst.Add (Des);
							} else if (hit.collider.gameObject.name == "Esc" || hit.collider.gameObject.name == "Slomo" || hit.collider.gameObject.name == "Fire") {
										if (hit.collider.gameObject.name == "Esc") {
												CAM.GetComponent<camTest> ().enabled = false;
												CAM.GetComponent<TouchCam> ().enabled = false;
												gameObject.GetComponent<MenuCamUI> ().startPosA = transform.position;
												gameObject.GetComponent<MenuCamUI> ().returnCapPos = transform.localPosition;
												gameObject.transform.SetParent (null);
												Camera.main.GetComponent<MenuCamUI> ().PMenu = Instantiate (Menus, new Vector3 (posCam.position.x, 15f, posCam.position.z), Quaternion.Euler (0, posCam.parent.rotation.eulerAngles.y - 90, 0));
												MenuCamUI.value = MenuCamUI.Menu.gamePause;
												gameObject.GetComponent<MenuCamUI> ().enabled = true;
												gameObject.GetComponent<TCamForDes> ().enabled = false;
										}
										// Switches to fireTime, which releases the burst and then
										// returns to normal speed on its own.
										if (hit.collider.gameObject.name == "Fire") {
												ttime = ETime.fireTime;
												AllFire ();
										}
										if (hit.collider.gameObject.name == "Slomo") {
												slomo = false;
												ttime = ETime.normTime;
												if (transform.FindChild ("Fire").GetComponent<MeshRenderer> ().enabled == true) {
														
														transform.FindChild ("Fire").GetComponent<MeshRenderer> ().enabled = false;
												}
										}
								} else if (burst.Count < 5) {
									
									napr = Spos.transform.position - hit.point;
									
									Des = Instantiate (bulletGround, Spos.transform.position, Quaternion.LookRotation (-napr));
									burst.Add (Des);
							}
					}
				}
			}
		}

		switch (ttime) {
				case ETime.fireTime:
						// Timer adds scaled delta time, so the 0.45 threshold passes slowly while
						// time runs near 0.05; then the state returns to normal and the Fire
						// indicator is hidden.
						if (Time.timeScale != 0.05f)
								TimeTune (0.05f);
						if (timer < 0.45f)
								timer += Mathf.Abs (Time.deltaTime);
						else {
								ttime = ETime.normTime;
								timer = 0f;
								slomo = false;
								if (transform.FindChild ("Fire").GetComponent<MeshRenderer> ().enabled == true) {
										
										transform.FindChild ("Fire").GetComponent<MeshRenderer> ().enabled = false;
								}
						}
						break;
				case ETime.slowTime:
						if (Time.timeScale != 0.001f)
								TimeTune (0.001f);
				
						break;
				case ETime.normTime:
						if (Time.timeScale != 1f)
								TimeTune (1f);
			                        break;
				}

				// Re-arms tapping only once every finger has been lifted.
				if (Input.touchCount == 0) {
					shot = true;
				}
				
				if (Input.touchCount == 3) {
					Application.LoadLevel("des1");
		}

	}

	/// <summary>
	/// Enables BDesGround on each queued projectile that still exists and has one, empties the
	/// queue and re-enables ListofDes.
	/// </summary>
	void AllFire ()
	{
		foreach (var curBull in burst) {
						if (curBull != null && curBull.GetComponent<BDesGround> ())
								curBull.GetComponent<BDesGround> ().enabled = true;
				}
		            burst.Clear ();
					ReActivate (true);   
	
	}

	/// <summary>
	/// Sets ListTest's enabled flag on each non-null entry of ListofDes; destroyed entries are
	/// skipped.
	/// </summary>
	void ReActivate (bool VkilVikl)
	{
		foreach (var Des in ListofDes) {
				if (Des != null)
						Des.GetComponent<ListTest> ().enabled = VkilVikl;
		}
	}

	/// <summary>
	/// Moves the time scale 10% of the way to the target each call, e.g. 1 toward 0.05 gives 0.905,
	/// and scales the physics step to match (0.02 × 0.905 = 0.0181).
	/// </summary>
	void TimeTune (float acTime)
	{
		Time.timeScale = Mathf.Lerp (Time.timeScale, acTime, 0.1f);
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}

}

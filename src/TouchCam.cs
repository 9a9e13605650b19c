/*
 * Orbits this transform by yaw rotationX and pitch rotationY, driven by a one-finger drag or by
 * moving the mouse with the right button held. Pinch or scroll moves Cams along local z between
 * -10 and -2.5. Input speed is multiplied by t = 1 / timeScale and by SVAL.sens, and the pitch
 * limit shrinks as z moves away from zero. Every frame the pitch chooses one of three heights, and
 * camPivot eases toward it.
 */
using UnityEngine;

public class TouchCam : MonoBehaviour {
	/// <summary>
	/// camS is chosen whenever pitch is within ±30. camH and camL are chosen only when z is at
	/// least -3.1. Otherwise the previous pose stays.
	/// </summary>
	public enum Poses{
		camS,
		camL,
		camH
	}
	private Poses posCamP;
	public float sensX = 0.5f;
	public float sensY = 0.5f;
	public float sensZ = 0.5f;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;

	public float rotationX;
	public float rotationY;

	public float xt;
	public float yt;

	public float z;
	public float metr;
	public float dist;

	public Transform Cams;

	public float prevTouchDeltaMag = 0.0f;
	public float touchDeltaMag = 0.0f;
	public float deltsMagnDiff = 0.0f;
	public Transform tulo;
	public float t;
	public Transform camPivot;
	public float camStPosY;
	Vector3 camStPos;
	Vector3 camLowPos;
	Vector3 camHiPos;

	/// <summary>
	/// The three targets are rebuilt on every enable from the pivot's current x and z. camHiPos
	/// sits 0.6 below camStPosY and camLowPos 0.6 above it.
	/// </summary>
	void OnEnable()
	{
		camStPos = new Vector3 (camPivot.position.x, camStPosY, camPivot.position.z);
		camLowPos = new Vector3 (camPivot.position.x, camStPosY + 0.6f, camPivot.position.z);
		camHiPos = new Vector3 (camPivot.position.x, camStPosY - 0.6f, camPivot.position.z);
	}	

	void Start () {
		transform.rotation = Quaternion.Euler(0,270f,0);
		t = 1f;
	}
	
	/// <summary>
	/// Wraps the angle by 360 once, then clamps it. For example -400 becomes -40, which stays -40
	/// within -60 to 60.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F) {
			angle += 360F;
		}
		if (angle > 360F) {
			angle -= 360F;
		}
		return Mathf.Clamp (angle, min, max);
	}	
	
	// Update is called once per frame
	void Update () {	
		// The limit is 100 / |z|. At z -5 it is 20, at -2.5 it is 40, and at -10 it is 10.
		maximumY = Mathf.Abs(-10.0F)/Mathf.Abs(z)*10f;
		if (rotationY > maximumY) {
			rotationY = maximumY;
		}

		if (Time.timeScale != 1f && Time.timeScale > 0f) {
			// Multiplying by the inverse time scale keeps orbit and zoom speed the same in real
			// time during slow motion. Example: scale 0.05 gives t = 20. At scale 0 nothing moves.
			t = 1 / Time.timeScale;
		} else {
			t = 1f;
		}
		if (z >= -3.1f) {
			if (rotationY > 30f) {
				posCamP = Poses.camH;
			}
			if (rotationY < -30f) {
				posCamP = Poses.camL;
			}
		} 
		if (rotationY <= 30f && rotationY >= -30f) {
			posCamP = Poses.camS;	
		}

		// Only the pitch is clamped; the yaw can grow without bound.
		if (Input.touchCount == 1) {
			if (Input.GetTouch (0).phase ==  TouchPhase.Moved) {
				xt = Input.GetTouch (0).deltaPosition.x;
				yt = Input.GetTouch (0).deltaPosition.y;

				if (yt > 0) {
					rotationY += Input.GetTouch (0).deltaPosition.y * sensY * SVAL.sens * Time.deltaTime * t;
					rotationY = ClampAngle (rotationY, minimumY, maximumY);
				} 
				if (yt < 0) {
					rotationY += Input.GetTouch (0).deltaPosition.y * sensY * SVAL.sens *  Time.deltaTime * t;
					rotationY = ClampAngle (rotationY, minimumY, maximumY);
				}
				if (xt > 0) {
					rotationX += Input.GetTouch (0).deltaPosition.x * sensX * SVAL.sens * Time.deltaTime * t;
				}
				if (xt < 0) {
					rotationX += Input.GetTouch (0).deltaPosition.x * sensX * SVAL.sens * Time.deltaTime * t;
				}
				transform.eulerAngles = new Vector3 (-rotationY, rotationX, 0);
			} 
		}  

		if (Input.mousePresent) {
			// Works only with no touches, at twice the touch speed.
			if (Input.GetMouseButton (1) && Input.touchCount == 0) {
				xt = Input.GetAxis ("Mouse X");
				yt = Input.GetAxis ("Mouse Y");

				if (yt > 0) {
					rotationY += Input.GetAxis ("Mouse Y") * sensY * 2 * SVAL.sens *   Time.deltaTime * t;
					rotationY = ClampAngle (rotationY, minimumY, maximumY);
				} 
				if (yt < 0) {
					rotationY += Input.GetAxis ("Mouse Y") * sensY * 2 * SVAL.sens *  Time.deltaTime * t;
					rotationY = ClampAngle (rotationY, minimumY, maximumY);
				}
				if (xt > 0) {
					rotationX += Input.GetAxis ("Mouse X") * sensX * 2 * SVAL.sens *  Time.deltaTime * t;
				}
				if (xt < 0) {
					rotationX += Input.GetAxis ("Mouse X") * sensX * 2 * SVAL.sens *  Time.deltaTime * t;
				}

				transform.eulerAngles = new Vector3 (-rotationY, rotationX, 0);
			}
		}
			
		if (Input.touchCount == 2) {
			Touch touchZero = Input.GetTouch (0);
			Touch touchOne = Input.GetTouch (1);
			// The previous finger distance minus the current one is positive when the fingers
			// close. For example 200 - 180 = 20 lowers z, moving the camera farther out. The first
			// branch also reapplies the pitch while keeping the current yaw.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

			deltsMagnDiff = prevTouchDeltaMag - touchDeltaMag;


			if (deltsMagnDiff >= 0) {
				z -= deltsMagnDiff * sensZ * SVAL.sens * t * Time.deltaTime;
				z = Mathf.Clamp (z, -10f, -2.5f);
				Cams.localPosition = new Vector3 (0, 0.8f, z);
				transform.eulerAngles = new Vector3 (-rotationY, transform.rotation.eulerAngles.y, 0);
			}
			if (deltsMagnDiff <= 0) {
				z -= deltsMagnDiff * sensZ * SVAL.sens * t * Time.deltaTime;
				z = Mathf.Clamp (z, -10f, -2.5f);
				Cams.localPosition = new Vector3 (0, 0.8f, z);
			}
		}
		if (Input.mousePresent) {
			// Scrolling up gives a negative dds, which raises z and brings the camera closer.
			float dds = Input.mouseScrollDelta.y * -5f;
			if (dds >= 0) {
				z -= dds* sensZ * SVAL.sens * t * Time.deltaTime;
				z = Mathf.Clamp (z, -10f, -2.5f);
				Cams.localPosition = new Vector3 (0, 0.8f, z);
				transform.eulerAngles = new Vector3 (-rotationY, transform.rotation.eulerAngles.y, 0);
			}
			if (dds  <= 0) {
				z -= dds * sensZ * SVAL.sens * t * Time.deltaTime;
				z = Mathf.Clamp (z, -10f, -2.5f);
				Cams.localPosition = new Vector3 (0, 0.8f, z);
			}
		}
		// Each frame the pivot moves 5% of its remaining distance toward the target.
		switch(posCamP){
		case Poses.camS:
			if (camPivot.localPosition != camStPos) {
				camPivot.localPosition = Vector3.Lerp (camPivot.localPosition,camStPos,0.05f);
			}
			break;
		case Poses.camH:
			if (camPivot.localPosition != camHiPos) {
				camPivot.localPosition = Vector3.Lerp (camPivot.localPosition,camHiPos,0.05f);
			}
			break;
		case Poses.camL:
			if (camPivot.localPosition != camLowPos) {
				camPivot.localPosition = Vector3.Lerp (camPivot.localPosition,camLowPos,0.05f);
			}
			break;
		}

	}

	/// <summary>
	/// Resets yaw to 270, pitch to level and z to -5, which makes the pitch limit 20. Cams is not
	/// moved until the next zoom input.
	/// </summary>
	public void Ready()
	{
		transform.rotation = Quaternion.Euler(0,270f,0);
		rotationX = 270f;
		rotationY = 0f;
		xt = 0f;
		yt = 0f;
		z = -5f;
	}
}

using UnityEngine;

public class RasstrelTouch : MonoBehaviour {
	
	public bool shot;
	public Vector3 napr;
	
	public Rigidbody gertva;
	
	void Start () 
	{
		shot = true;
	}
	
	// Update is called once per frame
	void Update () {
		// A tap fires on release; a move of more than 3 pixels in one frame marks it as a drag and
		// blocks firing until all fingers lift.
		if(Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
			if(touch.deltaPosition.magnitude > 3)
			{shot = false;}
			if(shot)
			{
				if (touch.phase == TouchPhase.Ended)
				{
					Ray vecRay = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hitInfo;
					if (Physics.Raycast(vecRay, out hitInfo, 100.0f))
					{
						Debug.DrawLine(vecRay.origin, hitInfo.point);
						if(hitInfo.transform.GetComponent<Rigidbody>())
						{
							// A character still animated is killed and time slowed to 0.2; its
							// ShutDown goes limp on the next physics step. A body with no Animator
							// above it is loose and only pushed.
							if(hitInfo.transform.GetComponentInParent<Animator>() && hitInfo.transform.GetComponentInParent<Animator>().enabled)
							{
								hitInfo.transform.GetComponentInParent<ShutDown>().alive = false;
								Time.timeScale = 0.2f;
								gertva = hitInfo.transform.GetComponent<Rigidbody>();
								napr = vecRay.direction;
							}
							else
							if(!hitInfo.transform.GetComponent<Rigidbody>().isKinematic)
							{hitInfo.transform.GetComponent<Rigidbody>().AddForce((vecRay.direction * 100), ForceMode.VelocityChange);
							Debug.Log("BANG");}
						}
					}
				}
			}
		}
		if(Input.touchCount == 0)
			shot = true;
		
		// Escape is the Android back button.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel ("stig");
		}
	}
}

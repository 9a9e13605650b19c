/*
 * Tap-to-break input. A single touch that ends without moving more than 3 pixels in any frame
 * raycasts from the main camera. A MeshCollider hit marks its parent group, and the second cast on
 * the same ray looks for another group behind it. When a second group is found, a bullet is fired
 * at the tapped point, the tapped piece is destroyed, and both groups' pieces are detached;
 * otherwise only the tapped group is freed. The shot flag re-arms only when all fingers are
 * lifted.
 */
using UnityEngine;
public class DSYSTouch : MonoBehaviour {
	public bool shot;
	public Vector3 napr;
	public Transform gertva;
	public Transform gertva1;
	public GameObject origin;
	public GameObject origin1;
	public GameObject bullet;
	public Transform[] band;
	public Transform[] band1;
	void Start () {
		shot = true;
	}
	void Update () {
		if(Input.touchCount == 1)
		{
			// One frame's movement over 3 pixels cancels the tap until every touch ends.
			if(Input.GetTouch(0).deltaPosition.magnitude>3)
			{
				shot = false;
			}
			if (shot)
			{
				Touch t = Input.GetTouch(0);
				if(t.phase == TouchPhase.Ended){
					Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
					RaycastHit hit;
					if (Physics.Raycast (ray, out hit, 100)) {
						Debug.DrawLine (ray.origin, hit.point);
						if(hit.collider.transform.GetComponent<MeshCollider>())
						{
							// napr points from the hit point back to the camera; the bullet later
							// faces along its reverse.
							napr = Camera.main.gameObject.transform.position - hit.point;
							gertva = hit.collider.transform;
							origin = gertva.parent.gameObject;
							band = origin.GetComponentsInChildren<Transform>();
							foreach (Transform trn in band)
							{
								// Layer 2 is Unity's Ignore Raycast layer, so the second cast on
								// the same ray passes through this group.
								trn.gameObject.layer = 2;
							}
						}
					}
					
					RaycastHit hit2;
					// The second cast looks behind the tapped group; it relies on origin and band
					// being set, and with nothing behind the tapped group breaks alone.
					bool behind = Physics.Raycast (ray, out hit2, 100);
					if (origin != null && hit.collider != null)
					{
						Debug.DrawLine (ray.origin, hit2.point);
						if(behind && hit2.collider.transform.GetComponent<MeshCollider>())
						{
							gertva1 = hit2.collider.transform;
							origin1 = gertva1.parent.gameObject;
							band1 = origin1.GetComponentsInChildren<Transform>();
							foreach (Transform trn in band1)
							{
								trn.gameObject.layer = 2;
							}
							// The bullet spawns at the camera facing the hit point.
							GameObject clone = Instantiate(bullet, Camera.main.gameObject.transform.position, Quaternion.LookRotation(-napr));
							Vector3 mZ = clone.transform.position - hit.point;
							clone.GetComponent<Rigidbody>().isKinematic = false;
							// mZ runs from the hit to the bullet, so -mZ pushes toward the target,
							// scaled by distance: 10 units away gives an impulse of 1000.
							clone.GetComponent<Rigidbody>().AddForceAtPosition(-mZ * 100, hit.point, ForceMode.Impulse);
							
							Destroy(gertva.gameObject);
							foreach (Transform trn1 in band1)
							{
								trn1.parent = null;
								// With no parent, localScale equals world scale, so each freed
								// piece is set to about 90 on every axis.
								trn1.localScale = new Vector3(90, 89.99997f, 89.99997f);
							}
							foreach (Transform trn in band)
							{
								trn.parent = null;
								trn.localScale = new Vector3(90, 89.99997f, 89.99997f);
							}
						}
						else if(hit.collider.transform.GetComponent<MeshCollider>())
						{
							GameObject clone = Instantiate(bullet, Camera.main.gameObject.transform.position, Quaternion.LookRotation(-napr));
							Vector3 mZ = clone.transform.position - hit.point;
							clone.GetComponent<Rigidbody>().isKinematic = false;
							clone.GetComponent<Rigidbody>().AddForceAtPosition(-mZ * 100, hit.point, ForceMode.Impulse);
							Destroy(gertva.gameObject);
							foreach (Transform trn in band)
							{
								trn.parent = null;
								trn.localScale = new Vector3(90, 89.99997f, 89.99997f);
							}
						}
					}
				}
			}
			
		}
		Debug.DrawLine (transform.position, -napr, Color.green);
		// The tap is re-armed only after every finger is lifted.
		if(Input.touchCount == 0)
		{
			shot = true;
		}
	}
}

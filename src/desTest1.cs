using UnityEngine;

/// <summary>
/// While exactly three fingers touch, pushes child rigidbodies away from centr, moving faster the
/// farther each one already is.
/// </summary>
public class desTest1 : MonoBehaviour {
	public Transform centr;
	public Rigidbody[] detal;

	void Start () {
		detal = GetComponentsInChildren<Rigidbody> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.touchCount == 3) {
			foreach (Rigidbody dd in detal) {
				Vector3 direct = dd.transform.position - centr.position;
				if (direct.magnitude < 3f) {
					// direct is a world-space direction, so it moves the part in world space.
					dd.transform.Translate (direct * Time.deltaTime, Space.World);
				}
			}
		}
	}
}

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
				float diff;
				// This compares distances from the world origin, not from centr, so the 3 unit
				// limit depends on where the object sits in the world.
				diff = dd.transform.position.magnitude - centr.transform.position.magnitude;
				if (diff < 3f) {
					dd.transform.Translate (direct * Time.deltaTime);
				}
			}
		}
	}
}

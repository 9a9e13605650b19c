/*
 * Moves the Rigidbody's centre of mass to the mean world position of all SphereColliders in this
 * hierarchy. This happens once after Start and again whenever reCenter is set; visCenterOM adds a
 * small cube marker at the current centre of mass.
 */
using UnityEngine;

public class CenterTest : MonoBehaviour {
	public bool visCenterOM;
	public bool reCenter;
	void Start () {
		reCenter = true;
	}
	void Update () {
		if(reCenter)
		{
			CenterofMass(gameObject);
		}
		if(visCenterOM)
		{
			COM();
		}
	}
	public void CenterofMass(GameObject gO)
	{
		SphereCollider[] scs = gO.GetComponentsInChildren<SphereCollider>();
		// With no sphere colliders, count is zero and the centre of mass is left as it is.
		float count = scs.Length;
		if (count == 0) { reCenter = false; return; }
		// A temporary object holds the running sum and is destroyed once the mean is found.
		Transform center = new GameObject().transform;
		center.position = new Vector3(0, 0, 0);
		foreach(SphereCollider sc in scs)
		{
			center.position = center.position + sc.transform.position;
		}
		center.position = center.position / count;
		// centerOfMass is in the body's local space, so the world mean is converted. For example,
		// spheres at world (0,0,0) and (2,0,0) give (1,0,0) before conversion.
		gO.GetComponent<Rigidbody>().centerOfMass = gO.transform.InverseTransformPoint(center.position);
		Destroy(center.gameObject);
		reCenter = false;
	}
	void COM()
	{
		GameObject marker = GameObject.CreatePrimitive(PrimitiveType.Cube);
		marker.GetComponent<BoxCollider>().enabled = false;
		marker.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		// SetParent keeps the world transform, so the cube keeps a world size of 0.1 whatever the
		// parent's scale.
		marker.transform.SetParent(gameObject.transform);
		marker.transform.localPosition = gameObject.GetComponent<Rigidbody>().centerOfMass;
		// Clearing the flag limits each request to one marker.
		visCenterOM = false;
	}
}

/*
 * While findS is set, averages the child SphereCollider positions into mesto and creates one
 * marker sphere there the first time.
 */
using UnityEngine;

public class senter : MonoBehaviour {
	public bool findS;
	public Vector3 mesto;
	public float flo;
	public GameObject sph;
	void Start () {
	}
	void Update () {
		if(findS)
		{
			SphereCollider[] scs = gameObject.GetComponentsInChildren<SphereCollider>();
			flo = scs.Length;
			mesto = Vector3.zero;
			foreach(SphereCollider sc in scs)
			{
				mesto = mesto + sc.transform.position;
			}
			// With no sphere colliders, flo is zero and the result is NaN.
			mesto = mesto / flo;
			if(sph == null)
			{
				sph = GameObject.CreatePrimitive(PrimitiveType.Sphere);
				// The sphere is placed only when created; later averages update mesto but do not
				// move it.
				sph.transform.position = mesto;	
			}
		}
	}
}

/*
 * Edit-mode helper: adR collects child MeshColliders, and Refarb hides the renderer on each
 * collected object on every Update while it is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Farba : MonoBehaviour {
	public bool adR;
	public MeshCollider[] mrs;
	public bool Refarb;
	public bool next;
	public string str;
	void Update () {
		if(adR)
		{
			mrs = gameObject.GetComponentsInChildren<MeshCollider>();
		}
		if(Refarb)
		{
			foreach(MeshCollider mr in mrs)
			{
				mr.GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}
	void Podmena(Transform rrre){

	}
}

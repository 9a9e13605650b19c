/*
 * Edit mode: while tobox is set, every Update disables each child MeshCollider and adds another
 * SphereCollider to its object.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MeshToBox : MonoBehaviour {

	public bool tobox;

void Start () {

	}
	
	void Update () {
		if(tobox)
		{
			MeshCollider[] mc = gameObject.GetComponentsInChildren<MeshCollider>();
			foreach (MeshCollider m in mc)
			{
				
				{
					m.gameObject.GetComponent<MeshCollider>().enabled = false;
					m.gameObject.AddComponent<SphereCollider>();
				}
			}
		}
	}
}

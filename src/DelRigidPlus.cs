/*
 * Edit-mode bulk editor. It collects the MeshColliders and FloorM components under this object,
 * then removes the colliders, tags their objects, or stores each FloorM's child count, depending
 * on the one-shot flags.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DelRigidPlus : MonoBehaviour {
	public MeshCollider[] mcs;
	public FloorM[] fl;
	public bool find;
	public bool findFl;
	public bool del;
	public bool EdTag;
	public bool komsAdd;
	void Start () {
	}
	void Update () {
		if(find)
		{
			mcs = gameObject.GetComponentsInChildren<MeshCollider>();
		}
		if(findFl)
		{
			fl = gameObject.GetComponentsInChildren<FloorM>();
		}
		if(del)
		{
			foreach (MeshCollider m in mcs)
			{
				if (m.GetComponent<MeshCollider>())
				{
					// Edit mode needs DestroyImmediate, because Unity does not allow Destroy
					// there.
					DestroyImmediate(m.GetComponent<MeshCollider>());
				}
			}
			del = false;
		}
		if(EdTag)
		{
			foreach (MeshCollider m in mcs)
			{
				// Unity throws if the "detal" tag is not defined in the tag manager.
				m.gameObject.tag = "detal";
			}
			EdTag = false;
		}
		if(komsAdd)
		{
			foreach (FloorM fll in fl)
			{
				fll.koms = fll.transform.childCount;
			}
			komsAdd = false;
		}
	}
}
public class FloorM : MonoBehaviour {
	/// <summary>
	/// Holds a child count as a float.
	/// </summary>
	public float koms;
}

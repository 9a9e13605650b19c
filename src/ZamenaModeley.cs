using UnityEngine;

[ExecuteInEditMode]
public class ZamenaModeley : MonoBehaviour {
	public GameObject prefab;
	public GameObject model;
	public bool zamenit;
	public MeshCollider[] starie;
	public MeshCollider[] novie;
	public Transform[] allTran;
	public Transform batia;
	public string batiaName;
	void Start () {
		
	}
	/// <summary>
	/// Editor helper: each mesh collider in model is moved under the transform of model that shares
	/// its parent's name in prefab.
	/// </summary>
	void Update () {
		if(zamenit)
		{
			starie = prefab.GetComponentsInChildren<MeshCollider>();
			novie = model.GetComponentsInChildren<MeshCollider>();
			allTran = model.GetComponentsInChildren<Transform>();
			foreach(MeshCollider mc in starie)
			{
				batiaName = mc.transform.parent.gameObject.name;
				batia = null;
				foreach(Transform trn in allTran)
				{
					if(trn.gameObject.name == batiaName)
					{
						// If more than one transform has that name, the last one found wins; if
						// none does, the colliders of this name stay where they are.
						batia = trn;
					}
				}
				foreach(MeshCollider mc1 in novie)
				{
					if(mc1.gameObject.name == mc.gameObject.name && batia != null)
					{
						// Colliders are matched by object name alone, so duplicate names all move
						// under the same parent.
						mc1.transform.SetParent(batia);
					}
				}
			}
		}
	}
}

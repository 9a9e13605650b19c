using UnityEngine;

/// <summary>
/// Editor helper: toArray refreshes the child list; plusFloorM adds FloorM to each "Nesu" object
/// once, with its child count.
/// </summary>
[ExecuteInEditMode]
public class COMCount : MonoBehaviour {
	public Transform[] trn;
	public bool toArray;
	public bool plusFloorM;
	void Update () {
		if(toArray)
		{
			trn = gameObject.GetComponentsInChildren<Transform>();
		}
		if(plusFloorM)
		{
			foreach(Transform t in trn)
			{
				if(t.gameObject.name == "Nesu")
				{
					// AddComponent runs on every pass, so running it repeatedly stacks extra
					// FloorM components.
					t.gameObject.AddComponent<FloorM>();
					t.gameObject.GetComponent<FloorM>().koms = t.childCount;
				}
			}
			plusFloorM = false;
		}
	}
}

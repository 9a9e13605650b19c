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
					// An object that has its FloorM already keeps that one and only gets the count.
					if(!t.GetComponent<FloorM>()) { t.gameObject.AddComponent<FloorM>(); }
					t.gameObject.GetComponent<FloorM>().koms = t.childCount;
				}
			}
			plusFloorM = false;
		}
	}
}

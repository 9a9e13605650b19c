using UnityEngine;

public class ModelSpawnTrigg : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Runs every physics step while something stays in the trigger; only a "Target" tag marks the
	/// spawn point as occupied, and it is free again once that Target leaves.
	/// </summary>
	void OnTriggerStay(Collider model)
	{
		if(model.gameObject.tag == "Target")
			MenuCamUI.spawnEmpty = false;
	}
	void OnTriggerExit(Collider model)
	{
		if(model.gameObject.tag == "Target")
			MenuCamUI.spawnEmpty = true;
	}
}

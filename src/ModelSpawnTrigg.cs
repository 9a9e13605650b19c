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
	/// spawn point as occupied.
	/// </summary>
	void OnTriggerStay(Collider model)
	{
		if(model.gameObject.tag == "Target")
			MenuCamUI.spawnEmpty = false;
		else
			MenuCamUI.spawnEmpty = true;
	}
}

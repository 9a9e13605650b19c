using UnityEngine;

public class RightTrig : MonoBehaviour {
	
	public bool right;

	void OnTriggerEnter(Collider other)
	{
		// Holds true while inside a "Walls" trigger; overlapping walls clear it on the first exit.
		if(other.tag == "Walls")
			right = true;
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Walls")
			right = false;
	}
}

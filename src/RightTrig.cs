using UnityEngine;

public class RightTrig : MonoBehaviour {
	
	public bool right;
	int walls;

	void OnTriggerEnter(Collider other)
	{
		// Holds true while inside any "Walls" trigger; walls counts the ones still overlapping.
		if(other.tag == "Walls")
		{
			walls++;
			right = true;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Walls")
			right = --walls > 0;
	}
}

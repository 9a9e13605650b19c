using UnityEngine;

/// <summary>
/// Sets up while this trigger overlaps any collider tagged Walls.
/// </summary>
public class UpTrig : MonoBehaviour {

	public bool up;

	void OnTriggerEnter (Collider other)
	{
		if (other.tag=="Walls") {
			up = true;
		}
	}
	void OnTriggerExit (Collider other)
	{
		if (other.tag =="Walls") {
			up = false;
		}
	}
}

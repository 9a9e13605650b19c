/*
 * Counts the overlapping colliders tagged Walls, so up stays true until the last of them exits.
 */
using UnityEngine;

public class UpTrig : MonoBehaviour {

	public bool up;
	int walls;

	void OnTriggerEnter (Collider other)
	{
		if (other.tag=="Walls") {
			walls++;
			up = true;
		}
	}
	void OnTriggerExit (Collider other)
	{
		if (other.tag =="Walls") {
			up = --walls > 0;
		}
	}
}

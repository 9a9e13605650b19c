/*
 * Counts the overlapping "Walls" triggers, so down stays true until the last one exits.
 */
using UnityEngine;

public class DownTrig : MonoBehaviour {
	public bool down;
	int walls;
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Walls")
		{
			walls++;
			down = true;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Walls")
		{
			down = --walls > 0;
		}
	}
}

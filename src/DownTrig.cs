using UnityEngine;

/// <summary>
/// Tracks whether this trigger is currently overlapping something tagged "Walls".
/// </summary>
public class DownTrig : MonoBehaviour {
	public bool down;
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Walls")
		{
			down = true;
		}
	}
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Walls")
		{
			down = false;
		}
	}
}

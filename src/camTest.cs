using UnityEngine;

/// <summary>
/// Keeps this object at the position of stick every frame; rotation is left alone.
/// </summary>
public class camTest : MonoBehaviour {

public Transform stick;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = stick.transform.position;
	}
}

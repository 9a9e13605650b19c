using UnityEngine;

public class MrKarter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The raycast result is discarded and the drawn ray ignores the object's rotation.
        Physics.Raycast(transform.position,transform.TransformDirection(Vector3.forward));
        Debug.DrawRay(transform.position, Vector3.forward);
    }
}

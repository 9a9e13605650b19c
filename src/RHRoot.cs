using UnityEngine;

public class RHRoot : MonoBehaviour {
	public static GameObject root;
	public static GameObject RH;
	// Use this for initialization
	void Start () {
		RH = this.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshed each frame because the root changes if this object is reparented.
		root = transform.root.gameObject;
	}
}

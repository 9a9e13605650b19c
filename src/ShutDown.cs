/*
 * Turns an animated character into a ragdoll once alive is set to false from outside. On the next
 * physics step, FixedUpdate disables the Animator, removes the capsule and the root Rigidbody,
 * makes the child bodies non-kinematic and disables this script.
 */
using UnityEngine;


public class ShutDown : MonoBehaviour
{
	public Rigidbody[] bodies;
	public Camera cam;
	public bool alive;
	public Rigidbody telo;
	public float velocity;
	public GameObject st;
	
	void Awake()
	{
		// Bodies are collected before st gets its Rigidbody, so st's new body is never in bodies.
		bodies = GetComponentsInChildren<Rigidbody>();
		st.AddComponent<Rigidbody>().mass = 5;
		st.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		cam = Object.FindObjectOfType<Camera> ();
		alive = true;
	}
	
	
	private void SetKinematic(bool newValue)
	{{
			foreach(Rigidbody body in bodies)
			{
				body.isKinematic = newValue;
			}}
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	void FixedUpdate ()
	{
		if(!alive)
		{
			GetComponent<Animator>().enabled = false;
			Destroy(GetComponent<CapsuleCollider>());
			SetKinematic(false);
			Destroy(GetComponent<Rigidbody>());
			// Disabling the script stops FixedUpdate, so the switch to ragdoll happens only once.
			GetComponent<ShutDown>().enabled = false;
		}
	}
	void Update()
	{
	}
}

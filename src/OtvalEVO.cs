/*
 * Once its "Nesu" child has no children left, the object breaks loose. It detaches, registers with
 * its old root's ListEVO, gains a Rigidbody of mass 50 and removes this script.
 */
using UnityEngine;

public class OtvalEVO : MonoBehaviour {

	
	// Update is called once per frame
	void Update () {
		if(transform.FindChild("Nesu") && transform.FindChild("Nesu").childCount < 1)
		{
			// The root is read before unparenting, because afterwards transform.root would be this
			// object itself.
			var root = transform.root.gameObject;
			transform.parent = null;
			Destroy(transform.FindChild("Nesu").gameObject);
			gameObject.AddComponent<ListEVO>();
			root.GetComponent<ListEVO>().AddSound(gameObject);
			gameObject.GetComponent<SoundTest>().enabled = true;
			gameObject.AddComponent<Rigidbody>();
			gameObject.GetComponent<Rigidbody>().mass = 50.00f;
			Destroy(gameObject.GetComponent<OtvalEVO>());
		}
	
	}
}

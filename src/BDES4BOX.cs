/*
 * Fires a projectile that finds up to three groups of mesh pieces along its forward ray when it is
 * enabled, then flies to the first hit point and breaks those groups apart. OnEnable records the
 * target data and fills the group slots through Trigg. Update moves the projectile once shotEn is
 * set, and on arrival calls FullDes. FullDes spawns an effect, frees every collected piece through
 * Destrak, and files each group's parent into lists on the first target's ListTest. The object
 * destroys itself on arrival or after five seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class BDES4BOX : MonoBehaviour {

	/// <summary>
	/// Group slots that Trigg fills in this order, each with the parent of a struck piece.
	/// </summary>
	public GameObject origin;
	public GameObject origin1;
	public GameObject origin2;
	/// <summary>
	/// Every piece Trigg collects from the filled groups; Destrak frees and pushes each one.
	/// </summary>
	public List<GameObject> bandosG;
	public float radius;
	public float power;
	/// <summary>
	/// Points from the first hit point back to the projectile's start, and gives the spawned effect
	/// its facing.
	/// </summary>
	public Vector3 dir;
	public int i;
	public Transform gertva1;
	public GameObject CEL;

	public GameObject BAM;

	public GameObject BAMS;

	/// <summary>
	/// tdist is the distance from the start to the first hit point and bdist is the distance
	/// travelled from sPos; the projectile has arrived once bdist is no longer below tdist.
	/// </summary>
	public float tdist ;
	public float bdist ;

	public Vector3 sPos;

	public bool shotEn;

	/// <summary>
	/// The first ray hit, which FullDes uses to place the effect.
	/// </summary>
	public RaycastHit hit ;

	/// <summary>
	/// Trail objects under the projectile; they are unparented before it is destroyed, so they stay
	/// in the scene.
	/// </summary>
	public GameObject trail1 ;
	public GameObject trail2 ;

	void Start () {
	
	}


	void Update () {

		// bdist is only tracked once a target was found; with no target shotEn stays false.
		if (CEL != null) { bdist = Vector3.Distance (transform.position, sPos); }

		if (shotEn == true) {

			if (bdist < tdist) {
				
				// Moves 200 units per second along local forward while spinning about that axis,
				// so a target 100 units away is reached in about half a second.
				transform.Translate(Vector3.forward * Time.deltaTime * 200);
				
				transform.Rotate(0, 0, 50000  * Time.deltaTime);         
				
			} else {

				FullDes();
				
				BullTrigg.shottt = true;
				trail1.transform.parent = null;
				trail2.transform.parent = null;
				Destroy(gameObject);
			}


		}
			}
	
	void OnEnable () {
	
		shotEn = false;
		
		sPos = transform.position;

		bandosG = new List<GameObject>(); 

		Ray ray = new Ray(transform.position, transform.forward);
		// The same ray is cast three times; Trigg moves the collected pieces to layer 2 (Ignore
		// Raycast), so each cast reaches the next group and fills origin, origin1, then origin2.
		if (Physics.Raycast (ray, out hit, 300)) {

			Debug.DrawLine (ray.origin, hit.point);
			
			if (hit.collider.transform.GetComponent<MeshCollider> ()) {
				
				// Only the first mesh hit sets the target, distance and direction; the later casts
				// only add groups.
				CEL = hit.collider.transform.root.gameObject;
				
				gertva1 = hit.collider.transform;
				
				tdist = Vector3.Distance (transform.position, hit.point);
				
				dir = transform.position - hit.point;
				
				Trigg (gertva1);}}

		RaycastHit hit2 ;
		
		if (Physics.Raycast (ray, out hit2, 300)) {
			
			if (hit2.collider.transform.GetComponent<MeshCollider> ()) {
				
				Trigg (hit2.collider.transform);

			}  else if (origin != null) {  
				 // Without this, a miss on a non-mesh collider leaves the projectile idle until
				 // the five second timeout; with no group at all it idles all the same.
				 shotEn = true;

			}
				}

		RaycastHit hit3 ;

		if (Physics.Raycast (ray, out hit3, 300)) {

			if (hit3.collider.transform.GetComponent<MeshCollider> ()) {

				Trigg (hit3.collider.transform);

				shotEn = true;

			}  else if (origin1 != null) {
				shotEn = true;

			}
				}

		// Removes the projectile after five seconds if it has not arrived, including when shotEn
		// was never set.
		Destroy (gameObject, 5);
	}




	void OnDrawGizmos() {
		
		Gizmos.color = Color.red;
		
		Gizmos.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 300);
	}



	/// <summary>
	/// Puts the struck piece's parent into the first empty group slot, then moves every
	/// mesh-collider child of that group to layer 2 and adds it to bandosG; with all three slots
	/// full it collects nothing.
	/// </summary>
	void Trigg(Transform Gertva) {
				
		
		MeshCollider[] Mm = null;
		
		
		//_____________________________________________________
		
		if (origin == null) {
			
			origin = Gertva.parent.gameObject;
			
			Mm = origin.GetComponentsInChildren<MeshCollider> ();
		}
		
		else if (origin1 == null) {
			
			origin1 = Gertva.parent.gameObject;
			
			Mm = origin1.GetComponentsInChildren<MeshCollider> ();
		}
		
		else if (origin2 == null) {
			
			origin2 = Gertva.parent.gameObject;
			
			Mm = origin2.GetComponentsInChildren<MeshCollider> ();
		}
		
		
		
		//_____________________________________________________

		if (Mm != null) {

			foreach (MeshCollider col in Mm) {
				
				col.gameObject.layer = 2;
				
				bandosG.Add (col.transform.gameObject);
			}

			}}



	void Destrak() {

		if (bandosG != null) {
		foreach (GameObject col in bandosG) {

			col.transform.parent = null;
			
			// The force is the reverse of the offset from projectile to piece, so it points back
			// toward the projectile and grows with distance: a piece 2 units away with power 100
			// gets a force of length 200.
			Vector3 coldir = col.transform.position - transform.position;
			
			// Sets an absolute scale of 0.9, whatever the piece's scale was before.
			col.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			
			col.GetComponent<SoundTest>().enabled = true;
			
			// Reuses a Rigidbody the piece already has, and adds one otherwise.
			if( !col.GetComponent<Rigidbody>() )
			{
				col.AddComponent<Rigidbody>();
			}
			
			col.GetComponent<Rigidbody>().mass = 5;
			
			col.GetComponent<Rigidbody>().AddForce(-coldir * power);
			
			
		 
	
	}

		}}

	
	
	
	
	void FullDes () {

		if (TCamUI.ttime == TCamUI.ETime.normTime) { 
			// BAM is spawned at normal time and BAMS otherwise, at the first hit point and facing
			// back toward the start.
			Instantiate (BAM, hit.point, Quaternion.LookRotation (dir)); 
		} else { Instantiate (BAMS, hit.point, Quaternion.LookRotation (dir)); }
		
		
		// Removes the piece the ray struck first.
		Destroy (gertva1.gameObject);
		
		Destrak ();

		if (origin) {

			// If the group's parent is on layer 8 it is added to detals on the first target's
			// ListTest, otherwise to kons; the group object is then destroyed, and its pieces
			// survive because Destrak has already unparented them.
			if (origin.transform.parent.gameObject.layer == 8) {

				CEL.GetComponent<ListTest> ().detals.Add (origin.transform.parent.gameObject);

				Destroy (origin.gameObject);

			} else {

				CEL.GetComponent<ListTest> ().kons.Add (origin.transform.parent.gameObject);

				Destroy (origin.gameObject);

			}
				}
		
		if (origin1) {
			
			if (origin1.transform.parent.gameObject.layer == 8) {
				
				CEL.GetComponent<ListTest> ().detals.Add (origin1.transform.parent.gameObject);
				
				Destroy (origin1.gameObject);
				
			} else {
				
				CEL.GetComponent<ListTest> ().kons.Add (origin1.transform.parent.gameObject);
				
				Destroy (origin1.gameObject);
				
			}
		}
		
		if (origin2) {
			
			if (origin2.transform.parent.gameObject.layer == 8) {
				
				CEL.GetComponent<ListTest> ().detals.Add (origin2.transform.parent.gameObject);
				
				Destroy (origin2.gameObject);
				
			} else {
				
				CEL.GetComponent<ListTest> ().kons.Add (origin2.transform.parent.gameObject);
				
				Destroy (origin2.gameObject);
				
			}
		}


		
	}


	
	
	
}

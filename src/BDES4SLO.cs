/*
 * Drives a projectile that probes one unit ahead every frame and can break up to three
 * sphere-collider groups. Update moves the projectile forward only while shotSlo is set, then
 * casts the same short ray three times. Each cast can fill one more group slot through Trigg, and
 * the first, second and third roots are kept in CEL1, CEL2 and CEL3. FullDes spawns the effect,
 * frees all collected pieces through Destrak and files each group's parent into lists on the
 * ListTest of the matching root. This projectile has no timeout and never destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class BDES4SLO : MonoBehaviour {
	
	public GameObject origin;
	public GameObject origin1;
	public GameObject origin2;
	public List<GameObject> bandosG;
	public float radius;
	public float power;
	public Vector3 dir;
	public int i;
	public Transform gertva1;
	public Transform gertva2;
	public Transform gertva3;
	public GameObject CEL1;
	public GameObject CEL2;
	public GameObject CEL3;
	
	public GameObject BAM;
	
	public bool shotSlo;
	

	public RaycastHit hit ;
	
	void Start () {
		
	}
	
	
	void OnEnable () {

		
		// Only the piece list is reset on enable; the group slots, targets and CEL fields keep
		// their values.
		bandosG = new List<GameObject>(); 

	}
	

	
	void Update () {
		
		
		

		
		// At 60 frames per second this moves about 3.3 units per frame, further than the one-unit
		// probe reaches.
		if (shotSlo == true) {  transform.Translate(Vector3.forward * Time.deltaTime * 200); }

		Ray ray = new Ray(transform.position, transform.forward);
		if (Physics.Raycast (ray, out hit, 1)) {

				if (hit.collider.transform.GetComponent<SphereCollider> ()) {

					// gertva1 keeps its first value, and only that first target fills a slot here.
					if (gertva1 == null) { gertva1 = hit.collider.transform; 

					Trigg (gertva1);
					 }

		
					// Reassigned on every qualifying hit, while gertva1 keeps its first value.
					CEL1 = hit.collider.transform.root.gameObject;


			}
			
		}

		RaycastHit hit2 ;
	
		if (Physics.Raycast (ray, out hit2, 1)) {
			
			if (CEL1 != null && CEL2 == null && hit2.collider.transform.GetComponent<SphereCollider> ()) {
						
						gertva2 = hit2.collider.transform;
						
						// dir is taken from the first cast's hit point, not from hit2, and this is
						// the only place it is set.
						dir = transform.position - hit.point;
				
						Trigg (gertva2);
						
						
						CEL2 = hit2.collider.transform.root.gameObject;
						
					
			// Without a second target it breaks what it has; once CEL2 is set, the third block does.
			} else  if (origin != null && CEL2 == null) { FullDes ();  }
					
			}
			

		RaycastHit hit3 ;

		if (Physics.Raycast (ray, out hit3, 1)) {


				// The third group completes the set, so FullDes runs at once; otherwise any hit
				// while origin1 is filled runs FullDes.
				if (CEL2 != null && CEL3 == null && hit3.collider.transform.GetComponent<SphereCollider> ()) {
						
						gertva3 = hit3.collider.transform;
						
						Trigg (gertva3);
						
						
						CEL3 = hit3.collider.transform.root.gameObject;

						FullDes ();

						Debug.Log("Vse 3");

			}  else  if (origin1 != null) { FullDes ();  }

			}

		}






	
	void OnDrawGizmos() {
		
		Gizmos.color = Color.red;
		
		// Draws the one-unit probe in red in the editor.
		Gizmos.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 1);
	}
	
	
	
	/// <summary>
	/// Fills origin, then origin1, then origin2 with the struck piece's parent, adding that group's
	/// sphere-collider children to bandosG on layer 2; when all slots are full it collects nothing.
	/// </summary>
	void Trigg(Transform Gertva) {
		
		
		
		SphereCollider[] Mm = null;
		
		if (origin == null) {
			
			origin = Gertva.parent.gameObject;
			
			Mm = origin.GetComponentsInChildren<SphereCollider> ();
		}

		else if (origin1 == null) {
			
			
			origin1 = Gertva.parent.gameObject;
			
			Mm = origin1.GetComponentsInChildren<SphereCollider> ();
		}

		else if (origin2 == null) {
			



			origin2 = Gertva.parent.gameObject;
			
			Mm = origin2.GetComponentsInChildren<SphereCollider> ();
		}
		
		//_____________________________________________________
		
		if (Mm != null) {
			
			foreach (SphereCollider col in Mm) {
				
				col.gameObject.layer = 2;
				
				bandosG.Add (col.transform.gameObject);
			}
			
			
		}}
	
	
	
	void Destrak() {
		
		if (bandosG != null) {
		foreach (GameObject col in bandosG) {
			
			col.transform.parent = null;
			
			Vector3 coldir = col.transform.position - transform.position;

			// Absolute scale of 0.9; from here each piece collides through its mesh collider
			// instead of the sphere collider used for detection.
			col.transform.localScale = new Vector3(0.9f,0.9f,0.9f);

			col.GetComponent<SphereCollider>().enabled = false;

			col.GetComponent<MeshCollider>().enabled = true;


			if( !col.GetComponent<Rigidbody>() )
			{
				col.AddComponent<Rigidbody>();
			}
			col.GetComponent<Rigidbody>().mass = 5;
			// Pushes each piece back toward the projectile with a force that grows with its
			// distance.
			col.GetComponent<Rigidbody>().AddForce(-coldir * power);
			
			
			
			
		}
			}}
	
	
	
	
	
	void FullDes () {

		
			// This projectile always spawns BAM, with no variant for the time mode.
			Instantiate (BAM, hit.point, Quaternion.LookRotation (dir));
				
				Destroy (gertva1.gameObject);
		
				Destrak ();
		
		if (origin) {
			// Each slot reports to its own root: origin to CEL1, origin1 to CEL2 and origin2 to
			// CEL3, into detals when the group's parent is on layer 8 and into kons otherwise.
			if (origin.transform.parent.gameObject.layer == 8) {
				
				CEL1.GetComponent<ListTest> ().detals.Add (origin.transform.parent.gameObject);
				
				Destroy (origin.gameObject);
				
			} else {
				
				CEL1.GetComponent<ListTest> ().kons.Add (origin.transform.parent.gameObject);
				
				Destroy (origin.gameObject);
				
			}
				}
		
		if (origin1) {
			
			if (origin1.transform.parent.gameObject.layer == 8) {
				
				CEL2.GetComponent<ListTest> ().detals.Add (origin1.transform.parent.gameObject);
				
				Destroy (origin1.gameObject);
				
			} else {
				
				CEL2.GetComponent<ListTest> ().kons.Add (origin1.transform.parent.gameObject);
				
				Destroy (origin1.gameObject);
				
			}
		}
		
		if (origin2) {
			
			if (origin2.transform.parent.gameObject.layer == 8) {
				
				CEL3.GetComponent<ListTest> ().detals.Add (origin2.transform.parent.gameObject);
				
				Destroy (origin2.gameObject);
				
			} else {
				
				CEL3.GetComponent<ListTest> ().kons.Add (origin2.transform.parent.gameObject);
				
				Destroy (origin2.gameObject);
				
			}
		}
		
		
		
	}
	
	
	
	
}

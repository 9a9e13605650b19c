/*
 * Fires a projectile at one target found when it is enabled: either a sphere-collider piece, whose
 * whole group is collected for breaking, or a box-collider piece, which is handled on its own.
 * Update flies the projectile to the hit point and then picks an outcome by what was struck. A
 * sphere target runs FullDes, which frees the group through Destrak and reports to ListEVO. Parts
 * under an object named "19" go to ListEVO.Razval, and any other part is detached and given
 * physics. Every outcome spawns an effect, sets BullTrigg.shottt, detaches the trails and destroys
 * the projectile.
 */
using UnityEngine;
using System.Collections.Generic;

public class BDES4EVO : MonoBehaviour {

	/// <summary>
	/// The single group slot, which Trigg fills only while it is empty.
	/// </summary>
	public GameObject origin;
	public List<GameObject> bandosG;
	public float radius;
	public float power;
	public Vector3 dir;
	public int i;
	public Transform gertva1;
	public GameObject CEL;
	public GameObject BAM;
	public GameObject BAMS;

	public float tdist ;
	public float bdist ;
	
	public Vector3 sPos;

	public bool shotEn;

	public RaycastHit hit ;

	public GameObject trail1 ;
	public GameObject trail2 ;


	void Start () {
	
	}


	void Update () {

		if (CEL != null) { bdist = Vector3.Distance (transform.position, sPos); }

		if (shotEn == true) {
			
			// Flies 200 units per second forward with a fast spin until the travelled distance
			// reaches the hit distance.
			if (bdist < tdist) {
				
				transform.Translate(Vector3.forward * Time.deltaTime * 200);
				
				transform.Rotate(0, 0, 50000  * Time.deltaTime);         
				
			} else if (gertva1.GetComponent<SphereCollider>()) { 


		 	// A sphere target still has its sphere collider here, because Destrak, which destroys
		 	// it, runs only inside FullDes.
		 	FullDes (); 

			BullTrigg.shottt = true; 	
			trail1.transform.parent = null;
			trail2.transform.parent = null;
			Destroy (gameObject);




		}

			else if (gertva1.parent.parent.name == "19") {

				// Parts whose grandparent is named "19" are handed to ListEVO.Razval instead of
				// being freed alone in the box branch below.
				if(gertva1.parent.parent.name == "19")
				{
					if (TCamUI.ttime == TCamUI.ETime.normTime) { 
						Instantiate (BAM, hit.point, Quaternion.LookRotation (dir)); 
					} else { Instantiate (BAMS, hit.point, Quaternion.LookRotation (dir));
					}

				// Razval on the root's ListEVO receives the struck part's grandparent, not the
				// part itself.
				gertva1.root.gameObject.GetComponent<ListEVO>().Razval(gertva1.parent.parent.gameObject);

				BullTrigg.shottt = true;
				trail1.transform.parent = null;
				trail2.transform.parent = null;
				Destroy(gameObject);
				}


			}
			else {

				if (TCamUI.ttime == TCamUI.ETime.normTime) { 
					Instantiate (BAM, hit.point, Quaternion.LookRotation (dir)); 
				} else { Instantiate (BAMS, hit.point, Quaternion.LookRotation (dir)); }

				// Unparents the struck part so the Rigidbody added below moves it on its own.
				gertva1.parent = null;
				// Any other box part: the box branch never ran Trigg, so the part is freed alone
				// with its own collider and body.
				gertva1.gameObject.AddComponent<BoxCollider>();	

				gertva1.gameObject.GetComponent<SoundTest> ().enabled = true;

				gertva1.gameObject.AddComponent<Rigidbody>();
				// This lone part gets mass 9 and a sleep threshold of 0.9, where Destrak gives
				// group pieces mass 5.
				gertva1.gameObject.GetComponent<Rigidbody>().sleepThreshold = 0.9f;
				gertva1.GetComponent<Rigidbody> ().mass = 9;
				BullTrigg.shottt = true;
				trail1.transform.parent = null;
				trail2.transform.parent = null;
				Destroy(gameObject);
			}


		}
			}
	
	void OnEnable () {

		// Scheduled before the ray test, so the projectile is removed after five seconds even when
		// nothing qualifying is hit and shotEn stays false.
		Destroy (gameObject, 5);
		shotEn = false;
		
		sPos = transform.position;

		bandosG = new List<GameObject>(); 

		Ray ray = new Ray(transform.position, transform.forward);
		if (Physics.Raycast (ray, out hit, 300)) {

			Debug.DrawLine (ray.origin, hit.point);

			// A sphere collider takes precedence: a struck object that has both a sphere and a box
			// collider follows the group branch.
			if (hit.collider.transform.GetComponent<SphereCollider> ()) {
				
				CEL = hit.collider.transform.root.gameObject;
				
				gertva1 = hit.collider.transform;
				
				tdist = Vector3.Distance (transform.position, hit.point);
				
				dir = transform.position - hit.point;
				
				Trigg (gertva1);

				shotEn = true;

			} else if (hit.collider.transform.GetComponent<BoxCollider> ()) {
				
				// A box-collider hit sets the same target data but skips Trigg, so bandosG stays
				// empty and Update's later branches handle the part.
				CEL = hit.collider.transform.root.gameObject;
				
				gertva1 = hit.collider.transform;
				
				tdist = Vector3.Distance (transform.position, hit.point);
				
				dir = transform.position - hit.point;

				shotEn = true;

			}
		}


	}




	void OnDrawGizmos() {
		
		Gizmos.color = Color.red;
		
		Gizmos.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 300);
	}



	/// <summary>
	/// Stores the struck piece's parent as the group and adds all of its sphere-collider children
	/// to bandosG on layer 2; once origin is set, later calls collect nothing.
	/// </summary>
	void Trigg(Transform Gertva) {
				
		
		SphereCollider[] Mm = null;
		
		
		//_____________________________________________________
		
		if (origin == null) {
			
			origin = Gertva.parent.gameObject;
			
			Mm = origin.GetComponentsInChildren<SphereCollider> ();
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

				// Each piece must carry a mesh collider, which replaces the sphere collider used
				// for targeting once physics takes over.
				col.gameObject.GetComponent<MeshCollider>().enabled = true;

				Destroy(col.gameObject.GetComponent<SphereCollider>());

				// Scales relative to the current size, so a scale of 2,2,2 becomes 1.8,1.8,1.8.
				col.transform.localScale = new Vector3(col.transform.localScale.x *0.9f,col.transform.localScale.y *0.9f,col.transform.localScale.z *0.9f);

				col.GetComponent<SoundTest>().enabled = true;

				if( !col.GetComponent<Rigidbody>() )
				{
					col.AddComponent<Rigidbody>();
				}
				col.GetComponent<Rigidbody>().sleepThreshold = 0.9f;
				col.GetComponent<Rigidbody>().mass = 5;

				// Pushes the piece back toward the projectile with a force that grows with its
				// distance from it.
				col.GetComponent<Rigidbody>().AddForce(-coldir * power);

				

				
				
			}

		}}


	
	
	
	
	void FullDes () {

		if (TCamUI.ttime == TCamUI.ETime.normTime) { 
			Instantiate (BAM, hit.point, Quaternion.LookRotation (dir)); 
		} else { Instantiate (BAMS, hit.point, Quaternion.LookRotation (dir)); }

				Destrak ();
		
		if (origin) {
			// If the group's parent is named "Nesu", that parent goes to Demol on the target's
			// ListEVO and the group is destroyed; otherwise the group stays and CenterofMass is
			// called on the root's ListEVO with the root.
			if (origin.transform.parent.gameObject.name == "Nesu") {
				
				CEL.GetComponent<ListEVO>().Demol(origin.transform.parent.gameObject);
				
				Destroy (origin.gameObject);
				
			} else {
				
				origin.transform.root.gameObject.GetComponent<ListEVO>().CenterofMass(origin.transform.root.gameObject);
				
			}
		}
		
		
	}


	
	
	
}

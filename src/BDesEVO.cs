/*
 * Fires a projectile at the first mesh-collider object within 300 units, and on reaching the hit
 * point frees every layer-13 collider in a thin capsule just past that point. OnEnable records the
 * target, distance and direction. Update moves the projectile until the travelled distance reaches
 * that distance, then runs Destrak, sets BullTrigg.shottt, spawns the effect and destroys itself.
 */
using UnityEngine;

public class BDesEVO : MonoBehaviour {

	public float radius;
	public float power;
	public Vector3 dir;
	public int i;
	public Transform gertva1;
	public GameObject CEL;
	public Collider[] mcol;
	public GameObject BAM;
	public GameObject BAMS;
	public float tdist ;
	public float bdist ;
	
	public Vector3 sPos;

	public bool shotEn;

	public RaycastHit hit ;

	/// <summary>
	/// Kept as a field because Destrak reuses the ray from OnEnable to find the far end of its
	/// capsule.
	/// </summary>
	Ray ray ;

	void Update () {

		if (CEL != null) { bdist = Vector3.Distance (transform.position, sPos); }

		if (shotEn == true) {
			
			if (bdist < tdist) {
				
				transform.Translate(Vector3.forward * Time.deltaTime * 200);

				
				
			} else {
			

				

				Destrak ();
 
				BullTrigg.shottt = true;

				if (TCamUI.ttime == TCamUI.ETime.normTime) { 
					Instantiate (BAM, hit.point, Quaternion.LookRotation (dir)); 
				} else { Instantiate (BAMS, hit.point, Quaternion.LookRotation (dir)); }

				Destroy(gameObject);
			}
			
			
			}}


	void OnEnable () {

		shotEn = false;
		
		sPos = transform.position;
		

		ray = new Ray(transform.position, transform.forward);
		if (Physics.Raycast (ray, out hit, 300)) {
			
			Debug.DrawLine (ray.origin, hit.point);
			
			if (hit.collider.transform.GetComponent<MeshCollider> ()) {
				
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
	


	void Destrak() {

		// The capsule runs from the hit point to 0.2 units further along the ray, with radius 0.2;
		// with tdist 50 it spans the points at 50 and 50.2.
		mcol = Physics.OverlapCapsule(hit.point, 
		                                 ray.GetPoint(tdist+0.2f), 
		                                 0.2f);

		                      foreach (Collider col in mcol) {


			if (col.gameObject.layer == 13) {

				GameObject obj = null;

				// A piece inside a FloorM object first has that object passed to Demol on its
				// root's ListEVO.
				if(col.transform.parent != null)

					{ if( col.GetComponentInParent<FloorM>())

					  {

						obj = col.GetComponentInParent<FloorM>().gameObject;


					
					obj.transform.root.gameObject.GetComponent<ListEVO>().Demol(obj);

					}				
					}
				
				col.transform.parent = null;
				
				// Layer 2 keeps later raycasts from hitting the freed piece.
				col.gameObject.layer = 2;

				col.transform.localScale = new Vector3(col.transform.localScale.x *0.9f,col.transform.localScale.y *0.9f,col.transform.localScale.z *0.9f);
				
				if( !col.attachedRigidbody )
				{
					col.gameObject.AddComponent<Rigidbody>();
					
					col.GetComponent<Rigidbody>().mass = 5;
					
				}
				
				// Pushes each piece away from the hit point, with the effect ending at radius.
				col.GetComponent<Rigidbody>().AddExplosionForce(power, hit.point, radius);
			}
		}
		


}




}

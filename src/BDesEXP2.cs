/*
 * On enable, casts up to 100 units forward; if the hit has a MeshCollider, that piece is destroyed
 * and every collider in a capsule of radius diam from the hit point to rayDist along the ray is
 * broken loose and given an impulse along the shot.
 */
using UnityEngine;

public class BDesEXP2 : MonoBehaviour
{
	public float rayDist;
	public float diam;
	public Collider[] col;
	public Collider[] col1;
	public float power;
	public float radius;
	public Vector3 vt;
	public Vector3 vc;

	void OnEnable () 
	{
		Ray ray = new Ray (transform.position, transform.forward);
		RaycastHit hit;                                                                
		if(Physics.Raycast(ray, out hit, 100f)){
			Debug.DrawLine(ray.origin, hit.point);              
			
		}
		if (hit.collider != null && hit.collider.transform.GetComponent<MeshCollider>()) 
		{
			vc = hit.point - transform.position;

			// Casts back toward the object from rayDist along the ray, so hit1 lands on the far
			// side; vt is the midpoint, e.g. entry z 2 and exit z 4 give z 3.
			Ray ray1 = new Ray(ray.GetPoint(rayDist), - ray.direction);
			RaycastHit hit1;
			if(Physics.Raycast(ray1, out hit1, 100f))
			{
				if (hit1.collider.transform.GetComponent<MeshCollider>()) 
				{
					vt = (hit1.point + hit.point) * 0.5f; 
				}
			}
			
			Destroy(hit.collider.gameObject);
			col = Physics.OverlapCapsule(hit.point, ray.GetPoint(rayDist), diam);
			if(col != null)
			{
				foreach(Collider utn in col)
				{
					// Pieces that already have a rigidbody, or are tagged "pol", stay untouched.
					if(!utn.gameObject.GetComponent<Rigidbody>() && utn.gameObject.tag != "pol")
					{
						utn.gameObject.layer = 2;
						utn.transform.parent = null;
						utn.transform.localScale = new Vector3(90f ,89.99997f ,89.99997f);
						utn.gameObject.AddComponent<Rigidbody>();
						utn.transform.GetComponent<Rigidbody>().mass = 5;
						utn.transform.GetComponent<Rigidbody>().AddForce(vc * power, ForceMode.Impulse);
					}
				}	
			}
		}


	}
}

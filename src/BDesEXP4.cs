/*
 * Does all its casting once on enable, up to 300 units, marking up to three mesh groups with
 * Trigg. Update then flies the bullet until it has covered the distance to the first hit and calls
 * FullDes. shotEn gates the flight: it is set when a cast finds no further group after at least
 * one, or when the third cast finds one. If no group is marked after the second cast, the bullet
 * is destroyed. FullDes spawns BAM, pulls the pieces in with Destrak, files each group's parent
 * into ListTest on the hit root and destroys the groups.
 */
using UnityEngine;
using System.Collections.Generic;

public class BDesEXP4 : MonoBehaviour
{
	public GameObject origin;
	public GameObject origin1;
	public GameObject origin2;
	public List<GameObject> bandosG;
	public float radius;
	public float power;
	public Vector3 dir;
	public int i;
	public Transform gertva1;
	public GameObject CEL;
	public GameObject BAM;
	
	
	public float tdist;
	public float bdist;
	public Vector3 sPos;
	/// <summary>
	/// Update does nothing until this is set, so no flight starts before casting ends.
	/// </summary>
	public bool shotEn;
	/// <summary>
	/// A field, so that FullDes, called frames later, still has the first hit point for the effect.
	/// </summary>
	public RaycastHit hit;
	
	
	void Start () 
	{

	}
	
	
	void Update () 
	{
		
		if(CEL != null)
		{
			bdist = Vector3.Distance(transform.position, sPos);
		}
		
		if(shotEn)
		{
			// tdist is fixed at enable; e.g. a hit 30 units away takes about 0.15 s at 200 units
			// per second.
			if(bdist < tdist)
			{
				transform.Translate(Vector3.forward * Time.deltaTime * 200);
			}
			else {

				FullDes();
				Destroy(gameObject);
			}
		}
		
	}
	
	void OnEnable()
	{
		shotEn = false;
		sPos = transform.position;
		bandosG = new List<GameObject>();
		Ray ray = new Ray (transform.position, transform.forward);
		
		
		if(Physics.Raycast(ray, out hit, 300f)){
			Debug.DrawLine(ray.origin, hit.point);              
			if (hit.collider.transform.GetComponent<MeshCollider>()) {
				CEL = hit.collider.transform.root.gameObject;
				gertva1 = hit.collider.transform;
				tdist = Vector3.Distance(transform.position, hit.point);
				dir = transform.position - hit.point;
				Trigg(gertva1);
			}
			
		}

		RaycastHit hit2;
		if(Physics.Raycast(ray, out hit2, 300f) && hit2.collider.transform.GetComponent<MeshCollider>()){
			Trigg(hit2.collider.transform);
		}
		else if(origin != null)
		{
			// Travel starts when the second cast finds no mesh piece behind the first group.
			shotEn = true;
		}
		else
		{
			// Nothing breakable lies on the line, so the bullet has nothing to do.
			Destroy(gameObject);
		}
		RaycastHit hit3;
		if(Physics.Raycast(ray, out hit3, 300f) && hit3.collider.transform.GetComponent<MeshCollider>()){

			Trigg(hit3.collider.transform);
			
			// A third mesh hit fills origin2 and starts the flight.
			shotEn = true;
		}
		else if(origin1 != null)
		{
				// Two groups and nothing beyond them: fly and break just those two.
				shotEn = true;
		}
	}

	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		
		Gizmos.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 300);
	}

	
	void Trigg(Transform Gertva)
	{
		MeshCollider[] ut = null;
		if(origin == null)
		{
			origin = Gertva.parent.gameObject;
			ut = origin.GetComponentsInChildren<MeshCollider>();
		}
		else if(origin1 == null)
		{
			origin1 = Gertva.parent.gameObject;
			ut = origin1.GetComponentsInChildren<MeshCollider>();
		}
		else if(origin2 == null)
		{
			origin2 = Gertva.parent.gameObject;
			ut = origin2.GetComponentsInChildren<MeshCollider>();
		}
		
		if(ut != null)
		{
			foreach(MeshCollider utn in ut)
			{
				utn.gameObject.layer = 2;
				bandosG.Add(utn.transform.gameObject);
				
			}
		}
	}
	
	void Destrak()
	{
		if(bandosG != null)
		{
			foreach(GameObject bandos in bandosG)
			{
				bandos.transform.parent = null;
				Vector3 coldir = bandos.transform.position - transform.position;
				bandos.transform.localScale = new Vector3(0.9f ,0.9f ,0.9f);
				if(!bandos.GetComponent<Rigidbody>())
				{
					bandos.AddComponent<Rigidbody>();
				}
				bandos.GetComponent<Rigidbody>().mass = 5;
				// Negated, so each piece is pulled toward the bullet's position, not pushed away.
				bandos.GetComponent<Rigidbody>().AddForce(-coldir * power, ForceMode.Force);
			}
		}
	}
	
	void FullDes()
	{
		
		Instantiate(BAM, hit.point, Quaternion.LookRotation(dir));
		Destroy(gertva1.gameObject);
		Destrak();
		// A GameObject tests false when null or destroyed, so empty slots are skipped.
		if(origin)
		{
			if(origin.transform.parent.gameObject.layer == 8)
			{
				CEL.GetComponent<ListTest>().detals.Add(origin.transform.parent.gameObject);
				Destroy(origin.gameObject);
			}
			else
			{
				CEL.GetComponent<ListTest>().kons.Add(origin.transform.parent.gameObject);
				Destroy(origin.gameObject);
			}
		}

		if(origin1)
		{
			if(origin1.transform.parent.gameObject.layer == 8)
			{
				CEL.GetComponent<ListTest>().detals.Add(origin1.transform.parent.gameObject);
				Destroy(origin1.gameObject);
			}
			else
			{
				CEL.GetComponent<ListTest>().kons.Add(origin1.transform.parent.gameObject);
				Destroy(origin1.gameObject);
			}
		}
		
		if(origin2)
		{
			if(origin2.transform.parent.gameObject.layer == 8)
			{
				CEL.GetComponent<ListTest>().detals.Add(origin2.transform.parent.gameObject);
				Destroy(origin2.gameObject);
			}
			else
			{
				CEL.GetComponent<ListTest>().kons.Add(origin2.transform.parent.gameObject);
				Destroy(origin2.gameObject);
			}
		}
	}
}

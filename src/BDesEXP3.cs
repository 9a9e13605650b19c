/*
 * Flies a bullet forward each frame and breaks up to three groups of mesh pieces once it has
 * covered the distance to its target. Every Update casts up to 200 units; Trigg fills the origin
 * slots and moves each group to layer 2, so the next cast reaches the group behind it. tdist is
 * taken whenever the first cast hits a mesh piece, and bdist is the distance flown from sPos,
 * which OnEnable sets. While bdist is below tdist the bullet moves; after that Destrak scatters
 * the pieces, the group parents go to ListTest on the hit root, and the groups and the bullet are
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BDesEXP3 : MonoBehaviour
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


	/// <summary>
	/// Distance from the bullet to the point of the latest first-cast mesh hit, measured at that
	/// moment.
	/// </summary>
	public float tdist;
	/// <summary>
	/// Updated only once CEL is set, so it stays 0 until the first mesh hit.
	/// </summary>
	public float bdist;
	public Vector3 sPos;
	
	
	void Start () 
	{
	}


	void Update () 
	{

		if(CEL != null)
		{
			// E.g. starting at z 0 and now at z 12 gives bdist 12; with tdist 15 the bullet keeps
			// moving.
			bdist = Vector3.Distance(transform.position, sPos);
		}

		Ray ray = new Ray (transform.position, transform.forward);

		RaycastHit hit;
		// In later frames the first group is on layer 2, so this cast can hit the next group and
		// overwrite CEL, gertva1, tdist and dir.
		if(Physics.Raycast(ray, out hit, 200f)){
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
		// Once two groups are marked, the third cast below flies and breaks, so this one stays out.
		if(origin1 == null){
			if (Physics.Raycast(ray, out hit2, 200f) && hit2.collider.transform.GetComponent<MeshCollider>()) {
				Trigg(hit2.collider.transform);
			}
			else if(origin == null)
			{
				// Nothing breakable lies on the line, so the bullet has nothing to do.
				Destroy(gameObject);
			}
			else if(bdist < tdist)
			{
				// Local forward at 200 units per second, about 3.3 units per frame at 60 fps, so
				// the bullet can pass tdist by up to that much before it breaks.
				transform.Translate(Vector3.forward * Time.deltaTime * 200);
				Debug.Log(bdist);
			}
			else{
				Debug.Log("else");
				Instantiate(BAM, hit.point, Quaternion.LookRotation(dir));
				// gertva1 is the piece from the latest first-cast mesh hit, so the struck piece
				// itself is removed, not just scattered.
				Destroy(gertva1.gameObject);
				Destrak();
				if(origin.transform.parent.gameObject.layer == 8)
				{
					CEL.GetComponent<ListTest>().detals.Add(origin.transform.parent.gameObject);
				}
				else
				{
					CEL.GetComponent<ListTest>().kons.Add(origin.transform.parent.gameObject);
				}

				Destroy(origin.gameObject);
				// The delay lets the impact effect and debris start before the bullet is removed;
				// the bullet stops its casts at once.
				Destroy(gameObject, 1f);
				// With Update stopped, the breaking runs only once during the one-second delay.
				enabled = false;
			}
		}

		// Runs every frame whatever the block above did; a mesh hit marks the next group, then the
		// same distance check breaks origin, origin1 and origin2 together.
		if(Physics.Raycast(ray, out hit2, 200f) && hit2.collider.transform.GetComponent<MeshCollider>()){
				Trigg(hit2.collider.transform);
				
				if(bdist < tdist)
				{
					transform.Translate(Vector3.forward * Time.deltaTime * 200);
					Debug.Log(bdist);
				}
				else{
					Debug.Log("else");
					Instantiate(BAM, hit.point, Quaternion.LookRotation(dir));
					Destroy(gertva1.gameObject);
					Destrak();
					if(origin.transform.parent.gameObject.layer == 8)
					{
						CEL.GetComponent<ListTest>().detals.Add(origin.transform.parent.gameObject);
					}
					else
					{
						CEL.GetComponent<ListTest>().kons.Add(origin.transform.parent.gameObject);
					}
					if(origin1.transform.parent.gameObject.layer == 8)
					{
						CEL.GetComponent<ListTest>().detals.Add(origin1.transform.parent.gameObject);
					}
					else
					{
						CEL.GetComponent<ListTest>().kons.Add(origin1.transform.parent.gameObject);
					}
					
					if(origin2.transform.parent.gameObject.layer == 8)
					{
						CEL.GetComponent<ListTest>().detals.Add(origin2.transform.parent.gameObject);
					}
					else
					{
						CEL.GetComponent<ListTest>().kons.Add(origin2.transform.parent.gameObject);
					}
					
					Destroy(origin.gameObject);
					Destroy(origin1.gameObject);
					Destroy(origin2.gameObject);
					Destroy(gameObject, 1f);
					enabled = false;
				}
			}
			else if(origin1 != null)
			{
				// Two groups were found and the cast then reached no further mesh piece.
				if(bdist < tdist)
				{
					transform.Translate(Vector3.forward * Time.deltaTime * 200);
					Debug.Log(bdist);
				}
				else {
					Debug.Log("else");
					Instantiate(BAM, hit.point, Quaternion.LookRotation(dir));
					Destroy(gertva1.gameObject);
					Destrak();
					
					if(origin.transform.parent.gameObject.layer == 8)
					{
						CEL.GetComponent<ListTest>().detals.Add(origin.transform.parent.gameObject);
					}
					else
					{
						CEL.GetComponent<ListTest>().kons.Add(origin.transform.parent.gameObject);
					}
					if(origin1.transform.parent.gameObject.layer == 8)
					{
						CEL.GetComponent<ListTest>().detals.Add(origin1.transform.parent.gameObject);
					}
					else
					{
						CEL.GetComponent<ListTest>().kons.Add(origin1.transform.parent.gameObject);
					}
					
					Destroy(origin.gameObject);
					Destroy(origin1.gameObject);
					Destroy(gameObject, 1f);
					enabled = false;
				}
			}

	}

	/// <summary>
	/// Resets the start point and piece list before the first Update, so a re-enabled bullet
	/// measures its flight afresh.
	/// </summary>
	void OnEnable()
	{
		sPos = transform.position;
		bandosG = new List<GameObject>();
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 10);
	}



	/// <summary>
	/// Puts the hit piece's parent into the first empty slot and moves all of its MeshCollider
	/// pieces to layer 2 and into bandosG; with three slots full nothing changes.
	/// </summary>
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
			// With power 10, a piece 3 units from the bullet gets a force of 30 pointing away from
			// it.
			foreach(GameObject bandos in bandosG)
			{
				bandos.transform.parent = null;
				Vector3 coldir = bandos.transform.position - transform.position;
				bandos.transform.localScale = new Vector3(90f ,89.99997f ,89.99997f);
				if(!bandos.GetComponent<Rigidbody>())
				{
					bandos.AddComponent<Rigidbody>();
				}
				bandos.GetComponent<Rigidbody>().mass = 5;
				bandos.GetComponent<Rigidbody>().AddForce(coldir * power, ForceMode.Force) ;
			}
		}
	}
}

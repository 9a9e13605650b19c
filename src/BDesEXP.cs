/*
 * On enable, casts a ray up to 100 units forward and marks up to three parent groups of
 * MeshCollider pieces along it, then breaks them apart in the same call. Trigg moves each marked
 * group's pieces to layer 2, Unity's Ignore Raycast layer, so repeating the same cast reaches the
 * next group behind. Destrak frees the collected pieces and pushes them outward from this object.
 * The groups' parents are filed into the ListTest lists on the root of the first hit, the groups
 * are destroyed, and this object is pushed back and destroys itself on its first collision.
 */
using UnityEngine;
using System.Collections.Generic;

public class BDesEXP : MonoBehaviour
{
	/// <summary>
	/// First, second and third parent groups found by Trigg, filled in that order; a null slot
	/// means no group was stored there.
	/// </summary>
	public GameObject origin;
	public GameObject origin1;
	public GameObject origin2;
	/// <summary>
	/// Every mesh piece taken from the marked groups, recreated on each enable and read by Destrak.
	/// </summary>
	public List<GameObject> bandosG;
	public float radius;
	public float power;
	/// <summary>
	/// Vector from the hit point back to this object; it sets the effect's facing and, negated, the
	/// push on this object.
	/// </summary>
	public Vector3 dir;
	public int i;
	public Transform gertva1;
	/// <summary>
	/// Root of the first hit piece; its ListTest component receives the marked groups' parents.
	/// </summary>
	public GameObject CEL;
	public GameObject BAM;


	void Start () 
	{
	}

	void OnEnable()
	{
		// A fresh list on each enable keeps pieces from an earlier shot out of Destrak.
		bandosG = new List<GameObject>();
		Ray ray = new Ray (transform.position, transform.forward);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, 100f)){
			Debug.DrawLine(ray.origin, hit.point);              
			// Only pieces with a MeshCollider count; any other hit leaves CEL, gertva1 and dir
			// unset.
			if (hit.collider.transform.GetComponent<MeshCollider>()) {
				CEL = hit.collider.transform.root.gameObject;
				Debug.Log(CEL.name);
				gertva1 = hit.collider.transform;
				dir = transform.position - hit.point;
				Trigg(gertva1);
				// Destroy takes effect at the end of the frame, and Trigg already put the piece on
				// layer 2, so the casts below pass through it.
				Destroy(gertva1.gameObject);
			}
		}

		RaycastHit hit2;
		// The same ray again; with the first group ignored, a mesh hit here is a second group and
		// goes to origin1.
		if(Physics.Raycast(ray, out hit2, 100f) && hit2.collider.transform.GetComponent<MeshCollider>()){
			Trigg(hit2.collider.transform);
		}
		else if(origin != null)
		{

			// Runs when the second cast finds no mesh piece behind the first group (it hits nothing
			// or a plain collider); hit still holds the point from the first cast.
			Instantiate(BAM, hit.point, Quaternion.LookRotation(dir));
			Destrak();
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			gameObject.GetComponent<Rigidbody>().AddForceAtPosition(-dir * 100, hit.point, ForceMode.VelocityChange);
		// The parent's layer picks the list: detals for layer 8, kons for any other.
		if(origin.transform.parent.gameObject.layer == 8)
		{
			CEL.GetComponent<ListTest>().detals.Add(origin.transform.parent.gameObject);
		}
		else
		{
			CEL.GetComponent<ListTest>().kons.Add(origin.transform.parent.gameObject);
		}
			Destroy(origin.gameObject);

		}

		// A third cast; a mesh hit here fills origin2, and all three groups break together.
		if(Physics.Raycast(ray, out hit2, 100f) && hit2.collider.transform.GetComponent<MeshCollider>()){
			Trigg(hit2.collider.transform);

			Instantiate(BAM, hit.point, Quaternion.LookRotation(dir));
			Destrak();
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			gameObject.GetComponent<Rigidbody>().AddForceAtPosition(-dir * 100, hit.point, ForceMode.VelocityChange);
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
		}
		else if(origin1 != null)
		{
			Instantiate(BAM, hit.point, Quaternion.LookRotation(dir));
			Destrak();
			gameObject.GetComponent<Rigidbody>().isKinematic = false;
			gameObject.GetComponent<Rigidbody>().AddForceAtPosition(-dir * 100, hit.point, ForceMode.VelocityChange);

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
		}
	}


	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawRay(transform.position, transform.TransformDirection(Vector3.forward) * 10);
	}

	/// <summary>
	/// Any collision removes the object, including once its rigidbody has been made non-kinematic
	/// and pushed.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Stores the hit piece's parent in the first empty slot and collects every MeshCollider under
	/// it; with all three slots full the call does nothing.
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
				// The default Physics.Raycast mask skips layer 2, so later casts see past this
				// group.
				utn.gameObject.layer = 2;
				bandosG.Add(utn.transform.gameObject);
			}
		}
	}

	/// <summary>
	/// The force grows with distance: with power 10, a piece 3 units away gets a force of 30 along
	/// the line from this object to the piece.
	/// </summary>
	void Destrak()
	{
		if(bandosG != null)
		{
			foreach(GameObject bandos in bandosG)
			{
				// Unparenting keeps the freed child pieces from being destroyed along with their
				// group object afterwards.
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

/*
 * Breaks pieces off floors and body parts where a hard impact lands. A collision faster than 6
 * with an object that has children calls Destrak, which finds colliders within 0.05 of the first
 * contact point. A piece whose grandparent carries FloorM has its floor reported to the root's
 * ListEVO and destroyed. A piece whose grandparent carries tulo has its parent recorded in the
 * root's ListTest and its own parent destroyed. Desort first frees every sibling piece as a
 * smaller falling body.
 */
using UnityEngine;

public class POLScript : MonoBehaviour {

    public bool str = true;
	// Use this for initialization
	void Start () {
	
	}

    void OnCollisionEnter(Collision colli)
    {
        // While str is false, no collision breaks anything.
        if (colli.relativeVelocity.magnitude > 6.00f && colli.transform.childCount > 0 && str)
            Destrak(colli.contacts[0].point);
    }

    private void Destrak(Vector3 pos)
    {
        Collider[] touch = Physics.OverlapSphere(pos, 0.05f);
        foreach (Collider i in touch)
        {
            // Only pieces with a grandparent can belong to a floor or a body part.
            if (i.transform.parent && i.transform.parent.parent)
            {
                GameObject obj = null;
                if (i.gameObject.transform.parent.parent.gameObject.GetComponent<FloorM>())
                {
                    var kus = i.gameObject.transform.parent.GetComponentsInChildren<MeshCollider>();
                    // This is found before Desort, which unparents i and would cut it off from its
                    // FloorM.
                    obj = i.gameObject.GetComponentInParent<FloorM>().gameObject;
                    Desort(kus);
                    obj.transform.root.gameObject.GetComponent<ListEVO>().Demol(obj);
                    // Desort has already unparented the pieces, so destroying the floor leaves
                    // them in the scene.
                    Destroy(obj.gameObject);

                }
                else if (i.gameObject.transform.parent.parent.GetComponent<tulo>())
                {
                    var kus = i.gameObject.transform.parent.GetComponentsInChildren<MeshCollider>();
                    obj = i.gameObject.transform.parent.gameObject;
                    Desort(kus);
                    // A parent on layer 8 goes to detals, and any other parent goes to kons.
                    if (obj.transform.parent.gameObject.layer == 8)
                    {
                        obj.transform.root.GetComponent<ListTest>().detals.Add(obj.transform.parent.gameObject);
                        Destroy(obj.gameObject);
                    }
                    else
                    {
                        obj.transform.root.GetComponent<ListTest>().kons.Add(obj.transform.parent.gameObject);
                        Destroy(obj.gameObject);
                    }
                }

            }
        }
    }
    private void Desort(MeshCollider[] des)
    {
        foreach (MeshCollider kus in des)
        {
            kus.transform.parent = null;
            // Layer 2 is Unity's built-in Ignore Raycast layer.
            kus.gameObject.layer = 2;
            // Each axis shrinks to 90 percent, so a scale of 1 becomes 0.9.
            kus.transform.localScale = new Vector3(kus.transform.localScale.x * 0.90f,
                kus.transform.localScale.y * 0.90f, kus.transform.localScale.z * 0.90f);
            // A piece that already has a Rigidbody keeps it and its mass.
            if (!kus.attachedRigidbody)
            {
                kus.gameObject.AddComponent<Rigidbody>();
                kus.gameObject.GetComponent<Rigidbody>().mass = 5.00f;
            }
        }
    }
}

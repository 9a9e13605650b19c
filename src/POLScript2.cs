/*
 * Knocks pieces loose at an impact faster than 3 against an object that has children. Destrak
 * finds colliders within 0.05 of the first contact point. For each one that has a parent and whose
 * root carries a ListEVO, it passes every collider under that parent to Desort. Each piece drops
 * its parent, moves to the Ignore Raycast layer, turns on its SoundTest and gains a Rigidbody of
 * mass 5 if it has none.
 */
using UnityEngine;

public class POLScript2 : MonoBehaviour {

    public bool str = true;
	// Use this for initialization
	void Start () {
	
	}

    void OnCollisionEnter(Collision colli)
    {
        if (colli.relativeVelocity.magnitude > 3.00f && colli.transform.childCount > 0 && str)
            Destrak(colli.contacts[0].point);
    }

    private void Destrak(Vector3 pos)
    {
        Collider[] touch = Physics.OverlapSphere(pos, 0.05f);
        foreach (Collider i in touch)
        {
            if (i.transform.parent)
            {
                if (i.gameObject.transform.root.gameObject.GetComponent<ListEVO>())
                {
                    // This list includes the parent's own colliders as well as those of its
                    // children.
                    var kus = i.gameObject.transform.parent.GetComponentsInChildren<Collider>();
                    Desort(kus);
                }

            }
        }
    }
    private void Desort(Collider[] des)
    {
        foreach (Collider kus in des)
        {
            if(kus.gameObject.GetComponent<SphereCollider>())
            {
                // A piece with a SphereCollider must also carry a MeshCollider, which takes over
                // as its shape.
                kus.gameObject.GetComponent<MeshCollider>().enabled = true;
                // Destroy takes effect at the end of the frame, so the sphere still exists for the
                // rest of this loop.
                Destroy(kus.gameObject.GetComponent<SphereCollider>());
                kus.transform.parent = null;
                kus.gameObject.layer = 2;
                // Every piece needs a SoundTest, whose OnEnable then caches its AudioSource.
                kus.gameObject.GetComponent<SoundTest>().enabled = true;
                if (!kus.attachedRigidbody)
                {
                    kus.gameObject.AddComponent<Rigidbody>();
                    // The body sleeps once its mass-normalized kinetic energy drops below 0.9.
                    kus.gameObject.GetComponent<Rigidbody>().sleepThreshold = 0.9f;
                    kus.gameObject.GetComponent<Rigidbody>().mass = 5.00f;
                }
            }
            else
            {
                kus.transform.parent = null;
                kus.gameObject.layer = 2;
                kus.gameObject.GetComponent<SoundTest>().enabled = true;
                if (!kus.attachedRigidbody)
                {
                    kus.gameObject.AddComponent<Rigidbody>();
                    kus.gameObject.GetComponent<Rigidbody>().sleepThreshold = 0.9f;
                    kus.gameObject.GetComponent<Rigidbody>().mass = 5.00f;
                }
            }

        }
    }
}

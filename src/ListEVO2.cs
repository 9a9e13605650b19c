/*
 * Tracks the FloorM floors under this body. When Demol finds a floor past its koms limit, it
 * shatters that floor's MeshCollider pieces, moves every floor numbered above it into a new
 * Rigidbody with its own ListEVO2, and recomputes this body's center of mass from its
 * MeshColliders. Floor names must parse as integers.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListEVO2 : MonoBehaviour {

    public List <FloorM> gmo = new List <FloorM>();
    public int i;

    void OnEnable () {
        gmo.AddRange(gameObject.GetComponentsInChildren <FloorM>());
    }

    public void Demol (GameObject floor) {
        // A floor collapses at half its koms plus one children or fewer. With koms 8 that means 5
        // or fewer; otherwise Demol does nothing at all.
        if (floor.transform.childCount <= floor.GetComponent<FloorM>().koms / 2f + 1f) {
            Razval(floor);
            // Here the floor's own name is the split number, not its parent's.
            i = int.Parse(floor.name);
            List <FloorM> temp = new List <FloorM>();
            // A copy is looped so that gmo can be edited during the loop.
            temp.AddRange(gmo);
            GameObject des = new GameObject();
            des.transform.position = transform.position;
            foreach(FloorM f in temp) {
                if (f != null && int.Parse(f.name) > i) {
                    f.transform.SetParent(des.transform);
                    gmo.Remove(f);
                    gmo.Remove(floor.GetComponent<FloorM>());
                }
            }
            Destroy(floor);
            if (des.transform.childCount > 0) {
                // The new body gets its own ListEVO2, which collects the FloorM floors it now holds.
                des.AddComponent<ListEVO2>();
                des.AddComponent<Rigidbody>();
                // Each moved floor adds 20 mass, so four floors give 80.
                des.GetComponent<Rigidbody>().mass = des.transform.childCount * 20;   
                CenterofMass(gameObject);
            } else {Destroy(des);}
        }
    }
    /// <summary>
    /// Each MeshCollider piece is detached onto layer 2, shrunk to 90 percent and given a 5-mass
    /// Rigidbody.
    /// </summary>
    private void Razval (GameObject flor) {
        MeshCollider[] mc = flor.GetComponentsInChildren<MeshCollider>();
        for (int l = 0; l < mc.Length; l++) {
            mc[l].gameObject.layer = 2;
            mc[l].transform.parent = null;
            mc[l].transform.localScale = new Vector3(mc[l].transform.localScale.x * 0.9f, mc[l].transform.localScale.y * 0.9f, mc[l].transform.localScale.z * 0.9f);
            mc[l].gameObject.AddComponent <Rigidbody>();
            mc[l].gameObject.GetComponent<Rigidbody>().mass = 5;
        }
    }

    /// <summary>
    /// The center of mass is the average world position of the MeshColliders under gO, made local
    /// by parenting a temporary transform. gO needs a Rigidbody whenever it has any MeshColliders.
    /// </summary>
    public void CenterofMass (GameObject gO) {
        MeshCollider[] sc = gO.GetComponentsInChildren<MeshCollider>();
        float an = sc.Length;
        if (an > 0) {
            Transform cm = new GameObject().transform;
            cm.position = new Vector3(0,0,0);
            for (int l = 0; l < sc.Length; l++) {
                cm.position += sc[l].transform.position;
            }
            cm.position /= an;
            cm.SetParent(gO.transform);
            Vector3 Rp = cm.localPosition;
            Destroy(cm.gameObject);
            gO.GetComponent<Rigidbody>().centerOfMass = Rp;
        }
    }
}

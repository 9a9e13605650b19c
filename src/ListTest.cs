/*
 * Watches its parts every frame and splits the object it sits on into separate physics bodies as
 * they break. A part in detals on layer 8 with two or fewer children is shattered into loose
 * pieces. The numbered tulo parts on one side of it then move into a new Rigidbody object, which
 * gets its own ListTest, a sound and an entry in the TCamUI list. Connectors in kons split arm and
 * leg chains the same way, and the limbs in RHRoot.RH, llg and RLg are torn off whole at set
 * values of i. Names are parsed as integers throughout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class ListTest : MonoBehaviour {

    /// <summary>
    /// i holds the number of the last part shattered from detals, and it also decides which limbs
    /// break off. x and y hold the split points for arm and leg chains.
    /// </summary>
    public int i, x, y;
    /// <summary>
    /// detals and kons are only read and trimmed here, while gmo is filled from child tulo
    /// components in OnEnable.
    /// </summary>
    public List <GameObject> detals = new List<GameObject>();
    public List <GameObject> kons = new List<GameObject>();
    public List <tulo> gmo = new List <tulo>();
    public GameObject llg, RLg;
    public bool nogiEst, visCenterOM, reCenter;
    /// <summary>
    /// trash carries one entry out of each loop so it can be removed afterwards, because removing
    /// during a foreach throws. It keeps its value between frames.
    /// </summary>
    private GameObject trash;
    public Transform Cams;
    public AudioClip clip;
    public AudioMixerGroup amg;

    void OnEnable () {
        // The main camera must have a parent. New bodies are registered with the TCamUI on that
        // parent.
        Cams = Camera.main.transform.parent.transform;
        gmo.AddRange(gameObject.GetComponentsInChildren<tulo>());
    }

    void Update () {
        // Once no MeshCollider is left anywhere under this object, the emptied object deletes
        // itself.
        if (!gameObject.GetComponentInChildren <MeshCollider>()) {
            Destroy(gameObject);
        }

        if (reCenter == true) {
            CenterofMass(gameObject);
        }

        if (visCenterOM == true) {
            COM();
        }
        if (detals != null) {
            foreach(GameObject g in detals){
                if (g != null && g.gameObject.layer == 8) {
                    // A part is shattered once it has two or fewer children. Parts with more
                    // children are noted in trash instead.
                    if (g.transform.childCount <= 2) {
                        // Skipping a part whose number equals i keeps the same number from being
                        // split twice in a row.
                        if (i != int.Parse(g.gameObject.name)) {
                            Razval(g);
                            i = int.Parse(g.gameObject.name);
                            List <tulo> temp = new List <tulo>();
                            temp.AddRange(gmo);
                            GameObject des = new GameObject();
                            des.transform.position = transform.position;
                            foreach(tulo f in temp){
                                // tulo parts tagged fl with a lower number than the shattered part
                                // go to the new body. For example, shattering part 5 moves fl
                                // parts 1 to 4.
                                if(f != null && f.gameObject.tag == "fl" && int.Parse (f.gameObject.name) < i){
                                    f.transform.SetParent(des.transform);
                                    gmo.Remove(f);
                                    gmo.Remove(g.GetComponent<tulo>());
                                }
                                // From an i of 6 upward, every tulo part tagged neither nogi nor
                                // fl also goes, whatever its number.
                                if(f != null && f.gameObject.tag != "nogi" && f.gameObject.tag != "fl" && i >= 6){
                                    f.transform.SetParent(des.transform);
                                    gmo.Remove(f);
                                    gmo.Remove(g.GetComponent<tulo>());
                                }
                            }
                            Destroy(g);
                            if (des.transform.childCount > 0) {
                                des.AddComponent<Rigidbody>();
                                // Each moved part adds 20 mass, so three parts give 60.
                                des.GetComponent<Rigidbody>().mass = des.transform.childCount * 20;   
                                // The new ListTest collects the tulo parts now under des when it
                                // is enabled.
                                des.AddComponent<ListTest>();
                                AddSound(des);
                                des.GetComponent<SoundTest>().enabled = true;
                                Cams.GetComponent<TCamUI>().ListofDes.Add(des);
                                // This body's center of mass is recomputed because it has lost
                                // parts.
                                CenterofMass(gameObject);
                            } else {Destroy(des.gameObject);}
                        }
                    } else {
                        trash = g;
                    }
                }
            }
            // Only the last over-limit part noted in trash is removed, one per frame. Removing a
            // value that is not in the list changes nothing.
            detals.Remove(trash);
        }
        // When this body's root is RHRoot.root and i is 4 or 5, the object in RHRoot.RH is torn
        // off. Once it has a Rigidbody, RukiNogi skips it on later frames.
        if (transform.root.gameObject == RHRoot.root) {
            if (i == 4 || i == 5) {
                RukiNogi(RHRoot.RH);
            }

        }
        // At an i of 12, each leg that still has a parent is torn off.
        if(i == 12){
            if (llg.transform.parent != null) {
                RukiNogi(llg);
            }
            if (RLg.transform.parent != null) {
                RukiNogi(RLg);
            }
        }

        if (kons != null) {
            foreach(GameObject kon in kons) {
                if(kon != null) {
                    // Every non-null connector is noted in trash, so after the loop only the last
                    // one is removed from kons.
                    trash = kon;
                    if (kon.transform.parent.gameObject.tag == "ryka") {
                        ruka[] listRuka = kon.transform.parent.gameObject.GetComponentsInChildren<ruka>();
                        foreach(ruka ruk in listRuka) {
                            // x becomes the number of the last childless ruka in array order. For
                            // parts 1 to 5 with part 3 empty, x is 3.
                            if(ruk.transform.childCount == 0) {
                            x = int.Parse(ruk.gameObject.name);
                            }
                        }

                        GameObject des = new GameObject();
                        des.transform.position = transform.position;
                        des.tag = "ryka";
                        foreach(ruka ruk in listRuka) {
                            // Parts numbered above x that still have children move to the new
                            // body, so with x of 3, parts 4 and 5 go.
                            if (int.Parse(ruk.gameObject.name) > x && ruk.transform.childCount != 0) {
                                ruk.transform.SetParent(des.transform);
                            }
                        }
                        Destroy(kon);
                        if(des.transform.childCount > 0){
                            des.AddComponent<Rigidbody>();
                            // Arm pieces weigh 5 per part.
                            des.GetComponent<Rigidbody>().mass = des.transform.childCount * 5;
                            des.AddComponent<ListTest>();
                            AddSound(des);
                            des.GetComponent<SoundTest>().enabled = true;
                            Cams.GetComponent<TCamUI>().ListofDes.Add(des);
                            CenterofMass(gameObject);
                        } else {
                            Destroy(des);
                        }
                    } else if(kon.transform.parent.gameObject.tag == "nogi") {
                        if (kon.transform.parent.gameObject.name == "LLeg") {
                            // For legs the split point is the connector's own number, and the
                            // connector itself is not destroyed in this branch.
                            y = int.Parse(kon.transform.gameObject.name);
                            noga[] listN = kon.transform.parent.gameObject.GetComponentsInChildren<noga>();
                            GameObject des = new GameObject();
                            des.transform.position = transform.position;
                            foreach(noga nogx in listN) {
                                if (int.Parse(nogx.transform.gameObject.name) > y) {
                                    nogx.transform.SetParent(des.transform);
                                }
                            }
                            if(des.transform.childCount > 0){
                                des.AddComponent<Rigidbody>();
                                // A new leg piece stays kinematic if this body was kinematic. This
                                // body is then made non-kinematic so physics moves it again.
                                if(gameObject.GetComponent<Rigidbody>().isKinematic){
                                    des.GetComponent<Rigidbody>().isKinematic = true;
                                }
                                des.GetComponent<Rigidbody>().mass = des.transform.childCount * 5;
                                des.AddComponent<ListTest>();
                                AddSound(des);
                                des.GetComponent<SoundTest>().enabled = true;
                                Cams.GetComponent<TCamUI>().ListofDes.Add(des);
                                CenterofMass(gameObject);
                                gameObject.GetComponent<Rigidbody>().isKinematic = false;
                            } else {
                                Destroy(des);
                            }
                        } else if (kon.transform.parent.gameObject.name == "RLeg") {
                            // This does the same as the LLeg branch, for the right leg.
                            y = int.Parse(kon.transform.gameObject.name);
                            noga[] listN = kon.transform.parent.gameObject.GetComponentsInChildren<noga>();
                            GameObject des = new GameObject();
                            des.transform.position = transform.position;
                            foreach(noga nogx in listN) {
                                if (int.Parse(nogx.transform.gameObject.name) > y) {
                                    nogx.transform.SetParent(des.transform);
                                }
                            }
                            if(des.transform.childCount > 0){
                                des.AddComponent<Rigidbody>();
                                if(gameObject.GetComponent<Rigidbody>().isKinematic){
                                    des.GetComponent<Rigidbody>().isKinematic = true;
                                }
                                des.GetComponent<Rigidbody>().mass = des.transform.childCount * 5;
                                des.AddComponent<ListTest>();
                                AddSound(des);
                                des.GetComponent<SoundTest>().enabled = true;
                                Cams.GetComponent<TCamUI>().ListofDes.Add(des);
                                CenterofMass(gameObject);
                                gameObject.GetComponent<Rigidbody>().isKinematic = false;
                            } else {
                                Destroy(des);
                            }
                        }
                    }
                }
            }
            kons.Remove(trash);
        }
    }

    /// <summary>
    /// Each MeshCollider object under the part becomes a loose 5-mass body on layer 2, the built-in
    /// Ignore Raycast layer.
    /// </summary>
    private void Razval (GameObject floor) {
        MeshCollider[] mc = floor.GetComponentsInChildren<MeshCollider>();
        for (int l = 0; l < mc.Length; l++) {
            mc[l].gameObject.layer = 2;
            mc[l].transform.parent = null;
            mc[l].GetComponent<MeshCollider>().enabled = false;
            mc[l].GetComponent<MeshCollider>().enabled = true;
            mc[l].gameObject.AddComponent <Rigidbody>();
            mc[l].gameObject.GetComponent<Rigidbody>().mass = 5;
        }
    }

    /// <summary>
    /// Detaches a limb whole and makes it its own body, with 20 mass per child, a ListTest, a sound
    /// and a TCamUI entry. A limb that already has a Rigidbody is left as it is.
    /// </summary>
    private void RukiNogi (GameObject RK) {
        if (!RK.GetComponent<Rigidbody>()) {
            RK.transform.parent = null;
            RK.AddComponent<Rigidbody>();
            RK.GetComponent<Rigidbody>().mass = RK.transform.childCount * 20;
            RK.AddComponent<ListTest>();
            AddSound(RK);
            RK.GetComponent<SoundTest>().enabled = true;
            Cams.GetComponent<TCamUI>().ListofDes.Add(RK);
            if(RK.GetComponent<tulo>()){
                Destroy(RK.GetComponent<tulo>());
            }
        }
    }

    /// <summary>
    /// Averages the world positions of all MeshColliders under gO and stores that point, in gO's
    /// local space, as its Rigidbody center of mass. Pieces at (0,0,0) and (2,0,4) give (1,0,2)
    /// before conversion.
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
            // Parenting keeps the world position, so localPosition is the average as seen from gO.
            cm.SetParent(gO.transform);
            Vector3 Rp = cm.localPosition;
            Destroy(cm.gameObject);
            gO.GetComponent<Rigidbody>().centerOfMass = Rp;
        }
        // The flag is cleared even when there are no colliders, so each reCenter request runs only
        // once.
        reCenter = false;
    }

    /// <summary>
    /// Places a small cube with its collider disabled at the current center of mass, as a child,
    /// once per visCenterOM request.
    /// </summary>
    private void COM () {
        GameObject marker = GameObject.CreatePrimitive(PrimitiveType.Cube);
        marker.GetComponent<BoxCollider>().enabled = false;
        marker.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        marker.transform.SetParent(gameObject.transform);
        marker.transform.localPosition = gameObject.GetComponent<Rigidbody>().centerOfMass;
        visCenterOM = false;
    }

    /// <summary>
    /// Gives a new body one quiet, fully 3D AudioSource with clip and a disabled SoundTest. Every
    /// caller here enables SoundTest right afterwards.
    /// </summary>
    private void AddSound (GameObject gms) {
        gms.AddComponent<AudioSource>();
        gms.GetComponent<AudioSource>().clip = clip;
        gms.GetComponent<AudioSource>().outputAudioMixerGroup = amg;
        gms.GetComponent<AudioSource>().playOnAwake = false;
        gms.GetComponent<AudioSource>().volume = 0.15f;
        gms.GetComponent<AudioSource>().spatialBlend = 1;
        gms.AddComponent<SoundTest>().enabled = false;
    }
}

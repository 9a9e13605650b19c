/*
 * Keeps a list of the GFL floors under this body and collapses one when Demol finds it has lost
 * enough pieces. The floor's parent is broken into loose pieces, and every GFL numbered above it
 * moves into a new body with its own ListEVO, sounds and mass. This body's center of mass is then
 * recomputed from its remaining SphereColliders. GFL objects and floor parents need integer names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class ListEVO : MonoBehaviour {

    public int i;
    /// <summary>
    /// OnEnable appends to this list without clearing it, so each enable adds the children again.
    /// </summary>
    public List<GFL> gmo = new List <GFL> ();
    public AudioClip clip;
    public AudioSource AuSo;
    public AudioMixerGroup amg;

    void OnEnable () {
        gmo.AddRange(gameObject.GetComponentsInChildren<GFL>());
    }

    public void Demol (GameObject floor) {
        // A floor collapses when it has at most half its koms plus one children. With koms 10 the
        // limit is 6, so 6 children collapse it and 7 do not.
        if (floor.transform.childCount <= floor.GetComponent<FloorM>().koms / 2f + 1f) {
            if (!AuSo.isPlaying) {
                AuSo.Play();
            }
            Razval(floor.transform.parent.gameObject);
            i = int.Parse(floor.transform.parent.gameObject.name);
            // gmo is looped through a copy, because removing items from a list inside its own
            // foreach throws.
            List <GFL> temp = new List <GFL>();
            temp.AddRange(gmo);
            GameObject des = new GameObject();
            des.transform.position = transform.position;
            foreach(GFL f in temp) {
                // Every GFL numbered above i moves to the new body. With i of 3, floors 4 and up
                // go.
                if (f != null && int.Parse(f.name) > i) {
                    f.transform.SetParent(des.transform);
                    gmo.Remove(f);
                    gmo.Remove(floor.GetComponent<GFL>());
                }
            }
            Destroy(floor.transform.parent.gameObject);
            if (des.transform.childCount > 0) {
                // ListEVO must be added before AddSound, which writes into that new component's
                // AuSo.
                des.AddComponent<ListEVO>();
                AddSound(des);
                des.GetComponent<SoundTest>().enabled = true;
                des.AddComponent<Rigidbody>();
                // Each moved floor adds 200 mass, so three floors give 600.
                des.GetComponent<Rigidbody>().mass = des.transform.childCount * 200;   
                CenterofMass(gameObject);
            } else {Destroy(des);}
        } else {
            CenterofMass(gameObject);
        }
    }

    /// <summary>
    /// Every collider under flor is detached, put on layer 2 (the built-in Ignore Raycast layer)
    /// and given a 5-mass Rigidbody. Pieces with a MeshCollider also switch it on, lose their
    /// SphereCollider and shrink to 90 percent.
    /// </summary>
    public void Razval (GameObject flor) {
        Collider[] mc = flor.GetComponentsInChildren<Collider>();
        for (int l = 0; l < mc.Length; l++) {
            mc[l].gameObject.layer = 2;
            mc[l].transform.parent = null;
            if (mc[l].gameObject.GetComponent<MeshCollider>()) {
                mc[l].gameObject.GetComponent<MeshCollider>().enabled = true;
                Destroy(mc[l].gameObject.GetComponent<SphereCollider>());
                mc[l].transform.localScale = new Vector3(mc[l].transform.localScale.x * 0.9f, mc[l].transform.localScale.y * 0.9f, mc[l].transform.localScale.z * 0.9f);
                if (!mc[l].attachedRigidbody) {
                    mc[l].gameObject.AddComponent <Rigidbody>();
                }
                // A high sleep threshold lets settled pieces go to sleep sooner.
                mc[l].gameObject.GetComponent<Rigidbody>().sleepThreshold = 0.9f;
                mc[l].gameObject.GetComponent<Rigidbody>().mass = 5;
            } else {
                if (!mc[l].attachedRigidbody) {
                    mc[l].gameObject.AddComponent<Rigidbody>();
                }
                mc[l].gameObject.GetComponent<Rigidbody>().sleepThreshold = 0.9f;
                mc[l].gameObject.GetComponent<Rigidbody>().mass = 5;
            }
        }
    }

    /// <summary>
    /// Averages the world positions of the SphereColliders under gO, turns that point into gO's
    /// local space and uses it as the Rigidbody center of mass. With no SphereColliders it does
    /// nothing.
    /// </summary>
    public void CenterofMass (GameObject gO) {
        SphereCollider[] sc = gO.GetComponentsInChildren<SphereCollider>();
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

    /// <summary>
    /// Adds two 3D AudioSources. One gets clip and a disabled SoundTest; the other becomes the new
    /// ListEVO's AuSo with this AuSo's clip, which Demol plays.
    /// </summary>
    public void AddSound (GameObject gms) {
        gms.AddComponent<AudioSource>();
        gms.GetComponent<AudioSource>().clip = clip;
        gms.GetComponent<AudioSource>().outputAudioMixerGroup = amg;
        gms.GetComponent<AudioSource>().playOnAwake = false;
        gms.GetComponent<AudioSource>().volume = 0.8f;
        gms.GetComponent<AudioSource>().spatialBlend = 1;
        gms.AddComponent<SoundTest>().enabled = false;
        gms.GetComponent<ListEVO>().AuSo = gms.AddComponent<AudioSource>();
        gms.GetComponent<ListEVO>().AuSo.clip = AuSo.clip;
        gms.GetComponent<ListEVO>().AuSo.outputAudioMixerGroup = amg;
        gms.GetComponent<ListEVO>().AuSo.playOnAwake = false;
        gms.GetComponent<ListEVO>().AuSo.volume = 0.8f;
        gms.GetComponent<ListEVO>().AuSo.spatialBlend = 1;
    }
}

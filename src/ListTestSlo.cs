/*
 * Breaks a composite body apart at runtime while the shared SloMo flag is set. Each frame it takes
 * pieces queued in detals and kons, detaches the children whose numeric names fall past the broken
 * piece, and regroups them under new GameObjects that get their own Rigidbody and ListTest. Piece
 * order rests on names parsed as integers. The last broken number, kept in i, also decides when
 * arm and leg objects are cut loose. After each split, CenterofMass recomputes this body's center
 * from its remaining SphereColliders.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ListTestSlo : MonoBehaviour
{
    /// <summary>
    /// Static, so one flag is shared by every instance; any instance whose two lists are both empty
    /// turns it off for all of them.
    /// </summary>
    public static bool SloMo;
    /// <summary>
    /// Pieces to break while SloMo is on; entries leave the list only through trash or when they
    /// become null.
    /// </summary>
    public List<GameObject> detals = new List<GameObject>();
    /// <summary>
    /// Joint pieces of arms and legs; the last non-null entry seen in a processed frame is cut and
    /// then removed.
    /// </summary>
    public List<GameObject> kons = new List<GameObject>();
    /// <summary>
    /// Entries are removed as their objects move into a broken-off group, so later breaks only
    /// consider what is still attached.
    /// </summary>
    public List<tulo> gmo = new List<tulo>();
    /// <summary>
    /// Number of the piece broken most recently; it blocks breaking the same number twice and gates
    /// the arm and leg detachments in Update.
    /// </summary>
    public int i;
    /// <summary>
    /// Cut point for an arm, taken from a childless ruka's name.
    /// </summary>
    public int x;
    /// <summary>
    /// Cut point for a leg, taken from the cut item's name.
    /// </summary>
    public int y;
    public GameObject llg;
    public GameObject RLg;
    public bool nogiEst;
    public bool visCenterOM;
    public bool reCenter;
    /// <summary>
    /// Carries one item out of a foreach so it can be removed from its list after the loop.
    /// </summary>
    private GameObject trash;

    private void OnEnable()
    {
        // Runs on every enable and appends the tulo components found under this object, active
        // ones only by default.
        gmo.AddRange(gameObject.GetComponentsInChildren<tulo>());
    }
    void Update()
    {
        // Once no SphereCollider remains under this object, the body is destroyed; Destroy takes
        // effect at the end of the frame, so the rest of Update still runs.
        if (!gameObject.GetComponentInChildren<SphereCollider>())
        {
            Destroy(gameObject);
        }
        if (detals.Count == 0 && kons.Count == 0)
        {
            SloMo = false;
        }
        if (reCenter)
        {
            // One-shot, because CenterofMass clears reCenter itself.
            CenterofMass(gameObject);
        }
        if (visCenterOM)
        {
            COM();
        }

        if (detals != null && SloMo)
        {
            foreach (GameObject item in detals)
            {
                if (item != null && item.gameObject.layer == 8)
                {
                    // Only pieces with at most two children are broken; larger ones go to trash
                    // for removal instead.
                    if (item.transform.childCount <= 2)
                    {
                        // Names must parse as integers, or Int32.Parse throws; a piece with the
                        // same number as the last break is skipped and stays in the list.
                        if (i != Int32.Parse(item.gameObject.name))
                        {
                            Razval(item);
                            i = Int32.Parse(item.gameObject.name);
                            // A copy is iterated because gmo is edited inside the loop, and
                            // changing the list being enumerated would throw.
                            List<tulo> CHL = new List<tulo>();
                            CHL.AddRange(gmo);
                            GameObject NewRag = new GameObject();
                            foreach (tulo TL in CHL)
                            {
                                if (TL != null && TL.gameObject.tag == "fl")
                                {
                                    // For example, breaking piece 7 moves every "fl" piece
                                    // numbered below 7 into NewRag, and because i is at least 6,
                                    // also every piece tagged neither "nogi" nor "fl".
                                    if (Int32.Parse(TL.gameObject.name) < i)
                                    {
                                        TL.transform.SetParent(NewRag.transform);
                                        gmo.Remove(TL);
                                        gmo.Remove(item.GetComponent<tulo>());
                                    }
                                }
                                if (TL != null && TL.gameObject.tag != "nogi" && TL.gameObject.tag != "fl" && i >= 6)
                                {
                                    TL.transform.SetParent(NewRag.transform);
                                    gmo.Remove(TL);
                                    gmo.Remove(item.GetComponent<tulo>());
                                }
                            }
                            Destroy(item);
                            if (NewRag.transform.childCount > 0)
                            {
                                NewRag.AddComponent<Rigidbody>();
                                // Mass scales with group size: four moved pieces give a mass of
                                // 80.
                                NewRag.GetComponent<Rigidbody>().mass = NewRag.transform.childCount * 20;
                                NewRag.AddComponent<ListTest>();
                                // This body has lost pieces, so its center of mass is recomputed
                                // from what remains.
                                CenterofMass(gameObject);
                            }
                            else
                            {
                                // Nothing matched, so the empty holder is discarded.
                                Destroy(NewRag.gameObject);
                            }
                        }
                    }
                    else
                    {
                        trash = item;
                    }
                }
            }
            // Only one stored item is removed each frame, because a foreach cannot change its own
            // list; segments broken and destroyed on an earlier frame are dropped too.
            detals.Remove(trash);
            detals.RemoveAll(item => item == null);
        }

        // When this body's root is the one held by RHRoot and the last break was piece 4 or 5,
        // RHRoot.RH is detached.
        if (transform.root.gameObject == RHRoot.root)
        {
            if (i == 4 || i == 5)
            {
                RukiNogi(RHRoot.RH);
            }
        }
        // After piece 12 breaks, both leg objects are detached; RukiNogi clears their parent, so
        // these checks stop repeat calls on later frames.
        if (i == 12)
        {
            if (llg.transform.parent != null)
            {
                RukiNogi(llg);
            }
            if (RLg.transform.parent != null)
            {
                RukiNogi(RLg);
            }
        }

        if (kons != null && SloMo)
        {
            foreach (GameObject item in kons)
            {
                if (item != null)
                {
                    // Every non-null entry overwrites trash, so only the last one is removed after
                    // the loop.
                    trash = item;
                    if (item.transform.parent.gameObject.tag == "ryka")
                    {
                        ruka[] r = item.transform.parent.gameObject.GetComponentsInChildren<ruka>();
                        foreach (ruka rr in r)
                        {
                            // x ends as the number of the last childless ruka in the array; for
                            // rukas 1, 2 and 3 where only 2 has no children, x is 2.
                            if (rr.transform.childCount == 0)
                            {
                                x = Int32.Parse(rr.gameObject.name);
                            }
                        }
                        GameObject RRyka = new GameObject();
                        RRyka.tag = "ryka";
                        foreach (ruka rr in r)
                        {
                            // Only pieces past the cut that still have children move; with x = 2,
                            // piece 3 moves if it has a child.
                            if (Int32.Parse(rr.gameObject.name) > x && rr.transform.childCount != 0)
                            {
                                rr.transform.SetParent(RRyka.transform);
                            }
                        }
                        if (RRyka.transform.childCount > 0)
                        {
                            RRyka.AddComponent<Rigidbody>();
                            RRyka.GetComponent<Rigidbody>().mass = RRyka.transform.childCount * 5;
                            RRyka.AddComponent<ListTest>();
                            CenterofMass(gameObject);
                        }
                        else
                        {
                            Destroy(RRyka);
                        }
                    }
                    else if (item.transform.parent.gameObject.tag == "nogi")
                    {
                        if (item.transform.parent.gameObject.name == "LLeg")
                        {
                            // The cut point is the item's own number; every noga under the same
                            // leg with a higher number moves to the new group.
                            y = Int32.Parse(item.transform.gameObject.name);
                            noga[] r = item.transform.parent.gameObject.GetComponentsInChildren<noga>();
                            GameObject RNoga = new GameObject();
                            foreach (noga rr in r)
                            {
                                if (Int32.Parse(rr.transform.gameObject.name) > y)
                                {
                                    rr.transform.SetParent(RNoga.transform);
                                }
                            }
                            if (RNoga.transform.childCount > 0)
                            {
                                RNoga.AddComponent<Rigidbody>();
                                // The new group copies this body's kinematic state before this
                                // body is made non-kinematic below, so these two steps must stay
                                // in this order.
                                if (gameObject.GetComponent<Rigidbody>().isKinematic)
                                {
                                    RNoga.GetComponent<Rigidbody>().isKinematic = true;
                                }
                                RNoga.GetComponent<Rigidbody>().mass = RNoga.transform.childCount * 5;
                                RNoga.AddComponent<ListTest>();
                                CenterofMass(gameObject);
                                if (gameObject.GetComponent<Rigidbody>().isKinematic == true)
                                {
                                    gameObject.GetComponent<Rigidbody>().isKinematic = false;
                                }
                            }
                            else
                            {
                                Destroy(RNoga);
                            }
                        }
                        else if (item.transform.parent.gameObject.name == "RLeg")
                        {
                            // Same steps as the LLeg branch, applied to the leg object named RLeg.
                            y = Int32.Parse(item.transform.gameObject.name);
                            noga[] r = item.transform.parent.gameObject.GetComponentsInChildren<noga>();
                            GameObject RNoga = new GameObject();
                            foreach (noga rr in r)
                            {
                                if (Int32.Parse(rr.transform.gameObject.name) > y)
                                {
                                    rr.transform.SetParent(RNoga.transform);
                                }
                            }
                            if (RNoga.transform.childCount > 0)
                            {
                                RNoga.AddComponent<Rigidbody>();
                                if (gameObject.GetComponent<Rigidbody>().isKinematic)
                                {
                                    RNoga.GetComponent<Rigidbody>().isKinematic = true;
                                }
                                RNoga.GetComponent<Rigidbody>().mass = RNoga.transform.childCount * 5;
                                RNoga.AddComponent<ListTest>();
                                CenterofMass(gameObject);
                                if (gameObject.GetComponent<Rigidbody>().isKinematic == true)
                                {
                                    gameObject.GetComponent<Rigidbody>().isKinematic = false;
                                }
                            }
                            else
                            {
                                Destroy(RNoga);
                            }
                        }
                    }
                }
            }
            // Remove drops the first matching entry; if every entry was null, trash still holds an
            // item from an earlier step.
            kons.Remove(trash);
        }
    }

    /// <summary>
    /// Turns a piece into loose fragments: each child with a SphereCollider is moved to layer 2 and
    /// detached to the scene root. It is then switched from its SphereCollider to its MeshCollider
    /// and given its own Rigidbody of mass 5, so each such child is expected to carry a
    /// MeshCollider too.
    /// </summary>
    private void Razval(GameObject floor)
    {
        SphereCollider[] tulotoche = floor.GetComponentsInChildren<SphereCollider>();
        foreach (SphereCollider SC in tulotoche)
        {
            SC.gameObject.layer = 2;
            SC.transform.parent = null;
            SC.GetComponent<SphereCollider>().enabled = false;
            SC.GetComponent<MeshCollider>().enabled = true;
            SC.gameObject.AddComponent<Rigidbody>();
            SC.gameObject.GetComponent<Rigidbody>().mass = 5;
        }
    }
    /// <summary>
    /// Makes RK an independent body: parentless, with a Rigidbody of 20 per child, a ListTest and
    /// no tulo. The Rigidbody check turns repeat calls into no-ops, so Update can call it every
    /// frame while i stays 4, 5 or 12.
    /// </summary>
    private void RukiNogi(GameObject RK)
    {
        if (!RK.GetComponent<Rigidbody>())
        {
            RK.transform.parent = null;
            RK.AddComponent<Rigidbody>();
            RK.GetComponent<Rigidbody>().mass = RK.transform.childCount * 20;
            RK.AddComponent<ListTest>();
            if (RK.GetComponent<tulo>())
            {
                Destroy(RK.GetComponent<tulo>());
            }
        }
    }
    public void CenterofMass(GameObject gO)
    {
        // The center is the unweighted average of the world positions of all SphereColliders under
        // gO.
        SphereCollider[] ListOfColliders = gO.GetComponentsInChildren<SphereCollider>();
        float countCollider = ListOfColliders.Length;
        
        // A temporary child converts the world-space average into gO's local space, which is the
        // space Rigidbody.centerOfMass uses; SetParent keeps the world position, so localPosition
        // gives the converted point.
        Transform GeneralCenterOfMass = new GameObject().transform;
        GeneralCenterOfMass.position = new Vector3(0,0,0);
        foreach (SphereCollider sc in ListOfColliders)
        {
            GeneralCenterOfMass.position = GeneralCenterOfMass.position + sc.transform.position;
        }
        // Colliders at (0,0,0) and (2,0,0) average to (1,0,0); with gO at (1,0,0), unrotated and
        // unscaled, the local center is (0,0,0).
        GeneralCenterOfMass.position = GeneralCenterOfMass.position / countCollider;
        GeneralCenterOfMass.SetParent(gO.transform);
        Vector3 COM = GeneralCenterOfMass.localPosition;
        Destroy(GeneralCenterOfMass.gameObject);
        gO.GetComponent<Rigidbody>().centerOfMass = COM;
        // Clears the Inspector flag so Update does not repeat the work every frame.
        reCenter = false;
    }
    /// <summary>
    /// Marks the center of mass with a small cube parented to this body; its collider is disabled
    /// so the marker never collides, and clearing the flag makes one cube per request.
    /// </summary>
    private void COM()
    {
        GameObject box = GameObject.CreatePrimitive(PrimitiveType.Cube);
        box.GetComponent<BoxCollider>().enabled = false;
        box.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        box.transform.SetParent(gameObject.transform);
        box.transform.localPosition = gameObject.GetComponent<Rigidbody>().centerOfMass;
        visCenterOM = false;
    }
}

/*
 * ExecuteInEditMode lets this run in the editor: trigger contact gathers mesh colliders on layer
 * 13 tagged "1", and toggles then paint them, regroup them or clear the list.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class MiniONE : MonoBehaviour
{
	public GameObject batia;
    public List<MeshCollider> mcs = new List<MeshCollider>();
    public Material mat;
    public bool paint;
    public bool newGo;
    public bool clear;
    void Update()
    {
        if (paint == true)
        {
            foreach (MeshCollider m in mcs)
            {
                m.GetComponent<Renderer>().material = mat;
            }
        }

        if (newGo)
        {
            // Runs every frame while newGo is set, creating a new group under batia each time.
            GameObject test = new GameObject();
            test.transform.SetParent(batia.transform);
            foreach (MeshCollider m in mcs)
            {
                m.transform.SetParent(test.transform);
            }
        }


        if (clear)
        {
            mcs.Clear();
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.GetComponent<MeshCollider>() && col.gameObject.layer == 13 && col.gameObject.tag == "1")
        {
            // Retagging to "2" keeps each collider from being added twice.
            mcs.Add(col.GetComponent<MeshCollider>());
            col.gameObject.tag = "2";
        }
    }
}

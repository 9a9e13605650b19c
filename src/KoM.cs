/*
 * Each frame, an object that sits at scene root and has more than two children is moved under
 * root.
 */
using UnityEngine;

public class KoM : MonoBehaviour {

    public Transform root;

    void Update () {
        if (transform.parent == null && transform.childCount > 2) {
            transform.SetParent(root);
        }
    }
}

/*
 * Each physics step casts a 0.1-unit ray backward from this object, and when it hits anything with
 * a Rigidbody, that body becomes the connected body of the hand's hinge joint.
 */
using UnityEngine;

public class Hvatalka : MonoBehaviour {

    public Transform hand;
    public HingeJoint ruka;
    public RaycastHit hit;

    void Start () {
        // The hinge is read once here, so hand must be set before play starts.
        ruka = hand.GetComponent<HingeJoint>();
    }

    void FixedUpdate () {
        Physics.Raycast(transform.position, transform.TransformDirection(Vector3.back), out hit, 0.1f);
        if (hit.transform != null && hit.transform.GetComponent<Rigidbody>()) {
            ruka.connectedBody = hit.transform.GetComponent<Rigidbody>();
        }
    }

    void OnDrawGizmos () {
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, transform.TransformDirection(Vector3.back) * 0.1f);
    }
}

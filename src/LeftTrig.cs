using UnityEngine;

/// <summary>
/// Tracks contact with objects tagged "Walls"; the flag holds while any of them still overlaps.
/// </summary>
public class LeftTrig : MonoBehaviour {

    public bool left;
    int walls;

    void OnTriggerEnter (Collider other) {
        if (other.tag == "Walls") {
            walls++;
            left = true;
        }
    }

    void OnTriggerExit (Collider other) {
        if (other.tag == "Walls") {
            left = --walls > 0;
        }
    }
}

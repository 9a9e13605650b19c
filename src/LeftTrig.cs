using UnityEngine;

/// <summary>
/// Tracks contact with objects tagged "Walls"; overlapping walls share one flag, so leaving any of
/// them clears it.
/// </summary>
public class LeftTrig : MonoBehaviour {

    public bool left;

    void OnTriggerEnter (Collider other) {
        if (other.tag == "Walls") {
            left = true;
        }
    }

    void OnTriggerExit (Collider other) {
        if (other.tag == "Walls") {
            left = false;
        }
    }
}

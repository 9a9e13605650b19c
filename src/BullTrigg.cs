using UnityEngine;

/// <summary>
/// Holds whether a shot may be fired; every bullet sets it true again when it lands.
/// </summary>
public class BullTrigg : MonoBehaviour {
	public static bool shottt = true;
}

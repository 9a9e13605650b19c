/*
 * Data component holding two positions and a distance; DecorTest writes modPos and reads defPos.
 */
using UnityEngine;

public class Vector : MonoBehaviour {
	public Vector3 defPos;
	public Vector3 modPos;
	public float dist;
}

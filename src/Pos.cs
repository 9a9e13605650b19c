/*
 * Copies the world position into posi every Update, in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Pos : MonoBehaviour {
	public Vector3 posi;
	void Start () {
	}
	void Update () {
		posi = transform.position;
	}
}

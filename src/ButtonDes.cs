using UnityEngine;

/// <summary>
/// A menu button made of parts (its children) that come apart and together: form and sbor gather
/// the parts and enable the button's collider, the other states throw them out and disable it.
/// </summary>
public class ButtonDes : MonoBehaviour {
	public enum BStat {form, deform, sbor, razbros, randomR};
	public BStat status;
	public Vector3 tpoint;
	public float otstup;

	void Start () {
		StartUse ();
	}

	/// <summary>
	/// Gives each part a Vector with its resting local position, once.
	/// </summary>
	public void StartUse(){
		for (int i = 0; i < transform.childCount; i++) {
			Transform part = transform.GetChild (i);
			if (!part.GetComponent<Vector> ()) {
				part.gameObject.AddComponent<Vector> ().defPos = part.localPosition;
			}
		}
	}

	void Update () {
		if (status == BStat.form || status == BStat.sbor) {
			GetComponent<Collider> ().enabled = true;
			for (int i = 0; i < transform.childCount; i++) {
				Transform part = transform.GetChild (i);
				part.localPosition = Vector3.Lerp (part.localPosition, part.GetComponent<Vector> ().defPos, 0.3f);
			}
		} else {
			GetComponent<Collider> ().enabled = false;
			// randomR throws the parts out from the tap point, the other states from the button.
			Vector3 centr = transform.position;
			if (status == BStat.randomR) {
				centr = tpoint;
			}
			for (int i = 0; i < transform.childCount; i++) {
				Transform part = transform.GetChild (i);
				Ray r = new Ray (centr, part.position - centr);
				part.position = Vector3.Lerp (part.position, r.GetPoint (otstup), 0.1f);
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Projectile for a shot at anything that is not a breakable part: it casts once when enabled,
/// flies to the hit point and leaves the impact effect there.
/// </summary>
public class BDesGround : MonoBehaviour {

	public Vector3 dir;
	public GameObject BAM;
	public GameObject BAMS;
	public float tdist ;
	public float bdist ;
	public Vector3 sPos;
	public bool shotEn;
	public RaycastHit hit ;

	void Update () {

		if (shotEn == true) {

			bdist = Vector3.Distance (transform.position, sPos);

			if (bdist < tdist) {

				transform.Translate(Vector3.forward * Time.deltaTime * 200);

			} else {

				if (TCamUI.ttime == TCamUI.ETime.normTime) { 
					Instantiate (BAM, hit.point, Quaternion.LookRotation (dir)); 
				} else { Instantiate (BAMS, hit.point, Quaternion.LookRotation (dir)); }

				BullTrigg.shottt = true;
				Destroy(gameObject);
			}
		}
	}

	void OnEnable () {

		shotEn = false;

		sPos = transform.position;

		Ray ray = new Ray(transform.position, transform.forward);
		if (Physics.Raycast (ray, out hit, 300)) {

			tdist = Vector3.Distance (transform.position, hit.point);

			dir = transform.position - hit.point;

			shotEn = true;
		}

		// Timeout removes the projectile even if it never reaches tdist.
		Destroy (gameObject, 5);
	}
}

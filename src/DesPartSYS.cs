/*
 * When the particle system stops being alive, the whole root object is destroyed after one more
 * duration.
 */
using UnityEngine;

public class DesPartSYS : MonoBehaviour {
	public GameObject BAM;

	public ParticleSystem ps;

	void OnEnable () {
		BAM = gameObject.transform.root.gameObject;
		ps = GetComponent<ParticleSystem>();
	}

	void Update () {
		if (ps)
		{
			if(!ps.IsAlive())
			{
				Destroy(BAM.gameObject, ps.duration);
			}
		}
	}
}

/*
 * Edit-mode one-shot: disables the SoundTest on each child that has a MeshCollider, then clears
 * the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SounDisable : MonoBehaviour {
	public bool disable;
	public MeshCollider[] mc;
	void Update () {
		if(disable)
		{
			mc = gameObject.GetComponentsInChildren<MeshCollider>();
			foreach (MeshCollider m in mc)
			{
				
				if(m.gameObject.GetComponent<SoundTest>())
				{
					m.gameObject.GetComponent<SoundTest>().enabled = false;
				}
			}
			disable = false;
		}
	}
}

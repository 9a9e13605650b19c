/*
 * Edit-mode setup tool that works on every MeshCollider under this object, one task per inspector
 * flag: audio setup, rigidbody interpolation, collision detection mode, or scale reset. None of
 * the flags is cleared here, so each chosen pass repeats on every editor Update while its flag
 * stays on. Each pass fetches the collider list again, so it covers pieces added since the last
 * pass.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

[ExecuteInEditMode]
public class AddAudio : MonoBehaviour {

	public bool SetAudioSo;
	public bool interpol;
	public bool coldet;
	public bool ResetSize;
	public MeshCollider[] mcols;
	public AudioClip clip;
	public AudioMixerGroup amg;
	void Update () {
		if(SetAudioSo){
			mcols = transform.gameObject.GetComponentsInChildren<MeshCollider>();
			foreach(MeshCollider mc in mcols)
			{
				
				// A piece that has its SoundTest already keeps that one.
				if (!mc.GetComponent<SoundTest>()) { mc.gameObject.AddComponent<SoundTest>(); }
				// SoundTest is switched off, and only the AudioSource on the same object is set up
				// below.
				mc.gameObject.GetComponent<SoundTest>().enabled = false;
				mc.gameObject.GetComponent<AudioSource>().clip = clip;
				mc.gameObject.GetComponent<AudioSource>().outputAudioMixerGroup = amg;
				mc.gameObject.GetComponent<AudioSource>().playOnAwake = false;
				// Every piece gets the same clip and mixer group at a fixed volume of 0.15; a
				// spatialBlend of 1 makes the sound fully 3D.
				mc.gameObject.GetComponent<AudioSource>().volume = 0.15f;
				mc.gameObject.GetComponent<AudioSource>().spatialBlend = 1f;
			}
		}
		if(interpol){
			mcols = transform.gameObject.GetComponentsInChildren<MeshCollider>();
			foreach(MeshCollider mc in mcols)
			{
				// Extrapolate predicts each rigidbody's rendered pose from its velocity.
				mc.gameObject.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Extrapolate;
			}
		}
		if(coldet){
			mcols = transform.gameObject.GetComponentsInChildren<MeshCollider>();
			foreach(MeshCollider mc in mcols)
			{
				mc.gameObject.GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
			}
		}
		if(ResetSize){
			mcols = transform.gameObject.GetComponentsInChildren<MeshCollider>();
			foreach(MeshCollider mc in mcols)
			{
				// The scale reset is relative to each piece's parent.
				mc.transform.localScale = new Vector3(1,1,1);
			}
		}
	}
}

/*
 * Plays this object's AudioSource when it hits an object tagged "pol" faster than 3 and no sound
 * is already playing. The pitch is picked at random between 1 and 1.1.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
public class SoundTest : MonoBehaviour 
{

	public AudioSource saudio;
	
	#region Unity Functions
	
	void OnEnable ()
	{
		// The AudioSource is fetched on every enable, so scripts that turn this on later get it
		// cached at that moment.
		saudio = gameObject.GetComponent<AudioSource>();
	}
		
	void OnCollisionEnter(Collision col){
		if (col.gameObject != null)
        {
			if (saudio != null)
            {
				if (!saudio.isPlaying)
                {
					if (col.gameObject.tag == "pol")
                    {
						if (col.relativeVelocity.magnitude > 3.00f)
                        {
							saudio.pitch = Random.Range(1f,1.1f);
							saudio.Play();
						}
					}
				}
			}
		}
	}
	#endregion
}

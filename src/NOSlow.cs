using UnityEngine;

public class NOSlow : MonoBehaviour {

    public Rigidbody telo;
    public float velo;
    public float porog;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Squared speed, so porog must be given squared: a cutoff of speed 2 needs porog 4.
        velo = telo.velocity.sqrMagnitude;
        if(!telo.isKinematic && velo < porog)
        {
            // Restores normal time once the body has nearly stopped, ending the slow motion set
            // when a character is shot.
            Time.timeScale = 1.000f;
        }
    }
}

using UnityEngine;

/// <summary>
/// Gives myT a mesh collider using the low-detail mesh at start.
/// </summary>
public class MeshColTest : MonoBehaviour {

    public Mesh lowcar;
    public GameObject myT;
    // Use this for initialization
    void Start()
    {
        myT.AddComponent<MeshCollider>();
        myT.GetComponent<MeshCollider>().sharedMesh = lowcar;
    }

    // Update is called once per frame
    void Update () {
	
	}
}

using UnityEngine;

public class OutputText : MonoBehaviour {
	private string format;
	
	// Use this for initialization
	void Start () {
		
	}
	public GameObject cam;
	public float posZ;
	// Update is called once per frame
	void Update () {
		
		// Shows the z of the menu camera's LineOfObj each frame; cam must carry a MenuCamUI.
		posZ = cam.GetComponent<MenuCamUI>().LineOfObj.position.z;
		format = posZ.ToString();
		gameObject.GetComponent<GUIText>().text = format;
	}
}

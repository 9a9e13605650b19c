using UnityEngine;

public class ObjNumberTrigg : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	void OnTriggerEnter(Collider misen)
	{
        if (misen != null)
        {
            if (misen.gameObject.layer == 11)
            {
                // Layer 11 slots carry their slot number as the tag; a non-numeric tag throws
                // here.
                MenuCamUI.number = int.Parse(misen.gameObject.tag);
                if (misen.GetComponent<ModelSlot>().DesModel != null)
                {
                    MenuCamUI.SelObj = misen.GetComponent<ModelSlot>().DesModel;
                }
            }
        }
	}
	/// <summary>
	/// Any exit clears the number, even of a collider that never set it.
	/// </summary>
	void OnTriggerExit()
	{
		MenuCamUI.number = 0;
	}
}

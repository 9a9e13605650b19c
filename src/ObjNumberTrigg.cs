/*
 * Reports which numbered slot this trigger overlaps, through MenuCamUI's static number and SelObj.
 */
using UnityEngine;

public class ObjNumberTrigg : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	void OnTriggerEnter(Collider other)
	{
        if (other != null)
        {
            if (other.gameObject.layer == 11)
            {
                // A layer 11 collider's tag must be integer text, or int.Parse throws.
                MenuCamUI.number = int.Parse(other.gameObject.tag);
                if (other.GetComponent<ModelSlot>().DesModel != null)
                {
                    MenuCamUI.SelObj = other.GetComponent<ModelSlot>().DesModel;
                }
            }
        }
	}
	/// <summary>
	/// Any exit, by any collider, resets the number to 0, while SelObj keeps its last model.
	/// </summary>
	void OnTriggerExit()
	{
		MenuCamUI.number = 0;
	}
}

/*
 * Spins a menu slot about its local y axis while the menu state is start and the selected object
 * is this slot's model.
 */
using UnityEngine;

public class ModelSlot : MonoBehaviour {
    public GameObject DesModel;
    public float speed;
    public bool rot;
    // Update is called once per frame
    void Update () {
        // eulerAngles reports 0 to 360, so rot is re-decided only while local yaw reads under 5
        // degrees, and a spinning slot can only stop near yaw 0.
        if (gameObject.transform.localRotation.eulerAngles.y > -5)
        {
            if (gameObject.transform.localRotation.eulerAngles.y < 5)
            {
                if (MenuCamUI.value == MenuCamUI.Menu.start && MenuCamUI.SelObj.gameObject == DesModel)
                {
                    rot = true;
                }
                else
                {
                    rot = false;
                }
            }
        }
        if (rot)
        {
            gameObject.transform.Rotate(0, speed * Time.deltaTime, 0);
        }
    }
}

/*
 * Matches two cameras and two transforms to the screen orientation. Portrait sets both fields of
 * view to 78 and places bak and sel at local z 2 and -2. Landscape sets 68 and places them at z 4
 * and -4.
 */
using UnityEngine;

public class LandPort : MonoBehaviour {

    public Camera main;
    public Camera back;
    public Transform bak;
    public Transform sel;

    /// <summary>
    /// Awake applies the layout before the first frame is drawn, so the view never starts with the
    /// wrong framing.
    /// </summary>
    void Awake () {
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
            main.fieldOfView = 78;
            back.fieldOfView = 78;
            bak.localPosition = new Vector3(bak.localPosition.x, bak.localPosition.y, 2);
            sel.localPosition = new Vector3(sel.localPosition.x, sel.localPosition.y, -2);
        } else if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight) {
            main.fieldOfView = 68;
            back.fieldOfView = 68;
            bak.localPosition = new Vector3(bak.localPosition.x, bak.localPosition.y, 4);
            sel.localPosition = new Vector3(sel.localPosition.x, sel.localPosition.y, -4);
        }
    }

    /// <summary>
    /// The same check runs again every frame so that turning the device switches the layout. Any
    /// other orientation, such as face up, matches neither branch and keeps the last values.
    /// </summary>
    void Update () {
        if (Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) {
            main.fieldOfView = 78;
            back.fieldOfView = 78;
            bak.localPosition = new Vector3(bak.localPosition.x, bak.localPosition.y, 2);
            sel.localPosition = new Vector3(sel.localPosition.x, sel.localPosition.y, -2);
        } else if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight) {
            main.fieldOfView = 68;
            back.fieldOfView = 68;
            bak.localPosition = new Vector3(bak.localPosition.x, bak.localPosition.y, 4);
            sel.localPosition = new Vector3(sel.localPosition.x, sel.localPosition.y, -4);
        }
    }
}

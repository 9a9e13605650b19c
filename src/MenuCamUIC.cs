/*
 * Drives a menu camera through a touch-driven state machine. Each touch that begins is raycast
 * into the scene, and the name of the object it hits picks a Menu value. Every frame, a switch on
 * that static value eases the camera's rotation and position toward the pose for that state.
 * Selecting a model spawns it and hands control to the camera components on CAM and to TCamUI,
 * reparenting this camera under CAM; the pause states later pull it back out to PMenu. While
 * swipes is set, horizontal drags slide the LineOfObj row in steps of 8 units along z to choose an
 * entry, and Exit and ToMainM open a Yes/No confirmation that the exit state animates.
 */
using UnityEngine;



public class MenuCamUIC : MonoBehaviour
{

    public float rotSpeed;
    /// <summary>
    /// States of the menu flow; the tap handler and the in-game states set it, and the switch in
    /// Update acts on it each frame.
    /// </summary>
    public enum Menu { main, options, start, selectStart, ingame, gamePause, gameBack, toMainm, poptions, restart, exit }
    /// <summary>
    /// Static, so the current state is shared by every instance and can be read from other classes
    /// without a reference.
    /// </summary>
    public static Menu value;
    public Transform MainM;
    public GameObject PMenu;
    /// <summary>
    /// Target rotations for the menu states, computed once in Start as offsets from MainM's
    /// rotation; pop is instead taken from the camera's own rotation when POptions is tapped.
    /// </summary>
    Quaternion startG;
    Quaternion main;
    Quaternion options;
    Quaternion shotCamRot;
    Quaternion togame;
    Quaternion returnCamRot;
    Quaternion butRot;
    Quaternion pop;
    public Vector3 returnCapPos;
    public bool swipes;
    public GameObject CAM;
    public Vector3 MCamStartP;
    public Transform posCam;
    public Vector3 posCamV;
    public Vector3 globPosCam;
    public Vector2 deltapost;
    public Transform SelectObjPos;
    public Transform LineOfObj;
    public static GameObject SelObj;
    public Vector3 SelObjp;
    /// <summary>
    /// Static selection index; swipes step forward only while it is below 5 and back only while it
    /// is above 1.
    /// </summary>
    public static int number;
    public int pnumber;
    public bool dvigl;
    public bool dvigr;
    /// <summary>
    /// Largest z the row's target may reach: the last child sits (childCount - 1) steps of 8 beyond
    /// the starting z.
    /// </summary>
    public float maxLinepos;
    public float startLinepoz;
    /// <summary>
    /// Cleared when a swipe commits to a step and set again when the touch ends, so one drag moves
    /// the row at most one slot.
    /// </summary>
    public bool enable = true;
    public float dist;
    float speed;
    public Transform DesModelSpawPos;
    public Vector3 startPosA;
    public Transform yes;
    public Transform no;
    public Vector3 yesPos;
    public Vector3 noPos;
    public Vector3 yesHidPos;
    public Vector3 noHidPos;
    public Transform eXBut;
    public Vector3 eXButSPos;
    public CapsuleCollider[] menuColls;
    /// <summary>
    /// Time-scale compensation factor multiplied into every easing step; Update sets it each frame.
    /// </summary>
    float t = 1;
    GameObject targ;
    public MeshCollider[] targetcols;
    public static bool spawnEmpty = true;
    /// <summary>
    /// Runs in Awake so the camera already stands at MCamStartP before any Start runs.
    /// </summary>
    void Awake()
    {
        transform.position = MCamStartP;
    }
    void Start()
    {
       // Example: with 5 children and the row at z = 10, maxLinepos = 4 * 8 + 10 = 42.
       maxLinepos = (LineOfObj.childCount - 1) * 8 + (LineOfObj.position.z);
        startLinepoz = LineOfObj.position.z;
        SelObjp = LineOfObj.position;

        // The start, main and togame poses add a 14 degree pitch to MainM and a yaw of +90, 0 or
        // -90; options offsets pitch by -60 and yaw by -90.
        startG = Quaternion.Euler(MainM.rotation.eulerAngles.x + 14, MainM.rotation.eulerAngles.y + 90, MainM.rotation.eulerAngles.z);
        main = Quaternion.Euler(MainM.rotation.eulerAngles.x + 14, MainM.rotation.eulerAngles.y, MainM.rotation.eulerAngles.z);
        options = Quaternion.Euler(MainM.rotation.eulerAngles.x - 60, MainM.rotation.eulerAngles.y - 90, MainM.rotation.eulerAngles.z);
        // The local rotation set when parenting to CAM; the ingame hand-off compares against it.
        shotCamRot = Quaternion.Euler(13.946f, 0, 0);
        togame = Quaternion.Euler(MainM.rotation.eulerAngles.x + 14, MainM.rotation.eulerAngles.y - 90, MainM.rotation.eulerAngles.z);
    }
    void Update()
    {

   
        // Time.deltaTime shrinks with Time.timeScale, so multiplying by t = 1 / timeScale keeps
        // menu easing at real-time speed during slow motion; at timeScale 0.5, t is 2.
        if (Time.timeScale != 1)
        {
            t = 1 / Time.timeScale;
        }
        else
        {
            t = 1;
        }
      
        posCamV = posCam.position;
        pnumber = number;
        
        // Only a single touch in its first frame counts as a tap; the ray reaches 100 units from
        // the main camera, and the hit object's name selects the action.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100f))
                {
                    if (hit.transform.gameObject.name == "Start")
                    {
                        value = Menu.start;
                    }
                    if (hit.transform.gameObject.name == "Options")
                    {
                        value = Menu.options;
                    }
                    if (hit.transform.gameObject.name == "Exit")
                    {

                        // Collects every capsule collider under the tapped menu's root so
                        // ChangeLayerMenu can switch them together, then caches the Yes/No buttons
                        // and the shown and hidden positions they ease between.
                        menuColls = hit.transform.root.GetComponentsInChildren<CapsuleCollider>();
                        yes = hit.transform.FindChild("Yes");
                        no = hit.transform.FindChild("No");
                        yesPos = hit.transform.FindChild("YesPos").position;
                        noPos = hit.transform.FindChild("NoPos").position;
                        yesHidPos = hit.transform.FindChild("YesHidPos").position;
                        noHidPos = hit.transform.FindChild("NoHidPos").position;
                        // Yes/No flip 180 degrees on open, and back on close below.
                        butRot = Quaternion.Euler(180, 0, 0);
                        value = Menu.exit;
                    }
                    if (hit.transform.gameObject.name == "ToMainM")
                    {
                        menuColls = hit.transform.root.GetComponentsInChildren<CapsuleCollider>();
                        // From the pause menu, the Exit button also slides to the ExSP marker
                        // while the confirmation is open.
                        eXBut = hit.transform.parent.FindChild("Exit");
                        eXButSPos = PMenu.transform.FindChild("ExSP").position;
                        yes = hit.transform.FindChild("Yes");
                        no = hit.transform.FindChild("No");
                        yesPos = hit.transform.FindChild("YesPos").position;
                        noPos = hit.transform.FindChild("NoPos").position;
                        yesHidPos = hit.transform.FindChild("YesHidPos").position;
                        noHidPos = hit.transform.FindChild("NoHidPos").position;
                        butRot = Quaternion.Euler(180, 0, 0);
                        value = Menu.exit;
                    }
                    if (hit.transform.gameObject.name == "SelectStart")
                    {
                        value = Menu.selectStart;
                    }
                    if (hit.transform.gameObject.name == "Back")
                    {
                        // Back from the pause options returns to the pause view; from anywhere
                        // else it goes to the main menu.
                        if (value == Menu.poptions)
                        {
                            value = Menu.gamePause;
                        }
                        else
                        {
                            value = Menu.main;
                        }
                    }
                    if (hit.transform.gameObject.name == "GBack")
                    {
                        value = Menu.gameBack;
                    }
                    // Yes acts by its parent's name: under Exit it quits the application; under
                    // ToMainM it clears bullets and the spawned-model list, destroys the pause
                    // menu and resets CAM to yaw 270 before the camera eases back to the main
                    // menu.
                    if (hit.transform.gameObject.name == "Yes")
                    {
                        if (hit.transform.parent.name == "Exit")
                        {
                            Application.Quit();
                        }

                        if (hit.transform.parent.name == "ToMainM")
                        {
                            RemoveBullets();
                            BullTrigg.shottt = true;
                            gameObject.GetComponent<TCamUI>().ListofDes.Clear();
                            value = Menu.toMainm;
                            Destroy(PMenu);
                            CAM.transform.rotation = Quaternion.Euler(0, 270, 0);
                        }
                    }
                    else if (hit.transform.gameObject.name == "No")
                    {
                        // No keeps the state at exit but retargets both buttons to their hidden
                        // positions and identity rotation, so the exit case animates the closing;
                        // under ToMainM the Exit button heads to the ExNP marker.
                        if (hit.transform.parent.name == "ToMainM")
                        {
                            eXButSPos = PMenu.transform.FindChild("ExNP").position;
                        }
                        yesPos = hit.transform.parent.FindChild("YesHidPos").position;
                        noPos = hit.transform.parent.FindChild("NoHidPos").position;
                        butRot = Quaternion.identity;
                        value = Menu.exit;
                    }

                    if (hit.transform.gameObject.name == "POptions")
                    {
                        // The pause-options rotation is taken from the camera's rotation at the
                        // moment of the tap, offset by -74 pitch and -90 yaw.
                        pop = Quaternion.Euler(transform.rotation.eulerAngles.x - 74, transform.rotation.eulerAngles.y - 90, transform.rotation.eulerAngles.z);
                        value = Menu.poptions;
                    }

                    if (hit.transform.gameObject.name == "Restart")
                    {
                        // Restart clears bullets and the spawned-model list here; the restart case
                        // then erases the old target and spawns a fresh copy.
                        RemoveBullets();
                        BullTrigg.shottt = true;
                        gameObject.GetComponent<TCamUI>().ListofDes.Clear();
                        value = Menu.restart;
                        CAM.transform.rotation = Quaternion.Euler(0, 270, 0);
                    }
                }
            }
        }
        switch (value)
        {
            case Menu.start:
                // Entering start turns on swiping of the model row; the other menu states with a
                // swipes check turn it off.
                swipes = true;
                MenuRot(startG);

                break;

            case Menu.main:
                if (swipes)
                {
                    swipes = false;
                }

                // Returning to main snaps the row back to its starting z and resets the swipe
                // target to SelectObjPos.
                if (LineOfObj.position.z != startLinepoz)
                {
                    LineOfObj.position = new Vector3(LineOfObj.position.x, LineOfObj.position.y, startLinepoz);
                    SelObjp = SelectObjPos.position;
                }
                
                MenuRot(main);
                break;


            case Menu.options:
                if (swipes)
                {
                    swipes = false;
                }
                MenuRot(options);
                break;

            case Menu.selectStart:
                if (swipes)
                {
                    swipes = false;
                }
 
               
                // Spawns the chosen model once and moves straight to ingame in the same frame,
                // keeping its mesh colliders so EraseTarget can later destroy it; nothing happens
                // while spawnEmpty is false.
                if (spawnEmpty) {if (SelObj.gameObject != null) {
                       targ = Instantiate(SelObj, DesModelSpawPos.position, DesModelSpawPos.rotation);
                       gameObject.GetComponent<TCamUI>().ListofDes.Add(targ);
                        targetcols = targ.GetComponentsInChildren<MeshCollider>();
                        value = Menu.ingame;
                    }
                }
                break;
            case Menu.exit:
                if (yes.parent.name == "ToMainM")
                {
                    LerpFromTo(eXBut, eXBut.position, eXButSPos, 0.2f);
                }
                // While Yes is more than 0.5 units in x from its hidden spot, the menu colliders
                // go to layer 2, Unity's Ignore Raycast layer, which default raycasts skip, and
                // the buttons render; once Yes is back near hidden, the colliders return to layer
                // 0 and the buttons stop rendering.
                if (yes.position.x > yesHidPos.x - 0.5f && yes.position.x < yesHidPos.x + 0.5f)
                {
                    ChangeLayerMenu(0);
                    yes.GetComponent<MeshRenderer>().enabled = false;
                    no.GetComponent<MeshRenderer>().enabled = false;
                }
                else
                {
                    ChangeLayerMenu(2);
                    yes.GetComponent<MeshRenderer>().enabled = true;
                    no.GetComponent<MeshRenderer>().enabled = true;
                }

                // Both buttons ease toward yesPos and noPos and slerp toward butRot: 180 degrees
                // when opening, identity when closing.
                LerpFromTo(yes.transform, yes.transform.position, yesPos, 0.1f);
                yes.transform.localRotation = Quaternion.Slerp(yes.transform.localRotation, butRot, Time.deltaTime * 4 * t);
                LerpFromTo(no.transform, no.transform.position, noPos, 0.1f);
                no.transform.localRotation = Quaternion.Slerp(no.transform.localRotation, butRot, Time.deltaTime * 4 * t);
                break;

            // The hand-off to gameplay runs in stages over many frames: rotate toward togame; once
            // yaw is within 0.01 degrees, ease toward posCam; once x is within 0.01, parent under
            // CAM at a fixed local offset, enable TCamUI with normal time and disable the
            // MenuCamUI component.
            case Menu.ingame:
                MenuRot(togame);
                CAM.GetComponent<camTest>().enabled = true;
                // If camTest has no stick yet, it gets the spawn point's first child.
                if (CAM.GetComponent<camTest>().stick == null)
                {
                    CAM.GetComponent<camTest>().stick = DesModelSpawPos.GetChild(0).transform;
                }
                CAM.GetComponent<TouchCam>().enabled = true;
                if (transform.rotation.eulerAngles.y > togame.eulerAngles.y - 0.01f && transform.rotation.eulerAngles.y < togame.eulerAngles.y + 0.01f)
                {
                    LerpFromTo(transform, transform.position, posCam.position, 0.1f);
                    // Ready is called on every frame of the approach, not once.
                    CAM.GetComponent<TouchCam>().Ready();
                    if (transform.position.x > posCam.position.x - 0.01f && transform.position.x < posCam.position.x + 0.01f)
                    {
                        transform.SetParent(CAM.transform);
                        transform.localPosition = new Vector3(-0.19f, 0.8f, -3.5f);
                        transform.localRotation = shotCamRot;
                        if (transform.localRotation == shotCamRot)
                        {
                            gameObject.GetComponent<TCamUI>().enabled = true;
                            TCamUI.ttime = TCamUI.ETime.normTime;
                            gameObject.GetComponent<MenuCamUI>().enabled = false;
                        }
                    }
                }
                break;

            case Menu.gamePause:
                
                // Recomputed on every pause frame, so gameBack rotates to the value from the last
                // frame before the state changed.
                returnCamRot = Quaternion.Euler(transform.rotation.eulerAngles.x + CAM.transform.rotation.eulerAngles.x, CAM.transform.rotation.eulerAngles.y, CAM.transform.rotation.eulerAngles.z);
                Quaternion PauseRot = Quaternion.Euler(PMenu.transform.rotation.eulerAngles.x + 14, PMenu.transform.rotation.eulerAngles.y, PMenu.transform.rotation.eulerAngles.z);
                MenuRot(PauseRot);
                    LerpFromTo(transform, transform.position, PMenu.transform.position, 0.2f);
                break;
            case Menu.gameBack:
            
                MenuRot(returnCamRot);
                LerpFromTo(transform, transform.position, startPosA, 0.2f);

                // Arrival is judged on y alone, within 0.01 of startPosA. The camera is then
                // parented back under CAM at returnCapPos and the gameplay components and buttons
                // come back, with fire only in slow motion. Finally, the pause menu is destroyed
                // and the MenuCamUI component is disabled.
                if (transform.position.y > startPosA.y - 0.01f && transform.position.y < startPosA.y + 0.01f)
                {
                    transform.SetParent(CAM.transform);
                    transform.localPosition = returnCapPos;
					transform.localRotation = shotCamRot;
                    CAM.GetComponent<camTest>().enabled = true;
                    CAM.GetComponent<TouchCam>().enabled = true;
                    gameObject.GetComponent<TCamUI>().enabled = true;
                    Destroy(PMenu.gameObject);
                    gameObject.GetComponent<TCamUI>().menuB.SetActive(true);
                    gameObject.GetComponent<TCamUI>().slomoB.SetActive(true);
                    if (gameObject.GetComponent<TCamUI>().slomo)
                    {
                        gameObject.GetComponent<TCamUI>().fireB.SetActive(true);
                    }
                    gameObject.GetComponent<MenuCamUI>().enabled = false;
                }
                break;

            case Menu.toMainm:
                // EraseTarget runs on every frame of this state; its null check skips models
                // already destroyed.
                LerpFromTo(transform, transform.position, MainM.position, 0.1f);
                MenuRot(main);
                EraseTarget();
                break;
            case Menu.poptions:
                MenuRot(pop);
                break;
            case Menu.restart:
                // Restart does all its work in one frame and hands straight to ingame.
                EraseTarget();
                Destroy(PMenu);
                targ = Instantiate(SelObj, DesModelSpawPos.position, DesModelSpawPos.rotation);
                gameObject.GetComponent<TCamUI>().ListofDes.Add(targ);
                targetcols = targ.GetComponentsInChildren<MeshCollider>();
                value = Menu.ingame;
                break;
        }


        // A fast drag (x delta past 7 pixels in one frame) commits a step of 8 units at speed 15.
        // A slower drag moves the row with the finger and commits once the row is within 6.5 units
        // of the next slot.
        if (swipes)
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Moved)
                {
                    deltapost = Input.GetTouch(0).deltaPosition;
                    // Leftward drags (negative x) move the target forward in z, bounded by
                    // maxLinepos and number < 5.
                    if (enable && SelObjp.z < maxLinepos && number < 5 && Input.GetTouch(0).deltaPosition.x < -7)
                    {
                        SelObjp = new Vector3(SelObjp.x, SelObjp.y, SelObjp.z + 8);
                        speed = 15;
                        dvigl = true;
                        enable = false;
                        dist = 0;
                    }
                    else if (enable && SelObjp.z < maxLinepos && number < 5 && Input.GetTouch(0).deltaPosition.x < 0)
                    {
                        Vector3 poss = new Vector3(SelObjp.x, SelObjp.y, SelObjp.z + 8);
                        dist = Vector3.Distance(LineOfObj.position, poss);
                        LineOfObj.Translate(Vector3.forward * Time.deltaTime * -Input.GetTouch(0).deltaPosition.x * 2);
                        if (dist < 6.5f)
                        {
                            SelObjp = poss;
                            speed = 15f;
                            dvigl = true;
                            enable = false;
                            dist = 0;
                        }
                    }

                    // Rightward drags mirror this, bounded by startLinepoz and number > 1.
                    if (enable && SelObjp.z > startLinepoz && number > 1 && Input.GetTouch(0).deltaPosition.x > 7)
                    {
                        SelObjp = new Vector3(SelObjp.x, SelObjp.y, SelObjp.z - 8);
                        speed = 15;
                        dvigr = true;
                        enable = false;
                        dist = 0;
                    }
                    else if (enable && SelObjp.z > startLinepoz && number > 1 && Input.GetTouch(0).deltaPosition.x > 0)
                    {
                        Vector3 poss = new Vector3(SelObjp.x, SelObjp.y, SelObjp.z - 8);
                        dist = Vector3.Distance(LineOfObj.position, poss);
                        LineOfObj.Translate(Vector3.back * Time.deltaTime * Input.GetTouch(0).deltaPosition.x * 2);
                        if (dist < 6.5f)
                        {
                            SelObjp = poss;
                            speed = 15f;
                            dvigr = true;
                            enable = false;
                            dist = 0;
                        }
                    }
                }

                // A slow drag released while still more than 6.5 units from the next slot leaves
                // SelObjp on the old slot, so the row eases back to it at speed 3 in whichever
                // direction it needs.
                if (dist != 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended && dist > 6.5f)
                    {
                        if (LineOfObj.position.z < SelObjp.z)
                        {
                            speed = 3;
                            dvigl = true;
                            enable = false;
                        }
                        else if (LineOfObj.position.z != SelObjp.z)
                        {
                            speed = 3;
                            dvigr = true;
                            enable = false;
                        }
                    }
                }
            }


            // dvigl and dvigr carry the row toward SelObjp one frame at a time and snap it once it
            // is within 0.3 units; on the next frame z is no longer short of the target, so the
            // flag clears. Example: speed 15 at 60 fps moves 0.25 units a frame, about 32 frames
            // for one 8-unit step.
            if (dvigl == true)
            {
                if (LineOfObj.position.z < SelObjp.z)
                {
                    LineOfObj.Translate(Vector3.forward * Time.deltaTime * speed);
                    if (LineOfObj.position.z > SelObjp.z - 0.3f && LineOfObj.position.z < SelObjp.z + 0.3f)
                    {

                        LineOfObj.position = new Vector3(LineOfObj.position.x, LineOfObj.position.y, SelObjp.z);

                    }
                }
                else
                {
                    dvigl = false;
                }
            }

            if (dvigr == true)
            {
                if (LineOfObj.position.z > SelObjp.z)
                {
                    LineOfObj.Translate(Vector3.back * Time.deltaTime * speed);
                    if (LineOfObj.position.z > SelObjp.z - 0.3f && LineOfObj.position.z < SelObjp.z + 0.3f)
                    {

                        LineOfObj.position = new Vector3(LineOfObj.position.x, LineOfObj.position.y, SelObjp.z);
                    }
                }
                else
                {
                    dvigr = false;
                }

            }
            // Re-arms swiping when the finger lifts.
            if (Input.touchCount > 0 && enable == false)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    enable = true;
                }
            }
        }
    }
    /// <summary>
    /// Slerps the fraction deltaTime * rotSpeed * t of the remaining angle each frame, so the
    /// rotation slows as it nears qa and the clamped fraction never overshoots.
    /// </summary>
    private void MenuRot(Quaternion qa)
    {
        transform.rotation = Quaternion.Slerp(transform.rotation, qa, Time.deltaTime * rotSpeed * t);
    }

    private void SwipeObj(Vector3 zl)
    {
        LineOfObj.Translate(zl * Time.deltaTime * 10);
    }

    /// <summary>
    /// curTime restarts at 0 on every call, so normalizeTime is deltaTime / spd capped at 1, and
    /// the transform covers that share of the remaining distance each frame. Example: deltaTime
    /// 0.02 and spd 0.1 move it 20% closer per frame, times t.
    /// </summary>
    void LerpFromTo(Transform trz, Vector3 frm, Vector3 to, float spd)
    {
        float curTime = 0;
        curTime += Time.deltaTime;
        if (curTime >= spd)
        {
            curTime = spd;
        }
        float normalizeTime = curTime / spd;
        trz.position = Vector3.Lerp(frm, to, normalizeTime * t);
    }
    /// <summary>
    /// Sets the layer on the object of each collider gathered from the tapped menu.
    /// </summary>
    void ChangeLayerMenu(int i)
    {
        foreach (CapsuleCollider g in menuColls)
        {

            g.gameObject.layer = i;
        }
    }
    /// <summary>
    /// Destroys the whole root object of each cached target collider; destroyed objects compare
    /// equal to null and are skipped, since several colliders can share one root.
    /// </summary>
    void EraseTarget()
    {
        foreach (MeshCollider t in targetcols)
        {

            if (t != null)
            {
                Destroy(t.transform.root.gameObject);
            }
        }

    }

    /// <summary>
    /// Destroys each live bullet in TCamUI's burst list, then empties the list.
    /// </summary>
    void RemoveBullets()
    {
        foreach(GameObject b in gameObject.GetComponent<TCamUI>().burst)
        {
            if(b != null)
            {
                Destroy(b.gameObject);
            }
        }
        gameObject.GetComponent<TCamUI>().burst.Clear();
    }
}

/*
 * Runs the rocket-building screen. The player drags blocks out of tray icons, which draws down
 * per-type inventory counts. Held blocks follow a mouse raycast each frame and snap to the grid on
 * release. A block dropped while TrayScript.Colliding reports true goes back into inventory.
 * Blocks are identified by the "Draggable" tag plus their GameObject name, which GetMass,
 * SaveRocket, LoadRocket and Deploy all scan. Rockets are stored as text files under folderPath;
 * "Autosave" is loaded at Start and written by Deploy before the "space" scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using System.IO;
using System.Globalization;

public class BuilderWorkshopController : MonoBehaviour
{
    /// <summary>
    /// Blocks still available per type. ClearCanvas resets each to 99; taking from the tray or
    /// loading a block decrements, and trashing increments.
    /// </summary>
    [Header("Inventory")]
    public int hullX;
    public int lightHullX;
    public int thrusterX;
    public int bursterX;

    [Header("References")]
    public Transform dragObject;
    public Vector3 origLoc;
    AudioSource aud;
    /// <summary>
    /// Indices used: 0 on release outside the trash, 1 on keybind change, 2 and 3 on trashing, 4 on
    /// save, 5 on load or clear, 6 on a refused deploy. The array needs at least seven entries.
    /// </summary>
    public AudioClip[] audioClips;
    public GameObject hullCubePrefab;
    public GameObject lightHullCubePrefab; 
    public GameObject thrusterCubePrefab;
    public GameObject bursterCubePrefab;
    TextMeshPro hullXText;
    TextMeshPro lightHullXText;
    TextMeshPro thrusterXText;
    TextMeshPro bursterXText;
    TextMeshProUGUI massText;
    public List<ExportInstance> export;
    TrayScript trayScript;
    TrashAnimation trashAnim;
    public float newPickupTimer;

    public string rocketName = "Rocket";
    string folderPath;
    public GameObject keybindHelp;
    
    // Start is called before the first frame update
    void Start()
    {
        aud = GetComponent<AudioSource>();

        // Keeps this object, with the ExportInstance components Deploy adds to it, alive into the
        // next scene.
        DontDestroyOnLoad(gameObject);
        // Inventory children 0 to 3 are hull, light hull, thruster and burster, each with its
        // count label as first child.
        Transform inventoryTransform = GameObject.Find("Inventory").transform;
        hullXText = inventoryTransform.GetChild(0).GetChild(0).GetComponent<TextMeshPro>();
        lightHullXText = inventoryTransform.GetChild(1).GetChild(0).GetComponent<TextMeshPro>();
        thrusterXText = inventoryTransform.GetChild(2).GetChild(0).GetComponent<TextMeshPro>();
        bursterXText = inventoryTransform.GetChild(3).GetChild(0).GetComponent<TextMeshPro>();
        massText = GameObject.Find("Mass Number").GetComponent<TextMeshProUGUI>();
        trayScript = GameObject.Find("Tray").GetComponent<TrayScript>();
        trashAnim = GameObject.Find("Trash").GetComponent<TrashAnimation>();

        newPickupTimer = 0;

        // Save folder is relative to Application.dataPath: Builds/SavedRockets in the editor,
        // SavedRockets in a player build. Other platforms leave folderPath unset.
        switch (Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.WindowsEditor:
                folderPath = Application.dataPath + "/../Builds/SavedRockets/" ;
                break;
            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.LinuxPlayer:
                folderPath = Application.dataPath + "/../SavedRockets/" ;
                break;
        }

        // Restores the last deployed rocket silently.
        LoadRocket("Autosave", false);
    }

    // Update is called once per frame
    void Update()
    {
        // Hidden every frame and re-shown below only while a thruster or burster is held, so it
        // vanishes the frame a drag ends.
        keybindHelp.SetActive(false);
        if (Input.GetKeyDown(KeyCode.Return))
        {
            Deploy();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.F1)) //Clear Canvas
        {
            ClearCanvas(true);
        }
        if (Input.GetKeyDown(KeyCode.F2)) //Save
        {
            SaveRocket(string.Empty, true);
        }
        if (Input.GetKeyDown(KeyCode.F3)) //Load
        {
            LoadRocket(string.Empty, true);
        }

        // Counts down from the 0.25 s set on tray pickups and is clamped at zero.
        newPickupTimer -= Time.deltaTime;
        if (newPickupTimer < 0)
        {
            newPickupTimer = 0;
        }
        // Release is handled before press and hold, so a block let go this frame is snapped before
        // anything new is picked up.
        if (Input.GetMouseButtonUp(0))
        {
            if (dragObject != null)
            {
                if (dragObject.name == "HullCube" || dragObject.name == "LightHullCube")
                {
                    // Hull blocks snap to the nearest whole-unit cell and drop from the drag depth
                    // of -1.75 back to -0.75.
                    dragObject.position = new Vector3(Mathf.Round(dragObject.position.x),
                                                    Mathf.Round(dragObject.position.y),
                                                    -0.75f);
                }
                if (dragObject.name == "ThrusterCube" || dragObject.name == "BursterCube")
                {
                    dragObject.position = ThrusterAlign(new Vector2(dragObject.position.x,
                                                                    dragObject.position.y));
                }
                // A trashed block is destroyed and its type's count returned, regardless of the
                // snapping just applied.
                if (trayScript.Colliding())
                {
                    aud.PlayOneShot(audioClips[2]);
                    aud.PlayOneShot(audioClips[3]);
                    trashAnim.CloseShut();
                    switch (dragObject.name)
                    {
                        case "HullCube":
                            hullX++;
                            break;
                        case "LightHullCube":
                            lightHullX++;
                            break;
                        case "ThrusterCube":
                            thrusterX++;
                            break;
                        case "BursterCube":
                            bursterX++;
                            break;
                    }
                    Destroy(dragObject.gameObject);
                }
                else
                {
                    aud.PlayOneShot(audioClips[0]);
                }
            }
            // Cleared on every release, including clicks that picked nothing up.
            dragObject = null;
            Debug.Log(GetMass());
        }
        if (Input.GetMouseButtonDown(0))
        {
            Ray mouseToScreen = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(mouseToScreen, out hit, 100))
            {
                // Picks up a block already on the canvas.
                if (hit.transform.tag == "Draggable")
                {
                    dragObject = hit.transform;
                    origLoc = dragObject.position;
                }
                if (hit.transform.tag == "TrayIcon")
                {
                    // Each icon spawns a block only while its count is above zero. Renaming
                    // matters because Unity names instances with a "(Clone)" suffix, and every
                    // type check here compares exact names.
                    if (hit.transform.name == "HullCube_Tray" && hullX > 0)
                    {
                        GameObject go = Instantiate(hullCubePrefab, hit.transform.position, Quaternion.identity);
                        go.name = "HullCube";
                        dragObject = go.transform;
                        newPickupTimer = 0.25f;
                        hullX--;
                        origLoc = new Vector3(0,0,100);
                    }
                    if (hit.transform.name == "LightHullCube_Tray" && lightHullX > 0)
                    {
                        GameObject go = Instantiate(lightHullCubePrefab, hit.transform.position, Quaternion.identity);
                        go.name = "LightHullCube";
                        dragObject = go.transform;
                        newPickupTimer = 0.25f;
                        lightHullX--;
                        origLoc = new Vector3(0,0,100);
                    }
                    if (hit.transform.name == "ThrusterCube_Tray" && thrusterX > 0)
                    {
                        GameObject go = Instantiate(thrusterCubePrefab, hit.transform.position, Quaternion.identity);
                        go.name = "ThrusterCube";
                        dragObject = go.transform;
                        newPickupTimer = 0.25f;
                        thrusterX--;
                        origLoc = new Vector3(0,0,100);
                    }
                    if (hit.transform.name == "BursterCube_Tray" && bursterX > 0)
                    {
                        GameObject go = Instantiate(bursterCubePrefab, hit.transform.position, Quaternion.identity);
                        go.name = "BursterCube";
                        dragObject = go.transform;
                        newPickupTimer = 0.25f;
                        bursterX--;
                        origLoc = new Vector3(0,0,100);
                    }
                }
            }
        }
        if (Input.GetMouseButton(0))
        {
            Ray mouseToScreen = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // The block follows only while the ray hits some collider. If the ray misses, the
            // block stays at its last position.
            if (Physics.Raycast(mouseToScreen, out hit, 100))
            {
                if (dragObject != null)
                {
                    dragObject.position = new Vector3(hit.point.x, hit.point.y, -1.75f);
                    if (dragObject.name == "ThrusterCube" || dragObject.name == "BursterCube")
                    {
                        // Up, Left, Down and Right set keybinds 0 to 3. ArrowKeyEditor turns the
                        // marker by keybind × 90° around z and cancels the parent's rotation.
                        keybindHelp.SetActive(true);
                        if (Input.GetKeyDown(KeyCode.UpArrow))
                        {
                            SetArrow(0);
                        }
                        if (Input.GetKeyDown(KeyCode.LeftArrow))
                        {
                            SetArrow(1);
                        }
                        if (Input.GetKeyDown(KeyCode.DownArrow))
                        {
                            SetArrow(2);
                        }
                        if (Input.GetKeyDown(KeyCode.RightArrow))
                        {
                            SetArrow(3);
                        }
                    }
                }
            }
        }


        // Labels are refreshed every frame from the counts and GetMass.
        hullXText.text = hullX.ToString();
        lightHullXText.text = lightHullX.ToString();
        thrusterXText.text = thrusterX.ToString();
        bursterXText.text = bursterX.ToString();
        massText.text = GetMass().ToString();
    }
    /// <summary>
    /// Assumes the held block's second child carries an ArrowKeyEditor. It is only called while a
    /// thruster or burster is held.
    /// </summary>
    void SetArrow (int newSet)
    {
        dragObject.GetChild(1).GetComponent<ArrowKeyEditor>().arrowSetting = newSet;
        aud.PlayOneShot(audioClips[1]);
    }
    /// <summary>
    /// Snaps to the nearest half-unit point, then moves it onto a cell edge midpoint, where exactly
    /// one coordinate is whole. Example: (2.3, 1.1) rounds to (2.5, 1) and is kept. (2.05, 1.2)
    /// rounds to (2, 1), both whole; y is off by more, so it becomes (2, 1.5).
    /// </summary>
    Vector3 ThrusterAlign(Vector2 inputPos)
    {
        float xVal = Mathf.Round(inputPos.x*2)/2;
        float yVal = Mathf.Round(inputPos.y*2)/2;
        // Whole values give remainder 0. Half values give ±0.5, so negative positions are
        // classified correctly too.
        bool evenX = xVal % 1 == 0;
        bool evenY = yVal % 1 == 0;

        // Both whole is a cell centre and both half is a corner. Either way, shift half a unit
        // toward the cursor along the axis with the larger offset; ties go to x.
        if ((evenX && evenY) || (!(evenX) && !(evenY)))
        {
            float xDif = inputPos.x - xVal;
            float yDif = inputPos.y - yVal;
            float xModifier = 1;
            float yModifier = 1;
            if (xDif < 0)
            {
                xModifier = -1;
            }
            if (yDif < 0)
            {
                yModifier = -1;
            }
            float offset = 0.5f;
            if (Mathf.Abs(xDif) >= Mathf.Abs(yDif))
            {
                float newX = xVal + (offset * xModifier);
                return new Vector3(newX, yVal, -0.75f);
            }
            else
            {
                float newY = yVal + (offset * yModifier);
                return new Vector3(xVal, newY, -0.75f);
            }
        }
        else
        {
            return new Vector3(xVal, yVal, -0.75f);
        }
    }

    /// <summary>
    /// Needs at least one hull or light hull, since thrusters and bursters weigh nothing in
    /// GetMass, and no block held.
    /// </summary>
    public void Deploy()
    {
        if (GetMass() > 0 && dragObject == null)
        {
            rocketName = GameObject.Find("TextMeshPro - InputField").GetComponent<TMP_InputField>().text;

            GameObject[] cubes = GameObject.FindGameObjectsWithTag("Draggable");
            foreach (GameObject go in cubes)
            {
                // Components go on this controller rather than the block, so they survive the
                // scene change. Export type codes are hull 0, thruster 1, light hull 2, burster 3,
                // which differ from the save-file codes.
                ExportInstance instance = gameObject.AddComponent<ExportInstance>();
                if (go.name == "HullCube")
                {
                    instance.type = 0;
                }
                if(go.name == "ThrusterCube")
                {
                    instance.type = 1;
                    instance.rot = go.transform.localEulerAngles.z;
                    instance.keybind = go.transform.GetChild(1).GetComponent<ArrowKeyEditor>().arrowSetting;
                } 
                if (go.name == "LightHullCube")
                {
                    instance.type = 2;
                }
                if (go.name == "BursterCube")
                {
                    instance.type = 3;
                    instance.rot = go.transform.localEulerAngles.z;
                    instance.keybind = go.transform.GetChild(1).GetComponent<ArrowKeyEditor>().arrowSetting;
                }
                instance.x = go.transform.position.x;
                instance.y = go.transform.position.y;
            }
            // Saved before leaving so the next Start restores this layout.
            SaveRocket("Autosave", false);
            SceneManager.LoadScene("space",LoadSceneMode.Single);
        }
        else
        {
            aud.PlayOneShot(audioClips[6]);
        }
    }
    public void SaveRocket(string rocketName, bool playSfx)
    {
        if (playSfx)
        {
            aud.PlayOneShot(audioClips[4]);
        }
        // Empty means use the name typed in the input field.
        if (rocketName == string.Empty)
        {
            rocketName = GameObject.Find("TextMeshPro - InputField").GetComponent<TMP_InputField>().text;
        }
        string path = folderPath + rocketName + ".txt";
        
        // Truncating first, then opening for append, overwrites any earlier file of that name.
        File.WriteAllText(path, string.Empty);
        StreamWriter writer = new StreamWriter(path, true);
        // The header is the input field text even for Autosave, so loading restores the displayed
        // name.
        writer.WriteLine(GameObject.Find("TextMeshPro - InputField").GetComponent<TMP_InputField>().text);

        GameObject[] cubes = GameObject.FindGameObjectsWithTag("Draggable");
        
        foreach (GameObject go in cubes)
        {
            string type = string.Empty;
            int rotation = -1;
            // Save codes: hull 0, light hull 1, thruster 2, burster 3. Hull lines carry -1 as the
            // keybind.
            switch (go.name)
            {
                case "HullCube":
                    type = "0";
                    break;
                case "LightHullCube":
                    type = "1";
                    break;
                case "ThrusterCube":
                    type = "2";
                    rotation = go.transform.GetChild (1).GetComponent<ArrowKeyEditor> ().arrowSetting;
                    break;
                case "BursterCube":
                    type = "3";
                    rotation = go.transform.GetChild (1).GetComponent<ArrowKeyEditor> ().arrowSetting;
                    break;
            }
            // Line format: type(name);x,y!arrow, where arrow is -1 for hull blocks. Positions use
            // '.' as the decimal mark in every culture, so the ',' stays the only separator.
            writer.WriteLine(type + '(' + go.name + ");" + go.transform.position.x.ToString(CultureInfo.InvariantCulture) + ','+ go.transform.position.y.ToString(CultureInfo.InvariantCulture) + '!' + rotation);
        }
        // Close flushes the buffered lines to disk.
        writer.Close();
    }
    public void LoadRocket(string rocketName, bool playSfx)
    {
        if (playSfx)
        {
            aud.PlayOneShot(audioClips[5]);
        }
        if (rocketName == string.Empty)
        {
            rocketName = GameObject.Find("TextMeshPro - InputField").GetComponent<TMP_InputField>().text;
        }

        string path = folderPath + rocketName + ".txt";
        using StreamReader reader = new StreamReader(path);
        // Resets the inventory to 99 each before loading counts the blocks down; only once the
        // file is open, so a missing file leaves the canvas as it was.
        ClearCanvas(false);
        // The first line is the rocket name; every other line is one block.
        GameObject.Find("TextMeshPro - InputField").GetComponent<TMP_InputField>().text = reader.ReadLine();
        // Each line is cut at its first '(', ';', ',' and '!'. Example: "2(ThrusterCube);2.5,1!3"
        // gives type 2, x 2.5, y 1 and keybind 3.
        while (!reader.EndOfStream)
        {
            string curLine = reader.ReadLine();

            int parenIndex = curLine.IndexOf("(");
            int semicolonIndex = curLine.IndexOf(";");
            int commaIndex = curLine.IndexOf(",");
            int bangIndex = curLine.IndexOf("!");
            int type = int.Parse(curLine.Substring(0,parenIndex));
            float x = float.Parse(curLine.Substring(semicolonIndex+1,commaIndex-semicolonIndex-1), CultureInfo.InvariantCulture);
            float y = float.Parse(curLine.Substring(commaIndex+1,bangIndex-commaIndex-1), CultureInfo.InvariantCulture);
            int keybind = int.Parse(curLine.Substring(bangIndex+1));
            // Type codes other than 0 to 3 are parsed but spawn nothing.
            switch (type)
            {
                case 0:
                    // Loaded blocks rest at z -0.75 with no rotation, and each one lowers its
                    // inventory count, so 99 minus the number loaded remains.
                    GameObject go = Instantiate(hullCubePrefab, new Vector3(x, y, -0.75f), Quaternion.identity);
                    go.name = "HullCube";
                    hullX--;
                    break;
                case 1:
                    go = Instantiate(lightHullCubePrefab, new Vector3(x, y, -0.75f), Quaternion.identity);
                    go.name = "LightHullCube";
                    lightHullX--;
                    break;
                case 2:
                    go = Instantiate(thrusterCubePrefab, new Vector3(x, y, -0.75f), Quaternion.identity);
                    go.name = "ThrusterCube";
                    go.transform.GetChild(1).GetComponent<ArrowKeyEditor>().arrowSetting = keybind;
                    thrusterX--;
                    break;
                case 3:
                    go = Instantiate(bursterCubePrefab, new Vector3(x, y, -0.75f), Quaternion.identity);
                    go.name = "BursterCube";
                    go.transform.GetChild(1).GetComponent<ArrowKeyEditor>().arrowSetting = keybind;
                    bursterX--;
                    break;
            }
        }
    }
    /// <summary>
    /// Hull counts 1 and light hull 0.25; thrusters and bursters count 0. Example: 3 hulls and 2
    /// light hulls give 3.5.
    /// </summary>
    float GetMass()
    {
        float mass = 0;
        GameObject[] cubes = GameObject.FindGameObjectsWithTag("Draggable");
        foreach (GameObject go in cubes)
        {
            if (go.name == "HullCube")
            {
                mass++;
            }
            if (go.name == "LightHullCube")
            {
                mass += 0.25f;
            }
        }
        return mass;
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, so code later in the same frame still finds
    /// the old blocks by tag.
    /// </summary>
    public void ClearCanvas(bool clearName)
    {
        if (clearName)
        {
            GameObject.Find("TextMeshPro - InputField").GetComponent<TMP_InputField>().text = string.Empty;
        }

        GameObject[] cubes = GameObject.FindGameObjectsWithTag("Draggable");
        if (cubes.Length > 0)
        {
            // The sound plays only if there was something to clear.
            aud.PlayOneShot(audioClips[5]);
        }
        foreach (GameObject go in cubes)
        {
            Destroy(go);
        }
        hullX = 99;
        lightHullX = 99;
        thrusterX = 99;
        bursterX = 99;
    }
}

/*
 * Flies a rocket built from cubes, switching between a grounded state, where it is parented to a
 * planet and held still, and a free state driven by arrow-key thrust. Bootup sorts the cube
 * objects into per-direction lists. ListenForInput reads those lists each frame, applying held-key
 * force from thruster cubes and one-shot impulses from burster cubes at each cube's position.
 * OnCollisionEnter lands the rocket on a planet, Update launches it again, and regroundTimer keeps
 * the two from happening back to back. Update also drops breadcrumbs, applies friction, toggles
 * the targeting display and picks a reference point with a mouse click.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using TMPro;
using System.Linq;
using UnityEngine;

public class RocketController : MonoBehaviour
{
    //component references
    private Rigidbody rb;
    private AudioSource aud;
    private GravityReceiver grav;

    public string rocketName = "Rocket";
    [Header("Attributes")]
    public float thrust;
    public float torque;

    public float breadcrumbInterval; //interval between creating breadcrumbs
    private float breadcrumbTimer;

    public bool breadcrumbs = true; //"breadcrumbs" flag for trails when moving around
    public bool setGravityOn; //is gravity on initially?
    public bool gravityOn = true; //is gravity toggled when landing and launching?
    public bool targetingNodeOn = true;
    public Transform referencePoint; //a reference point for the targetting computer
    public float startRotation; //rotation the rocket starts off at
    /// <summary>
    /// Height of the rocket above its parent's origin along the parent's local y.
    /// RocketInstantiator sets it to 0.55 minus a tenth of the lowest hull row, and both Bootup and
    /// landing apply it.
    /// </summary>
    public float vertOffset;

    public float friction = 1; //friction for slowing down when moving in space

    public bool grounded = true; //is the rocket touching a planet?
    /// <summary>
    /// Seconds since the last launch. Landing requires more than 0.1, so planet contacts during the
    /// first 0.1 s after lifting off are ignored.
    /// </summary>
    private float regroundTimer; //timer for usage in regrounding
    [Header("States")]
    public bool controlling; //is the player currently trying to move the rocket?

    public bool planetarySnag = true; //is being anchored to a planet enabled?
    private Vector3 snagRate = Vector3.zero; //the rate of change in planet rotation/movement
    /// <summary>
    /// Replaced on each landing; the launch step reads its Planet component.
    /// </summary>
    public GameObject homePlanet; //the last planet that the rocket was landed on

    [Header("References")]
    public AudioClip thrustSfx;
    public AudioClip hitSfx;
    public AudioClip launchSfx;
    public AudioClip nodeToggleSfx0;
    public AudioClip nodeToggleSfx1;
    public GameObject breadcrumbRef;
    public GameObject explosionRef;

    /// <summary>
    /// Filled by Bootup with every loaded object named ThrusterCube; these cubes push for as long
    /// as their key is held.
    /// </summary>
    public List<GameObject> allThrusterCubes = new List<GameObject>(); //all instances of thruster cubes on the rocket

    //"smart cubes" that use the appropriate forcemode:
    public List<GameObject> allBursterCubes = new List<GameObject>();

    //exhaust cubes that are sorted into four directions that correlate with movement controls:
    public List<GameObject> thrusterCubesUp = new List<GameObject>();
    public List<GameObject> thrusterCubesLeft = new List<GameObject>();
    public List<GameObject> thrusterCubesDown = new List<GameObject>();
    public List<GameObject> thrusterCubesRight = new List<GameObject>();

    public List<GameObject> bursterCubesUp = new List<GameObject>();
    public List<GameObject> bursterCubesLeft = new List<GameObject>();
    public List<GameObject> bursterCubesDown = new List<GameObject>();
    public List<GameObject> bursterCubesRight = new List<GameObject>();

    private void Awake()
    {
        //get components
        rb = GetComponent<Rigidbody>();
        aud = GetComponent<AudioSource>();
        grav = GetComponent<GravityReceiver>();
        // Found by name, so homePlanet stays null until the first landing if no object called
        // Earth exists.
        homePlanet = GameObject.Find("Earth");
        // Gravity starts according to setGravityOn; after that, landing and launching switch it
        // only when gravityOn is set.
        grav.enabled = setGravityOn;
        // Initial spin about z, in radians per second as Rigidbody angular velocity is measured.
        rb.angularVelocity = new Vector3(0, 0, startRotation);
    }
    /// <summary>
    /// Searches all loaded objects by name, not only this rocket's children, so it must run after
    /// RocketInstantiator has created and named the cubes. Each cube's ArrowKeySetting value picks
    /// its list: 0 up, 1 left, 2 down, 3 right. Any other value leaves the cube in no list, so it
    /// never fires.
    /// </summary>
    public void Bootup()
    {   
        allThrusterCubes = new List<GameObject>(Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.name == "ThrusterCube"));
        allBursterCubes = new List<GameObject>(Resources.FindObjectsOfTypeAll<GameObject>().Where(obj => obj.name == "BursterCube"));
        thrusterCubesUp = new List<GameObject>();
        thrusterCubesLeft = new List<GameObject>();
        thrusterCubesDown = new List<GameObject>();
        thrusterCubesRight = new List<GameObject>();
        foreach (GameObject cube in allThrusterCubes)
        {
            switch (cube.GetComponent<ArrowKeySetting>().arrowSetting)
            {
                case 0:
                    thrusterCubesUp.Add(cube);
                    break;
                case 1:
                    thrusterCubesLeft.Add(cube);
                    break;
                case 2:
                    thrusterCubesDown.Add(cube);
                    break;
                case 3:
                    thrusterCubesRight.Add(cube);
                    break;
            }
        }
        foreach (GameObject burstCube in allBursterCubes)
        {
            switch (burstCube.GetComponent<ArrowKeySetting>().arrowSetting)
            {
                case 0:
                    bursterCubesUp.Add(burstCube);
                    break;
                case 1:
                    bursterCubesLeft.Add(burstCube);
                    break;
                case 2:
                    bursterCubesDown.Add(burstCube);
                    break;
                case 3:
                    bursterCubesRight.Add(burstCube);
                    break;
            }
        }

        // Seats the rocket at vertOffset above its parent's origin, applying the offset the
        // instantiator has just computed.
        transform.localPosition = new Vector3(0f, vertOffset, 0f);
    }
    /// <summary>
    /// The Sun check runs first, so touching it destroys the rocket even while grounded. A landing
    /// needs three things: a Planet component on the other object, the rocket airborne, and more
    /// than 0.1 s since launch.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        Debug.Log("Collision!");
        //if the rocket is hitting a planet when it's not grounded...
        if(col.gameObject.name == "Sun")
        {
            Instantiate(explosionRef, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        else if (!grounded && col.gameObject.GetComponent<Planet>()!= null && regroundTimer > 0.1f)
        {
            grounded = true;
            if (gravityOn)
            {
                grav.enabled = false;
            }
            // Zeroed here at the moment of landing, and again on every grounded frame in Update.
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;

            homePlanet = col.gameObject;

            //rotate the object to face the planet
  
            ContactPoint contact = col.contacts[0];
            // Direction from the planet centre to the rocket; only its x sign and its angle from
            // world up are used below.
            Vector3 heading = (transform.position - homePlanet.transform.position);

            //angle magic:
            float angle = Vector3.Angle(heading, Vector3.up);
            if (heading.x <= 0f)
            {
                angle = 360 - angle;
                Debug.Log(heading + ", " + angle + ", LEFT");
            }
            else
            {
                Debug.Log(heading + ", " + angle + ", RIGHT");
            }
            transform.SetParent(col.gameObject.transform);
            transform.localPosition = new Vector3(0f, vertOffset, 0f);
            transform.localEulerAngles = Vector3.zero;
            // With local rotation zeroed, the rocket's world z equals the planet's. Rotating by
            // -angle minus the planet's z therefore leaves the rocket at world z of -angle,
            // upright on the side it struck. Example: heading (4, 0, 0) gives angle 90, and the
            // -90 turn carries the local up offset round to the planet's right.
            transform.RotateAround(homePlanet.transform.position, Vector3.forward, ((angle * -1) - homePlanet.transform.eulerAngles.z));
            aud.PlayOneShot(hitSfx);
        }
    }
    private void Update()
    {
        // Cleared every frame and set again only when a cube fires in ListenForInput, so it is
        // true only on frames with active thrust.
        controlling = false;
        regroundTimer += Time.deltaTime;
        if (grounded)
        {
            
            //start rocket if up arrow key is pressed
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                // Launch adds a velocity change of 2 along the rocket's up and then reparents it
                // to the Solar System object so it stops following the planet. ListenForInput is
                // skipped this frame, so the same key press does not also fire the up bursters.
                rb.AddForce(transform.up*2, ForceMode.VelocityChange);
                snagRate = homePlanet.GetComponent<Planet>().GetSnag() / Time.deltaTime;
                aud.PlayOneShot(launchSfx);
                grounded = false;
                regroundTimer = 0f;
                if (gravityOn)
                {
                    grav.enabled = true;
                }
                transform.SetParent(GameObject.Find("Solar System").transform);
            } 
        }
        else
        {
            ListenForInput();
        }

        //handle breadcrumbs
        if (breadcrumbs)
        {
            breadcrumbTimer += Time.deltaTime;
            if (breadcrumbTimer >= breadcrumbInterval)
            {
                // Subtracting keeps the overshoot so spacing stays even, and at most one crumb
                // spawns per frame. Example: interval 0.5, timer 0.48 plus 0.04 spawns one crumb
                // and leaves 0.02.
                breadcrumbTimer -= breadcrumbInterval;
                Instantiate(breadcrumbRef, transform.position, transform.rotation, GameObject.Find("Breadcrumbs").transform);
            }
        }

        // This runs after the launch step, which has already cleared grounded, so the launch
        // velocity survives its first frame. While the rocket is still grounded, both velocities
        // are zeroed every frame.
        if (grounded)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }

        //debug purposes, show velocity
        if (Input.GetKeyDown(KeyCode.F1))
        {
            Debug.Log(rb.velocity);
        }

        //slow down (friction)
        rb.velocity = Vector3.ClampMagnitude(rb.velocity, Mathf.Max(0, rb.velocity.magnitude - friction * Time.deltaTime));
        // Both clamps shrink speed by friction units per second, down to zero. Example: friction
        // 1, deltaTime 0.02, speed 3 gives 2.98.
        rb.angularVelocity = Vector3.ClampMagnitude(rb.angularVelocity, Mathf.Max(0, rb.angularVelocity.magnitude - friction * Time.deltaTime));

        if (Input.GetKeyDown(KeyCode.I))
        {
            targetingNodeOn = !targetingNodeOn;
            if (targetingNodeOn)
            {
                aud.PlayOneShot(nodeToggleSfx0);
            }
            else
            {
                aud.PlayOneShot(nodeToggleSfx1);
            }
        }
        //handle targeting node:
        TargetingNode();

        // A left click ray-casts from the follow camera and keeps the hit only if it has a
        // ReferencePoint whose rocket flag is false. Clicks on anything else leave the current
        // reference point unchanged.
        if(Input.GetKeyDown(KeyCode.Mouse0) && targetingNodeOn)
        {
            Camera followCamera = GameObject.Find("Follow Camera").GetComponent<Camera>();
            Ray ray = followCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if(hit.transform.GetComponent<ReferencePoint>() != null && !hit.transform.GetComponent<ReferencePoint>().rocket)
                {
                    aud.PlayOneShot(nodeToggleSfx0);
                    referencePoint = hit.transform;
                }
            }
        }
    }
    /// <summary>
    /// Maps a cube's local z rotation to a push direction in rocket space. Only 0, 90, 180 and 270
    /// (after rounding to whole degrees, 360 counting as 0) push. Any other angle gives zero force,
    /// but the cube still animates and plays sound.
    /// </summary>
    private Vector3 GetForceDir(GameObject cube)
    {
        switch (Mathf.RoundToInt(cube.transform.localEulerAngles.z) % 360)
        {
            case 0:
                return transform.up;
            case 90:
                return transform.right * -1;
            case 180:
                return transform.up * -1;
            case 270:
                return transform.right;
            default:
                return Vector3.zero;
        }
    }
    /// <summary>
    /// Moves each direct child of the rocket by horShift along world x, leaving the rocket's own
    /// transform in place; deeper descendants move with their parents. GetComponentsInChildren also
    /// returns this transform, which the parent test skips.
    /// </summary>
    public void HorizontalShift(float horShift)
    {
        Transform[] allTransforms = GetComponentsInChildren<Transform>();
        foreach(Transform trans in allTransforms)
        {
            if(trans.parent == transform)
            {
                Debug.Log(trans.name);
                trans.Translate(new Vector3(horShift, 0f, 0f), Space.World);
            }
        }
    }
    public void TargetingNode()
    {
        // Shows or hides the first child of the first child to match targetingNodeOn.
        transform.GetChild(0).GetChild(0).gameObject.SetActive(targetingNodeOn);
    }
    /// <summary>
    /// Held arrow keys push through the matching thruster cubes every frame with force 2 × thrust.
    /// A key pressed down this frame also fires the matching burster cubes once, with impulse
    /// thrust. Each force is applied at the cube's position, so a cube off the centre of mass also
    /// turns the rocket.
    /// </summary>
    private void ListenForInput() {
        //handle keys:


        if (Input.GetKey(KeyCode.UpArrow))
        {
            foreach (GameObject cube in thrusterCubesUp)
            {
                rb.AddForceAtPosition(GetForceDir(cube) * thrust * 2, cube.transform.position, ForceMode.Force);
                cube.transform.GetChild(0).GetComponent<ThrusterAnimation>().Thrust();
                // Plays once per cube per frame, so several cubes on one key layer the sound.
                aud.PlayOneShot(thrustSfx);
                controlling = true;
            }
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            foreach (GameObject cube in thrusterCubesLeft)
            {
                rb.AddForceAtPosition(GetForceDir(cube) * thrust * 2, cube.transform.position, ForceMode.Force);
                cube.transform.GetChild(0).GetComponent<ThrusterAnimation>().Thrust();
                aud.PlayOneShot(thrustSfx);
                controlling = true;
            }
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            foreach (GameObject cube in thrusterCubesDown)
            {
                rb.AddForceAtPosition(GetForceDir(cube) * thrust *2, cube.transform.position, ForceMode.Force);
                cube.transform.GetChild(0).GetComponent<ThrusterAnimation>().Thrust();
                aud.PlayOneShot(thrustSfx);
                controlling = true;
            }
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            foreach (GameObject cube in thrusterCubesRight)
            {
                rb.AddForceAtPosition(GetForceDir(cube) * thrust * 2, cube.transform.position, ForceMode.Force);
                cube.transform.GetChild(0).GetComponent<ThrusterAnimation>().Thrust();
                aud.PlayOneShot(thrustSfx);
                controlling = true;
            }
        }
        //handle burst controls:

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            foreach (GameObject cube in bursterCubesUp)
            {
                rb.AddForceAtPosition(GetForceDir(cube) * thrust, cube.transform.position, ForceMode.Impulse);
                cube.transform.GetChild(0).GetComponent<ThrusterAnimation>().Thrust();
                aud.PlayOneShot(launchSfx);
                controlling = true;
            }
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            foreach (GameObject cube in bursterCubesLeft)
            {
                rb.AddForceAtPosition(GetForceDir(cube) * thrust, cube.transform.position, ForceMode.Impulse);
                cube.transform.GetChild(0).GetComponent<ThrusterAnimation>().Thrust();
                aud.PlayOneShot(launchSfx);
                controlling = true;
            }
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            foreach (GameObject cube in bursterCubesDown)
            {
                rb.AddForceAtPosition(GetForceDir(cube) * thrust, cube.transform.position, ForceMode.Impulse);
                cube.transform.GetChild(0).GetComponent<ThrusterAnimation>().Thrust();
                aud.PlayOneShot(launchSfx);
                controlling = true;
            }
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            foreach (GameObject cube in bursterCubesRight)
            {
                rb.AddForceAtPosition(GetForceDir(cube) * thrust, cube.transform.position, ForceMode.Impulse);
                cube.transform.GetChild(0).GetComponent<ThrusterAnimation>().Thrust();
                aud.PlayOneShot(launchSfx);
                controlling = true;
            }
        }
    }
}

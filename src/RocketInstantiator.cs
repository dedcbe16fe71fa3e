/*
 * Builds the player's rocket from the cube layout left by the builder scene, then removes the
 * objects that carried it. Start reads the ExportInstance components from the object named
 * Controller. InstantiateRocket then creates one cube per entry under the Rocketship object, sums
 * the mass and tracks hull bounds. From those bounds it sets a horizontal shift and a vertical
 * offset on RocketController before calling Bootup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class RocketInstantiator : MonoBehaviour
{
    public List<ExportInstance> import;

    public GameObject hullCubePrefab;
    public GameObject lightHullCubePrefab;
    public GameObject thrusterCubePrefab;
    public GameObject bursterCubePrefab;

    // Start is called before the first frame update
    void Start()
    {
        // The layout is read once: the controller object and this instantiator are both destroyed
        // right after.
        GameObject importControllerRef = GameObject.Find("Controller");
        if (importControllerRef != null)
        {
            import = new List<ExportInstance>(importControllerRef.GetComponents<ExportInstance>());
            InstantiateRocket(importControllerRef.GetComponent<BuilderWorkshopController>().rocketName);
        }
        Destroy(importControllerRef);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void InstantiateRocket(string rocketName)
    {
        GameObject rocket = GameObject.Find("Rocketship");
        // Hull cubes weigh 1 and light hull cubes 0.25, while thruster and burster cubes add
        // nothing. The total becomes the Rigidbody mass.
        float mass = 0;

        //bounds
        float highX = -10f;
        // Starting bounds that any hull cube within plus or minus 10 replaces. Only hull and light
        // hull cubes update them, so thruster and burster cubes never affect centring.
        float lowX = 10f;
        float highY = -10f;
        float lowY = 10f;

        //instantiate cubes
        foreach (ExportInstance instance in import)
        {
            GameObject obj = null;
            switch (instance.type)
            {
                case 0: //hull cube
                    obj = Instantiate(hullCubePrefab, rocket.transform);
                    obj.name = "HullCube";
                    mass += 1;
                    if (instance.x > highX)
                    {
                        highX = instance.x;
                    }
                    if (instance.x < lowX)
                    {
                        lowX = instance.x;
                    }
                    if (instance.y > highY)
                    {
                        highY = instance.y;
                    }
                    if (instance.y < lowY)
                    {
                        lowY = instance.y;
                    }
                    break;
                case 1: //exhaust cube (exhausts when keys are pressed)
                    obj = Instantiate(thrusterCubePrefab, rocket.transform);
                    // Bootup finds cubes by exactly this name, and the same holds for BursterCube
                    // below.
                    obj.name = "ThrusterCube";
                    obj.GetComponent<ArrowKeySetting>().arrowSetting = instance.keybind;
                    break;
                case 2: //hull cube (light)
                    obj = Instantiate(lightHullCubePrefab, rocket.transform);
                    obj.name = "LightHullCube";
                    mass += 0.25f;
                    if (instance.x > highX)
                    {
                        highX = instance.x;
                    }
                    if (instance.x < lowX)
                    {
                        lowX = instance.x;
                    }
                    if (instance.y > highY)
                    {
                        highY = instance.y;
                    }
                    if (instance.y < lowY)
                    {
                        lowY = instance.y;
                    }
                    break;
                case 3: //exhaust cube (bursts when keys are pressed)
                    obj = Instantiate(bursterCubePrefab, rocket.transform);
                    obj.name = "BursterCube";
                    obj.GetComponent<ArrowKeySetting>().arrowSetting = instance.keybind;
                    break;
            }

            obj.transform.localPosition = new Vector3(instance.x, instance.y, 0);
            obj.transform.localEulerAngles = new Vector3(0, 0, instance.rot);
        }
        // Sizes count cubes inclusively: hull x from 0 to 3 gives width 4.
        float width = highX - lowX + 1;
        float height = highY - lowY + 1;
        Debug.Log("Height: " + height + "; High: " + highY + "; Low: " + lowY);
        float horShift = 0;
        // A single column is moved straight onto x 0; otherwise the bounds step by 0.5 until their
        // magnitudes meet. Example: x from 0 to 3 steps to 1.5 and -1.5, giving horShift -1.5,
        // which is halved to -0.75 when passed to HorizontalShift.
        if (width == 1)
        {
            horShift = highX * -1;
            Debug.Log("Oneshift");
        }
        else if (Mathf.Abs(highX) > Mathf.Abs(lowX))
        {
            Debug.Log("Leftshift");
            while (Mathf.Abs(highX) > Mathf.Abs(lowX))
            {
                highX -= 0.5f;
                lowX -= 0.5f;
                horShift -= 0.5f;
            }
        }
        else if (Mathf.Abs(highX) < Mathf.Abs(lowX))
        {
            Debug.Log("Rightshift");
            while (Mathf.Abs(highX) < Mathf.Abs(lowX))
            {
                highX += 0.5f;
                lowX += 0.5f;
                horShift += 0.5f;
            }
        }
        // Both branches come to -lowY, because highY + 1 - height equals lowY and that branch runs
        // only when lowY is above 0. Example: rows 1 to 3 give height 3 and vertShift -1, so
        // vertOffset is 0.45; a lowest row of -2 gives 0.75.
        float vertShift = 0;
        if (lowY < 0)
        {
            vertShift = lowY * -1;
        }
        else if (highY + 1 > height)
        {
            vertShift = ((highY + 1 - height) * -1);
        }
        // vertOffset must be set before Bootup, which applies it to the rocket's position.
        RocketController controller = rocket.GetComponent<RocketController>();
        controller.rocketName = rocketName;
        controller.HorizontalShift(horShift/2);
        controller.vertOffset = 0.55f + (vertShift * 0.1f);
        rocket.GetComponent<Rigidbody>().mass = mass;

        controller.Bootup();
    }
}

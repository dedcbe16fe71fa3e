using UnityEngine;

public class Buttons : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClearCanvas()
    {
        // Needs a "Controller" object carrying the BuilderWorkshopController.
        GameObject.Find("Controller").GetComponent<BuilderWorkshopController>().ClearCanvas(true);
    }
    public void Save()
    {
        // The empty name makes the workshop take the file name from the input field.
        GameObject.Find("Controller").GetComponent<BuilderWorkshopController>().SaveRocket(string.Empty, true);
    }
    public void Load()
    {
        GameObject.Find("Controller").GetComponent<BuilderWorkshopController>().LoadRocket(string.Empty, true);
    }
}

using UnityEngine;

public class ExportInstance : MonoBehaviour
{
    /// <summary>
    /// 0 hull, 1 thruster, 2 light hull, 3 burster, set in Deploy.
    /// </summary>
    public int type;
    public float x;
    public float y;
    public float rot;
    public int keybind;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

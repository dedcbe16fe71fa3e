using UnityEngine;

public class ArrowKeySetting : MonoBehaviour
{
    /// <summary>
    /// Holds an arrow index in the same 0 to 3 range as ArrowKeyEditor.
    /// </summary>
    public int arrowSetting;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
}

using UnityEngine;

public class GravityEmitter : MonoBehaviour
{
    /// <summary>
    /// Full pull inside minRange, fading linearly to zero at maxRange.
    /// </summary>
    public float minRange;
    public float maxRange;
    public float massMultiplier = 1f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

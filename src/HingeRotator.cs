using UnityEngine;

public class HingeRotator : MonoBehaviour
{
    public float rotRate = 3;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Rotates rotRate degrees per second on a fixed step.
        transform.localEulerAngles += new Vector3(0, 0, rotRate * Time.fixedDeltaTime);
    }
}

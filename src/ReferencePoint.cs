using UnityEngine;

public class ReferencePoint : MonoBehaviour
{
    public bool rocket; //make true if the point belongs to the rocket
    private Vector3 lastPosition;
    private float lastRotation;
    public Vector3 velocity;
    public float speed;
    public float rotationSpd;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // The first step measures from the origin, so it gives a spike in velocity.
        velocity = (transform.position - lastPosition)/Time.fixedDeltaTime;
        speed = velocity.magnitude;
        // Flips the sign so clockwise spin counts as positive; wrapping past 360 degrees gives one
        // large spike.
        rotationSpd = (transform.eulerAngles.z - lastRotation)/Time.fixedDeltaTime * -1;
        lastPosition = transform.position;
        lastRotation = transform.eulerAngles.z;
    }
}

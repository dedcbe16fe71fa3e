using UnityEngine;

public class Planet : MonoBehaviour
{
    private Vector3 lastPos;
    private Vector3 currentPos;
    // Start is called before the first frame update
    void Start()
    {
        currentPos = transform.position;
        lastPos = currentPos;
    }

    // Update is called once per frame
    void Update()
    {
        lastPos = currentPos;
        currentPos = transform.position;
    }

    /// <summary>
    /// Movement over the last frame; the rocket can add it to move along with the planet.
    /// </summary>
    public Vector3 GetSnag()
    {
        // Zero in the first frame, because Start sets lastPos to the same position.
        Vector3 snag = currentPos - lastPos;
        return snag;
    }
}

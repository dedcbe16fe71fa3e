using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    private Transform trans;
    private Transform rocket;
    // Start is called before the first frame update
    void Start()
    {
        trans = GetComponent<Transform>();
        rocket = GameObject.Find("Rocketship").GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the camera at z -50, looking at the rocket from in front.
        trans.position = new Vector3(rocket.position.x, rocket.position.y, -50);
    }
}

/*
 * Handles scene-wide input in space. Escape loads build index 0. Each scroll frame multiplies the
 * follow camera's orthographicSize by 0.9 going forward or 1.1 going back, then clamps it to 5
 * through 100. Example: size 5.4 scrolled in becomes 4.86, then 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpaceController : MonoBehaviour
{
    private Camera followCamera;
    // Start is called before the first frame update
    void Start()
    {
        followCamera = GameObject.Find("Follow Camera").GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
        if (Input.GetAxisRaw("Mouse ScrollWheel") > 0f) // forward
        {
            followCamera.orthographicSize *= 0.9f;
        }
        if (Input.GetAxisRaw("Mouse ScrollWheel") < 0f) // backwards
        {
            followCamera.orthographicSize *= 1.1f;
        }
        if(followCamera.orthographicSize < 5f)
        {
            followCamera.orthographicSize = 5f;
        }
        if(followCamera.orthographicSize > 100f)
        {
            followCamera.orthographicSize = 100f;
        }
    }
}

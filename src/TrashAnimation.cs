using UnityEngine;

/// <summary>
/// The trash can by the tray. Its lid, child 0, lies shut for shutTime after a block is deleted,
/// then swings open again.
/// </summary>
public class TrashAnimation : MonoBehaviour
{
    public float shutTime = 0.5f;
    public float openAngle = 30f;
    private float shutTimer;
    private Transform lid;

    // Start is called before the first frame update
    void Start()
    {
        lid = transform.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {
        shutTimer -= Time.deltaTime;
        lid.localEulerAngles = new Vector3(0, 0, shutTimer > 0 ? 0 : openAngle);
    }

    public void CloseShut()
    {
        shutTimer = shutTime;
    }
}

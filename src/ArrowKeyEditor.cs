using UnityEngine;

public class ArrowKeyEditor : MonoBehaviour
{
    public int arrowSetting;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Cancels the parent's rotation so the arrow keeps a fixed world-facing direction however
        // the block is turned.
        transform.localEulerAngles = transform.parent.localEulerAngles * -1;
        // Each setting step is a quarter turn: 0 up, 1 left, 2 down, 3 right, matching SetArrow in
        // the workshop.
        transform.localEulerAngles += new Vector3(0, 0, arrowSetting * 90);
    }
}

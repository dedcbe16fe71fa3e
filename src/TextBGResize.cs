/*
 * Keeps a background box as wide as its text child, at a fixed height of 54. Every frame it also
 * copies the rocket name from the object named Controller into that text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBGResize : MonoBehaviour
{
    private RectTransform selfRect;
    private RectTransform childRect;
    private Text rocketName;
    private BuilderWorkshopController controller; 
    // Start is called before the first frame update
    void Start()
    {
        selfRect = transform.GetComponent<RectTransform>();
        childRect = transform.GetChild(0).GetComponent<RectTransform>();
        rocketName = transform.GetChild(0).GetComponent<Text>();
        controller = GameObject.Find("Controller").GetComponent<BuilderWorkshopController>();
    }

    // Update is called once per frame
    void Update()
    {
        selfRect.sizeDelta = new Vector2(childRect.sizeDelta.x, 54);
        rocketName.text = controller.rocketName;
    }
}

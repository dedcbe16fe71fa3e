/*
 * Test harness for dialogue boxes: pressing T spawns a new text box under the object named Canvas
 * and starts it on a fixed four-line script. Each press adds another box, and this code keeps no
 * reference to earlier ones.
 */
using UnityEngine;

public class TextTestController : MonoBehaviour
{
    public GameObject textBox;
    public AudioClip[] sfx;
    private AudioSource aud;

    // Start is called before the first frame update
    void Start()
    {
        aud = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            CreateTextBox(new string[] { "Hello there! This is something of a test, you see.", 
                "It doesn't have to be particularly complicated or anything.",
                "But it does need to get the job done!", 
                "Okay, bye!"});
        }
    }
    private void CreateTextBox(string[] script)
    {
        GameObject newTextBox = Instantiate(textBox, GameObject.Find("Canvas").transform);
        AutotypingText writer = newTextBox.GetComponent<AutotypingText>();
        writer.StartScript(script);
    }
}

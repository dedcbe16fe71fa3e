/*
 * Runs a scripted tutorial as a counter, progress, that alternates between waiting and acting.
 * Even stages wait on a one-shot timer and then open a dialogue box. TextBoxFinish moves stages 0,
 * 2 and 4 on, and during stages 0 and 2 Update calls ConditionalAdvance once the rocket's node is
 * on or a reference point is chosen. Odd stages 1 and 3 zoom the camera and rearm the timer. Stage
 * 5 reveals a hidden planet and leaves progress at 6, where nothing else runs.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class StoryController : MonoBehaviour
{

    /// <summary>
    /// Stage index: 0 intro, 1 zoom out, 2 star dialogue, 3 zoom in, 4 explanation, 5 reveal, 6
    /// done.
    /// </summary>
    public int progress;

    /// <summary>
    /// Countdown to the next dialogue; zero or below means idle.
    /// </summary>
    private float timer;
    private float interpolateTimer;
    public GameObject textBox;
    public AudioClip[] sfx;
    private AudioSource aud;

    private AutotypingText autotypingText;

    private RocketController rocket;
    private Camera cam;

    private GameObject redPlanet;
    // Start is called before the first frame update
    void Start()
    {
        // The first dialogue opens one second after the scene starts.
        timer = 1;
        aud = GetComponent<AudioSource>();
        rocket = GameObject.Find("Rocketship").GetComponent<RocketController>();
        cam = GameObject.Find("Follow Camera").GetComponent<Camera>();
        redPlanet = GameObject.Find("RedPlanet Hinge");
        // Kept hidden until stage 5.
        redPlanet.SetActive(false);
    }
 
    // Update is called once per frame
    void Update()
    {
        Timer();
        switch (progress)
        {
            case 1:
                // Zooms from 20 to 30 over one second, then waits one second before stage 2's
                // dialogue.
                if(CameraInterpolate(ref cam, ref interpolateTimer, 1f, 20f, 30f))
                {
                    progress++;
                    timer = 1f;
                }
                break;
            case 3:
                // Zooms back from 30 to 20 over half a second, then stage 4's dialogue follows
                // after a quarter second.
                if (CameraInterpolate(ref cam, ref interpolateTimer, .5f, 30f, 20f))
                {
                    progress++;
                    timer = .25f;
                }
                break;
            case 5:
                ActivateRedPlanet();
                progress++;
                break;
            default:
                break;
        }
        // These checks repeat every frame while the condition holds. The argument matches the
        // number after the tilde on the script line that asks for that action.
        if(autotypingText != null && progress == 0 && rocket.targetingNodeOn)
        {
            autotypingText.ConditionalAdvance(0);
        }
        if (autotypingText != null && progress == 2 && rocket.referencePoint != null)
        {
            autotypingText.ConditionalAdvance(1);
        }
    }
    private void Timer()
    {
        // TimerRing fires only on the frame the countdown crosses zero; afterwards the timer stays
        // idle until a stage sets it again.
        if(timer > 0)
        {
            timer -= Time.deltaTime;
            if(timer <= 0)
            {
                TimerRing();
            }
        }
    }
    private void TimerRing()
    {
        switch (progress)
        {
            case 0:
                CreateTextBox(new string[] { "...Hello? (Press Enter)",
                "...Hello-o? Is anyone there?", 
                "Aha, excellent! It looks like you're picking up my signal!", 
                "My name is Bit, and I'm an artificial intelligence. Nice to meet you!",
                "It's my job to find rockets which are lost in space, and give them a hand. Figuratively speaking.",
                "I see that your navigation systems are offline. Plus, you don't have any thrusters!", 
                "Well, I'll definitely try my best to help you sort that out!",
                "Take my procedurally generated word for it, you'll be flying like new in no time!",
                "First of all, let's get your navigation systems back online.",
                "All you have to do is press the I key on your keyboard. Pretty easy, right? (Press I)~0",
                "And there you have it! Your navigation systems are back up!",
                "But... there seems to be a problem! You haven't set a reference point for your navigation systems.",
                "Without a reference point, it's impossible to know where you are, or where you're going.",
                "Normally, on Earth, you'd just use the ground or something as your reference point.",
                "But since we're in space, it's harder to tell. There's no real up or down, or left or right.",
                "My point is... you need a reference point!",
                "Planets and stars always make for good reference points. Let's check if there are any around here..."});
                break;
            case 2:
                CreateTextBox(true, new string[] {"Aha! That star is perfect!", "Now you just need to set the star as your reference point by clicking it with your mouse. (Click the star)~1",
                "Fantastic! Now your navigation systems are running at their full potential!"});
                break;
            case 4:
                CreateTextBox(new string[] {"You now have access to a lot of useful information.",
                "For example, you can see your position, as well as your speed.",
                "Remember that all of this information is based on your reference point.",
                "In this case, your reference point is the star.",
                "See that your Distance value is around 30?",
                "That means that your position is about 30 units from the center of the star.",
                "Basically, reference points are really useful because you can't describe motion without them." });
                break;
            default:
                break;
        }
        
    }
    private void CreateTextBox(string[] script)
    {
        // Each call makes a new box under the object named Canvas and repoints autotypingText at
        // it, so the checks in Update address the latest box.
        GameObject newTextBox = Instantiate(textBox, GameObject.Find("Canvas").transform);
        autotypingText = newTextBox.GetComponent<AutotypingText>();
        autotypingText.StartScript(script);
    }
    private void CreateTextBox(bool up, string[] script)
    {
        GameObject newTextBox = Instantiate(textBox, GameObject.Find("Canvas").transform);
        autotypingText = newTextBox.GetComponent<AutotypingText>();
        autotypingText.StartScript(script);
        // Pins the box to the top centre of the canvas, 46 units below the top edge, instead of
        // the prefab's own anchoring.
        if (up)
        {
            newTextBox.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
            newTextBox.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
            newTextBox.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 1f);
            newTextBox.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -46, 0);
        }
    }
    /// <summary>
    /// Moves stage 0 to 1 and stage 2 to 3, resetting the zoom timer each time, and moves stage 4
    /// to 5. Calls at any other stage do nothing.
    /// </summary>
    public void TextBoxFinish()
    {
        switch(progress)
        {
            case 0:
                progress++;
                interpolateTimer = 0;
                break;
            case 2:
                progress++;
                interpolateTimer = 0;
                break;
            case 4:
                progress++;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Linear zoom: the size is startValue plus the elapsed fraction of the span times the
    /// distance. Example: span 1, from 20 to 30, 0.5 s elapsed gives 25. The timer clamps at the
    /// span, so the method returns true from the frame it finishes and keeps holding the end value.
    /// </summary>
    private bool CameraInterpolate(ref Camera cam, ref float interpolateTimer, float interpolateTimerRing, float startValue, float endValue)
    {
        if (interpolateTimer < interpolateTimerRing)
        {
            interpolateTimer += Time.deltaTime;
            if (interpolateTimer >= interpolateTimerRing)
            {
                interpolateTimer = interpolateTimerRing;
            }
        }
        float linearValue = interpolateTimer / interpolateTimerRing;
        float distance = endValue - startValue;
        cam.orthographicSize = startValue + linearValue * distance;
        return interpolateTimer == interpolateTimerRing;
    }
    private void ActivateRedPlanet()
    {
        redPlanet.SetActive(true);
    }
}

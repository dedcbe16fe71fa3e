/*
 * Types a script of lines into a child TextMeshProUGUI one character at a time. Punctuation gets a
 * longer pause, and a random clip from ac plays no more often than audCD allows. StartScript loads
 * the lines and opens the first. Update then calls Tick on a countdown. Once a line is done,
 * Return moves on, or ConditionalAdvance does for lines ending in a '~' marker. ConvertQuip
 * pre-wraps each line with '#' padding so no word straddles a row. After the last line the object
 * destroys itself and notifies the Story Controller.
 */
using UnityEngine;
using TMPro;

public class AutotypingText : MonoBehaviour
{
    private string[] quips;
    private string convertedQuip;
    private string typingQuip;
    /// <summary>
    /// Starts at -1 so the first NewQuip lands on index 0.
    /// </summary>
    private int quipIndex = -1;
    private int charIndex = -1;
    private bool atEnd = false;
    /// <summary>
    /// Seconds until the next character. Tick adds each delay rather than assigning it, so time
    /// overshot in one frame is taken off the next pause.
    /// </summary>
    private float nextChar;
    private TextMeshProUGUI text;
    private AudioSource aud;

    public AudioClip[] ac = new AudioClip[]{};
    public float audCD;
    private float audCDTimer;

    /// <summary>
    /// Shown after a finished line; AdvanceArrowsAnimation cycles it.
    /// </summary>
    private string advanceArrowsString = string.Empty;
    private float advanceArrowsTimer = 0.333f;

    /// <summary>
    /// Set by a '~' marker in the text. While true, Return and the arrow animation are blocked
    /// until ConditionalAdvance receives the matching number.
    /// </summary>
    public bool conditionalAdvance = false;
    public int conditionToAdvance = -1;

    // Start is called before the first frame update
    void Start()
    {
        // The text component must sit on the third child of this object.
        text = transform.GetChild(2).GetComponent<TextMeshProUGUI>();
        aud = GetComponent<AudioSource>();
    } //Starts the code off.

    public void StartScript(string[] script)
    {
        audCDTimer = audCD;
        quips = script;
        NewQuip();
    } //Starts the script by taking in a parameter of an array.

    // Update is called once per frame
    void Update()
    {
        if (!atEnd)
        {
            nextChar -= Time.deltaTime;
            audCDTimer -= Time.deltaTime;
            // Tick runs at most once per frame, so pauses shorter than a frame still show only one
            // character per frame.
            if (nextChar <= 0)
            {
                Tick();
            }
            text.text = typingQuip;
        }
        else
        {
            text.text = typingQuip + " " + advanceArrowsString;
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            Advance();
        }

        if (!conditionalAdvance)
        {
            AdvanceArrowsAnimation();
        }
    }

    void NewQuip()
    {
        // Cleared here because a '~' line leaves it set; otherwise every later line would wait for
        // a condition.
        conditionalAdvance = false;
        typingQuip = string.Empty;
        // Zero makes the first character appear on the next Update.
        nextChar = 0;
        quipIndex++;
        // Lines are wrapped for a row width of 37 characters.
        convertedQuip = ConvertQuip(quips[quipIndex], 37);
        charIndex = -1;
        atEnd = false;
    } //Starts a new quip by initializing variables at hand.

    void Tick()
    {
        charIndex++;
        bool playNoise = audCDTimer <= 0;
        // Pauses after a character: 0.5 s for '!', '.' and '?', 0.25 s for ',', and 0.05 s for
        // anything else.
        switch (convertedQuip[charIndex])
        {
            case '!':
            case '.':
            case '?':
                typingQuip += convertedQuip[charIndex];
                nextChar += 0.5f;
                break;
            case ',':
                typingQuip += convertedQuip[charIndex];
                nextChar += 0.25f;
                break;
            // Wrap padding is shown as a space, and the next character is typed in the same call,
            // so padding costs no time and makes no sound of its own.
            case '#':
                typingQuip += ' ';
                playNoise = false;
                Tick();
                break;
            // '~' must be followed by exactly one digit, which becomes the condition. The line
            // counts as finished here, and neither character is shown.
            case '~':
                playNoise = false;
                charIndex++;
                conditionalAdvance = true;
                conditionToAdvance = int.Parse(convertedQuip[charIndex].ToString());
                atEnd = true;
                break;
            default:
                typingQuip += convertedQuip[charIndex];
                nextChar += 0.05f;
                break;
        } //Checks a bunch of scenarios and has these specific decisions happen depending on the specific scenario.
        if (playNoise)
        {
            aud.PlayOneShot(ac[Random.Range(0, ac.Length)]);
            audCDTimer += audCD;
        }

        // ConvertQuip always leaves a trailing space, so Length-2 is the last real character. For
        // a line ending "~3", the '~' case moves charIndex onto the digit, so this check still
        // fires and the arrows stay blank.
        if (charIndex == convertedQuip.Length-2)
        {
            atEnd = true;
            advanceArrowsString = ">";
            advanceArrowsTimer = 0.333f;
            if (conditionalAdvance)
            {
                advanceArrowsString = string.Empty;
            }
        } //Ends the quip once the last 2 characters are reached.
    }

    void Advance()
    {
        if (atEnd && !conditionalAdvance)
        {
            // On the last line the box is removed instead of loading a new line.
            if (quipIndex != quips.Length-1)
            {
                NewQuip();
            }
            else
            {
                Destroy(gameObject);
                if (GameObject.Find("Story Controller") != null)
                {
                    GameObject.Find("Story Controller").GetComponent<StoryController>().TextBoxFinish();
                }
            }
        }
    } //Advances textbox to the next one after seeing if the text was done writing or not.
    /// <summary>
    /// Called from outside with a number. It advances only a finished '~' line whose digit equals
    /// that number.
    /// </summary>
    public void ConditionalAdvance(int condition)
    {
        if (atEnd && conditionalAdvance && conditionToAdvance == condition)
        {
            if (quipIndex != quips.Length-1)
            {
                NewQuip();
            }
            else
            {
                Destroy(gameObject);
                if (GameObject.Find("Story Controller") != null)
                {
                    GameObject.Find("Story Controller").GetComponent<StoryController>().TextBoxFinish();
                }
            }
        }
    } //Logic to determine if a textbox is to be advanced under certain criterias.

    private void AdvanceArrowsAnimation()
    {
        advanceArrowsTimer -= Time.deltaTime;
        if (advanceArrowsTimer <= 0)
        {
            advanceArrowsTimer += 0.333f;
            switch (advanceArrowsString)
            {
                case "":
                    advanceArrowsString = ">";
                    break;
                case ">":
                    advanceArrowsString = ">>";
                    break;
                case ">>":
                    advanceArrowsString = ">>>";
                    break;
                case ">>>":
                    advanceArrowsString = string.Empty;
                    break;
            }
        }
    } //Animation for the idle textbox arrows showing the user that they could advance the textbox.

    /// <summary>
    /// Inserts '#' padding so a word that would cross a row boundary starts at the next row
    /// instead. Example, width 37: a 5-letter word whose following space falls at column 2 began 3
    /// columns before the row start, so "###" is put in front of it.
    /// </summary>
    string ConvertQuip(string inputQuip, int width)
    {
        string newQuip = inputQuip + " ";
        string currentWord = string.Empty;
        string returnString = string.Empty;
        int extraSpace = 0;
        for (int i = 0; i < newQuip.Length; i++)
        {
            // Column of character i on its row, counting padding already inserted: (i +
            // extraSpace) mod width.
            int nextSpaceLocation = i + extraSpace;
            while (nextSpaceLocation >= width)
            {
                nextSpaceLocation -= width;
            }
            if (newQuip[i] == ' ')
            {
                // Negative means the word began on the previous row; its size is how many
                // characters spilled over.
                int numSpaces = nextSpaceLocation - currentWord.Length;
                if (numSpaces < 0)
                {
                    string spacesToBeAdded = string.Empty;
                    for (;numSpaces < 0; numSpaces++)
                    {
                        spacesToBeAdded = "#" + spacesToBeAdded;
                    }
                    returnString += spacesToBeAdded + currentWord + ' ';
                    // Later columns shift right by the padding just added.
                    extraSpace += spacesToBeAdded.Length;
                }
                else
                {
                    returnString += currentWord + ' ';
                }
                currentWord = string.Empty;
            }
            else
            {
                currentWord += newQuip[i];
            }
        }
        // Empty here, because the appended space always flushes the last word.
        returnString += currentWord;
        return returnString;
    }
}

/*
 * Types dialogue lines from a text file into the Typer-tagged UI Text one character at a time,
 * with a voice clip at intervals. DialogueStart sets an inclusive line range and shows the text
 * box. Between lines a key press clears the text and typing resumes. After the last line a key
 * press hides the box and calls EndDialogue on this object's NarrativeProgressionController. A key
 * press mid-line speeds up the rest of that line.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogueController : MonoBehaviour
{
    public enum STATE
    {
        IDLE = 0,
        TYPING = 1,
        WAITING = 2,
        END = 3
    }

    private Text textDialogue;
    public TextAsset textDialogueFile;
    public string[] textLines;

    [Range(0f, 1f)]
    public float secsBetweenCharacters = 0.04f;
    private float voiceCounter;
    public float maxVoiceCounter;

    private AudioSource sansSfxSource;
    public AudioClip sansVoice;

    public GameObject textBoxxer;

    [Range(1f, 2f)]
    public float minCharacterSpeed = 1f;
    [Range(1f, 200f)]
    public float maxCharacterClickSpeed = 200f;
    private float characterSpeed;

    private string string2Display;
    private float textCharacterCounter;
    private int currentCharacterIndex;
    private int currentLine;
    private int endAtLine;

    private NarrativeProgressionController NPCtrl;

    public STATE state = STATE.IDLE;

    // Start is called before the first frame update
    void Start()
    {
        textDialogue = GameObject.FindGameObjectWithTag("Typer").GetComponent<Text>();
        textLines = textDialogueFile.text.Split('\n');
        textDialogue.text = string.Empty;
        characterSpeed = minCharacterSpeed;

        sansSfxSource = GetComponent<AudioSource>();

        NPCtrl = GetComponent<NarrativeProgressionController>();
        textBoxxer.SetActive(false);
    }

    public void DialogueStart(int startingLine, int endLine)
    {
        currentLine = startingLine;
        endAtLine = endLine;
        textBoxxer.SetActive(true);
        textDialogue.text = string.Empty;
        state = STATE.TYPING;
    }

    private void TextTiping()
    {
        // characterSpeed scales the clock. At speed 1 with 0.04 s spacing, a character appears
        // about every 0.04 s. At 200, a 0.016 s frame adds 3.2 and passes 0.04 at once, but only
        // one character is added per call, so the cap is one per frame.
        textCharacterCounter = textCharacterCounter + Time.deltaTime * characterSpeed;
        if (textCharacterCounter > secsBetweenCharacters)
        {
            textDialogue.text += string2Display[currentCharacterIndex];
            currentCharacterIndex += 1;
            textCharacterCounter = 0;
            if (currentCharacterIndex >= string2Display.Length)
            {
                if(currentLine < endAtLine)
                {
                    currentLine += 1;
                    state = STATE.WAITING;
                }
                else
                {
                    state = STATE.END;
                }
                    
                
                // The index and speed are reset so the next line starts from its first character
                // at normal speed.
                currentCharacterIndex = 0;

                characterSpeed = minCharacterSpeed;
            }
        }
    }

    void PlayVoice()
    {
        // The 0.75 factor makes the voice repeat about every maxVoiceCounter / 0.75 seconds, for
        // example every 0.2 s when maxVoiceCounter is 0.15.
        voiceCounter += Time.deltaTime * .75f;
        if(voiceCounter > maxVoiceCounter)
        {
            sansSfxSource.PlayOneShot(sansVoice);
            voiceCounter = 0;
        }
        
    }
    void EndWaiting()
    {
        textDialogue.text = string.Empty;
        state = STATE.TYPING;
    }
    // Update is called once per frame
    void Update()
    {
        if (state == STATE.END)
        {
            if (Input.anyKeyDown)
            {
                textDialogue.text = string.Empty;
                textBoxxer.SetActive(false);
                NPCtrl.EndDialogue();
                state = STATE.IDLE;
            }
        }

        if(state == STATE.TYPING)
        {
            // This is reread each frame, so the currentLine advanced in TextTiping is picked up
            // once EndWaiting resumes typing.
            string2Display = textLines[currentLine];
            TextTiping();

            PlayVoice();

            // This check runs after TextTiping, so the key press only takes effect from the next
            // frame, and not once the line has finished.
            if (state == STATE.TYPING && Input.anyKeyDown)
            {
                characterSpeed = maxCharacterClickSpeed;
            }
        }
        else if ((state == STATE.WAITING) && Input.anyKeyDown)
        {
            EndWaiting();
        }
    }
}

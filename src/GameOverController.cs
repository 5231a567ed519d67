/*
 * Runs the game-over dialogue. 1.5 s after Start it types lines gameOverStarts through
 * gameOverEnds into the Typer-tagged Text one character at a time, with a periodic voice clip.
 * Between lines a key press clears the text and typing continues. After the last line a key press
 * clears it and loads scene 1 a second later. A key press mid-line speeds up the rest of it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverController : MonoBehaviour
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

    public int gameOverStarts;
    public int gameOverEnds;

    public STATE state = STATE.IDLE;

    // Start is called before the first frame update
    void Start()
    {
        textDialogue = GameObject.FindGameObjectWithTag("Typer").GetComponent<Text>();
        // The file is split on '\n', so gameOverStarts and gameOverEnds index this array from
        // zero.
        textLines = textDialogueFile.text.Split('\n');
        textDialogue.text = string.Empty;
        characterSpeed = minCharacterSpeed;

        sansSfxSource = GetComponent<AudioSource>();

        Invoke("Wait2Dialogue", 1.5f);
    }

    void Wait2Dialogue()
    {
        DialogueStart(gameOverStarts, gameOverEnds);
    }
    void Return2Life()
    {
        SceneManager.LoadScene(1);
    }

    public void DialogueStart(int startingLine, int endLine)
    {
        currentLine = startingLine;
        endAtLine = endLine;
        textDialogue.text = string.Empty;
        state = STATE.TYPING;
    }

    private void TextTiping()
    {
        // At characterSpeed 200 the counter passes secsBetweenCharacters on almost every frame.
        // Only one character is added per call, so the cap is one character per frame.
        textCharacterCounter = textCharacterCounter + Time.deltaTime * characterSpeed;
        if (textCharacterCounter > secsBetweenCharacters)
        {
            textDialogue.text += string2Display[currentCharacterIndex];
            currentCharacterIndex += 1;
            textCharacterCounter = 0;
            if (currentCharacterIndex >= string2Display.Length)
            {
                // The range is inclusive: starts 0 and ends 2 types three lines.
                if (currentLine < endAtLine)
                {
                    currentLine += 1;
                    state = STATE.WAITING;
                }
                else
                {
                    state = STATE.END;
                }


                currentCharacterIndex = 0;

                characterSpeed = minCharacterSpeed;
            }
        }
    }

    void PlayVoice()
    {
        // With maxVoiceCounter 0.15 the clip repeats about every 0.15 / 0.75 = 0.2 s of typing.
        voiceCounter += Time.deltaTime * .75f;
        if (voiceCounter > maxVoiceCounter)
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
                Invoke("Return2Life", 1);
                // Switching to IDLE stops further END handling, so repeated key presses schedule
                // Return2Life only once.
                state = STATE.IDLE;
            }
        }

        if (state == STATE.TYPING)
        {
            // This is reread on every TYPING frame, so the line advanced in TextTiping is used
            // once EndWaiting resumes typing.
            string2Display = textLines[currentLine];
            TextTiping();

            PlayVoice();

            // Runs after TextTiping, so the speed-up applies from the next frame, and not
            // once the line has finished.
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

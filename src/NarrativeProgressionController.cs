/*
 * Drives the scripted boss fight by turning dialogue and hit events into stages. Each finished
 * dialogue raises dialogueCounter, and EndDialogue uses that count to push the player back, switch
 * on the next attack object and start music. SansController calls DoDialogue with its running hit
 * count, and DoDialogue shows the reaction lines at the hitDialogue cursor and switches off the
 * attack that was running. Every dialogue first clears the bones through boneKiller, then freezes
 * the player and marks the shared text box as busy. The player is driven only by SendMessage
 * calls.
 */
using UnityEngine;

public class NarrativeProgressionController : MonoBehaviour {

    /// <summary>
    /// Each Starts/Ends pair is passed unchanged to DialogueController.DialogueStart as the first
    /// and last line of one scripted exchange.
    /// </summary>
    public int firstDialogueStarts;
    public int firstDialogueEnds;
    public int secondDialogueStarts;
    public int secondDialogueEnds;
    public int thirdDialogueStarts;
    public int thirdDialogueEnds;
    public int hitDialogue;

    /// <summary>
    /// EndDialogue switches these on and DoDialogue switches them off. Some of them run in more
    /// than one stage, for example thirdAttack at counts 5 and 10.
    /// </summary>
    public GameObject firstAttack;
    public GameObject secondAttack;
    public GameObject thirdAttack;
    public GameObject fourthAttack;
    public GameObject fifthAttack;
    public GameObject sixthAttack;
    public GameObject seventhAttack;
    public GameObject midBattleAttack;

    public GameObject boneKiller;

    /// <summary>
    /// Counts every EndDialogue call, hit reactions included. Its value after the increment selects
    /// the stage.
    /// </summary>
    private int dialogueCounter;

    private DialogueController DCtrl;
    private SansController SNSC;

    private GameObject fpsCHARA;
    public AudioClip megaLovania;
    public AudioClip theChoice;
    public AudioClip dogSong;

    private AudioSource audioMngr;

    void Start () {
        DCtrl = GetComponent<DialogueController>();
        SNSC = GetComponent<SansController>();
        audioMngr = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioSource>();
        // Music stays silent until EndDialogue reaches count 2 and starts megaLovania.
        audioMngr.Stop();
        fpsCHARA = GameObject.FindGameObjectWithTag("Player");
    }
	
	void Update () {
		
	}

    public void FirstDialogue() {
        Dialogue(firstDialogueStarts, firstDialogueEnds);
    }
    public void SecondDialogue() {
        Dialogue(secondDialogueStarts, secondDialogueEnds);
    }
    public void EndFirstAttack() {
        SNSC.Shurg();
        Dialogue(thirdDialogueStarts, thirdDialogueEnds);
    }

    /// <summary>
    /// Unlike the stage changes in EndDialogue, the player's push and attack release happen at once
    /// here, with no 0.3 s delay.
    /// </summary>
    public void PlayerEscaping() {
        SNSC.PushBack();
        SetPushBack();
    }


    /// <summary>
    /// tHit is SansController's timesHit. Each case shows one or two lines from the cursor, hides
    /// the attack that was active for that hit and moves the cursor by the number of lines shown. A
    /// value with no case does nothing.
    /// </summary>
    public void DoDialogue(int tHit) {
        switch (tHit) {
            case 1:
                Dialogue(hitDialogue, hitDialogue);
                hitDialogue++;
                break;
            case 2:
                Dialogue(hitDialogue, hitDialogue+1);
                secondAttack.SetActive(false);
                hitDialogue+=2;
                break;
            case 3:
                Dialogue(hitDialogue, hitDialogue);
                thirdAttack.SetActive(false);
                hitDialogue++;
                break;
            case 4:
                Dialogue(hitDialogue, hitDialogue + 1);
                fourthAttack.SetActive(false);
                hitDialogue += 2;
                break;
            case 5:
                Dialogue(hitDialogue, hitDialogue);
                fifthAttack.SetActive(false);
                hitDialogue++;
                break;
            case 6:
                Dialogue(hitDialogue, hitDialogue + 1);
                sixthAttack.SetActive(false);
                hitDialogue += 2;
                break;
            case 7:
                Dialogue(hitDialogue, hitDialogue);
                seventhAttack.SetActive(false);
                hitDialogue++;
                break;
            case 8:
                Dialogue(hitDialogue, hitDialogue);
                thirdAttack.SetActive(false);
                hitDialogue++;
                break;
            case 9:
                Dialogue(hitDialogue, hitDialogue + 1);
                fifthAttack.SetActive(false);
                hitDialogue += 2;
                break;
            case 10:
                Dialogue(hitDialogue, hitDialogue + 1);
                secondAttack.SetActive(false);
                hitDialogue += 2;
                break;
            case 11:
                Dialogue(hitDialogue, hitDialogue + 1);
                sixthAttack.SetActive(false);
                hitDialogue += 2;
                break;
            case 12:
                Dialogue(hitDialogue, hitDialogue + 1);
                seventhAttack.SetActive(false);
                hitDialogue += 2;
                break;
            case 13:
                Dialogue(hitDialogue, hitDialogue + 15);
                hitDialogue += 16;
                fourthAttack.SetActive(false);
                audioMngr.Stop();
                audioMngr.clip = theChoice;
                audioMngr.Play(2);
                break;
            case 14:
                Dialogue(hitDialogue, hitDialogue);
                // The cursor moves by 2 even though only one line is shown here.
                hitDialogue += 2;
                midBattleAttack.SetActive(false);
                audioMngr.Stop();
                audioMngr.clip = dogSong;
                audioMngr.Play(0);
                break;
        }
    }

    /// <summary>
    /// Marking the box as occupied sets PlayerStats.canTextItem to false, which blocks cupcake
    /// healing and its messages until EndDialogue frees the box.
    /// </summary>
    void Dialogue (int dialogueStarts, int dialogueEnds) {
        boneKiller.SendMessage("BoneKill");
        DCtrl.DialogueStart(dialogueStarts, dialogueEnds);
        fpsCHARA.SendMessage("StopMove");
        fpsCHARA.SendMessage("DialogueBoxxerOccupied");
    }
    /// <summary>
    /// Freezes the player and blocks their attack. HitReset releases the attack again;
    /// SansController.ResetEye calls it 1 s after a push-back.
    /// </summary>
    public void Hit() {
        fpsCHARA.SendMessage("StopMove");
        fpsCHARA.SendMessage("HoldAttack");
    }
    public void HitReset() {
        fpsCHARA.SendMessage("FreeAttack");
    }

    /// <summary>
    /// The counter is raised before the switch, so the first call gives 1, which matches no case,
    /// and the second gives 2, which starts the first attack and the music. Counts 3 and anything
    /// above 17 only restore movement.
    /// </summary>
    public void EndDialogue() {
        fpsCHARA.SendMessage("ResumeMove");
        fpsCHARA.SendMessage("DialogueBoxxerFree");
        dialogueCounter++;
        switch (dialogueCounter) {
            case 2:
                SNSC.PushBack();
                // Delays the player's DoPushBack and FreeAttack by 0.3 s after Sans's push-back
                // animation is triggered.
                Invoke("SetPushBack", .3f);
                firstAttack.SetActive(true);
                audioMngr.clip = megaLovania;
                audioMngr.Play(0);
                break;
            case 4:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                secondAttack.SetActive(true);
                break;
            case 5:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                thirdAttack.SetActive(true);
                break;
            case 6:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                fourthAttack.SetActive(true);
                break;
            case 7:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                fifthAttack.SetActive(true);
                break;
            case 8:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                sixthAttack.SetActive(true);
                break;
            case 9:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                seventhAttack.SetActive(true);
                break;
            case 10:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                thirdAttack.SetActive(true);
                break;
            case 11:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                fifthAttack.SetActive(true);
                break;
            case 12:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                secondAttack.SetActive(true);
                break;
            case 13:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                sixthAttack.SetActive(true);
                break;
            case 14:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                seventhAttack.SetActive(true);
                break;
            case 15:
                SNSC.PushBack();
                Invoke("SetPushBack", .3f);
                fourthAttack.SetActive(true);
                break;
            case 16:
                // This stage has no push-back. It frees the attack directly and starts the
                // mid-battle attack.
                fpsCHARA.SendMessage("FreeAttack");
                midBattleAttack.SetActive(true);
                break;
            case 17:
                // Locks the player's movement and attack after the seventeenth finished dialogue.
                Hit();
                break;
        }
    }

    /// <summary>
    /// Shared by PlayerEscaping (run at once) and by the delayed Invoke calls in EndDialogue.
    /// </summary>
    void SetPushBack() {
        fpsCHARA.SendMessage("DoPushBack");
        fpsCHARA.SendMessage("FreeAttack");
    }
}

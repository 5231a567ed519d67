/*
 * Runs the skeleton's dodge loop. While IDLE it turns to face the player. A hit starts EVADE,
 * which slides sansAnim to sansEvadePos over maxAnimationTime, waits evadeDelay, and then
 * RETURNFROMEVADE slides it back and asks the narrative controller for the reaction for timesHit.
 * Each hit's damage is taken from evadeCounter. A hit that lands once evadeCounter is at or below
 * zero ends the loop in DEAD and sends Win to the GameManager 7 s later.
 */
using System;
using UnityEngine;

public class SansController : MonoBehaviour {

    #region Variables

    public enum STATE { IDLE, EVADE, GOAL, RETURNFROMEVADE, PUSHBACK, DEAD };

    /// <summary>
    /// The damage left before a hit ends the fight. For example, starting at 13 with damage 5, the
    /// hits that land at 13, 8 and 3 are dodged, and the fourth, at -2, ends the fight.
    /// </summary>
    [Range(3, 20)]
    public float evadeCounter = 13;
    int timesHit;

    Vector3 playerPos;

    private Vector3 evadePos;

    float zTranslation;

    GameObject player;

    public GameObject sansAnim;
    public GameObject sansEvadePos;

    public GameObject lBlueEye;

    public float evadeDelay;

    public float maxAnimationTime = .4f;

    Animator anim;

    Vector3 targetPos;
    Vector3 currentPos;
    float animationTime = 0;

    NarrativeProgressionController NPC;

    AudioSource sansAudioS;
    public AudioClip blinkSfx;

    public GameObject missTexter;
    GameObject miss;

    GameObject gameManager;
    #endregion Variables.

    public STATE state;

    // Use this for initialization
    void Start () {


        anim = GetComponentInChildren<Animator>();
        sansAudioS = GetComponentInChildren<AudioSource>();

        player = GameObject.FindGameObjectWithTag("Player");
        evadePos = transform.position;
        NPC = GetComponent<NarrativeProgressionController>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
        lBlueEye.SetActive(false);
    }

    void DoIdle() {
    }
	
    void Idle() {
        playerPos = player.transform.position;
        playerPos.y = transform.position.y;
        transform.LookAt(playerPos);
    }

    void Wait2Return() {
        Invoke("DoReturn", evadeDelay);
    }

    void DoReturn() {
        Destroy(miss);
        animationTime = 0;
        state = STATE.RETURNFROMEVADE;
    }

	/// <summary>
	/// Moves linearly from currentPos to targetPos. The clamp makes the last frame land exactly on
	/// the target. Update does nothing in GOAL, so the object stays there until DoReturn.
	/// </summary>
	void Evade() {
        animationTime += Time.deltaTime;

        if (animationTime > maxAnimationTime) {
            animationTime = maxAnimationTime;
            Wait2Return();
            state = STATE.GOAL;
        }

        Vector3 posVector = targetPos - currentPos;
        Vector3 newPos = posVector * (animationTime / maxAnimationTime);

        sansAnim.transform.position = currentPos + newPos;
    }

    /// <summary>
    /// Follows the same path in reverse. After arriving it stays in GOAL for another 1.5 s, so
    /// ReceiveDamage ignores hits for the whole dodge sequence.
    /// </summary>
    void ReturnFromEvade() {
        animationTime += Time.deltaTime;

        if (animationTime > maxAnimationTime) {
            animationTime = maxAnimationTime;
            NPC.DoDialogue(timesHit);
            Invoke("Wait2Idle", 1.5f);
            state = STATE.GOAL;
        }

        Vector3 posVector = currentPos - targetPos;
        Vector3 newPos = posVector * (animationTime / maxAnimationTime);

        sansAnim.transform.position = targetPos + newPos;
    }

    void Wait2Idle() {
        state = STATE.IDLE;
    }

    /// <summary>
    /// The eye appears with the blink sound at 0.2 s and hides at 1 s. Hiding it also calls
    /// HitReset, which frees the player's attack.
    /// </summary>
    public void PushBack() {
        anim.SetTrigger("PushBack");
        Invoke("SetEye", .2f);
        Invoke("ResetEye", 1f);
    }

    void SetEye() {
        sansAudioS.PlayOneShot(blinkSfx);
        lBlueEye.SetActive(true);
    }
    void ResetEye() {
        NPC.HitReset();
        lBlueEye.SetActive(false);
    }


    public void Shurg() {
        anim.SetTrigger("Evade");
    }

    void Death() {
        // evadePos still holds the starting position from Start, so the body moves away along z at
        // 30 units per second.
        evadePos.z += Time.deltaTime * 30;
        transform.position = evadePos;
    }

    void EndGame() {
        gameManager.SendMessage("Win");
    }

    void ReceiveDamage(float damage) {

        if (state == STATE.IDLE) {

            if (evadeCounter <= 0) {
                timesHit++;
                NPC.DoDialogue(timesHit);
                anim.SetTrigger("Evade");
                miss = Instantiate(missTexter, transform.position, Quaternion.identity);
                Invoke("EndGame", 7);
                state = STATE.DEAD;
            }
            else {
                currentPos = transform.position;
                targetPos = sansEvadePos.transform.position;
                animationTime = 0;

                state = STATE.EVADE;
                timesHit++;
                // Reaches NarrativeProgressionController.Hit on the same object, which locks the
                // player's attack until the dodge cycle frees it.
                gameObject.SendMessage("Hit");

               miss = Instantiate(missTexter, transform.position, Quaternion.identity);
               anim.SetTrigger("Evade");
            }
            // The damage is taken after the branch, so the hit that drops the counter to zero or
            // below is still dodged.
            evadeCounter -= damage;
        }
    }
    // Update is called once per frame
    void Update () {
        if (state == STATE.IDLE) Idle();
        if (state == STATE.EVADE) Evade();
        if (state == STATE.RETURNFROMEVADE) ReturnFromEvade();
        if (state == STATE.DEAD) Death();
	}
}

/*
 * Tracks the player's health as three numbers: life is real HP, hope is what HPBar shows, and
 * karma is damage still waiting to drain. A hit lowers hope at once and adds karma. While
 * RETRIBUTED, life and karma fall by one per tick until karma reaches zero. Cupcake healing and
 * its messages use textBoxxer only while no dialogue holds it. When life reaches zero, the
 * GameManager gets Death once.
 */
using UnityEngine;
using UnityEngine.UI;


public class PlayerStats : MonoBehaviour {

    public enum STATE { CLEANSED, RETRIBUTED };

    public GameObject textBoxxer;

    public Text cupcakeText;
    public Text lifeText;
    public Image HPBar;
    public Image KRBar;

    public AudioClip lifeUp;
    public AudioClip charaDMGED;
    public AudioClip deathSfx;

    private AudioSource SFX;

    private GameObject gameManager;

    [Range(10, 92)]
    public float MAXLIFE = 92;

    float timerSpeed = 1f;

    [Range(0, 1)]
    public float timeBetweenKR;

    private float krTimer = 0;

    private float hope;
    private float karma;
    private float life;
    public int cupcakeCounter = 6;
    private bool isDead;
    private bool canTextItem = true;


    public STATE state;

    // Use this for initialization
    void Start() {
        SFX = GetComponentInChildren<AudioSource>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager");

        life = MAXLIFE;
        hope = MAXLIFE;
        lifeText.text = life + "/" + MAXLIFE;
    }

    void ReceiveDamage(float damage) {
        hope -= damage;
        karma += damage;

        // Caps karma at current life, so the drain can never remove more HP than the player has.
        // For example, with life 92 and karma 90, a hit of 5 leaves karma at 92.
        if (karma >= life) { karma = life; }
        lifeText.color = new Color(.93f, .2f, 1);
        SFX.PlayOneShot(charaDMGED);
        timerSpeed = 5f;

        if (hope <= 0) hope = 0;
        float hopFill = hope / MAXLIFE;

        HPBar.fillAmount = hopFill;
        state = STATE.RETRIBUTED;
    }

    /// <summary>
    /// Used only while the text box is free and cupcakes remain. When life reaches the cap, hope is
    /// set to MAXLIFE minus karma. For example, with life 60, karma 10 and a heal of 100, life
    /// becomes 92 and hope becomes 82.
    /// </summary>
    void ReceiveHealt(float health) {
        if (canTextItem) {
            if (cupcakeCounter > 0) {
                life += health;
                hope += life - karma;
                SFX.PlayOneShot(lifeUp);

                if (life >= MAXLIFE) {
                    life = MAXLIFE;
                    hope = MAXLIFE - karma;
                }
                if (hope >= MAXLIFE) {
                    hope = MAXLIFE - karma;
                }

                float hopFill = hope / MAXLIFE;
                HPBar.fillAmount = hopFill;

                lifeText.text = life + "/" + MAXLIFE;
                // Random.Range with ints excludes the upper bound, so this gives 0 to 8. Only 1
                // and 2 get special text; 10 is kept for the no-cupcakes message.
                LifeText(Random.Range(0, 9));
                cupcakeCounter--;
            }
            else { LifeText(10); }
        }
    }

    void LifeText(int cupcakes) {
        if (canTextItem) {
            switch (cupcakes) {
                case 1:
                    textBoxxer.SetActive(true);
                    cupcakeText.text = "You ate a Cupcake Lord. You recovered 1000000, but you don't have enough room for that so you only get your HP maxed out.";
                    Invoke("HideBoxxer", 1.5f);
                    break;
                case 2:
                    textBoxxer.SetActive(true);
                    cupcakeText.text = "You ate a Cupcake Knight. Her soul fills you with Determination. Your HP is maxed out.";
                    Invoke("HideBoxxer", 1.5f);
                    break;
                case 10:
                    textBoxxer.SetActive(true);
                    cupcakeText.text = "You don't have any cupcakes left.";
                    Invoke("HideBoxxer", 1.5f);
                    break;
                default:
                    textBoxxer.SetActive(true);
                    cupcakeText.text = "You ate a plain and simple Cupcake. Your HP is maxed out.";
                    Invoke("HideBoxxer", 1.5f);
                    break;
            }
        }
    }

    void DialogueBoxxerOccupied() {
        canTextItem = false;
    }
    void DialogueBoxxerFree() {
        canTextItem = true;
    }

    void HideBoxxer() {
        // If a dialogue took the box during the 1.5 s wait, the box is left as it is.
        if (canTextItem) {
            cupcakeText.text = string.Empty;
            textBoxxer.SetActive(false);
        }
    }

    void ExitDamage() {
        timerSpeed = 1f;
    }

    void KARMATICRETRIBUTION() {
        // krTimer advances by scaled time. Each time it passes timeBetweenKR, one point drains and
        // the timer restarts.
        krTimer += Time.deltaTime * timerSpeed;

        if (krTimer > timeBetweenKR) {
            life -= 1;
            karma -= 1;

            // The bar fill is worked out before life is clamped at zero.
            float karmaFill = life / MAXLIFE;
            KRBar.fillAmount = karmaFill;

            if (life <= 0) life = 0;
            lifeText.text = life + "/" + MAXLIFE;
            krTimer = 0;

            if (karma <= 0) {
                karma = 0;
                lifeText.color = Color.white;
                state = STATE.CLEANSED;
            }
        }
    }

    void Death() {
        gameManager.SendMessage("Death");
    }

	// Update is called once per frame
	void Update () {
        if (state == STATE.RETRIBUTED) KARMATICRETRIBUTION();
        if (Input.GetKeyDown(KeyCode.G)) ReceiveHealt(100);
        // isDead makes sure Death is scheduled only once after life reaches zero.
        if (life == 0 && !isDead) {
            Invoke("Death", 0);
            isDead = true;
        }


    }
}

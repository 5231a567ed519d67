/*
 * Handles the player's knife attack and pushback recovery. Fire1 enables the knife hitbox and
 * plays the Attack animation and sound, and one second later the hitbox is disabled again.
 * HoldAttack and FreeAttack gate the attack from outside. DoPushBack glides the object back to its
 * Start position over maxAnimationTime.
 */
using UnityEngine;

public class CHARAController : MonoBehaviour
{
    public enum STATE
    {
        DEFAULT = 0,
        PUSHEDBACK = 1
    }

    public GameObject resetPos;

    private Vector3 targetPos;
    private Vector3 currentPos;

    private float animationTime;
    public float maxAnimationTime = .4f;

    public Animator charaAnim;
    public GameObject knifeDMG;

    public AudioSource knifeSfxSource;
    public AudioClip knifeSfx;

    public STATE state;

    private bool canAttack = true;
    private bool startAttack = true;

    // Start is called before the first frame update
    void Start()
    {
        knifeDMG.SetActive(false);
        // targetPos is captured once at Start.
        targetPos = transform.position;
    }

    void Attack()
    {
        // canAttack is the external lock and startAttack the one-second cooldown. Both must hold,
        // so extra presses during a swing are ignored.
        if (canAttack && startAttack)
        {
            knifeDMG.SetActive(true);
            charaAnim.SetTrigger("Attack");
            knifeSfxSource.PlayOneShot(knifeSfx);
            startAttack = false;
            Invoke("ResetAttack", 1f);
        }
    }

    public void HoldAttack()
    {
        canAttack = false;
    }

    public void FreeAttack()
    {
        canAttack = true;
    }

    void ResetAttack()
    {
        knifeDMG.SetActive(false);
        startAttack = true;
    }

    public void DoPushBack()
    {
        animationTime = 0;
        state = STATE.PUSHEDBACK;
        currentPos = transform.position;
        // A pushback also lifts any HoldAttack lock.
        canAttack = true;
    }

    void ResetingPos()
    {
        animationTime = animationTime + Time.deltaTime;
        if (animationTime > maxAnimationTime)
        {
            animationTime = maxAnimationTime;
            state = STATE.DEFAULT;
        }

        // currentPos is where DoPushBack found the object, so with maxAnimationTime 0.4 it is
        // halfway back to targetPos after 0.2 s.
        Vector3 diff = targetPos - currentPos;
        Vector3 tmpPos = currentPos + diff * (animationTime / maxAnimationTime);
        transform.position = tmpPos;
    }


    // Update is called once per frame
    void Update()
    {
        if (state == STATE.PUSHEDBACK)
        {
            ResetingPos();
        }

        if (Input.GetButtonDown("Fire1"))
        {
            Attack();
        }
    }
}

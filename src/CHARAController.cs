using UnityEngine;

/// <summary>
/// Player knife attacks, plus a push-back that slides the player back to the start position.
/// </summary>
public class CHARAController : MonoBehaviour
{
    public enum STATE
    {
        DEFAULT = 0,
        PUSHEDBACK = 1
    }

    public GameObject resetPos;

    private Vector2 targetPos;
    private Vector2 currentPos;

    private float animationTime;
    public float maxAnimationTime = .4f;

    public Animator charaAnim;
    public GameObject knifeDMG;

    public AudioSource knifeSfxSource;
    public AudioClip knifeSfx;

    public STATE state;

    private bool canAttack = true;
    /// <summary>
    /// canAttack is the outside lock (HoldAttack and FreeAttack); startAttack is the one-second
    /// cooldown. Both must be true to strike.
    /// </summary>
    private bool startAttack = true;

    // Start is called before the first frame update
    void Start()
    {
        knifeDMG.SetActive(false);
        // targetPos is captured once at Start; being Vector2, it keeps only x and y.
        targetPos = transform.position;
    }

    void Attack()
    {
        if (canAttack && startAttack)
        {
            knifeDMG.SetActive(true);
            charaAnim.SetTrigger("Attack");
            knifeSfxSource.PlayOneShot(knifeSfx);
            startAttack = false;
            // The knife hitbox stays active for the full second until ResetAttack.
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
        // A push-back also lifts any HoldAttack lock.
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

        Vector2 diff = targetPos - currentPos;
        Vector2 tmpPos = currentPos + diff * (animationTime / maxAnimationTime);
        // Assigning a Vector2 sets z to 0, so the slide flattens the player onto z = 0.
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

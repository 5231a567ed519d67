/*
 * Moves a blaster from height upValue down to downValue over maxAnimationTime, then fires the
 * Animator's isDown trigger and switches to ATTACK. After a SetDisabled message it rises back over
 * maxEndAnimTime and destroys itself.
 */
using UnityEngine;

public class BlasterController : MonoBehaviour
{
    public enum STATE
    {
        SPAWNED = 0,
        ATTACK = 1,
        DISABLED = 2
    }

    private float animationTime;

    public float upValue = 20f;
    public float maxAnimationTime;
    public float maxEndAnimTime;
    public float downValue;

    public GameObject blasterLaser;

    private Vector3 spawnPos;
    private Vector3 goalPos;

    private Animator anim;

    public STATE state;

    // Start is called before the first frame update
    void Start()
    {
        // Only y is replaced, so both ends of the path keep the x and z the object had at Start.
        spawnPos = transform.position;
        spawnPos.y = upValue;

        goalPos = transform.position;
        goalPos.y = downValue;

        anim = GetComponentInChildren<Animator>();
    }

    void Spawn()
    {
        animationTime = animationTime + Time.deltaTime;
        if (animationTime > maxAnimationTime)
        {
            anim.SetTrigger("isDown");
            animationTime = maxAnimationTime;
            state = STATE.ATTACK;
        }

        Vector3 diff = goalPos - spawnPos;
        // Linear interpolation by elapsed fraction: with upValue 20, downValue 0 and
        // maxAnimationTime 2, after 1 s y is 20 - 20 * 0.5 = 10. The clamp above keeps the
        // fraction at 1 at most.
        Vector3 currentPos = spawnPos + diff * (animationTime / maxAnimationTime);
        transform.position = currentPos;
    }

    void SetDisabled()
    {
        // Resetting the clock lets Disabled reuse it for the rise back up.
        animationTime = 0;
        state = STATE.DISABLED;
    }

    void SpawnLaser()
    {
        Instantiate(blasterLaser, transform.position, transform.rotation);
    }

    void Disabled()
    {
        animationTime = animationTime + Time.deltaTime;
        if (animationTime > maxEndAnimTime)
        {
            animationTime = maxEndAnimTime;
            Destroy(gameObject);
        }

        Vector3 diff = spawnPos - goalPos;
        Vector3 currentPos = goalPos + diff * (animationTime / maxEndAnimTime);
        transform.position = currentPos;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == STATE.SPAWNED)
        {
            Spawn();
        }

        if (state == STATE.DISABLED)
        {
            Disabled();
        }
    }
}

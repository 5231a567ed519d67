/*
 * Launches tagged bone lines forward in bursts. For time2Burst seconds a line is fired every
 * time2Spawn seconds, then firing pauses until ResetBurst restarts the burst clock. A back spawner
 * tags its lines BackAttack and a front spawner FrontAttack, and each destroys lines of the
 * opposite tag that reach its trigger.
 */
using UnityEngine;

public class FrontBackSimpleSpawnerController : MonoBehaviour
{
    public GameObject boneLines;

    public float time2Burst = 10f;
    public float burstDelay = 10f;

    [Range(0f,10f)]
    public float time2Spawn;
        
    private float burstTimer, spawnTimer;

    public float boneSpeed = 20f;

    public bool isBackSpawner;
    

    private void Update()
    {
        if(boneLines != null)
        {
            burstTimer += Time.deltaTime;
            spawnTimer += Time.deltaTime;

            // Past time2Burst, one ResetBurst at a time is queued, burstDelay seconds later.
            if (burstTimer < time2Burst)
            {
                // spawnTimer keeps running during the pause, so the first line of each new burst
                // fires at once.
                if (spawnTimer > time2Spawn)
                {
                    GameObject boneline = Instantiate(boneLines, transform.position, Quaternion.identity);
                    if (isBackSpawner)
                    {
                        boneline.tag = "BackAttack";
                    }
                    else
                    {
                        boneline.tag = "FrontAttack";
                    }
                        
                    Rigidbody boneLineRB = boneline.GetComponent<Rigidbody>();
                    boneLineRB.AddForce(transform.TransformDirection(Vector3.forward) * boneSpeed, ForceMode.Impulse);
                    spawnTimer = 0;
                }
            }
            else if (!IsInvoking("ResetBurst"))
            {
                // The pause lasts burstDelay after burstTimer first passes time2Burst. With 10 and
                // 10, firing runs for 10 s, stops for 10 s and repeats.
                Invoke("ResetBurst", burstDelay);
            }
        }
    }

    void ResetBurst()
    {
        burstTimer = 0;
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (isBackSpawner)
        {
            if (coll.CompareTag("FrontAttack"))
            {
                Destroy(coll.gameObject);
            }
        }
        else
        {
            if (coll.CompareTag("BackAttack"))
            {
                Destroy(coll.gameObject);
            }
        }
    }   
}

/*
 * One-shot trap: the first Player collider to enter while Armed is told to stop moving and
 * attacking, and a bonedZone is spawned at this spot. 1.5 s later the GameManager-tagged object
 * receives Death.
 */
using UnityEngine;

public class BonedController : MonoBehaviour
{
    public GameObject bonedZone;

    private GameObject gameManager;

    public enum STATE
    {
        Armed = 0,
        Triggered = 1
    }

    public STATE state = STATE.Armed;

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameManager");
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (state == STATE.Armed && coll.CompareTag("Player"))
        {
            coll.SendMessage("StopMove");
            coll.SendMessage("HoldAttack");
            Instantiate(bonedZone, transform.position, Quaternion.identity);
            Invoke("GameOver", 1.5f);
            // Triggered blocks any re-entry, so Death is scheduled only once.
            state = STATE.Triggered;
        }
    }

    void GameOver()
    {
        gameManager.SendMessage("Death");
    }
}

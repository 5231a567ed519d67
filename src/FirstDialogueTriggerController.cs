/*
 * On the first Player entry, spawns secondDialogueTrigger at the player's last recorded position,
 * sends FirstDialogue to Sans and destroys itself so it fires once.
 */
using UnityEngine;

public class FirstDialogueTriggerController : MonoBehaviour
{
    public GameObject secondDialogueTrigger;

    private GameObject player;
    private Vector3 playerPos;

    private GameObject Sans;
    // Start is called before the first frame update
    void Start()
    {
        Sans = GameObject.FindGameObjectWithTag("Sans");
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Update()
    {
        // This is cached in Update, so the spawn uses the previous frame's position, not the
        // contact point.
        playerPos = player.transform.position;
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Player"))
        {
            Instantiate(secondDialogueTrigger, playerPos, Quaternion.identity);
            Sans.SendMessage("FirstDialogue");
            Destroy(gameObject);
        }
    }
}

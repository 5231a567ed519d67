/*
 * At Start, finds the NarrativeProgressionController on the Sans-tagged object, and calls
 * PlayerEscaping on it whenever a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class EscapingZoneController : MonoBehaviour
{
    private NarrativeProgressionController NPC;

    // Start is called before the first frame update
    void Start()
    {
        NPC = GameObject.FindGameObjectWithTag("Sans").GetComponent<NarrativeProgressionController>();
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Player"))
        {
            NPC.PlayerEscaping();
        }
    }
}

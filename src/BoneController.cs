/*
 * Trigger damage for bone attacks. White bones hurt any PlayerStats holder on entry and on every
 * physics step it stays inside. Blue bones hurt only while the movement axes are non-zero. Leaving
 * the trigger sends ExitDamage.
 */
using UnityEngine;

public class BoneController : MonoBehaviour
{
    public bool isBlueBone;

    private void OnTriggerEnter(Collider coll)
    {
        PlayerStats player = coll.GetComponent<PlayerStats>();
        if (player != null)
        {
            if (isBlueBone)
            {
                if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
                {
                    coll.SendMessage("ReceiveDamage", 1f);
                }
            }
            else
            {
                coll.SendMessage("ReceiveDamage", 1f);
            }
        }
    }

    private void OnTriggerStay(Collider coll)
    {
        PlayerStats player = coll.GetComponent<PlayerStats>();
        if (player != null)
        {
            if (isBlueBone)
            {
                // Unlike entry, holding Space also counts as moving while the player is inside a
                // blue bone.
                if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0 || Input.GetKey(KeyCode.Space))
                {
                    coll.SendMessage("ReceiveDamage", 1f);
                }
            }
            else
            {
                coll.SendMessage("ReceiveDamage", 1f);
            }
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        PlayerStats player = coll.GetComponent<PlayerStats>();
        if (player != null)
        {
            coll.SendMessage("ExitDamage");
        }
    }
}

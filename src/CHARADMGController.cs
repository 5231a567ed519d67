/*
 * Knife hitbox: any collider with a SansController that enters gets ReceiveDamage with 1.
 */
using UnityEngine;

public class CHARADMGController : MonoBehaviour
{
    private void OnTriggerEnter(Collider coll)
    {
        SansController sans = coll.GetComponent<SansController>();
        if (sans != null)
        {
            sans.SendMessage("ReceiveDamage", 1f);
        }
    }
}

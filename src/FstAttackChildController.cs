/*
 * When a FrontAttack-tagged object enters, sends PathDestroyed to fstAttackParent and destroys
 * that object.
 */
using UnityEngine;

public class FstAttackChildController : MonoBehaviour
{
    public GameObject fstAttackParent;

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("FrontAttack"))
        {
            fstAttackParent.SendMessage("PathDestroyed");
            Destroy(coll.gameObject);
        }
    }
}

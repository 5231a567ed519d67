/*
 * Laser hitbox: PlayerStats holders take ReceiveDamage 1 on every physics step inside and get
 * ExitDamage on leaving. DestroyLaser, sent from outside, removes the visual at once and
 * laserSpawn 2.2 s later.
 */
using UnityEngine;

public class LaserController : MonoBehaviour
{
    public GameObject laserSpawn;
    public GameObject laserVisual;

    void DestroyLaser()
    {
        Destroy(laserVisual);
        Invoke("DestroyThis4Good", 2.2f);
    }
    

    private void OnTriggerStay(Collider coll)
    {
        PlayerStats player = coll.GetComponent<PlayerStats>();
        if(player != null)
        {
            coll.SendMessage("ReceiveDamage", 1f);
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

    void DestroyThis4Good()
    {
        Destroy(laserSpawn);
    }
}

/*
 * BoneKill looks up every object currently tagged FrontAttack or BackAttack and destroys them all,
 * clearing the bone lines the spawners tag that way.
 */
using UnityEngine;

public class BoneKillerController : MonoBehaviour
{
    private GameObject[] backBonez;
    private GameObject[] frontBonez;

    private void BoneKill()
    {
        frontBonez = GameObject.FindGameObjectsWithTag("FrontAttack");
        backBonez = GameObject.FindGameObjectsWithTag("BackAttack");

        for(int i = 0; i < frontBonez.Length; i++)
        {
            Destroy(frontBonez[i]);
        }
        for (int i = 0; i < backBonez.Length; i++)
        {
            Destroy(backBonez[i]);
        }
    }
}

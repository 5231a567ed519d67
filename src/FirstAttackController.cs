/*
 * Runs the first attack as a chain of timed steps. One second after Start the boned zone appears,
 * then a single bone line is launched from pathSpawner. When PathDestroyed arrives by message, the
 * blaster sets activate on their own delays. After time2EndInvisible the wall drops, Sans gets
 * EndFirstAttack and this object deactivates.
 */
using UnityEngine;

public class FirstAttackController : MonoBehaviour
{
    public GameObject startBonedZone;
    public GameObject boneLines;
    public GameObject pathSpawner;

    public GameObject firstBlasterSet;
    public GameObject secondBlasterSet;
    public GameObject thirdBlasterSet;

    public GameObject invisiWall;

    private GameObject sans;

    public float boneSpeed = 20f;

    [Range(0f, 10f)]
    public float time2Spawn1stSet = 1f;
    [Range(0f, 10f)]
    public float time2Spawn2ndSet = 1f;
    [Range(0f, 10f)]
    public float time2Spawn3rdSet = 1f;
    [Range(0f, 10f)]
    public float time2EndInvisible = 8f;

    // Start is called before the first frame update
    void Start()
    {
        sans = GameObject.FindGameObjectWithTag("Sans");
        Invoke("ZoneSpawn", 1);
    }

    void ZoneSpawn()
    {
        startBonedZone.SetActive(true);
        Invoke("PathSpawn", time2Spawn1stSet);
    }

    void PathSpawn()
    {
        GameObject boneLine = Instantiate(boneLines, pathSpawner.transform.position, Quaternion.identity);
        // FrontAttack is the tag FstAttackChildController reacts to by sending PathDestroyed and
        // destroying the object.
        boneLine.tag = "FrontAttack";
        Rigidbody boneLineRB = boneLine.GetComponent<Rigidbody>();
        boneLineRB.AddForce(pathSpawner.transform.TransformDirection(Vector3.forward) * boneSpeed, ForceMode.Impulse);
    }

    void PathDestroyed()
    {
        firstBlasterSet.SetActive(true);
        Invoke("SecondBSActivation", time2Spawn2ndSet);
        // All three delays count from PathDestroyed, not from each other, so with the defaults
        // sets two and three appear together one second in.
        Invoke("ThirdBSActivation", time2Spawn3rdSet);

        Invoke("EndInvisible", time2EndInvisible);
    }

    void SecondBSActivation()
    {
        secondBlasterSet.SetActive(true);
    }

    void ThirdBSActivation()
    {
        thirdBlasterSet.SetActive(true);
    }

    void EndInvisible()
    {
        invisiWall.SetActive(false);
        sans.SendMessage("EndFirstAttack");
        gameObject.SetActive(false);
    }
}

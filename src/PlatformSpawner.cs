/*
 * Spawns a copy of platform here after startDealy seconds. From then on, Update counts time2Wait
 * seconds while WAITING, and EndWait resets the count and spawns again.
 */
using UnityEngine;

public class PlatformSpawner : MonoBehaviour {

    public enum STATE { SPAWNING, WAITING };

    public GameObject platform;
    public float time2Wait;
    public float startDealy;

    private float waitCounter = 0;

    public STATE state;

    // Use this for initialization
    void Start () {
        Invoke("Spawn", startDealy);
	}
	
    void Spawn () {
        Instantiate(platform, transform.position, transform.rotation);
        state = STATE.WAITING;
    }

    void Wait () {
        waitCounter += Time.deltaTime;
        
        if (waitCounter >= time2Wait) {
            // SPAWNING lasts only until the zero-delay Spawn runs, and Update does nothing in that
            // state.
            waitCounter = time2Wait;
            state = STATE.SPAWNING;

            EndWait();
        }
    }
    void EndWait() {
        waitCounter = 0;
        Invoke("Spawn", 0);
    }

    // Update is called once per frame
    void Update () {
        if (state == STATE.WAITING) Wait();
	}
}

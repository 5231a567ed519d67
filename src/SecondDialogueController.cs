/*
 * A one-shot trigger: when the Player enters it, the Sans object gets SecondDialogue, and the
 * trigger then destroys itself.
 */
using UnityEngine;

public class SecondDialogueController : MonoBehaviour {
    GameObject Sans;
    // Use this for initialization
    void Start () {
        Sans = GameObject.FindGameObjectWithTag("Sans");
	}

    void OnTriggerEnter(Collider coll) {
        if (coll.CompareTag("Player")) {
            Sans.SendMessage("SecondDialogue");
            Destroy(gameObject);
        }
    }

}

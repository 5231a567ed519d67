/*
 * Slides the object along world z at speed units per second, keeping its starting x and y.
 */
using UnityEngine;

public class PlatformMover : MonoBehaviour {

    Vector3 movePos;
    public float speed;
    // Use this for initialization
    void Start () {
        movePos = transform.position;
	}

    private void Update() {
        movePos.z = movePos.z + Time.deltaTime * speed;
        transform.position = movePos;
    }
}

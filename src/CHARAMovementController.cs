using UnityEngine;

/// <summary>
/// Walks the player on the ground with the Horizontal and Vertical axes; StopMove holds it still until
/// ResumeMove.
/// </summary>
public class CHARAMovementController : MonoBehaviour
{
    public float speed = 10f;

    private bool canMove = true;

    void StopMove()
    {
        canMove = false;
    }

    void ResumeMove()
    {
        canMove = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            transform.position = transform.position + move * speed * Time.deltaTime;
        }
    }
}

/*
 * Each frame turns missText about its vertical axis to face the Player-tagged object, using the
 * text's own height so it does not tilt.
 */
using UnityEngine;

public class MISSController : MonoBehaviour
{
    public GameObject missText;

    private GameObject player;
    private Vector3 playerPos;

    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void Update()
    {
        playerPos = player.transform.position;
        playerPos.y = missText.transform.position.y;

        missText.transform.LookAt(playerPos);
    }
}

/*
 * Escape loads scene 0 at any time, and Death and Win, received by message, load scenes 2 and 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagerController : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
    }

    void Death()
    {
        SceneManager.LoadScene(2);     
    }

    void Win()
    {
        SceneManager.LoadScene(3);
    }
}

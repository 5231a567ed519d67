using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditsController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Returns to scene 0 after 7 seconds.
        Invoke("EndGame", 7);
    }

    void EndGame()
    {
        SceneManager.LoadScene(0);
    }
}

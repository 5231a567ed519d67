/*
 * Animation-event handlers for a blaster. StartAttack turns the eyes blue and sends SpawnLaser to
 * the blaster object. Half a second later EndAttack hides the eyes and sends SetDisabled.
 */
using UnityEngine;

public class BlasterAnimEvents : MonoBehaviour
{
    public GameObject blaster;

    public GameObject eyes;
    public Material whiteEyesMat;
    public Material blueEyesMat;
    private Renderer materialRenderer;

    private void Start()
    {
        materialRenderer = eyes.GetComponent<Renderer>();
        materialRenderer.material = whiteEyesMat;
    }

    void StartAttack()
    {
        materialRenderer.material = blueEyesMat;
        blaster.SendMessage("SpawnLaser");
        Invoke("EndAttack", .5f);
    }

    void EndAttack()
    {
        eyes.SetActive(false);
        blaster.SendMessage("SetDisabled");
    }
}

using UnityEngine;

/// <summary>
/// Empty hook component; holds no behaviour.
/// </summary>
public class SansAnimationEvents : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

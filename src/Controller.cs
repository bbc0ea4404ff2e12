using UnityEngine;

public class Controller : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Locking is requested only while unlocked, so only the first Fire1 press does anything.
        if (Input.GetButtonDown("Fire1") && !Screen.lockCursor) {
            Screen.lockCursor = true;
        }

    }
}

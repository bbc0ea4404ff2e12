using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Screen.lockCursor = true;
		Screen.showCursor = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Any non-zero jump axis loads build index 1.
		if( Input.GetAxis("Jump") != 0 ) {
			Application.LoadLevel( 1 );
		}

		// Locks the cursor again if something has released it.
		if( Input.GetButtonDown("Fire1") && !Screen.lockCursor ) {
			Screen.lockCursor = true;
		}
	}
}

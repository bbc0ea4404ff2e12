using UnityEngine;

public class StartScript : MonoBehaviour {
	private GameObject startSwitch;

	// Use this for initialization
	void Start () {
		// The switch stays hidden until ShowStartSwitch is called.
		startSwitch = transform.Find( "StartSwitch" ).gameObject;
		startSwitch.SetActive( false );
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowStartSwitch() {
		startSwitch.SetActive( true );
	}
}

using UnityEngine;

public class IntroText : MonoBehaviour {
	private float musicWait = 10;
	private float waitRemaining;
	private bool isPlaying;

	// Use this for initialization
	void Start () {
		waitRemaining = musicWait;
	}
	
	// Update is called once per frame
	void Update () {
		// The countdown runs on frame time; the flag makes the track start only once.
		waitRemaining -= Time.deltaTime;
		if( !isPlaying && waitRemaining <= 0 ) {
			audio.Play ();
			isPlaying = true;
		}
	}

	public void LoadGame() {
		Application.LoadLevel ( 2 );
	}
}

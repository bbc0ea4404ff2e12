/*
 * After a short random delay, plays random five-second stretches of its clip at a randomized
 * pitch.
 */
using UnityEngine;

public class TalkGen : MonoBehaviour {
	private int sampleRate = 48000; // a/o to AudioSettings.outputSampleRate
	
	private int spacing = 5;
	private int space;
	private int count = 49;
	private int endPlay;
	private float initialDelay;
	
	// Use this for initialization
	void Start () {
		// 48000 times 5 gives 240000 samples per stretch. Stretch rand starts at space*rand and
		// stops when timeSamples reaches the next boundary.
		space = sampleRate * spacing;
		initialDelay = Random.Range( 0, 6 )/2f;
		// 0, .5, 1, 1.5, 2, 2.5
		int rand = Random.Range( 1, 3 );
		if ( rand != 1 ) {
			audio.pitch = Random.Range( 0.8f, 1 );
		} else {
			audio.pitch = Random.Range( 1f, 1.2f );
		}
	}
	
	void FixedUpdate()  {
		if ( initialDelay > 0 ) {
			initialDelay -= Time.deltaTime;
			return;
		}

		// Check that the audio file has finished playing
		if ( audio.isPlaying && audio.timeSamples >= endPlay ) {
			audio.Stop ();
		}
		
		if ( !audio.isPlaying ) {
			int rand = Random.Range(0,10000);
			// A value from 0 to 9999 is at most 49 about once in 200 steps, which picks one of 50
			// stretches.
			if( rand <= count ) {
				audio.timeSamples = space*rand;
				endPlay = space*(rand+1);
				audio.Play ();
			}
		}
	}
}

/*
 * Copies its inspector-set track lists into Music on start. Each physics step it then starts the
 * first track when Music is ready and advances when playback stops, except while end music plays.
 */
using UnityEngine;

public class Stage : MonoBehaviour {
	public AudioClip[] clips;
	public int[] tempos;
	public bool[] isMusicTrack;
	public AudioClip endClip;
	public int endTempo;

	public Stage(){}

	void Start(){
		Music.clips = clips;
		Music.isMusicTrack = isMusicTrack;
		Music.tempos = tempos;
		Music.endClip = endClip;
		Music.endTempo = endTempo;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(Music.ind == -1 && Music.isReady){
			Music.PlayNext();
		}

		if( !Music.audio.isPlaying && Music.isReady && !Music.isEnd ) {
			Music.PlayNext();
		}
	}
	
	

}

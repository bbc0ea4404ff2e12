/*
 * Gives every listed material a random color from colors twice per music tick, at its start and at
 * its halfway point, but only while a track flagged as music is playing.
 */
using UnityEngine;

public class LightBeams : MonoBehaviour {
	public Material[] materials;
	public Color[] colors;

	private bool tick0;
	private bool tick50;
	private bool musicStopped;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if( !musicStopped && !Music.audio.isPlaying ) {
			musicStopped = true;
		} else if( musicStopped && Music.audio.isPlaying ) {
			musicStopped = false;
			tick0 = false;
			tick50 = false;
		}
		
		if ( !musicStopped && Music.ind < Music.clips.Length && Music.isMusicTrack[Music.ind]) {
			if (	!tick0 && Music.TickPercent() >= 0 ) {
				SetMaterials();
				tick0 = true;
			}

			if ( !tick50 && Music.TickPercent() >= 0.5f ) {
				SetMaterials();
				tick50 = true;
			}
			
			// Clearing both flags at 1 lets the next tick fire both changes again.
			if( Music.TickPercent() >= 1 ) {
				tick0 = false;
				tick50 = false;
			}
		}
	}

	void SetMaterials(){
		for( int i = 0; i < materials.Length; i++ ) {
			int rand = Random.Range(0, colors.Length);
			materials[i].SetColor( "_Color", colors[rand]);
		}
	}
}

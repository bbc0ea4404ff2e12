/*
 * Plays the closing sequence when the player walks into this trigger. The player's controller is
 * switched off, a screen fader plays and the music fades to silence over ten seconds. FadeAudio
 * then stops the music, moves the player to the stage spawn point and starts StartBackUp. That
 * coroutine reveals the scene, starts the singer, shows credits and brings in looping end music.
 * The player and cc fields are only set on trigger entry, so EndSequence and SpawnOnStage rely on
 * that having happened first.
 */
using UnityEngine;
using System.Collections;

public class EndScript : MonoBehaviour {
	private CharacterController cc;
	private Player player;
	private TweenAlpha fader;
	private TweenAlpha credits;
	private GameObject spawn;
	private GameObject singer;
	private TileGen tg;

	// Use this for initialization
	void Start () {
		fader = GameObject.FindGameObjectWithTag( "EndFader" ).GetComponent<TweenAlpha>();
		credits = GameObject.FindGameObjectWithTag( "Credits" ).GetComponent<TweenAlpha>();
		spawn = GameObject.Find( "StageSpawnLoc" );
		singer = GameObject.Find( "Singer" );
		tg = GameObject.Find( "Tiles" ).GetComponent<TileGen>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter( Collider target ) {
		if( target.tag == "Player" ) {
			Debug.Log( "collided" );

			player = target.GetComponent<Player>();
			cc = player.GetComponent<CharacterController>();
			EndSequence();
		}
	}

	void EndSequence() {
		cc.enabled = false;
		fader.Reset();
		fader.Play();
		StartCoroutine( FadeAudio( 10, Music.audio.volume, 0 ) );
	}

	IEnumerator FadeAudio( float time_span, float startVol, float endVol ) {
		float t = 0;
		while ( t < 1 ) {
			// t grows by deltaTime/time_span, so with time_span 10 it passes 1 after about ten
			// seconds; Mathf.Lerp clamps t, so an overshoot on the last frame still lands on
			// endVol.
			t += Time.deltaTime / time_span;
			Music.audio.volume = Mathf.Lerp( startVol, endVol, t );
			yield return null;
		}
		// Clearing isReady keeps Stage from treating the silence as a finished track and calling
		// Music.PlayNext.
		Music.isReady = false;
		Music.isRunning = false;
		Music.audio.Stop();
		SpawnOnStage();
		yield return null;
	}

	IEnumerator FadeAudioRegu( float time_span, float startVol, float endVol ) {
		float t = 0;
		while ( t < 1 ) {
			t += Time.deltaTime / time_span;
			Music.audio.volume = Mathf.Lerp( startVol, endVol, t );
			yield return null;
		}
		yield return null;
	}

	IEnumerator StartBackUp() {
		fader.PlayReverse();
		yield return new WaitForSeconds( 5 );
		singer.audio.Play();
		yield return new WaitForSeconds( 5 );
		credits.Play();
		tg.SetBPG( 8 );
		Music.PlayEnd();
		Music.isReady = true;
		Music.isRunning = true;
		StartCoroutine( FadeAudioRegu( 20, 0, 0.65f ) );
	}

	void SpawnOnStage() {
		player.transform.position = spawn.transform.position;
		player.transform.rotation = spawn.transform.rotation;
		player.HoldKeytar();

		singer.transform.LookAt( player.transform.position );
		singer.GetComponent<BandMember>().isRocking = false;

		StartCoroutine( StartBackUp() );
	}
}

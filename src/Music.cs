/*
 * Holds playback state shared by the whole scene. Setup must run before PlayNext or PlayEnd,
 * because both call the stored TileGen.
 */
using UnityEngine;

public static class Music {
	public static AudioSource audio;
	public static int ind = -1;
	public static float currTick, tickDelta;
	public static AudioClip[] clips;
	public static bool[] isMusicTrack;
	public static int[] tempos;
	public static AudioClip endClip;
	public static int endTempo;

	public static bool isReady;
	public static bool isRunning;

	private static TileGen tg;
	public static bool isEnd;

	public static float TickPercent(){
		// Gives the fraction of the current tick that has elapsed. For example, audio.time 3.25,
		// currTick 3 and tickDelta 0.5 give 0.5.
		return (audio.time - currTick)/tickDelta;
	}
	
	public static void PlayNext(){
		Debug.Log( "PLAY NEXT" );
		
		isReady = false;
		// Starting from -1, the first call plays clip 0; once ind passes the last clip, GameOver
		// is called instead.
		ind++;
		if(ind < clips.Length){
			tg.SetTempo( tempos[ind] );
			audio.clip = clips [ind];
			audio.Play();
		} else {
			tg.GameOver();
		}
	}

	public static void PlayEnd() {
		isEnd = true;
		audio.loop = true;
		tg.SetTempo( endTempo );
		audio.clip = endClip;
		audio.Play();
	}
	
	public static void Setup(TileGen tgen){
		ind = -1;
		isReady = false;
		tg = tgen;
	}
}

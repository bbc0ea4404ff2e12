/*
 * Drives a beat-timed tile cycle from the stage's audio clock. Each tick is measured in seconds
 * from Music.currTick: tiles are generated at its start, warming tiles turn into exploding ones at
 * three quarters of it, and then the tick advances. Every tile type change is followed by
 * TileManager.TileChanged so the visuals match the grid. Changes to beats per generation and tempo
 * are only recorded, then applied at the start of the next tick.
 */
using UnityEngine;
using System.Collections;

public class TileGen : MonoBehaviour {

	GameObject[,] set;
	int[,] tiles;
	Stage stage;
	AudioSource aud;


	// Determined by song
	public int tempo = 120;
	public int beatsPerGen = 4;
	public int percentBadTiles = 50;

	float audioTime;
	float currTick;
	float bps;
	float tick;
	TileManager tm;


	[HideInInspector]
	public bool hasGenerated;
	[HideInInspector]
	public bool hasExploded;
	[HideInInspector]
	public bool newTick;
	bool bpgChanged;
	bool tempoChanged;
	int newBPG;
	bool isNeutralizing;
	bool isGameActive;
	Player player;
	TweenAlpha fader;

	/// <summary>
	/// Music.audio is set before anything reads it. With tempo 120 and beatsPerGen 4, bps is 2 and
	/// each tick lasts 2 seconds. SetBPG only flags the zone's value, so it takes effect when the
	/// first tick starts.
	/// </summary>
	void Start () {
		Music.audio = GameObject.FindGameObjectWithTag("Stage").GetComponent<AudioSource>();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		fader = GameObject.FindGameObjectWithTag("EndFader").GetComponent<TweenAlpha>();
		Music.currTick = 0f;
		bps = tempo / 60f;
		Music.tickDelta = beatsPerGen / bps;
		tm = GetComponent<TileManager>();
		ButtonScript.Setup(tm);
		SetBPG(ButtonScript.zoneBpg[ButtonScript.zone]);
		Music.Setup(this);
		Music.isReady = true;
		Music.isRunning = true;
	}
	
	// Update is called once per frame
	void Update () {
		newTick = false;
		if (isFirstUpdate) {
			isFirstUpdate = false;
		}
		if (Music.isRunning) {
			// We need to reset at the end of a song
			if (Music.currTick > Music.audio.time)
				Music.currTick = 0f;


			// Neutralizing happens only on the change to silence, and the flag stops it repeating
			// every frame. When playback resumes, the tick clock and the per-tick flags restart
			// from zero.
			if (!isNeutralizing && !Music.audio.isPlaying) {
				Music.isReady = true;
				isNeutralizing = true;
				NeutralizeTiles();

			} else if (isNeutralizing && Music.audio.isPlaying) {
				isNeutralizing = false;
				Music.currTick = 0f;
				hasGenerated = false;
				hasExploded = false;
			}
			if (Music.isMusicTrack[Music.ind]) {

				// At beginning of tick
				if (!hasGenerated && Music.audio.time - Music.currTick >= 0) {
					// Check if bpg has changed
					if (bpgChanged) {
						beatsPerGen = newBPG;
						Music.tickDelta = beatsPerGen / bps;
						bpgChanged = false;
					}
					if (tempoChanged) {
						Music.tickDelta = beatsPerGen / bps;
						tempoChanged = false;
					}

					GenerateTiles();
					hasGenerated = true;
					newTick = true;
				}
				// Near end of tick
				if (!hasExploded && Music.audio.time - Music.currTick >= Music.tickDelta * (3f/4f)) {
					// With a 2-second tick this fires once 1.5 seconds have elapsed, which leaves
					// the last quarter of the tick for the explosion flash.
					ExplodeTiles();
					hasExploded = true;
				}

				// At end of tick
				if ((Music.audio.time - Music.currTick) >= Music.tickDelta) {
					// Advancing by tickDelta rather than jumping to the audio time keeps ticks on
					// the beat grid even when a frame runs late.
					Music.currTick += Music.tickDelta;
					hasGenerated = false;
					hasExploded = false;
				}

			}
		}
		else if (!isNeutralizing) {
			NeutralizeTiles();
			isNeutralizing = true;
		}
	}
	void GenerateTiles() {
		// Generates the tile for button zone
		if (ButtonScript.zone < ButtonScript.zoneCount && ButtonScript.needButton) {
			ButtonScript.Coord bp = ButtonScript.PickButton();
			tm.tiles[bp.x,bp.y].SetType(3);
			tm.TileChanged(bp.x, bp.y);
		}
		int rows = tm.rows;
		int cols = tm.cols;
		for (int i = 0; i < cols; i++) {
			for (int j = 0; j < rows; j++) {
				if (tm.tiles[i, j].type != 3) {
					// Random.Range with ints excludes the upper bound, so rand is 1 to 99. With
					// percentGoodTiles at 70, a roll of 85 makes a warming tile (1) and a roll of
					// 40 makes a neutral one (0); button tiles (3) are skipped.
					int rand = Random.Range(1,100);
					if (rand > ButtonScript.percentGoodTiles[ButtonScript.zone])
						tm.tiles[i, j].SetType(1);
					else
						tm.tiles[i, j].SetType(0);
					tm.TileChanged(i,j);
				}
			}
		}
		tm.TilesGenerated(Music.tickDelta, Music.audio.time, Music.currTick);
	}

	void NeutralizeTiles() {
		int rows = tm.rows;
		int cols = tm.cols;
		for (int i = 0; i < cols; i++) {
			for (int j = 0; j < rows; j++) {
				if (tm.tiles[i, j].type != 3) {
					tm.tiles[i, j].SetType(0);
					tm.TileChanged(i,j);
				}
			}
		}

	}

	void ExplodeTiles() {
		// This starts the flash on the shared warming material before the conversion. Tiles
		// changed to type 2 keep that material, so they show the flash.
		tm.Explode(Music.tickDelta, Music.audio.time, Music.currTick);

		int rows = tm.rows;
		int cols = tm.cols;
		for (int j = 0; j < rows; j++) {
			for (int i = 0; i < cols; i++) {
				if (tm.tiles[i, j].type == 1) {
					tm.tiles[i, j].SetType(2);
					tm.TileChanged(i,j);
				}
			}
		}
	}

	/// <summary>
	/// The new value is applied at the next tick start, so a tick already in progress keeps its
	/// length.
	/// </summary>
	public void SetBPG(int bpg) {
		newBPG = bpg;
		bpgChanged = true;
	}

	/// <summary>
	/// bps changes immediately, but tickDelta is recomputed only when the next tick starts.
	/// </summary>
	public void SetTempo(int tempo) {
		this.tempo = tempo;
		bps = tempo / 60f;
		tempoChanged = true;
	}

	bool isFirstUpdate = true;

	public void GameOver() {
		StartCoroutine(LoseSequence(10));
	}

	/// <summary>
	/// Stops the tick cycle and the music, freezes player movement, plays the fade and the death
	/// effects, then loads MainMenu after time_span seconds.
	/// </summary>
	IEnumerator LoseSequence(float time_span) {
		Music.isReady = false;
		Music.isRunning = false;
		Music.audio.Stop();
		player.GetComponent<CharacterController>().enabled = false;
		fader.Reset();
		fader.Play();
		player.transform.Find("DeathParticles").GetComponent<ParticleSystem>().Play();
		player.transform.Find("DeathParticles").audio.Play();
		yield return new WaitForSeconds(time_span);
		Application.LoadLevel("MainMenu");
		yield return null;
	}
}

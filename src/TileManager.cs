/*
 * Builds and displays the tile grid that TileGen drives. Awake lays out cols by rows tile objects,
 * and TileChanged applies a tile's type to its material, particles and sound. Two coroutines
 * animate the color of the one warming material shared by every warming tile, timed to the part of
 * the current tick that remains.
 */
using UnityEngine;
using System.Collections;

public class TileManager : MonoBehaviour {
	public GameObject tilePrefab;
	public Material neutral;
	public Material warming;

	public int rows = 30;
	public int cols = 15;
	public float width = 6f;
	public float height = 6f;
	public Color warmColor = new Color(0f, 233f/255f, 255f/255f);
	public Color hotColor = Color.red;
	public Color explodeStartColor = Color.yellow;
	public Color explodeEndColor = Color.white;
	
	[HideInInspector]
	public Tile[,] tiles;

	bool isWarming;
	AudioSource aud;
	GameObject player;

	void Awake() {
		// The grid is indexed [col,row] and each tile is centered in its cell, so with width 6 the
		// tile at (0,0) sits at (3,0,3).
		tiles = new Tile[cols,rows];
		GameObject ts = new GameObject("TileSet");
		for (int i = 0; i < cols; i++) {
			for (int j = 0; j < rows; j++) {
				GameObject obj = Instantiate(tilePrefab, 
				                             new Vector3((i+0.5f)*width, 0, (j+0.5f)*height),
				                             Quaternion.identity) as GameObject;
				obj.GetComponent<TileObj>().SetVals(i, j, 0);

				obj.transform.parent = ts.transform;

				tiles[i,j] = new Tile(0, obj, i, j);
			}
		}
		player = GameObject.FindGameObjectWithTag("Player");
	}
	// Use this for initialization
	void Start () {
		aud = GameObject.FindGameObjectWithTag("Stage").GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void TilesGenerated (float tick, float aud_time, float curr_tick) {
		// The fade runs from warm to hot over what remains of the first half-tick: a 2-second tick
		// with 0.1 seconds already elapsed gives 0.9 seconds.
		float timeToRemove = (tick / 2f) - (aud_time - curr_tick);
		warming.SetColor("_Color", warmColor);
		StartCoroutine(WarmColor(warming, 5.5f, timeToRemove));


	}

	public void TileChanged(int col, int row) {
		Tile t = tiles[col, row];
		// Effects are reset first so that a tile leaving the exploding state stops its particles
		// and sound.
		t.isExploding = false;
		t.particles.Stop();
		t.particles.gameObject.SetActive(false);
		t.audio.Stop();
		if (t.type == 1) {
			t.quad.renderer.material = warming;
		}
		else if (t.type == 2) {
			t.isExploding = true;

			// Will run particle system on things close to the player
			if (Mathf.Abs(Vector3.Distance(t.obj.transform.position, player.transform.position)) < 50f) {
				t.particles.gameObject.SetActive(true);
				t.particles.Play();
				t.audio.Play();
			}
		}
		else if (t.type == 0) {
			t.quad.renderer.material = neutral;
		}
		else if (t.type == 3) {
			t.quad.renderer.material.SetColor("_Color", Color.red);
		}
	}

	IEnumerator WarmColor (Material m, float time_span, float tick_remaining) {
		isWarming = true;
		float t = 0f;
		
		while (t < 1f) {
			// A remaining time of zero or less makes each step infinite, so the fade finishes on
			// its first frame.
			t += Time.deltaTime / Mathf.Max(tick_remaining, 0f);
			m.SetColor("_Color", Color.Lerp(warmColor, hotColor, t));
			yield return null;
		}
		
		isWarming = false;

		yield return null;
	}

	public void Explode (float tick, float aud_time, float curr_tick) {
		// This is called at the three-quarter point, so a 2-second tick with 1.5 seconds elapsed
		// gives a 0.5-second flash.
		float timeToRemove = tick - (aud_time - curr_tick); // remove the transition time from the total time to stay on beat
		StartCoroutine(Explode(warming, timeToRemove));
	}
	IEnumerator Explode (Material m, float tick_remaining) {
		warming.SetColor("_Color", Color.yellow);
		
		float t = 0f;
		
		while (t < 1f) {
			t += Time.deltaTime / Mathf.Max(tick_remaining, 0f);
			m.SetColor("_Color", Color.Lerp(explodeStartColor, explodeEndColor, t));
			yield return null;
		}
		
		// The warm color is restored so the shared material starts from it at the next generation.
		m.SetColor("_Color", warmColor);
		
		yield return null;
	}
}

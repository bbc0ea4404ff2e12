/*
 * Holds the state of one grid cell along with references to parts of its scene object; the
 * four-argument constructor looks these up and hides the particle system.
 */
using UnityEngine;

public class Tile {
	public int type;
	[HideInInspector] public GameObject obj;
	public bool isWarming;
	public int row, col;
	public TileObj tileScript;
	public bool isExploding;
	public ParticleSystem particles;
	public AudioSource audio;
	public Transform quad;

	public Tile() {
		type = 0;
		obj = null;
		particles = null;
		row = 0;
		col = 0;
	}
	
	public Tile( int type, GameObject obj, int col, int row ) {
		this.type = type;
		this.obj = obj;
		this.row = row;
		this.col = col;
		tileScript = obj.GetComponent<TileObj>();
		particles = obj.transform.FindChild( "Particle System" ).GetComponent<ParticleSystem>();
		audio = obj.GetComponent<AudioSource>();
		quad = obj.transform.FindChild( "Quad" );
		particles.gameObject.SetActive( false );
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Keeps this type and the TileObj's copy in step. It needs tileScript, which only the
	/// four-argument constructor sets.
	/// </summary>
	public void SetType( int type ) {
		this.type = type;
		this.tileScript.type = type;
	}
}

/*
 * Drives one crowd member on the tile grid each physics step. It makes random hops and, when its
 * own tile is not type 0, walks to a random neighboring type-0 tile. Once the tile generator
 * reports an explosion, it checks every tenth step whether it stands on a type-2 tile. Dying is
 * blocked while isImmune holds, which lasts until TickPercent first reaches 1. A death floats the
 * person up three units while fading its material and emitting particles, then destroys both.
 */
using UnityEngine;
using System.Collections;

public class Person : MonoBehaviour {
	private struct Coord {
		public int x, y;
		
		public Coord (int x, int y) {
			this.x = x;
			this.y = y;
		}
	}
	
	private int randJump = -1;
	private int randMove = -1;

	private bool isGrounded;
	private bool isDead;

	public GameObject deathParticlePrefab;
	private TileGen tg;
	private TileManager tm;

	private string type = "normal";
	private Color normalColor = new Color( 255.00f/255, 69.00f/255, 242.00f/255 );
	private Color immuneColor = new Color( 1.0f, 100.00f/255, 0.0f );
	private Material m;
	private int checkCount;

	private bool isChangingColor;

	[HideInInspector] public bool isSafe = true;

	private float speed = 10.0f;
	private int posX, posY;
	private bool isRelocating;
	private Vector3 targetPos;
	private Coord targetLoc;
	private float moveCooldown = 10.0f;
	private float moveCooldownRemaining;
	private bool isOnTiles;
	private bool isImmune = true;

	// Use this for initialization
	void Start () {
		tg = GameObject.Find("Tiles").GetComponent<TileGen>();
		tm = GameObject.Find("Tiles").GetComponent<TileManager>();
		// renderer.material gives this renderer its own material instance, so color changes here
		// affect only this person.
		m = transform.Find ( "PersonStuff" ).renderer.material;
		int rand = Random.Range( 0, 3 );

		if( type != "immune" ) {
			m.SetColor( "_Color", normalColor );
		}

		// For example, x 25 with width 10 gives column 2, while x -3 gives -1, which the bounds
		// check treats as off the grid.
		posX = (int) Mathf.Floor( transform.position.x / tm.width );
		posY = (int) Mathf.Floor( transform.position.z / tm.height );
	}
	
	// Update is called once per frame
	void Update () {}
	
	void FixedUpdate(){
		if( isDead ) {
			return;
		}

		if( posX >= 0 && posX < tm.tiles.GetLength(0) && posY >= 0 && posY < tm.tiles.GetLength(1) ) {
			isOnTiles = true;
		} else {
			isOnTiles = false;
		}

		if( !isGrounded ) {
			if( transform.position.y <= 0.1f ) {
				isGrounded = true;
			}
		}

		// Random.Range(1, 10) on ints yields 1 to 9, so a jump is tried about one step in nine and
		// a move seven steps in nine.
		randJump = Random.Range( 1, 10 );
		if( randJump == 1 ) {
			Jump();
		}

		randMove = Random.Range( 1, 10 );
		if( randMove > 2 ) {
			Move();
		}

		if ( tg.hasExploded ) {
			// checkCount only counts steps after the explosion, so the first check happens on the
			// first such step.
			if( checkCount % 10 == 0 ) {
				CheckExplode();
			}
			checkCount++;
		}


		if( !isChangingColor ) {
			isChangingColor = true;
		}

		if( Music.TickPercent() >= 1 ) {
			isChangingColor = false;
			isImmune = false;
		}

		if( isRelocating ) {
			moveCooldownRemaining -= Time.deltaTime;
			// A relocation gives up after moveCooldown, ten seconds, even if the target was never
			// reached.
			if( moveCooldownRemaining <= 0 ) {
				isRelocating = false;
				moveCooldownRemaining = moveCooldown;
			}
		}
	}
	
	void Jump(){
		if( isGrounded ) {
			rigidbody.AddForce( transform.up * 6000 );
			isGrounded = false;
		}
	}
	
	void Move(){
		// If the target tile stops being type 0 during a walk, the walk is dropped and a new
		// target may be picked below.
		if(tm.tiles[targetLoc.x, targetLoc.y].type != 0){
			isRelocating = false;
		}
		if(isOnTiles && !isRelocating && tm.tiles[posX, posY].type != 0){
			targetLoc = CheckNeighbors();
			targetPos = tm.tiles[targetLoc.x, targetLoc.y].obj.transform.position;
			moveCooldownRemaining = moveCooldown;
			isRelocating = true;
		} else if( isRelocating ) {
			rigidbody.MovePosition (Vector3.MoveTowards (transform.position,targetPos,speed * Time.deltaTime));		
			// A walk ends once the person is within 2 units of the target tile's center.
			if (Mathf.Abs(Vector3.Distance (transform.position,targetPos)) < 2) {
				isRelocating = false;	
			}
		}
		
		posX = (int) Mathf.Floor( transform.position.x / tm.width );
		posY = (int) Mathf.Floor( transform.position.z / tm.height );
	}
	
	
	Coord CheckNeighbors(){
		// Tries up to eight random offsets in the 3x3 block around the current cell, including the
		// cell itself. If none lands on an in-range type-0 tile, the current cell is returned.
		for( int i = 0; i < 8; i++ ) {
			int randX = Random.Range( -1, 2 );
			int randY = Random.Range( -1, 2 );
			int x = posX + randX;
			int y = posY + randY;

			if( x >= 0 && x < tm.tiles.GetLength(0) && y >= 0 && y < tm.tiles.GetLength(1) && tm.tiles[x,y].type == 0 ) {
				return new Coord( x, y );
			}
		}
		return new Coord( posX, posY );
	}

	void Die() {
		if( !isImmune && !isDead ) {
			isDead = true;
			StartCoroutine( PlayDeath( 3 ) );
		}
	}

	void CheckExplode() {
		if( isOnTiles && tm.tiles[posX, posY].type == 2 ) {
			Die();
		}
	}

	IEnumerator PlayDeath( float time_span ) {
		GameObject parts = (GameObject) Instantiate( deathParticlePrefab, transform.position, Quaternion.identity );
		parts.transform.parent = transform;
		parts.transform.localPosition = new Vector3( 0, 0.75f, 0 );
		float t = 0;
		Vector3 startPosition = transform.position;
		Vector3 endPosition = transform.position + transform.up*3;
		Color startColor = m.color;
		Color endColor = new Color( startColor.r, startColor.g, startColor.b, 0 );
		while (t < 1) {
			t += Time.deltaTime / time_span;
			transform.position = Vector3.Lerp ( startPosition, endPosition, t );
			m.SetColor( "_Color", Color.Lerp( startColor, endColor, t ) );
			yield return null;
		}

		// The particles are detached so they outlive this object for one more second.
		parts.transform.parent = null;
		yield return new WaitForSeconds( 1 );
		Destroy( parts );

		Destroy( gameObject );
	}




	void ChangeColor() {
		if( Random.Range(0,500) > 150 ) {
			m.SetColor ( "_Color", immuneColor );
			type = "immune";
		} else {
			m.SetColor ( "_Color", normalColor );
			type = "normal";
		}
	}
}

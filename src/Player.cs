/*
 * Follows the player across the tile grid and handles button tiles, death and the keytar
 * animations. Each physics step recomputes the grid cell. Standing on a type-3 tile counts a press
 * in ButtonScript's shared counters. Reaching the zone's requirement drops the gate and moves to
 * the next zone; if one remains, it spawns that zone's people and sets its BPG. After the tile
 * generator reports an explosion, standing on a type-2 tile kills the player: button progress
 * resets, the screen fades and the body rises. Respawn waits for the death timer and for an early
 * point in the music tick.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {
	private TileGen tg;
	private TileManager tm;

	private int posX, posY;
	private bool isOnTiles;
	private bool isDead;
	private bool isDying;
	private CharacterController cc;
	private float deathTime;
	private TweenAlpha screenFaderTweener;
	private UILabel countLabel;
	private TweenAlpha countTweener;
	private bool tweenForward = true;
	private GameObject keytar;

	// Use this for initialization
	void Start () {
		tg = GameObject.Find( "Tiles" ).GetComponent<TileGen>();
		tm = GameObject.Find("Tiles").GetComponent<TileManager>();
		cc = GetComponent<CharacterController>();
		keytar = GameObject.FindGameObjectWithTag( "Keytar" );
		// The keytar starts hidden and is shown only by LookAtKeytar or HoldKeytar.
		keytar.SetActive( false );
		screenFaderTweener = GameObject.FindGameObjectWithTag( "ScreenFader" ).GetComponent<TweenAlpha>();
		GameObject cObj = GameObject.FindGameObjectWithTag( "ButtonCountLabel" );
		countLabel = cObj.GetComponent<UILabel>();
		countTweener = cObj.GetComponent<TweenAlpha>();
		SetCoords();
	}
	
	// Update is called once per frame
	void Update () {
		if( tg.hasExploded ) {
			CheckExplode();
		}
	}

	void FixedUpdate() {
		if( isDead ) {
			deathTime -= Time.deltaTime;
		}

		// With time_span 2, respawn comes at least two seconds after death, and then only when
		// TickPercent is at most 0.2 or no music is playing.
		if( isDead && deathTime <= 0 ) {
			if( Music.TickPercent() <= 0.2f || !Music.audio.isPlaying ) {
				Debug.Log( Music.TickPercent() );
				Respawn();
			}
		}

		SetCoords();
		CheckButton();
	}

	void Respawn() {
		Debug.Log ( "respone" );
		screenFaderTweener.PlayReverse();
		isDead = false;
		cc.enabled = true;
	}

	void SetCoords() {
		posX = (int) Mathf.Floor( transform.position.x / tm.width );
		posY = (int) Mathf.Floor( transform.position.z / tm.height );

		if( posX >= 0 && posX < tm.tiles.GetLength(0) && posY >= 0 && posY < tm.tiles.GetLength(1) ) {
			isOnTiles = true;
		} else {
			isOnTiles = false;
		}
	}

	void CheckButton() {
		if( isOnTiles ) {
			Tile t = tm.tiles[posX, posY];
			if( t.type == 3 ) {
				ButtonScript.count++;
				Debug.Log ( "BUTTON PREZD: " + ButtonScript.count + " / " + ButtonScript.zoneReq[ButtonScript.zone] );
				// The label shows the presses still needed; for example, a requirement of 5 with
				// count 3 shows 2.
				countLabel.text = "" + (ButtonScript.zoneReq[ButtonScript.zone] - ButtonScript.count);
				countTweener.Reset();
				countTweener.Play ();
				// Resetting the tile to type 0 and telling the manager keeps one press from being
				// counted again on the next step.
				t.type = 0;
				tm.TileChanged( posX, posY );
				if( ButtonScript.count >= ButtonScript.zoneReq[ButtonScript.zone] ) {
					ButtonScript.DropGate();
					Debug.Log ( "SWITCH TO ZONE2" );
					ButtonScript.zone++;
					ButtonScript.count = 0;
					// This guard keeps zoneBpg indexed within range after the last zone.
					if( ButtonScript.zone < ButtonScript.zoneCount ) {
						ButtonScript.SpawnPeople();
						Debug.Log ( "EXCEEDED ZONE" );
						tg.SetBPG( ButtonScript.zoneBpg[ButtonScript.zone] );
					}
				}
				ButtonScript.needButton = true;
			}
		}
	}

	void Die() {
		// isDying also blocks a new death while the rise from the previous one is still running.
		if( !isDead && !isDying ) {
			ButtonScript.count = 0;
			screenFaderTweener.PlayForward();
			isDead = true;
			StartCoroutine( DeathSequence( 2 ) );
		}
	}

	void CheckExplode() {
		if( isOnTiles && tm.tiles[posX, posY].type == 2 ) {
			Die();
		}
	}

	IEnumerator DeathSequence( float time_span ){
		deathTime = time_span;
		isDying = true;
		cc.enabled = false;
		float t = 0;
		Vector3 startPos = transform.position;
		Vector3 endPos = transform.position + new Vector3( 0, 5, 0 );
		Debug.Log(isDead);
		// The loop ends early if Respawn clears isDead partway through the rise.
		while ( t < 1 && isDead ) {
			t += Time.deltaTime / time_span;
			transform.position = Vector3.Lerp ( startPos, endPos, t );
			yield return null;
		}
		Debug.Log ( "ALIVE" );
		isDying = false;
		yield return null;
	}

	public void LookAtKeytar() {
		StartCoroutine( LookDown( 3, -50 ) );
	}

	public void HoldKeytar() {
		StartCoroutine( MoveKeytarUp( 3, -40 ) );
	}

	IEnumerator LookDown( float time_span, float rot_amount ) {
		keytar.SetActive( true );
		Quaternion startRot = keytar.transform.localRotation;
		// Adds rot_amount degrees about local x to the current angles. The keytar tilts by that
		// amount over time_span, holds for three seconds, tilts back and is hidden.
		Quaternion endRot = Quaternion.Euler(keytar.transform.localRotation.eulerAngles + new Vector3( rot_amount, 0, 0 ));
		float t = 0;
		while( t < 1 ) {
			t += Time.deltaTime / time_span;
			keytar.transform.localRotation = Quaternion.Slerp( startRot, endRot, t );
			yield return null;
		}

		yield return new WaitForSeconds( 3 );

		t = 0;
		while( t < 1 ) {
			t += Time.deltaTime / time_span;
			keytar.transform.localRotation = Quaternion.Slerp( endRot, startRot, t );
			yield return null;
		}
		keytar.SetActive( false );

		yield return null;
	}

	IEnumerator MoveKeytarUp( float time_span, float rot_amount ) {
		keytar.SetActive( true );
		Quaternion startRot = keytar.transform.localRotation;
		Quaternion endRot = Quaternion.Euler(keytar.transform.localRotation.eulerAngles + new Vector3( rot_amount, 0, 0 ));
		float t = 0;
		while( t < 1 ) {
			t += Time.deltaTime / time_span;
			keytar.transform.localRotation = Quaternion.Slerp( startRot, endRot, t );
			yield return null;
		}
		yield return null;
	}
}

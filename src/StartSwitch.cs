/*
 * When the player enters this trigger, the object named StartGate is lowered 4.1 units over three
 * seconds. Each entry starts a new lowering from wherever the gate is at that moment.
 */
using UnityEngine;
using System.Collections;

public class StartSwitch : MonoBehaviour {
	private GameObject gate;
	private GameObject button;

	// Use this for initialization
	void Start () {
		gate = GameObject.Find( "StartGate" );
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter( Collider target ) {
		if( target.tag == "Player" ) {
			OpenStartGate();
		}
	}

	void OpenStartGate() {
		StartCoroutine( LowerGate( 3 ) );
	}

	IEnumerator LowerGate( float time_span ) {
		float t = 0;
		Vector3 currentPos = gate.transform.position;
		Vector3 nextPos = gate.transform.position + new Vector3( 0, -4.1f, 0 );
		while ( t < 1 ) {
			t += Time.deltaTime / time_span;
			gate.transform.position = Vector3.Lerp( currentPos, nextPos, t );
			yield return null;
		}
		yield return null;
	}

}

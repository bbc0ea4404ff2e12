/*
 * Lowers this gate 12.1 units over ten seconds when Drop is called, moving linearly from the
 * position it had at the call; zone is only used in the log message here.
 */
using UnityEngine;
using System.Collections;

public class Gate : MonoBehaviour {

	public int zone;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Drop() {
		Debug.Log( "dropping gate " + zone );
		StartCoroutine( LowerGate( 10 ) );
	}

	IEnumerator LowerGate( float time_span ) {
		float t = 0;
		Vector3 currentPos = transform.position;
		Vector3 nextPos = transform.position + new Vector3( 0, -12.1f, 0 );
		while ( t < 1 ) {
			t += Time.deltaTime / time_span;
			transform.position = Vector3.Lerp( currentPos, nextPos, t );
			yield return null;
		}
		yield return null;
	}
}

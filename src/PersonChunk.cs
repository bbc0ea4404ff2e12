using UnityEngine;
using System.Collections;

public class PersonChunk : MonoBehaviour {
	private GameObject peopleContainer;
	private Person[] people;
	public int zone;

	// Use this for initialization
	void Start () {
		peopleContainer = transform.Find ("People").gameObject;
		people = peopleContainer.transform.GetComponentsInChildren<Person>();
		// Only zone 0 is visible at start; later zones show up through Spawn.
		if( zone > 0 ) {
			HidePeople();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void HidePeople() {
		foreach( Person p in people ) {
			p.gameObject.SetActive( false );
		}
	}

	public void Spawn() {
		StartCoroutine( SpawnOverSeconds( 2 ) );
	}

	/// <summary>
	/// Looks at one person per frame and shows them only if more than time_span / people.Length
	/// seconds have built up since the last one. For example, 2 s over 20 people gives 0.1 s. An
	/// empty array skips the loop.
	/// </summary>
	IEnumerator SpawnOverSeconds( float time_span ){
		float t = 0;
		float tprev = 0;
		Vector3 currentPos = transform.position;
		Vector3 nextPos = transform.position + new Vector3( 0, -4.1f, 0 );

		foreach( Person person in people ) {
			t += Time.deltaTime;
			if( t-tprev > time_span/people.Length ) {
				person.gameObject.SetActive( true );
				tprev = t;
			}
			yield return null;
		}

		yield return null;
	}
}

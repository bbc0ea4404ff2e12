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
	/// Shows every person in turn, one each time_span / people.Length seconds. For example, 2 s
	/// over 20 people gives 0.1 s. An empty array skips the loop.
	/// </summary>
	IEnumerator SpawnOverSeconds( float time_span ){
		float t = 0;
		float tprev = 0;

		foreach( Person person in people ) {
			while( t < tprev ) {
				t += Time.deltaTime;
				yield return null;
			}
			person.gameObject.SetActive( true );
			tprev += time_span/people.Length;
		}

		yield return null;
	}
}

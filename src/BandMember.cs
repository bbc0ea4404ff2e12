/*
 * Each frame while rocking and idle, draws 1–100 and starts a coroutine that moves the object 0.5
 * units along x (1–33), y (34–66) or z (67–99) and back; 100 skips the frame. The coroutine sets
 * isMoving for its whole run, so moves never overlap.
 */
using UnityEngine;
using System.Collections;

public class BandMember : MonoBehaviour {
	bool isMoving;
	public bool isRocking = true;

	void Start () {
	
	}
	
	void Update () {

		int rando = Random.Range (1, 101);

		if (isRocking && !isMoving) {
			if (rando <= 33) {
				StartCoroutine (MoveLR (0.2f, new Vector3 (0.5f, 0, 0)));
			} else if (rando <= 66) {
				StartCoroutine (MoveLR (0.2f, new Vector3 (0, 0.5f, 0)));

			} else if (rando <= 99) {
				StartCoroutine (MoveLR (0.2f, new Vector3 (0, 0, 0.5f)));

			}

		}

	}

	IEnumerator MoveLR(float time_span, Vector3 dir)
	{
		isMoving = true;
		Vector3 startPos = transform.position;
		Vector3 endPos = transform.position + dir;
		float t = 0.0f;
		
		while( t < 1.0f)
		{
			// With time_span 0.2, each leg takes about 0.2 seconds; Lerp clamps t above 1, so each
			// leg ends exactly on its target.
			t += Time.deltaTime/time_span;
			transform.position = Vector3.Lerp(startPos, endPos, t);
			yield return null;
		}

		t = 0.0f;
		
		while( t < 1.0f)
		{
			t += Time.deltaTime/time_span;
			transform.position = Vector3.Lerp(endPos, startPos, t);
			yield return null;
		}

		isMoving = false;
		
		yield return null;
	}
	
	/// <summary>
	/// Like one leg of MoveLR, but leaves isMoving untouched.
	/// </summary>
	IEnumerator LerpOverTime(Vector3 startPos, Vector3 endPos, float time_span)
	{
		float t = 0.0f;
		
		while( t < 1.0f)
		{
			t += Time.deltaTime/time_span;
			transform.position = Vector3.Lerp(startPos, endPos, t);
			yield return null;
		}
		
		yield return null;
	}
}

/*
 * Plays one of nine assigned clips through this object's AudioSource when the matching number key
 * 1 to 9 is pressed.
 */
using UnityEngine;

public class Keytar : MonoBehaviour
{
    public AudioClip clip1;
    public AudioClip clip2;
    public AudioClip clip3;
    public AudioClip clip4;
    public AudioClip clip5;
    public AudioClip clip6;
    public AudioClip clip7;
    public AudioClip clip8;
    public AudioClip clip9;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Because of the else-if chain, only the lowest-numbered key pressed in a frame is
		// handled.
		if (Input.GetKeyDown (KeyCode.Alpha1))
		{
			Debug.Log ("1 pressed");
				// Stopping before PlayOneShot cuts off the previous key's clip, so only one sound
				// plays at a time.
				audio.Stop ();
				audio.PlayOneShot (clip1);
		}
		else if (Input.GetKeyDown (KeyCode.Alpha2))
		{
			Debug.Log ("2 pressed");
				audio.Stop ();
				audio.PlayOneShot (clip2);
		}
		else if (Input.GetKeyDown (KeyCode.Alpha3))
		{
			Debug.Log ("3 pressed");
				audio.Stop ();
				audio.PlayOneShot (clip3);
		}
		else if (Input.GetKeyDown (KeyCode.Alpha4))
		{
				audio.Stop ();
				audio.PlayOneShot (clip4);
		}
		else if (Input.GetKeyDown (KeyCode.Alpha5))
		{
				audio.Stop ();
				audio.PlayOneShot (clip5);
		}
		else if (Input.GetKeyDown (KeyCode.Alpha6))
		{
				audio.Stop ();
				audio.PlayOneShot (clip6);
		}
		else if (Input.GetKeyDown (KeyCode.Alpha7))
		{
				audio.Stop ();
				audio.PlayOneShot (clip7);
		}
		else if (Input.GetKeyDown (KeyCode.Alpha8))
		{
				audio.Stop ();
				audio.PlayOneShot (clip8);
		}
		else if (Input.GetKeyDown (KeyCode.Alpha9))
		{
				audio.Stop ();
				audio.PlayOneShot (clip9);
		}
	}
}

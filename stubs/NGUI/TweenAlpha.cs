// Stand-in for NGUI's TweenAlpha, written from its callers in src/: while enabled, it moves alpha
// from `from` towards `to` (or back) over duration seconds of game time, then disables itself.
using UnityEngine;

public class TweenAlpha : MonoBehaviour {
	public float from = 1f, to = 1f, duration = 1f, alpha = 1f;
	float factor;
	bool forward = true;

	public void Play() { PlayForward(); }

	public void PlayForward() {
		forward = true;
		enabled = true;
	}

	public void PlayReverse() {
		forward = false;
		enabled = true;
	}

	/// <summary>
	/// Goes back to the start of the current direction.
	/// </summary>
	public void Reset() {
		factor = forward ? 0 : 1;
		alpha = Mathf.Lerp(from, to, factor);
	}

	void Update() {
		factor = Mathf.Clamp01(factor + (forward ? Time.deltaTime : -Time.deltaTime) / duration);
		alpha = Mathf.Lerp(from, to, factor);
		if (factor == (forward ? 1 : 0)) enabled = false;
	}
}

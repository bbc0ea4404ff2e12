// Stand-in for NGUI's UILabel, written from its callers in src/: it only keeps its text.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

using UnityEngine;

public class TileCollision : MonoBehaviour {
	private TileGen tg;

	// Use this for initialization
	void Start () {
		// Looks up TileGen on the "Tiles" object once at start.
		tg = GameObject.Find("Tiles").GetComponent<TileGen>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

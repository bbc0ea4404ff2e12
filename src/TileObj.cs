using UnityEngine;

public class TileObj : MonoBehaviour {
	public int type;
	[HideInInspector]
	public GameObject obj;
	public bool isWarming;
	public int row;
	public int col;

	/// <summary>
	/// Argument order is col, row, matching the tiles array.
	/// </summary>
	public void SetVals(int col, int row, int type) {
		this.row = row;
		this.col = col;
		this.type = type;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

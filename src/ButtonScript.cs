using UnityEngine;

public static class ButtonScript {

    public struct Coord {
        public int x;
        public int y;
        public Coord(int x, int y) {
            this.x = x;
            this.y = y;
        }
    }

    public static int zoneCount = 3;
    public static int count = 0;
    public static int zone = 0; //Start with first zone
    public static int[] zoneReq = { 6, 6, 8 };
    public static int[] zoneBpg = { 16, 8, 4 };
    public static float[] percentGoodTiles = { 25, 25, 60, 60 }; // goodTiles/button generate at this percentage minimum per zone; value at zone * 2, z * 2 + 1

    /// <summary>
    /// Each zone is six rows across the full width: zone 0 spans y 0-5, zone 1 spans 6-11, zone 2
    /// spans 12-17.
    /// </summary>
    public static Coord[] zoneMin = new Coord[zoneCount];
    public static Coord[] zoneMax = new Coord[zoneCount];

    public static bool needButton = true;
    public static Gate currentGate;
    public static PersonChunk currentChunk;
    static TileGen tg;

    public static void Setup(TileManager tm) {
        //Setup zoneMin and zoneMax
        zoneMin[0] = new Coord(0, 0);
        zoneMin[1] = new Coord(0, 6); //change this if map gets larger
        zoneMin[2] = new Coord(0, 12);

        zoneMax[0] = new Coord(tm.tiles.GetLength(0) - 1, 5); //6 is number of rows in 2D array; change this if map gets larger
        zoneMax[1] = new Coord(tm.tiles.GetLength(0) - 1, 11);
        zoneMax[2] = new Coord(tm.tiles.GetLength(0) - 1, 17);

        // Resets progress so a new setup starts at zone 0 with no presses counted.
        count = 0;
        zone = 0;

        needButton = true;
        
    }

    public static Coord PickButton() {
        // Clearing needButton means no further button is picked until another caller sets it true
        // again.
        needButton = false;
        // The integer Random.Range excludes its max, so the +1 makes zoneMax inclusive.
        return new Coord(Random.Range(zoneMin[zone].x, zoneMax[zone].x + 1), Random.Range(zoneMin[zone].y, zoneMax[zone].y + 1));
    }

    public static void DropGate() {
        // Gates are matched by their zone field and the first match wins.
        GameObject[] gates = GameObject.FindGameObjectsWithTag("Gate"); //Assumes objects are setup in order and that 1 gate per zone
        foreach (GameObject go in gates) {
            currentGate = go.GetComponent<Gate>();
            if (currentGate.zone == zone) {
                currentGate.Drop();
                break;
            }
        }
    }

    public static void SpawnPeople() {
        GameObject[] chunks = GameObject.FindGameObjectsWithTag("PersonChunk");
        foreach (GameObject go in chunks) {
            currentChunk = go.GetComponent<PersonChunk>();
            if (currentChunk.zone == zone) {
                currentChunk.Spawn();
                break;
            }
        }
    }
}

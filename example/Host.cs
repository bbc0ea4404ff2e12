// The host's part, in place of the Unity editor's scenes and player: builds level 0 "MainMenu",
// level 1 "Intro" and level 2 "Game" with the objects the scripts look up (blank placeholder clips,
// plain materials), and runs the engine stand-in's frame loop on commands typed one a line.
using System;
using System.Linq;
using UnityEngine;

public static class Host {
	/// <summary>
	/// Starts on level 0, then reads commands until input ends. Splitting drops empty entries, so
	/// extra spaces are ignored and blank lines run nothing.
	/// </summary>
	public static void Main() {
		Start(0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0) Command(words);
		}
	}

	public static void Start(int level) {
		// Both must be set before Load, which calls Engine.build at once; Application.LoadLevel by
		// name also looks names up in Engine.levels.
		Engine.levels = new[] { "MainMenu", "Intro", "Game" };
		Engine.build = Build;
		Engine.Load(level);
	}

	public static void Run(float seconds) {
		// The frame count is the duration over the fixed 0.02 s step, rounded. Run(2) runs 100
		// frames, while Run(0.01) gives 0.5, which rounds to even, so no frame runs.
		for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Engine.Frame();
	}

	/// <summary>
	/// Unlike GameObject.Find, this also matches inactive objects such as a hidden switch. It does
	/// not match prefabs, which Engine.Prefab takes out of Engine.objects.
	/// </summary>
	public static GameObject Named(string name) => Engine.objects.Find(o => o.name == name);

	static void Command(string[] w) {
		GameObject o = w.Length > 1 ? Named(w[1]) : null;
		// Wait, press, walk and floor are matched before the null test, so they need no object
		// named; only touch, send and show use the object found.
		if (w[0] == "wait") Run(float.Parse(w[1]));
		else if (w[0] == "press") Press(w[1]);
		else if (w[0] == "walk") Walk(int.Parse(w[1]), int.Parse(w[2]));
		else if (w[0] == "floor") Console.Write(Floor());
		else if (o == null) Console.WriteLine("no object " + (w.Length > 1 ? w[1] : "named"));
		else if (w[0] == "touch") Touch(o);
		else if (w[0] == "send") o.SendMessage(w[2]);
		else if (w[0] == "show") Console.WriteLine(o.name + " " + o.transform.position + (o.activeInHierarchy ? " active" : " inactive"));
	}

	public static void Press(string name) {
		// The name stays pressed for just the one frame run here, since Frame clears Input.down at
		// its end.
		Input.Press(name);
		Engine.Frame();
	}

	/// <summary>
	/// Puts the player on that tile's centre, as walking there would, while it can move.
	/// </summary>
	public static void Walk(int col, int row) {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		Vector3 tile = GameObject.Find("Tiles").GetComponent<TileManager>().tiles[col, row].obj.transform.position;
		// Only x and z come from the tile, so the player keeps its height. While its
		// CharacterController is disabled, as the tests find after a death, the player is not
		// moved.
		if (player.GetComponent<CharacterController>().enabled) player.transform.position = new Vector3(tile.x, player.transform.position.y, tile.z);
		else Console.WriteLine("the player can't move");
	}

	public static void Touch(GameObject trigger) {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.transform.position = trigger.transform.position;
		trigger.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
	}

	/// <summary>
	/// The tile types, row 0 first, with P where the player stands.
	/// </summary>
	public static string Floor() {
		TileManager tm = GameObject.Find("Tiles").GetComponent<TileManager>();
		Vector3 p = GameObject.FindGameObjectWithTag("Player").transform.position;
		string floor = "";
		for (int row = 0; row < tm.rows; row++) {
			for (int col = 0; col < tm.cols; col++)
				floor += (int)Math.Floor(p.x / tm.width) == col && (int)Math.Floor(p.z / tm.height) == row ? "P" : "" + tm.tiles[col, row].type;
			floor += "\n";
		}
		return floor;
	}

	static void Build(int level) {
		Console.WriteLine("level " + level + " " + Engine.levels[level]);
		if (level == 0) {
			Make("MainMenu", 0, 0, 0).AddComponent<MainMenuScript>();
		} else if (level == 1) {
			GameObject intro = Make("Intro", 0, 0, 0);
			intro.AddComponent<IntroText>();
			Sound(intro, 60);
		} else {
			Game();
		}
	}

	static GameObject Make(string name, float x, float y, float z, GameObject parent = null, string tag = "Untagged") {
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.parent = parent?.transform;
		// The parent is set first, so x, y and z are world coordinates, which the Transform
		// converts to local ones under that parent.
		o.transform.position = new Vector3(x, y, z);
		return o;
	}

	/// <summary>
	/// A mono clip of seconds × frequency samples, which AudioClip.Create divides back, so its
	/// length equals seconds: 250 s at 48000 Hz is 12,000,000 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds, int frequency = 44100) => AudioClip.Create(name, (int)(seconds * frequency), 1, frequency, false);

	static AudioSource Sound(GameObject o, float seconds, int frequency = 44100) {
		AudioSource a = o.AddComponent<AudioSource>();
		a.clip = Clip(o.name, seconds, frequency);
		return a;
	}

	static TweenAlpha Tween(string tag, float from, float to, float duration) {
		TweenAlpha tween = Make(tag, 0, 0, 0, null, tag).AddComponent<TweenAlpha>();
		tween.from = tween.alpha = from;
		tween.to = to;
		tween.duration = duration;
		// Left disabled, the tween does not advance its alpha until Play, PlayForward or
		// PlayReverse enables it.
		tween.enabled = false;
		return tween;
	}

	/// <summary>
	/// The floor is 15 x 30 tiles of 6 units from the origin; the start room lies before row 0, the
	/// gates of zones 0 to 2 after rows 5, 11 and 17, the stage past row 29.
	/// </summary>
	static void Game() {
		Material neutral = new Material(), warming = new Material(), skin = new Material();
		GameObject tile = Make("Tile", 0, 0, 0);
		tile.AddComponent<TileObj>();
		Sound(tile, 1);
		tile.AddComponent<TileCollision>();
		Make("Particle System", 0, 0, 0, tile).AddComponent<ParticleSystem>();
		Make("Quad", 0, 0, 0, tile).AddComponent<Renderer>().sharedMaterial = neutral;
		GameObject tiles = Make("Tiles", 0, 0, 0);
		TileManager tm = tiles.AddComponent<TileManager>();
		// Taken out of the level with its children, the tile gets no Awake, Start or Update; only
		// copies made by Instantiate run. The children must already be attached, as Instantiate
		// copies the transform tree.
		tm.tilePrefab = Engine.Prefab(tile);
		tm.neutral = neutral;
		tm.warming = warming;
		tiles.AddComponent<TileGen>();

		GameObject stage = Make("Stage", 45, 0, 200, null, "Stage");
		Stage s = stage.AddComponent<Stage>();
		s.clips = new[] { Clip("Track1", 64), Clip("Track2", 60), Clip("Interlude", 20) };
		s.tempos = new[] { 120, 140, 90 };
		s.isMusicTrack = new[] { true, true, false };
		s.endClip = Clip("End", 30);
		s.endTempo = 100;
		stage.AddComponent<AudioSource>();

		GameObject player = Make("Player", 45, 1, -6, null, "Player");
		player.AddComponent<Player>();
		player.AddComponent<CharacterController>();
		player.AddComponent<Controller>();
		GameObject death = Make("DeathParticles", 45, 1, -6, player);
		death.AddComponent<ParticleSystem>();
		Sound(death, 2);
		GameObject keytar = Make("Keytar", 45, 1, -5, player, "Keytar");
		Keytar k = keytar.AddComponent<Keytar>();
		// Every public AudioClip field of Keytar gets a one-second clip named after the field, so
		// a new clip field is filled without changes here.
		foreach (var f in typeof(Keytar).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(k, Clip(f.Name, 1));
		keytar.AddComponent<AudioSource>();

		Tween("ScreenFader", 0, 1, 1);
		Tween("EndFader", 0, 1, 5);
		Tween("Credits", 0, 1, 5);
		Tween("ButtonCountLabel", 1, 0, 2).gameObject.AddComponent<UILabel>();

		GameObject spark = Make("Spark", 0, 0, 0);
		spark.AddComponent<ParticleSystem>();
		Engine.Prefab(spark);
		for (int zone = 0; zone < 3; zone++) {
			// Gates stand at z 36, 72 and 108, the far edges of rows 5, 11 and 17 (six 6-unit rows
			// per zone), centred at x 45 on the 90-unit-wide floor.
			Make("Gate" + zone, 45, 6, 36 * (zone + 1), null, "Gate").AddComponent<Gate>().zone = zone;
			GameObject chunk = Make("PersonChunk" + zone, 0, 0, 0, null, "PersonChunk");
			chunk.AddComponent<PersonChunk>().zone = zone;
			GameObject people = Make("People", 0, 0, 0, chunk);
			for (int i = 0; i < 10; i++) {
				// Column i × 7 mod 15 gives ten different columns, as 7 and 15 share no factor,
				// and row zone × 6 + i mod 6 keeps each crowd in its zone. Zone 1, i 8 stands at
				// tile (11, 8), position (69, 0, 51).
				GameObject person = Make("Person" + zone + "-" + i, (i * 7 % 15 + 0.5f) * 6, 0, (zone * 6 + i % 6 + 0.5f) * 6, people);
				person.AddComponent<Person>().deathParticlePrefab = spark;
				person.AddComponent<Rigidbody>().mass = 60;
				Make("PersonStuff", 0, 0, 0, person).AddComponent<Renderer>().sharedMaterial = skin;
				person.AddComponent<TalkGen>();
				Sound(person, 250, 48000);
			}
		}

		Make("StageSpawnLoc", 45, 2, 196);
		GameObject singer = Make("Singer", 45, 2, 204);
		singer.AddComponent<BandMember>();
		Sound(singer, 60);
		Make("Drummer", 38, 2, 206).AddComponent<BandMember>();
		Make("Guitarist", 52, 2, 204).AddComponent<BandMember>();
		Make("EndTrigger", 45, 1, 186).AddComponent<EndScript>();
		GameObject start = Make("Start", 45, 0, -12);
		start.AddComponent<StartScript>();
		Make("StartSwitch", 40, 1, -12, start).AddComponent<StartSwitch>();
		Make("StartGate", 45, 2, -1);
		LightBeams beams = Make("LightBeams", 45, 12, 200).AddComponent<LightBeams>();
		beams.materials = new[] { new Material(), new Material() };
		beams.colors = new[] { Color.red, new Color(0, 1, 0), new Color(0, 0, 1) };

		GameObject main = Make("Main Camera", 0, 0, -10, null, "MainCamera");
		main.AddComponent<Camera>();
		UIViewport viewport = Make("Viewport Camera", 0, 0, 0).AddComponent<UIViewport>();
		viewport.gameObject.AddComponent<Camera>();
		viewport.topLeft = Make("TopLeft", -2, 1, 0, main).transform;
		viewport.bottomRight = Make("BottomRight", 2, -1, 0, main).transform;
	}
}

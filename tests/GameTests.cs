using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a level from the example's host with a fixed seed and runs the stand-in's frame
/// loop.
/// </summary>
public class GameTests {
	static TileManager tm;

	/// <summary>
	/// Level 2, with the soundtrack cut to tracks of the given lengths when any are given.
	/// </summary>
	static void Game(params float[] tracks) {
		Random.seed = 1;
		// Engine.Load rebuilds only objects, so without this reset the static would keep an ending
		// from an earlier test.
		Music.isEnd = false;
		Host.Start(2);
		tm = GameObject.Find("Tiles").GetComponent<TileManager>();
		// Host.Start builds the level without running a frame, so the clips are swapped before any
		// script has run. Game(3, 3, 3) gives three 3-second tracks at 44100 Hz.
		if (tracks.Length > 0) Stage().clips = tracks.Select(s => AudioClip.Create("Track", (int)(s * 44100), 1, 44100, false)).ToArray();
	}

	static Stage Stage() => GameObject.FindGameObjectWithTag("Stage").GetComponent<Stage>();
	static TileGen Gen() => GameObject.Find("Tiles").GetComponent<TileGen>();
	static GameObject Player() => GameObject.FindGameObjectWithTag("Player");
	static TweenAlpha Tween(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<TweenAlpha>();
	/// <summary>
	/// Searches Engine.objects directly, so inactive people are included.
	/// </summary>
	static GameObject[] People(int zone) => Engine.objects.Where(o => o.name.StartsWith("Person" + zone + "-")).ToArray();
	static int[] Types() => tm.tiles.Cast<Tile>().Select(t => t.type).ToArray();

	static Tile WaitForButton() {
		Tile button;
		// At least one frame runs. Type 3 is the button tile, which a press needs the player to
		// walk onto.
		do Engine.Frame(); while ((button = tm.tiles.Cast<Tile>().FirstOrDefault(t => t.type == 3)) == null);
		return button;
	}

	static void RunUntilExplosion() {
		for (Engine.Frame(); !Gen().hasExploded; Engine.Frame()) { }
	}

	[Fact]
	public void MainMenuLocksTheCursorAndJumpLoadsTheIntro() {
		Screen.lockCursor = false;
		Screen.showCursor = true;
		Host.Start(0);
		Engine.Frame();
		Assert.True(Screen.lockCursor);
		Assert.False(Screen.showCursor);
		Host.Press("Escape");
		Assert.False(Screen.lockCursor);
		Host.Press("Fire1");
		Assert.True(Screen.lockCursor);
		Host.Press("Jump");
		// Jump asks for level 1, and Engine.Frame applies a pending load at the end of the same
		// frame that Press runs, so the change is already seen here.
		Assert.Equal(1, Engine.loadedLevel);
	}

	[Fact]
	public void IntroPlaysItsTrackAfterTenSecondsAndLoadsTheGame() {
		Host.Start(1);
		GameObject intro = GameObject.Find("Intro");
		// 9.9 s is 495 frames and 0.2 s is ten more, so the track must start between 9.9 and 10.1
		// s after the level is built.
		Host.Run(9.9f);
		Assert.False(intro.audio.isPlaying);
		Host.Run(0.2f);
		Assert.True(intro.audio.isPlaying);
		intro.SendMessage("LoadGame");
		Engine.Frame();
		Assert.Equal(2, Engine.loadedLevel);
	}

	[Fact]
	public void ControllerLocksAReleasedCursorOnFire1() {
		Game();
		Host.Press("Escape");
		Assert.False(Screen.lockCursor);
		Host.Press("Fire1");
		Assert.True(Screen.lockCursor);
	}

	[Fact]
	public void TracksPlayInOrderEachAtItsTempoThenTheGameIsOver() {
		Game(3, 3, 3);
		Engine.Frame();
		for (int i = 0; i < 3; i++) {
			Assert.Equal(i, Music.ind);
			Assert.Same(Stage().clips[i], Music.audio.clip);
			Assert.Equal(Stage().tempos[i], Gen().tempo);
			// A tick is 16 beats: 16 × 60 / 120 = 8 s at the first tempo, and about 6.857 s at
			// 140.
			if (Music.isMusicTrack[i]) Assert.Equal(16 * 60f / Stage().tempos[i], Music.tickDelta, 3);
			Host.Run(3.1f);
		}
		Assert.False(Music.isRunning);
	}

	[Fact]
	public void BeatFloorWarmsExplodesAndTurnsNeutral() {
		Game();
		Host.Run(2);
		// 8 s is the tick at the first track's tempo of 120.
		Assert.Equal(8, Music.tickDelta);
		Assert.Contains(1, Types());
		Assert.DoesNotContain(2, Types());
		Assert.Single(Types(), 3);
		Assert.InRange(tm.warming.color.r, 0.1f, 0.9f);
		Host.Run(4.1f);
		Assert.DoesNotContain(1, Types());
		Vector3 player = Player().transform.position;
		foreach (Tile t in tm.tiles.Cast<Tile>().Where(t => t.type == 2))
			Assert.Equal(Vector3.Distance(t.obj.transform.position, player) < 50, t.isExploding && t.particles.isPlaying && t.audio.isPlaying);
		Music.audio.Stop();
		Engine.Frame();
		Assert.Equal(new[] { 0, 3 }, Types().Distinct().OrderBy(t => t));
	}

	[Fact]
	public void BeatFloorColoursEndAfterAHitchPastTheTickAndItsHalf() {
		Game();
		Host.Run(4.5f);
		// Jumping the clip 8 s ahead, a whole tick at 120, stands in for a hitch; the warming
		// colour must still be part-way after it.
		Music.audio.time += 8;
		Host.Run(5.5f);
		Assert.InRange(tm.warming.color.r, 0.1f, 0.9f);
	}

	[Fact]
	public void ButtonPressesOpenTheZoneGateAndSpawnTheNextCrowd() {
		Game();
		UILabel label = GameObject.FindGameObjectWithTag("ButtonCountLabel").GetComponent<UILabel>();
		Transform gate = GameObject.Find("Gate0").transform;
		float top = gate.position.y;
		for (int press = 1; press <= 6; press++) {
			Tile button = WaitForButton();
			Assert.InRange(button.row, 0, 5);
			Assert.Equal(Color.red, button.quad.renderer.sharedMaterial.color);
			Host.Walk(button.col, button.row);
			Engine.Frame();
			// The count wraps to 0 on the sixth press, when the zone moves to 1, while the label
			// counts down from 5 to 0.
			Assert.Equal(press % 6, ButtonScript.count);
			Assert.Equal("" + (6 - press), label.text);
		}
		Assert.NotEqual(Color.red, tm.neutral.color);
		Assert.Equal(1, ButtonScript.zone);
		Assert.Equal(8, Music.tickDelta);
		Host.Run(2.1f);
		Assert.All(People(1), p => Assert.True(p.activeInHierarchy));
		// The next zone's button lies in rows 6 to 11, and there the tick halves from 8 to 4 s.
		Assert.InRange(WaitForButton().row, 6, 11);
		Assert.Equal(4, Music.tickDelta);
		Host.Run(8);
		Assert.Equal(top - 12.1f, gate.position.y, 3);
	}

	[Fact]
	public void PlayerDiesOnAnExplodingTileAndRespawnsAtATickStart() {
		Game();
		Tile button = WaitForButton();
		Host.Walk(button.col, button.row);
		Engine.Frame();
		Tile warm = tm.tiles.Cast<Tile>().First(t => t.type == 1);
		Host.Walk(warm.col, warm.row);
		Host.Run(6.1f);
		CharacterController cc = Player().GetComponent<CharacterController>();
		Assert.False(cc.enabled);
		Assert.Equal(0, ButtonScript.count);
		Assert.True(Tween("ScreenFader").alpha > 0);
		Assert.True(Player().transform.position.y > 1);
		Host.Run(1.8f);
		Assert.False(cc.enabled);
		Host.Run(0.2f);
		// Respawn comes between 1.8 and 2 s after the first check, near the start of a tick
		// (TickPercent under 0.2).
		Assert.True(cc.enabled);
		Assert.InRange(Music.TickPercent(), 0, 0.2f);
	}

	[Fact]
	public void CrowdStepsToSafeTilesAndDiesOnExplodingOnesAfterTheFirstTick() {
		Game();
		GameObject person = GameObject.Find("Person0-0");
		// (1.5 × width, 1.5 × height) is the centre of tile (1, 1).
		person.transform.position = new Vector3(1.5f * tm.width, 0, 1.5f * tm.height);
		Engine.Frame();
		Assert.All(People(1).Concat(People(2)), p => Assert.False(p.activeInHierarchy));
		// Every tile is made warming except (0, 0), so the only safe tile is the neighbour the
		// person should step to.
		foreach (Tile t in tm.tiles) t.SetType(t.col + t.row == 0 ? 0 : 1);
		Host.Run(2);
		Assert.Equal(0, (int)(person.transform.position.x / tm.width));
		Assert.Equal(0, (int)(person.transform.position.z / tm.height));

		RunUntilExplosion();
		Tile exploding = tm.tiles.Cast<Tile>().First(t => t.type == 2);
		person.transform.position = exploding.obj.transform.position;
		Host.Run(0.5f);
		// The first explosion does not kill: no Spark copy is parented to the person yet.
		Assert.Null(person.transform.Find("Spark"));
		Host.Run(2);
		RunUntilExplosion();
		exploding = tm.tiles.Cast<Tile>().First(t => t.type == 2);
		person.transform.position = exploding.obj.transform.position;
		Host.Run(1);
		Assert.NotNull(person.transform.Find("Spark"));
		Assert.True(person.transform.position.y > 0.5f);
		Assert.True(person.transform.Find("PersonStuff").renderer.sharedMaterial.color.a < 1);
		Host.Run(3.1f);
		// The dead person has been destroyed and taken out of Engine.objects, so even Named finds
		// nothing.
		Assert.Null(Host.Named("Person0-0"));

		AudioSource[] quiet = People(0).Select(p => p.audio).Where(a => !a.isPlaying).ToArray();
		AudioSource voice;
		while ((voice = quiet.FirstOrDefault(a => a.isPlaying)) == null) Engine.Frame();
		float start = voice.time;
		Host.Run(4.9f);
		Assert.True(voice.isPlaying);
		Host.Run(0.2f);
		Assert.True(!voice.isPlaying || voice.time < start);
	}

	[Fact]
	public void StartSwitchShowsAndLowersTheStartGate() {
		Game();
		Engine.Frame();
		GameObject startSwitch = Host.Named("StartSwitch");
		Transform gate = GameObject.Find("StartGate").transform;
		float top = gate.position.y;
		Assert.False(startSwitch.activeInHierarchy);
		GameObject.Find("Start").SendMessage("ShowStartSwitch");
		Engine.Frame();
		Assert.True(startSwitch.activeInHierarchy);
		Host.Touch(startSwitch);
		Host.Run(1.5f);
		Assert.InRange(gate.position.y, top - 2.5f, top - 1.5f);
		Host.Run(1.6f);
		Assert.Equal(top - 4.1f, gate.position.y, 3);
	}

	[Fact]
	public void BandRocksAndBeamsTakeEveryColourAtTheStartAndMiddleOfATick() {
		Game();
		Transform drummer = GameObject.Find("Drummer").transform;
		Vector3 home = drummer.position;
		// 50 frames cover one second of rocking, in which the drummer must move over 0.45 units
		// away and also come back to its place.
		float[] away = Enumerable.Range(0, 50).Select(_ => {
			Engine.Frame();
			return Vector3.Distance(home, drummer.position);
		}).ToArray();
		Assert.Contains(away, d => d > 0.45f);
		Assert.Contains(away, d => d < 0.001f);
		GameObject.Find("Singer").GetComponent<BandMember>().isRocking = false;
		Host.Run(0.5f);
		Vector3 still = GameObject.Find("Singer").transform.position;
		Host.Run(1);
		Assert.Equal(still, GameObject.Find("Singer").transform.position);

		LightBeams beams = GameObject.Find("LightBeams").GetComponent<LightBeams>();
		Color unset = new Color(0, 0, 0, 0);
		beams.materials[0].color = unset;
		Host.Run(1.4f);
		Assert.Equal(unset, beams.materials[0].color);
		Host.Run(0.2f);
		Assert.Contains(beams.materials[0].color, beams.colors);
		beams.materials[0].color = unset;
		Host.Run(3.8f);
		Assert.Equal(unset, beams.materials[0].color);
		Host.Run(0.2f);
		Assert.Contains(beams.materials[0].color, beams.colors);
		var used = Enumerable.Range(0, 40).SelectMany(_ => {
			Host.Run(1);
			return beams.materials.Select(m => m.color);
		}).Distinct();
		// Forty one-second samples of both materials must between them use all three colours.
		Assert.Equal(beams.colors.Length, used.Count());
	}

	[Fact]
	public void EndingPutsThePlayerOnStageWithTheKeytarAndLoopsTheEndTrack() {
		Game();
		Engine.Frame();
		Transform keytar = Host.Named("Keytar").transform;
		Player().SendMessage("LookAtKeytar");
		Host.Run(3.1f);
		Assert.True(keytar.gameObject.activeSelf);
		// 310° about x is a 50° tilt the other way, since eulerAngles wraps into 0 to 360.
		Assert.InRange(keytar.localRotation.eulerAngles.x, 309.9f, 310.1f);
		Host.Run(6.1f);
		Assert.False(keytar.gameObject.activeSelf);
		Assert.Equal(Quaternion.identity, keytar.localRotation);

		Transform singer = GameObject.Find("Singer").transform, player = Player().transform;
		Host.Touch(GameObject.Find("EndTrigger"));
		Assert.False(Player().GetComponent<CharacterController>().enabled);
		Assert.True(Tween("EndFader").enabled);
		Host.Run(5);
		Assert.InRange(Music.audio.volume, 0.45f, 0.55f);
		Host.Run(5.1f);
		Assert.Equal(0, Music.audio.volume);
		Assert.Equal(GameObject.Find("StageSpawnLoc").transform.position, player.position);
		Assert.True(keytar.gameObject.activeInHierarchy);
		Vector3 toPlayer = (player.position - singer.position) * (1 / Vector3.Distance(player.position, singer.position));
		Assert.True(Vector3.Distance(singer.rotation * new Vector3(0, 0, 1), toPlayer) < 0.1f);
		Host.Run(5);
		Assert.True(singer.gameObject.audio.isPlaying);
		Host.Run(5);
		Assert.True(Tween("Credits").enabled);
		Assert.Same(Stage().endClip, Music.audio.clip);
		Assert.True(Music.audio.loop && Music.audio.isPlaying);
		Assert.Equal(Stage().endTempo, Gen().tempo);
		Host.Press("Alpha3");
		Assert.Same(keytar.GetComponent<Keytar>().clip3, keytar.gameObject.audio.lastOneShot);
	}

	[Fact]
	public void GameOverStopsThePlayerAndReturnsToTheMainMenu() {
		// One 2-second track makes the game end after about 2 s.
		Game(2);
		Host.Run(2.1f);
		Assert.False(Music.audio.isPlaying);
		Assert.False(Player().GetComponent<CharacterController>().enabled);
		Transform particles = Player().transform.Find("DeathParticles");
		Assert.True(particles.GetComponent<ParticleSystem>().isPlaying && particles.gameObject.audio.isPlaying);
		Assert.True(Tween("EndFader").enabled);
		Host.Run(9.8f);
		Assert.Equal(2, Engine.loadedLevel);
		Host.Run(0.3f);
		Assert.Equal(0, Engine.loadedLevel);
	}

	[Fact]
	public void ViewportFollowsItsCornersAsTheSourceCameraSeesThem() {
		Game();
		Engine.Frame();
		UIViewport viewport = Host.Named("Viewport Camera").GetComponent<UIViewport>();
		Camera camera = viewport.camera;
		// With orthographicSize 5 and an 800 × 600 screen, the main camera at (0, 0, -10) draws 60
		// pixels a unit. TopLeft (-2, 1) lands at (280, 360) and BottomRight (2, -1) at (520,
		// 240), giving x 280/800 = 0.35, y 240/600 = 0.4 and height 120/600 = 0.2.
		Assert.Equal(0.35f, camera.rect.x, 4);
		Assert.Equal(0.4f, camera.rect.y, 4);
		Assert.Equal(0.2f, camera.rect.height, 4);
		Assert.Equal(0.2f, camera.orthographicSize, 4);
		viewport.bottomRight.localPosition = new Vector3(3, -2, 0);
		Engine.Frame();
		// BottomRight at (3, -2) lands at (580, 180), so height is 180/600 = 0.3 and width is
		// 300/800 = 0.375.
		Assert.Equal(0.3f, camera.rect.height, 4);
		Assert.Equal(0.375f, camera.rect.width, 4);
		Rect rect = camera.rect;
		// With a corner missing, the next frame must leave the rect as it was.
		viewport.topLeft = null;
		viewport.bottomRight.localPosition = new Vector3(1, 0, 0);
		Engine.Frame();
		Assert.Equal(rect, camera.rect);
	}
}

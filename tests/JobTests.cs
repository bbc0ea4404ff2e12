using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a level from the example's host with a fixed seed and runs the stand-in's loop.
/// </summary>
public class JobTests {
	static TileManager tm;

	static void Game() {
		Random.seed = 1;
		Music.isEnd = false;
		Host.Start(2);
		tm = GameObject.Find("Tiles").GetComponent<TileManager>();
	}

	static int[] Types() => tm.tiles.Cast<Tile>().Select(t => t.type).ToArray();

	[Fact]
	public void BeatFloorWarmsExplodesAndTurnsNeutral() {
		Game();
		Host.Run(2);
		Assert.Equal(8, Music.tickDelta);
		Assert.Contains(1, Types());
		Assert.DoesNotContain(2, Types());
		Assert.Single(Types(), 3);
		Assert.InRange(tm.warming.color.r, 0.1f, 0.9f);
		Host.Run(4.1f);
		Assert.DoesNotContain(1, Types());
		Vector3 player = GameObject.FindGameObjectWithTag("Player").transform.position;
		foreach (Tile t in tm.tiles.Cast<Tile>().Where(t => t.type == 2))
			Assert.Equal(Vector3.Distance(t.obj.transform.position, player) < 50, t.particles.isPlaying && t.audio.isPlaying);
		Music.audio.Stop();
		Engine.Frame();
		Assert.Equal(new[] { 0, 3 }, Types().Distinct().OrderBy(t => t));
	}
}

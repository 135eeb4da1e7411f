using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules a run rests on: what the hero meets, the score, the track's placings, the lane match.</summary>
public class RunRuleTests
{
	static readonly string[] Strips = { "Mid", "Left", "Right" };

	static float X(string strip) => strip == "Left" ? -1.5f : strip == "Right" ? 1.5f : 0f;

	static float F(Group g) => float.Parse(g.Value, CultureInfo.InvariantCulture);

	/// Score = distance * 10 + coins * 2 (the game-over popup, the analytics).
	static void AssertScore(string output)
	{
		var over = Regex.Match(output, @"\[GameOver\]\n  (\d+)\n  (\d+)\n");
		var lose = Regex.Match(output, @"player_lose \{coin=(\d+), distance=(\d+)\}");
		float coins = F(over.Groups[1]), distance = F(lose.Groups[2]);
		Assert.Equal(coins, F(lose.Groups[1]));
		Assert.InRange(F(over.Groups[2]) - 2 * coins, 10 * distance - 5, 10 * distance + 9);
	}

	[Fact]
	public void WhatTheHeroMeetsGoesByItsTagAndTheScoreByDistanceAndCoins()
	{
		// Seed 0, past the knight: sliding into the block at 60 (Obstacle) or the mole at 70 (EnemyNormal)
		// ends the run, and so does the hole at 90 in the mid lane.
		string left = "swipe left\nwait 0.8\n";
		foreach (string route in new[] { "swipe down\n", left + "swipe down\n", left + "swipe right\nwait 1\n" + left + "swipe right\n" })
		{
			string output = RunTests.Play(RunTests.Go, "wait 6.2\nswipe down\nwait 0.9\n" + route + "world\nwait 4\nworld\nscreen");
			string[] worlds = RunTests.After(output, "world");
			bool slide = route.EndsWith("down\n");
			Assert.Contains(slide ? "state=slide" : "state=run", worlds[0]);
			Assert.Matches(slide ? " y=0 .* state=hit" : " y=-3.* state=hit", worlds[1]);
			AssertScore(output);
		}

		// Seed 10: the magnet by the block at 50 draws the other lanes' coins, not orbs.
		string magnet = RunTests.Play(RunTests.Go, "wait 4.5\nswipe right\nwait 6\nscreen", null, 10);
		Assert.Contains("[Social] achievement UseMagnet", magnet);
		Assert.Contains("[GameplayUI]\n  10\n  612\n  0\n", magnet);
		AssertScore(magnet);
	}

	[Fact]
	public void TrackKeepsObstaclesOffTheHolesAndPutsCoinsOnTheFirstFreeStrip()
	{
		// Seed 347 with a start dash: cliffs, a bridge and a gap into the village.
		string output = RunTests.Play(RunTests.Watch + RunTests.Shop(3), string.Concat(Enumerable.Repeat("wait 1\nworld\n", 14)), null, 347);
		int lanes = 0;
		foreach (string world in RunTests.After(output, "world"))
		{
			var things = Regex.Matches(world, @"^  (\w+) (\w+) ?(\w*).* x=([-\d.]+)(?: y=\S+)? z=([-\d.]+)(?: blocks=(\S+))?$", RegexOptions.Multiline)
				.Select(m => (kind: m.Groups[1].Value, name: m.Groups[2].Value, pos: m.Groups[3].Value, x: F(m.Groups[4]), z: F(m.Groups[5]),
					blocks: m.Groups[6].Value.Split('|'))).ToList();
			float hero = F(Regex.Match(world, " z=([-\\d.]+)").Groups[1]);
			foreach (var lane in things.Where(t => t.kind == "lane" && t.z - 4 > hero + 1))
			{
				var obstacles = things.Where(t => t.kind == "obstacle" && t.z == lane.z).ToList();
				var column = things.Where(t => (t.name == "Coin" || t.name == "Mana") && t.z >= lane.z - 4 && t.z <= lane.z + 1).ToList();
				if (obstacles.Count + column.Count == 0)
					continue;    // a starting lane, a gap
				lanes++;
				var holes = lane.name == "Jump" ? Strips : lane.name == "Bridge" ? Strips.Where(s => s != lane.pos).ToArray()
					: lane.pos != "All" ? new[] { lane.pos } : new string[0];
				Assert.DoesNotContain(obstacles, o => o.blocks.Intersect(holes).Any());
				var free = Strips.Except(holes).Except(obstacles.SelectMany(o => o.blocks)).ToList();
				Assert.Equal(free.Take(1).Select(X), column.Select(c => c.x).Distinct());
				if (free.Count > 0)
					Assert.Equal("Coin-4 Coin-3 Coin-2 Mana-1 Coin0 Coin1", string.Join(" ", column.OrderBy(c => c.z).Select(c => c.name + (c.z - lane.z))));
				// A shield or magnet: another free strip.
				Assert.All(things.Where(t => t.kind == "item" && t.z == lane.z).Except(column), p => Assert.Contains(p.x, free.Skip(1).Select(X)));
			}
		}
		Assert.True(lanes > 30);
		foreach (string kind in new[] { "lane Cliff Left", "lane OneCliffEnd", "lane Jump", "lane Bridge", "Village" })
			Assert.Contains(kind, output);
	}

	[Fact]
	public void ALaneServesABlueprintOfItsKindWhoseFlagsItHasWhenFree()
	{
		var (end, mid) = (LaneType.OneCliffEnd, LanePosition.Mid);
		var lane = new GameObject("OneCliffEnd_Mid").AddComponent<LaneInfo>();
		(lane.laneType, lane.lanePos, lane.laneSpecial, lane.lTheme) = (end, mid, LaneSpecial.None | LaneSpecial.Walled, BlueprintTheme.Village);
		bool Serves(LaneType type, LanePosition pos, LaneSpecial flags, BlueprintTheme theme = BlueprintTheme.Village) =>
			lane.CheckValidLane(new LaneBlueprint(type, pos, flags, theme));
		Assert.True(Serves(end, mid, LaneSpecial.None) && Serves(end, mid, LaneSpecial.Walled));
		Assert.False(Serves(end, mid, LaneSpecial.WallStart) || Serves(end, LanePosition.Left, LaneSpecial.None));
		Assert.False(Serves(LaneType.Cliff, mid, LaneSpecial.None) || Serves(end, mid, LaneSpecial.None, BlueprintTheme.Forest));
		lane.isInUse = true;
		Assert.False(Serves(end, mid, LaneSpecial.None));
	}
}

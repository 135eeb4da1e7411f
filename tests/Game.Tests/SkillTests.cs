using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each hero's skill, played from the start program: the hero is unlocked with the coins of two rewarded
/// ads and equipped on the main menu, then a seed 0 run fills the skill with the mana orbs picked up on
/// the track and the skill button uses it.
/// </summary>
public class SkillTests
{
	// Seed 0 track: orbs at z 49 (mid lane), 59 (left), 69 (mid), 79 (left) and 99 (left), each in a
	// column of coins; a knight at 54 (slid under), a block in the mid lane at 80, a bar in the left lane
	// at 90, a gap across the lanes at 120 and a mole in the mid lane at 150. The world's z restarts
	// from 0 every 60.
	internal const string ThirdOrb = "wait 6.2\nswipe down\nwait 0.9\nswipe left\nwait 0.8\nswipe right\nwait 1\n";
	const string FourthOrb = ThirdOrb + "swipe left\nwait 0.5\n";
	const string FifthOrb = FourthOrb + "wait 0.5\nswipe down\nwait 1.5\n";
	internal const string Tap = "tap GameplayUI.OnSkillClicked\n";

	/// Unlocks and equips the hero at that place in the menu, then plays a run of the seed's track with the route.
	static string Play(int hero, string route, int seed = 0)
	{
		string menu = HostRun.ToMenu;
		if (hero > 0)
			menu += string.Concat(Enumerable.Repeat("tap MainMenu.ClickWatch\ntap MessagePopup.OnOkClicked\n", 2))
				+ string.Concat(Enumerable.Repeat("tap MainMenu.OnSelectHeroRightClicked\n", hero))
				+ "tap MainMenu.ClickEquipOrUnlock\ntap ConfirmPopup.OnOkClicked\ntap MainMenu.ClickEquipOrUnlock\n";
		return HostRun.Play(menu + "tap MainMenu.ClickPlay\nseed " + seed + "\ntap PreparePlay.ClickPlay\n" + route);
	}

	/// A value of the hero line printed by world: x, y, z or speed.
	static float Hero(string world, string key)
	{
		return float.Parse(Regex.Match(world, " " + key + "=([-\\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	/// A number on the run's HUD printed by screen: line 0 the coins, 2 the mana.
	internal static int Hud(string screen, int line)
	{
		return int.Parse(screen.Split('\n')[line + 1].Trim());
	}

	/// Asserts that this many of the skill button's taps used the hero's skill.
	static void Used(string output, string hero, int taps)
	{
		Assert.Equal(taps, RunTests.After(output, Tap.Trim()).Count(t => t.Contains("use_hero_skill {item_id=" + hero + "}")));
	}

	[Fact]
	public void OliverFliesOverTheBlockAndATapBeforeFullDoesNothing()
	{
		string output = Play(0, Tap + ThirdOrb + "screen\n" + Tap + "wait 0.3\nworld\nwait 5.3\nworld\nscreen\n");
		string[] taps = RunTests.After(output, Tap.Trim()), worlds = RunTests.After(output, "world"), screens = RunTests.After(output, "screen");
		Assert.Equal("tapped GameplayUI.OnSkillClicked\n", taps[0]);
		Assert.Equal(3, Hud(screens[0], 2));
		Assert.Contains("use_hero_skill {item_id=oliver}", taps[1]);
		Assert.Contains("obstacle Collider x=0 z=20", worlds[0]);
		Assert.True(Hero(worlds[0], "y") > 1.5f && Hero(worlds[0], "x") == 0);
		Assert.Contains("state=run", worlds[1]);
		Assert.Equal(0, Hero(worlds[1], "y"));
		Assert.Equal(1, Hud(screens[1], 2));
	}

	[Fact]
	public void BobsShieldTakesTheNextHitOnly()
	{
		string output = Play(1, ThirdOrb + Tap + Tap + "wait 0.6\nworld\nswipe left\nwait 1\nworld\n");
		string[] worlds = RunTests.After(output, "world");
		Used(output, "bob", 1);
		Assert.Contains("lane=mid state=run", worlds[0]);
		Assert.True(Hero(worlds[0], "z") > 21);
		Assert.Contains("state=hit", worlds[1]);
	}

	[Fact]
	public void NoirSlowsTheRunForItsDistance()
	{
		string output = Play(2, FourthOrb + Tap + "wait 0.4\nswipe down\nwait 1\nworld\nwait 0.5\nswipe right\nwait 1\nworld\n"
			+ "wait 0.85\nswipe up\nwait 3\nswipe left\nwait 1.2\nworld\n");
		string[] worlds = RunTests.After(output, "world");
		Used(output, "noir", 1);
		Assert.Equal(new[] { 9f, 8f, 10f }, worlds.Select(w => Hero(w, "speed")));
		Assert.Contains("state=run", worlds[2]);
	}

	[Fact]
	public void NoirsSlowedKnightChargesAtATenthOfItsSpeedAcrossTheWorldsReset()
	{
		// Seed 141: orbs in the mid lane past a tanker at 80; the knight at 124 charges as the world's z
		// restarts at 120.
		string output = Play(2, "wait 8.9\nswipe right\nwait 1.3\nswipe left\nwait 0.5\n" + Tap + "wait 1.4\nswipe right\nwait 1.55\n"
			+ "world\nwait 0.1\nworld\nwait 0.1\nworld\nwait 0.1\nworld\n", 141);
		Used(output, "noir", 1);
		Assert.Equal(new[] { 3.76f, 3.56f, 3.36f, 3.16f }, RunTests.After(output, "world")
			.Select(w => Hero(Regex.Match(w, "enemy KNIGHT x=1.45 .*").Value, "z")));
	}

	[Fact]
	public void CharlesBlowsUpTheBarAhead()
	{
		string output = Play(3, FourthOrb + "world\n" + Tap + "wait 0.6\nworld\nwait 0.7\nworld\n");
		string[] worlds = RunTests.After(output, "world");
		Used(output, "charles", 1);
		Assert.Contains("obstacle Slide x=-1.5 z=30", worlds[0]);
		Assert.DoesNotContain("obstacle Slide x=-1.5 z=30", worlds[1]);
		Assert.Contains("lane=left state=run", worlds[2]);
		Assert.True(Hero(worlds[2], "z") > 31);
	}

	[Fact]
	public void HanaDodgesTheFirstEnemyOnceFull()
	{
		string output = Play(4, FifthOrb + "screen\n" + Tap + "swipe right\nwait 1.15\nswipe up\nwait 2.5\nworld\nwait 4\nworld\nscreen\n");
		string[] worlds = RunTests.After(output, "world"), screens = RunTests.After(output, "screen");
		Assert.Equal(3, Hud(screens[0], 2));
		Assert.Equal("tapped GameplayUI.OnSkillClicked\n", RunTests.After(output, Tap.Trim())[0]);
		Assert.Contains("enemy MOLE x=0 z=30", worlds[0]);
		Assert.Contains("[Social] achievement HanaSkill", output);
		Assert.Contains("lane=mid state=run", worlds[1]);
		Assert.True(Hero(worlds[1], "z") > 31);
		Assert.Equal(0, Hud(screens[1], 2));
	}

	[Fact]
	public void HugoCountsEachCoinTwice()
	{
		string output = Play(5, FifthOrb + "screen\n" + Tap + "swipe right\nwait 1.1\nscreen\n");
		string[] screens = RunTests.After(output, "screen");
		Used(output, "hugo", 1);
		Assert.Equal(5, Hud(screens[0], 2));
		// The five coins of the mid lane's column at z 46-51, and its orb filling the skill again.
		Assert.Equal(10, Hud(screens[1], 0) - Hud(screens[0], 0));
		Assert.Equal(1, Hud(screens[1], 2));
	}

	[Fact]
	public void MuraRunsThroughTheMole()
	{
		string output = Play(6, FifthOrb + "swipe right\nwait 0.3\n" + Tap + "wait 0.85\nswipe up\nwait 2.5\nworld\nwait 1.3\nworld\n");
		string[] worlds = RunTests.After(output, "world");
		Used(output, "mura", 1);
		Assert.Contains("enemy MOLE x=0 z=30", worlds[0]);
		Assert.Contains("lane=mid state=run", worlds[1]);
		Assert.True(Hero(worlds[1], "z") > 31);
	}
}

using System.Linq;
using Xunit;

/// <summary>A run from the start program on the seed 0 track (see SkillTests), its boosts, revive, game over and pause.</summary>
public class RunTests
{
	internal const string Watch = "tap MainMenu.ClickWatch\ntap MessagePopup.OnOkClicked\n", Go = "tap MainMenu.ClickPlay\n";
	const string Use = "tap GameplayUI.OnBoostItemClicked", Unused = "tapped GameplayUI.OnBoostItemClicked\n";

	/// Buys boost packs (0 magnet, 1 shield, 2 revive, 3 start dash, 4 double coin), back to prepare play.
	internal static string Shop(params int[] items) => Go + "tap PreparePlay.ClickShop\n"
		+ string.Concat(items.Select(i => $"tap ShopBoostListItem[{i}].OnPointerClick\ntap ConfirmPopup.OnOkClicked\n"))
		+ "tap ShopContainer.ClickClose\nwait 1\n";

	/// From the main menu through prepare to a run of the seed's track.
	internal static string Play(string prepare, string run, string save = null, int seed = 0) =>
		HostRun.Play(HostRun.ToMenu + prepare + $"seed {seed}\ntap PreparePlay.ClickPlay\n" + run, save);

	/// What each run of the command printed.
	internal static string[] After(string output, string command) =>
		output.Split("> " + command + "\n").Skip(1).Select(s => s.Split("> ")[0]).ToArray();

	[Fact]
	public void RunMovesOnTheLanesCollectsAndEndsOnAnEnemy()
	{
		string save = HostRun.NewSave();
		string output = Play(Go, "wait 2\nswipe left\nswipe left\nswipe up\nswipe up\nworld\nwait 0.7\nworld\nscreen\n"
			+ "swipe right\nwait 3.1\nswipe down\nwait 0.9\nswipe left\nwait 0.8\nswipe right\nwait 1\nswipe left\nwait 1\nswipe down\n"
			+ "wait 1.5\nswipe right\nwait 1.15\nswipe up\nwait 2.5\nswipe left\nwait 5.3\nworld\nswipe down\nwait 3\nworld\nscreen", save);
		string[] worlds = After(output, "world"), screens = HostRun.Screens(output);
		Assert.Contains("lane=left state=jump", worlds[0]);
		Assert.StartsWith("hero x=-1.5 y=0 z=14.8 lane=left state=run", worlds[1]);    // the edge, one jump
		Assert.Matches("\\[GameplayUI\\]\n  1\\d\\d\n  0\n  0\nmusic: gameplay", screens[0]);
		// Under the knight and a bar, over the gap at 120, to the shield by the mole at 150, which takes the
		// bar at 190; under the next one.
		Assert.Contains("[Social] achievement UseSheild", output);
		Assert.Contains("  lane Cliff Left None Forest x=0 z=40\n", worlds[2]);
		Assert.Matches("state=hit(.|\n)*  enemy PEASANT", worlds[3]);
		Assert.Contains("[GameOver]\n  40\n  2171\n", screens[1]);
		Assert.Contains("\"coin\":40,", HostRun.Saved(save));
	}

	[Fact]
	public void BoostsAreUsedFromTheHudAndAStartDashAtTheStart()
	{
		string save = HostRun.NewSave(), use = "wait 2\n" + Use + "\n" + Use + "\nwait 6\nscreen";
		string magnet = Play(Watch + Shop(0) + "tap PrepareBoostItemUI[1].toggle\n", "wait 2\nscreen\n" + use, save);
		string[] taps = After(magnet, Use);
		Assert.Contains("[GameplayUI]\n  36\n  0\n  3\n", HostRun.Screens(magnet)[0]);
		Assert.Contains("use_boost_item {item_id=CoinMagnet}", taps[0]);
		Assert.Equal(Unused, taps[1]);
		// The coins at 50 and 51 come in before the knight hits at 49.
		Assert.Contains("[GameOver]\n  5\n", HostRun.Screens(magnet)[1]);
		Assert.Contains("{\"id\":1,\"amount\":2}", HostRun.Saved(save));

		Assert.Contains("[GameOver]\n  6\n", HostRun.Screens(Play(Watch + Shop(4) + "tap PrepareBoostItemUI[3].toggle\n", use))[0]);

		// Used while the pool still loads: it takes the knight, and the block ends the run.
		string shield = Play("tap MainMenu.rateBtn\ntap RateUs.ClickOk\ntap RateUs.ClickCloseBtn\nwait 1\n" + Go
			+ "tap PrepareBoostItemUI[2].toggle\n", Use + "\nwait 8\nworld");
		Assert.Contains("use_boost_item {item_id=ShieldBarrier}", shield);
		Assert.Matches("z=58.* state=hit", After(shield, "world")[0]);

		// Seed 347: through the bar at 50 at dash speed, and on to the village after 154.
		string dash = Play(Watch + Shop(3), "wait 1\n" + Use + "\nwait 4\nworld\nwait 10\nworld", save = HostRun.NewSave(), 347);
		string[] worlds = After(dash, "world");
		Assert.Equal(Unused, After(dash, Use)[0]);
		Assert.Matches("z=24.* state=run speed=25", worlds[0]);
		Assert.Contains("  lane Primary All SpecialTag1 Village", worlds[1]);
		Assert.Contains("{\"id\":4,\"amount\":2}", HostRun.Saved(save));
	}

	[Fact]
	public void ReviveSpendsTheItemsAndDoublesItsCostOrTheCountdownEndsTheRun()
	{
		string save = HostRun.NewSave();
		string output = Play(Watch + Watch + Watch + Shop(2, 2, 2), "wait 8\nscreen\ntap ReviveUI.OnReviveButtonClicked\nwait 0.5\nworld\n"
			+ "wait 7\nscreen\nwait 11\nscreen", save);
		string[] screens = HostRun.Screens(output);
		Assert.Contains("[ReviveUI]\n  10\n  10\n  1\n", screens[0]);
		Assert.Contains("state=run", After(output, "world")[0]);
		Assert.Contains("[ReviveUI]\n  8\n  9\n  2\n", screens[1]);
		Assert.DoesNotContain("[ReviveUI]", screens[2]);
		Assert.Contains("[GameOver]\n  10\n", screens[2]);
		Assert.Contains("{\"id\":3,\"amount\":2}", HostRun.Saved(save));
	}

	[Fact]
	public void GameOverShowsTheRunSavesTheBestAndPlaysAgainRevivesOrLeaves()
	{
		string save = HostRun.NewSave();
		string output = Play(Go, "wait 8\nscreen\ntap GameOver.ClickWatchAds\nwait 1\nworld\nwait 6\nscreen\n"
			+ "tap GameOver.ClickPlayAgain\nwait 1\nworld\nwait 7\nscreen\ntap GameOver.ClickGoToMainMenu\nwait 1\nscreen\nworld", save);
		string[] screens = HostRun.Screens(output), worlds = After(output, "world");
		Assert.Contains("[GameOver]\n  3\n  496\n", screens[0]);
		Assert.Contains("state=run", worlds[0]);
		Assert.Contains("[GameOver]\n  10\n  822\n", screens[1]);
		Assert.StartsWith("hero x=0 y=0 z=10", worlds[1]);
		Assert.Contains("[GameOver]\n  3\n  496\n", screens[2]);
		Assert.Contains("[HighscoreContainer]\n  822\n", screens[3]);
		Assert.Equal("no run\n", worlds[2]);
		Assert.Contains("\"score\":822,", HostRun.Saved(save));
	}

	[Fact]
	public void LeavingARunDuringTheSkillOrTheStartDashCarriesNeitherIntoTheNext()
	{
		const string Leave = "tap GameplayUI.ClickPause\ntap Pause.ClickMainMenu\nwait 1\n" + Go + "seed 0\ntap PreparePlay.ClickPlay\n";
		// The next run's track: orbs at 49 (mid), 69 (left) and 79 (mid) past a tanker.
		string skill = Play(Go, SkillTests.ThirdOrb + SkillTests.Tap + "wait 0.3\n" + Leave
			+ "wait 5.2\nswipe right\nwait 1\nswipe left\nswipe left\nwait 1\nswipe right\nwait 0.9\nscreen\n" + SkillTests.Tap);
		Assert.Equal(3, SkillTests.Hud(HostRun.Screens(skill)[0], 2));
		Assert.All(After(skill, SkillTests.Tap.Trim()), tap => Assert.Contains("use_hero_skill {item_id=oliver}", tap));

		// Three dashes, each left while it runs; the fourth run has none.
		string dash = Play(Watch + Shop(3), string.Concat(Enumerable.Repeat("wait 2\n" + Leave, 3)) + "wait 2\nworld");
		Assert.Equal(3, dash.Split("achievement UseDash").Length - 1);
		Assert.Contains("state=run speed=10", After(dash, "world")[0]);
	}

	[Fact]
	public void PauseFreezesTheRunUntilTheCountdownOrRestartsOrLeaves()
	{
		string output = Play(Go, "wait 2\ntap GameplayUI.ClickPause\nwait 2\nworld\nscreen\n"
			+ "tap Pause.ClickContinue\nwait 2.9\nworld\nwait 0.2\nworld\nkey Escape\nscreen\ntap Pause.ClickRestart\nwait 1\nworld\n"
			+ "tap GameplayUI.ClickPause\ntap Pause.ClickMainMenu\nwait 3\nscreen\nworld");
		string[] screens = HostRun.Screens(output), worlds = After(output, "world");
		Assert.StartsWith("hero x=0 y=0 z=3.8 lane=mid state=stopped", worlds[0]);
		Assert.Matches("\\[Pause\\]\nmusic: gameplay2? \\(paused\\)", screens[0]);
		Assert.StartsWith("hero x=0 y=0 z=3.8 lane=mid state=stopped", worlds[1]);
		Assert.Contains("state=run", worlds[2]);
		Assert.Contains("[Pause]", screens[1]);
		Assert.StartsWith("hero x=0 y=0 z=10", worlds[3]);
		Assert.Matches("\\[MainMenu\\](.|\n)*music: startscreen", screens[2]);
		Assert.Equal("no run\n", worlds[4]);
	}
}

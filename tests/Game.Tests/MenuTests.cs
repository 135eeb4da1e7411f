using System.IO;
using Xunit;

/// <summary>Start, intro and comic, the tutorial offer, heroes on the main menu, settings and the back key.</summary>
public class MenuTests
{
	/// From the intro to the main menu on a save whose tutorial was skipped.
	const string ToMenu = "wait 3\ntap Intro.ClickPlay\nwait 1\n";

	/// A fresh save taken through the comic and the tutorial's skip to the main menu.
	static string SkippedSave()
	{
		string save = HostRun.NewSave();
		HostRun.Play(ToMenu + "swipe left\nswipe left\ntap ComicStrip.OnCloseButtonPressed\nwait 1\ntap TutorialPrefab.SkipTutorial", save);
		return save;
	}

	static string After(string output, string marker) => output.Substring(output.LastIndexOf(marker));

	[Fact]
	public void StartShowsLoadingThenTheIntro()
	{
		string output = HostRun.Play("wait 0.02\nscreen\nwait 3\nscreen");
		Assert.Contains("[Loading]", output);
		Assert.True(output.IndexOf("[Loading]") < output.IndexOf("[Intro]"));
		Assert.Contains("music: startscreen", After(output, "[Intro]"));
	}

	[Fact]
	public void ComicPagesToItsCloseButtonOnceThenPlayGoesToTheMenu()
	{
		string save = HostRun.NewSave();
		string output = HostRun.Play(ToMenu + "screen\ntap ComicStrip.closeButton\nswipe left\nswipe left\n"
			+ "tap ComicStrip.closeButton\nwait 1\nscreen", save);
		Assert.Contains("[ComicStrip]", output);
		Assert.Contains("not found: ComicStrip.closeButton", output);
		Assert.Contains("tapped ComicStrip.closeButton", output);
		Assert.Contains("[MainMenu]", After(output, "tapped ComicStrip.closeButton"));

		output = HostRun.Play(ToMenu + "screen", save);
		Assert.Contains("[MainMenu]", output);
		Assert.DoesNotContain("[ComicStrip]", output);
	}

	[Fact]
	public void TutorialOfferIsSkippedForGoodAndTheBackKeyWaitsForIt()
	{
		string save = HostRun.NewSave();
		string output = HostRun.Play(ToMenu + "tap ComicStrip.OnCloseButtonPressed\nwait 1\nscreen\nkey Escape\nwait 1\n"
			+ "tap TutorialPrefab.SkipTutorial\nwait 1\nscreen", save);
		Assert.Contains("[TutorialPrefab phase0]", output);
		Assert.DoesNotContain("want to exit", output);
		Assert.DoesNotContain("[TutorialPrefab", After(output, "tapped TutorialPrefab.SkipTutorial"));

		output = HostRun.Play(ToMenu + "screen", save);
		Assert.Contains("[MainMenu]", output);
		Assert.DoesNotContain("[TutorialPrefab", output);
	}

	[Fact]
	public void HeroesShowAndWrapAround()
	{
		string output = HostRun.Play(ToMenu + "screen\ntap MainMenu.OnSelectHeroLeftClicked\nscreen\n"
			+ "tap MainMenu.OnSelectHeroRightClicked\ntap MainMenu.OnSelectHeroRightClicked\nscreen", SkippedSave());
		string first = After(output, "> screen\n[MainMenu]").Length == 0 ? "" : output.Substring(output.IndexOf("[MainMenu]"));
		Assert.Contains("[MainMenu]\n  Oliver\n  Sky Leap\n", first);
		Assert.Contains("Equipped\n[CoinContainer]\n  0\n[HighscoreContainer]\n  0", first);
		Assert.Contains("[MainMenu]\n  Mura\n  Blade Dance\n  Cuts through the enemies in your way.\n  1000", output);
		Assert.Contains("[MainMenu]\n  Bob\n  Guard Up\n  Raises a shield that takes the next hit.\n  500", After(output, "> screen"));
	}

	[Fact]
	public void UnlockWithTooFewCoinsOffersTheCoinShop()
	{
		string output = HostRun.Play(ToMenu + "tap MainMenu.OnSelectHeroRightClicked\ntap MainMenu.ClickEquipOrUnlock\nscreen\n"
			+ "tap ConfirmPopup.OnOkClicked\nscreen\ntap ConfirmPopup.OnOkClicked\nwait 1\nscreen", SkippedSave());
		Assert.Contains("Unlock Bob with  / 500 Coin?", output);
		Assert.Contains("Not enough coin, do you want to go to Coin shop?", output);
		string shop = After(output, "[ShopContainer]");
		Assert.Contains("Bag of Coin", shop);
		Assert.Contains("  500\n[CoinContainer]\n  0", output);
	}

	[Fact]
	public void UnlockAndEquipLastAfterARestart()
	{
		string save = SkippedSave();
		string output = HostRun.Play(ToMenu + "tap MainMenu.ClickWatch\nwait 1\ntap MessagePopup.OnOkClicked\n"
			+ "tap MainMenu.OnSelectHeroRightClicked\ntap MainMenu.ClickEquipOrUnlock\ntap ConfirmPopup.OnOkClicked\nscreen\n"
			+ "tap MainMenu.ClickEquipOrUnlock\nscreen", save);
		Assert.Contains("[CoinContainer]\n  500", output);
		Assert.Contains("Bob\n  Guard Up\n  Raises a shield that takes the next hit.\n  Equip\n[CoinContainer]\n  0", output);
		Assert.Contains("Equipped\n[CoinContainer]\n  0", After(output, "> screen"));

		output = HostRun.Play(ToMenu + "screen\ntap MainMenu.OnSelectHeroLeftClicked\nscreen", save);
		Assert.Contains("[MainMenu]\n  Bob\n  Guard Up\n  Raises a shield that takes the next hit.\n  Equipped\n[CoinContainer]\n  0", output);
		Assert.Contains("Oliver\n  Sky Leap\n  Leaps into the air and flies over everything for a while.\n  Equip\n", output);
	}

	[Fact]
	public void SettingsMuteAndAreSaved()
	{
		string save = SkippedSave();
		string output = HostRun.Play(ToMenu + "tap MainMenu.ClickSetting\nscreen\ntap Setting.bgmToggle\ntap Setting.sfxToggle\nscreen\n"
			+ "tap Setting.ClickCloseBtn\nwait 1\nscreen", save);
		Assert.Contains("[Setting]\nmusic: startscreen\n", output);
		Assert.Contains("[Analytics] bgm {value=0, info=}", output);
		Assert.Contains("[Setting]\nmusic: startscreen (muted), sounds off", output);
		Assert.DoesNotContain("[Setting]", After(output, "tapped Setting.ClickCloseBtn"));
		Assert.Contains("\"is_bgm_off\":true,\"is_sfx_off\":true", File.ReadAllText(save));

		// The toggles come back off: flipping them turns them on.
		output = HostRun.Play(ToMenu + "tap MainMenu.ClickSetting\ntap Setting.bgmToggle\ntap Setting.sfxToggle\nscreen", save);
		Assert.Contains("[Analytics] bgm {value=1, info=}", output);
		Assert.Contains("[Analytics] sfx {value=1, info=}", output);
		Assert.EndsWith("music: startscreen\n", output.Replace("\r", ""));
	}

	[Fact]
	public void BackKeyClosesTheTopPopupThenAsksToExit()
	{
		string output = HostRun.Play(ToMenu + "tap MainMenu.ClickPlay\ntap PreparePlay.ClickShop\nkey Escape\nwait 1\nscreen\n"
			+ "key Escape\ntap MainMenu.ClickSetting\ntap MainMenu.ClickRedeem\ntap MainMenu.ClickRateUs\n"
			+ "key Escape\nwait 1\nkey Escape\nwait 1\nkey Escape\nwait 1\nscreen\n"
			+ "key Escape\ntap ConfirmPopup.OnCancelClicked\nscreen\nkey Escape\ntap ConfirmPopup.OnOkClicked\ntap MainMenu.ClickSetting", SkippedSave());
		string afterShop = output.Substring(output.IndexOf("> screen"));
		Assert.Contains("[PreparePlay]", afterShop);
		Assert.DoesNotContain("[ShopContainer]", afterShop);
		string afterAll = After(output, "pressed Escape\n> wait 1\n> screen");
		Assert.DoesNotContain("[Setting]", afterAll);
		Assert.DoesNotContain("[Redeem]", afterAll);
		Assert.DoesNotContain("[RateUs]", afterAll);
		Assert.Contains("Are you sure want to exit", output);
		Assert.DoesNotContain("[ConfirmPopup]", After(output, "tapped ConfirmPopup.OnCancelClicked"));
		Assert.Contains("[Quit]", output);
		Assert.DoesNotContain("tapped MainMenu.ClickSetting", After(output, "[Quit]"));
	}
}

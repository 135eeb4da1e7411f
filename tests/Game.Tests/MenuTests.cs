/*
 * Each test drives the start program through HostRun with a script of waits, taps, swipes and key
 * presses, then checks what each `screen` command and the game's log printed. Passing one save to
 * a second Play checks what survives a restart, and SkippedSave gives a save that opens straight
 * on the main menu.
 */
using System.Linq;
using Xunit;

/// <summary>Start, intro and comic, the tutorial offer, heroes on the main menu, settings and the back key.</summary>
public class MenuTests
{
	/// From the intro to the main menu (or the comic on a first start).
	const string ToMenu = "wait 3\ntap Intro.ClickPlay\nwait 1\n";

	/// A save taken through the comic and the tutorial's skip to the main menu.
	static string SkippedSave()
	{
		string save = HostRun.NewSave();
		// OnCloseButtonPressed closes the comic from its first page, while the closeButton itself
		// is not found until the pages have been swiped.
		HostRun.Play(ToMenu + "tap ComicStrip.OnCloseButtonPressed\nwait 1\ntap TutorialPrefab.SkipTutorial", save);
		return save;
	}

	/// <summary>
	/// The menu's first lines for a hero: name, skill and its description. The tests append the
	/// equip state or price that follows.
	/// </summary>
	const string Oliver = "[MainMenu]\n  Oliver\n  Sky Leap\n  Leaps into the air and flies over everything for a while.\n";
	const string Bob = "[MainMenu]\n  Bob\n  Guard Up\n  Raises a shield that takes the next hit.\n";

	[Fact]
	public void StartShowsLoadingThenTheIntro()
	{
		// The 0.02 wait lands while loading is still shown. The 3 seconds after it reach the
		// intro, whose screen is only its title and music line.
		string[] screens = HostRun.Screens(HostRun.Play("wait 0.02\nscreen\nwait 3\nscreen"));
		Assert.StartsWith("[Loading]", screens[0]);
		Assert.Equal("[Intro]\nmusic: startscreen", screens[1]);
	}

	[Fact]
	public void ComicPagesToItsCloseButtonOnceThenPlayGoesToTheMenu()
	{
		string save = HostRun.NewSave();
		// The first tap on closeButton prints "not found". After two left swipes the button is
		// found, and it opens the menu.
		string output = HostRun.Play(ToMenu + "screen\ntap ComicStrip.closeButton\nswipe left\nswipe left\n"
			+ "tap ComicStrip.closeButton\nwait 1\nscreen", save);
		string[] screens = HostRun.Screens(output);
		Assert.StartsWith("[ComicStrip]", screens[0]);
		Assert.Contains("not found: ComicStrip.closeButton", output);
		Assert.Contains("tapped ComicStrip.closeButton", output);
		Assert.StartsWith(Oliver, screens[1]);

		// The same save starts again without the comic.
		screens = HostRun.Screens(HostRun.Play(ToMenu + "screen", save));
		Assert.StartsWith(Oliver, screens[0]);
	}

	[Fact]
	public void TutorialOfferIsSkippedForGoodAndTheBackKeyWaitsForIt()
	{
		string save = HostRun.NewSave();
		// Escape while the tutorial offer is up must bring no exit popup over it, and the skip is
		// saved for the next start.
		string output = HostRun.Play(ToMenu + "tap ComicStrip.OnCloseButtonPressed\nwait 1\nkey Escape\nscreen\n"
			+ "tap TutorialPrefab.SkipTutorial\nwait 1\nscreen", save);
		string[] screens = HostRun.Screens(output);
		Assert.Contains("[TutorialPrefab phase0]", screens[0]);
		Assert.DoesNotContain("[ConfirmPopup]", screens[0]);
		Assert.DoesNotContain("[TutorialPrefab", screens[1]);

		screens = HostRun.Screens(HostRun.Play(ToMenu + "screen", save));
		Assert.DoesNotContain("[TutorialPrefab", screens[0]);
	}

	[Fact]
	public void HeroesShowAndWrapAround()
	{
		// The list wraps. Left from Oliver, the first, gives Mura, the last. Right twice from Mura
		// passes Oliver and ends on Bob.
		string[] screens = HostRun.Screens(HostRun.Play(ToMenu + "screen\ntap MainMenu.OnSelectHeroLeftClicked\nscreen\n"
			+ "tap MainMenu.OnSelectHeroRightClicked\ntap MainMenu.OnSelectHeroRightClicked\nscreen", SkippedSave()));
		// On a fresh save Oliver is equipped and coins and the high score are 0. Locked heroes
		// show a price instead.
		Assert.StartsWith(Oliver + "  Equipped\n[CoinContainer]\n  0\n[HighscoreContainer]\n  0\n", screens[0]);
		Assert.StartsWith("[MainMenu]\n  Mura\n  Blade Dance\n  Cuts through the enemies in your way.\n  1000\n", screens[1]);
		Assert.StartsWith(Bob + "  500\n", screens[2]);
	}

	[Fact]
	public void UnlockWithTooFewCoinsOffersTheCoinShop()
	{
		// With 0 coins, OK on Bob's unlock offer brings the not-enough-coin popup, and OK there
		// opens the coin shop over a menu still on Bob.
		string[] screens = HostRun.Screens(HostRun.Play(ToMenu + "tap MainMenu.OnSelectHeroRightClicked\ntap MainMenu.ClickEquipOrUnlock\nscreen\n"
			+ "tap ConfirmPopup.OnOkClicked\nscreen\ntap ConfirmPopup.OnOkClicked\nscreen", SkippedSave()));
		Assert.Contains("[ConfirmPopup]\n  Unlock Bob with  / 500 Coin?", screens[0]);
		Assert.Contains("[ConfirmPopup]\n  Not enough coin, do you want to go to Coin shop?", screens[1]);
		Assert.Contains("[ShopContainer]\n  Bag of Coin", screens[2]);
		Assert.StartsWith(Bob + "  500\n[CoinContainer]\n  0\n", screens[2]);
	}

	[Fact]
	public void UnlockAndEquipLastAfterARestart()
	{
		string save = SkippedSave();
		// ClickWatch gives 500 coins, exactly Bob's price, so the unlock leaves 0 and the button
		// reads Equip until it is pressed again.
		string[] screens = HostRun.Screens(HostRun.Play(ToMenu + "tap MainMenu.ClickWatch\ntap MainMenu.OnSelectHeroRightClicked\nscreen\n"
			+ "tap MainMenu.ClickEquipOrUnlock\ntap ConfirmPopup.OnOkClicked\nscreen\ntap MainMenu.ClickEquipOrUnlock\nscreen", save));
		Assert.StartsWith(Bob + "  500\n[CoinContainer]\n  500\n", screens[0]);
		Assert.StartsWith(Bob + "  Equip\n[CoinContainer]\n  0\n", screens[1]);
		Assert.StartsWith(Bob + "  Equipped\n", screens[2]);

		// After the restart the menu opens on the equipped Bob, and Oliver offers Equip.
		screens = HostRun.Screens(HostRun.Play(ToMenu + "screen\ntap MainMenu.OnSelectHeroLeftClicked\nscreen", save));
		Assert.StartsWith(Bob + "  Equipped\n[CoinContainer]\n  0\n", screens[0]);
		Assert.StartsWith(Oliver + "  Equip\n", screens[1]);
	}

	[Fact]
	public void SettingsMuteAndAreSaved()
	{
		string save = SkippedSave();
		string[] screens = HostRun.Screens(HostRun.Play(ToMenu + "tap MainMenu.ClickSetting\nscreen\ntap Setting.bgmToggle\ntap Setting.sfxToggle\nscreen\n"
			+ "tap Setting.ClickCloseBtn\nwait 1\nscreen", save));
		Assert.EndsWith("[Setting]\nmusic: startscreen", screens[0]);
		Assert.EndsWith("[Setting]\nmusic: startscreen (muted), sounds off", screens[1]);
		Assert.DoesNotContain("[Setting]", screens[2]);

		// The toggles come back off: a flip turns each on.
		string output = HostRun.Play(ToMenu + "screen\ntap MainMenu.ClickSetting\ntap Setting.bgmToggle\ntap Setting.sfxToggle\nscreen", save);
		screens = HostRun.Screens(output);
		Assert.EndsWith("music: startscreen (muted), sounds off", screens[0]);
		Assert.Contains("[Analytics] bgm {value=1, info=}", output);
		Assert.Contains("[Analytics] sfx {value=1, info=}", output);
		Assert.EndsWith("[Setting]\nmusic: startscreen", screens[1]);
	}

	[Fact]
	public void BackKeyClosesTheTopPopupThenAsksToExit()
	{
		// Escape closes only the top popup: the shop over PreparePlay, then RateUs over Redeem
		// over Setting. Two more presses close Redeem and Setting, and a third asks to exit. After
		// Cancel, OK on a second ask quits, so the last `screen` never prints and four screens are
		// found.
		string output = HostRun.Play(ToMenu + "tap MainMenu.ClickPlay\ntap PreparePlay.ClickShop\nkey Escape\nscreen\nkey Escape\n"
			+ "tap MainMenu.ClickSetting\ntap MainMenu.ClickRedeem\ntap MainMenu.ClickRateUs\nkey Escape\nscreen\nkey Escape\nkey Escape\n"
			+ "key Escape\nscreen\ntap ConfirmPopup.OnCancelClicked\nscreen\nkey Escape\ntap ConfirmPopup.OnOkClicked\nscreen", SkippedSave());
		string[] screens = HostRun.Screens(output);
		Assert.Contains("[PreparePlay]", screens[0]);
		Assert.DoesNotContain("[ShopContainer]", screens[0]);
		Assert.Contains("[Setting]\n[Redeem]", screens[1]);
		Assert.DoesNotContain("[RateUs]", screens[1]);
		Assert.Contains("[ConfirmPopup]\n  Are you sure want to exit MANEVALL: Rescue Mission?", screens[2]);
		Assert.DoesNotContain("[Setting]", screens[2]);
		Assert.DoesNotContain("[Redeem]", screens[2]);
		Assert.DoesNotContain("[ConfirmPopup]", screens[3]);
		Assert.Contains("[Quit]", output);
		Assert.Equal(4, screens.Length);
	}
}

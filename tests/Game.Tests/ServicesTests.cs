/*
 * Drives the menu's services through HostRun scripts and checks the printed screens, the tagged
 * log lines and the save file. Tests that pass a save path play a second session on that save to
 * show what lasts past a restart. The Redeem helper enters one code per call and ends on the
 * redeem screen, so callers tap Redeem.ClickClose between codes.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Vouchers, rate us, the rewarded ad, sign-in, achievements, contact, analytics and interstitials.</summary>
public class ServicesTests
{
	/// <summary>
	/// Printed alike for LATEPACK and for a code that does not exist.
	/// </summary>
	const string Invalid = "[Redeem]\n  YOUR VOUCHER IS NOT VALID / PLEASE TRY AGAIN\n";

	/// <summary>
	/// Waits a second after the redeem tap so the result is on screen when it prints.
	/// </summary>
	static string Redeem(string code) => $"tap MainMenu.ClickRedeem\ntype Redeem.redeemCode {code}\ntap Redeem.ClickRedeem\nwait 1\nscreen\n";

	[Fact]
	public void VoucherGrantsItsProductOnceEvenAfterARestart()
	{
		string save = HostRun.NewSave();
		// Redeeming with nothing typed only shows the input warning; after a close and reopen the
		// screen is back to its prompt.
		string output = HostRun.Play(HostRun.ToMenu + "tap MainMenu.ClickRedeem\ntap Redeem.ClickRedeem\nscreen\n"
			+ "type Redeem.redeemCode GIFTCOIN\ntap Redeem.ClickRedeem\nwait 1\nscreen\ntap Redeem.ClickClose\nwait 1\n"
			+ "tap MainMenu.ClickRedeem\nscreen", save);
		string[] screens = HostRun.Screens(output);
		Assert.Contains("[Redeem]\n  YOU MUST INPUT THE VOUCHER CODE\n", screens[0]);
		Assert.Contains("[CoinContainer]\n  1000\n", screens[1]);
		Assert.Contains("[Redeem]\n  Bag of Coin\n", screens[1]);
		Assert.Contains("[Analytics] redeem_voucher {product_id=coin_1, voucher_code=GIFTCOIN}", output);
		Assert.Contains("[Redeem]\n  INPUT YOUR VOUCHER CODE\n", screens[2]);
		Assert.Contains("\"coin\":1000,", HostRun.Saved(save));

		// The second session starts at the intro on the same save, so the used code is remembered
		// there and the coins stay at 1000.
		screens = HostRun.Screens(HostRun.Play("wait 3\ntap Intro.ClickPlay\nwait 1\n" + Redeem("GIFTCOIN"), save));
		Assert.Contains("[Redeem]\n  THE VOUCHER CODE IS ALREADY USED\n", screens[0]);
		Assert.Contains("[CoinContainer]\n  1000\n", screens[0]);
	}

	[Fact]
	public void VoucherStatusDecidesWhetherItGrants()
	{
		// LATEPACK and NOSUCHCODE are redeemed back to back without a close; screens[3] still
		// shows 8000 coins, so neither granted anything.
		string output = HostRun.Play(HostRun.ToMenu + Redeem("GIFTPACK") + "tap Redeem.ClickClose\nwait 1\n" + Redeem("OLDCOINS")
			+ "tap Redeem.ClickClose\nwait 1\n" + Redeem("LATEPACK") + Redeem("NOSUCHCODE") + "tap Redeem.ClickClose\nwait 1\n"
			+ "tap MainMenu.ClickPlay\nscreen");
		string[] screens = HostRun.Screens(output);
		Assert.Contains("[Redeem]\n  Bouncy Pack\n", screens[0]);
		Assert.Contains("[CoinContainer]\n  8000\n", screens[1]);
		Assert.Contains("[Redeem]\n  Cart of Coin\n", screens[1]);
		Assert.Contains(Invalid, screens[2]);
		Assert.Contains(Invalid, screens[3]);
		Assert.Contains("[CoinContainer]\n  8000\n", screens[3]);
		// Prepare play lists the Bouncy Pack's boosts from GIFTPACK: three shields, three double
		// coins and one revive.
		Assert.Contains("  Shield Barrier\n  3\n  Double Coin\n  3\n  Revive\n  1\n", screens[4]);
	}

	[Fact]
	public void RateUsGivesFiveShieldsAndItsButtonIsGoneForGood()
	{
		string save = HostRun.NewSave();
		string output = HostRun.Play(HostRun.ToMenu + "tap MainMenu.rateBtn\ntap RateUs.ClickOk\nscreen\ntap RateUs.ClickCloseBtn\nwait 1\n"
			+ "screen\ntap MainMenu.rateBtn", save);
		string[] screens = HostRun.Screens(output);
		Assert.Contains("[OpenURL] https://play.google.com/store/apps/details?id=", output);
		Assert.Contains("[RateUs]\n  Shield Barrier x5\n", screens[0]);
		Assert.DoesNotContain("[RateUs]", screens[1]);
		Assert.Contains("not found: MainMenu.rateBtn", output);
		// Saved item id 2 is the shield, the id ShopTests' shield purchase also saves.
		Assert.Contains("{\"id\":2,\"amount\":5}", HostRun.Saved(save));

		// After a restart on the same save the button is still missing and the five shields
		// remain.
		output = HostRun.Play("wait 3\ntap Intro.ClickPlay\nwait 1\ntap MainMenu.rateBtn\ntap MainMenu.ClickPlay\nscreen", save);
		Assert.Contains("not found: MainMenu.rateBtn", output);
		Assert.Contains("  Shield Barrier\n  5\n", HostRun.Screens(output)[0]);
	}

	[Fact]
	public void RewardedAdGivesFiveHundredCoins()
	{
		string save = HostRun.NewSave();
		string output = HostRun.Play(HostRun.ToMenu + "tap MainMenu.ClickWatch\nscreen", save);
		Assert.Contains("[Ads] rewarded ad played", output);
		Assert.Contains("[Analytics] free_coin {value=500, info=}", output);
		Assert.Contains("[CoinContainer]\n  500\n", HostRun.Screens(output)[0]);
		Assert.Contains("[MessagePopup]\n  You got 500 Coins\n", HostRun.Screens(output)[0]);
		Assert.Contains("\"coin\":500,", HostRun.Saved(save));
	}

	/// A run with a shield, a revive and Oliver's skill reports each, and the achievements screen counts them.
	[Fact]
	public void RunReportsItsAchievementsToTheSignedInPlayer()
	{
		// GIFTPACK supplies the shield and the revive; PrepareBoostItemUI[2] is the Shield Barrier
		// row, so the seed 5 run is shielded, revived and given Oliver's skill before returning to
		// the menu.
		string output = HostRun.Play(HostRun.ToMenu + Redeem("GIFTPACK") + "tap Redeem.ClickClose\nwait 1\nseed 5\ntap MainMenu.ClickPlay\n"
			+ "tap PrepareBoostItemUI[2].toggle\ntap PreparePlay.ClickPlay\nwait 3\ntap GameplayUI.OnBoostItemClicked\nwait 12\n"
			+ "tap ReviveUI.OnReviveButtonClicked\nwait 2.5\ntap GameplayUI.OnSkillClicked\nwait 20\n"
			+ "tap GameOver.ClickGoToMainMenu\nwait 1\ntap MainMenu.ClickAchievement\ntap MainMenu.ClickContactUs");
		// Sign-in happens before the player leaves the intro.
		Assert.True(output.IndexOf("[Social] signed in LocalPlayer") < output.IndexOf("> tap Intro.ClickPlay"));
		foreach (string line in new[] { "[Social] achievement UseSheild 100", "[Analytics] use_boost_item {item_id=ShieldBarrier}",
			"[Analytics] use_boost_item {item_id=Revive}", "[Social] achievement UseRevive 100", "[Social] achievement OliverSkill 100",
			"[Analytics] use_hero_skill {item_id=oliver}", "[Social] achievement Run 100", "[Social] achievement Fail 100",
			"[Analytics] player_lose", "[Social] achievements shown: 5 reported", "[OpenURL] mailto:" })
			Assert.Contains(line, output);
	}

	[Fact]
	public void GameOverShowsAnInterstitialOnlyOnceOneHasLoaded()
	{
		string output = HostRun.Play(HostRun.ToMenu + "seed 5\ntap MainMenu.ClickPlay\ntap PreparePlay.ClickPlay\nwait 20\n"
			+ "tap GameOver.ClickPlayAgain\nwait 20");
		// runs[0] holds the first run up to the retry, runs[1] the retried run.
		string[] runs = output.Split("> tap GameOver.ClickPlayAgain");
		Assert.Contains("[Analytics] player_start", runs[0]);
		// At the first game over the interstitial only loads, so none shows until the second.
		Assert.Contains("[Ads] interstitial not ready\n[Ads] interstitial loaded\n[Ads] interstitial ready: True\n", runs[0]);
		Assert.Contains("[Analytics] player_retry", runs[1]);
		Assert.Contains("[Ads] interstitial shown\n", runs[1]);
		Assert.DoesNotContain("[Ads] interstitial shown", runs[0]);
	}
}

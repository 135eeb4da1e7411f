/*
 * Walks prepare play, the shop's tabs and purchases through HostRun scripts and compares the
 * printed screens with expected blocks. NoBoosts is prepare play's list with every count at zero
 * and CoinTab the coin tab with its ads hint; both are matched whole. The store declines the
 * in-app purchases tried here, so only coin purchases and rewarded-ad coins change the balance.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>Prepare play, the shop and its tabs, boosts bought with coins, and in-app purchases.</summary>
public class ShopTests
{
	/// <summary>
	/// Row 0 is no boost; rows 1 to 5 follow PrepareBoostItemUI's indexes.
	/// </summary>
	const string NoBoosts = "[PreparePlay]\n  None\n  0\n  Coin Magnet\n  0\n  Shield Barrier\n  0\n  Double Coin\n  0\n  Revive\n  0\n  Start Dash\n  0\n";
	const string CoinTab = "[ShopContainer]\n  Bag of Coin\n  $0.99\n  1000\n  Box of Coin\n  $2.99\n  3000\n"
		+ "  Cart of Coin\n  $4.99\n  6000\n  Coin\n  Item\n  Pack\n  Any purchase removes the ads\n";

	[Fact]
	public void PreparePlayListsTheBoostsAndSavesTheOneSwitchedOn()
	{
		string save = HostRun.NewSave();
		string output = HostRun.Play(HostRun.ToMenu + "tap MainMenu.ClickPlay\nscreen\ntap PrepareBoostItemUI[1].toggle\n"
			+ "tap PrepareBoostItemUI[4].toggle\ntap PreparePlay.ClickShop\nscreen\ntap ShopContainer.ClickClose\nwait 1\n"
			+ "tap PreparePlay.ClickBack\nwait 1\nscreen", save);
		string[] screens = HostRun.Screens(output);
		Assert.Contains(NoBoosts, screens[0]);
		// One of the two toggle taps is reported not found, and the save keeps item 1.
		Assert.Contains("not found: PrepareBoostItemUI.toggle", output);
		// Prepare play's shop opens on the boost tab, which has no ads hint.
		Assert.Contains("[ShopContainer]\n  Coin Magnet x3\n", screens[1]);
		Assert.DoesNotContain("Any purchase removes the ads", screens[1]);
		Assert.DoesNotContain("[PreparePlay]", screens[2]);
		Assert.Contains("\"selected_boost_item\":1,", HostRun.Saved(save));
	}

	[Fact]
	public void ShopTabsListTheProductsAndCloseButtonClosesIt()
	{
		string[] screens = HostRun.Screens(HostRun.Play(HostRun.ToMenu + "tap MainMenu.ClikcShop\nscreen\ntap ShopContainer.shopItemBtn\nscreen\n"
			+ "tap ShopContainer.shopPackBtn\nscreen\ntap ShopContainer.ClickClose\nwait 1\nscreen\n"
			+ "tap CoinContainer.ClickAddCoin\nscreen"));
		// MainMenu.ClikcShop and CoinContainer.ClickAddCoin both open on the coin tab.
		Assert.Contains(CoinTab, screens[0]);
		Assert.Contains("  Coin Magnet x3\n  Pulls nearby coins to you.\n  300\n", screens[1]);
		Assert.DoesNotContain("Bag of Coin", screens[1]);
		Assert.Contains("  Double Coin x3\n  Every coin counts twice for a while.\n  400\n", screens[1]);
		Assert.Contains("  Fluffy Pack\n  $1.99\n  1000 Coin / 2 Barrier / 2 Magnet\n", screens[2]);
		Assert.Contains("  Royale Pack\n  $9.99\n", screens[2]);
		Assert.DoesNotContain("[ShopContainer]", screens[3]);
		Assert.Contains(CoinTab, screens[4]);
	}

	[Fact]
	public void BoostPackIsBoughtWithCoinsUntilTheyRunShort()
	{
		string save = HostRun.NewSave();
		string buyShield = "tap ShopBoostListItem[1].OnPointerClick\n";
		// The rewarded ad gives 500 coins, enough for one 300-coin shield pack but not a second.
		string output = HostRun.Play(HostRun.ToMenu + "tap MainMenu.ClickWatch\ntap MessagePopup.OnOkClicked\ntap MainMenu.ClickPlay\n"
			+ "tap PreparePlay.ClickShop\n" + buyShield + "screen\ntap ConfirmPopup.OnCancelClicked\nscreen\n"
			+ "tap ShopBoostListItem[1].OnPointerClick\ntap ConfirmPopup.OnOkClicked\ntap ShopContainer.ClickClose\nwait 1\nscreen\n"
			+ "tap PreparePlay.ClickShop\n" + buyShield + "tap ConfirmPopup.OnOkClicked\nscreen\ntap ConfirmPopup.OnOkClicked\nscreen", save);
		string[] screens = HostRun.Screens(output);
		Assert.Contains("[ConfirmPopup]\n  Do you want to buy Shield Barrier x3 for 300 Coin?", screens[0]);
		Assert.Contains("[CoinContainer]\n  500\n", screens[1]);
		Assert.DoesNotContain("[ConfirmPopup]", screens[1]);
		Assert.Contains("[CoinContainer]\n  200\n", screens[2]);
		Assert.Contains("  Shield Barrier\n  3\n", screens[2]);
		// On the third try the confirm popup offers the coin shop instead, and its OK opens the
		// coin tab without spending.
		Assert.Contains("[ConfirmPopup]\n  Not enough coin, do you want to go to Coin shop?", screens[3]);
		Assert.Contains(CoinTab, screens[4]);
		Assert.Contains("[CoinContainer]\n  200\n", screens[4]);
		Assert.Contains("\"coin\":200,", HostRun.Saved(save));
		Assert.Contains("{\"id\":2,\"amount\":3}", HostRun.Saved(save));
	}

	[Fact]
	public void UnpaidPurchasesFailAndGrantNothing()
	{
		string save = HostRun.NewSave();
		string output = HostRun.Play(HostRun.ToMenu + "tap MainMenu.ClikcShop\ntap ShopCoinItem[2].OnPointerClick\nscreen\n"
			+ "tap MessagePopup.OnOkClicked\ntap ShopContainer.shopPackBtn\ntap ShopPackItem[0].OnPointerClick\nscreen", save);
		string[] screens = HostRun.Screens(output);
		// coin_3 is the Cart of Coin and pack_1 the Fluffy Pack, at the prices the tabs list.
		Assert.Contains("[Store] purchase coin_3 $4.99: payment declined", output);
		Assert.Contains("[Store] purchase pack_1 $1.99: payment declined", output);
		foreach (string screen in screens)
		{
			Assert.Contains("[CoinContainer]\n  0\n", screen);
			Assert.Contains("[MessagePopup]\n  Your purchase has failed", screen);
			Assert.DoesNotContain("Loading...", screen);
		}
		// screens[1] is on the pack tab, which keeps the ads hint.
		Assert.Contains("Any purchase removes the ads", screens[1]);
		// A restart on the same save still shows no boosts, so the declined pack granted none.
		Assert.Contains(NoBoosts, HostRun.Screens(HostRun.Play("wait 3\ntap Intro.ClickPlay\nwait 1\ntap MainMenu.ClickPlay\nscreen", save))[0]);
	}
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

/// <summary>
/// Tests whose own code joins the running game. The engine's and the game's state is static, so
/// each runs the start program in this process on a fresh copy of the game, its engine and this
/// assembly (an AssemblyLoadContext of its own). They share the console, so they stay in this one
/// class, which xunit runs one test at a time.
/// </summary>
public class InProcessTests
{
	[Fact]
	public void DebugOverlayShowsTheButtonsCodeAddsAndRunsTheirAction()
	{
		string[] screens = HostRun.Screens(Run(DebugOverlay, HostRun.NewSave()));
		Assert.Contains("[DebugPrefab]\n", screens[0]);
		Assert.DoesNotContain("Add 100 coins", screens[0]);
		Assert.Contains("[DebugPrefab]\n  Add 100 coins\n", screens[1]);
		Assert.Contains("[CoinContainer]\n  100\n", screens[2]);
	}

	[Fact]
	public void ApprovedPurchasesGrantTheirRewardsAndDisableAdsForGood()
	{
		string save = HostRun.NewSave();
		string output = Run(ApprovedPurchases, save);
		string[] screens = HostRun.Screens(output);
		Assert.Contains("[Store] purchase coin_1 $0.99: approved", output);
		Assert.Contains("[Store] purchase pack_1 $1.99: approved", output);
		Assert.Contains("[CoinContainer]\n  1000\n", screens[0]);
		Assert.DoesNotContain("Any purchase removes the ads", screens[0]);
		Assert.Contains("[CoinContainer]\n  2000\n", screens[1]);
		Assert.Contains("  Coin Magnet\n  2\n  Shield Barrier\n  2\n", screens[1]);
		Assert.Contains("\"coin\":2000,", HostRun.Saved(save));

		output = HostRun.Play("wait 3\ntap Intro.ClickPlay\nwait 1\ntap MainMenu.ClikcShop\nscreen\ntap ShopContainer.ClickClose\nwait 1\n"
			+ "tap MainMenu.ClickPlay\nscreen\ntap PreparePlay.ClickPlay\nwait 2", save);
		screens = HostRun.Screens(output);
		Assert.DoesNotContain("Any purchase removes the ads", screens[0]);
		Assert.Contains("  Coin Magnet\n  2\n  Shield Barrier\n  2\n", screens[1]);
		Assert.Contains("[Analytics] player_start", output);
		Assert.DoesNotContain("[Ads] banner shown", output);
	}

	[Fact]
	public void TheCanvasOfATallerScreenThanItsLayoutMatchesTheWidth()
	{
		Assert.Contains("match 0\n", Run(CanvasMatch, HostRun.NewSave()));
	}

	/// Starts the game on the 1080 x 1920 screen and prints its canvas scaler's width-or-height match.
	static void CanvasMatch(string save)
	{
		Play("wait 3\n", save);
		Console.WriteLine("match " + UnityEngine.Object.FindObjectOfType<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight);
	}

	/// With the store approving (the test's own call), buys a coin product and then a pack.
	static void ApprovedPurchases(string save)
	{
		UnityEngine.Purchasing.StandardPurchasingModule.ApprovePurchasesForTest(true);
		Play(HostRun.ToMenu + "tap MainMenu.ClikcShop\ntap ShopCoinItem[0].OnPointerClick\nscreen\n"
			+ "tap ShopContainer.shopPackBtn\ntap ShopPackItem[0].OnPointerClick\ntap ShopContainer.ClickClose\nwait 1\n"
			+ "tap MainMenu.ClickPlay\nscreen", save);
	}

	/// To the main menu; then the code adds a debug button, and the player opens the overlay and presses it.
	static void DebugOverlay(string save)
	{
		Play(HostRun.ToMenu, save);
		Debugger.Instance.AddButton("Add 100 coins", () =>
		{
			UserDataManager.Instance.AddCoin(100);
			UIManager.Instance.GetCoinContainer().UpdateCoin();
		});
		Continue("wait 1\nscreen\ntap DebugPrefab.debugBtn\nscreen\ntap DebugButtonItem.btn\nscreen");
	}

	/// In the fresh copy: starts the program on the save with the script, which leaves the game running when it ends.
	static void Play(string script, string save)
	{
		string scriptFile = Path.GetTempFileName();
		File.WriteAllText(scriptFile, script);
		try { Program.Main(new[] { scriptFile, "--prefs", save }); }
		finally { File.Delete(scriptFile); }
	}

	/// In the fresh copy: more commands for the running game, echoed as the program does.
	static void Continue(string script)
	{
		foreach (string line in script.Split('\n'))
		{
			Console.WriteLine("> " + line);
			Commands.Execute(line);
		}
	}

	/// Runs body(save), a static method of this assembly, on a fresh copy; answers what it printed.
	static string Run(Action<string> body, string save)
	{
		var context = new Fresh();
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try
		{
			var copy = context.LoadFromAssemblyPath(typeof(InProcessTests).Assembly.Location);
			copy.ManifestModule.ResolveMethod(body.Method.MetadataToken).Invoke(null, new object[] { save });
		}
		finally
		{
			Console.SetOut(console);
			context.Unload();
		}
		return output.ToString();
	}

	/// Loads its own copies of the game, the stand-ins, the start program and the tests; the rest is shared.
	class Fresh : AssemblyLoadContext
	{
		static readonly string[] own = { "Game", "Stubs", "Host", typeof(InProcessTests).Assembly.GetName().Name };

		public Fresh() : base(true) { }

		protected override Assembly Load(AssemblyName name) =>
			own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
	}
}

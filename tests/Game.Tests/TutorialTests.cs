using System.Collections.Generic;
using System.Linq;
using Xunit;

public class TutorialTests
{
	const string FirstStart = "seed 1\nwait 3\ntap Intro.ClickPlay\ntap ComicStrip.OnCloseButtonPressed\nwait 1\n";
	const string Restart = "wait 3\ntap Intro.ClickPlay\nwait 1\nscreen\n";

	/// What each screen and world command answered, in order.
	static List<string> Views(string output)
	{
		return output.Split("\n> ").Where(b => b.StartsWith("screen") || b.StartsWith("world")).ToList();
	}

	[Fact]
	public void FreshSavePlaysTheTutorialThroughToItsEnd()
	{
		string save = HostRun.NewSave();
		string output = HostRun.Play(FirstStart + @"screen
tap TutorialPrefab.GoPhase1
tap TutorialPrefab.GoPhase2
wait 1
screen
tap TutorialPrefab.SetBoostItemTutorial
tap TutorialPrefab.ToTutorial
wait 3
world
swipe left
world
screen
swipe up
wait 1
screen
swipe down
wait 1
swipe left
wait 1
swipe right
wait 1
screen
world
tap GameplayUI.OnBoostItemClicked
wait 1
screen
tap GameplayUI.OnSkillClicked
wait 1
screen
tap TutorialPrefab.GoPhase14
screen
tap TutorialPrefab.EndTutorial
screen", save);
		var views = Views(output);
		Assert.DoesNotContain("[Exception]", output);
		Assert.Contains("[TutorialPrefab phase0]", views[0]);
		// The tutorial's shield is picked in prepare play.
		Assert.Contains("[PreparePlay]", views[1]);
		Assert.Contains("[TutorialPrefab phase2]", views[1]);
		// Frozen on the jump hint: a left swipe neither moves the hero nor lets the run go on.
		Assert.Contains("lane=mid", views[2]);
		Assert.Equal(views[2], views[3]);
		Assert.Contains("Swipe up to jump.", views[4]);
		// The jump lets it go on to the next hint; the done one is gone.
		Assert.Contains("Swipe down to slide.", views[5]);
		Assert.DoesNotContain("Swipe up to jump.", views[5]);
		// After left then right, only the tutorial's moves count: back in the middle lane, frozen on
		// the item hint.
		Assert.Contains("[TutorialPrefab phase7 phase8 phase10]", views[6]);
		Assert.DoesNotContain("Swipe right", views[6]);
		Assert.Contains("lane=mid", views[7]);
		// The shield shows its step and the run goes on to the skill hint; the skill lets it finish.
		Assert.Contains("[TutorialPrefab phase7 phase8 phase10 phase11Gameplay phase11UI]", views[8]);
		Assert.Contains("Well done!", views[9]);
		Assert.DoesNotContain("phase10", views[9]);
		Assert.Contains("[MainMenu]", views[10]);
		Assert.Contains("phase14", views[10]);
		Assert.Contains("[Analytics] tutorial_completed", output);
		Assert.Contains("[MainMenu]", views[11]);
		Assert.DoesNotContain("[TutorialPrefab", views[11]);

		// Saved as finished: not offered again, and the back key works.
		output = HostRun.Play(Restart + "key Escape\nscreen", save);
		views = Views(output);
		Assert.Contains("[MainMenu]", views[0]);
		Assert.DoesNotContain("[TutorialPrefab", output);
		Assert.Contains("[ConfirmPopup]", views[1]);
	}

	[Fact]
	public void SkippingTakesBackTheTutorialShieldAndEndsIt()
	{
		// A first start left after the tutorial gave its shield: the next start offers it again.
		string save = HostRun.NewSave();
		HostRun.Play(FirstStart + "tap TutorialPrefab.GoPhase1\ntap TutorialPrefab.GoPhase2\nwait 1", save);
		string output = HostRun.Play(Restart + "tap TutorialPrefab.SkipTutorial\ntap MainMenu.ClickPlay\nwait 1\nscreen", save);
		var views = Views(output);
		Assert.Contains("[TutorialPrefab phase0]", views[0]);
		Assert.Contains("[Analytics] tutorial_skip", output);
		Assert.Contains("Shield Barrier\n  0", views[1]);
		Assert.DoesNotContain("[TutorialPrefab", views[1]);

		Assert.DoesNotContain("[TutorialPrefab", HostRun.Play(Restart, save));
	}
}

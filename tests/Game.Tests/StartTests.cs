using Xunit;

public class StartTests
{
	[Fact]
	public void FreshSaveBootsToTheIntroWithItsMusic()
	{
		string output = HostRun.Play("wait 3\nscreen");
		Assert.Contains("[Intro]", output);
		Assert.Contains("music: startscreen", output);
	}
}

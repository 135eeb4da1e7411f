using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Starts the start program on a save file of its own with a script of commands, as a player would,
/// and answers everything it printed.
/// </summary>
public static class HostRun
{
	/// From a fresh start through the comic and the tutorial's skip to the main menu.
	public const string ToMenu = "wait 3\ntap Intro.ClickPlay\ntap ComicStrip.OnCloseButtonPressed\ntap TutorialPrefab.SkipTutorial\nwait 1\n";

	/// What each `screen` printed, in order.
	public static string[] Screens(string output) =>
		output.Replace("\r", "").Split("> screen\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray();

	/// The save file with its quoting undone, to look for `"key":value`.
	public static string Saved(string save) => File.ReadAllText(save).Replace("\\", "");

	public static string NewSave()
	{
		return Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N") + ".json");
	}

	public static string Play(string script, string save = null)
	{
		save = save ?? NewSave();
		string scriptFile = Path.GetTempFileName();
		File.WriteAllText(scriptFile, script.Replace("\r", "") + "\nquit\n");
		var info = new ProcessStartInfo("dotnet")
		{
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.ArgumentList.Add(scriptFile);
		info.ArgumentList.Add("--prefs");
		info.ArgumentList.Add(save);
		using (var process = Process.Start(info))
		{
			var error = process.StandardError.ReadToEndAsync();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			File.Delete(scriptFile);
			return output + error.Result;
		}
	}
}

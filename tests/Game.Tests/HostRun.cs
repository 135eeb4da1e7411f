using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Starts the start program on a save file of its own with a script of commands, as a player would,
/// and answers everything it printed.
/// </summary>
public static class HostRun
{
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

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as the engine does on the phone: builds its scenes and prefabs, loads the first
/// scene and feeds it frames and the player's commands.
/// Usage: Host [script file] [--prefs FILE]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string script = null;
		string prefs = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else script = args[i];
		}
		PlayerPrefs.FilePath = prefs ?? DefaultPrefsPath();
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)));

		// The voucher server answers in process for the host of Redeem's URL.
		string redeemUrl = (string)typeof(Redeem).GetField("redeemUrl", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
		WWW.RegisterServer(new Uri(redeemUrl).Host, VoucherServer.Handle);

		Scenes.Register();
		UiPrefabs.Register();
		WorldPrefabs.Register();
		SceneManager.LoadScene(Scenes.First);
		Commands.Run(1);

		IEnumerable<string> lines = script != null ? File.ReadLines(script) : ReadStdin();
		foreach (string raw in lines)
		{
			string line = raw.Trim();
			if (EngineHost.QuitRequested) break;
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Commands.Execute(line)) break;
		}
		if (EngineHost.QuitRequested) Console.WriteLine("[Quit]");
		return 0;
	}

	static string DefaultPrefsPath()
	{
		var verify = Environment.SpecialFolderOption.DoNotVerify;
		string data = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, verify);
		if (string.IsNullOrEmpty(data)) data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, verify);
		return Path.Combine(data, "Runner", "prefs.json");
	}

	static IEnumerable<string> ReadStdin()
	{
		string line;
		while ((line = Console.ReadLine()) != null) yield return line;
	}
}

// Stand-in for the Unity engine (UnityEngine): Application, SystemInfo and Screen of a phone.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Application
    {
        public static string version => "1.0";
        /// <summary>The start program ends the run when it sees EngineHost.QuitRequested.</summary>
        public static void Quit() => EngineHost.QuitRequested = true;
        public static void OpenURL(string url) => Console.Out.WriteLine("[OpenURL] " + url);
    }

    public static class SystemInfo
    {
        /// <summary>Stable on one machine: a hash of its name.</summary>
        public static string deviceUniqueIdentifier { get; } =
            Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }
}

// Stand-in for the Unity engine (UnityEngine): Debug, printed as log lines on standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Print("Log", message);
        public static void LogWarning(object message) => Print("Warning", message);
        public static void LogError(object message) => Print("Error", message);
        /// <summary>The editor's pause: a player goes on, so only a line is printed.</summary>
        public static void Break() => Print("Break", "Debug.Break");

        static void Print(string kind, object message) => Console.Out.WriteLine("[" + kind + "] " + (message ?? "Null"));
    }
}

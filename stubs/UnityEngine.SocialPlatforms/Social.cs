// Stand-in for Unity's Social API over Google Play Games (sign-in and achievements): signs in a
// local player, records and prints each achievement report, and refuses reports before sign-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get; private set; } = "";
        public string id { get; private set; } = "0";

        public void Authenticate(Action<bool> callback)
        {
            // Sign-in always succeeds here and the callback runs before Authenticate returns; on a
            // device it can fail and answers later.
            authenticated = true;
            userName = "LocalPlayer";
            id = "1";
            Console.WriteLine("[Social] signed in " + userName);
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();

        /// <summary>The accepted reports, in order.</summary>
        public static readonly List<(string achievementID, double progress)> reports = new List<(string, double)>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            string line = "[Social] achievement " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture);
            if (!localUser.authenticated)
            {
                Console.WriteLine(line + " refused: not signed in");
                callback?.Invoke(false);
                return;
            }
            reports.Add((achievementID, progress));
            Console.WriteLine(line);
            callback?.Invoke(true);
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine(localUser.authenticated ? "[Social] achievements shown: " + reports.Count + " reported" : "[Social] achievements not shown: not signed in");
        }
    }
}

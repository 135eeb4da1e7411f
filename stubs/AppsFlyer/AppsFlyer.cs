// Stand-in for the AppsFlyer attribution plugin: keeps the app id and dev key it is given and
// prints each call as one line.
using System;

public static class AppsFlyer
{
    public static string appId { get; private set; }
    public static string devKey { get; private set; }

    public static void setAppID(string appID)
    {
        appId = appID;
        Console.WriteLine("[AppsFlyer] setAppID " + appID);
    }

    public static void init(string key)
    {
        devKey = key;
        Console.WriteLine("[AppsFlyer] init " + key);
    }
}

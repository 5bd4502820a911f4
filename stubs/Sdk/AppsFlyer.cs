// Stand-in for the AppsFlyer SDK: keeps the dev key and app ID.
using UnityEngine;

public class AppsFlyer
{
    public static string DevKey;
    public static string AppID;

    public static void setAppsFlyerKey(string key) { DevKey = key; Debug.Log("AppsFlyer: dev key " + key); }

    public static void setAppID(string appID) { AppID = appID; Debug.Log("AppsFlyer: app ID " + appID); }
}

// Stand-in for the ironSource ad SDK (IronSource, IronSourceEvents, IronSourceAdUnits, IronSourceError, IronSourcePlacement).
using System;
using System.Collections.Generic;
using UnityEngine;

public class IronSource
{
    static IronSource agent;
    public static IronSource Agent { get { if (agent == null) agent = new IronSource(); return agent; } }

    public List<string> Calls = new List<string>();
    public int InterstitialsShown;
    public string AppKey;

    void Record(string call) { Calls.Add(call); Debug.Log("IronSource: " + call); }

    /// <summary>
    /// Init only stores the key and logs the ad units. Unlike the real SDK, nothing initializes
    /// here and no ad ever loads.
    /// </summary>
    public void init(string appKey, params string[] adUnits)
    {
        AppKey = appKey;
        Record("init " + appKey + " " + string.Join(",", adUnits ?? new string[0]));
    }
    public void validateIntegration() { Record("validateIntegration"); }
    public void onApplicationPause(bool isPaused) { Record("onApplicationPause " + isPaused); }
    /// <summary>
    /// Each of these calls only records itself. The real SDK shows or hides ads and later raises
    /// events such as onRewardedVideoAdClosedEvent, which never happens here after a call.
    /// </summary>
    public void showRewardedVideo() { Record("showRewardedVideo"); }
    public void displayBanner() { Record("displayBanner"); }
    public void hideBanner() { Record("hideBanner"); }
    public void destroyBanner() { Record("destroyBanner"); }
    public void loadInterstitial() { Record("loadInterstitial"); }
    public void showInterstitial() { InterstitialsShown++; Record("showInterstitial"); }
}

public class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string OFFERWALL = "offerwall";
    public const string BANNER = "banner";
}

public class IronSourceError
{
    int code;
    string description;
    public IronSourceError(int code, string description) { this.code = code; this.description = description; }
    public int getErrorCode() { return code; }
    public string getDescription() { return description; }
}

public class IronSourcePlacement
{
    string name, rewardName;
    int rewardAmount;
    public IronSourcePlacement(string name, string rewardName, int rewardAmount)
    {
        this.name = name; this.rewardName = rewardName; this.rewardAmount = rewardAmount;
    }
    public string getPlacementName() { return name; }
    public string getRewardName() { return rewardName; }
    public int getRewardAmount() { return rewardAmount; }
}

// The SDK raises the others on a device; here only tests raise the three below.
#pragma warning disable CS0067
public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action onBannerAdLoadedEvent;
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent;
#pragma warning restore CS0067

    // Raised by tests, as the SDK would.
    public static void RaiseRewardedVideoAdClosed() { if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent(); }
    public static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
    }
    public static void RaiseRewardedVideoAdShowFailed(IronSourceError error)
    {
        if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error);
    }
}

/*
 * Names the four booster kinds; AnalyticsEvent has matching Appear and VideoWatched events.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public enum BoosterType
{
    Frenzy,
    Basketball,
    Monster,
    Gold
}

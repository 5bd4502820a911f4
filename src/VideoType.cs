/*
 * Identifies the purpose of a rewarded video, such as TimeBoostOffline passed to AdsManager.
 */
using UnityEngine;

public enum VideoType
{
    OfflineEarnings,
    LevelUp,
    UnlockFloor,
    ReloadBoosters,
    Prestige,
    Drone,
    TimeBoostOffline
}

/*
 * Names the analytics events passed to AnalyticsManager.In.SendEvent, grouped by area such as
 * rewarded videos, floors, delivery, boosters and HUD panels.
 */
using UnityEngine;

public enum AnalyticsEvent
{
    //Все рекламы что были показаны
    x2BoostVideoWatched,
    LevelUpVideoWatched,
    OfflineEarningsVideoWatched,

    OfflineEarningsGetCoinsWithoutVideo,


    UnlockFloorVideo,
    unlockFloorCoins,
    FloorUpgraded,
    LevelUp,


    DeliveryUpgraded,

    OfflineEarningsHUDOpen,
    LevelUpHUDOpen,

    VideoBoosterUsedProductionSpeed,
    VideoBoosterUsedProfitValue,
    VideoBoosterUsedTruckDeliveryTime,

    VideoDronCoins,

    VideoTotal,

    Shared,
    SendEmail,

    FrenzyBooster_Appear,
    FrenzyBooster_VideoWatched,

    BasketballBooster_Appear,
    BasketballBooster_VideoWatched,

    GoldBooster_Appear,
    GoldBooster_VideoWatched,

    MonsterBooster_Appear,
    MonsterBooster_VideoWatched,

    InterstitialShown,

    /// <summary>
    /// Sent by TimeBoostOffline after its rewarded video adds four hours of offline boost time.
    /// </summary>
    VideoTimeBoostOffline
}

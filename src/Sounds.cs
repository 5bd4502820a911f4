/*
 * Identifies each sound effect by game moment, such as opening panels, levelling up, upgrading or
 * collecting money from trucks.
 */
using UnityEngine;

public enum Sounds
{
    OpenPanel,
    ClosePanel,
    ButtonClick,
    OnLevelUp,
    NotEnough,
    BoosterActivated,
    OnUpgrade,
    OnFloorUnlocked,
    OnGotMoneyFromTruck,
    RateMePanelAppear,
    GetCoinsReward,
    OnVideoWatched,
    AccelerationWorkers,
    LoadBoxesToTruck,
    Upgrade
}

/*
 * Identifies buttons, badges and indicators in the interface by name.
 */
using UnityEngine;

public enum Shine
{
    MinionBtn,
    UpgradesBtn,
    DressingRoomBtn,
    BoxIndicator,
    WelcomeBundleBadge,
    MessageUs
}

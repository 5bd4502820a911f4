// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations.MMVibrationManager): records the haptics asked for.
using System;
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static string LastHaptic;
        public static int HapticCount;

        // The game's HapticTypes enum lives in src/, so it arrives as System.Enum.
        public static void Haptic(Enum type)
        {
            LastHaptic = type == null ? null : type.ToString();
            HapticCount++;
            Debug.Log("Vibration: " + LastHaptic);
        }
    }
}

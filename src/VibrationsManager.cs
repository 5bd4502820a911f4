/*
 * Plays NiceVibrations haptics for three kinds of vibration, gated by an enabled flag that
 * Settings switches. Instance is assigned in Awake, so callers can use it from their Start
 * methods.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

public class VibrationsManager : MonoBehaviour
{
    public static VibrationsManager Instance;

    /// <summary>
    /// Starts out enabled. Only EnableVibration and DisableVibration change it, and it is not saved
    /// here.
    /// </summary>
    private bool _enabled = true;

    private void Awake()
    {
        Instance = this;
    }

    public void Vibrate(VibrateType type)
    {
        if (_enabled)
        {
            // A VibrateType with no case produces no haptic.
            switch (type)
            {
                case VibrateType.Light:
                    MMVibrationManager.Haptic(HapticTypes.LightImpact);
                    break;
                case VibrateType.Medium:
                    MMVibrationManager.Haptic(HapticTypes.MediumImpact);
                    break;
                case VibrateType.Selection:
                    MMVibrationManager.Haptic(HapticTypes.Selection);
                    break;
            }
        }
    }

    public void EnableVibration()
    {
        _enabled = true;
    }

    public void DisableVibration()
    {
        _enabled = false;
    }
}

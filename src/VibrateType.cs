/*
 * Three vibration kinds: light, medium and selection feedback.
 */
using UnityEngine;

public enum VibrateType
{
    Light,
    Medium,
    Selection,
}

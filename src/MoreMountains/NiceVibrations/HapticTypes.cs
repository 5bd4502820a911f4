namespace MoreMountains.NiceVibrations
{
    /// <summary>
    /// The different types of iOS haptic feedback
    /// </summary>
    public enum HapticTypes
    {
        Selection,
        Success,
        Warning,
        Failure,
        LightImpact,
        MediumImpact,
        HeavyImpact,
        /// <summary>
        /// None means no haptic at all.
        /// </summary>
        None
    }

}

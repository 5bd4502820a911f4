/// <summary>
/// IronSource ad banner placement; values start at 1, so zero matches neither.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

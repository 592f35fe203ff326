// Stand-in for 2D Toolkit's tk2dSystem, which can't be had here: 2D Toolkit is a paid Unity
// add-on. It keeps the chosen asset platform; there are no platform assets to load.

/// <summary>
/// 2D Toolkit's global settings.
/// </summary>
public static class tk2dSystem
{
    /// <summary>
    /// The asset platform in use, e.g. "1x", "2x" or "4x".
    /// </summary>
    public static string CurrentPlatform = string.Empty;
}
